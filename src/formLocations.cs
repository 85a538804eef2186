/*
 * Lists the current diver's locations from formMain.locations (location, state and country, each
 * row's Tag holding its Location) and edits them in the fields below the list: picking a row shows
 * it there, New clears the fields for a new location, Save stores the fields (a new location is
 * added to formMain.locations) and Delete removes the selected location together with its dive
 * sites. The country comes from Countries, or can be typed. After every change the open dive site
 * lists, dive site editors and dive log entries reload their locations. The form is an MDI child
 * and its callers keep a single instance.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	public class formLocations : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listViewLocations;
		private System.Windows.Forms.ColumnHeader columnLocation;
		private System.Windows.Forms.ColumnHeader columnState;
		private System.Windows.Forms.ColumnHeader columnCountry;
		private System.Windows.Forms.ContextMenu contextMenuList;
		private System.Windows.Forms.MenuItem menuNew;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuEdit;
		private System.Windows.Forms.MenuItem menuDelete;
		private System.Windows.Forms.Label labelLocation;
		private System.Windows.Forms.Label labelState;
		private System.Windows.Forms.Label labelCountry;
		private System.Windows.Forms.TextBox textBoxLocation;
		private System.Windows.Forms.TextBox textBoxState;
		private System.Windows.Forms.ComboBox comboBoxCountry;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The location shown in the fields; null while the fields hold a new location.
		/// </summary>
		private Location mLocation = null;
		/// <summary>
		/// Holds the column and direction used to sort listViewLocations.
		/// </summary>
		private ListViewColumnSorter lvwColumnSorter;

		public formLocations()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			lvwColumnSorter = new ListViewColumnSorter();
			this.listViewLocations.ListViewItemSorter = lvwColumnSorter;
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
			this.listViewLocations = new System.Windows.Forms.ListView();
			this.columnLocation = new System.Windows.Forms.ColumnHeader();
			this.columnState = new System.Windows.Forms.ColumnHeader();
			this.columnCountry = new System.Windows.Forms.ColumnHeader();
			this.contextMenuList = new System.Windows.Forms.ContextMenu();
			this.menuNew = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuEdit = new System.Windows.Forms.MenuItem();
			this.menuDelete = new System.Windows.Forms.MenuItem();
			this.labelLocation = new System.Windows.Forms.Label();
			this.labelState = new System.Windows.Forms.Label();
			this.labelCountry = new System.Windows.Forms.Label();
			this.textBoxLocation = new System.Windows.Forms.TextBox();
			this.textBoxState = new System.Windows.Forms.TextBox();
			this.comboBoxCountry = new System.Windows.Forms.ComboBox();
			this.buttonNew = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listViewLocations
			// 
			this.listViewLocations.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								this.columnLocation,
																								this.columnState,
																								this.columnCountry});
			this.listViewLocations.ContextMenu = this.contextMenuList;
			this.listViewLocations.FullRowSelect = true;
			this.listViewLocations.HideSelection = false;
			this.listViewLocations.Location = new System.Drawing.Point(8, 8);
			this.listViewLocations.MultiSelect = false;
			this.listViewLocations.Name = "listViewLocations";
			this.listViewLocations.Size = new System.Drawing.Size(344, 160);
			this.listViewLocations.TabIndex = 0;
			this.listViewLocations.View = System.Windows.Forms.View.Details;
			this.listViewLocations.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listViewLocations_KeyPress);
			this.listViewLocations.DoubleClick += new System.EventHandler(this.listViewLocations_DoubleClick);
			this.listViewLocations.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewLocations_ColumnClick);
			this.listViewLocations.SelectedIndexChanged += new System.EventHandler(this.listViewLocations_SelectedIndexChanged);
			// 
			// columnLocation
			// 
			this.columnLocation.Text = "Location";
			this.columnLocation.Width = 130;
			// 
			// columnState
			// 
			this.columnState.Text = "State";
			this.columnState.Width = 90;
			// 
			// columnCountry
			// 
			this.columnCountry.Text = "Country";
			this.columnCountry.Width = 100;
			// 
			// contextMenuList
			// 
			this.contextMenuList.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuNew,
																							this.menuItem5,
																							this.menuEdit,
																							this.menuDelete});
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
			// labelLocation
			// 
			this.labelLocation.AutoSize = true;
			this.labelLocation.Location = new System.Drawing.Point(8, 183);
			this.labelLocation.Name = "labelLocation";
			this.labelLocation.Size = new System.Drawing.Size(47, 16);
			this.labelLocation.TabIndex = 9;
			this.labelLocation.Text = "Location";
			// 
			// labelState
			// 
			this.labelState.AutoSize = true;
			this.labelState.Location = new System.Drawing.Point(8, 211);
			this.labelState.Name = "labelState";
			this.labelState.Size = new System.Drawing.Size(30, 16);
			this.labelState.TabIndex = 10;
			this.labelState.Text = "State";
			// 
			// labelCountry
			// 
			this.labelCountry.AutoSize = true;
			this.labelCountry.Location = new System.Drawing.Point(8, 239);
			this.labelCountry.Name = "labelCountry";
			this.labelCountry.Size = new System.Drawing.Size(44, 16);
			this.labelCountry.TabIndex = 11;
			this.labelCountry.Text = "Country";
			// 
			// textBoxLocation
			// 
			this.textBoxLocation.Location = new System.Drawing.Point(72, 180);
			this.textBoxLocation.Name = "textBoxLocation";
			this.textBoxLocation.Size = new System.Drawing.Size(280, 20);
			this.textBoxLocation.TabIndex = 1;
			this.textBoxLocation.Text = "";
			// 
			// textBoxState
			// 
			this.textBoxState.Location = new System.Drawing.Point(72, 208);
			this.textBoxState.Name = "textBoxState";
			this.textBoxState.Size = new System.Drawing.Size(280, 20);
			this.textBoxState.TabIndex = 2;
			this.textBoxState.Text = "";
			// 
			// comboBoxCountry
			// 
			this.comboBoxCountry.Location = new System.Drawing.Point(72, 236);
			this.comboBoxCountry.Name = "comboBoxCountry";
			this.comboBoxCountry.Size = new System.Drawing.Size(280, 21);
			this.comboBoxCountry.TabIndex = 3;
			// 
			// buttonNew
			// 
			this.buttonNew.Location = new System.Drawing.Point(8, 272);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.TabIndex = 4;
			this.buttonNew.Text = "&New";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// buttonSave
			// 
			this.buttonSave.Location = new System.Drawing.Point(88, 272);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.TabIndex = 5;
			this.buttonSave.Text = "&Save";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.Location = new System.Drawing.Point(168, 272);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.TabIndex = 6;
			this.buttonDelete.Text = "&Delete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(277, 272);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.TabIndex = 7;
			this.buttonClose.Text = "&Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// formLocations
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 304);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.buttonNew);
			this.Controls.Add(this.comboBoxCountry);
			this.Controls.Add(this.textBoxState);
			this.Controls.Add(this.textBoxLocation);
			this.Controls.Add(this.labelCountry);
			this.Controls.Add(this.labelState);
			this.Controls.Add(this.labelLocation);
			this.Controls.Add(this.listViewLocations);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formLocations";
			this.ShowInTaskbar = false;
			this.Text = "Locations";
			this.Load += new System.EventHandler(this.formLocations_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void formLocations_Load(object sender, System.EventArgs e)
		{
			for (int i = 0; i < Countries.Count; i++)
				comboBoxCountry.Items.Add(Countries.GetCountry(i));
			LoadLocations();
			listViewLocations.Focus();
		}

		/// <summary>
		/// Clears and refills the list from formMain.locations, keeping each Location in its row's
		/// Tag.
		/// </summary>
		private void LoadLocations()
		{
			listViewLocations.Items.Clear();
			for (int i = 0; i < formMain.locations.Count; i++)
			{
				Location l = formMain.locations.getLocation(i);
				ListViewItem item = new ListViewItem(l.location);
				item.SubItems.Add(l.State);
				item.SubItems.Add(l.Country);
				item.Tag = l;
				listViewLocations.Items.Add(item);
			}
		}

		/// <summary>
		/// Reloads the locations of the open dive site lists, dive site editors and dive log
		/// entries; after a delete their dive site lists are reloaded too.
		/// </summary>
		private void RefreshWindows(bool deleted)
		{
			foreach (Form form in this.MdiParent.MdiChildren)
			{
				if (form is FormDiveSites)
				{
					((FormDiveSites)form).LoadLocations();
					if (deleted)
						((FormDiveSites)form).LoadDiveSites();
				}
				else if (form is FormDiveSite)
					((FormDiveSite)form).LoadLocations();
				else if (form is frmDiveLogEntry)
				{
					((frmDiveLogEntry)form).LoadLocations();
					if (deleted)
						((frmDiveLogEntry)form).LoadDiveSites();
				}
			}
		}

		private void ShowLocation(Location l)
		{
			mLocation = l;
			if (l == null)
			{
				textBoxLocation.Text = "";
				textBoxState.Text = "";
				comboBoxCountry.Text = "";
			}
			else
			{
				textBoxLocation.Text = l.location;
				textBoxState.Text = l.State;
				comboBoxCountry.Text = l.Country;
			}
		}

		private void listViewLocations_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (listViewLocations.SelectedItems.Count > 0)
				ShowLocation((Location)listViewLocations.SelectedItems[0].Tag);
		}

		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			listViewLocations.SelectedItems.Clear();
			ShowLocation(null);
			textBoxLocation.Focus();
		}

		/// <summary>
		/// Stores the fields into the shown location, or into a new location of the current diver
		/// when the fields hold a new one. The name must be given and must not belong to another
		/// location.
		/// </summary>
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			string name = textBoxLocation.Text.Trim();
			if (name == "")
			{
				MessageBox.Show("Please enter the location name.", "Locations");
				return;
			}
			if ((mLocation == null || mLocation.location != name) && formMain.locations.LocationExists(name))
			{
				MessageBox.Show("The location " + name + " already exists.", "Locations");
				return;
			}
			try
			{
				bool isNew = mLocation == null;
				if (isNew)
				{
					mLocation = new Location(-1, formMain.DiverList.getCurrentDiver());
					mLocation.ProvideNewID(Locations.getNextId());
				}
				// State and Country are never null here, which Location.SaveToXML could not write.
				mLocation.location = name;
				mLocation.State = textBoxState.Text;
				mLocation.Country = comboBoxCountry.Text;
				mLocation.LastUpdated = DateTime.Now;
				mLocation.Save();
				if (isNew)
					formMain.locations.Add(mLocation);
				LoadLocations();
				RefreshWindows(false);
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message, "formLocations", "buttonSave_Click");
			}
		}

		/// <summary>
		/// Deletes the selected location after confirmation. Its dive sites are deleted one by one
		/// first, so each also leaves the handheld its delete mark.
		/// </summary>
		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			if (listViewLocations.SelectedItems.Count == 0)
				return;
			DialogResult result = MessageBox.Show("Do you want to delete the location and its dive sites?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			if (result == DialogResult.Yes)
			{
				try
				{
					Location l = (Location)listViewLocations.SelectedItems[0].Tag;
					for (int i = l.DiveSitesCount - 1; i >= 0; i--)
						l.DeleteDiveSite(l.getDiveSite(i).ID);
					formMain.locations.DeleteLocation(l.ID);
					ShowLocation(null);
					LoadLocations();
					RefreshWindows(true);
				}
				catch (Exception ex)
				{
					Log.LogEntry(ex.Message, "formLocations", "buttonDelete_Click");
				}
			}
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void contextMenuList_Popup(object sender, System.EventArgs e)
		{
			// Edit and Delete need a selected row.
			menuEdit.Enabled = listViewLocations.SelectedItems.Count > 0;
			menuDelete.Enabled = listViewLocations.SelectedItems.Count > 0;
		}

		private void menuNew_Click(object sender, System.EventArgs e)
		{
			buttonNew_Click(sender, e);
		}

		/// <summary>
		/// The selected row is already shown in the fields, so Edit moves to the name field.
		/// </summary>
		private void menuEdit_Click(object sender, System.EventArgs e)
		{
			if (listViewLocations.SelectedItems.Count > 0)
				textBoxLocation.Focus();
		}

		private void menuDelete_Click(object sender, System.EventArgs e)
		{
			buttonDelete_Click(sender, e);
		}

		private void listViewLocations_DoubleClick(object sender, System.EventArgs e)
		{
			menuEdit_Click(sender, e);
		}

		private void listViewLocations_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Character 13 is the carriage return sent by the Enter key.
			if (e.KeyChar == (char)13)
				menuEdit_Click(sender, e);
		}

		private void listViewLocations_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// A click on the sorted column reverses the order; another column sorts ascending.
			if (e.Column == lvwColumnSorter.SortColumn && lvwColumnSorter.Order == SortOrder.Ascending)
				lvwColumnSorter.Order = SortOrder.Descending;
			else
				lvwColumnSorter.Order = SortOrder.Ascending;
			lvwColumnSorter.SortColumn = e.Column;
			this.listViewLocations.Sort();
		}
	}
}
