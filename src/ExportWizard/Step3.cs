/*
 * Third wizard page, choosing whether to export every diver or one picked from a drop-down list.
 * On reset the page fills that list from formMain.DiverList and selects the first entry. Step5
 * later asks GetExportDiver for the selection and passes it to the exporter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using TSWizards;

namespace Selmerix.DiveAssistant.ExportWizard
{
	public class Step3 : BaseStep
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radioButtonIndividual;
		private System.Windows.Forms.RadioButton radioButtonAll;
		private System.Windows.Forms.ComboBox comboBoxDiver;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Step3()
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
			this.radioButtonIndividual = new System.Windows.Forms.RadioButton();
			this.radioButtonAll = new System.Windows.Forms.RadioButton();
			this.comboBoxDiver = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Text = "Which Divers\' details would you like to export?";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(96, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "Select which diver(s) you want to export:";
			// 
			// radioButtonIndividual
			// 
			this.radioButtonIndividual.Location = new System.Drawing.Point(104, 88);
			this.radioButtonIndividual.Name = "radioButtonIndividual";
			this.radioButtonIndividual.Size = new System.Drawing.Size(72, 24);
			this.radioButtonIndividual.TabIndex = 6;
			this.radioButtonIndividual.Text = "Individual";
			// 
			// radioButtonAll
			// 
			this.radioButtonAll.Checked = true;
			this.radioButtonAll.Location = new System.Drawing.Point(104, 56);
			this.radioButtonAll.Name = "radioButtonAll";
			this.radioButtonAll.Size = new System.Drawing.Size(104, 16);
			this.radioButtonAll.TabIndex = 5;
			this.radioButtonAll.TabStop = true;
			this.radioButtonAll.Text = "All";
			// 
			// comboBoxDiver
			// 
			this.comboBoxDiver.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDiver.Location = new System.Drawing.Point(176, 88);
			this.comboBoxDiver.Name = "comboBoxDiver";
			this.comboBoxDiver.Size = new System.Drawing.Size(136, 21);
			this.comboBoxDiver.TabIndex = 9;
			// 
			// Step3
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.comboBoxDiver);
			this.Controls.Add(this.radioButtonIndividual);
			this.Controls.Add(this.radioButtonAll);
			this.Controls.Add(this.label1);
			this.Name = "Step3";
			this.NextStep = "Step4";
			this.PreviousStep = "Step2";
			this.StepDescription = "Which Diver(s) would you like to export?";
			this.StepTitle = "Divers";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.Step3_ValidateStep);
			this.ResetStep += new EventHandler(this.Step3_ResetStep);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.Controls.SetChildIndex(this.radioButtonAll, 0);
			this.Controls.SetChildIndex(this.radioButtonIndividual, 0);
			this.Controls.SetChildIndex(this.comboBoxDiver, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private void Step3_ResetStep(object sender, System.EventArgs e)
		{
			ResetCheckBoxes(this);
			// Runs after ResetCheckBoxes has set the combo box to -1, so the refill and the
			// selection of index 0 below leave the first diver chosen rather than none.
			comboBoxDiver.Items.Clear();
			for (int i = 0; i < formMain.DiverList.Count; i++)
			{
				Diver d = formMain.DiverList.getDiver(i);
				comboBoxDiver.Items.Add(d);
			}
			if (comboBoxDiver.Items.Count > 0)
				comboBoxDiver.SelectedIndex = 0;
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

		/// <summary>
		/// Yields "*" for all divers, otherwise the selected diver's ID as text. It is called
		/// inside Step5's validation try block, so an exception here, such as from a null
		/// selection, ends as a reported failure.
		/// </summary>
		public string GetExportDiver()
		{
			if (radioButtonAll.Checked) return "*";
			return ((Diver)comboBoxDiver.SelectedItem).ID.ToString();
		}

		private void Step3_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			
		}
	}
}
