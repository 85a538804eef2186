/*
 * Welcome page of the wizard: a fixed-text exterior step with no event handlers, whose only
 * navigation setting sends Next to "Step2".
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant.DiveComputer.SuuntoDiveManager16Wizard
{
	public class Step1 : TSWizards.BaseExteriorStep
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Step1()
		{
			// Required for designer support
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), ((System.Drawing.GraphicsUnit)(System.Drawing.GraphicsUnit.Point)), ((System.Byte)(0)));
			this.Description.Name = "Description";
			this.Description.Size = new System.Drawing.Size(312, 48);
			this.Description.Text = "Welcome to the Suunto Dive Manager 1.x Wizard!";
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.label1.Location = new System.Drawing.Point(24, 168);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(192, 24);
			this.label1.TabIndex = 1;
			this.label1.Text = "Click next to proceed with your import";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(280, 48);
			this.label2.TabIndex = 3;
			this.label2.Text = "This wizard will take you through the process of importing data from the Suunto Dive Manager 1.x " +
				"dive log application. ";
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "Step1";
			this.NextStep = "Step2";
			this.StepDescription = "Welcome to the Suunto Dive Manager 1.x Wizard!";
			this.StepTitle = "Welcome to the Suunto Dive Manager 1.x Wizard!";
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
