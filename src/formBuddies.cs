/*
 * Shows the diver's buddies in a two-column list and displays the selected buddy's details in
 * read-only boxes. The list is rebuilt from formMain.buddies, and each row carries its Buddy
 * object in Tag, so every handler reads the buddy from the row rather than from a position in the
 * collection. New and Edit open formBuddy windows under the same MDI parent, and an existing Edit
 * window for a buddy is brought forward rather than opened again. Delete removes the buddy,
 * rebuilds this list, then reloads the buddy choices in every open dive log entry window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NPlot ;
using Selmerix.DiveAssistant ;
using System.Data.SqlClient ;
using StormSource.Gps ;

namespace Selmerix.DiveAssistant 
{
	// Internationalisation
	using Selmerix.DiveAssistant.Resources;
   	using Selmerix.Utilities;

  	/// <summary>
	/// Form for editing buddy details
	/// </summary>
    public class formBuddies : System.Windows.Forms.Form
    {

		public formBuddies()
        {
			InitializeComponent();
			lvwColumnSorter = new ListViewColumnSorter();
			this.listBuddies.ListViewItemSorter = lvwColumnSorter;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // components is only ever given null here, so the check keeps Dispose from calling
                // through a null reference.
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formBuddies));
            this.buttonClose = new System.Windows.Forms.Button();
            this.B = new System.Windows.Forms.GroupBox();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.buttonNew = new System.Windows.Forms.Button();
            this.listBuddies = new System.Windows.Forms.ListView();
            this.columnLastName = new System.Windows.Forms.ColumnHeader();
            this.columnFirstName = new System.Windows.Forms.ColumnHeader();
            this.contextMenuList = new System.Windows.Forms.ContextMenu();
            this.menuNew = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuEdit = new System.Windows.Forms.MenuItem();
            this.menuDelete = new System.Windows.Forms.MenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBoxMembershipNumber = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxQualification = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxOrganisation = new System.Windows.Forms.TextBox();
            this.textLastName = new System.Windows.Forms.TextBox();
            this.labPassword = new System.Windows.Forms.Label();
            this.labUserName = new System.Windows.Forms.Label();
            this.textFirstName = new System.Windows.Forms.TextBox();
            this.B.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(216, 328);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.TabIndex = 13;
            this.buttonClose.Text = "&Close";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // B
            // 
            this.B.Controls.Add(this.buttonDelete);
            this.B.Controls.Add(this.buttonUpdate);
            this.B.Controls.Add(this.buttonNew);
            this.B.Controls.Add(this.listBuddies);
            this.B.Location = new System.Drawing.Point(8, 8);
            this.B.Name = "B";
            this.B.Size = new System.Drawing.Size(280, 168);
            this.B.TabIndex = 12;
            this.B.TabStop = false;
            this.B.Text = "Buddies";
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(200, 136);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.TabIndex = 4;
            this.buttonDelete.Text = "&Delete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Location = new System.Drawing.Point(120, 136);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.TabIndex = 3;
            this.buttonUpdate.Text = "&Edit";
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new System.Drawing.Point(40, 136);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.TabIndex = 2;
            this.buttonNew.Text = "&New";
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // listBuddies
            // 
            this.listBuddies.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnLastName,
            this.columnFirstName});
            this.listBuddies.ContextMenu = this.contextMenuList;
            this.listBuddies.FullRowSelect = true;
            this.listBuddies.Location = new System.Drawing.Point(8, 16);
            this.listBuddies.MultiSelect = false;
            this.listBuddies.Name = "listBuddies";
            this.listBuddies.Size = new System.Drawing.Size(264, 112);
            this.listBuddies.TabIndex = 1;
            this.listBuddies.View = System.Windows.Forms.View.Details;
            this.listBuddies.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listBuddies_KeyPress);
            this.listBuddies.DoubleClick += new System.EventHandler(this.listBuddies_DoubleClick);
            this.listBuddies.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listBuddies_ColumnClick);
            this.listBuddies.SelectedIndexChanged += new System.EventHandler(this.listBuddies_SelectedIndexChanged);
            // 
            // columnLastName
            // 
            this.columnLastName.Text = "LastName";
            this.columnLastName.Width = 130;
            // 
            // columnFirstName
            // 
            this.columnFirstName.Text = "First Name";
            this.columnFirstName.Width = 109;
            // 
            // contextMenuList
            // 
            this.contextMenuList.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuNew,
            this.menuItem5,
            this.menuEdit,
            this.menuDelete});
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
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBoxMembershipNumber);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.textBoxQualification);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.textBoxOrganisation);
            this.groupBox1.Controls.Add(this.textLastName);
            this.groupBox1.Controls.Add(this.labPassword);
            this.groupBox1.Controls.Add(this.labUserName);
            this.groupBox1.Controls.Add(this.textFirstName);
            this.groupBox1.Enabled = false;
            this.groupBox1.Location = new System.Drawing.Point(8, 176);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(280, 144);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Buddy Details";
            // 
            // textBoxMembershipNumber
            // 
            this.textBoxMembershipNumber.Enabled = false;
            this.textBoxMembershipNumber.Location = new System.Drawing.Point(96, 112);
            this.textBoxMembershipNumber.Name = "textBoxMembershipNumber";
            this.textBoxMembershipNumber.Size = new System.Drawing.Size(176, 20);
            this.textBoxMembershipNumber.TabIndex = 7;
            this.textBoxMembershipNumber.Text = "";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 112);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 16);
            this.label3.TabIndex = 8;
            this.label3.Text = "Membership No";
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // textBoxQualification
            // 
            this.textBoxQualification.Enabled = false;
            this.textBoxQualification.Location = new System.Drawing.Point(96, 88);
            this.textBoxQualification.Name = "textBoxQualification";
            this.textBoxQualification.Size = new System.Drawing.Size(176, 20);
            this.textBoxQualification.TabIndex = 5;
            this.textBoxQualification.Text = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 88);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "Qualification";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "Organisation";
            // 
            // textBoxOrganisation
            // 
            this.textBoxOrganisation.Enabled = false;
            this.textBoxOrganisation.Location = new System.Drawing.Point(96, 64);
            this.textBoxOrganisation.Name = "textBoxOrganisation";
            this.textBoxOrganisation.Size = new System.Drawing.Size(176, 20);
            this.textBoxOrganisation.TabIndex = 3;
            this.textBoxOrganisation.Text = "";
            // 
            // textLastName
            // 
            this.textLastName.Enabled = false;
            this.textLastName.Location = new System.Drawing.Point(96, 40);
            this.textLastName.Name = "textLastName";
            this.textLastName.Size = new System.Drawing.Size(176, 20);
            this.textLastName.TabIndex = 1;
            this.textLastName.Text = "";
            // 
            // labPassword
            // 
            this.labPassword.AutoSize = true;
            this.labPassword.Location = new System.Drawing.Point(8, 40);
            this.labPassword.Name = "labPassword";
            this.labPassword.Size = new System.Drawing.Size(59, 16);
            this.labPassword.TabIndex = 2;
            this.labPassword.Text = "Last Name";
            // 
            // labUserName
            // 
            this.labUserName.AutoSize = true;
            this.labUserName.Location = new System.Drawing.Point(8, 16);
            this.labUserName.Name = "labUserName";
            this.labUserName.Size = new System.Drawing.Size(59, 16);
            this.labUserName.TabIndex = 1;
            this.labUserName.Text = "First Name";
            // 
            // textFirstName
            // 
            this.textFirstName.Enabled = false;
            this.textFirstName.Location = new System.Drawing.Point(96, 16);
            this.textFirstName.Name = "textFirstName";
            this.textFirstName.Size = new System.Drawing.Size(176, 20);
            this.textFirstName.TabIndex = 0;
            this.textFirstName.Text = "";
            // 
            // formBuddies
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(296, 360);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.B);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formBuddies";
            this.Text = "Buddies";
            this.Load += new System.EventHandler(this.formBuddies_Load);
            this.B.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region Fields

        #region Variables
	  	/// <summary>
	  	/// The detail text boxes and their group start disabled, so buddy fields are only shown
	  	/// here and are changed through formBuddy.
	  	/// </summary>
	  	private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.GroupBox B;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonUpdate;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.ListView listBuddies;
		private System.Windows.Forms.ColumnHeader columnLastName;
		private System.Windows.Forms.ColumnHeader columnFirstName;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label labPassword;
		private System.Windows.Forms.Label labUserName;
		private System.Windows.Forms.TextBox textLastName;
		private System.Windows.Forms.TextBox textFirstName;
		private System.Windows.Forms.ContextMenu contextMenuList;
		private System.Windows.Forms.MenuItem menuNew;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuEdit;
		private System.Windows.Forms.MenuItem menuDelete;
		private ListViewColumnSorter lvwColumnSorter;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxQualification;
		private System.Windows.Forms.TextBox textBoxOrganisation;
		private System.Windows.Forms.TextBox textBoxMembershipNumber;

        /// <summary>
        /// This stays null unless the designer adds components that need disposing.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #endregion

        #region Functions

        #region User

		//
		// Load the buddies
		//
		public void LoadBuddies()
		{
			// Load buddies
			listBuddies.Items.Clear() ;

	  		// Rows follow the order of getBuddy(0) up to Count - 1, and the list is cleared first
	  		// so reloading never duplicates rows.
	  		for ( int i = 0 ; i < formMain.buddies.Count ; i++ ) 
			{
				// Create the item
				Buddy buddy = formMain.buddies.getBuddy(i) ;
				
				// The last name fills the first column and the first name becomes its subitem,
				// matching the column headers.
				// The row goes in whole: with a sort column set, adding it sorts the list at once.
				ListViewItem item = new ListViewItem(buddy.lastName) ;
				item.Tag = buddy ;
				item.SubItems.Add(buddy.firstName) ;
				listBuddies.Items.Add(item) ;
			}
		}

		//
		// Called during loading of the form used to initialize the form.
		//
		private void formBuddies_Load(object sender, System.EventArgs e)
		{
			// Focus is given before the list is filled, which lets Enter work straight away once
			// the form is shown.
			listBuddies.Focus() ;

			// Load buddy details
			LoadBuddies() ;
		}

		//
		// Called when new button is pressed
		//
		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			// The buddy is tied to the current diver and starts with id -1, which ProvideNewID
			// then replaces with the next free id.
			Buddy newBuddy = new Buddy(  -1,formMain.DiverList.getCurrentDiver() ) ;
			newBuddy.ProvideNewID(Buddies.getNextId()) ;
			newBuddy.firstName=null ;
			newBuddy.lastName=null ;
			newBuddy.Organisation = null ;
			newBuddy.Qualification = null ;
			newBuddy.MembershipNumber = null ;
			// This form is handed to formBuddy, and the new window joins the same MDI parent so it
			// sits beside the list.
			formBuddy f = new formBuddy(this,newBuddy) ;
			f.MdiParent = this.MdiParent ;
			f.Show() ;
		}

  		//
		// Called when edit button is pressed
		//
		private void buttonUpdate_Click(object sender, System.EventArgs e)
		{
			// Display buddy edit dialog
			if ( listBuddies.SelectedIndices.Count > 0 ) 
			{
				// Get selection
				int index = listBuddies.SelectedIndices[0] ;
				Buddy buddy = (Buddy) listBuddies.SelectedItems[0].Tag ;

				// Check for open window for bud
				formBuddy fb = null ;
				// An already open editor is found only by its exact title, for example "Buddy -
				// Ann Lee" for first name Ann and last name Lee. If the title differs, no match is
				// found and a second window opens.
				foreach ( Form fa in this.MdiParent.MdiChildren )
				{
					if ( fa is formBuddy )
					{	
						if ( fa.Text == "Buddy - " + buddy.firstName + " " + buddy.lastName )
						{
							fb = (formBuddy)fa ;
							break ;
						}
					}
				}
				if( fb != null )
				{
					fb.Show();
					fb.Focus() ;
				}
				else
				{
					fb = new Selmerix.DiveAssistant.formBuddy(this,buddy) ;
					fb.MdiParent = this.MdiParent ;
					fb.Show() ;
				}
			}
		}

      	//
		// Called when delete button is pressed
		//
		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			// Check delete is wanted
			DialogResult r = MessageBox.Show("Do you want to delete the buddy?","Confirm Delete",MessageBoxButtons.YesNo,MessageBoxIcon.None) ;

			// The confirmation is asked before the selection is checked, so with no row selected a
			// Yes answer does nothing.
			if ( r == System.Windows.Forms.DialogResult.Yes )
			{
				// Get selection
				if ( listBuddies.SelectedIndices.Count > 0 ) 
				{
					// Get selection
					int index = listBuddies.SelectedIndices[0] ;
					Buddy buddy = (Buddy) listBuddies.SelectedItems[0].Tag ;

					// The buddy is deleted before either reload, so both the list and the log
					// entry windows read the collection without it.
					formMain.buddies.DeleteBuddy(buddy.ID) ;
					LoadBuddies() ;
					LoadLogBuddies() ;
				}
			}
		}

		//
		// Reload the log entry buddies
		//
		public void LoadLogBuddies()
		{
			frmDiveLogEntry d = null ;
			// This expects the form to be an MDI child, because it walks its parent's child
			// windows. Every open frmDiveLogEntry is refreshed, not only the first one.
			foreach ( Form fa in this.MdiParent.MdiChildren )
			{
				if ( fa is frmDiveLogEntry )
				{	
					d = (frmDiveLogEntry) fa;
					d.LoadBuddyList();
				}
			}
		}


		//
		// Called when close button is pressed
		//
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			// Done
			Close() ;
		}

        #endregion

        #region Command

		//
		// Called when the selection has changed
		//
		private void listBuddies_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Display contents
			if ( listBuddies.SelectedIndices.Count > 0 ) 
			{
				// Get selection
				int index = listBuddies.SelectedIndices[0] ;
				// MultiSelect is off, so the first selected item is the only one.
				Buddy buddy = (Buddy) listBuddies.SelectedItems[0].Tag ;

				textFirstName.Text = buddy.firstName ;
				textLastName.Text = buddy.lastName ;
				textBoxOrganisation.Text = buddy.Organisation ;
				textBoxQualification.Text = buddy.Qualification ;
				textBoxMembershipNumber.Text = buddy.MembershipNumber ;
			}
			else
			{
				// When a selection changes, the list first drops the old row and this clear branch
				// runs before the new row is shown. The boxes are also left empty when nothing is
				// selected.
				textFirstName.Text = "" ;
				textLastName.Text = "" ;
				textBoxOrganisation.Text = "" ;
				textBoxQualification.Text = "" ;
				textBoxMembershipNumber.Text = "" ;
			}
		}

		//
		// Called when an item is double clicked
		//
		private void listBuddies_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-click, Enter and the Edit menu all share the edit path, so they need a
			// selected row just as the Edit button does.
			buttonUpdate_Click(sender,e) ;
		}

		//
		// Called when the new menu item is clicked
		//
		private void menuNew_Click(object sender, System.EventArgs e)
		{
			buttonNew_Click(sender,e) ;
		}

		//
		// Called when the edit menu item is clicked
		//
		private void menuEdit_Click(object sender, System.EventArgs e)
		{
			buttonUpdate_Click(sender,e) ;
		}

		//
		// Called when the delete menu item is clicked
		//
		private void menuDelete_Click(object sender, System.EventArgs e)
		{
			buttonDelete_Click(sender,e) ;
		}

		//
		// Called when a key is presses in the list
		//
		private void listBuddies_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Only the carriage return that Enter produces opens the buddy; other keys keep the
			// list's normal behaviour.
			if ( e.KeyChar == '\r' )
			{
				// Allow return key to open buddy
				buttonUpdate_Click(sender,e) ;
			}

		}	

		//
		// Called when a column header is clicked. Used to sort items.
		//
		private void listBuddies_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Determine if clicked column is already the column that is being sorted.
			if ( e.Column == lvwColumnSorter.SortColumn )
			{
				// Reverse the current sort direction for this column.
				if ( lvwColumnSorter.Order == System.Windows.Forms.SortOrder.Ascending )
				{
					// Clicking the sorted column again flips the order, so Ascending becomes
					// Descending and the reverse.
					lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Descending;
				}
				else
				{
					lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
				}
			}
			else
			{
				// Set the column number that is to be sorted; default to ascending.
				lvwColumnSorter.SortColumn = e.Column;
				// A newly clicked column always starts ascending, whatever order the previous
				// column had.
				lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
			}

			// Perform the sort with these new sort options.
			listBuddies.Sort();
		}

        #endregion

		private void label3_Click(object sender, System.EventArgs e)
		{
		
		}


        #endregion

		
    }
}
