/*
 * The Clone dialog of the dive log. The caller puts the suggested number of the copy into DiveNo
 * before showing it; the dialog shows that number for the user to keep or change, and OK hands the
 * chosen number back through the same DiveNo property. A number that is not a positive whole
 * number keeps the dialog open. The dialog itself copies, saves and refreshes nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	public class formDiveDuplicate : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelDiveNo;
		private System.Windows.Forms.TextBox textBoxDiveNo;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The number shown when the dialog loads and, after OK, the number the user chose.
		/// </summary>
		private int mDiveNo;

		public formDiveDuplicate()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public int DiveNo
		{
			get { return mDiveNo; }
			set { mDiveNo = value; }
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
			this.labelDiveNo = new System.Windows.Forms.Label();
			this.textBoxDiveNo = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelDiveNo
			// 
			this.labelDiveNo.AutoSize = true;
			this.labelDiveNo.Location = new System.Drawing.Point(8, 11);
			this.labelDiveNo.Name = "labelDiveNo";
			this.labelDiveNo.Size = new System.Drawing.Size(68, 16);
			this.labelDiveNo.TabIndex = 3;
			this.labelDiveNo.Text = "Dive number";
			// 
			// textBoxDiveNo
			// 
			this.textBoxDiveNo.Location = new System.Drawing.Point(88, 8);
			this.textBoxDiveNo.Name = "textBoxDiveNo";
			this.textBoxDiveNo.Size = new System.Drawing.Size(80, 20);
			this.textBoxDiveNo.TabIndex = 0;
			this.textBoxDiveNo.Text = "";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(16, 40);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(96, 40);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Cancel";
			// 
			// formDiveDuplicate
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(186, 72);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxDiveNo);
			this.Controls.Add(this.labelDiveNo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formDiveDuplicate";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Clone Dive";
			this.Load += new System.EventHandler(this.formDiveDuplicate_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void formDiveDuplicate_Load(object sender, System.EventArgs e)
		{
			textBoxDiveNo.Text = mDiveNo.ToString();
			textBoxDiveNo.SelectAll();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			int number;
			// The dialog only closes with OK once the text is a usable dive number.
			if (!int.TryParse(textBoxDiveNo.Text.Trim(), out number) || number <= 0)
			{
				MessageBox.Show("Please enter the dive number as a whole number above 0.", "Clone Dive");
				textBoxDiveNo.Focus();
				return;
			}
			mDiveNo = number;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
