/*
 * Dive-selection page of an import wizard: each time it is shown, it loads every dive of the file
 * chosen on the file page (Step2) with the wizard's reader and lists its date, start time and
 * location, keeping the Dive in the row's Tag. The start time shows the minutes padded to two
 * digits for a wizard that asks for it, otherwise as the reader stores them (a 09:05 start as
 * "9:5"). Rows start unchecked; Select All and Select None tick or clear them all. SelectedDives
 * and ImportLocations hand the user's choices to ImportStep.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TSWizards;

namespace Selmerix.DiveAssistant.DiveComputer
{
	public class DiveListStep : TSWizards.BaseStep
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView listViewDives;
		private System.Windows.Forms.Button buttonSelectNone;
		private System.Windows.Forms.Button buttonSelectAll;
		private System.Windows.Forms.ColumnHeader columnHeaderDate;
		private System.Windows.Forms.ColumnHeader columnHeaderLocation;
		private System.Windows.Forms.ColumnHeader columnHeaderTime;
		private System.Windows.Forms.ColumnHeader columnHeaderChecked;
		private System.Windows.Forms.CheckBox checkBoxImportLocation;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private IDiveFileReader reader;
		private bool padMinutes;

		public DiveListStep(IDiveFileReader reader, bool padMinutes)
		{
			// Required for designer support
			InitializeComponent();
			this.reader = reader;
			this.padMinutes = padMinutes;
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
			this.listViewDives = new System.Windows.Forms.ListView();
			this.columnHeaderChecked = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDate = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderTime = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
			this.buttonSelectNone = new System.Windows.Forms.Button();
			this.buttonSelectAll = new System.Windows.Forms.Button();
			this.checkBoxImportLocation = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Text = "Select the dives you want to import";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(96, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "Select the Dives you want to Import";
			// 
			// listViewDives
			// 
			this.listViewDives.CheckBoxes = true;
			this.listViewDives.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.columnHeaderChecked,
																							 this.columnHeaderDate,
																							 this.columnHeaderTime,
																							 this.columnHeaderLocation});
			this.listViewDives.FullRowSelect = true;
			this.listViewDives.Location = new System.Drawing.Point(72, 40);
			this.listViewDives.Name = "listViewDives";
			this.listViewDives.Size = new System.Drawing.Size(360, 152);
			this.listViewDives.TabIndex = 3;
			this.listViewDives.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderChecked
			// 
			this.columnHeaderChecked.Text = "";
			this.columnHeaderChecked.Width = 18;
			// 
			// columnHeaderDate
			// 
			this.columnHeaderDate.Text = "Date";
			this.columnHeaderDate.Width = 74;
			// 
			// columnHeaderTime
			// 
			this.columnHeaderTime.Text = "Time";
			this.columnHeaderTime.Width = 46;
			// 
			// columnHeaderLocation
			// 
			this.columnHeaderLocation.Text = "Location";
			this.columnHeaderLocation.Width = 196;
			// 
			// buttonSelectNone
			// 
			this.buttonSelectNone.Location = new System.Drawing.Point(360, 200);
			this.buttonSelectNone.Name = "buttonSelectNone";
			this.buttonSelectNone.TabIndex = 4;
			this.buttonSelectNone.Text = "Select None";
			this.buttonSelectNone.Click += new System.EventHandler(this.buttonSelectNone_Click);
			// 
			// buttonSelectAll
			// 
			this.buttonSelectAll.Location = new System.Drawing.Point(280, 200);
			this.buttonSelectAll.Name = "buttonSelectAll";
			this.buttonSelectAll.TabIndex = 5;
			this.buttonSelectAll.Text = "Select All";
			this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
			// 
			// checkBoxImportLocation
			// 
			this.checkBoxImportLocation.Location = new System.Drawing.Point(72, 200);
			this.checkBoxImportLocation.Name = "checkBoxImportLocation";
			this.checkBoxImportLocation.Size = new System.Drawing.Size(144, 24);
			this.checkBoxImportLocation.TabIndex = 6;
			this.checkBoxImportLocation.Text = "Import Locations";
			// 
			// Step3
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.checkBoxImportLocation);
			this.Controls.Add(this.buttonSelectAll);
			this.Controls.Add(this.buttonSelectNone);
			this.Controls.Add(this.listViewDives);
			this.Controls.Add(this.label1);
			this.Name = "Step3";
			this.NextStep = "Step4";
			this.PreviousStep = "Step2";
			this.StepDescription = "Select the dives you want to import";
			this.StepTitle = "Dives";
			this.ShowStep += new TSWizards.ShowStepEventHandler(this.Step3_ShowStep);
			this.ResumeLayout(false);

		}
		#endregion

		private void Step3_ShowStep(object sender, TSWizards.ShowStepEventArgs e)
		{
			FileStep step2 = base.Wizard.GetStep("Step2") as FileStep;
			string filename = step2.GetFilename();
			// Coming back to this step reads the file again; earlier ticks are lost.
			listViewDives.Items.Clear();
			ArrayList dives = reader.LoadFile(filename);
			foreach (Dive dive in dives)
			{
				// The empty first cell fills the narrow checkbox column.
				ListViewItem item = new ListViewItem("");
				item.SubItems.Add(dive.DiveDate.ToShortDateString());
				item.SubItems.Add(dive.TimeInHours + ":" + (padMinutes ? dive.TimeInMinutes.PadLeft(2, '0') : dive.TimeInMinutes));
				item.SubItems.Add(dive.Location);
				item.Tag = dive;
				listViewDives.Items.Add(item);
			}
		}

		private void buttonSelectNone_Click(object sender, System.EventArgs e)
		{
			foreach (ListViewItem item in listViewDives.Items) item.Checked = false;
		}

		private void buttonSelectAll_Click(object sender, System.EventArgs e)
		{
			foreach (ListViewItem item in listViewDives.Items) item.Checked = true;
		}

		public ArrayList SelectedDives
		{
			get
			{
				ArrayList dives = new ArrayList();
				foreach (ListViewItem item in listViewDives.Items)
				{
					if (item.Checked) dives.Add(item.Tag);
				}
				return dives;
			}
		}

		public bool ImportLocations
		{
			get
			{
				return checkBoxImportLocation.Checked;
			}
		}
	}
}
