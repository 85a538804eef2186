/*
 * Shows the dive sites of one location and lets the user add, edit or delete them. The location
 * combo box is filled from formMain.locations, and picking a location fills the list view, where
 * each row's Tag holds its DiveSite. New and Edit open a FormDiveSite as a sibling MDI child, and
 * Edit brings forward an editor that is already open. Delete removes the site through its owning
 * Location, then refreshes this list and every open frmDiveLogEntry. The handlers walk
 * MdiParent.MdiChildren, so this form must be shown as an MDI child.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	public class FormDiveSites : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox comboBoxLocation;
		private System.Windows.Forms.Label labPassword;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Button buttonLocations;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonUpdate;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.ListView listDiveSites;
		private System.Windows.Forms.ColumnHeader columnName;
		private System.Windows.Forms.ColumnHeader columnHeaderDescription;
		private System.Windows.Forms.ContextMenu contextMenuList;
		private System.Windows.Forms.MenuItem menuNew;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuEdit;
		private System.Windows.Forms.MenuItem menuDelete;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormDiveSites()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormDiveSites));
			this.comboBoxLocation = new System.Windows.Forms.ComboBox();
			this.labPassword = new System.Windows.Forms.Label();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonLocations = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonUpdate = new System.Windows.Forms.Button();
			this.buttonNew = new System.Windows.Forms.Button();
			this.listDiveSites = new System.Windows.Forms.ListView();
			this.columnName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
			this.contextMenuList = new System.Windows.Forms.ContextMenu();
			this.menuNew = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuEdit = new System.Windows.Forms.MenuItem();
			this.menuDelete = new System.Windows.Forms.MenuItem();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// comboBoxLocation
			// 
			this.comboBoxLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLocation.Location = new System.Drawing.Point(64, 8);
			this.comboBoxLocation.Name = "comboBoxLocation";
			this.comboBoxLocation.Size = new System.Drawing.Size(208, 21);
			this.comboBoxLocation.TabIndex = 0;
			this.comboBoxLocation.SelectedIndexChanged += new System.EventHandler(this.comboBoxLocation_SelectedIndexChanged);
			// 
			// labPassword
			// 
			this.labPassword.AutoSize = true;
			this.labPassword.Location = new System.Drawing.Point(8, 8);
			this.labPassword.Name = "labPassword";
			this.labPassword.Size = new System.Drawing.Size(47, 16);
			this.labPassword.TabIndex = 14;
			this.labPassword.Text = "Location";
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(232, 232);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.TabIndex = 5;
			this.buttonClose.Text = "&Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonLocations
			// 
			this.buttonLocations.Image = ((System.Drawing.Image)(resources.GetObject("buttonLocations.Image")));
			this.buttonLocations.Location = new System.Drawing.Point(280, 8);
			this.buttonLocations.Name = "buttonLocations";
			this.buttonLocations.Size = new System.Drawing.Size(20, 20);
			this.buttonLocations.TabIndex = 6;
			this.buttonLocations.Click += new System.EventHandler(this.buttonLocations_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.buttonDelete);
			this.groupBox1.Controls.Add(this.buttonUpdate);
			this.groupBox1.Controls.Add(this.buttonNew);
			this.groupBox1.Controls.Add(this.listDiveSites);
			this.groupBox1.Location = new System.Drawing.Point(8, 32);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(296, 192);
			this.groupBox1.TabIndex = 21;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Dive Sites";
			// 
			// buttonDelete
			// 
			this.buttonDelete.Location = new System.Drawing.Point(216, 160);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.TabIndex = 4;
			this.buttonDelete.Text = "&Delete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonUpdate
			// 
			this.buttonUpdate.Location = new System.Drawing.Point(136, 160);
			this.buttonUpdate.Name = "buttonUpdate";
			this.buttonUpdate.TabIndex = 3;
			this.buttonUpdate.Text = "&Edit";
			this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
			// 
			// buttonNew
			// 
			this.buttonNew.Location = new System.Drawing.Point(56, 160);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.TabIndex = 2;
			this.buttonNew.Text = "&New";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// listDiveSites
			// 
			this.listDiveSites.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																										 this.columnName,
																																										 this.columnHeaderDescription});
			this.listDiveSites.ContextMenu = this.contextMenuList;
			this.listDiveSites.FullRowSelect = true;
			this.listDiveSites.Location = new System.Drawing.Point(8, 16);
			this.listDiveSites.MultiSelect = false;
			this.listDiveSites.Name = "listDiveSites";
			this.listDiveSites.Size = new System.Drawing.Size(280, 136);
			this.listDiveSites.TabIndex = 1;
			this.listDiveSites.View = System.Windows.Forms.View.Details;
			this.listDiveSites.DoubleClick += new System.EventHandler(this.listDiveSites_DoubleClick);
			// 
			// columnName
			// 
			this.columnName.Text = "Site";
			this.columnName.Width = 109;
			// 
			// columnHeaderDescription
			// 
			this.columnHeaderDescription.Text = "Description";
			this.columnHeaderDescription.Width = 161;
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
			// FormDiveSites
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(312, 260);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.buttonLocations);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.labPassword);
			this.Controls.Add(this.comboBoxLocation);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDiveSites";
			this.ShowInTaskbar = false;
			this.Text = "Dive Sites";
			this.Load += new System.EventHandler(this.FormDiveSites_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void FormDiveSites_Load(object sender, System.EventArgs e)
		{
			// Setting SelectedIndex to 0 raises SelectedIndexChanged, which fills the site list.
			// With no locations, the list stays empty.
			listDiveSites.Focus();
			LoadLocations();
	    if (comboBoxLocation.Items.Count > 0)
	    	comboBoxLocation.SelectedIndex = 0;
		}
		
		public void LoadLocations()
		{
			// The shown text is saved before the items are cleared and assigned back afterwards,
			// so a reload keeps the same location displayed if one with that text still exists.
			string s = comboBoxLocation.Text;
	    comboBoxLocation.Items.Clear();
	    for (int i = 0; i < formMain.locations.Count; i++)
			{
				Location l = (Location) formMain.locations.getLocation(i);
				comboBoxLocation.Items.Add(l);
			}
			comboBoxLocation.Text = s;
		}

		public void LoadDiveSites()
		{
			System.Windows.Forms.ListViewItem listItem = null;
			Location l = (Location) comboBoxLocation.SelectedItem;
			// With no location selected the list is left untouched rather than cleared. Each item
			// keeps its DiveSite in Tag, so Edit and Delete read it back without a lookup.
			if (l != null)
			{
				listDiveSites.Items.Clear();
				for (int i = 0; i < l.DiveSitesCount; i++)
				{
					DiveSite d = (DiveSite) l.getDiveSite(i);
					listItem = listDiveSites.Items.Add(d.Name);
					listItem.SubItems.Add(d.Description);
					listItem.Tag = d;
				}
			}
		}

		private void buttonLocations_Click(object sender, System.EventArgs e)
		{
			formLocations locationform = null;
			// Reuses an existing location manager among the MDI siblings, so at most one is opened
			// from here.
			foreach (Form f in this.MdiParent.MdiChildren)
			{
				if (f is formLocations)
				{
					locationform = (formLocations) f;
					break;
				}
			}
			if (locationform != null)
			{
				locationform.Show();
				locationform.Focus();
			}
			else
			{
				locationform = new formLocations();
				locationform.MdiParent = this.MdiParent;
				locationform.Show();
				locationform.Focus();
			}
		}

		private void comboBoxLocation_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LoadDiveSites();
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			// The new site gets the next id from DiveSites and a LocationId of -1. Here it is only
			// handed to the editor and is not added to any location.
			DiveSite newDiveSite = new DiveSite(-1);
			newDiveSite.ProvideNewID(DiveSites.getNextId());
			newDiveSite.LocationId = -1;
			newDiveSite.Name = "";
			newDiveSite.Description = "";
			FormDiveSite diveSiteForm = new FormDiveSite(newDiveSite);
			diveSiteForm.MdiParent = this.MdiParent;
			diveSiteForm.Show();
		}

		private void buttonUpdate_Click(object sender, System.EventArgs e)
		{
			if (listDiveSites.SelectedIndices.Count > 0)
			{
				int i = listDiveSites.SelectedIndices[0];
				DiveSite diveSite = (DiveSite) listDiveSites.SelectedItems[0].Tag;
				FormDiveSite diveSiteForm	= null;
				// An open editor is matched by the DiveSite held in its Tag, so the match is by
				// site rather than by name.
				foreach (Form f in this.MdiParent.MdiChildren)
				{
					if (f is FormDiveSite)
						if (f.Tag == diveSite)
						{
							diveSiteForm = (FormDiveSite) f;
							break;
						}
				}
				if (diveSiteForm != null)
				{
					diveSiteForm.Show();
					diveSiteForm.Focus();
				}
				else
				{
					diveSiteForm = new FormDiveSite(diveSite);
					diveSiteForm.Tag = diveSite;
					diveSiteForm.MdiParent = this.MdiParent;
					diveSiteForm.Show();
				}
			}
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			// The prompt appears before the selection is checked, so with nothing selected,
			// answering Yes does nothing.
			DialogResult result = MessageBox.Show("Do you want to delete the dive site?", 
				"Confirm Delete", 
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.None, 
				MessageBoxDefaultButton.Button1);
			if (result == DialogResult.Yes)
			{
				if (listDiveSites.SelectedIndices.Count > 0)
				{
					int i = listDiveSites.SelectedIndices[0];
					DiveSite diveSite = (DiveSite) listDiveSites.SelectedItems[0].Tag;
					// The owning Location is looked up by the site's LocationId. After the delete,
					// both this list and the open log entry windows are reloaded so none of them
					// still offers the removed site.
					Location l = formMain.locations.getIDLocation(diveSite.LocationId);
					l.DeleteDiveSite(diveSite.ID);
					LoadDiveSites();
					ReloadDiveSites();
				}
			}
		}
		
		private void ReloadDiveSites()
		{
			frmDiveLogEntry diveLogForm = null;
			// Every open frmDiveLogEntry is refreshed, not only the first one found.
			foreach (Form f in this.MdiParent.MdiChildren)
			{
				if (f is frmDiveLogEntry)
				{
					diveLogForm = (frmDiveLogEntry) f;
					diveLogForm.LoadDiveSites();
				}
			}
		}

		private void menuNew_Click(object sender, System.EventArgs e)
		{
			// The context menu items and the double-click reuse the button handlers, so both paths
			// behave the same.
			this.buttonNew_Click(sender, e);
		}

		private void menuEdit_Click(object sender, System.EventArgs e)
		{
			this.buttonUpdate_Click(sender, e);
		}

		private void menuDelete_Click(object sender, System.EventArgs e)
		{
			this.buttonDelete_Click(sender, e);
		}

		private void listDiveSites_DoubleClick(object sender, System.EventArgs e)
		{
			this.buttonUpdate_Click(sender, e);
		}
	}
}
