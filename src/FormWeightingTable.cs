/*
 * The current diver's weight table: how much ballast a suit type needs in given conditions. The
 * list shows formMain.weightings with each row's Weighting in its Tag; picking a row puts its
 * values in the fields below. Add saves the fields as a new Weighting of the current diver,
 * Update saves them into the selected one, and Delete removes the selected one through
 * Weightings.DeleteWeighting, which also queues the delete for the handheld.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Keeps the list and the edit fields in step with formMain.weightings. Load fills the list,
	/// and selecting a row copies that row's Weighting into the fields. Add and Update both go
	/// through SaveWeighting, and Add, Update and a confirmed Delete each end by rebuilding the
	/// list from the collection. The rows hold the collection's own Weighting objects, so an edit
	/// changes the shared instance directly.
	/// </summary>
	public class FormWeightingTable : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listViewWeights;
		private System.Windows.Forms.ColumnHeader columnHeaderType;
		private System.Windows.Forms.ColumnHeader columnHeaderCondition;
		private System.Windows.Forms.ColumnHeader columnHeaderWeight;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxType;
		private System.Windows.Forms.TextBox textBoxCondition;
		private System.Windows.Forms.TextBox textBoxWeight;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonUpdate;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormWeightingTable()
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
			this.listViewWeights = new System.Windows.Forms.ListView();
			this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderCondition = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderWeight = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxType = new System.Windows.Forms.TextBox();
			this.textBoxCondition = new System.Windows.Forms.TextBox();
			this.textBoxWeight = new System.Windows.Forms.TextBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonUpdate = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listViewWeights
			// 
			this.listViewWeights.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																										 this.columnHeaderType,
																																										 this.columnHeaderCondition,
																																										 this.columnHeaderWeight});
			this.listViewWeights.FullRowSelect = true;
			this.listViewWeights.HideSelection = false;
			this.listViewWeights.Location = new System.Drawing.Point(8, 8);
			this.listViewWeights.MultiSelect = false;
			this.listViewWeights.Name = "listViewWeights";
			this.listViewWeights.Size = new System.Drawing.Size(336, 160);
			this.listViewWeights.TabIndex = 0;
			this.listViewWeights.View = System.Windows.Forms.View.Details;
			this.listViewWeights.SelectedIndexChanged += new System.EventHandler(this.listViewWeights_SelectedIndexChanged);
			// 
			// columnHeaderType
			// 
			this.columnHeaderType.Text = "Type";
			this.columnHeaderType.Width = 100;
			// 
			// columnHeaderCondition
			// 
			this.columnHeaderCondition.Text = "Condition";
			this.columnHeaderCondition.Width = 150;
			// 
			// columnHeaderWeight
			// 
			this.columnHeaderWeight.Text = "Weight";
			this.columnHeaderWeight.Width = 80;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 179);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(29, 16);
			this.label1.TabIndex = 10;
			this.label1.Text = "Type";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 203);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(51, 16);
			this.label2.TabIndex = 11;
			this.label2.Text = "Condition";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 227);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 16);
			this.label3.TabIndex = 12;
			this.label3.Text = "Weight";
			// 
			// textBoxType
			// 
			this.textBoxType.Location = new System.Drawing.Point(72, 176);
			this.textBoxType.MaxLength = 20;
			this.textBoxType.Name = "textBoxType";
			this.textBoxType.Size = new System.Drawing.Size(272, 20);
			this.textBoxType.TabIndex = 1;
			this.textBoxType.Text = "";
			// 
			// textBoxCondition
			// 
			this.textBoxCondition.Location = new System.Drawing.Point(72, 200);
			this.textBoxCondition.MaxLength = 255;
			this.textBoxCondition.Name = "textBoxCondition";
			this.textBoxCondition.Size = new System.Drawing.Size(272, 20);
			this.textBoxCondition.TabIndex = 2;
			this.textBoxCondition.Text = "";
			// 
			// textBoxWeight
			// 
			this.textBoxWeight.Location = new System.Drawing.Point(72, 224);
			this.textBoxWeight.MaxLength = 20;
			this.textBoxWeight.Name = "textBoxWeight";
			this.textBoxWeight.Size = new System.Drawing.Size(272, 20);
			this.textBoxWeight.TabIndex = 3;
			this.textBoxWeight.Text = "";
			// 
			// buttonAdd
			// 
			this.buttonAdd.Location = new System.Drawing.Point(8, 256);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.TabIndex = 4;
			this.buttonAdd.Text = "&Add";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonUpdate
			// 
			this.buttonUpdate.Location = new System.Drawing.Point(88, 256);
			this.buttonUpdate.Name = "buttonUpdate";
			this.buttonUpdate.TabIndex = 5;
			this.buttonUpdate.Text = "&Update";
			this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.Location = new System.Drawing.Point(168, 256);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.TabIndex = 6;
			this.buttonDelete.Text = "&Delete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(269, 256);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.TabIndex = 7;
			this.buttonClose.Text = "&Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// FormWeightingTable
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(352, 288);
			this.Controls.Add(this.listViewWeights);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBoxType);
			this.Controls.Add(this.textBoxCondition);
			this.Controls.Add(this.textBoxWeight);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonUpdate);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormWeightingTable";
			this.ShowInTaskbar = false;
			this.Text = "Weight Table";
			this.Load += new System.EventHandler(this.FormWeightingTable_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void FormWeightingTable_Load(object sender, System.EventArgs e)
		{
			LoadWeightings();
		}

		/// <summary>
		/// Rebuilds the list from formMain.weightings; each row keeps its Weighting in Tag.
		/// </summary>
		private void LoadWeightings()
		{
			// Clearing first stops a reload from duplicating rows. It also drops the selection, so
			// after any button action the user must pick a row again before Update or Delete will
			// act.
			listViewWeights.Items.Clear();
			for (int i = 0; i < formMain.weightings.Count; i++)
			{
				Weighting weighting = formMain.weightings.getWeighting(i);
				ListViewItem item = listViewWeights.Items.Add(weighting.Type);
				item.SubItems.Add(weighting.Condition);
				item.SubItems.Add(weighting.Weight);
				// The Tag holds the same object as the collection rather than a copy, so Update
				// edits the instance that formMain.weightings holds.
				item.Tag = weighting;
			}
		}

		private void listViewWeights_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The event also fires when the selection empties, for example during Items.Clear. The
			// fields then keep their last values, which lets Add reuse them.
			if (listViewWeights.SelectedItems.Count > 0)
			{
				Weighting weighting = (Weighting)listViewWeights.SelectedItems[0].Tag;
				textBoxType.Text = weighting.Type;
				textBoxCondition.Text = weighting.Condition;
				textBoxWeight.Text = weighting.Weight;
			}
		}

		/// <summary>
		/// Copies the fields into the weighting and saves it; Save inserts a new one and updates
		/// an existing one.
		/// </summary>
		private void SaveWeighting(Weighting weighting)
		{
			try
			{
				weighting.Type = textBoxType.Text;
				weighting.Condition = textBoxCondition.Text;
				weighting.Weight = textBoxWeight.Text;
				weighting.LastUpdated = DateTime.Now;
				weighting.Save();
			}
			catch (Exception ex)
			{
				// A failure is only logged, so the caller goes on to add to the collection or
				// reload the list as if the save had succeeded.
				Log.LogEntry(ex.Message, "FormWeightingTable", "SaveWeighting");
			}
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			// The -1 given to the constructor is replaced through ProvideNewID before
			// SaveWeighting calls Save, so the record is saved under the new id. The new weighting
			// belongs to whichever diver is current when Add is pressed.
			Weighting weighting = new Weighting(-1, formMain.DiverList.getCurrentDiver());
			weighting.ProvideNewID(Weightings.getNextId());
			SaveWeighting(weighting);
			formMain.weightings.Add(weighting);
			LoadWeightings();
		}

		private void buttonUpdate_Click(object sender, System.EventArgs e)
		{
			if (listViewWeights.SelectedItems.Count > 0)
			{
				SaveWeighting((Weighting)listViewWeights.SelectedItems[0].Tag);
				LoadWeightings();
			}
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			if (listViewWeights.SelectedItems.Count > 0)
			{
				// Button1 is Yes, so pressing Enter confirms the delete.
				DialogResult result = MessageBox.Show("Do you want to delete the weighting?",
					"Confirm Delete",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.None,
					MessageBoxDefaultButton.Button1);
				if (result == DialogResult.Yes)
				{
					Weighting weighting = (Weighting)listViewWeights.SelectedItems[0].Tag;
					// The delete goes by ID through the collection rather than through the row's
					// object, so the collection both drops the entry and queues the delete.
					formMain.weightings.DeleteWeighting(weighting.ID);
					LoadWeightings();
				}
			}
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
