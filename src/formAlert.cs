/*
 * A dialog that lists the current diver's kit service dates and expiring qualifications falling
 * inside the diver's alert window. The constructor fills the list through LoadData, and a caller
 * can then ask CanShow whether the dialog should appear. CanShow returns false when the list is
 * empty, when the alert was shown less than a full day ago, or on any error. Loading the form
 * stamps DiveAlert_tab.LastAlert with the current time, which CanShow measures against, so CanShow
 * must be called before the form is shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
	public class FormAlert : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.Button buttonClose;
		/// <summary>
		/// Holds both kit rows and qualification rows; CanShow reads its item count.
		/// </summary>
		private System.Windows.Forms.ListView listViewKit;
		private System.Windows.Forms.ColumnHeader columnHeaderType;
		private System.Windows.Forms.ColumnHeader columnHeaderBrand;
		private System.Windows.Forms.ColumnHeader columnHeaderDate;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormAlert()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// LoadData runs after InitializeComponent because it adds rows to listViewKit, which
			// InitializeComponent creates.
			LoadData();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormAlert));
			this.label1 = new System.Windows.Forms.Label();
			this.buttonClose = new System.Windows.Forms.Button();
			this.listViewKit = new System.Windows.Forms.ListView();
			this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderBrand = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDate = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(264, 40);
			this.label1.TabIndex = 0;
			this.label1.Text = "Some of your dive kit needs servicing/or your dive qualifications expire soon. Be" +
				"low is list of those items and when they expire.";
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(192, 240);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.TabIndex = 1;
			this.buttonClose.Text = "&Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// listViewKit
			// 
			this.listViewKit.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.columnHeaderType,
																						   this.columnHeaderBrand,
																						   this.columnHeaderDate});
			this.listViewKit.FullRowSelect = true;
			this.listViewKit.Location = new System.Drawing.Point(8, 56);
			this.listViewKit.Name = "listViewKit";
			this.listViewKit.Size = new System.Drawing.Size(256, 176);
			this.listViewKit.TabIndex = 2;
			this.listViewKit.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderType
			// 
			this.columnHeaderType.Text = "Type";
			this.columnHeaderType.Width = 76;
			// 
			// columnHeaderBrand
			// 
			this.columnHeaderBrand.Text = "Brand";
			this.columnHeaderBrand.Width = 88;
			// 
			// columnHeaderDate
			// 
			this.columnHeaderDate.Text = "Service Date";
			this.columnHeaderDate.Width = 82;
			// 
			// FormAlert
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(272, 270);
			this.Controls.Add(this.listViewKit);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAlert";
			this.Text = "Alert";
			this.Load += new System.EventHandler(this.FormAlert_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		public bool CanShow()
		{
			// instantiate our DB objects
			string strSQL = "SELECT LastAlert FROM DiveAlert_tab WHERE DiverId=" + formMain.DiverList.getCurrentDiver();
			OleDbConnection pConn = new OleDbConnection(Connection.logConnection);
			bool flag=true;		// set display flag to true

			// load diver data
			try {
				pConn.Open();
				OleDbCommand pCommand = new OleDbCommand(strSQL, pConn);
				OleDbDataReader pRdr = pCommand.ExecuteReader();
				
				if (pRdr.Read()) 
				{
					// See how long since it was shown last and only show 
					// once every day.
					DateTime lastAlert = pRdr.GetDateTime(0);
					DateTime today = DateTime.Now;

					pRdr.Close();
					pConn.Close();

					// The span counts full elapsed days, truncated. If the alert was last shown at
					// 09:00 yesterday and this check runs at 08:00 today, the span is 23 hours,
					// Days is 0, and there is no alert. At 09:30 today Days is 1 and the alert may
					// show.
					TimeSpan ts = new TimeSpan(today.Ticks - lastAlert.Ticks);
					if (ts.Days == 0)
						flag = false;
				}
				else
				{
					// make new record for user
					pRdr.Close();
					// A diver with no DiveAlert_tab row gets one inserted here, and since flag
					// stays true, the alert appears on this first check if the list has entries.
					strSQL = "INSERT INTO DiveAlert_tab VALUES(" + formMain.DiverList.getCurrentDiver() + ", '1-jan-2002')";
					Connection.RunStatement(strSQL);
				}

				// if we have not entries then flag=false
				if (listViewKit.Items.Count == 0)
					flag = false;
			}
			catch (Exception ex){
				// Any database error suppresses the alert instead of propagating.
				Log.LogEntry("Exception:" + ex.Message, "FormAlert", "CanShow");
				flag = false;
			}
			finally {
				pConn.Close();
			}

			return flag;
		}

		private void LoadData()
		{
			// instance vars
			Diver			currDiver;
			int				x;
			DiveKit			k;
			Qualification	q;
			DateTime		dToday;
			DateTime		dCompare;
			
			// set today for time calcs
			DateTime d = DateTime.Now;
			// Today is cut to midnight so that differences count calendar days, not hours.
			dToday = new DateTime(d.Year, d.Month, d.Day);

			// run query based on what alert is set for user
			try {
				currDiver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());
				// AlertDays is a string, and it is parsed here even when Alert is 1. A non-numeric
				// value throws before either loop runs, which leaves the list empty.
				int alertDays = int.Parse(currDiver.AlertDays);

				// find those kits which need servicing/renewal
				x=0;
				while (x < formMain.kits.Count) {
					k = formMain.kits.getDiveKit(x);
					// The service date is also cut to midnight, so ts.Days is an exact day count.
					// With alertDays 7, a service due in 7 days is listed, and one due in 8 days
					// or already past is not. With Alert set to 1, the window shrinks to today and
					// tomorrow.
					dCompare = new DateTime(k.serviceDate.Year, k.serviceDate.Month, k.serviceDate.Day);

					TimeSpan ts = new TimeSpan(dCompare.Ticks - dToday.Ticks);

					System.Windows.Forms.ListViewItem r;
					if (currDiver.Alert == 1)
					{
						if (ts.Days >= 0 && ts.Days <= 1)
						{
							// add kit item to list view
							r = this.listViewKit.Items.Add(k.type);
							r.SubItems.Add(k.brand);
							r.SubItems.Add(k.serviceDate.ToShortDateString());
						}
					}
					else
					{
						if (ts.Days >= 0 && ts.Days <= alertDays)
						{
							// add kit item to list view
							r = this.listViewKit.Items.Add(k.type);
							r.SubItems.Add(k.brand);
							r.SubItems.Add(k.serviceDate.ToShortDateString());
						}
					}
					x++;						
				}
				
				// find those qualifications which are due for renewal 
				x=0;
				while (x < currDiver.DiverQualifications.Count) {
					q = currDiver.DiverQualifications.getQualification(x);
					// ExpiryDate is not cut to midnight, so its time of day counts and Days
					// truncates toward zero. An expiry at 18:00 yesterday gives minus 6 hours, so
					// Days is 0 and the qualification is still listed.
					TimeSpan ts = new TimeSpan(q.ExpiryDate.Ticks - dToday.Ticks);
					if (currDiver.Alert == 1)
					{
						if (q.Expires && ts.Days >= 0 && ts.Days <= 1)
						{
							// add qualification to list view
							System.Windows.Forms.ListViewItem r = this.listViewKit.Items.Add("Qualification");
							// Only qualification rows carry a Tag; kit rows have none.
							r.Tag = q;
							r.SubItems.Add(q.QualificationName);
							r.SubItems.Add(q.ExpiryDate.ToShortDateString());
						}
					}
					else
					{
						if (q.Expires && ts.Days >= 0 && ts.Days <= alertDays)
						{
							// add qualification to list view
							System.Windows.Forms.ListViewItem r = this.listViewKit.Items.Add("Qualification");
							r.Tag = q;
							r.SubItems.Add(q.QualificationName);
							r.SubItems.Add(q.ExpiryDate.ToShortDateString());
						}
					}
					x++;						
				}
							
			}
			catch (Exception ex){
				Log.LogEntry(ex.Message, "FormAlert", "LoadData");
			}
		}

		private void FormAlert_Load(object sender, System.EventArgs e)
		{
			// Stamping LastAlert when the form loads starts the one-day quiet period that CanShow
			// checks.
			string strSQL = "UPDATE DiveAlert_tab SET LastAlert='" + Connection.DateString(DateTime.Now) + 
				"' WHERE DiverId=" + formMain.DiverList.getCurrentDiver();
			OleDbConnection pConn = new OleDbConnection(Connection.logConnection);

			try {
				pConn.Open();
				OleDbCommand pCommand = new OleDbCommand(strSQL, pConn);
				pCommand.ExecuteNonQuery();
				pConn.Close();
			}
			catch (Exception ex){
				Log.LogEntry(ex.Message, "FormAlert", "FormAlert_Load");
			}
			finally {
				pConn.Close();
			}
		}

	}
}
