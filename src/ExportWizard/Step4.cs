/*
 * Fourth wizard page, a set of check boxes naming which kinds of record to export: dives,
 * locations, buddies, dive kit and qualifications. All start unchecked, and the page accepts any
 * combination, including none. Step5 collects the choice through GetDetails and hands the list to
 * the exporter.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using TSWizards;

namespace Selmerix.DiveAssistant.ExportWizard
{
	public class Step4 : BaseStep
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBoxDiveKit;
		private System.Windows.Forms.CheckBox checkBoxBuddies;
		private System.Windows.Forms.CheckBox checkBoxLocations;
		private System.Windows.Forms.CheckBox checkBoxDives;
		private System.Windows.Forms.CheckBox checkBoxQualifications;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Step4()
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
			this.checkBoxDiveKit = new System.Windows.Forms.CheckBox();
			this.checkBoxBuddies = new System.Windows.Forms.CheckBox();
			this.checkBoxLocations = new System.Windows.Forms.CheckBox();
			this.checkBoxDives = new System.Windows.Forms.CheckBox();
			this.checkBoxQualifications = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Text = "Which Details would you like to export?";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(96, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "Select which details you want to export:";
			// 
			// checkBoxDiveKit
			// 
			this.checkBoxDiveKit.Location = new System.Drawing.Point(96, 120);
			this.checkBoxDiveKit.Name = "checkBoxDiveKit";
			this.checkBoxDiveKit.TabIndex = 11;
			this.checkBoxDiveKit.Text = "Dive Kit";
			// 
			// checkBoxBuddies
			// 
			this.checkBoxBuddies.Location = new System.Drawing.Point(96, 96);
			this.checkBoxBuddies.Name = "checkBoxBuddies";
			this.checkBoxBuddies.TabIndex = 12;
			this.checkBoxBuddies.Text = "Buddies";
			// 
			// checkBoxLocations
			// 
			this.checkBoxLocations.Location = new System.Drawing.Point(96, 72);
			this.checkBoxLocations.Name = "checkBoxLocations";
			this.checkBoxLocations.TabIndex = 13;
			this.checkBoxLocations.Text = "Locations";
			// 
			// checkBoxDives
			// 
			this.checkBoxDives.Location = new System.Drawing.Point(96, 48);
			this.checkBoxDives.Name = "checkBoxDives";
			this.checkBoxDives.TabIndex = 14;
			this.checkBoxDives.Text = "Dives";
			// 
			// checkBoxQualifications
			// 
			this.checkBoxQualifications.Location = new System.Drawing.Point(96, 144);
			this.checkBoxQualifications.Name = "checkBoxQualifications";
			this.checkBoxQualifications.TabIndex = 16;
			this.checkBoxQualifications.Text = "Qualifications";
			// 
			// Step4
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.checkBoxQualifications);
			this.Controls.Add(this.checkBoxDives);
			this.Controls.Add(this.checkBoxLocations);
			this.Controls.Add(this.checkBoxBuddies);
			this.Controls.Add(this.checkBoxDiveKit);
			this.Controls.Add(this.label1);
			this.Name = "Step4";
			this.NextStep = "Step5";
			this.PreviousStep = "Step3";
			this.StepDescription = "Which Details would you like to export?";
			this.StepTitle = "Details";
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.checkBoxDiveKit, 0);
			this.Controls.SetChildIndex(this.checkBoxBuddies, 0);
			this.Controls.SetChildIndex(this.checkBoxLocations, 0);
			this.Controls.SetChildIndex(this.checkBoxDives, 0);
			this.Controls.SetChildIndex(this.checkBoxQualifications, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private void Step4_ResetStep(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Same depth-first clearing of check boxes and combo boxes as on the other pages; any
		/// other control is searched for children.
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
		/// Builds a fresh list of lowercase keys in a fixed order (buddies, divekit, dives,
		/// locations, qualifications), which differs from the on-screen order. With Dives and
		/// Buddies ticked the result is ["buddies", "dives"]; with nothing ticked it is an empty
		/// list.
		/// </summary>
		public ArrayList GetDetails()
		{
			ArrayList araExport = new ArrayList();

			if (checkBoxBuddies.Checked) araExport.Add("buddies");
			if (checkBoxDiveKit.Checked) araExport.Add("divekit");
			if (checkBoxDives.Checked) araExport.Add("dives");
			if (checkBoxLocations.Checked) araExport.Add("locations");
			if (checkBoxQualifications.Checked) araExport.Add("qualifications");
			return araExport;
		}

		private void Step4_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
	}
}
