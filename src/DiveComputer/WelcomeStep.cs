/*
 * Welcome page of an import wizard: a fixed-text exterior step with no event handlers, whose only
 * navigation setting sends Next to "Step2". The wizard gives its title (the page heading, step title
 * and step description) and the text below it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant.DiveComputer
{
	public class WelcomeStep : TSWizards.BaseExteriorStep
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public WelcomeStep(string title, string text)
		{
			// Required for designer support
			InitializeComponent();
			this.Description.Text = title;
			this.StepDescription = title;
			this.StepTitle = title;
			this.label2.Text = text;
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
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "Step1";
			this.NextStep = "Step2";
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
