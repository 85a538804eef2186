/*
 * Edits one Buddy passed in by formBuddies: first and last name, organisation, qualification and
 * membership number. A new buddy arrives with its id already given and is added to formMain.buddies
 * the first time it is saved. On OK the fields are written back and the buddy saved, then the
 * buddies list that opened this window and the buddy lists of every open dive log entry are
 * reloaded. The title "Buddy - first last" is what formBuddies compares to find an open editor.
 * Closing the window any way other than OK or Cancel asks whether to save.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	public class formBuddy : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelFirstName;
		private System.Windows.Forms.Label labelLastName;
		private System.Windows.Forms.Label labelOrganisation;
		private System.Windows.Forms.Label labelQualification;
		private System.Windows.Forms.Label labelMembershipNumber;
		private System.Windows.Forms.TextBox textBoxFirstName;
		private System.Windows.Forms.TextBox textBoxLastName;
		private System.Windows.Forms.TextBox textBoxOrganisation;
		private System.Windows.Forms.TextBox textBoxQualification;
		private System.Windows.Forms.TextBox textBoxMembershipNumber;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The list window that opened this editor; it may be closed before this one.
		/// </summary>
		private formBuddies mParent;
		/// <summary>
		/// The buddy being edited; SaveBuddy writes the field values into it and calls its Save.
		/// </summary>
		private Buddy mBuddy;
		/// <summary>
		/// Set by OK and Cancel before closing so that formBuddy_Closing skips its save prompt.
		/// </summary>
		private bool buttonExit = false;

		public formBuddy(formBuddies parent, Buddy buddy)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.mParent = parent;
			this.mBuddy = buddy;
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
			this.labelFirstName = new System.Windows.Forms.Label();
			this.labelLastName = new System.Windows.Forms.Label();
			this.labelOrganisation = new System.Windows.Forms.Label();
			this.labelQualification = new System.Windows.Forms.Label();
			this.labelMembershipNumber = new System.Windows.Forms.Label();
			this.textBoxFirstName = new System.Windows.Forms.TextBox();
			this.textBoxLastName = new System.Windows.Forms.TextBox();
			this.textBoxOrganisation = new System.Windows.Forms.TextBox();
			this.textBoxQualification = new System.Windows.Forms.TextBox();
			this.textBoxMembershipNumber = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelFirstName
			// 
			this.labelFirstName.AutoSize = true;
			this.labelFirstName.Location = new System.Drawing.Point(8, 11);
			this.labelFirstName.Name = "labelFirstName";
			this.labelFirstName.Size = new System.Drawing.Size(58, 16);
			this.labelFirstName.TabIndex = 7;
			this.labelFirstName.Text = "First Name";
			// 
			// labelLastName
			// 
			this.labelLastName.AutoSize = true;
			this.labelLastName.Location = new System.Drawing.Point(8, 39);
			this.labelLastName.Name = "labelLastName";
			this.labelLastName.Size = new System.Drawing.Size(58, 16);
			this.labelLastName.TabIndex = 8;
			this.labelLastName.Text = "Last Name";
			// 
			// labelOrganisation
			// 
			this.labelOrganisation.AutoSize = true;
			this.labelOrganisation.Location = new System.Drawing.Point(8, 67);
			this.labelOrganisation.Name = "labelOrganisation";
			this.labelOrganisation.Size = new System.Drawing.Size(67, 16);
			this.labelOrganisation.TabIndex = 9;
			this.labelOrganisation.Text = "Organisation";
			// 
			// labelQualification
			// 
			this.labelQualification.AutoSize = true;
			this.labelQualification.Location = new System.Drawing.Point(8, 95);
			this.labelQualification.Name = "labelQualification";
			this.labelQualification.Size = new System.Drawing.Size(66, 16);
			this.labelQualification.TabIndex = 10;
			this.labelQualification.Text = "Qualification";
			// 
			// labelMembershipNumber
			// 
			this.labelMembershipNumber.AutoSize = true;
			this.labelMembershipNumber.Location = new System.Drawing.Point(8, 123);
			this.labelMembershipNumber.Name = "labelMembershipNumber";
			this.labelMembershipNumber.Size = new System.Drawing.Size(80, 16);
			this.labelMembershipNumber.TabIndex = 11;
			this.labelMembershipNumber.Text = "Membership No";
			// 
			// textBoxFirstName
			// 
			this.textBoxFirstName.Location = new System.Drawing.Point(96, 8);
			this.textBoxFirstName.Name = "textBoxFirstName";
			this.textBoxFirstName.Size = new System.Drawing.Size(192, 20);
			this.textBoxFirstName.TabIndex = 0;
			this.textBoxFirstName.Text = "";
			// 
			// textBoxLastName
			// 
			this.textBoxLastName.Location = new System.Drawing.Point(96, 36);
			this.textBoxLastName.Name = "textBoxLastName";
			this.textBoxLastName.Size = new System.Drawing.Size(192, 20);
			this.textBoxLastName.TabIndex = 1;
			this.textBoxLastName.Text = "";
			// 
			// textBoxOrganisation
			// 
			this.textBoxOrganisation.Location = new System.Drawing.Point(96, 64);
			this.textBoxOrganisation.Name = "textBoxOrganisation";
			this.textBoxOrganisation.Size = new System.Drawing.Size(192, 20);
			this.textBoxOrganisation.TabIndex = 2;
			this.textBoxOrganisation.Text = "";
			// 
			// textBoxQualification
			// 
			this.textBoxQualification.Location = new System.Drawing.Point(96, 92);
			this.textBoxQualification.Name = "textBoxQualification";
			this.textBoxQualification.Size = new System.Drawing.Size(192, 20);
			this.textBoxQualification.TabIndex = 3;
			this.textBoxQualification.Text = "";
			// 
			// textBoxMembershipNumber
			// 
			this.textBoxMembershipNumber.Location = new System.Drawing.Point(96, 120);
			this.textBoxMembershipNumber.Name = "textBoxMembershipNumber";
			this.textBoxMembershipNumber.Size = new System.Drawing.Size(192, 20);
			this.textBoxMembershipNumber.TabIndex = 4;
			this.textBoxMembershipNumber.Text = "";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(132, 152);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 5;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(212, 152);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// formBuddy
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 184);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxMembershipNumber);
			this.Controls.Add(this.textBoxQualification);
			this.Controls.Add(this.textBoxOrganisation);
			this.Controls.Add(this.textBoxLastName);
			this.Controls.Add(this.textBoxFirstName);
			this.Controls.Add(this.labelMembershipNumber);
			this.Controls.Add(this.labelQualification);
			this.Controls.Add(this.labelOrganisation);
			this.Controls.Add(this.labelLastName);
			this.Controls.Add(this.labelFirstName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formBuddy";
			this.ShowInTaskbar = false;
			this.Text = "Buddy";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.formBuddy_Closing);
			this.Load += new System.EventHandler(this.formBuddy_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void formBuddy_Load(object sender, System.EventArgs e)
		{
			// A new buddy has no names yet and gets the plain title.
			if (mBuddy.firstName == null && mBuddy.lastName == null)
				this.Text = "Buddy";
			else
				this.Text = "Buddy - " + mBuddy.firstName + " " + mBuddy.lastName;
			textBoxFirstName.Text = mBuddy.firstName ?? "";
			textBoxLastName.Text = mBuddy.lastName ?? "";
			textBoxOrganisation.Text = mBuddy.Organisation ?? "";
			textBoxQualification.Text = mBuddy.Qualification ?? "";
			textBoxMembershipNumber.Text = mBuddy.MembershipNumber ?? "";
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			buttonExit = true;
			this.Close();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (SaveBuddy())
			{
				buttonExit = true;
				this.Close();
			}
		}

		/// <summary>
		/// Writes the fields into the buddy and saves it, adds a buddy saved for the first time to
		/// formMain.buddies, then reloads the buddies list and the open dive log entries. Returns
		/// false, with a message, when both names are empty.
		/// </summary>
		private bool SaveBuddy()
		{
			if (textBoxFirstName.Text.Trim() == "" && textBoxLastName.Text.Trim() == "")
			{
				MessageBox.Show("Please enter the buddy's name.", "Buddy");
				return false;
			}
			try
			{
				// The text boxes never give null, which Buddy.SaveToXML could not write.
				mBuddy.firstName = textBoxFirstName.Text;
				mBuddy.lastName = textBoxLastName.Text;
				mBuddy.Organisation = textBoxOrganisation.Text;
				mBuddy.Qualification = textBoxQualification.Text;
				mBuddy.MembershipNumber = textBoxMembershipNumber.Text;
				mBuddy.LastUpdated = DateTime.Now;
				// A buddy not yet in the collection is new; Save inserts it and it joins the list.
				bool isNew = formMain.buddies.getIDBuddy(mBuddy.ID) == null;
				mBuddy.Save();
				if (isNew)
					formMain.buddies.Add(mBuddy);
				this.Text = "Buddy - " + mBuddy.firstName + " " + mBuddy.lastName;

				if (mParent != null && !mParent.IsDisposed)
					mParent.LoadBuddies();
				// The dive log entries are reloaded here rather than through the list window, so
				// they are refreshed even when that window has been closed.
				if (this.MdiParent != null)
				{
					foreach (Form form in this.MdiParent.MdiChildren)
					{
						if (form is frmDiveLogEntry)
							((frmDiveLogEntry)form).LoadBuddyList();
					}
				}
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message, "formBuddy", "SaveBuddy");
			}
			return true;
		}

		private void formBuddy_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only closes not started by OK or Cancel prompt; No discards the edits.
			if (!buttonExit)
			{
				DialogResult result = MessageBox.Show("Do you want to save the Buddy?", "Save Buddy", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
				if (result == DialogResult.Yes && !SaveBuddy())
					e.Cancel = true;
			}
		}
	}
}
