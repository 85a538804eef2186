/*
 * The statistics panel that formMain docks at the bottom left of the main window. LoadStatistics
 * lists the current diver's totals from the shared formMain.dives collection: dives (with the
 * diver's prior dives), last dive number, total and average dive time, maximum and average depth
 * and average surface air consumption, in the diver's units; figures that need logged dives show
 * N/A without them. The panel lives as long as the main window: formMain toggles Visible from the
 * View menu, so a user's close only hides it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for formStatistics.
	/// </summary>
	public class formStatistics : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listViewStatistics;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderValue;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public formStatistics()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listViewStatistics = new System.Windows.Forms.ListView();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderValue = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listViewStatistics
			// 
			this.listViewStatistics.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.columnHeaderName,
																						   this.columnHeaderValue});
			this.listViewStatistics.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewStatistics.FullRowSelect = true;
			this.listViewStatistics.Location = new System.Drawing.Point(0, 0);
			this.listViewStatistics.Name = "listViewStatistics";
			this.listViewStatistics.Size = new System.Drawing.Size(264, 176);
			this.listViewStatistics.TabIndex = 0;
			this.listViewStatistics.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = "Statistic";
			this.columnHeaderName.Width = 120;
			// 
			// columnHeaderValue
			// 
			this.columnHeaderValue.Text = "Value";
			this.columnHeaderValue.Width = 120;
			// 
			// formStatistics
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(264, 176);
			this.ControlBox = false;
			this.Controls.Add(this.listViewStatistics);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formStatistics";
			this.ShowInTaskbar = false;
			this.Text = "Dive Statistics";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formStatistics_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Rebuilds the list for the current diver. With no current diver every figure shows N/A;
		/// with no logged dives only the totals, which include the diver's prior dives and time, are
		/// shown.
		/// </summary>
		public void LoadStatistics()
		{
			string diver = "N/A", totalDives = "N/A", lastDive = "N/A", totalTime = "N/A", avgTime = "N/A";
			string maxDepth = "N/A", avgDepth = "N/A", airConsumption = "N/A";

			listViewStatistics.Items.Clear();
			try
			{
				Diver aDiver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());
				if (aDiver != null)
				{
					bool metric = aDiver.Unit == "metric";
					string depthUnit = metric ? " m" : " ft";
					int minutes = formMain.dives.totalDiveTime();

					diver = aDiver.DiverName;
					totalDives = formMain.dives.TotalDives.ToString();
					totalTime = (minutes / 60) + " hrs " + (minutes % 60) + " mins";
					if (formMain.dives.Count > 0)
					{
						minutes = formMain.dives.averageDiveTime();
						lastDive = formMain.dives.MaxDiveNo.ToString();
						avgTime = (minutes / 60) + " hrs " + (minutes % 60) + " mins";
						maxDepth = formMain.dives.getMaxDepth() + depthUnit;
						avgDepth = ((int)formMain.dives.getAverageDepth()) + depthUnit;
						double sac = metric ? formMain.dives.avgMetricAirConsumption() : formMain.dives.avgImperialAirConsumption();
						// Zero means no dive had the tank and pressure figures to work it out.
						if (sac > 0)
							airConsumption = sac + (metric ? " l/min" : " cu ft/min");
					}
				}
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message, "formStatistics", "LoadStatistics");
			}

			listViewStatistics.Items.Add(new ListViewItem(new string[] {"Diver", diver}));
			listViewStatistics.Items.Add(new ListViewItem(new string[] {"Total dives", totalDives}));
			listViewStatistics.Items.Add(new ListViewItem(new string[] {"Last dive", lastDive}));
			listViewStatistics.Items.Add(new ListViewItem(new string[] {"Total dive time", totalTime}));
			listViewStatistics.Items.Add(new ListViewItem(new string[] {"Average dive time", avgTime}));
			listViewStatistics.Items.Add(new ListViewItem(new string[] {"Maximum depth", maxDepth}));
			listViewStatistics.Items.Add(new ListViewItem(new string[] {"Average depth", avgDepth}));
			listViewStatistics.Items.Add(new ListViewItem(new string[] {"Air consumption", airConsumption}));
		}

		/// <summary>
		/// A close by the user only hides the panel, which formMain keeps and shows again from the
		/// View menu; closes by the main window or the application go ahead.
		/// </summary>
		private void formStatistics_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.Hide();
			}
		}
	}
}
