/*
 * The Help > About dialog. It shows the program's name, taken from the title of the main window
 * that owns it, and the version of the running assembly, then the registration state held by
 * formMain.registration: the registered name, or "Unregistered" with the installation's unique id.
 * A registration name and code typed into its fields are handed to Registration.Register, which
 * stores them; isRegistered then decides what the dialog shows. The dialog makes no code and
 * checks none itself.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for formHelpAbout.
	/// </summary>
	public class formHelpAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Label labelRegistration;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxRegName;
		private System.Windows.Forms.TextBox textBoxRegCode;
		private System.Windows.Forms.Button buttonRegister;
		private System.Windows.Forms.Button buttonOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public formHelpAbout()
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
			this.labelName = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelRegistration = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxRegName = new System.Windows.Forms.TextBox();
			this.textBoxRegCode = new System.Windows.Forms.TextBox();
			this.buttonRegister = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelName.Location = new System.Drawing.Point(8, 8);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(304, 20);
			this.labelName.TabIndex = 5;
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(8, 32);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(304, 16);
			this.labelVersion.TabIndex = 6;
			// 
			// labelRegistration
			// 
			this.labelRegistration.Location = new System.Drawing.Point(8, 56);
			this.labelRegistration.Name = "labelRegistration";
			this.labelRegistration.Size = new System.Drawing.Size(304, 16);
			this.labelRegistration.TabIndex = 7;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 91);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(34, 16);
			this.label1.TabIndex = 8;
			this.label1.Text = "Name";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 123);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(31, 16);
			this.label2.TabIndex = 9;
			this.label2.Text = "Code";
			// 
			// textBoxRegName
			// 
			this.textBoxRegName.Location = new System.Drawing.Point(56, 88);
			this.textBoxRegName.Name = "textBoxRegName";
			this.textBoxRegName.Size = new System.Drawing.Size(256, 20);
			this.textBoxRegName.TabIndex = 1;
			this.textBoxRegName.Text = "";
			// 
			// textBoxRegCode
			// 
			this.textBoxRegCode.Location = new System.Drawing.Point(56, 120);
			this.textBoxRegCode.Name = "textBoxRegCode";
			this.textBoxRegCode.Size = new System.Drawing.Size(256, 20);
			this.textBoxRegCode.TabIndex = 2;
			this.textBoxRegCode.Text = "";
			// 
			// buttonRegister
			// 
			this.buttonRegister.Location = new System.Drawing.Point(152, 152);
			this.buttonRegister.Name = "buttonRegister";
			this.buttonRegister.TabIndex = 3;
			this.buttonRegister.Text = "&Register";
			this.buttonRegister.Click += new System.EventHandler(this.buttonRegister_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(237, 152);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "&OK";
			// 
			// formHelpAbout
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(320, 184);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonRegister);
			this.Controls.Add(this.textBoxRegCode);
			this.Controls.Add(this.textBoxRegName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.labelRegistration);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formHelpAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.Load += new System.EventHandler(this.formHelpAbout_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The name is the owning main window's title and the version that of the running assembly.
		/// </summary>
		private void formHelpAbout_Load(object sender, System.EventArgs e)
		{
			try
			{
				labelName.Text = this.Owner.Text;
				labelVersion.Text = "Version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
				ShowRegistration();
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message, "formHelpAbout", "formHelpAbout_Load");
			}
		}

		private void ShowRegistration()
		{
			if (formMain.registration.isRegistered())
				labelRegistration.Text = "Registered to " + formMain.registration.RegName;
			else
				labelRegistration.Text = "Unregistered - ID " + formMain.registration.UniqueId;
		}

		/// <summary>
		/// Stores the name and code as typed; only isRegistered decides whether they register the
		/// program, and a pair it rejects is reported.
		/// </summary>
		private void buttonRegister_Click(object sender, System.EventArgs e)
		{
			try
			{
				formMain.registration.Register(textBoxRegName.Text, textBoxRegCode.Text);
				ShowRegistration();
				if (!formMain.registration.isRegistered())
					MessageBox.Show("The registration code is not valid for this name.", "Register", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message, "formHelpAbout", "buttonRegister_Click");
			}
		}
	}
}
