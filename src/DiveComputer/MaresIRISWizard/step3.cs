/*
 * Dive-selection step: each time it is shown, it reads the path from Step2, loads every dive with
 * MaresIRISProcessor.LoadFile, and lists date, start time and location, storing the Dive object in
 * each row's Tag. Rows start unchecked, and the two buttons tick or clear them all. SelectedDives
 * and ImportLocations give later steps the user's choices by reading the controls directly.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TSWizards;

namespace Selmerix.DiveAssistant.DiveComputer.MaresIRISWizard
{
	public class Step3 : TSWizards.BaseStep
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

		public Step3()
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
			this.Description.Text = "Select the diver you want to import to";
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
			this.StepDescription = "Select the diver you want to import to";
			this.StepTitle = "Divers";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.Step3_ValidateStep);
			this.ResetStep += new System.EventHandler(this.Step3_ResetStep);
			this.ShowStep += new TSWizards.ShowStepEventHandler(this.Step3_ShowStep);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers

		private void Step3_ResetStep(object sender, System.EventArgs e)
		{
			
		}

		private void Step3_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
		#endregion

		private void Step3_ShowStep(object sender, TSWizards.ShowStepEventArgs e)
		{
			// Dive list update code
			Step2 step2 = base.Wizard.GetStep("Step2") as Step2;
			string filename = step2.GetFilename();
			// Clearing first means moving back and forward rebuilds the list from the file instead
			// of adding duplicates; earlier ticks are lost.
			listViewDives.Items.Clear();
			MaresIRISProcessor miris = new MaresIRISProcessor();
			ArrayList dives = miris.LoadFile(filename);
			foreach (Dive dive in dives)
			{
				// The empty first cell fills the narrow checkbox column, so the sub-items line up
				// under Date, Time and Location.
				ListViewItem item = new ListViewItem("");
				item.SubItems.Add(dive.DiveDate.ToShortDateString());
				// Pads the minutes to two digits, so a 09:05 start appears as "9:05".
				item.SubItems.Add(dive.TimeInHours + ":" + dive.TimeInMinutes.ToString().PadLeft(2, '0'));
				item.SubItems.Add(dive.Location);
				// Tag carries the parsed Dive, so SelectedDives can return it without reading the
				// file again.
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
				// Built fresh on each get, in list order; it is empty when nothing is ticked.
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
