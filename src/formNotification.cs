/*
 * The notification panel that formMain docks at the bottom of the main window, to the right of the
 * statistics panel. LoadNotifications lists the current diver's kit whose service date and
 * qualifications whose expiry date fall due from today to the end of the diver's alert window,
 * by the rule FormAlert uses: one day when the diver's Alert setting is 1, otherwise AlertDays
 * days. Each row keeps its DiveKit or Qualification in Tag. Unlike FormAlert it records nothing in
 * DiveAlert_tab. The panel lives as long as the main window: formMain toggles Visible from the
 * View menu, so a user's close only hides it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for formNotification.
	/// </summary>
	public class formNotification : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listViewNotifications;
		private System.Windows.Forms.ColumnHeader columnHeaderType;
		private System.Windows.Forms.ColumnHeader columnHeaderItem;
		private System.Windows.Forms.ColumnHeader columnHeaderDate;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public formNotification()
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
			this.listViewNotifications = new System.Windows.Forms.ListView();
			this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderItem = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDate = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listViewNotifications
			// 
			this.listViewNotifications.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.columnHeaderType,
																						   this.columnHeaderItem,
																						   this.columnHeaderDate});
			this.listViewNotifications.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewNotifications.FullRowSelect = true;
			this.listViewNotifications.Location = new System.Drawing.Point(0, 0);
			this.listViewNotifications.Name = "listViewNotifications";
			this.listViewNotifications.Size = new System.Drawing.Size(320, 176);
			this.listViewNotifications.TabIndex = 0;
			this.listViewNotifications.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderType
			// 
			this.columnHeaderType.Text = "Type";
			this.columnHeaderType.Width = 96;
			// 
			// columnHeaderItem
			// 
			this.columnHeaderItem.Text = "Item";
			this.columnHeaderItem.Width = 120;
			// 
			// columnHeaderDate
			// 
			this.columnHeaderDate.Text = "Due";
			this.columnHeaderDate.Width = 80;
			// 
			// formNotification
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 176);
			this.ControlBox = false;
			this.Controls.Add(this.listViewNotifications);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formNotification";
			this.ShowInTaskbar = false;
			this.Text = "Notifications";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formNotification_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Rebuilds the list from formMain.kits and the current diver's qualifications. Dates are
		/// compared by day, so an item due today counts and one already past is not listed.
		/// </summary>
		public void LoadNotifications()
		{
			ListViewItem r;
			DiveKit k;
			Qualification q;
			int days;

			listViewNotifications.Items.Clear();
			try
			{
				Diver currDiver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());
				int alertDays = currDiver.Alert == 1 ? 1 : int.Parse(currDiver.AlertDays);

				for (int i = 0; i < formMain.kits.Count; i++)
				{
					k = formMain.kits.getDiveKit(i);
					days = (k.serviceDate.Date - DateTime.Today).Days;
					if (days >= 0 && days <= alertDays)
					{
						r = listViewNotifications.Items.Add(k.type);
						r.Tag = k;
						r.SubItems.Add(k.brand);
						r.SubItems.Add(k.serviceDate.ToShortDateString());
					}
				}

				for (int i = 0; i < currDiver.DiverQualifications.Count; i++)
				{
					q = currDiver.DiverQualifications.getQualification(i);
					days = (q.ExpiryDate.Date - DateTime.Today).Days;
					if (q.Expires && days >= 0 && days <= alertDays)
					{
						r = listViewNotifications.Items.Add("Qualification");
						r.Tag = q;
						r.SubItems.Add(q.QualificationName);
						r.SubItems.Add(q.ExpiryDate.ToShortDateString());
					}
				}
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message, "formNotification", "LoadNotifications");
			}
		}

		/// <summary>
		/// A close by the user only hides the panel, which formMain keeps and shows again from the
		/// View menu; closes by the main window or the application go ahead.
		/// </summary>
		private void formNotification_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.Hide();
			}
		}
	}
}
