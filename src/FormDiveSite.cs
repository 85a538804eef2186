/*
 * Edits one DiveSite passed in by the caller. The form lists all saved locations in a drop-down
 * and fills the name and description from the site. On OK it writes the fields back, saves the
 * site and refreshes any open FormDiveSites lists, and a site whose name was empty before saving
 * is added to its chosen location. Closing the window any way other than OK or Cancel asks whether
 * to save, and the locations button opens or brings forward a single formLocations window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for FormDiveSite.
	/// </summary>
	public class FormDiveSite : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Button buttonLocations;
    private System.Windows.Forms.ComboBox comboBoxLocation;
    private System.Windows.Forms.TextBox textboxName;
    private System.Windows.Forms.TextBox textBoxDescription;
    /// <summary>
    /// The site being edited; SaveDiveSite writes the field values into it and then calls its Save.
    /// </summary>
    private Selmerix.DiveAssistant.DiveSite mDiveSite;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set by OK and Cancel before closing so that FormDiveSite_Closing skips its save prompt.
		/// </summary>
		private bool buttonExit = false;

    public FormDiveSite(DiveSite diveSite)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
      this.mDiveSite = diveSite;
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
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormDiveSite));
      this.comboBoxLocation = new System.Windows.Forms.ComboBox();
      this.textboxName = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.label3 = new System.Windows.Forms.Label();
      this.textBoxDescription = new System.Windows.Forms.TextBox();
      this.buttonLocations = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // comboBoxLocation
      // 
      this.comboBoxLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxLocation.Location = new System.Drawing.Point(72, 8);
      this.comboBoxLocation.Name = "comboBoxLocation";
      this.comboBoxLocation.Size = new System.Drawing.Size(192, 21);
      this.comboBoxLocation.TabIndex = 0;
      // 
      // textboxName
      // 
      this.textboxName.Location = new System.Drawing.Point(72, 40);
      this.textboxName.Name = "textboxName";
      this.textboxName.Size = new System.Drawing.Size(216, 20);
      this.textboxName.TabIndex = 1;
      this.textboxName.Text = "";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(8, 40);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(49, 16);
      this.label1.TabIndex = 2;
      this.label1.Text = "Dive Site";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(8, 8);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(47, 16);
      this.label2.TabIndex = 3;
      this.label2.Text = "Location";
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(216, 184);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.TabIndex = 4;
      this.buttonCancel.Text = "&Cancel";
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point(136, 184);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.TabIndex = 3;
      this.buttonOK.Text = "&OK";
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(8, 64);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(61, 16);
      this.label3.TabIndex = 6;
      this.label3.Text = "Description";
      // 
      // textBoxDescription
      // 
      this.textBoxDescription.Location = new System.Drawing.Point(72, 64);
      this.textBoxDescription.Multiline = true;
      this.textBoxDescription.Name = "textBoxDescription";
      this.textBoxDescription.Size = new System.Drawing.Size(216, 112);
      this.textBoxDescription.TabIndex = 2;
      this.textBoxDescription.Text = "";
      // 
      // buttonLocations
      // 
      this.buttonLocations.Image = ((System.Drawing.Image)(resources.GetObject("buttonLocations.Image")));
      this.buttonLocations.Location = new System.Drawing.Point(272, 8);
      this.buttonLocations.Name = "buttonLocations";
      this.buttonLocations.Size = new System.Drawing.Size(20, 20);
      this.buttonLocations.TabIndex = 5;
      this.buttonLocations.Click += new System.EventHandler(this.buttonLocations_Click);
      // 
      // FormDiveSite
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(296, 214);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.buttonLocations,
                                                                  this.textBoxDescription,
                                                                  this.label3,
                                                                  this.buttonCancel,
                                                                  this.buttonOK,
                                                                  this.label2,
                                                                  this.label1,
                                                                  this.textboxName,
                                                                  this.comboBoxLocation});
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormDiveSite";
      this.ShowInTaskbar = false;
      this.Text = "Dive Site";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.FormDiveSite_Closing);
      this.Load += new System.EventHandler(this.FormDiveSite_Load);
      this.ResumeLayout(false);

    }
		#endregion

    private void buttonLocations_Click(object sender, System.EventArgs e)
    {
      formLocations formLocations = null;
      // Reuses the first open formLocations among the MDI children rather than opening a second
      // one.
      foreach (Form form in this.MdiParent.MdiChildren)
      {
        if (form is formLocations)
        {
          formLocations = (formLocations) form;
          break;
        }
      }
      if (formLocations != null)
      {
        formLocations.Show();
        formLocations.Focus();
      }
      else
      {
        formLocations = new formLocations();
        formLocations.MdiParent = this.MdiParent;
        formLocations.Show();
        formLocations.Focus();
      }
    }

    private void FormDiveSite_Load(object sender, System.EventArgs e)
    {
      // Locations are loaded first because a drop-down list only accepts Text that matches an
      // existing item, which the selection at the end relies on.
      this.LoadLocations();
      Location loc = null;
      // A null or empty name marks a site that has not been saved yet, which gets the plain title.
      if (mDiveSite.Name == null || mDiveSite.Name == "")
        this.Text = "Dive Site";
      else
        this.Text = "Dive Site - " + mDiveSite.Name;
      this.textboxName.Text = mDiveSite.Name;
      this.textBoxDescription.Text = mDiveSite.Description;
      loc = formMain.locations.getIDLocation(mDiveSite.LocationId);
      if (loc != null && comboBoxLocation.Items.Count > 0)
              comboBoxLocation.Text = loc.location;

    }

    public void LoadLocations()
    {
      ListViewItem item;
      Location loc;
      string oldLoc = comboBoxLocation.Text;
      comboBoxLocation.Items.Clear();
      for (int i = 0; i < formMain.locations.Count; i++)
        {
          loc = formMain.locations.getLocation(i);
          comboBoxLocation.Items.Add(loc);
        }
      // Restoring the old text keeps the selected location across a refill, as long as an item
      // with that text still exists.
      comboBoxLocation.Text = oldLoc;
    }

    private void buttonCancel_Click(object sender, System.EventArgs e)
    {
      buttonExit = true;
      this.Close();
    }

    private void buttonOK_Click(object sender, System.EventArgs e)
    {
      // Saves first, then refreshes every open FormDiveSites list and dive entry site list so
      // the change shows there. A site is saved only with its location chosen.
      if (comboBoxLocation.SelectedItem == null)
      {
        MessageBox.Show("Please choose the dive site's location.", "Dive Site");
        return;
      }
      this.SaveDiveSite();
      FormDiveSites form = null;
      foreach (Form aform in this.MdiParent.MdiChildren)
      {
        if (aform is FormDiveSites)
        {
          form = (FormDiveSites)aform;
          form.LoadDiveSites();
        }
        if (aform is frmDiveLogEntry)
          ((frmDiveLogEntry)aform).LoadDiveSites();
      }
      buttonExit = true;
      this.Close();
    }

    private void SaveDiveSite()
    {
      bool firstTime = false;
      // The selected item is the Location object itself, as added by LoadLocations.
      Location loc = (Location)comboBoxLocation.SelectedItem;
      // The check runs before Name is overwritten, so only a site that had no name is added to its
      // location, and later edits do not add it again.
      if (mDiveSite.Name == null || mDiveSite.Name == "")
        firstTime = true;
      mDiveSite.Name = textboxName.Text;
      mDiveSite.Description = textBoxDescription.Text;
      mDiveSite.LocationId = loc.ID;
      mDiveSite.LastUpdated = DateTime.Now;
      mDiveSite.Save();
      if (firstTime)
        loc.AddDiveSite(mDiveSite);
                 
    }

    private void FormDiveSite_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Only closes not started by OK or Cancel prompt; No discards the edits, and Yes with no
      // location chosen cancels the close.
      if (!buttonExit)
      {
        DialogResult result = MessageBox.Show("Do you want to save the Dive Site?","Save Location", MessageBoxButtons.YesNo, MessageBoxIcon.None,  MessageBoxDefaultButton.Button1);
        if (result == DialogResult.Yes)
        {
          if (comboBoxLocation.SelectedItem == null)
          {
            MessageBox.Show("Please choose the dive site's location.", "Dive Site");
            e.Cancel = true;
          }
          else
            this.SaveDiveSite();
        }
      }
    }



  }
}
