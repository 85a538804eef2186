/*
 * Lets the user choose the diver to log in as at start-up. The drop-down holds the Diver objects of
 * formMain.DiverList, with the current diver preselected. The password box is enabled only for a
 * diver who uses a password, and OK then checks it with Divers.Login; a wrong password is reported
 * and the dialog stays open. A successful OK makes the chosen diver the current one through
 * setCurrentDiver and closes with DialogResult.OK; Cancel or closing the window returns Cancel,
 * on which formMain asks the program to exit.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for formLogin.
	/// </summary>
	public class formLogin : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxDiver;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public formLogin()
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
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxDiver = new System.Windows.Forms.ComboBox();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(33, 16);
			this.label1.TabIndex = 4;
			this.label1.Text = "Diver";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 43);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(54, 16);
			this.label2.TabIndex = 5;
			this.label2.Text = "Password";
			// 
			// comboBoxDiver
			// 
			this.comboBoxDiver.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDiver.Location = new System.Drawing.Point(72, 8);
			this.comboBoxDiver.Name = "comboBoxDiver";
			this.comboBoxDiver.Size = new System.Drawing.Size(192, 21);
			this.comboBoxDiver.TabIndex = 0;
			this.comboBoxDiver.SelectedIndexChanged += new System.EventHandler(this.comboBoxDiver_SelectedIndexChanged);
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(72, 40);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.Size = new System.Drawing.Size(192, 20);
			this.textBoxPassword.TabIndex = 1;
			this.textBoxPassword.Text = "";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(104, 72);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(189, 72);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "&Cancel";
			// 
			// formLogin
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(272, 104);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.comboBoxDiver);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formLogin";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Login";
			this.Load += new System.EventHandler(this.formLogin_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Fills the drop-down with the divers and selects the current one; a current diver id that
		/// is -1 or no longer listed falls back to the first diver.
		/// </summary>
		private void formLogin_Load(object sender, System.EventArgs e)
		{
			try
			{
				int current = formMain.DiverList.getCurrentDiver();
				int selected = 0;
				Diver aDiver;
				for (int i = 0; i < formMain.DiverList.Count; i++)
				{
					aDiver = formMain.DiverList.getDiver(i);
					comboBoxDiver.Items.Add(aDiver);
					if (aDiver.ID == current)
						selected = i;
				}
				if (comboBoxDiver.Items.Count > 0)
					comboBoxDiver.SelectedIndex = selected;
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message, "formLogin", "formLogin_Load");
			}
		}

		/// <summary>
		/// Only a diver who uses a password can type one.
		/// </summary>
		private void comboBoxDiver_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Diver aDiver = (Diver)comboBoxDiver.SelectedItem;
			textBoxPassword.Text = "";
			textBoxPassword.Enabled = aDiver.usePassword;
			label2.Enabled = aDiver.usePassword;
		}

		/// <summary>
		/// A wrong password leaves the dialog open with the box cleared; otherwise the chosen diver
		/// becomes the current diver and the dialog closes with OK.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			Diver aDiver = (Diver)comboBoxDiver.SelectedItem;
			try
			{
				if (aDiver.usePassword && !formMain.DiverList.Login(aDiver.DiverName, textBoxPassword.Text))
				{
					MessageBox.Show("Incorrect password.", "Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					textBoxPassword.Text = "";
					textBoxPassword.Focus();
					return;
				}
				formMain.DiverList.setCurrentDiver(aDiver.ID);
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message, "formLogin", "buttonOK_Click");
			}
		}
	}
}
