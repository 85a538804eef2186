/*
 * Shows one dive photo in its own MDI child window: the image from the photo's file, scaled to
 * the window and keeping its proportions, with the photo's description below it. The opener sets
 * the window title ("Photo <id> - Dive <no>") and finds an open window again by it, so the form
 * leaves Text alone. A file that cannot be read is logged and leaves the window empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	public class formPhoto : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBoxPhoto;
		private System.Windows.Forms.Label labelDescription;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Photo mPhoto;

		public formPhoto(Photo photo)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			mPhoto = photo;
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
			this.pictureBoxPhoto = new System.Windows.Forms.PictureBox();
			this.labelDescription = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pictureBoxPhoto
			// 
			this.pictureBoxPhoto.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBoxPhoto.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxPhoto.Name = "pictureBoxPhoto";
			this.pictureBoxPhoto.Size = new System.Drawing.Size(480, 344);
			this.pictureBoxPhoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBoxPhoto.TabIndex = 0;
			this.pictureBoxPhoto.TabStop = false;
			// 
			// labelDescription
			// 
			this.labelDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.labelDescription.Location = new System.Drawing.Point(0, 344);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(480, 24);
			this.labelDescription.TabIndex = 1;
			this.labelDescription.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// formPhoto
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(480, 368);
			this.Controls.Add(this.pictureBoxPhoto);
			this.Controls.Add(this.labelDescription);
			this.Name = "formPhoto";
			this.ShowInTaskbar = false;
			this.Closed += new System.EventHandler(this.formPhoto_Closed);
			this.Load += new System.EventHandler(this.formPhoto_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void formPhoto_Load(object sender, System.EventArgs e)
		{
			labelDescription.Text = mPhoto.Description;
			try
			{
				pictureBoxPhoto.Image = new Bitmap(mPhoto.Path);
			}
			catch (Exception ex)
			{
				Log.LogEntry("Path:" + mPhoto.Path + " Exception:" + ex.Message, "formPhoto", "formPhoto_Load");
			}
		}

		private void formPhoto_Closed(object sender, System.EventArgs e)
		{
			if (pictureBoxPhoto.Image != null)
				pictureBoxPhoto.Image.Dispose();
		}
	}
}
