/*
 * Shows the current diver's dives from the shared formMain.dives collection in a sortable list,
 * with totals underneath, and lets the user open, create, delete, clone and print entries. Loading
 * fills the list first and then the statistics labels. Each ListViewItem carries its Dive in Tag,
 * and every action handler reads the selection back from there. Context-menu items, double-click
 * and the Enter key all forward to the same button handlers. Printing sets the shared printDive
 * and printDiver fields before each PrintDocument.Print call; the PrintPage handler and its Print*
 * helpers read those fields to lay out one fixed-position page per dive.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Selmerix.DiveAssistant
{
	public class formDiveLogs : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ContextMenu contextMenuList;
		private System.Windows.Forms.MenuItem menuNew;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuDelete;
		private System.Windows.Forms.ListView listDiveLog;
		private System.Windows.Forms.ColumnHeader columnDiveNumber;
		private System.Windows.Forms.ColumnHeader columnDate;
		private System.Windows.Forms.ColumnHeader columnLocation;
		private System.Windows.Forms.ColumnHeader columnSite;
		private System.Windows.Forms.MenuItem menuUpdate;
		private System.Windows.Forms.GroupBox groupStats;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonUpdate;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.GroupBox groupBoxDives;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label labelTotalDives;
		private System.Windows.Forms.Label labelLastDive;
		private System.Windows.Forms.Label labelTotalTime;
		private System.Windows.Forms.Label labelAvgTime;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuDuplicate;
		private System.Windows.Forms.Button buttonDuplicate;
		/// <summary>
		/// Orders the rows of listDiveLog; listDiveLog_ColumnClick changes its SortColumn and Order
		/// and then asks the list to sort again.
		/// </summary>
		private ListViewColumnDivesSorter lvwColumnSorter;
		/// <summary>
		/// Dive being printed. buttonPrint_Click sets it before each Print call and every Print*
		/// helper reads it, so it must be non-null whenever PrintPage runs.
		/// </summary>
		private Dive printDive;
		/// <summary>
		/// Diver whose Unit chooses metric or imperial labels on the printed page; it is looked up
		/// once per print job from the current diver.
		/// </summary>
		private Diver printDiver;
		/// <summary>
		/// Current diver, looked up by id when the form loads.
		/// </summary>
		private Diver pDiver;
		/// <summary>
		/// Main window whose fStatistics panel is refreshed after a delete and on close; it stays
		/// null with the parameterless constructor, and every use checks for null first.
		/// </summary>
		private formMain parent;
		private System.Windows.Forms.Button buttonPrint;
        private System.Windows.Forms.MenuItem menuItemPrint;
		private System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private System.Windows.Forms.PrintDialog printDialog1;
        private System.Windows.Forms.MenuItem menuItemCloneDiveToDiver;
        private System.Windows.Forms.Button buttonClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Leaves parent null, so delete and close skip refreshing the main window's statistics.
		/// </summary>
		public formDiveLogs()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitializeListView();
		}

		/// <summary>
		/// Keeps the owning main window so delete and close can refresh its statistics panel.
		/// </summary>
		public formDiveLogs(formMain parent)
		{
			//
			// Required for Windows Form Designer support
			//
            this.parent = parent;       
			InitializeComponent();
			// InitializeListView has to follow InitializeComponent, because listDiveLog is only
			// created there and would still be null before it.
			InitializeListView();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose, not during finalization.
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formDiveLogs));
            this.contextMenuList = new System.Windows.Forms.ContextMenu();
            this.menuNew = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuUpdate = new System.Windows.Forms.MenuItem();
            this.menuDelete = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuDuplicate = new System.Windows.Forms.MenuItem();
            this.menuItemCloneDiveToDiver = new System.Windows.Forms.MenuItem();
            this.menuItemPrint = new System.Windows.Forms.MenuItem();
            this.groupStats = new System.Windows.Forms.GroupBox();
            this.labelAvgTime = new System.Windows.Forms.Label();
            this.labelTotalTime = new System.Windows.Forms.Label();
            this.labelLastDive = new System.Windows.Forms.Label();
            this.labelTotalDives = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxDives = new System.Windows.Forms.GroupBox();
            this.buttonPrint = new System.Windows.Forms.Button();
            this.buttonDuplicate = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.buttonNew = new System.Windows.Forms.Button();
            this.listDiveLog = new System.Windows.Forms.ListView();
            this.columnDiveNumber = new System.Windows.Forms.ColumnHeader();
            this.columnDate = new System.Windows.Forms.ColumnHeader();
            this.columnLocation = new System.Windows.Forms.ColumnHeader();
            this.columnSite = new System.Windows.Forms.ColumnHeader();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.buttonClose = new System.Windows.Forms.Button();
            this.groupStats.SuspendLayout();
            this.groupBoxDives.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuList
            // 
            this.contextMenuList.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuNew,
            this.menuItem5,
            this.menuUpdate,
            this.menuDelete,
            this.menuItem1,
            this.menuDuplicate,
            this.menuItemCloneDiveToDiver,
            this.menuItemPrint});
            // 
            // menuNew
            // 
            this.menuNew.Index = 0;
            this.menuNew.Text = "&New";
            this.menuNew.Click += new System.EventHandler(this.menuNew_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 1;
            this.menuItem5.Text = "-";
            // 
            // menuUpdate
            // 
            this.menuUpdate.Index = 2;
            this.menuUpdate.Text = "&Edit";
            this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuDelete
            // 
            this.menuDelete.Index = 3;
            this.menuDelete.Text = "&Delete";
            this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 4;
            this.menuItem1.Text = "-";
            // 
            // menuDuplicate
            // 
            this.menuDuplicate.Index = 5;
            this.menuDuplicate.Text = "&Clone";
            this.menuDuplicate.Click += new System.EventHandler(this.menuDuplicate_Click);
            // 
            // menuItemCloneDiveToDiver
            // 
            this.menuItemCloneDiveToDiver.Index = 6;
            this.menuItemCloneDiveToDiver.Text = "Clone To &Diver";
            this.menuItemCloneDiveToDiver.Click += new System.EventHandler(this.menuItemCloneDiveToDiver_Click);
            // 
            // menuItemPrint
            // 
            this.menuItemPrint.Index = 7;
            this.menuItemPrint.Text = "&Print";
            this.menuItemPrint.Click += new System.EventHandler(this.menuItemPrint_Click);
            // 
            // groupStats
            // 
            this.groupStats.Controls.Add(this.labelAvgTime);
            this.groupStats.Controls.Add(this.labelTotalTime);
            this.groupStats.Controls.Add(this.labelLastDive);
            this.groupStats.Controls.Add(this.labelTotalDives);
            this.groupStats.Controls.Add(this.label6);
            this.groupStats.Controls.Add(this.label3);
            this.groupStats.Controls.Add(this.label2);
            this.groupStats.Controls.Add(this.label1);
            this.groupStats.Location = new System.Drawing.Point(8, 240);
            this.groupStats.Name = "groupStats";
            this.groupStats.Size = new System.Drawing.Size(384, 56);
            this.groupStats.TabIndex = 4;
            this.groupStats.TabStop = false;
            this.groupStats.Text = "Details";
            this.groupStats.Enter += new System.EventHandler(this.groupStats_Enter);
            // 
            // labelAvgTime
            // 
            this.labelAvgTime.Location = new System.Drawing.Point(256, 32);
            this.labelAvgTime.Name = "labelAvgTime";
            this.labelAvgTime.Size = new System.Drawing.Size(96, 16);
            this.labelAvgTime.TabIndex = 11;
            this.labelAvgTime.Text = "Avgtime";
            // 
            // labelTotalTime
            // 
            this.labelTotalTime.Location = new System.Drawing.Point(256, 16);
            this.labelTotalTime.Name = "labelTotalTime";
            this.labelTotalTime.Size = new System.Drawing.Size(104, 16);
            this.labelTotalTime.TabIndex = 10;
            this.labelTotalTime.Text = "Time";
            // 
            // labelLastDive
            // 
            this.labelLastDive.Location = new System.Drawing.Point(64, 32);
            this.labelLastDive.Name = "labelLastDive";
            this.labelLastDive.Size = new System.Drawing.Size(48, 16);
            this.labelLastDive.TabIndex = 7;
            this.labelLastDive.Text = "Last";
            // 
            // labelTotalDives
            // 
            this.labelTotalDives.Location = new System.Drawing.Point(64, 16);
            this.labelTotalDives.Name = "labelTotalDives";
            this.labelTotalDives.Size = new System.Drawing.Size(48, 16);
            this.labelTotalDives.TabIndex = 6;
            this.labelTotalDives.Text = "Total";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 32);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(51, 16);
            this.label6.TabIndex = 5;
            this.label6.Text = "Last Dive";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(176, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(78, 16);
            this.label3.TabIndex = 2;
            this.label3.Text = "Avg Dive Time";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(176, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Total Dive Time";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Total Dives";
            // 
            // groupBoxDives
            // 
            this.groupBoxDives.Controls.Add(this.buttonPrint);
            this.groupBoxDives.Controls.Add(this.buttonDuplicate);
            this.groupBoxDives.Controls.Add(this.buttonDelete);
            this.groupBoxDives.Controls.Add(this.buttonUpdate);
            this.groupBoxDives.Controls.Add(this.buttonNew);
            this.groupBoxDives.Controls.Add(this.listDiveLog);
            this.groupBoxDives.Location = new System.Drawing.Point(8, 0);
            this.groupBoxDives.Name = "groupBoxDives";
            this.groupBoxDives.Size = new System.Drawing.Size(384, 240);
            this.groupBoxDives.TabIndex = 5;
            this.groupBoxDives.TabStop = false;
            this.groupBoxDives.Text = "Dives";
            // 
            // buttonPrint
            // 
            this.buttonPrint.Location = new System.Drawing.Point(8, 208);
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.Size = new System.Drawing.Size(64, 23);
            this.buttonPrint.TabIndex = 9;
            this.buttonPrint.Text = "&Print";
            this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            // 
            // buttonDuplicate
            // 
            this.buttonDuplicate.Location = new System.Drawing.Point(80, 208);
            this.buttonDuplicate.Name = "buttonDuplicate";
            this.buttonDuplicate.Size = new System.Drawing.Size(64, 23);
            this.buttonDuplicate.TabIndex = 2;
            this.buttonDuplicate.Text = "&Clone";
            this.buttonDuplicate.Click += new System.EventHandler(this.buttonDuplicate_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(312, 208);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(64, 23);
            this.buttonDelete.TabIndex = 5;
            this.buttonDelete.Text = "&Delete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Location = new System.Drawing.Point(240, 208);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(64, 23);
            this.buttonUpdate.TabIndex = 4;
            this.buttonUpdate.Text = "&Edit";
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new System.Drawing.Point(168, 208);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(64, 23);
            this.buttonNew.TabIndex = 3;
            this.buttonNew.Text = "&New";
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // listDiveLog
            // 
            this.listDiveLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnDiveNumber,
            this.columnDate,
            this.columnLocation,
            this.columnSite});
            this.listDiveLog.ContextMenu = this.contextMenuList;
            this.listDiveLog.Location = new System.Drawing.Point(8, 16);
            this.listDiveLog.Name = "listDiveLog";
            this.listDiveLog.Size = new System.Drawing.Size(368, 184);
            this.listDiveLog.TabIndex = 1;
            this.listDiveLog.View = System.Windows.Forms.View.Details;
            this.listDiveLog.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listDiveLog_KeyPress);
            this.listDiveLog.DoubleClick += new System.EventHandler(this.listDiveLog_DoubleClick);
            this.listDiveLog.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listDiveLog_ColumnClick);
            this.listDiveLog.SelectedIndexChanged += new System.EventHandler(this.listDiveLog_SelectedIndexChanged_1);
            // 
            // columnDiveNumber
            // 
            this.columnDiveNumber.Text = "No.";
            this.columnDiveNumber.Width = 35;
            // 
            // columnDate
            // 
            this.columnDate.Text = "Date";
            this.columnDate.Width = 73;
            // 
            // columnLocation
            // 
            this.columnLocation.Text = "Location";
            this.columnLocation.Width = 118;
            // 
            // columnSite
            // 
            this.columnSite.Text = "Site";
            this.columnSite.Width = 122;
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            // 
            // printPreviewDialog1
            // 
            this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog1.Enabled = true;
            this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
            this.printPreviewDialog1.Location = new System.Drawing.Point(125, 4183);
            this.printPreviewDialog1.MinimumSize = new System.Drawing.Size(375, 250);
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            this.printPreviewDialog1.TransparencyKey = System.Drawing.Color.Empty;
            this.printPreviewDialog1.Visible = false;
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(320, 304);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.TabIndex = 7;
            this.buttonClose.Text = "&Close";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // formDiveLogs
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(402, 336);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.groupBoxDives);
            this.Controls.Add(this.groupStats);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formDiveLogs";
            this.Text = "Dive Log";
            this.Load += new System.EventHandler(this.formDiveLogs_Load);
            this.groupStats.ResumeLayout(false);
            this.groupBoxDives.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
		/// <summary>
		/// Turns on full-row selection and installs the column sorter; listDiveLog_ColumnClick
		/// relies on lvwColumnSorter being set here, and once a sorter is assigned the ListView
		/// orders its rows through it.
		/// </summary>
		public void InitializeListView()
		{
			listDiveLog.FullRowSelect = true;
			lvwColumnSorter = new ListViewColumnDivesSorter();			
			listDiveLog.ListViewItemSorter= lvwColumnSorter;			
		}
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		///   This procedure asks the DiveList for dives
		///   and populates the listDiveLog.
		/// </summary>
		public void LoadDives()
		{
			// Clearing first makes LoadDives safe to call again after any change; without it every
			// reload would append a second copy of each row.
			listDiveLog.Items.Clear();

			// Rows are built in the index order of the shared collection and then placed by the
			// sorter.
			for (int i=0; i < formMain.dives.Count; i++)
			{						
				Dive pDive = formMain.dives.getDive(i);
				ListViewItem lstItem = new ListViewItem(pDive.DiveNo.ToString());
				// Tag keeps a reference to the Dive itself, which is how edit, delete, clone and
				// print recover the object behind a selected row.
				lstItem.Tag = pDive;
				// Subitems must be added in column order after the number: Date, then Location,
				// then Site.
				lstItem.SubItems.Add(pDive.DiveDate.ToShortDateString());
				lstItem.SubItems.Add(pDive.Location);
				lstItem.SubItems.Add(pDive.Site);
				listDiveLog.Items.Add(lstItem);
			}
	
		}

		public void LoadStatistics()
		{		 
			int hours = 0;
			int minutes = 0;
			int totalDiveTime = 0;

			// The total is in minutes, as the split below shows.
			totalDiveTime = formMain.dives.totalDiveTime();

			// Integer division and remainder: a total of 135 minutes gives hours 2 and minutes 15,
			// shown as "2 hrs 15 mins".
			hours = totalDiveTime / 60;
			minutes = totalDiveTime % 60;

			int totalDives = formMain.dives.TotalDives;
			loadTotalDives(totalDives);
			loadLastDive();
			loadTotalDiveTime(hours, minutes);
			// Receives the unsplit minute total, so the average is worked out from minutes rather
			// than from the hours and minutes above.
			loadAvgDiveTime(totalDives, totalDiveTime);

		}

		private void formDiveLogs_Load(object sender, System.EventArgs e)
		{
			// Resolves the current diver's id into its Diver object.
			pDiver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());
			listDiveLog.Focus();
 
			// The list is filled before the statistics; both read the same shared collection.
			LoadDives();
			LoadStatistics();
		}

		private void loadTotalDives(int totalDives)
		{
			labelTotalDives.Text = totalDives.ToString();
		}

		private void loadLastDive()
		{		 
			// Shows the highest dive number held in the collection, not the dive with the latest
			// date.
			labelLastDive.Text = formMain.dives.MaxDiveNo.ToString();		 
		}

		private void loadTotalDiveTime(int hours, int minutes)
		{		
			labelTotalTime.Text = hours + " hrs " + minutes +" mins"; 	
		}

		private void loadAvgDiveTime(int dives, int diveTime)
		{				
		 	// With no dives the label shows "0" and the division below is skipped, which would
		 	// otherwise throw DivideByZeroException.
		 	if (dives !=0)
			{
				// Integer division truncates: 100 minutes over 3 dives gives 33, shown as "0 hrs
				// 33 mins".
				int hours =	(diveTime / dives) / 60;
				int minutes =	(diveTime / dives) % 60;
				labelAvgTime.Text = hours + " hrs " + minutes +" mins"; 
			}
			else
				labelAvgTime.Text = "0";
		}

		/// <summary>
		/// Static, so one flag is shared by every instance in the process.
		/// </summary>
		private static bool isUsed = false;
		/// <summary>
		/// Returns true on the first call and false on every later call, because nothing in this
		/// class resets isUsed.
		/// </summary>
		public static bool formUse()
		{
			if(isUsed)
				return false;
			else
			{
				isUsed = true;
				return true;
			}
		}

		private void listDiveLog_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void menuDelete_Click(object sender, System.EventArgs e)
		{
			buttonDelete_Click(sender, e);
		}

		private void buttonUpdate_Click(object sender, System.EventArgs e)
		{
			// The wait cursor covers the search for an open editor and the creation of a new one.
			Cursor.Current = Cursors.WaitCursor;
			int selectedIndex;
			Dive selectedDive;
			frmDiveLogEntry selectedNewDiveEntry = null;

			try
			{
				// With no selection the handler does nothing; with several selected only the first
				// is opened.
				if (listDiveLog.SelectedIndices.Count > 0)
				{
				 	selectedIndex = listDiveLog.SelectedIndices[0];
					selectedDive = (Dive)listDiveLog.SelectedItems[0].Tag;
					
					// Searches the sibling MDI windows for an editor already showing this dive.
					// This needs the form to be an MDI child; if MdiParent is null the exception
					// is caught and logged below.
					foreach (Form form in this.MdiParent.MdiChildren )
					{
						// Matching is by exact window title, for example "Dive Log Entry - Dive
						// 42" for DiveNo 42.
						if(form is frmDiveLogEntry && form.Text == "Dive Log Entry - Dive " + selectedDive.DiveNo)
						{
							selectedNewDiveEntry = (frmDiveLogEntry)form;
							break;
						}
					}

					// Reusing the open editor keeps one editor window per dive number instead of
					// opening duplicates.
					if(selectedNewDiveEntry != null)
					{
						selectedNewDiveEntry.Show();
						selectedNewDiveEntry.Focus();
					}
					else
					{
						// Passes true with the existing dive, where buttonNew_Click passes false
						// with a freshly built one.
						selectedNewDiveEntry = new frmDiveLogEntry(this, true, selectedDive);
						selectedNewDiveEntry.MdiParent = this.MdiParent;
						selectedNewDiveEntry.Show();
					}		             
				}		 			
			}
			catch(Exception ex)
			{
				// Failures are only written to the log; the user sees no message.
				Log.LogEntry(ex.Message, "formDiveLogs", "buttonUpdate_Click");
			}
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			DialogResult result;
			int selectedIndex;
			Dive selectedDive;

			// The question is asked before the selection is checked, so with no row selected a Yes
			// answer changes nothing.
			result = MessageBox.Show("Do you want to delete the dive?", "Confirm Delete",MessageBoxButtons.YesNo,MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			
			if (result == DialogResult.Yes)
			{
			 	// Only the first selected row is deleted, even when several are selected.
			 	if (listDiveLog.SelectedIndices.Count > 0)
				{
					selectedIndex = listDiveLog.SelectedIndices[0];
					selectedDive = (Dive)listDiveLog.SelectedItems[0].Tag;
					// Removes the dive by ID from the shared collection, then rebuilds the list
					// from that collection so the row disappears.
					formMain.dives.DeleteDive(selectedDive.ID);
					LoadDives();

					// The statistics, this window's included, are refreshed only when the form
					// was opened with a parent.
					if (parent != null)
						parent.loadStatistics();

				}
			 }   
		}

		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			// Check if the diver is registered
			if(formMain.registration.isRegistered() || formMain.dives.Count <= 10)
			{
				// The dive starts with id -1 and the current diver; ProvideNewID then gives it the
				// next free id, and the next dive number and the current date are filled in.
				Dive diveNew = new Dive(-1, formMain.DiverList.getCurrentDiver());
				diveNew.ProvideNewID(formMain.dives.getNextDiveId());
				diveNew.DiveNo = formMain.dives.getNextDiveNo();
				diveNew.DiveDate = DateTime.Now;
				diveNew.Unit = formMain.DiverList.getIdDiver(diveNew.DiverId).Unit;

				// Opens the editor as a sibling MDI child without waiting; this handler itself
				// does not add the dive to formMain.dives.
				frmDiveLogEntry selectedDiveEntry = new frmDiveLogEntry(this, false, diveNew);
				selectedDiveEntry.MdiParent = this.MdiParent;
				selectedDiveEntry.Show();
			}
			else
			{
				// Shown when an unregistered user already has more than 10 dives; at exactly 10
				// the check above still passes, so an 11th dive is allowed.
				formUnregisteredPopup dlg = new formUnregisteredPopup();
				dlg.ShowDialog();
			}
		}

		private void menuNew_Click(object sender, System.EventArgs e)
		{
			buttonNew_Click(sender, e);
		}

		private void menuUpdate_Click(object sender, System.EventArgs e)
		{
			buttonUpdate_Click(sender, e);
		}

		private void listDiveLog_SelectedIndexChanged_1(object sender, System.EventArgs e)
		{
		}

		private void listDiveLog_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-click opens the same editor as the Edit button.
			buttonUpdate_Click(sender, e);
		}

		private void groupStats_Enter(object sender, System.EventArgs e)
		{			
		}

		private void buttonDuplicate_Click(object sender, System.EventArgs e)
		{
			DialogResult result;
			int diveNo;
		
			// Same gate as buttonNew_Click: registered users always pass, unregistered users pass
			// while the collection holds at most 10 dives.
			if( formMain.registration.isRegistered() || formMain.dives.Count <= 10)
			{
				if (listDiveLog.SelectedIndices.Count > 0)
				{
					Dive selectedDive = (Dive)listDiveLog.SelectedItems[0].Tag;
					// The suggested number is the next free dive number; formDiveDuplicate shows
					// it and hands back the user's final choice through the same DiveNo property.
					diveNo = formMain.dives.getNextDiveNo();

					formDiveDuplicate formDuplicate = new formDiveDuplicate();
					formDuplicate.DiveNo = diveNo;
					result = formDuplicate.ShowDialog(this);
				
					if(result == DialogResult.OK)
					{
						diveNo = formDuplicate.DiveNo;
						// The copy gets the chosen number and is then saved, added to the shared
						// collection and shown by rebuilding the list and the statistics. Cancelling
						// the dialog changes nothing.
						Dive diveDuplicate = selectedDive.Duplicate(diveNo);
						diveDuplicate.Save();
						formMain.dives.Add(diveDuplicate);
						LoadDives();					
						if (parent != null)
							parent.loadStatistics();
					}
				}
			}
			else
			{
				formUnregisteredPopup dlg = new formUnregisteredPopup();
				dlg.ShowDialog(this);
			}
		}
		private void menuDuplicate_Click(object sender, System.EventArgs e)
		{
			buttonDuplicate_Click(sender, e);
		}

		private void menuItemPrint_Click(object sender, System.EventArgs e)
		{
			buttonPrint_Click(sender, e);
		}
		
		private void buttonPrint_Click(object sender, System.EventArgs e)
		{
			int i;
			DialogResult result;

			try
			{
				// Nothing happens when no row is selected; otherwise the printer dialog is shown
				// once for the whole job.
				if (listDiveLog.SelectedItems.Count > 0)
				{
					// Attaching the document makes the printer and settings chosen in the dialog
					// apply to printDocument1.
					printDialog1.Document = printDocument1;
					result = printDialog1.ShowDialog();

					if (result == DialogResult.OK)
					{
						Cursor.Current = Cursors.WaitCursor;
						// The diver is looked up once per job, so its Unit governs every page
						// printed in this loop.
						printDiver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());
						for(i = 0; i < listDiveLog.SelectedItems.Count; i++)
						{					
							// printDive must be set before Print, because Print raises PrintPage
							// before it returns and the handler reads this field rather than any
							// argument. Each selected dive becomes a separate document.
							printDive = (Dive)listDiveLog.SelectedItems[i].Tag;
							printDocument1.Print();
						}
						Cursor.Current = Cursors.Default;
					}
				}
			}
			catch(Exception)
			{
				// Any exception from the dialog or from drawing a page ends up here, including a
				// missing image file or a malformed signature, and is reported as a printer
				// problem.
				MessageBox.Show("The dive log entry could not be printed. Please check that the printer is turned on and connected.", "Print Error");
			}
		}


		/// <summary>
		/// Draws one complete page for printDive and never sets HasMorePages, so each Print call
		/// produces exactly one page.
		/// </summary>
		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			bool isMetric;


			// Exact, case-sensitive match; any other value, including null, selects the psi, cuf
			// and lbs labels.
			if (printDiver.Unit == "metric")
				isMetric = true;
			else
				isMetric = false;

			// The page is laid out in hundredths of an inch. libgdiplus places printed text in
			// points whatever the page unit, so the page is drawn in points scaled to hundredths of
			// an inch, with the font enlarged by as much to stay at 10 points.
			e.Graphics.PageUnit = GraphicsUnit.Point;
			e.Graphics.ScaleTransform(0.72f, 0.72f);
			Font myFont = new Font(FontFamily.GenericSansSerif, 10 / 0.72f);
			SolidBrush myBrush = new SolidBrush(Color.Black);
			// Images are loaded from the images folder under the application directory for every
			// page; a missing file makes the Bitmap constructor throw.
			System.Drawing.Bitmap headerImage = new Bitmap(formMain.ApplicationDirectory + @"/images/profile1.png");
			Pen myPen = new Pen(myBrush, 2);

			e.Graphics.DrawImage(headerImage, 170, 90, 270, 80);
			headerImage.Dispose();

			System.Drawing.Bitmap logo = new Bitmap(formMain.ApplicationDirectory + @"/images/logo.gif");
			e.Graphics.DrawImage(logo, 435, 15, 90, 64);
			logo.Dispose();

			// The frame and footer are drawn first, then the header text, the marks above the
			// profile image and the boxes.
			PrintMain(e, myFont, myPen, myBrush);
			e.Graphics.DrawString("Dive No: " + printDive.DiveNo, myFont, myBrush, 70, 15);
			e.Graphics.DrawString("Date: "+printDive.DiveDate.ToShortDateString(), myFont, myBrush, 70, 30);
			e.Graphics.DrawString("Location: "+printDive.Location, myFont, myBrush, 70, 45);
			e.Graphics.DrawString("Site: "+printDive.Site, myFont, myBrush, 70, 60);
			e.Graphics.DrawString("PG: "+printDive.PressureGroupIn, myFont, myBrush, 190, 79);
			e.Graphics.DrawString("PG: "+printDive.PressureGroupOut, myFont, myBrush, 385, 79);

			// The safety stop is shown as a drawn checkbox, ticked when SafetyStop is true.
			if(printDive.SafetyStop)
				ControlPaint.DrawCheckBox(e.Graphics, 380, 127, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, 380, 127, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Stop", myFont, myBrush, 400, 127);
			// Hours and minutes are joined exactly as stored, without zero padding, unlike the
			// h:mm values in PrintBottomTime.
			e.Graphics.DrawString(printDive.SurfaceIntervalHours + ":" + printDive.SurfaceIntervalMinutes, myFont, myBrush, 170, 127);
			e.Graphics.DrawLine(myPen, 172, 145, 209, 145);
			e.Graphics.DrawString("SI", myFont, myBrush, 180, 145);
			e.Graphics.DrawString(printDive.TimeBottomHours + ":" + printDive.TimeBottomMinutes, myFont, myBrush, 278, 168);
			e.Graphics.DrawLine(myPen, 255, 186, 331, 186);
			e.Graphics.DrawString("Bottom Time", myFont, myBrush, 253, 186);
			e.Graphics.DrawString(printDive.Depth, myFont, myBrush, 279, 127);
			e.Graphics.DrawLine(myPen, 273, 145, 309, 145);
			e.Graphics.DrawString("Depth", myFont, myBrush, 271, 145);
			
			// Time In is printed only when both the hour and minute strings are non-empty; the
			// caption line below it always prints.
			if (printDive.TimeInHours != null && printDive.TimeInHours != "" && printDive.TimeInMinutes != null && printDive.TimeInMinutes != "")
				e.Graphics.DrawString(printDive.TimeInHours + ":" + printDive.TimeInMinutes, myFont, myBrush, 175, 168);
			e.Graphics.DrawLine(myPen, 172, 186, 218, 186);
			e.Graphics.DrawString("Time In", myFont, myBrush, 170, 186);

			// Same rule for Time Out: both parts must be present before the value is drawn.
			if (printDive.TimeOutHours != null && printDive.TimeOutHours != "" && printDive.TimeOutMinutes != null && printDive.TimeOutMinutes != "")
				e.Graphics.DrawString(printDive.TimeOutHours + ":" + printDive.TimeOutMinutes, myFont, myBrush, 390, 168);
			e.Graphics.DrawLine(myPen, 382, 186, 440, 186);
			e.Graphics.DrawString("Time Out", myFont, myBrush, 380, 186);

			// RNT, ABT and TBT values are printed as stored strings next to their captions inside
			// one framed box.
			e.Graphics.DrawRectangle(myPen, 460, 152, 75, 53);
			e.Graphics.DrawString("RNT", myFont, myBrush, 465, 157);
			e.Graphics.DrawString(printDive.RNT, myFont, myBrush, 500, 157);
			e.Graphics.DrawString("ABT ", myFont, myBrush, 465, 172);
			e.Graphics.DrawString(printDive.ABT, myFont, myBrush, 500, 172);
			e.Graphics.DrawString("TBT ", myFont, myBrush, 465, 187);
			e.Graphics.DrawString(printDive.TBT, myFont, myBrush, 500, 187);



			// Each helper draws its own box with the given coordinates as its top-left corner, so
			// a section can be moved by changing only these arguments.
			PrintComments(e, myFont, myPen, myBrush, 70, 210);
			PrintExposure(e, myFont, myPen, myBrush, 190, 465);
			PrintConditions(e, myFont, myPen, myBrush, 365, 465); 
			PrintTemperature(e, myFont, myPen, myBrush, 70, 465);		
			PrintAir(e, myFont, myPen, myBrush, 70, 545, isMetric);
			PrintWeights(e, myFont, myPen, myBrush, 70, 625, isMetric);
			PrintVisibility(e, myFont, myPen, myBrush, 190, 625);
			PrintOperator(e, myFont, myPen, myBrush, 190, 575);
			PrintBottomTime(e, myFont, myPen, myBrush, 70, 675);
			PrintBuddy(e, myFont, myPen, myBrush, 190, 675);
			myPen.Dispose();
			myBrush.Dispose();
			myFont.Dispose();
		}

		private void PrintMain(System.Drawing.Printing.PrintPageEventArgs e, System.Drawing.Font myFont, System.Drawing.Pen myPen, System.Drawing.SolidBrush myBrush)
		{
            // Frames the whole page area before anything else is drawn.
            e.Graphics.DrawRectangle(myPen, 0, 0, 545, 800);
			// Print The Copyright.
			e.Graphics.DrawString(((char)0xA9)+" Copyright Selmerix", myFont, myBrush, 390, 780);
		}

		private void PrintComments(System.Drawing.Printing.PrintPageEventArgs e, System.Drawing.Font myFont, System.Drawing.Pen myPen, System.Drawing.SolidBrush myBrush, int x, int y)
		{
			// Print The Comments box
			e.Graphics.DrawRectangle(myPen, x, y, 465, 250);	
			e.Graphics.DrawString("Comments", myFont, myBrush, x + 5, y + 5);
			// Drawing into a layout rectangle makes the comment wrap inside 455 by 200 and clips
			// text that does not fit.
			RectangleF remarksRect = new RectangleF(new PointF(x + 5, y + 25), new SizeF(455, 200));
			e.Graphics.DrawString(printDive.Comment, myFont, myBrush, remarksRect);
			e.Graphics.DrawString("Rating: "+printDive.DiveRating, myFont, myBrush, x + 200, y + 230);
		}

		
		/// <summary>
		/// Two columns of four checkboxes: the left column at x + 5 and the right at x + 90, with
		/// rows 20 apart starting at y + 25. Each box is ticked from its own flag.
		/// </summary>
		private void PrintExposure(System.Drawing.Printing.PrintPageEventArgs e, System.Drawing.Font myFont, System.Drawing.Pen myPen, System.Drawing.SolidBrush myBrush, int x, int y)
		{
			// Print the Protection box
			e.Graphics.DrawRectangle(myPen, x, y, 170, 105);	
			e.Graphics.DrawString("Protection", myFont, myBrush, x + 5, y + 5);
			
			if(printDive.ExposureSwimSuit)
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 25, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 25, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("None", myFont, myBrush, x + 20, y + 25);

			
			if(printDive.ExposureShorty)
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 45, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 45, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Shorty", myFont, myBrush, x + 20, y + 45);

		
			if(printDive.ExposureWetsuit)
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 65, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 65, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Wet Suit", myFont, myBrush, x + 20, y + 65);

			
			if(printDive.ExposureSemiDrysuit)
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 85, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 85, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Semi Dry", myFont, myBrush, x + 20, y + 85);
			
			//Column 2

		
			if(printDive.ExposureDrysuit)
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 25, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 25, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Dry Suit", myFont, myBrush, x + 110, y + 25);
			
			
			if(printDive.ExposureGloves)
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 45, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 45, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Gloves", myFont, myBrush, x + 110, y + 45);

		
			if(printDive.ExposureBoots)
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 65, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 65, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Boots", myFont, myBrush, x + 110, y + 65);

			
			if(printDive.ExposureHood)
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 85, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 85, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Hood", myFont, myBrush, x + 110, y + 85);
		}
		/// <summary>
		/// Draws the buddy's name, the stored signature strokes and the three verifier choices.
		/// </summary>
		private void PrintBuddy(System.Drawing.Printing.PrintPageEventArgs e, System.Drawing.Font myFont, System.Drawing.Pen myPen, System.Drawing.SolidBrush myBrush, int x, int y)
		{
			e.Graphics.DrawRectangle(myPen, x, y, 345, 100);
			e.Graphics.DrawString("Verification : ( "+printDive.DiveBuddy+" )", myFont, myBrush, x + 5, y + 5);
			
			// Stored format: strokes separated by '|', points inside a stroke by '*', and each
			// point written as x,y.
			string signature = printDive.signature.DiveSignature;
			int i;
			int x1 = 0;
			int y1 = 0;
			int x2 = 0;
			int y2 = 0;

			if(signature != null && signature != "")
			{
				// Example "1,2*3,4*5,6|7,8*9,10" draws the segments 1,2 to 3,4, then 3,4 to 5,6,
				// and then 7,8 to 9,10; a new stroke starts afresh, so separate strokes are never
				// joined.
				foreach(string sLine in signature.Split('|'))
				{
					string[] sPoints = sLine.Split('*');
					Point[] newPoints = new Point[sPoints.Length];
					
					for (i=0; i<sPoints.Length; i++)
					{
						string[] sPoint = sPoints[i].Split(',');

						// The first point of a stroke only sets the starting position; no line is
						// drawn for it.
						if (i == 0)
						{
							// A point without a comma or with non-numeric text throws here and
							// aborts the page.
							x1 = int.Parse(sPoint[0]);
							y1 = int.Parse(sPoint[1]);
							x2 = x1;
							y2 = y1;
							newPoints[i].X = x1;
							newPoints[i].Y = y1;
						}
						else
						{
							x1 = x2;
							y1 = y2;
							x2 = int.Parse(sPoint[0]);
							y2 = int.Parse(sPoint[1]);
							newPoints[i].X = x2;
							newPoints[i].Y = y2;		
							// Signature coordinates are offset by the box corner and moved 15 down
							// so they sit below the caption.
							e.Graphics.DrawLine(myPen, x1 + x, y1 + y + 15, x2 + x, y2 + y + 15);		
						}
					}				
				}
			}


			// Rule separating the signature area from the verifier choices.
			e.Graphics.DrawLine(myPen, x + 5, y + 65, x + 340, y + 65);

			// Verifiers are drawn as radio buttons, but each flag is read independently, so more
			// than one can appear selected.
			if(printDive.VerifierBuddy)
				ControlPaint.DrawRadioButton(e.Graphics, x + 5, y + 75, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawRadioButton(e.Graphics, x + 5, y + 75, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Buddy", myFont, myBrush, x + 20, y + 75);

			
			if(printDive.VerifierDiveMaster)
				ControlPaint.DrawRadioButton(e.Graphics, x + 115, y + 75, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawRadioButton(e.Graphics, x + 115, y + 75, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Dive Master", myFont, myBrush, x + 135, y + 75);

						
			if(printDive.VerifierInstructor)
				ControlPaint.DrawRadioButton(e.Graphics, x + 230, y + 75, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawRadioButton(e.Graphics, x + 230, y + 75, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Instructor", myFont, myBrush, x + 250, y + 75);
		}
		
		
		/// <summary>
		/// Prints three durations in h:mm form: To Date, This Dive and Total.
		/// </summary>
		private void PrintBottomTime(System.Drawing.Printing.PrintPageEventArgs e, System.Drawing.Font myFont, System.Drawing.Pen myPen, System.Drawing.SolidBrush myBrush, int x, int y)
		{
			string minutes;
			int tDiveTimeToDate = 0;
			int tDiveTime = 0;
			int TotalDiveTime = 0;

			e.Graphics.DrawRectangle(myPen, x, y, 115, 100);
			e.Graphics.DrawString("Dive Time", myFont, myBrush, x + 5, y + 5);

			// To Date is the value formMain.dives.DiveTime returns for this dive's number; This
			// Dive is the dive's own DiveTime, and Total is their sum.
			tDiveTimeToDate = formMain.dives.DiveTime(printDive.DiveNo);
			tDiveTime = printDive.DiveTime;
			TotalDiveTime = tDiveTimeToDate + tDiveTime;
			
			// Pads single-digit minutes: 125 gives "2:05", and 600 gives "10:00" because its
			// remainder 0 is under 10.
			if (tDiveTimeToDate%60 < 10)
				minutes = "0";
			else
				minutes = "";

			e.Graphics.DrawString("To Date", myFont, myBrush, x + 5, y + 25);
			e.Graphics.DrawString(((int)tDiveTimeToDate/60)+":"+minutes+(int)tDiveTimeToDate%60, myFont, myBrush, x + 65, y + 25);

			
			// Same padding rule for the dive's own time.
			if (tDiveTime%60 < 10)
				minutes = "0";
			else
				minutes = "";
		
			e.Graphics.DrawString("This Dive", myFont, myBrush, x + 5, y + 52);
			e.Graphics.DrawString(((int)tDiveTime/60)+":"+minutes+(int)tDiveTime%60, myFont, myBrush, x + 65, y + 52);
			
			// Same padding rule for the sum.
			if (TotalDiveTime%60 < 10)
				minutes = "0";
			else
				minutes = "";
			
			e.Graphics.DrawString("Total", myFont, myBrush, x + 5, y + 80);
			e.Graphics.DrawString(((int)TotalDiveTime/60)+":"+minutes+(int)TotalDiveTime%60, myFont, myBrush, x + 65, y + 80);
		}

		private void PrintTemperature(System.Drawing.Printing.PrintPageEventArgs e, System.Drawing.Font myFont, System.Drawing.Pen myPen, System.Drawing.SolidBrush myBrush, int x, int y)
		{
			e.Graphics.DrawRectangle(myPen, x, y, 115, 75);
			e.Graphics.DrawString("Temperature", myFont, myBrush, x + 5, y + 5);
			// Scale image drawn between the air and surface lines.
			System.Drawing.Bitmap bmp = new Bitmap(formMain.ApplicationDirectory + @"/images/temperature.gif");

			// Temperatures are printed as stored, with a caption but no unit.
			e.Graphics.DrawString(printDive.TemperatureAir+" Air", myFont, myBrush, x + 5, y + 25);
			e.Graphics.DrawImage(bmp, (x + 5), (y + 39), 78, 6);
			bmp.Dispose();
			e.Graphics.DrawString(printDive.TemperatureSurface+" Surface", myFont, myBrush, x + 5, y + 40);
			e.Graphics.DrawString(printDive.TemperatureBottom+" Bottom", myFont, myBrush, x + 5, y + 55);
		
		}

		private void PrintAir(System.Drawing.Printing.PrintPageEventArgs e, System.Drawing.Font myFont, System.Drawing.Pen myPen, System.Drawing.SolidBrush myBrush, int x, int y, bool isMetric)
		{
			string sPreasure;
			string sTankSize;
			System.Drawing.Bitmap bmp;

			// Metric prints bars and litres; anything else prints psi and cubic feet.
			if (isMetric)
			{
				sPreasure = " bars";
				sTankSize = " l";
			}
			else
			{
				sPreasure = " psi";
				sTankSize = " cuf";
			}

			e.Graphics.DrawRectangle(myPen, x, y, 115, 75);
			e.Graphics.DrawString("Air", myFont, myBrush, x + 5, y + 5);

			// Each line has its own icon loaded from the images folder; the start and end
			// pressures use different images.
			bmp = new Bitmap(formMain.ApplicationDirectory + @"/images/pressfull.bmp");
			e.Graphics.DrawImage(bmp, (x + 6), (y + 25), 5, 15);
			bmp.Dispose();
			e.Graphics.DrawString(printDive.PressureStart + sPreasure, myFont, myBrush, x + 15, y + 25);
			e.Graphics.DrawString("Start", myFont, myBrush, x + 75, y + 25);
			
			bmp = new Bitmap(formMain.ApplicationDirectory + @"/images/pressempty.bmp");
			e.Graphics.DrawImage(bmp, (x + 6), (y + 40), 5, 15);
			bmp.Dispose();
			e.Graphics.DrawString(printDive.PressureEnd + sPreasure, myFont, myBrush, x + 15, y + 40);
			e.Graphics.DrawString("End", myFont, myBrush, x + 75, y + 40);			
			
			bmp = new Bitmap(formMain.ApplicationDirectory + @"/images/air.gif");
			e.Graphics.DrawImage(bmp, (x + 3), (y + 55), 10, 15);
			bmp.Dispose();
			// Tank size is printed as stored, followed by the chosen unit.
			e.Graphics.DrawString(printDive.TankSize + sTankSize, myFont, myBrush, x + 15, y + 55);
			e.Graphics.DrawString("Size", myFont, myBrush, x + 75, y + 55);

		}

		private void PrintOperator(System.Drawing.Printing.PrintPageEventArgs e, System.Drawing.Font myFont, System.Drawing.Pen myPen, System.Drawing.SolidBrush myBrush, int x, int y)
		{
			e.Graphics.DrawRectangle(myPen, x, y, 345, 45);
			e.Graphics.DrawString("Operator", myFont, myBrush, x + 5, y + 5);
			// Operator name sits under the caption, with its rating at the right of the same line.
			e.Graphics.DrawString(printDive.Operator, myFont, myBrush, x + 15, y + 25);

			e.Graphics.DrawString("Rating: "+printDive.OperatorRating, myFont, myBrush, x + 250, y + 25);
		}
		
		private void PrintVisibility(System.Drawing.Printing.PrintPageEventArgs e, System.Drawing.Font myFont, System.Drawing.Pen myPen, System.Drawing.SolidBrush myBrush, int x, int y)
		{
			e.Graphics.DrawRectangle(myPen, x, y, 345, 45);
			e.Graphics.DrawString("Visibility", myFont, myBrush, x + 5, y + 5);
			System.Drawing.Bitmap bmp = new Bitmap(formMain.ApplicationDirectory + @"/images/visibility.gif");

			e.Graphics.DrawImage(bmp, (x + 2), (y + 29), 15, 9);
			bmp.Dispose();
			// The visibility value is printed as stored, next to its icon.
			e.Graphics.DrawString(printDive.Visibility, myFont, myBrush, x + 15, y + 25);
		}

		private void PrintWeights(System.Drawing.Printing.PrintPageEventArgs e, System.Drawing.Font myFont, System.Drawing.Pen myPen, System.Drawing.SolidBrush myBrush, int x, int y, bool isMetric)
		{
			string sWeight;
			System.Drawing.Bitmap bmp;
			
			// Metric prints kilograms; anything else prints pounds.
			if (isMetric)
				sWeight = " kg";
			else
				sWeight = " lbs";

			e.Graphics.DrawRectangle(myPen, x, y, 115, 45);
			e.Graphics.DrawString("Weight", myFont, myBrush, x + 5, y + 5);
			bmp = new Bitmap(formMain.ApplicationDirectory + @"/images/weight.gif");

			e.Graphics.DrawImage(bmp, (x + 2), (y + 25), 15, 15);
			bmp.Dispose();
			e.Graphics.DrawString(printDive.Weight + sWeight, myFont, myBrush, x + 15, y + 25);
		}

		/// <summary>
		/// Same two-column layout as PrintExposure: water type and entry on the left, surface
		/// conditions on the right.
		/// </summary>
		private void PrintConditions(System.Drawing.Printing.PrintPageEventArgs e, System.Drawing.Font myFont, System.Drawing.Pen myPen, System.Drawing.SolidBrush myBrush, int x, int y)
		{
			e.Graphics.DrawString("Conditions", myFont, myBrush, x + 5, y + 5);				
			e.Graphics.DrawRectangle(myPen, x, y, 170, 105);
						
			if(printDive.ConditionsFresh)
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 25, 15, 15,ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 25, 15, 15,ButtonState.Normal);
			
			e.Graphics.DrawString("Fresh", myFont, myBrush, x + 20, y + 25);

		
			if(printDive.ConditionsSalt)
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 45, 15, 15,ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 45, 15, 15,ButtonState.Normal);

			e.Graphics.DrawString("Salt", myFont, myBrush, x + 20, y + 45);

		
			if(printDive.ConditionsShore)
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 65, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 65, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Shore", myFont, myBrush, x + 20, y + 65);

			
			if(printDive.ConditionsBoat)
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 85, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 85, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Boat", myFont, myBrush, x + 20, y + 85);

			//Column 2

			
			if(printDive.ConditionsWaves)
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 25, 15, 15,ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 25, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Waves", myFont, myBrush, x + 110, y + 25);

			
			if(printDive.ConditionsCurrent)
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 45, 15, 15,ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 45, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Current", myFont, myBrush, x + 110, y + 45);

		
			if(printDive.ConditionsSurf)
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 65, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 65, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Surf", myFont, myBrush, x + 110, y + 65);

			
			if(printDive.ConditionsSurge)
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 85, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 85, 15, 15, ButtonState.Normal);

			e.Graphics.DrawString("Surge", myFont, myBrush, x + 110, y + 85);
		}

        /// <summary>
        /// Copies the first selected dive to a diver picked in formDiveDuplicateDiver. Unlike
        /// Clone, the number cannot be changed, and when the registration gate fails no popup is
        /// shown.
        /// </summary>
        private void menuItemCloneDiveToDiver_Click(object sender, System.EventArgs e)
        {
            DialogResult result;
            int diveNo; 

		    if( formMain.registration.isRegistered() || formMain.dives.Count <= 10)
            {
			    if (listDiveLog.SelectedIndices.Count > 0)
			    {
				    Dive selectedDive = (Dive)listDiveLog.SelectedItems[0].Tag;
                    formDiveDuplicateDiver formDuplicateDiver = new formDiveDuplicateDiver();
                    
				    result = formDuplicateDiver.ShowDialog(this);
                    			    
                    if(result == DialogResult.OK)
                    {
                        // The copy is made from the selected dive and numbered after the chosen
                        // diver's dives, then its DiverId is switched to that diver before saving.
                        diveNo = new Dives(formDuplicateDiver.diver.ID).getNextDiveNo();
                        Dive diveDuplicateDiver = selectedDive.Duplicate(diveNo);
                        diveDuplicateDiver.DiverId = formDuplicateDiver.diver.ID;
                        // The copy is not added to formMain.dives, so this list and its statistics
                        // stay unchanged.
                        diveDuplicateDiver.Save();
                    }
                }
            }
        }

		private void buttonClose_Click(object sender, System.EventArgs e)
		{			
			// Refreshes the main window's statistics before closing so they reflect any changes
			// made here.
			if(parent != null)
				parent.fStatistics.LoadStatistics();

			this.Close();
		}

		private void listDiveLog_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Character 13 is the Enter key, which opens the editor like a double-click does.
			if(e.KeyChar == (char)13)
				buttonUpdate_Click(sender, e);
		}

		// Implements the manual sorting of items by columns.
		private void listDiveLog_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Clicking the column already sorted reverses its order; clicking another column sorts
			// that column in ascending order. For example, clicking Date twice sorts ascending,
			// then descending.
			if (e.Column == lvwColumnSorter.SortColumn)
			{
				// Reverse the current sort direction for this column.
				if (lvwColumnSorter.Order == SortOrder.Ascending)
				{
					lvwColumnSorter.Order = SortOrder.Descending;
				}
				else
				{
					lvwColumnSorter.Order = SortOrder.Ascending;
				}
			}
			else
			{
				// Set the column number that is to be sorted; default to ascending.
				lvwColumnSorter.SortColumn = e.Column;
				lvwColumnSorter.Order = SortOrder.Ascending;
			}

			// Perform the sort with these new sort options.
			listDiveLog.Sort();
		}
	}
}
