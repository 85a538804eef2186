/*
 * Shows every diver in the shared formMain.DiverList in a sortable list, marks the current diver
 * with a different image, and lets the user create, edit, delete or set the current diver. These
 * actions are reached through buttons, a context menu, double-click or Enter. Edits open
 * formDiverDetails windows as MDI siblings, and an already open window for the same diver is
 * reused. Changing the current diver, or adding one when the list was empty, sets diverChanged so
 * that Close closes most other MDI windows and reloads the main form's data and statistics. The
 * form will not close while no diver exists.
 */
#region Using Directives

using System;
using System.Drawing;
using Selmerix.DiveAssistant;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace Selmerix.DiveAssistant
{
	public class formDivers : System.Windows.Forms.Form
	{
		#region Class-Level Declarations

        /// <summary>
        /// Set when the current diver is switched, or when New is used on an empty list;
        /// refreshIfDiverChanged only does its refresh of other MDI windows and main data when this
        /// is true.
        /// </summary>
        private bool diverChanged = false;
		private System.Windows.Forms.GroupBox GroupUsers;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.Button buttonUpdate;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.ContextMenu contextMenuList;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuDelete;
		private System.Windows.Forms.MenuItem menuNew;
		private System.Windows.Forms.MenuItem menuEdit;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuSetUser;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.ColumnHeader columnDiverName;
		private System.Windows.Forms.ListView listDivers;
        private System.Windows.Forms.ImageList imageListDivers;
		private System.Windows.Forms.ColumnHeader columnHeaderImage;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructor & Dispose

		public formDivers()
		{
			InitializeComponent();
            // The sorter must be attached before any column click, since listDivers_ColumnClick
            // reads and updates it and then calls Sort.
            lvwColumnSorter = new ListViewColumnSorter();
            this.listDivers.ListViewItemSorter = lvwColumnSorter;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if ( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region /* Windows Form Designer generated code */

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formDivers));
			this.buttonClose = new System.Windows.Forms.Button();
			this.GroupUsers = new System.Windows.Forms.GroupBox();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonUpdate = new System.Windows.Forms.Button();
			this.buttonNew = new System.Windows.Forms.Button();
			this.listDivers = new System.Windows.Forms.ListView();
			this.columnHeaderImage = new System.Windows.Forms.ColumnHeader();
			this.columnDiverName = new System.Windows.Forms.ColumnHeader();
			this.contextMenuList = new System.Windows.Forms.ContextMenu();
			this.menuNew = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuEdit = new System.Windows.Forms.MenuItem();
			this.menuDelete = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuSetUser = new System.Windows.Forms.MenuItem();
			this.imageListDivers = new System.Windows.Forms.ImageList(this.components);
			this.GroupUsers.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(224, 184);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.TabIndex = 5;
			this.buttonClose.Text = "&Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// GroupUsers
			// 
			this.GroupUsers.Controls.AddRange(new System.Windows.Forms.Control[] {
																																						 this.buttonDelete,
																																						 this.buttonUpdate,
																																						 this.buttonNew,
																																						 this.listDivers});
			this.GroupUsers.Location = new System.Drawing.Point(8, 8);
			this.GroupUsers.Name = "GroupUsers";
			this.GroupUsers.Size = new System.Drawing.Size(288, 168);
			this.GroupUsers.TabIndex = 5;
			this.GroupUsers.TabStop = false;
			this.GroupUsers.Text = "Divers";
			// 
			// buttonDelete
			// 
			this.buttonDelete.Location = new System.Drawing.Point(208, 136);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.TabIndex = 4;
			this.buttonDelete.Text = "&Delete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonUpdate
			// 
			this.buttonUpdate.Location = new System.Drawing.Point(128, 136);
			this.buttonUpdate.Name = "buttonUpdate";
			this.buttonUpdate.TabIndex = 3;
			this.buttonUpdate.Text = "&Edit";
			this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
			// 
			// buttonNew
			// 
			this.buttonNew.Location = new System.Drawing.Point(48, 136);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.TabIndex = 2;
			this.buttonNew.Text = "&New";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// listDivers
			// 
			this.listDivers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																									this.columnHeaderImage,
																																									this.columnDiverName});
			this.listDivers.ContextMenu = this.contextMenuList;
			this.listDivers.FullRowSelect = true;
			this.listDivers.Location = new System.Drawing.Point(8, 16);
			this.listDivers.MultiSelect = false;
			this.listDivers.Name = "listDivers";
			this.listDivers.Size = new System.Drawing.Size(272, 112);
			this.listDivers.SmallImageList = this.imageListDivers;
			this.listDivers.TabIndex = 1;
			this.listDivers.View = System.Windows.Forms.View.Details;
			this.listDivers.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listDivers_KeyPress);
			this.listDivers.DoubleClick += new System.EventHandler(this.listUsers_DoubleClick);
			this.listDivers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listDivers_ColumnClick);
			// 
			// columnHeaderImage
			// 
			this.columnHeaderImage.Text = "";
			this.columnHeaderImage.Width = 23;
			// 
			// columnDiverName
			// 
			this.columnDiverName.Text = "Name";
			this.columnDiverName.Width = 228;
			// 
			// contextMenuList
			// 
			this.contextMenuList.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																																										 this.menuNew,
																																										 this.menuItem5,
																																										 this.menuEdit,
																																										 this.menuDelete,
																																										 this.menuItem1,
																																										 this.menuSetUser});
			this.contextMenuList.Popup += new System.EventHandler(this.contextMenuList_Popup);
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
			// menuEdit
			// 
			this.menuEdit.Index = 2;
			this.menuEdit.Text = "&Edit";
			this.menuEdit.Click += new System.EventHandler(this.menuEdit_Click);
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
			// menuSetUser
			// 
			this.menuSetUser.Index = 5;
			this.menuSetUser.Text = "Set Current";
			this.menuSetUser.Click += new System.EventHandler(this.menuSetUser_Click);
			// 
			// imageListDivers
			// 
			this.imageListDivers.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListDivers.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDivers.ImageStream")));
			this.imageListDivers.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// formDivers
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(304, 216);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																 this.GroupUsers,
																																 this.buttonClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formDivers";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Divers";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.formDivers_Closing);
			this.Load += new System.EventHandler(this.formDivers_Load);
			this.GroupUsers.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Form_Load

		private void formDivers_Load(object sender, System.EventArgs e)
		{
			listDivers.Focus();
			// Rebuilds the list from the shared diver collection each time the form loads.
			loadDiverList();
		}
		#endregion

    #region User methods

    /// <summary>
    /// Clears and refills the list from formMain.DiverList in collection order, storing each Diver
    /// in its item's Tag so the handlers can read it back from the selection. The diver whose ID
    /// equals the value from getCurrentDiver gets image 0 and all others get image 1. For example,
    /// with divers 3 and 5 and a value of 5, only the second row gets image 0.
    /// </summary>
    public void loadDiverList()
    {
        int i;
        int size = formMain.DiverList.getCurrentDiver();
        listDivers.Items.Clear();
        for (i = 0; i < formMain.DiverList.Count; i++)
        {
            Diver diver = formMain.DiverList.getDiver(i);
            // The first column only shows the image, so the item text stays empty and the name
            // goes into the second column as a subitem.
            ListViewItem diverItem = new ListViewItem("");
            if (diver.ID == size)
                diverItem.ImageIndex = 0;
            else
                diverItem.ImageIndex = 1;
            diverItem.Tag = diver;
            diverItem.SubItems.Add(diver.DiverName);
            listDivers.Items.Add(diverItem);
        }
    }   
    #endregion

    /// <summary>
    /// Holds the column and direction used to sort listDivers and is shared by the constructor and
    /// listDivers_ColumnClick.
    /// </summary>
    private ListViewColumnSorter lvwColumnSorter;
    #region Share Button clicks methods
    private void buttonDelete_Click(object sender, System.EventArgs e)
    {
        int index = 0;
        Diver diver;
        // On Yes, the diver in the selected item's Tag is removed by ID, then the list and the
        // main form's statistics are rebuilt; with nothing selected, Yes has no effect.
        DialogResult response = MessageBox.Show("Do you want to delete the diver?","Confirm Delete",MessageBoxButtons.YesNo, MessageBoxIcon.None,  MessageBoxDefaultButton.Button1);
        if (response == DialogResult.Yes)
        {
            if (listDivers.SelectedIndices.Count > 0)
            {
                index = listDivers.SelectedIndices[0];
                diver = (Diver)listDivers.SelectedItems[0].Tag;
                // Deleting the current diver makes another one current, so Close reloads the
                // main window's data as after Set Current.
                if (diver.ID == formMain.DiverList.getCurrentDiver())
                    diverChanged = true;
                formMain.DiverList.deleteDiver(diver.ID);
                loadDiverList();
                // Shown as the first start's dialog the form has no MDI parent, and the main
                // window loads its statistics after the dialog.
                formMain main = (formMain)this.MdiParent;
                if (main != null)
                    main.loadStatistics();
            }
        }
    }

    private void buttonNew_Click(object sender, System.EventArgs e)
    {
        // The diver is built with -1 and then given the next ID from Divers.getNextId before the
        // details window gets it with the new flag set to true.
        Diver diver = new Diver(-1);
        diver.ProvideNewID(Divers.getNextId());
        formDiverDetails formDetails = new formDiverDetails(this, true, diver);
        formDetails.MdiParent = this.MdiParent;
        // When no diver exists yet, adding the first one must trigger the full refresh on Close,
        // so diverChanged is set in advance.
        if (listDivers.Items.Count == 0)
            diverChanged = true;
        formDetails.Show();
    }

    /// <summary>
    /// Edits the selected diver; an open formDiverDetails titled exactly "Diver - " plus the diver
    /// name is brought forward instead of opening a second one. Otherwise a new window is created
    /// with the new flag false. With nothing selected, nothing happens.
    /// </summary>
    private void buttonUpdate_Click(object sender, System.EventArgs e)
    {
        int index = 0;
        Diver diver; 
        formDiverDetails formDetails = null;
        if (listDivers.SelectedIndices.Count > 0)
        {
            index = listDivers.SelectedIndices[0];
            diver = (Diver)listDivers.SelectedItems[0].Tag;
            // Without an MDI parent there are no siblings to search, so a new window is always
            // opened.
            if (this.MdiParent != null)
            {
                foreach (Form form in this.MdiParent.MdiChildren)
                {
                    if (form is formDiverDetails)
                    {
                        if (form.Text == "Diver - " + diver.DiverName)
                        {
                            formDetails = (formDiverDetails)form;
                            break;
                        }
                    }
                }
            }
            if (formDetails != null)
            {
                formDetails.Show();
                formDetails.Focus();
            }
            else
            {
                formDetails = new formDiverDetails(this, false, diver);
                formDetails.MdiParent = this.MdiParent;
                formDetails.Show();
            }
        }
    }
    #endregion
    
    #region Control Events 
    private void contextMenuList_Popup(object sender, System.EventArgs e)
    {
        // New stays enabled at all times, while Edit, Delete and Set Current need a selected row.
        if (listDivers.SelectedIndices.Count == 0)
        {
            menuEdit.Enabled = false;
            menuDelete.Enabled = false;
            menuSetUser.Enabled = false;
        }
        else
        {
            menuEdit.Enabled = true;
            menuDelete.Enabled = true;
            menuSetUser.Enabled = true;
        }
    }
    #endregion

    #region List and Button Double-Click

    private void listUsers_DoubleClick(object sender, System.EventArgs e)
    {
        // Double-click, Enter and the Edit menu all use the same edit path.
        buttonUpdate_Click(sender,e);
    }
    #endregion

    #region Context Menu clicks
    private void menuNew_Click(object sender, System.EventArgs e)
    {
        buttonNew_Click(sender,e);
    }

    private void menuDelete_Click(object sender, System.EventArgs e)
    {
        buttonDelete_Click(sender,e);
    }

    private void menuSetUser_Click(object sender, System.EventArgs e)
    {
        // Makes the selected diver current in the shared collection and redraws the list so that
        // image 0 moves to that row.
        if (listDivers.SelectedIndices.Count > 0)
        {
            int index = listDivers.SelectedIndices[0];
            Diver diver = (Diver)listDivers.SelectedItems[0].Tag; 
            formMain.DiverList.setCurrentDiver(diver.ID);
            diverChanged = true;
            loadDiverList();
        }
    }
    #endregion

    #region On Closing

    /// <summary>
    /// Cancels every close attempt while the diver collection is empty, including the one from
    /// buttonClose_Click, so at least one diver must be created first.
    /// </summary>
    private void formDivers_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        if (formMain.DiverList.Count > 0)
        {
            e.Cancel = false;
            refreshIfDiverChanged();
        }
        else
        {
            System.Windows.Forms.MessageBox.Show("You need at least one user to use the application. \nPlease create a new user.", "No users");
            e.Cancel = true;
        }
    }
    #endregion

    #region Button Click
    private void buttonClose_Click(object sender, System.EventArgs e)
    {
        this.Close();
    }

    private void refreshIfDiverChanged()
    {
        // The refresh closes every MDI child except statistics, notification, diver list and diver
        // details windows, then reloads the main data and statistics. It runs from
        // formDivers_Closing once the close is allowed.
        if (diverChanged)
        {
            if (this.MdiParent != null)
            {
                bool allow;
                foreach (Form form in this.MdiParent.MdiChildren)
                {
                    allow = true;
                    if (form is formStatistics)
                        allow = false;
                    if (form is formNotification)
                        allow = false;
                    if (form is formDivers)
                        allow = false;
                    if (form is formDiverDetails)
                        allow = false;
                    if (allow)
                        form.Close();
                }
                formMain.LoadData();
                ((formMain)this.MdiParent).loadStatistics();
            }
            // A result of -1 is treated as no current diver and is replaced with 0.
            if (formMain.DiverList.getCurrentDiver() == -1)
                formMain.DiverList.setCurrentDiver(0);
         }
    }
    #endregion

    private void menuEdit_Click(object sender, System.EventArgs e)
    {
        buttonUpdate_Click(sender, e);
    }

    private void listDivers_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
        // Character 13 is the carriage return sent by the Enter key.
        if (e.KeyChar == (char)13)
        buttonUpdate_Click(sender,e);
    }

    private void listDivers_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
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
            lvwColumnSorter.Order = SortOrder.Ascending;
        }

        // Perform the sort with these new sort options.
        this.listDivers.Sort();
    }

  }
}
