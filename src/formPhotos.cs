/*
 * Maintains the photos of one dive, shown as a modal dialog by the dive log entry. The list shows
 * each photo's path and description, with the Photo in the row's Tag, and a preview of the
 * selected photo. Add picks an image file and saves a new Photo for the dive, Update saves the
 * description typed for the selected photo, and Delete removes it through the dive's Photos list.
 * The caller shows the dive's photos again once the dialog is closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	public class formPhotos : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listViewPhotos;
		private System.Windows.Forms.ColumnHeader columnHeaderPath;
		private System.Windows.Forms.ColumnHeader columnHeaderDescription;
		private System.Windows.Forms.PictureBox pictureBoxPreview;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonUpdate;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The dive whose photos are maintained.
		/// </summary>
		private Dive aDive;

		public formPhotos(Dive dive)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			aDive = dive;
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
			this.listViewPhotos = new System.Windows.Forms.ListView();
			this.columnHeaderPath = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
			this.pictureBoxPreview = new System.Windows.Forms.PictureBox();
			this.labelDescription = new System.Windows.Forms.Label();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonUpdate = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// listViewPhotos
			// 
			this.listViewPhotos.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																										 this.columnHeaderPath,
																																										 this.columnHeaderDescription});
			this.listViewPhotos.FullRowSelect = true;
			this.listViewPhotos.HideSelection = false;
			this.listViewPhotos.Location = new System.Drawing.Point(8, 8);
			this.listViewPhotos.MultiSelect = false;
			this.listViewPhotos.Name = "listViewPhotos";
			this.listViewPhotos.Size = new System.Drawing.Size(296, 208);
			this.listViewPhotos.TabIndex = 0;
			this.listViewPhotos.View = System.Windows.Forms.View.Details;
			this.listViewPhotos.SelectedIndexChanged += new System.EventHandler(this.listViewPhotos_SelectedIndexChanged);
			// 
			// columnHeaderPath
			// 
			this.columnHeaderPath.Text = "Photo";
			this.columnHeaderPath.Width = 150;
			// 
			// columnHeaderDescription
			// 
			this.columnHeaderDescription.Text = "Description";
			this.columnHeaderDescription.Width = 140;
			// 
			// pictureBoxPreview
			// 
			this.pictureBoxPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxPreview.Location = new System.Drawing.Point(312, 8);
			this.pictureBoxPreview.Name = "pictureBoxPreview";
			this.pictureBoxPreview.Size = new System.Drawing.Size(208, 160);
			this.pictureBoxPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBoxPreview.TabIndex = 7;
			this.pictureBoxPreview.TabStop = false;
			// 
			// labelDescription
			// 
			this.labelDescription.AutoSize = true;
			this.labelDescription.Location = new System.Drawing.Point(312, 176);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(61, 16);
			this.labelDescription.TabIndex = 8;
			this.labelDescription.Text = "Description";
			// 
			// textBoxDescription
			// 
			this.textBoxDescription.Location = new System.Drawing.Point(312, 196);
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.Size = new System.Drawing.Size(208, 20);
			this.textBoxDescription.TabIndex = 1;
			this.textBoxDescription.Text = "";
			// 
			// buttonAdd
			// 
			this.buttonAdd.Location = new System.Drawing.Point(8, 224);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.TabIndex = 2;
			this.buttonAdd.Text = "&Add...";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonUpdate
			// 
			this.buttonUpdate.Location = new System.Drawing.Point(88, 224);
			this.buttonUpdate.Name = "buttonUpdate";
			this.buttonUpdate.TabIndex = 3;
			this.buttonUpdate.Text = "&Update";
			this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.Location = new System.Drawing.Point(168, 224);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.TabIndex = 4;
			this.buttonDelete.Text = "&Delete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonClose.Location = new System.Drawing.Point(445, 224);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.TabIndex = 5;
			this.buttonClose.Text = "&Close";
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "Images (*.jpg;*.jpeg;*.gif;*.png;*.bmp)|*.jpg;*.jpeg;*.gif;*.png;*.bmp|All files (*.*)|*.*";
			this.openFileDialog1.Title = "Add Photo";
			// 
			// formPhotos
			// 
			this.AcceptButton = this.buttonClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(528, 256);
			this.Controls.Add(this.listViewPhotos);
			this.Controls.Add(this.pictureBoxPreview);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonUpdate);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formPhotos";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Photos";
			this.Closed += new System.EventHandler(this.formPhotos_Closed);
			this.Load += new System.EventHandler(this.formPhotos_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void formPhotos_Load(object sender, System.EventArgs e)
		{
			this.Text = "Photos - Dive " + aDive.DiveNo;
			LoadPhotos();
		}

		/// <summary>
		/// Rebuilds the list from the dive's photos; each row keeps its Photo in Tag.
		/// </summary>
		private void LoadPhotos()
		{
			listViewPhotos.Items.Clear();
			for (int i = 0; i < aDive.photos.Count; i++)
			{
				Photo photo = aDive.photos.getPhoto(i);
				ListViewItem item = listViewPhotos.Items.Add(photo.Path);
				item.SubItems.Add(photo.Description);
				item.Tag = photo;
			}
			ShowPreview(null);
		}

		/// <summary>
		/// Shows the photo's image and description, or clears both for null. A file that cannot be
		/// read leaves the preview empty.
		/// </summary>
		private void ShowPreview(Photo photo)
		{
			if (pictureBoxPreview.Image != null)
			{
				pictureBoxPreview.Image.Dispose();
				pictureBoxPreview.Image = null;
			}
			textBoxDescription.Text = "";
			if (photo == null)
				return;
			textBoxDescription.Text = photo.Description;
			try
			{
				pictureBoxPreview.Image = new Bitmap(photo.Path);
			}
			catch (Exception ex)
			{
				Log.LogEntry("Path:" + photo.Path + " Exception:" + ex.Message, "formPhotos", "ShowPreview");
			}
		}

		private void listViewPhotos_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (listViewPhotos.SelectedItems.Count > 0)
				ShowPreview((Photo)listViewPhotos.SelectedItems[0].Tag);
			else
				ShowPreview(null);
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			if (openFileDialog1.ShowDialog(this) != DialogResult.OK)
				return;
			try
			{
				Photo photo = new Photo(-1, aDive.ID);
				photo.ProvideNewID(Photos.getNextId());
				photo.Path = openFileDialog1.FileName;
				photo.Description = "";
				photo.LastUpdated = DateTime.Now;
				photo.Save();
				aDive.photos.Add(photo);
				LoadPhotos();
				// The new photo is selected so its description can be typed and saved with Update.
				listViewPhotos.Items[listViewPhotos.Items.Count - 1].Selected = true;
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message, "formPhotos", "buttonAdd_Click");
			}
		}

		private void buttonUpdate_Click(object sender, System.EventArgs e)
		{
			if (listViewPhotos.SelectedItems.Count > 0)
			{
				ListViewItem item = listViewPhotos.SelectedItems[0];
				Photo photo = (Photo)item.Tag;
				photo.Description = textBoxDescription.Text;
				photo.LastUpdated = DateTime.Now;
				photo.Save();
				item.SubItems[1].Text = photo.Description;
			}
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			if (listViewPhotos.SelectedItems.Count > 0)
			{
				DialogResult result = MessageBox.Show("Do you want to delete the photo?",
					"Confirm Delete",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.None,
					MessageBoxDefaultButton.Button1);
				if (result == DialogResult.Yes)
				{
					Photo photo = (Photo)listViewPhotos.SelectedItems[0].Tag;
					aDive.photos.DeletePhoto(photo.ID);
					LoadPhotos();
				}
			}
		}

		private void formPhotos_Closed(object sender, System.EventArgs e)
		{
			ShowPreview(null);
		}
	}
}
