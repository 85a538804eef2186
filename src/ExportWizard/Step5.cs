/*
 * Fifth wizard page, where the user picks the target file and where the export actually runs. The
 * file name can come only from the save dialog, since the text box is read-only, and Next stays
 * disabled while it is empty. When the step validates, it gathers the choices of Step2, Step3 and
 * Step4 from the wizard and calls ExportXML.RunExport. The outcome is kept in bSuccess for Step6
 * to read through IsSuccessful.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using TSWizards;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant.ExportWizard
{
	public class Step5 : BaseStep
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonLookup;
		private System.Windows.Forms.TextBox textBoxFilename;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Starts true and is set false only by the validation handler's catch block.
		/// </summary>
		private bool bSuccess = true;

		public Step5()
		{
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
			this.textBoxFilename = new System.Windows.Forms.TextBox();
			this.buttonLookup = new System.Windows.Forms.Button();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Text = "Where do you want to export to?";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(96, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(296, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "Select the filename and location you want to save to:";
			// 
			// textBoxFilename
			// 
			this.textBoxFilename.Location = new System.Drawing.Point(104, 56);
			this.textBoxFilename.Name = "textBoxFilename";
			this.textBoxFilename.ReadOnly = true;
			this.textBoxFilename.Size = new System.Drawing.Size(288, 20);
			this.textBoxFilename.TabIndex = 17;
			this.textBoxFilename.Text = "";
			// 
			// buttonLookup
			// 
			this.buttonLookup.Location = new System.Drawing.Point(400, 56);
			this.buttonLookup.Name = "buttonLookup";
			this.buttonLookup.Size = new System.Drawing.Size(24, 24);
			this.buttonLookup.TabIndex = 18;
			this.buttonLookup.Text = "...";
			this.buttonLookup.Click += new System.EventHandler(this.buttonLookup_Click);
			// 
			// Step5
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.buttonLookup);
			this.Controls.Add(this.textBoxFilename);
			this.Controls.Add(this.label1);
			this.Name = "Step5";
			this.NextStep = "Step6";
			this.PreviousStep = "Step4";
			this.StepDescription = "Where do you want to export to?";
			this.StepTitle = "Location";
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.textBoxFilename, 0);
			this.Controls.SetChildIndex(this.buttonLookup, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.Step5_ValidateStep);
			this.ShowStep += new TSWizards.ShowStepEventHandler(this.Step5_ShowStep);
			this.ResumeLayout(false);

		}
		#endregion

		private void Step5_ResetStep(object sender, System.EventArgs e)
		{
		}

		private void ResetCheckBoxes(System.Windows.Forms.Control parent)
		{
			System.Windows.Forms.CheckBox checkBox = null;
			System.Windows.Forms.ComboBox comboBox = null;
			foreach (System.Windows.Forms.Control control in parent.Controls)
			{
				checkBox = control as System.Windows.Forms.CheckBox;
				comboBox = control as System.Windows.Forms.ComboBox;
				if (checkBox != null)
					checkBox.Checked = false; 
				else if (comboBox != null)
					comboBox.SelectedIndex = -1;
				else
					ResetCheckBoxes(control); 
			}
		}

		public string GetFileName()
		{
			return textBoxFilename.Text;
		}

		/// <summary>
		/// Any exception from the other steps' getters or from the export is swallowed here.
		/// e.Cancel is never set, so the wizard moves on and Step6 reports the result.
		/// </summary>
		private void Step5_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				Step2 s2 = Wizard.GetStep("Step2") as Step2;
				Step3 s3 = Wizard.GetStep("Step3") as Step3;
				Step4 s4 = Wizard.GetStep("Step4") as Step4;

				string sFileName = textBoxFilename.Text;
				string sDiver = s3.GetExportDiver();
				ArrayList araDetails = s4.GetDetails();

				switch (s2.GetExportType())
				{
					case "XML":
						ExportXML export = new ExportXML();
						export.RunExport(sFileName, sDiver, araDetails);
						break;
				}
			}
			catch 
			{
				bSuccess = false;
			}
		}

		public bool IsSuccessful()
		{
			return bSuccess;
		}

		/// <summary>
		/// The XML filter is applied only when Step2 reports XML; Next is re-enabled once the
		/// dialog returns a non-empty name.
		/// </summary>
		private void buttonLookup_Click(object sender, System.EventArgs e)
		{
			Step2 s2 = Wizard.GetStep("Step2") as Step2;
			saveFileDialog1.InitialDirectory = formMain.ApplicationDirectory;
			if (s2.GetExportType() == "XML") saveFileDialog1.Filter = "XML (*.xml)|*.xml|All files (*.*)|*.*";
			saveFileDialog1.FilterIndex = 0;
			saveFileDialog1.RestoreDirectory = true;

			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				textBoxFilename.Text = saveFileDialog1.FileName;
				if (textBoxFilename.Text == "") Wizard.NextEnabled = false; else Wizard.NextEnabled = true;
			}
		}

		/// <summary>
		/// Disables Next on arrival when no file has been chosen yet, so validation cannot run
		/// without a target.
		/// </summary>
		private void Step5_ShowStep(object sender, TSWizards.ShowStepEventArgs e)
		{
			if (textBoxFilename.Text == "") Wizard.NextEnabled = false;
		}
	}
}
