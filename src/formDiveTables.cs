/*
 * Lists every table in formMain.Tables, one row per DiveTable, with the DiveTable object kept in
 * the row's Tag so that opening and deleting read it straight from the selected row. The Open
 * Table button, a double-click or Enter each create a formDiveTableLookup under the same MDI
 * parent. Import reads a file into a new DiveTable, then saves and adds it only when no listed row
 * has the same name and unit. Delete removes a table by ID. Both import and delete rebuild the
 * list afterwards. A static flag, set by formUse and cleared on close, tells callers whether a
 * form of this class is already in use.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	public class formDiveTables : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listDiveTables;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.ContextMenu contextMenuList;
		private System.Windows.Forms.MenuItem menuDelete;
		/// <summary>
		/// Shared by all instances: true from a successful formUse call until a form of this class
		/// closes.
		/// </summary>
		private static bool isUsed = false;
		private ListViewColumnSorter lvwColumnSorter;
		private System.Windows.Forms.MenuItem menuPopupImport;
		private System.Windows.Forms.Button buttonImport;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public formDiveTables()
		{
			InitializeComponent();
			InitializeListView();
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

		/// <summary>
		/// Claims the flag and returns true only when it was clear, so a second call before the
		/// form closes returns false.
		/// </summary>
		public static bool formUse()
		{
			if(isUsed)
				return false;

			isUsed = true;
			return true;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formDiveTables));
			this.listDiveTables = new System.Windows.Forms.ListView();
			this.contextMenuList = new System.Windows.Forms.ContextMenu();
			this.menuPopupImport = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuDelete = new System.Windows.Forms.MenuItem();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.buttonImport = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listDiveTables
			// 
			this.listDiveTables.ContextMenu = this.contextMenuList;
			this.listDiveTables.Location = new System.Drawing.Point(8, 0);
			this.listDiveTables.Name = "listDiveTables";
			this.listDiveTables.Size = new System.Drawing.Size(416, 248);
			this.listDiveTables.TabIndex = 0;
			this.listDiveTables.View = System.Windows.Forms.View.Details;
			this.listDiveTables.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listDiveTables_KeyPress);
			this.listDiveTables.DoubleClick += new System.EventHandler(this.listDiveTables_DoubleClick);
			this.listDiveTables.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listDiveTables_ColumnClick);
			this.listDiveTables.SelectedIndexChanged += new System.EventHandler(this.listDiveTables_SelectedIndexChanged);
			// 
			// contextMenuList
			// 
			this.contextMenuList.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuPopupImport,
																							this.menuItem5,
																							this.menuDelete});
			this.contextMenuList.Popup += new System.EventHandler(this.contextMenuList_Popup);
			// 
			// menuPopupImport
			// 
			this.menuPopupImport.Index = 0;
			this.menuPopupImport.Text = "Import";
			this.menuPopupImport.Click += new System.EventHandler(this.menuPopupImport_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Text = "-";
			// 
			// menuDelete
			// 
			this.menuDelete.Index = 2;
			this.menuDelete.Text = "Delete";
			this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(352, 256);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "Close";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(272, 256);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "&Open Table";
			this.cmdOK.Click += new System.EventHandler(this.button2_Click);
			// 
			// buttonImport
			// 
			this.buttonImport.Location = new System.Drawing.Point(8, 256);
			this.buttonImport.Name = "buttonImport";
			this.buttonImport.TabIndex = 3;
			this.buttonImport.Text = "&Import";
			this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
			// 
			// lvwColumnSorter
			// 
			this.lvwColumnSorter = new ListViewColumnSorter();
			this.listDiveTables.ListViewItemSorter = this.lvwColumnSorter;
			// 
			// formDiveTables
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(432, 283);
			this.Controls.Add(this.buttonImport);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.listDiveTables);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formDiveTables";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Dive Tables";
			this.Load += new System.EventHandler(this.formDiveTables_Load);
			this.Closed += new System.EventHandler(this.formDiveTables_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		//init columns
		public void InitializeListView()
		{
			// With full-row selection, a click on any column selects the whole row.
			listDiveTables.FullRowSelect= true;
				
			listDiveTables.Columns.Add("Table Name",150,HorizontalAlignment.Left);
			listDiveTables.Columns.Add("Unit",100,HorizontalAlignment.Left);
			listDiveTables.Columns.Add("Type",100,HorizontalAlignment.Left);
			listDiveTables.Columns.Add("Version",50,HorizontalAlignment.Left);
		}

		private void formDiveTables_Load(object sender, System.EventArgs e)
		{
			LoadList();
		}

		private void LoadList()
		{
			// Clearing first keeps the rows exactly in step with Tables, so a reload after import
			// or delete adds no duplicates.
			listDiveTables.Items.Clear();

			ListViewItem lv;
			DiveTable table;
			for(int i=0;i<formMain.Tables.Count;i++)
			{
				table = formMain.Tables.getTable(i);
			
				// The row goes in whole: with a sort column set, adding it sorts the list at once.
				lv = new ListViewItem(table.Name);
				// loadTable and menuDelete_Click cast this Tag back to DiveTable instead of
				// looking the table up by name.
				lv.Tag = table;
				// Sub-items follow the column order Unit, Type, Version, and tableExists relies on
				// the unit being at SubItems[1].
				lv.SubItems.Add(table.Unit);
				lv.SubItems.Add(table.Type);
				lv.SubItems.Add(table.Version);
				listDiveTables.Items.Add(lv);
			}
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			loadTable();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void listDiveTables_DoubleClick(object sender, System.EventArgs e)
		{
			loadTable();
		}

		private void loadTable()
		{
			int iii;

			// With nothing selected the call does nothing. Otherwise each call opens a new lookup
			// window, so several can be open at once.
			if(listDiveTables.SelectedIndices.Count>0)
			{
			
				string strName;
				iii = listDiveTables.SelectedIndices[0];
				strName = listDiveTables.SelectedItems[0].Text;
				DiveTable diveTable = (DiveTable) listDiveTables.SelectedItems[0].Tag;

				formDiveTableLookup formDiveTable = new formDiveTableLookup(diveTable);
			
				formDiveTable.MdiParent = this.MdiParent;
				formDiveTable.Show();
			}
		}

		private void formDiveTables_Closed(object sender, System.EventArgs e)
		{
			// Clears the shared flag so that the next formUse call succeeds.
			isUsed = false;
		}

		#region menus and buttons
		private void ImportDiveTable()
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.InitialDirectory = formMain.ApplicationDirectory;
			dialog.Filter = "dive table files (*.tab)|*.tab|All files (*.*)|*.*";
			// FilterIndex is 1-based, so 2 preselects "All files".
			dialog.FilterIndex = 2;
			dialog.RestoreDirectory = true;

			if(dialog.ShowDialog() == DialogResult.OK)
			{
				// The table gets a fresh ID from DiveTables.getNextId before the file contents are
				// read into it.
				DiveTable table = new DiveTable(-1);
				table.ProvideNewID(DiveTables.getNextId());
				table.Import(dialog.FileName);

				// only add new table if it doesn't already exist
				if(!tableExists(table.Name,table.Unit))
				{
					// A skipped duplicate is never saved, and no message is shown for it.
					table.Save();
					formMain.Tables.Add(table);
					LoadList();
				}
			}

		}

		private bool tableExists(string name, string unit)
		{
			int count;
			ListViewItem lv;
			bool ret = false;

			count = listDiveTables.Items.Count;
			for(int i=0;i<count;i++)
			{
				lv = listDiveTables.Items[i];
				// The check runs against the list rows, not formMain.Tables. The loop keeps going
				// after a match, and CompareTo is case-sensitive, so "Air" and "air" count as
				// different names.
				if(name.CompareTo(lv.Text)==0 && 
					unit.CompareTo(lv.SubItems[1].Text)==0)
					ret = true;
			}
			return ret;
		}

		#endregion

		private void menuExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void menuPopupImport_Click(object sender, System.EventArgs e)
		{
			ImportDiveTable();
		}

		private void menuDelete_Click(object sender, System.EventArgs e)
		{
			DialogResult r = MessageBox.Show("Do you want to delete the dive table?","Confirm Delete",MessageBoxButtons.YesNo);
			// The question is asked even with no row selected; in that case, answering Yes does
			// nothing.
			if(r==DialogResult.Yes && listDiveTables.SelectedIndices.Count>0)
			{
				int iii;

				iii = listDiveTables.SelectedIndices[0];
				// The index selects the row whose tagged table is deleted by ID before the list is
				// rebuilt.
				DiveTable table = (DiveTable)listDiveTables.Items[iii].Tag;

				formMain.Tables.DeleteTable(table.ID);
				LoadList();
			}
		}

		private void contextMenuList_Popup(object sender, System.EventArgs e)
		{
		}

		private void listDiveTables_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void buttonImport_Click(object sender, System.EventArgs e)
		{
			ImportDiveTable();
		}

		private void listDiveTables_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter arrives in KeyPress as '\r', so it opens the selected table just as a
			// double-click does.
			if(e.KeyChar=='\r')
				loadTable();
		}

		private void listDiveTables_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Determine if clicked column is already the column that is being sorted.
			if ( e.Column == lvwColumnSorter.SortColumn )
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
				// lvwColumnSorter is the list's ListViewItemSorter, so Sort below compares rows
				// using this column and order.
				lvwColumnSorter.Order = SortOrder.Ascending;
			}

			// Perform the sort with these new sort options.
			this.listDiveTables.Sort();
		}

	}
}
