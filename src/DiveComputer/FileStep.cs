/*
 * File page of an import wizard: the user picks the file with the browse button (the dialog offers
 * the wizard's filter), and Next is enabled only when the path is not empty and the wizard's
 * reader accepts it with IsValidFile; the reader probes the file itself, so the extension alone
 * decides nothing. The path is probed again each time the step is shown, and, for a wizard that
 * asks for it, each time its text changes, so a typed path counts too. The wizard gives the
 * step description and the text on the page. DiveListStep reads the chosen path through
 * GetFilename.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TSWizards;

namespace Selmerix.DiveAssistant.DiveComputer
{
	public class FileStep : TSWizards.BaseStep
	{
		private Button buttonLookup;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private TextBox textBoxFilename;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private string filter;
		private IDiveFileReader reader;

		public FileStep(string description, string text, string filter, IDiveFileReader reader, bool checkTypedPath)
		{
			// Required for designer support
			InitializeComponent();
			this.Description.Text = description;
			this.StepDescription = description;
			this.label1.Text = text;
			this.filter = filter;
			this.reader = reader;
			if (checkTypedPath) this.textBoxFilename.TextChanged += new System.EventHandler(this.textBoxFilename_TextChanged);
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
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(96, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(288, 32);
			this.label1.TabIndex = 2;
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
			this.StepTitle = "Import File";
			this.ShowStep += new TSWizards.ShowStepEventHandler(this.Step2_ShowStep);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.buttonLookup, 0);
			this.Controls.SetChildIndex(this.textBoxFilename, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers

		private void buttonLookup_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.Filter = filter;
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				textBoxFilename.Text = openFileDialog1.FileName;
				base.Wizard.NextEnabled = CheckValidFile();
			}
		}

		private void textBoxFilename_TextChanged(object sender, System.EventArgs e)
		{
			base.Wizard.NextEnabled = CheckValidFile();
		}

		public string GetFilename()
		{
			return textBoxFilename.Text;
		}

		#endregion

		private void Step2_ShowStep(object sender, TSWizards.ShowStepEventArgs e)
		{
			base.Wizard.NextEnabled = CheckValidFile();
		}

		private bool CheckValidFile()
		{
			// An empty path is refused before any file is opened.
			return textBoxFilename.Text != "" && reader.IsValidFile(textBoxFilename.Text);
		}
	}
}
