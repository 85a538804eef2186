/*
 * Shows a fixed notice that the copy is unregistered and limited to ten data entries, with a
 * single Close button. It is centred on its parent and holds no state.
 */
namespace Selmerix.DiveAssistant
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for formUnregisteredPopup.
	/// </summary>
	public class formUnregisteredPopup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public formUnregisteredPopup()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formUnregisteredPopup));
			this.buttonClose = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(72, 88);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(208, 72);
			this.label1.TabIndex = 1;
			this.label1.Text = "You are using an unregistered version of the Dive Assistant. This version limits " +
				"you to 10 data entries. Please purchase a copy of the application from our websi" +
				"te: www.vendor.example";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// formUnregisteredPopup
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(218, 120);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formUnregisteredPopup";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Unregistered Copy";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Closing is the notice's only action; no DialogResult is set, so a caller using
		/// ShowDialog gets Cancel.
		/// </summary>
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
