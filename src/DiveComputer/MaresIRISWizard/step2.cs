/*
 * File-selection step: the user picks a database with the browse button, and Next is enabled only
 * when the path passes MaresIRISProcessor.IsValidFile. The check runs again each time the step is
 * shown, so coming back to this step re-probes the same path. Step3 reads the chosen path through
 * GetFilename.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TSWizards;

namespace Selmerix.DiveAssistant.DiveComputer.MaresIRISWizard
{
	public class Step2 : TSWizards.BaseStep
	{
		private Button buttonLookup;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private TextBox textBoxFilename;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Step2()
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
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.buttonLookup = new System.Windows.Forms.Button();
			this.textBoxFilename = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Text = "Select the file you want to import";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(96, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(288, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "Select the file you want to import. The wizard will only import mdb files. ";
			// 
			// buttonLookup
			// 
			this.buttonLookup.Location = new System.Drawing.Point(352, 48);
			this.buttonLookup.Name = "buttonLookup";
			this.buttonLookup.Size = new System.Drawing.Size(24, 23);
			this.buttonLookup.TabIndex = 10;
			this.buttonLookup.Text = "...";
			this.buttonLookup.Click += new System.EventHandler(this.buttonLookup_Click);
			// 
			// textBoxFilename
			// 
			this.textBoxFilename.Location = new System.Drawing.Point(96, 48);
			this.textBoxFilename.Name = "textBoxFilename";
			this.textBoxFilename.Size = new System.Drawing.Size(248, 20);
			this.textBoxFilename.TabIndex = 11;
			this.textBoxFilename.Text = "";
			// 
			// Step2
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.textBoxFilename);
			this.Controls.Add(this.buttonLookup);
			this.Controls.Add(this.label1);
			this.Name = "Step2";
			this.NextStep = "Step3";
			this.PreviousStep = "Step1";
			this.StepDescription = "Select the file you want to import";
			this.StepTitle = "Import File";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.Step2_ValidateStep);
			this.ResetStep += new System.EventHandler(this.Step2_ResetStep);
			this.ShowStep += new TSWizards.ShowStepEventHandler(this.Step2_ShowStep);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.buttonLookup, 0);
			this.Controls.SetChildIndex(this.textBoxFilename, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers

		private void Step2_ResetStep(object sender, System.EventArgs e)
		{
			
		}

		private void Step2_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (textBoxFilename.Text == "" || !CheckValidFile())
			{
				base.Wizard.NextEnabled = false;
				e.Cancel = true;
			}


		}

		private void buttonLookup_Click(object sender, System.EventArgs e)
		{
			// .mdb is offered first with an all-files fallback; the file is still probed by
			// opening it, so the extension alone decides nothing.
			openFileDialog1.Filter = "MDB (*.mdb)|*.mdb|All files (*.*)|*.*";
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				textBoxFilename.Text = openFileDialog1.FileName;
				if (textBoxFilename.Text != "")
				{
					base.Wizard.NextEnabled = CheckValidFile();
					
				}
				else
				{
					base.Wizard.NextEnabled = false;
				}
			}
		}

		public string GetFilename()
		{
			return textBoxFilename.Text;
		}

		#endregion

		private void Step2_ShowStep(object sender, TSWizards.ShowStepEventArgs e)
		{
			// An empty path always disables Next; otherwise the final state depends only on
			// CheckValidFile.
			if (textBoxFilename.Text == "") base.Wizard.NextEnabled = false;
			else
			{
				base.Wizard.NextEnabled = true;
				if (CheckValidFile()) base.Wizard.NextEnabled = true;
				else base.Wizard.NextEnabled = false;
			}
		}

		private bool CheckValidFile()
		{
			// Each call opens the file, so every validation costs a database connection.
			MaresIRISProcessor miris = new MaresIRISProcessor();
			return miris.IsValidFile(textBoxFilename.Text);
		}
	}
}
