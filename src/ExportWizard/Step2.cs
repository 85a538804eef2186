/*
 * Second wizard page, where the user picks the export file format; only the XML option is enabled,
 * and it starts checked. Step5 reads the choice through GetExportType, both to build the
 * save-dialog filter and to pick the exporter. The wizard's reset event clears any check boxes and
 * combo boxes on the page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using TSWizards;

namespace Selmerix.DiveAssistant.ExportWizard
{
	public class Step2 : BaseStep
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton radioButtonXML;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.RadioButton radioButtonCSV;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Step2()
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
			this.label2 = new System.Windows.Forms.Label();
			this.radioButtonCSV = new System.Windows.Forms.RadioButton();
			this.radioButtonXML = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Text = "What would you like to order?";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(96, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "Select the file format you want to export to:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(120, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(248, 38);
			this.label2.TabIndex = 7;
			this.label2.Text = "XML is the new standard for storing and sharing data.  XML files can easily be viewed in your web browser";
			// 
			// radioButtonCSV
			// 
			this.radioButtonCSV.Enabled = false;
			this.radioButtonCSV.Location = new System.Drawing.Point(104, 128);
			this.radioButtonCSV.Name = "radioButtonCSV";
			this.radioButtonCSV.TabIndex = 6;
			this.radioButtonCSV.Text = "CSV";
			// 
			// radioButtonXML
			// 
			this.radioButtonXML.Checked = true;
			this.radioButtonXML.Location = new System.Drawing.Point(104, 56);
			this.radioButtonXML.Name = "radioButtonXML";
			this.radioButtonXML.Size = new System.Drawing.Size(104, 16);
			this.radioButtonXML.TabIndex = 5;
			this.radioButtonXML.TabStop = true;
			this.radioButtonXML.Text = "XML";
			// 
			// label3
			// 
			this.label3.Enabled = false;
			this.label3.Location = new System.Drawing.Point(128, 152);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(248, 38);
			this.label3.TabIndex = 8;
			this.label3.Text = "CSV is a comma separated format. CSV files can easily be imported into applicatio" +
				"ns like Excel.";
			// 
			// Step2
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.radioButtonCSV);
			this.Controls.Add(this.radioButtonXML);
			this.Controls.Add(this.label1);
			this.Name = "Step2";
			this.NextStep = "Step3";
			this.PreviousStep = "Step1";
			this.StepDescription = "What format would you like to export to?";
			this.StepTitle = "Export Format";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.Step2_ValidateStep);
			this.ResetStep += new EventHandler(this.Step2_ResetStep);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.Controls.SetChildIndex(this.radioButtonXML, 0);
			this.Controls.SetChildIndex(this.radioButtonCSV, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.label3, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private void Step2_ResetStep(object sender, System.EventArgs e)
		{
			ResetCheckBoxes(this);
		}

		/// <summary>
		/// Walks the control tree depth-first: check boxes are unchecked, combo boxes lose their
		/// selection, and every other control is searched for children, so radio buttons pass
		/// through unchanged.
		/// </summary>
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

		/// <summary>
		/// Returns "XML" or an empty string; an empty result matches no case in Step5's switch, so
		/// no file is written.
		/// </summary>
		public string GetExportType()
		{
			if (radioButtonXML.Checked) return "XML";
			return "";
		}

		private void Step2_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
		
		}
	}
}
