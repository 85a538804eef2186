/*
 * Drives one handheld-to-desktop sync run by polling two status values in the device registry once
 * a second. The handheld writes its state to "PocketPC Status" and the desktop answers in "Desktop
 * Status", so the two sides step through the exchange together. The load handler connects and
 * fires the first poll. Each tick then reads both values and does one of three things: updates
 * progress, performs the file swap and merge through DesktopSync, or ends the run. The flags
 * completed, failed and desktopReset carry the run's state between ticks, the close handler and
 * the Close button.
 */
namespace Selmerix.DiveAssistant
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.OleDb;

	using Microsoft.Win32;
	
	/// <summary>
	/// Summary description for formSync.
	/// </summary>
	public class formSync : System.Windows.Forms.Form
	{
		/// <summary>
		/// Polls the device status every second; every terminal case in the tick handler turns it
		/// off.
		/// </summary>
		private System.Windows.Forms.Timer timerSync;
		private System.Windows.Forms.ProgressBar progressBarSync;
		private System.Windows.Forms.Label labelSyncDescription;
		private System.Windows.Forms.Button buttonSyncCancel;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label7;
		/// <summary>
		/// Device-side registry values read in ConnectPPC; oPath is the handheld application folder
		/// used to build both sync file paths.
		/// </summary>
		private object oPath,oSync;

		RegistryKey rkD = Registry.LocalMachine;
		/// <summary>
		/// Device registry key holding the two status values; it stays null until ConnectPPC
		/// succeeds, so every use depends on an earlier successful connect.
		/// </summary>
		OpenNETCF.Desktop.Communication.RegistryKey rkDA = null;
		RegistryKey rkDDA = null;

		formMain mParent;
		/// <summary>
		/// failed and completed decide, on close, whether the device is told the run was abandoned
		/// or simply reset to 0.
		/// </summary>
		bool failed;
		bool cancelled;
		/// <summary>
		/// Set once the desktop has received, merged and sent back its file. It stops the exchange
		/// from repeating and lets a later status 0 count as completion rather than the idle state
		/// before the run starts.
		/// </summary>
		bool desktopReset = false;
		
		private OpenNETCF.Desktop.Communication.RegistryKey rk = null;

		bool completed = false;

		/// <summary>
		/// Shared by the transfer step, the completion step and LoadResults, which reads its
		/// Results after the run.
		/// </summary>
		DesktopSync dSync = new DesktopSync();
        private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button buttonSummary;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPageSummary;
		private System.Windows.Forms.TabPage tabPageDetails;
		private System.Windows.Forms.ListView listViewSummary;
		private System.Windows.Forms.ColumnHeader columnHeaderSummaryType;
		private System.Windows.Forms.ColumnHeader columnHeaderSummarySuccess;
		private System.Windows.Forms.ColumnHeader columnHeaderSummaryFailed;
		private System.Windows.Forms.ListView listViewDetails;
		private System.Windows.Forms.ColumnHeader columnHeaderDetailType;
		private System.Windows.Forms.ColumnHeader columnHeaderDetailsID;
		private System.Windows.Forms.ColumnHeader columnHeaderDetailsStatus;
        private OpenNETCF.Desktop.Communication.RAPI m_rapi;
		private System.Windows.Forms.ColumnHeader columnHeaderAction;
		
		public formSync( OpenNETCF.Desktop.Communication.RAPI rapi, formMain parent)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			cancelled = false;
			completed = false;
			failed = false;
			m_rapi = rapi;
			mParent = parent;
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formSync));
			this.timerSync = new System.Windows.Forms.Timer(this.components);
			this.progressBarSync = new System.Windows.Forms.ProgressBar();
			this.labelSyncDescription = new System.Windows.Forms.Label();
			this.buttonSyncCancel = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.buttonSummary = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageSummary = new System.Windows.Forms.TabPage();
			this.tabPageDetails = new System.Windows.Forms.TabPage();
			this.listViewSummary = new System.Windows.Forms.ListView();
			this.columnHeaderSummaryType = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderSummarySuccess = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderSummaryFailed = new System.Windows.Forms.ColumnHeader();
			this.listViewDetails = new System.Windows.Forms.ListView();
			this.columnHeaderDetailType = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDetailsID = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDetailsStatus = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderAction = new System.Windows.Forms.ColumnHeader();
			this.groupBox1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPageSummary.SuspendLayout();
			this.tabPageDetails.SuspendLayout();
			this.SuspendLayout();
			// 
			// timerSync
			// 
			this.timerSync.Interval = 1000;
			this.timerSync.Tick += new System.EventHandler(this.timerSync_Tick);
			// 
			// progressBarSync
			// 
			this.progressBarSync.Location = new System.Drawing.Point(8, 48);
			this.progressBarSync.Maximum = 5;
			this.progressBarSync.Name = "progressBarSync";
			this.progressBarSync.Size = new System.Drawing.Size(360, 16);
			this.progressBarSync.TabIndex = 4;
			// 
			// labelSyncDescription
			// 
			this.labelSyncDescription.Location = new System.Drawing.Point(8, 72);
			this.labelSyncDescription.Name = "labelSyncDescription";
			this.labelSyncDescription.Size = new System.Drawing.Size(368, 32);
			this.labelSyncDescription.TabIndex = 5;
			this.labelSyncDescription.Click += new System.EventHandler(this.labelSyncDescription_Click);
			// 
			// buttonSyncCancel
			// 
			this.buttonSyncCancel.Location = new System.Drawing.Point(312, 112);
			this.buttonSyncCancel.Name = "buttonSyncCancel";
			this.buttonSyncCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonSyncCancel.TabIndex = 7;
			this.buttonSyncCancel.Text = "Cancel";
			this.buttonSyncCancel.Click += new System.EventHandler(this.buttonSyncCancel_Click);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 8);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(368, 32);
			this.label7.TabIndex = 6;
			this.label7.Text = "Synchronizes your Pocket PC Dive Assistant data with your Desktop Dive Assistant " +
				"data.";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.tabControl1);
			this.groupBox1.Location = new System.Drawing.Point(8, 144);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(368, 200);
			this.groupBox1.TabIndex = 8;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Synchronization Summary";
			this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
			// 
			// buttonSummary
			// 
			this.buttonSummary.Location = new System.Drawing.Point(232, 112);
			this.buttonSummary.Name = "buttonSummary";
			this.buttonSummary.TabIndex = 9;
			this.buttonSummary.Text = "Summary...";
			this.buttonSummary.Visible = false;
			this.buttonSummary.Click += new System.EventHandler(this.buttonSummary_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPageSummary);
			this.tabControl1.Controls.Add(this.tabPageDetails);
			this.tabControl1.Location = new System.Drawing.Point(8, 16);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(352, 176);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPageSummary
			// 
			this.tabPageSummary.Controls.Add(this.listViewSummary);
			this.tabPageSummary.Location = new System.Drawing.Point(4, 22);
			this.tabPageSummary.Name = "tabPageSummary";
			this.tabPageSummary.Size = new System.Drawing.Size(344, 150);
			this.tabPageSummary.TabIndex = 0;
			this.tabPageSummary.Text = "Summary";
			// 
			// tabPageDetails
			// 
			this.tabPageDetails.Controls.Add(this.listViewDetails);
			this.tabPageDetails.Location = new System.Drawing.Point(4, 22);
			this.tabPageDetails.Name = "tabPageDetails";
			this.tabPageDetails.Size = new System.Drawing.Size(344, 150);
			this.tabPageDetails.TabIndex = 1;
			this.tabPageDetails.Text = "Details";
			// 
			// listViewSummary
			// 
			this.listViewSummary.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							   this.columnHeaderSummaryType,
																							   this.columnHeaderSummarySuccess,
																							   this.columnHeaderSummaryFailed});
			this.listViewSummary.FullRowSelect = true;
			this.listViewSummary.Location = new System.Drawing.Point(8, 8);
			this.listViewSummary.Name = "listViewSummary";
			this.listViewSummary.Size = new System.Drawing.Size(320, 136);
			this.listViewSummary.TabIndex = 1;
			this.listViewSummary.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderSummaryType
			// 
			this.columnHeaderSummaryType.Text = "Type";
			this.columnHeaderSummaryType.Width = 108;
			// 
			// columnHeaderSummarySuccess
			// 
			this.columnHeaderSummarySuccess.Text = "Success";
			this.columnHeaderSummarySuccess.Width = 73;
			// 
			// columnHeaderSummaryFailed
			// 
			this.columnHeaderSummaryFailed.Text = "Failed";
			this.columnHeaderSummaryFailed.Width = 84;
			// 
			// listViewDetails
			// 
			this.listViewDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							   this.columnHeaderDetailType,
																							   this.columnHeaderDetailsID,
																							   this.columnHeaderAction,
																							   this.columnHeaderDetailsStatus});
			this.listViewDetails.FullRowSelect = true;
			this.listViewDetails.Location = new System.Drawing.Point(8, 8);
			this.listViewDetails.Name = "listViewDetails";
			this.listViewDetails.Size = new System.Drawing.Size(328, 136);
			this.listViewDetails.TabIndex = 1;
			this.listViewDetails.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderDetailType
			// 
			this.columnHeaderDetailType.Text = "Type";
			this.columnHeaderDetailType.Width = 90;
			// 
			// columnHeaderDetailsID
			// 
			this.columnHeaderDetailsID.Text = "ID";
			this.columnHeaderDetailsID.Width = 40;
			// 
			// columnHeaderDetailsStatus
			// 
			this.columnHeaderDetailsStatus.Text = "Success";
			// 
			// columnHeaderAction
			// 
			this.columnHeaderAction.Text = "Action";
			this.columnHeaderAction.Width = 116;
			// 
			// formSync
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(386, 144);
			this.Controls.Add(this.buttonSummary);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.progressBarSync);
			this.Controls.Add(this.labelSyncDescription);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.buttonSyncCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formSync";
			this.ShowInTaskbar = false;
			this.Text = "Pocket PC Synchronization";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.formSync_Closing);
			this.Load += new System.EventHandler(this.formSync_Load);
			this.groupBox1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPageSummary.ResumeLayout(false);
			this.tabPageDetails.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Without a device the dialog goes straight to its finished look: full bar (maximum 5),
		/// Close button, no polling.
		/// </summary>
		private void formSync_Load(object sender, System.EventArgs e)
		{
			if(!m_rapi.DevicePresent)
			{
				buttonSyncCancel.Text = "Close";
				progressBarSync.Value = 5;
				labelSyncDescription.Text = "Pocket PC not present. Click Close to exit.";
				timerSync.Enabled = false;
			}
			else
			{
				try
				{
					if(!ConnectPPC())
					{
						buttonSyncCancel.Text = "Close";
						progressBarSync.Value = 5;
						labelSyncDescription.Text = "Unable to connect to Pocket PC. Click Close to exit.";
						return;
					}
					timerSync.Enabled = true;
					// Runs the first poll at once instead of waiting a full interval.
					timerSync_Tick(sender,e);
				}
				catch (Exception)
				{
				}
			}
		}

		private void timerSync_Tick(object sender, System.EventArgs e)
		{
			try
			{
				if(!m_rapi.Connected)
					ConnectPPC();	
				
				// A missing or unparsable value counts as -1, the same as a failure reported by
				// the device.
				Object status = rkDA.GetValue("PocketPC Status");
				int iStatus;
				int iDtStatus;
				
				if(status != null)
				{
					try
					{
						iStatus = Int32.Parse(status.ToString());
					}
					catch(Exception)
					{
						iStatus = -1;
					}
				}
				else
					iStatus = -1;

				status = rkDA.GetValue("Desktop Status");
				if(status != null)
				{
					try
					{
						iDtStatus = Int32.Parse(status.ToString());
					}
					catch(Exception)
					{
						iDtStatus = -1;
					}
				}
				else
					iDtStatus = -1;

				// Handheld codes: -4 connection lost, -2 cancelled, -1 failed, 1 processing, 2
				// file ready, 0 idle or done; any other value leaves the dialog unchanged until
				// the next tick.
				switch(iStatus)
				{
					// Each failure case ends polling, shows a full bar and writes 0 back so the
					// device sees the desktop as reset.
					case -4:
						buttonSyncCancel.Text = "Close";
						failed = true;
						progressBarSync.Value = 5;
						timerSync.Enabled = false;
						labelSyncDescription.Text = "Connection lost with Pocket PC";
						rkDA.SetValue("Desktop Status","0");
						break;
					case -2:
						buttonSyncCancel.Text = "Close";
						failed = true;
						progressBarSync.Value = 5;
						timerSync.Enabled = false;
						labelSyncDescription.Text = "Synchronization cancelled on the Pocket PC";
						rkDA.SetValue("Desktop Status","0");
						break;
					case -1:
						buttonSyncCancel.Text = "Close";
						failed = true;
						progressBarSync.Value = 5;
						timerSync.Enabled = false;
						labelSyncDescription.Text = "Synchronization failed on the Pocket PC";
						rkDA.SetValue("Desktop Status","0");
						break;
					case 1:
						// After the desktop half is done the device reports 1 again while it
						// imports, and the label set in case 2 is kept.
						if(!desktopReset)
						{
							labelSyncDescription.Text = "Pocket PC is processing data";
							this.Refresh();
							progressBarSync.Value = 1;
						}
						break;
					case 2:
						// Runs once per session: Desktop Status 4 or desktopReset means the file
						// was already exchanged.
						if((iDtStatus != 4) && !desktopReset)
						{
							// Polling pauses for the synchronous transfer and merge, and each step
							// is reported to the device as Desktop Status 1 to 4, with the bar
							// following.
							timerSync.Enabled = false;
							rkDA.SetValue("Desktop Status","1");
							labelSyncDescription.Text = "Transferring file from Pocket PC";
							this.Refresh();
							// Embedded nulls from the device registry string are stripped, and the
							// folder is joined directly to "sync\\pocketpc.xml", so it must end
							// with a separator. Despite the names, pcfile is the device path and
							// remotefile the local copy under the application directory.
							string remotefile = oPath.ToString().Replace("\0","");
							string pcfile = remotefile.ToString() + "sync\\pocketpc.xml";
							remotefile = formMain.ApplicationDirectory + "\\sync\\pocketpc.xml";
							m_rapi.CopyFileFromDevice(remotefile,pcfile,true);
							rkDA.SetValue("Desktop Status","2");
							progressBarSync.Value = 2;
							labelSyncDescription.Text = "Processing data";
							this.Refresh();
							// The received file is processed and merged before desktop.xml is
							// sent, because that file is what goes back to the handheld.
							dSync.ProcessPocketPC(remotefile);
							dSync.SyncData(remotefile);
							rkDA.SetValue("Desktop Status","3");
							progressBarSync.Value = 3;
							labelSyncDescription.Text = "Transferring file to Pocket PC";
							this.Refresh();
							// Same naming swap here: remotefile is the local desktop.xml and
							// pcfile its destination on the device.
							remotefile = formMain.ApplicationDirectory + "\\sync\\desktop.xml";
							pcfile = oPath.ToString().Replace("\0","") + "sync\\desktop.xml";
							m_rapi.CopyFileToDevice(remotefile,pcfile,true);
							progressBarSync.Value = 4;
							rkDA.SetValue("Desktop Status","4");
							labelSyncDescription.Text = "Pocket PC is processing data";
							this.Refresh();
							timerSync.Enabled = true;
							desktopReset = true;
						}
						break;
					// 0 means completion only after desktopReset; before that it is the idle state
					// and is ignored.
					case 0:
						if(desktopReset)
						{
							buttonSyncCancel.Text = "Close";
							progressBarSync.Value = 5;
							timerSync.Enabled = false;
							dSync.ClearDelete();
							labelSyncDescription.Text = "Synchronization complete";
							buttonSummary.Visible = true;
							this.Refresh();
							// Sync may have added rows, so each table's maximum id is reloaded
							// before further edits.
							ReloadMaxIds();
							rkDA.SetValue("Desktop Status","0");
							// The desktop key under HKEY_LOCAL_MACHINE is opened writable to stamp
							// the sync time in Connection.DateString form.
							rkDDA = rkD.OpenSubKey("SOFTWARE\\Selmerix\\Dive Assistant", true);
							rkDDA.SetValue("LastSynchronized",Connection.DateString(DateTime.Now));
							rkDDA.Close();
							completed = true;
						}
						break;
				}
			}
			catch(System.Exception err)
			{
				// Any error, including a failed copy or merge, is logged, and both sides are
				// marked -1, when the device key can still be written, so the handheld also stops.
				Log.LogEntry(err.Message, "formSync", "timerSync_Tick");
				try
				{
					rkDA.SetValue("Desktop Status","-1");
					rkDA.SetValue("PocketPC Status","-1");
				}
				catch(Exception)
				{
				}
				buttonSyncCancel.Text = "Close";
				failed = true;
				progressBarSync.Value = 5;
				timerSync.Enabled = false;
			}
		}

		private void ReloadMaxIds()
		{
			Dives.LoadMaxId();
			Divers.LoadMaxId();
			Qualifications.LoadMaxId();
			DiveQualifications.LoadMaxId();
			Buddies.LoadMaxId();
			Locations.LoadMaxId();
			DiveSites.LoadMaxId();
			DiveKits.LoadMaxId();
			KitServiceHistories.LoadMaxId();
			DiveTables.LoadMaxId();
			DecoStops.LoadMaxId();
			Tanks.LoadMaxId();
			Photos.LoadMaxId();
			Profile.LoadMaxId();
			Weightings.LoadMaxId();
			GPS.LoadMaxId();
		}

		private void buttonSyncCancel_Click(object sender, System.EventArgs e)
		{
			// Before completion this asks for confirmation and writes -1 on Yes; the form closes
			// only if Yes is chosen.
			if(!completed)
			{
				DialogResult res = MessageBox.Show("Do you want to cancel and exit?","Cancel Sync",
					MessageBoxButtons.YesNo,MessageBoxIcon.None,MessageBoxDefaultButton.Button1);

				if(res == DialogResult.Yes)
				{
					if(rkDA != null)
						rkDA.SetValue("Desktop Status","-1");
					cancelled = true;
				}
				else
					return;
			}
			else
			{
				try
				{
					// After a finished run, the main lists are reloaded from the database, then open
					// MDI children that show locations, buddies or dives reload their lists from them;
					// errors are only logged, so closing still happens.
					formMain.LoadData();
					foreach(System.Windows.Forms.Form f in mParent.MdiChildren)
					{
						if(f is FormDiveSites)
						{
							FormDiveSites fr = (FormDiveSites) f;
							fr.LoadLocations();
						}
						if(f is FormDiveSite)
						{
							FormDiveSite fr = (FormDiveSite) f;
							fr.LoadLocations();
						}
						else if(f is frmDiveLogEntry)
						{
							frmDiveLogEntry fr = (frmDiveLogEntry) f;
							fr.LoadLocations();
							fr.LoadBuddyList();
						}
						else if(f is formDiveLogs)
						{
							formDiveLogs fr = (formDiveLogs) f;
							fr.LoadDives();
							fr.LoadStatistics();
						}
					}					
				}
				catch(Exception err)
				{
					Log.LogEntry(err.Message,"formSync","buttonSyncCancel_Click");
				}
			}
			this.Close();
		}

		/// <summary>
		/// Connects, then closes any earlier device key, opens it again and reads the sync values;
		/// any failure returns false and leaves the other earlier fields as they were.
		/// </summary>
		private bool ConnectPPC()
		{
			try
			{
				m_rapi.Connect(true);
				rk = OpenNETCF.Desktop.Communication.Registry.LocalMachine;
				CloseDeviceKey();
				rkDA = rk.OpenSubKey("SOFTWARE\\Selmerix\\Dive Assistant");
				oSync = rkDA.GetValue("PPC Sync");
				oPath = rkDA.GetValue("App Path");
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Writes -2 when the connection is live, unless Cancel has already written -1, or when the
		/// link had dropped and reconnecting works.
		/// </summary>
		private void CancelSync()
		{
			if(m_rapi.Connected && rkDA != null)
			{
				if(!cancelled)
					rkDA.SetValue("Desktop Status","-2");
			}
			else if(ConnectPPC())
				rkDA.SetValue("Desktop Status","-2");
		}

		private void CloseDeviceKey()
		{
			if(rkDA == null)
				return;
			try
			{
				rkDA.Close();
			}
			catch(Exception)
			{
			}
			rkDA = null;
		}

		/// <summary>
		/// Statistics on the main form are refreshed because sync may have changed the data.
		/// </summary>
		private void formSync_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(mParent != null)
				mParent.fStatistics.LoadStatistics();

			// A run that neither finished nor failed is treated as abandoned; otherwise the device
			// status is reset to 0.
			if(!completed && !failed)
				CancelSync();
			else if(rkDA != null)
				rkDA.SetValue("Desktop Status","0");
			timerSync.Enabled = false;
			CloseDeviceKey();
		}

		private void labelSyncDescription_Click(object sender, System.EventArgs e)
		{
		
		}

		private void groupBox1_Enter(object sender, System.EventArgs e)
		{
		
		}

		private void buttonSummary_Click(object sender, System.EventArgs e)
		{
			// The client area is only 144 high, which hides the results group at y 144; raising
			// the height reveals it before the lists are filled.
			this.Height = 384;
			LoadResults();
		}

		private void LoadResults()
		{
			ArrayList summary = dSync.Results.Summary;
			listViewSummary.Items.Clear();

			foreach(SyncResultSummary rs in summary)
			{
				ListViewItem lItem = new ListViewItem(rs.Type);
				// Counts show as upload/download, so 3 uploaded and 5 downloaded successes reads
				// "3/5".
				lItem.SubItems.Add(rs.UploadSuccess + "/" + rs.DownloadSuccess);
				lItem.SubItems.Add(rs.UploadFail + "/" + rs.DownloadFail);
				listViewSummary.Items.Add(lItem);
			}

			listViewDetails.Items.Clear();
			if(dSync.Results != null)
			{
				for(int i = 0;i < dSync.Results.Count;i++)
				{
					SyncResult sr = dSync.Results[i];
					ListViewItem lItem;

					// Direction is compared to the exact string "Upload"; any other value is
					// labelled Download.
					if(sr.Direction == "Upload")
						lItem = new ListViewItem(sr.Type + "(Upload)");
					else
						lItem = new ListViewItem(sr.Type + "(Download)");

					lItem.SubItems.Add(sr.ID.ToString());
					lItem.SubItems.Add(sr.Action.ToString());
					lItem.SubItems.Add(sr.Success.ToString());
					listViewDetails.Items.Add(lItem);
				}				
			}
		}
	}
}
