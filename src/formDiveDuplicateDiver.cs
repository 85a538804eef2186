/*
 * The "clone dive to diver" dialog of the dive log. It lists every diver in formMain.DiverList
 * except the current one, and OK hands the chosen Diver back through the public diver field; OK
 * without a choice keeps the dialog open. The caller copies and saves the dive; this dialog writes
 * nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	public class formDiveDuplicateDiver : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelDiver;
		private System.Windows.Forms.ComboBox comboBoxDiver;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The diver the dive is copied to; set when the dialog closes with OK.
		/// </summary>
		public Diver diver = null;

		public formDiveDuplicateDiver()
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
			this.labelDiver = new System.Windows.Forms.Label();
			this.comboBoxDiver = new System.Windows.Forms.ComboBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelDiver
			// 
			this.labelDiver.AutoSize = true;
			this.labelDiver.Location = new System.Drawing.Point(8, 11);
			this.labelDiver.Name = "labelDiver";
			this.labelDiver.Size = new System.Drawing.Size(32, 16);
			this.labelDiver.TabIndex = 3;
			this.labelDiver.Text = "Diver";
			// 
			// comboBoxDiver
			// 
			this.comboBoxDiver.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDiver.Location = new System.Drawing.Point(56, 8);
			this.comboBoxDiver.Name = "comboBoxDiver";
			this.comboBoxDiver.Size = new System.Drawing.Size(192, 21);
			this.comboBoxDiver.TabIndex = 0;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(92, 40);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(172, 40);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Cancel";
			// 
			// formDiveDuplicateDiver
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(256, 72);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.comboBoxDiver);
			this.Controls.Add(this.labelDiver);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formDiveDuplicateDiver";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Clone Dive to Diver";
			this.Load += new System.EventHandler(this.formDiveDuplicateDiver_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void formDiveDuplicateDiver_Load(object sender, System.EventArgs e)
		{
			// The items are the Diver objects themselves; the combo shows them by DiverName.
			int current = formMain.DiverList.getCurrentDiver();
			for (int i = 0; i < formMain.DiverList.Count; i++)
			{
				Diver aDiver = formMain.DiverList.getDiver(i);
				if (aDiver.ID != current)
					comboBoxDiver.Items.Add(aDiver);
			}
			if (comboBoxDiver.Items.Count > 0)
				comboBoxDiver.SelectedIndex = 0;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The caller reads diver.ID after OK, so OK needs a chosen diver.
			if (comboBoxDiver.SelectedItem == null)
			{
				MessageBox.Show("Please choose the diver to copy the dive to.", "Clone Dive to Diver");
				return;
			}
			diver = (Diver)comboBoxDiver.SelectedItem;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
