/*
 * Import page of an import wizard: when shown, it says how many of the dives ticked on the dive
 * list (Step3) will go into the current diver's log, and Next is enabled only when there is at
 * least one. Next runs the import: each dive gets the next dive number and the wizard's unit (null
 * keeps the unit the reader took from the file), is saved with its profile and added to
 * formMain.dives, and, when the dive list asks for it, a location the diver does not have yet is
 * created from the dive's location name. An unregistered copy stops at the same ten-dive limit
 * the dive log applies. A wizard whose dive list is a page of its own overrides SelectedDives and
 * ImportLocations. FinishStep reads the outcome through IsSuccessful and ImportedCount.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TSWizards;

namespace Selmerix.DiveAssistant.DiveComputer
{
	public class ImportStep : TSWizards.BaseStep
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelSummary;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Starts true and is set false only by the validation handler's catch block.
		/// </summary>
		private bool bSuccess = true;
		private int iImported = 0;
		private string unit;

		public ImportStep(string unit)
		{
			// Required for designer support
			InitializeComponent();
			this.unit = unit;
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
			this.labelSummary = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Text = "Ready to import the selected dives";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(96, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(288, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "Click next to import the selected dives.";
			// 
			// labelSummary
			// 
			this.labelSummary.Location = new System.Drawing.Point(96, 48);
			this.labelSummary.Name = "labelSummary";
			this.labelSummary.Size = new System.Drawing.Size(288, 48);
			this.labelSummary.TabIndex = 3;
			this.labelSummary.Text = "";
			// 
			// Step4
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.labelSummary);
			this.Controls.Add(this.label1);
			this.Name = "Step4";
			this.NextStep = "Step5";
			this.PreviousStep = "Step3";
			this.StepDescription = "Ready to import the selected dives";
			this.StepTitle = "Import";
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.Step4_ValidateStep);
			this.ShowStep += new TSWizards.ShowStepEventHandler(this.Step4_ShowStep);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.labelSummary, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private void Step4_ShowStep(object sender, TSWizards.ShowStepEventArgs e)
		{
			int count = SelectedDives.Count;
			Diver diver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());
			labelSummary.Text = count + " dive(s) will be added to " + diver.DiverName + "'s log.";
			base.Wizard.NextEnabled = count > 0;
		}

		/// <summary>
		/// The import itself. e.Cancel is never set, so the wizard moves on to Step5, which reports
		/// the result; an exception ends the import and is logged. Protected, so it is reached
		/// through a wizard's own Step4 subclass too.
		/// </summary>
		protected void Step4_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				bool bLocations = ImportLocations;
				foreach (Dive dive in SelectedDives)
				{
					// Check if the diver is registered, as the dive log does before a new dive
					if (!(formMain.registration.isRegistered() || formMain.dives.Count <= 10))
					{
						formUnregisteredPopup dlg = new formUnregisteredPopup();
						dlg.ShowDialog(this);
						break;
					}

					// The number is taken before Add, so each dive gets the one after the last.
					dive.DiveNo = formMain.dives.getNextDiveNo();
					if (unit != null) dive.Unit = unit;
					dive.LastUpdated = DateTime.Now;
					// Saving the dive does not save its children; the profile points are new and
					// are inserted by saving the profile.
					dive.Save();
					dive.profile.Save();
					formMain.dives.Add(dive);
					iImported++;

					if (bLocations && dive.Location != "" && !formMain.locations.LocationExists(dive.Location))
					{
						Location location = new Location(-1, formMain.DiverList.getCurrentDiver());
						location.ProvideNewID(Locations.getNextId());
						location.location = dive.Location;
						location.State = "";
						location.Country = "";
						location.LastUpdated = DateTime.Now;
						location.Save();
						formMain.locations.Add(location);
					}
				}
			}
			catch (Exception ex)
			{
				bSuccess = false;
				Log.LogEntry("Exception:" + ex.Message, "ImportStep", "Step4_ValidateStep");
			}
		}

		/// <summary>
		/// The dives ticked on the dive list.
		/// </summary>
		protected virtual ArrayList SelectedDives
		{
			get
			{
				return (base.Wizard.GetStep("Step3") as DiveListStep).SelectedDives;
			}
		}

		protected virtual bool ImportLocations
		{
			get
			{
				return (base.Wizard.GetStep("Step3") as DiveListStep).ImportLocations;
			}
		}

		public bool IsSuccessful()
		{
			return bSuccess;
		}

		/// <summary>
		/// How many dives the import saved, counted as each one is added to the log.
		/// </summary>
		public int ImportedCount
		{
			get
			{
				return iImported;
			}
		}
	}
}
