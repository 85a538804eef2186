/*
 * The current diver's dive kit and its service history. The kit list shows formMain.kits (type,
 * brand and the date the next service is due), each row keeping its DiveKit in Tag; picking a row
 * puts its type, brand, model, serial number, description, purchase and next service dates in the
 * fields and lists its service records. Add saves the fields as a new kit of the current diver,
 * Update saves them into the selected kit and Delete removes it with its history. A type name
 * that is not yet in formMain.kitTypes is saved as a new kit type. Service records are added to
 * and deleted from the selected kit. After every kit change the main window's panels are
 * refreshed, so the service notifications follow the new dates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Each button handler saves through DiveKit or KitServiceHistory and then rebuilds the
	/// affected list from the stored collections instead of editing rows in place, so every list
	/// always shows what the collections hold after the change.
	/// </summary>
	public class frmDiveKit : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBoxKit;
		private System.Windows.Forms.ListView listViewKit;
		private System.Windows.Forms.ColumnHeader columnHeaderType;
		private System.Windows.Forms.ColumnHeader columnHeaderBrand;
		private System.Windows.Forms.ColumnHeader columnHeaderServiceDate;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		/// <summary>
		/// No DropDownStyle is set, so the default DropDown style lets the user type a type name
		/// that is not in the list, and SaveKit then stores it as a new kit type.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBoxType;
		private System.Windows.Forms.TextBox textBoxBrand;
		private System.Windows.Forms.TextBox textBoxModel;
		private System.Windows.Forms.TextBox textBoxSerialNo;
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.DateTimePicker dateTimePickerPurchase;
		private System.Windows.Forms.DateTimePicker dateTimePickerService;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonUpdate;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.GroupBox groupBoxHistory;
		private System.Windows.Forms.ListView listViewHistory;
		private System.Windows.Forms.ColumnHeader columnHeaderServiced;
		private System.Windows.Forms.ColumnHeader columnHeaderServicer;
		private System.Windows.Forms.ColumnHeader columnHeaderDetails;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.DateTimePicker dateTimePickerServiced;
		private System.Windows.Forms.TextBox textBoxServicer;
		private System.Windows.Forms.TextBox textBoxDetails;
		private System.Windows.Forms.Button buttonAddHistory;
		private System.Windows.Forms.Button buttonDeleteHistory;
		private System.Windows.Forms.Button buttonClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Both sorters are attached as ListViewItemSorter in the constructor, so every Items.Add
		/// and Sort goes through them; the ColumnClick handlers only change their SortColumn and
		/// Order.
		/// </summary>
		private ListViewColumnKitSorter kitSorter;
		private ListViewColumnKitHistorySorter historySorter;
		/// <summary>
		/// The main window, whose panels are refreshed after a kit change.
		/// </summary>
		private formMain main;
		/// <summary>
		/// Service records of the selected kit, read afresh for each selection because a kit made
		/// in this run keeps the history list of its construction id.
		/// </summary>
		private KitServiceHistories histories = null;

		/// <summary>
		/// The main window is kept only so that the kit handlers can call loadStatistics on it
		/// after a change.
		/// </summary>
		public frmDiveKit(formMain main)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.main = main;
			kitSorter = new ListViewColumnKitSorter();
			this.listViewKit.ListViewItemSorter = kitSorter;
			historySorter = new ListViewColumnKitHistorySorter();
			this.listViewHistory.ListViewItemSorter = historySorter;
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
			this.groupBoxKit = new System.Windows.Forms.GroupBox();
			this.listViewKit = new System.Windows.Forms.ListView();
			this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderBrand = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderServiceDate = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.comboBoxType = new System.Windows.Forms.ComboBox();
			this.textBoxBrand = new System.Windows.Forms.TextBox();
			this.textBoxModel = new System.Windows.Forms.TextBox();
			this.textBoxSerialNo = new System.Windows.Forms.TextBox();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.dateTimePickerPurchase = new System.Windows.Forms.DateTimePicker();
			this.dateTimePickerService = new System.Windows.Forms.DateTimePicker();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonUpdate = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.groupBoxHistory = new System.Windows.Forms.GroupBox();
			this.listViewHistory = new System.Windows.Forms.ListView();
			this.columnHeaderServiced = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderServicer = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDetails = new System.Windows.Forms.ColumnHeader();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.dateTimePickerServiced = new System.Windows.Forms.DateTimePicker();
			this.textBoxServicer = new System.Windows.Forms.TextBox();
			this.textBoxDetails = new System.Windows.Forms.TextBox();
			this.buttonAddHistory = new System.Windows.Forms.Button();
			this.buttonDeleteHistory = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.groupBoxKit.SuspendLayout();
			this.groupBoxHistory.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxKit
			// 
			this.groupBoxKit.Controls.Add(this.listViewKit);
			this.groupBoxKit.Controls.Add(this.label1);
			this.groupBoxKit.Controls.Add(this.label2);
			this.groupBoxKit.Controls.Add(this.label3);
			this.groupBoxKit.Controls.Add(this.label4);
			this.groupBoxKit.Controls.Add(this.label5);
			this.groupBoxKit.Controls.Add(this.label6);
			this.groupBoxKit.Controls.Add(this.label7);
			this.groupBoxKit.Controls.Add(this.comboBoxType);
			this.groupBoxKit.Controls.Add(this.textBoxBrand);
			this.groupBoxKit.Controls.Add(this.textBoxModel);
			this.groupBoxKit.Controls.Add(this.textBoxSerialNo);
			this.groupBoxKit.Controls.Add(this.textBoxDescription);
			this.groupBoxKit.Controls.Add(this.dateTimePickerPurchase);
			this.groupBoxKit.Controls.Add(this.dateTimePickerService);
			this.groupBoxKit.Controls.Add(this.buttonAdd);
			this.groupBoxKit.Controls.Add(this.buttonUpdate);
			this.groupBoxKit.Controls.Add(this.buttonDelete);
			this.groupBoxKit.Location = new System.Drawing.Point(8, 8);
			this.groupBoxKit.Name = "groupBoxKit";
			this.groupBoxKit.Size = new System.Drawing.Size(352, 352);
			this.groupBoxKit.TabIndex = 0;
			this.groupBoxKit.TabStop = false;
			this.groupBoxKit.Text = "Dive Kit";
			// 
			// listViewKit
			// 
			this.listViewKit.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																										 this.columnHeaderType,
																																										 this.columnHeaderBrand,
																																										 this.columnHeaderServiceDate});
			this.listViewKit.FullRowSelect = true;
			this.listViewKit.HideSelection = false;
			this.listViewKit.Location = new System.Drawing.Point(8, 16);
			this.listViewKit.MultiSelect = false;
			this.listViewKit.Name = "listViewKit";
			this.listViewKit.Size = new System.Drawing.Size(336, 120);
			this.listViewKit.TabIndex = 0;
			this.listViewKit.View = System.Windows.Forms.View.Details;
			this.listViewKit.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewKit_ColumnClick);
			this.listViewKit.SelectedIndexChanged += new System.EventHandler(this.listViewKit_SelectedIndexChanged);
			// 
			// columnHeaderType
			// 
			this.columnHeaderType.Text = "Type";
			this.columnHeaderType.Width = 110;
			// 
			// columnHeaderBrand
			// 
			this.columnHeaderBrand.Text = "Brand";
			this.columnHeaderBrand.Width = 110;
			// 
			// columnHeaderServiceDate
			// 
			this.columnHeaderServiceDate.Text = "Service Due";
			this.columnHeaderServiceDate.Width = 110;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 147);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(29, 16);
			this.label1.TabIndex = 20;
			this.label1.Text = "Type";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 171);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(33, 16);
			this.label2.TabIndex = 21;
			this.label2.Text = "Brand";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 195);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(34, 16);
			this.label3.TabIndex = 22;
			this.label3.Text = "Model";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 219);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(52, 16);
			this.label4.TabIndex = 23;
			this.label4.Text = "Serial No";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 243);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(61, 16);
			this.label5.TabIndex = 24;
			this.label5.Text = "Description";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(8, 267);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(57, 16);
			this.label6.TabIndex = 25;
			this.label6.Text = "Purchased";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(8, 291);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(68, 16);
			this.label7.TabIndex = 26;
			this.label7.Text = "Next Service";
			// 
			// comboBoxType
			// 
			this.comboBoxType.Location = new System.Drawing.Point(96, 144);
			this.comboBoxType.Name = "comboBoxType";
			this.comboBoxType.Size = new System.Drawing.Size(248, 21);
			this.comboBoxType.TabIndex = 1;
			// 
			// textBoxBrand
			// 
			this.textBoxBrand.Location = new System.Drawing.Point(96, 168);
			this.textBoxBrand.Name = "textBoxBrand";
			this.textBoxBrand.Size = new System.Drawing.Size(248, 20);
			this.textBoxBrand.TabIndex = 2;
			this.textBoxBrand.Text = "";
			// 
			// textBoxModel
			// 
			this.textBoxModel.Location = new System.Drawing.Point(96, 192);
			this.textBoxModel.Name = "textBoxModel";
			this.textBoxModel.Size = new System.Drawing.Size(248, 20);
			this.textBoxModel.TabIndex = 3;
			this.textBoxModel.Text = "";
			// 
			// textBoxSerialNo
			// 
			this.textBoxSerialNo.Location = new System.Drawing.Point(96, 216);
			this.textBoxSerialNo.Name = "textBoxSerialNo";
			this.textBoxSerialNo.Size = new System.Drawing.Size(248, 20);
			this.textBoxSerialNo.TabIndex = 4;
			this.textBoxSerialNo.Text = "";
			// 
			// textBoxDescription
			// 
			this.textBoxDescription.Location = new System.Drawing.Point(96, 240);
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.Size = new System.Drawing.Size(248, 20);
			this.textBoxDescription.TabIndex = 5;
			this.textBoxDescription.Text = "";
			// 
			// dateTimePickerPurchase
			// 
			this.dateTimePickerPurchase.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerPurchase.Location = new System.Drawing.Point(96, 264);
			this.dateTimePickerPurchase.Name = "dateTimePickerPurchase";
			this.dateTimePickerPurchase.Size = new System.Drawing.Size(120, 20);
			this.dateTimePickerPurchase.TabIndex = 6;
			// 
			// dateTimePickerService
			// 
			this.dateTimePickerService.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerService.Location = new System.Drawing.Point(96, 288);
			this.dateTimePickerService.Name = "dateTimePickerService";
			this.dateTimePickerService.Size = new System.Drawing.Size(120, 20);
			this.dateTimePickerService.TabIndex = 7;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Location = new System.Drawing.Point(8, 320);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.TabIndex = 8;
			this.buttonAdd.Text = "&Add";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonUpdate
			// 
			this.buttonUpdate.Location = new System.Drawing.Point(88, 320);
			this.buttonUpdate.Name = "buttonUpdate";
			this.buttonUpdate.TabIndex = 9;
			this.buttonUpdate.Text = "&Update";
			this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.Location = new System.Drawing.Point(168, 320);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.TabIndex = 10;
			this.buttonDelete.Text = "&Delete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// groupBoxHistory
			// 
			this.groupBoxHistory.Controls.Add(this.listViewHistory);
			this.groupBoxHistory.Controls.Add(this.label8);
			this.groupBoxHistory.Controls.Add(this.label9);
			this.groupBoxHistory.Controls.Add(this.label10);
			this.groupBoxHistory.Controls.Add(this.dateTimePickerServiced);
			this.groupBoxHistory.Controls.Add(this.textBoxServicer);
			this.groupBoxHistory.Controls.Add(this.textBoxDetails);
			this.groupBoxHistory.Controls.Add(this.buttonAddHistory);
			this.groupBoxHistory.Controls.Add(this.buttonDeleteHistory);
			this.groupBoxHistory.Location = new System.Drawing.Point(368, 8);
			this.groupBoxHistory.Name = "groupBoxHistory";
			this.groupBoxHistory.Size = new System.Drawing.Size(320, 352);
			this.groupBoxHistory.TabIndex = 1;
			this.groupBoxHistory.TabStop = false;
			this.groupBoxHistory.Text = "Service History";
			// 
			// listViewHistory
			// 
			this.listViewHistory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																											this.columnHeaderServiced,
																																											this.columnHeaderServicer,
																																											this.columnHeaderDetails});
			this.listViewHistory.FullRowSelect = true;
			this.listViewHistory.HideSelection = false;
			this.listViewHistory.Location = new System.Drawing.Point(8, 16);
			this.listViewHistory.MultiSelect = false;
			this.listViewHistory.Name = "listViewHistory";
			this.listViewHistory.Size = new System.Drawing.Size(304, 216);
			this.listViewHistory.TabIndex = 0;
			this.listViewHistory.View = System.Windows.Forms.View.Details;
			this.listViewHistory.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewHistory_ColumnClick);
			// 
			// columnHeaderServiced
			// 
			this.columnHeaderServiced.Text = "Date";
			this.columnHeaderServiced.Width = 80;
			// 
			// columnHeaderServicer
			// 
			this.columnHeaderServicer.Text = "Serviced By";
			this.columnHeaderServicer.Width = 90;
			// 
			// columnHeaderDetails
			// 
			this.columnHeaderDetails.Text = "Details";
			this.columnHeaderDetails.Width = 130;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(8, 243);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(29, 16);
			this.label8.TabIndex = 20;
			this.label8.Text = "Date";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(8, 267);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(62, 16);
			this.label9.TabIndex = 21;
			this.label9.Text = "Serviced By";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(8, 291);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(38, 16);
			this.label10.TabIndex = 22;
			this.label10.Text = "Details";
			// 
			// dateTimePickerServiced
			// 
			this.dateTimePickerServiced.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerServiced.Location = new System.Drawing.Point(80, 240);
			this.dateTimePickerServiced.Name = "dateTimePickerServiced";
			this.dateTimePickerServiced.Size = new System.Drawing.Size(120, 20);
			this.dateTimePickerServiced.TabIndex = 1;
			// 
			// textBoxServicer
			// 
			this.textBoxServicer.Location = new System.Drawing.Point(80, 264);
			this.textBoxServicer.Name = "textBoxServicer";
			this.textBoxServicer.Size = new System.Drawing.Size(232, 20);
			this.textBoxServicer.TabIndex = 2;
			this.textBoxServicer.Text = "";
			// 
			// textBoxDetails
			// 
			this.textBoxDetails.Location = new System.Drawing.Point(80, 288);
			this.textBoxDetails.Name = "textBoxDetails";
			this.textBoxDetails.Size = new System.Drawing.Size(232, 20);
			this.textBoxDetails.TabIndex = 3;
			this.textBoxDetails.Text = "";
			// 
			// buttonAddHistory
			// 
			this.buttonAddHistory.Location = new System.Drawing.Point(8, 320);
			this.buttonAddHistory.Name = "buttonAddHistory";
			this.buttonAddHistory.TabIndex = 4;
			this.buttonAddHistory.Text = "Add &Service";
			this.buttonAddHistory.Click += new System.EventHandler(this.buttonAddHistory_Click);
			// 
			// buttonDeleteHistory
			// 
			this.buttonDeleteHistory.Location = new System.Drawing.Point(88, 320);
			this.buttonDeleteHistory.Name = "buttonDeleteHistory";
			this.buttonDeleteHistory.TabIndex = 5;
			this.buttonDeleteHistory.Text = "Delete S&ervice";
			this.buttonDeleteHistory.Click += new System.EventHandler(this.buttonDeleteHistory_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(613, 368);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.TabIndex = 2;
			this.buttonClose.Text = "&Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// frmDiveKit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(696, 400);
			this.Controls.Add(this.groupBoxKit);
			this.Controls.Add(this.groupBoxHistory);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDiveKit";
			this.ShowInTaskbar = false;
			this.Text = "Dive Kit";
			this.Load += new System.EventHandler(this.frmDiveKit_Load);
			this.groupBoxKit.ResumeLayout(false);
			this.groupBoxHistory.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// After loading, no kit is selected, so the fields keep their designer defaults until a
		/// row is picked.
		/// </summary>
		private void frmDiveKit_Load(object sender, System.EventArgs e)
		{
			LoadKitTypes();
			LoadKits();
		}

		/// <summary>
		/// Clearing first makes repeated calls from SaveKit replace the items instead of adding to
		/// them; only names are stored, so the type is always read back through comboBoxType.Text.
		/// </summary>
		private void LoadKitTypes()
		{
			comboBoxType.Items.Clear();
			for (int i = 0; i < formMain.kitTypes.Count; i++)
				comboBoxType.Items.Add(formMain.kitTypes.getKitType(i).Type);
		}

		/// <summary>
		/// Rebuilds the kit list from formMain.kits; each row keeps its DiveKit in Tag. The service
		/// date is written as a short date, which the kit sorter reads back as a date.
		/// </summary>
		private void LoadKits()
		{
			listViewKit.Items.Clear();
			for (int i = 0; i < formMain.kits.Count; i++)
			{
				DiveKit kit = formMain.kits.getDiveKit(i);
				// Built whole before it is added: with a sort column set, adding sorts at once.
				ListViewItem item = new ListViewItem(kit.type);
				item.SubItems.Add(kit.brand);
				item.SubItems.Add(kit.serviceDate.ToShortDateString());
				item.Tag = kit;
				listViewKit.Items.Add(item);
			}
			// The rebuilt list has no selection, so the history list is emptied to match, while
			// the kit fields still show their last values.
			LoadHistory(null);
		}

		/// <summary>
		/// Lists the service records of the kit, or none for null.
		/// </summary>
		private void LoadHistory(DiveKit kit)
		{
			listViewHistory.Items.Clear();
			histories = null;
			if (kit == null)
				return;
			// buttonDeleteHistory_Click deletes through this same object, so it always belongs to
			// the kit whose records are listed; null means that no records are listed.
			histories = new KitServiceHistories(kit.ID);
			for (int i = 0; i < histories.Count; i++)
			{
				KitServiceHistory history = histories.getHistory(i);
				ListViewItem item = new ListViewItem(history.ServiceDate.ToShortDateString());
				item.SubItems.Add(history.Servicer);
				item.SubItems.Add(history.ServiceDetails);
				item.Tag = history;
				listViewHistory.Items.Add(item);
			}
		}

		/// <summary>
		/// When the selection becomes empty, only the history is cleared; the fields keep the last
		/// kit's values, so Add can save a copy of that kit.
		/// </summary>
		private void listViewKit_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (listViewKit.SelectedItems.Count > 0)
			{
				DiveKit kit = (DiveKit)listViewKit.SelectedItems[0].Tag;
				comboBoxType.Text = kit.type;
				textBoxBrand.Text = kit.brand;
				textBoxModel.Text = kit.model;
				textBoxSerialNo.Text = kit.serialNo;
				textBoxDescription.Text = kit.description;
				dateTimePickerPurchase.Value = kit.purchaseDate;
				dateTimePickerService.Value = kit.serviceDate;
				LoadHistory(kit);
			}
			else
				LoadHistory(null);
		}

		/// <summary>
		/// Copies the fields into the kit and saves it (Save inserts a new kit and updates an
		/// existing one). A type name not yet among the kit types is saved as a new kit type.
		/// </summary>
		private void SaveKit(DiveKit kit)
		{
			try
			{
				// Text rather than SelectedItem is read, so a typed name counts the same as a
				// picked one.
				string typeName = comboBoxType.Text;
				bool known = false;
				// The comparison ignores case: with "Regulator" stored, typing "regulator" adds no
				// new type, but the kit keeps the casing as typed.
				for (int i = 0; !known && i < formMain.kitTypes.Count; i++)
					known = string.Compare(formMain.kitTypes.getKitType(i).Type, typeName, true) == 0;
				// An empty name is never saved as a kit type, but it is still written to kit.type
				// below.
				if (!known && typeName != "")
				{
					// New records follow one pattern: construct with -1, take the next id from the
					// collection's getNextId, then Save.
					DiveKitType kitType = new DiveKitType(-1);
					kitType.ProvideNewID(DiveKitTypes.getNextId());
					kitType.Type = typeName;
					kitType.Save();
					// The type is added to formMain.kitTypes before LoadKitTypes so that the
					// rebuilt combo lists it.
					formMain.kitTypes.Add(kitType);
					LoadKitTypes();
					comboBoxType.Text = typeName;
				}

				// The kit is filled only after any new type has been saved, so an exception there
				// skips the kit save as well.
				kit.type = typeName;
				kit.brand = textBoxBrand.Text;
				kit.model = textBoxModel.Text;
				kit.serialNo = textBoxSerialNo.Text;
				kit.description = textBoxDescription.Text;
				kit.purchaseDate = dateTimePickerPurchase.Value;
				kit.serviceDate = dateTimePickerService.Value;
				kit.LastUpdated = DateTime.Now;
				kit.Save();
			}
			catch (Exception ex)
			{
				// Errors are logged and not rethrown, so the calling button handler always carries
				// on with its reload.
				Log.LogEntry(ex.Message, "frmDiveKit", "SaveKit");
			}
		}

		/// <summary>
		/// The new kit belongs to the current diver and takes all values from the fields; any
		/// selected row is ignored.
		/// </summary>
		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			DiveKit kit = new DiveKit(-1, formMain.DiverList.getCurrentDiver());
			kit.ProvideNewID(DiveKits.getNextId());
			SaveKit(kit);
			// The kit is added to formMain.kits after saving so that LoadKits lists it;
			// loadStatistics then refreshes the main window's panels.
			formMain.kits.Add(kit);
			LoadKits();
			main.loadStatistics();
		}

		private void buttonUpdate_Click(object sender, System.EventArgs e)
		{
			// Does nothing when no kit row is selected.
			if (listViewKit.SelectedItems.Count > 0)
			{
				SaveKit((DiveKit)listViewKit.SelectedItems[0].Tag);
				// The rows are rebuilt from formMain.kits, so the list order and the Service Due
				// column follow the saved values.
				LoadKits();
				main.loadStatistics();
			}
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			if (listViewKit.SelectedItems.Count > 0)
			{
				// YesNo with Button1 as default makes Yes the default button, so pressing Enter
				// confirms the delete.
				DialogResult result = MessageBox.Show("Do you want to delete the kit?",
					"Confirm Delete",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.None,
					MessageBoxDefaultButton.Button1);
				if (result == DialogResult.Yes)
				{
					DiveKit kit = (DiveKit)listViewKit.SelectedItems[0].Tag;
					// Deletion goes by ID through formMain.kits; the reload then drops the row and
					// empties the history list.
					formMain.kits.DeleteDiveKit(kit.ID);
					LoadKits();
					main.loadStatistics();
				}
			}
		}

		/// <summary>
		/// A kit row must be selected; the new record is linked to it by kit.ID.
		/// </summary>
		private void buttonAddHistory_Click(object sender, System.EventArgs e)
		{
			if (listViewKit.SelectedItems.Count > 0)
			{
				try
				{
					DiveKit kit = (DiveKit)listViewKit.SelectedItems[0].Tag;
					KitServiceHistory history = new KitServiceHistory(-1, kit.ID);
					history.ProvideNewID(KitServiceHistories.getNextId());
					history.ServiceDate = dateTimePickerServiced.Value;
					history.Servicer = textBoxServicer.Text;
					history.ServiceDetails = textBoxDetails.Text;
					history.LastUpdated = DateTime.Now;
					history.Save();
					// Reloading rebuilds histories, so the new record is in the object that
					// buttonDeleteHistory_Click deletes through.
					LoadHistory(kit);
				}
				catch (Exception ex)
				{
					Log.LogEntry(ex.Message, "frmDiveKit", "buttonAddHistory_Click");
				}
			}
		}

		private void buttonDeleteHistory_Click(object sender, System.EventArgs e)
		{
			// Only the selected history row is checked here; the kit row is read again below.
			if (listViewHistory.SelectedItems.Count > 0)
			{
				DialogResult result = MessageBox.Show("Do you want to delete the service record?",
					"Confirm Delete",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.None,
					MessageBoxDefaultButton.Button1);
				if (result == DialogResult.Yes)
				{
					KitServiceHistory history = (KitServiceHistory)listViewHistory.SelectedItems[0].Tag;
					// The record is deleted through histories, which LoadHistory built for the
					// currently selected kit.
					histories.DeleteServiceHistory(history.ID);
					LoadHistory((DiveKit)listViewKit.SelectedItems[0].Tag);
				}
			}
		}

		/// <summary>
		/// Clicking the column already sorted flips its order, and any other column starts
		/// ascending: clicking Brand twice sorts ascending and then descending.
		/// </summary>
		private void listViewKit_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			if (e.Column == kitSorter.SortColumn)
			{
				if (kitSorter.Order == SortOrder.Ascending)
					kitSorter.Order = SortOrder.Descending;
				else
					kitSorter.Order = SortOrder.Ascending;
			}
			else
			{
				kitSorter.SortColumn = e.Column;
				kitSorter.Order = SortOrder.Ascending;
			}
			// Sort reorders the existing rows through kitSorter without rebuilding them.
			listViewKit.Sort();
		}

		/// <summary>
		/// Same toggle as the kit list, applied to historySorter and the history rows.
		/// </summary>
		private void listViewHistory_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			if (e.Column == historySorter.SortColumn)
			{
				if (historySorter.Order == SortOrder.Ascending)
					historySorter.Order = SortOrder.Descending;
				else
					historySorter.Order = SortOrder.Ascending;
			}
			else
			{
				historySorter.SortColumn = e.Column;
				historySorter.Order = SortOrder.Ascending;
			}
			listViewHistory.Sort();
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
