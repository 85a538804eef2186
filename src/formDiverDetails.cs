/*
 * Creates or edits one diver, opened by formDivers with a fresh diver (isNew true) or an existing
 * one. The tabs hold every setting Diver keeps (name, password, units and default table, the
 * logging options, alerts and the dives and dive time logged before this logbook), the emergency
 * details and the diver's qualifications, whose organisation and level lists come from
 * formMain.DiveOrganisationList. OK stores everything: a new diver is inserted, saved a second time
 * so that the chosen settings replace the fixed defaults InsertDiver writes, and then added through
 * Divers.addDiver; for an existing diver the password, which UpdateDiver leaves alone, is written
 * by its own statement. Qualifications of an existing diver are stored as soon as they are saved
 * on their tab; those of a new diver wait for OK. Afterwards the diver list and the main window's
 * panels are reloaded. The title "Diver - name" is what formDivers compares to find an open window.
 * On the first run formDivers is modal with no MDI parent, so this form also works as a top-level
 * window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Load fills every tab from mDiver, or from defaults for a new diver, and SaveDiver copies the
	/// tabs back into mDiver and stores it. On the qualifications tab, mQualification ties the
	/// fields to one entry of mDiver.DiverQualifications.
	/// </summary>
	public class formDiverDetails : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.CheckBox checkBoxUsePassword;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Label labelUnit;
		private System.Windows.Forms.RadioButton radioButtonMetric;
		private System.Windows.Forms.RadioButton radioButtonImperial;
		private System.Windows.Forms.Label labelTable;
		private System.Windows.Forms.ComboBox comboBoxTable;
		private System.Windows.Forms.CheckBox checkBoxAutoCalc;
		private System.Windows.Forms.CheckBox checkBoxDeco;
		private System.Windows.Forms.CheckBox checkBoxGas;
		private System.Windows.Forms.CheckBox checkBoxSupportLock;
		private System.Windows.Forms.RadioButton radioButtonAlertOneDay;
		private System.Windows.Forms.RadioButton radioButtonAlertDays;
		private System.Windows.Forms.TextBox textBoxAlertDays;
		private System.Windows.Forms.CheckBox checkBoxAlertDaily;
		private System.Windows.Forms.GroupBox groupBoxAlerts;
		private System.Windows.Forms.Label labelPriorDives;
		private System.Windows.Forms.TextBox textBoxPriorDives;
		private System.Windows.Forms.Label labelPriorTime;
		private System.Windows.Forms.TextBox textBoxPriorTime;
		private System.Windows.Forms.Label labelBloodType;
		private System.Windows.Forms.TextBox textBoxBloodType;
		private System.Windows.Forms.Label labelAllergies;
		private System.Windows.Forms.TextBox textBoxAllergies;
		private System.Windows.Forms.Label labelCondition;
		private System.Windows.Forms.TextBox textBoxCondition;
		private System.Windows.Forms.Label labelContactName;
		private System.Windows.Forms.TextBox textBoxContactName;
		private System.Windows.Forms.Label labelContactPhone;
		private System.Windows.Forms.TextBox textBoxContactPhone;
		private System.Windows.Forms.Label labelInsuranceCompany;
		private System.Windows.Forms.TextBox textBoxInsuranceCompany;
		private System.Windows.Forms.Label labelInsurancePolicy;
		private System.Windows.Forms.TextBox textBoxInsurancePolicy;
		private System.Windows.Forms.Label labelInsurancePhone;
		private System.Windows.Forms.TextBox textBoxInsurancePhone;
		private System.Windows.Forms.Label labelInsuranceContact;
		private System.Windows.Forms.TextBox textBoxInsuranceContact;
		private System.Windows.Forms.Label labelInsuranceAddress;
		private System.Windows.Forms.TextBox textBoxInsuranceAddress;
		private System.Windows.Forms.Label labelInsuranceEmail;
		private System.Windows.Forms.TextBox textBoxInsuranceEmail;
		private System.Windows.Forms.Label labelInsuranceStart;
		private System.Windows.Forms.DateTimePicker dateTimePickerInsuranceStart;
		private System.Windows.Forms.Label labelInsuranceEnd;
		private System.Windows.Forms.DateTimePicker dateTimePickerInsuranceEnd;
		private System.Windows.Forms.ColumnHeader columnOrganisation;
		private System.Windows.Forms.ColumnHeader columnQualification;
		private System.Windows.Forms.ColumnHeader columnQualificationDate;
		private System.Windows.Forms.ListView listViewQualifications;
		private System.Windows.Forms.Label labelOrganisation;
		private System.Windows.Forms.ComboBox comboBoxOrganisation;
		private System.Windows.Forms.Label labelQualificationName;
		private System.Windows.Forms.ComboBox comboBoxQualification;
		private System.Windows.Forms.Label labelQualificationDate;
		private System.Windows.Forms.DateTimePicker dateTimePickerQualificationDate;
		private System.Windows.Forms.Label labelQualificationNo;
		private System.Windows.Forms.TextBox textBoxQualificationNo;
		private System.Windows.Forms.Label labelInstructor;
		private System.Windows.Forms.TextBox textBoxInstructor;
		private System.Windows.Forms.Label labelDiveCentre;
		private System.Windows.Forms.TextBox textBoxDiveCentre;
		private System.Windows.Forms.CheckBox checkBoxExpires;
		private System.Windows.Forms.DateTimePicker dateTimePickerExpiryDate;
		private System.Windows.Forms.Label labelComments;
		private System.Windows.Forms.TextBox textBoxComments;
		private System.Windows.Forms.Button buttonQualificationNew;
		private System.Windows.Forms.Button buttonQualificationSave;
		private System.Windows.Forms.Button buttonQualificationDelete;
		private System.Windows.Forms.TabPage tabPageDiver;
		private System.Windows.Forms.TabPage tabPageOptions;
		private System.Windows.Forms.TabPage tabPageEmergency;
		private System.Windows.Forms.TabPage tabPageQualifications;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The diver list that opened this window; it may be closed before this one.
		/// </summary>
		private formDivers mParent;
		/// <summary>
		/// True until a new diver has been stored.
		/// </summary>
		private bool mIsNew;
		/// <summary>
		/// The diver being edited. Every field the tabs show is read from it at load and written
		/// back into it by SaveDiver, and qualification saves add to its DiverQualifications.
		/// </summary>
		private Diver mDiver;
		/// <summary>
		/// The qualification shown on the qualifications tab; null while the fields hold a new one.
		/// </summary>
		private Qualification mQualification = null;
		/// <summary>
		/// Set by OK and Cancel before closing so that formDiverDetails_Closing skips its save
		/// prompt.
		/// </summary>
		private bool buttonExit = false;

		/// <summary>
		/// Only stores its arguments, because the tabs are filled in formDiverDetails_Load, so
		/// diver must be set before the form is shown. parent may be null, which RefreshLists
		/// allows.
		/// </summary>
		public formDiverDetails(formDivers parent, bool isNew, Diver diver)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.mParent = parent;
			this.mIsNew = isNew;
			this.mDiver = diver;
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
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.checkBoxUsePassword = new System.Windows.Forms.CheckBox();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.labelUnit = new System.Windows.Forms.Label();
			this.radioButtonMetric = new System.Windows.Forms.RadioButton();
			this.radioButtonImperial = new System.Windows.Forms.RadioButton();
			this.labelTable = new System.Windows.Forms.Label();
			this.comboBoxTable = new System.Windows.Forms.ComboBox();
			this.checkBoxAutoCalc = new System.Windows.Forms.CheckBox();
			this.checkBoxDeco = new System.Windows.Forms.CheckBox();
			this.checkBoxGas = new System.Windows.Forms.CheckBox();
			this.checkBoxSupportLock = new System.Windows.Forms.CheckBox();
			this.radioButtonAlertOneDay = new System.Windows.Forms.RadioButton();
			this.radioButtonAlertDays = new System.Windows.Forms.RadioButton();
			this.textBoxAlertDays = new System.Windows.Forms.TextBox();
			this.checkBoxAlertDaily = new System.Windows.Forms.CheckBox();
			this.groupBoxAlerts = new System.Windows.Forms.GroupBox();
			this.labelPriorDives = new System.Windows.Forms.Label();
			this.textBoxPriorDives = new System.Windows.Forms.TextBox();
			this.labelPriorTime = new System.Windows.Forms.Label();
			this.textBoxPriorTime = new System.Windows.Forms.TextBox();
			this.labelBloodType = new System.Windows.Forms.Label();
			this.textBoxBloodType = new System.Windows.Forms.TextBox();
			this.labelAllergies = new System.Windows.Forms.Label();
			this.textBoxAllergies = new System.Windows.Forms.TextBox();
			this.labelCondition = new System.Windows.Forms.Label();
			this.textBoxCondition = new System.Windows.Forms.TextBox();
			this.labelContactName = new System.Windows.Forms.Label();
			this.textBoxContactName = new System.Windows.Forms.TextBox();
			this.labelContactPhone = new System.Windows.Forms.Label();
			this.textBoxContactPhone = new System.Windows.Forms.TextBox();
			this.labelInsuranceCompany = new System.Windows.Forms.Label();
			this.textBoxInsuranceCompany = new System.Windows.Forms.TextBox();
			this.labelInsurancePolicy = new System.Windows.Forms.Label();
			this.textBoxInsurancePolicy = new System.Windows.Forms.TextBox();
			this.labelInsurancePhone = new System.Windows.Forms.Label();
			this.textBoxInsurancePhone = new System.Windows.Forms.TextBox();
			this.labelInsuranceContact = new System.Windows.Forms.Label();
			this.textBoxInsuranceContact = new System.Windows.Forms.TextBox();
			this.labelInsuranceAddress = new System.Windows.Forms.Label();
			this.textBoxInsuranceAddress = new System.Windows.Forms.TextBox();
			this.labelInsuranceEmail = new System.Windows.Forms.Label();
			this.textBoxInsuranceEmail = new System.Windows.Forms.TextBox();
			this.labelInsuranceStart = new System.Windows.Forms.Label();
			this.dateTimePickerInsuranceStart = new System.Windows.Forms.DateTimePicker();
			this.labelInsuranceEnd = new System.Windows.Forms.Label();
			this.dateTimePickerInsuranceEnd = new System.Windows.Forms.DateTimePicker();
			this.columnOrganisation = new System.Windows.Forms.ColumnHeader();
			this.columnQualification = new System.Windows.Forms.ColumnHeader();
			this.columnQualificationDate = new System.Windows.Forms.ColumnHeader();
			this.listViewQualifications = new System.Windows.Forms.ListView();
			this.labelOrganisation = new System.Windows.Forms.Label();
			this.comboBoxOrganisation = new System.Windows.Forms.ComboBox();
			this.labelQualificationName = new System.Windows.Forms.Label();
			this.comboBoxQualification = new System.Windows.Forms.ComboBox();
			this.labelQualificationDate = new System.Windows.Forms.Label();
			this.dateTimePickerQualificationDate = new System.Windows.Forms.DateTimePicker();
			this.labelQualificationNo = new System.Windows.Forms.Label();
			this.textBoxQualificationNo = new System.Windows.Forms.TextBox();
			this.labelInstructor = new System.Windows.Forms.Label();
			this.textBoxInstructor = new System.Windows.Forms.TextBox();
			this.labelDiveCentre = new System.Windows.Forms.Label();
			this.textBoxDiveCentre = new System.Windows.Forms.TextBox();
			this.checkBoxExpires = new System.Windows.Forms.CheckBox();
			this.dateTimePickerExpiryDate = new System.Windows.Forms.DateTimePicker();
			this.labelComments = new System.Windows.Forms.Label();
			this.textBoxComments = new System.Windows.Forms.TextBox();
			this.buttonQualificationNew = new System.Windows.Forms.Button();
			this.buttonQualificationSave = new System.Windows.Forms.Button();
			this.buttonQualificationDelete = new System.Windows.Forms.Button();
			this.tabPageDiver = new System.Windows.Forms.TabPage();
			this.tabPageOptions = new System.Windows.Forms.TabPage();
			this.tabPageEmergency = new System.Windows.Forms.TabPage();
			this.tabPageQualifications = new System.Windows.Forms.TabPage();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.tabPageDiver.SuspendLayout();
			this.tabPageOptions.SuspendLayout();
			this.tabPageEmergency.SuspendLayout();
			this.tabPageQualifications.SuspendLayout();
			this.groupBoxAlerts.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.AutoSize = true;
			this.labelName.Location = new System.Drawing.Point(8, 15);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(32, 16);
			this.labelName.TabIndex = 0;
			this.labelName.Text = "Name";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(120, 12);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(256, 20);
			this.textBoxName.TabIndex = 1;
			this.textBoxName.Text = "";
			// 
			// checkBoxUsePassword
			// 
			this.checkBoxUsePassword.Location = new System.Drawing.Point(8, 40);
			this.checkBoxUsePassword.Name = "checkBoxUsePassword";
			this.checkBoxUsePassword.Size = new System.Drawing.Size(104, 20);
			this.checkBoxUsePassword.TabIndex = 2;
			this.checkBoxUsePassword.Text = "Use password";
			this.checkBoxUsePassword.CheckedChanged += new System.EventHandler(this.checkBoxUsePassword_CheckedChanged);
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(120, 40);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.Size = new System.Drawing.Size(256, 20);
			this.textBoxPassword.TabIndex = 3;
			this.textBoxPassword.Text = "";
			// 
			// labelUnit
			// 
			this.labelUnit.AutoSize = true;
			this.labelUnit.Location = new System.Drawing.Point(8, 71);
			this.labelUnit.Name = "labelUnit";
			this.labelUnit.Size = new System.Drawing.Size(30, 16);
			this.labelUnit.TabIndex = 4;
			this.labelUnit.Text = "Units";
			// 
			// radioButtonMetric
			// 
			this.radioButtonMetric.Location = new System.Drawing.Point(120, 68);
			this.radioButtonMetric.Name = "radioButtonMetric";
			this.radioButtonMetric.Size = new System.Drawing.Size(80, 20);
			this.radioButtonMetric.TabIndex = 5;
			this.radioButtonMetric.Text = "Metric";
			this.radioButtonMetric.CheckedChanged += new System.EventHandler(this.radioButtonMetric_CheckedChanged);
			// 
			// radioButtonImperial
			// 
			this.radioButtonImperial.Location = new System.Drawing.Point(208, 68);
			this.radioButtonImperial.Name = "radioButtonImperial";
			this.radioButtonImperial.Size = new System.Drawing.Size(80, 20);
			this.radioButtonImperial.TabIndex = 6;
			this.radioButtonImperial.Text = "Imperial";
			// 
			// labelTable
			// 
			this.labelTable.AutoSize = true;
			this.labelTable.Location = new System.Drawing.Point(8, 99);
			this.labelTable.Name = "labelTable";
			this.labelTable.Size = new System.Drawing.Size(68, 16);
			this.labelTable.TabIndex = 7;
			this.labelTable.Text = "Default table";
			// 
			// comboBoxTable
			// 
			this.comboBoxTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTable.Location = new System.Drawing.Point(120, 96);
			this.comboBoxTable.Name = "comboBoxTable";
			this.comboBoxTable.Size = new System.Drawing.Size(256, 21);
			this.comboBoxTable.TabIndex = 8;
			// 
			// checkBoxAutoCalc
			// 
			this.checkBoxAutoCalc.Location = new System.Drawing.Point(8, 12);
			this.checkBoxAutoCalc.Name = "checkBoxAutoCalc";
			this.checkBoxAutoCalc.Size = new System.Drawing.Size(368, 20);
			this.checkBoxAutoCalc.TabIndex = 0;
			this.checkBoxAutoCalc.Text = "Calculate pressure groups automatically";
			// 
			// checkBoxDeco
			// 
			this.checkBoxDeco.Location = new System.Drawing.Point(8, 36);
			this.checkBoxDeco.Name = "checkBoxDeco";
			this.checkBoxDeco.Size = new System.Drawing.Size(368, 20);
			this.checkBoxDeco.TabIndex = 1;
			this.checkBoxDeco.Text = "Record decompression stops";
			// 
			// checkBoxGas
			// 
			this.checkBoxGas.Location = new System.Drawing.Point(8, 60);
			this.checkBoxGas.Name = "checkBoxGas";
			this.checkBoxGas.Size = new System.Drawing.Size(368, 20);
			this.checkBoxGas.TabIndex = 2;
			this.checkBoxGas.Text = "Record gas and tanks";
			// 
			// checkBoxSupportLock
			// 
			this.checkBoxSupportLock.Location = new System.Drawing.Point(8, 84);
			this.checkBoxSupportLock.Name = "checkBoxSupportLock";
			this.checkBoxSupportLock.Size = new System.Drawing.Size(368, 20);
			this.checkBoxSupportLock.TabIndex = 3;
			this.checkBoxSupportLock.Text = "Allow dives to be locked";
			// 
			// radioButtonAlertOneDay
			// 
			this.radioButtonAlertOneDay.Location = new System.Drawing.Point(8, 20);
			this.radioButtonAlertOneDay.Name = "radioButtonAlertOneDay";
			this.radioButtonAlertOneDay.Size = new System.Drawing.Size(352, 20);
			this.radioButtonAlertOneDay.TabIndex = 4;
			this.radioButtonAlertOneDay.Text = "Alert one day before a date falls due";
			// 
			// radioButtonAlertDays
			// 
			this.radioButtonAlertDays.Location = new System.Drawing.Point(8, 44);
			this.radioButtonAlertDays.Name = "radioButtonAlertDays";
			this.radioButtonAlertDays.Size = new System.Drawing.Size(184, 20);
			this.radioButtonAlertDays.TabIndex = 5;
			this.radioButtonAlertDays.Text = "Alert this many days before:";
			// 
			// textBoxAlertDays
			// 
			this.textBoxAlertDays.Location = new System.Drawing.Point(200, 44);
			this.textBoxAlertDays.Name = "textBoxAlertDays";
			this.textBoxAlertDays.Size = new System.Drawing.Size(48, 20);
			this.textBoxAlertDays.TabIndex = 6;
			this.textBoxAlertDays.Text = "";
			// 
			// checkBoxAlertDaily
			// 
			this.checkBoxAlertDaily.Location = new System.Drawing.Point(8, 68);
			this.checkBoxAlertDaily.Name = "checkBoxAlertDaily";
			this.checkBoxAlertDaily.Size = new System.Drawing.Size(352, 20);
			this.checkBoxAlertDaily.TabIndex = 7;
			this.checkBoxAlertDaily.Text = "Show alerts daily";
			// 
			// groupBoxAlerts
			// 
			this.groupBoxAlerts.Controls.Add(this.checkBoxAlertDaily);
			this.groupBoxAlerts.Controls.Add(this.textBoxAlertDays);
			this.groupBoxAlerts.Controls.Add(this.radioButtonAlertDays);
			this.groupBoxAlerts.Controls.Add(this.radioButtonAlertOneDay);
			this.groupBoxAlerts.Location = new System.Drawing.Point(8, 112);
			this.groupBoxAlerts.Name = "groupBoxAlerts";
			this.groupBoxAlerts.Size = new System.Drawing.Size(368, 96);
			this.groupBoxAlerts.TabIndex = 8;
			this.groupBoxAlerts.TabStop = false;
			this.groupBoxAlerts.Text = "Alerts";
			// 
			// labelPriorDives
			// 
			this.labelPriorDives.AutoSize = true;
			this.labelPriorDives.Location = new System.Drawing.Point(8, 223);
			this.labelPriorDives.Name = "labelPriorDives";
			this.labelPriorDives.Size = new System.Drawing.Size(150, 16);
			this.labelPriorDives.TabIndex = 9;
			this.labelPriorDives.Text = "Dives logged before this log";
			// 
			// textBoxPriorDives
			// 
			this.textBoxPriorDives.Location = new System.Drawing.Point(240, 220);
			this.textBoxPriorDives.Name = "textBoxPriorDives";
			this.textBoxPriorDives.Size = new System.Drawing.Size(64, 20);
			this.textBoxPriorDives.TabIndex = 10;
			this.textBoxPriorDives.Text = "";
			// 
			// labelPriorTime
			// 
			this.labelPriorTime.AutoSize = true;
			this.labelPriorTime.Location = new System.Drawing.Point(8, 251);
			this.labelPriorTime.Name = "labelPriorTime";
			this.labelPriorTime.Size = new System.Drawing.Size(180, 16);
			this.labelPriorTime.TabIndex = 11;
			this.labelPriorTime.Text = "Dive time before this log (minutes)";
			// 
			// textBoxPriorTime
			// 
			this.textBoxPriorTime.Location = new System.Drawing.Point(240, 248);
			this.textBoxPriorTime.Name = "textBoxPriorTime";
			this.textBoxPriorTime.Size = new System.Drawing.Size(64, 20);
			this.textBoxPriorTime.TabIndex = 12;
			this.textBoxPriorTime.Text = "";
			// 
			// labelBloodType
			// 
			this.labelBloodType.AutoSize = true;
			this.labelBloodType.Location = new System.Drawing.Point(8, 11);
			this.labelBloodType.Name = "labelBloodType";
			this.labelBloodType.Size = new System.Drawing.Size(100, 16);
			this.labelBloodType.TabIndex = 0;
			this.labelBloodType.Text = "Blood type";
			// 
			// textBoxBloodType
			// 
			this.textBoxBloodType.Location = new System.Drawing.Point(120, 8);
			this.textBoxBloodType.Name = "textBoxBloodType";
			this.textBoxBloodType.Size = new System.Drawing.Size(256, 20);
			this.textBoxBloodType.TabIndex = 1;
			this.textBoxBloodType.Text = "";
			// 
			// labelAllergies
			// 
			this.labelAllergies.AutoSize = true;
			this.labelAllergies.Location = new System.Drawing.Point(8, 33);
			this.labelAllergies.Name = "labelAllergies";
			this.labelAllergies.Size = new System.Drawing.Size(100, 16);
			this.labelAllergies.TabIndex = 2;
			this.labelAllergies.Text = "Allergies";
			// 
			// textBoxAllergies
			// 
			this.textBoxAllergies.Location = new System.Drawing.Point(120, 30);
			this.textBoxAllergies.Name = "textBoxAllergies";
			this.textBoxAllergies.Size = new System.Drawing.Size(256, 20);
			this.textBoxAllergies.TabIndex = 3;
			this.textBoxAllergies.Text = "";
			// 
			// labelCondition
			// 
			this.labelCondition.AutoSize = true;
			this.labelCondition.Location = new System.Drawing.Point(8, 55);
			this.labelCondition.Name = "labelCondition";
			this.labelCondition.Size = new System.Drawing.Size(100, 16);
			this.labelCondition.TabIndex = 4;
			this.labelCondition.Text = "Medical condition";
			// 
			// textBoxCondition
			// 
			this.textBoxCondition.Location = new System.Drawing.Point(120, 52);
			this.textBoxCondition.Name = "textBoxCondition";
			this.textBoxCondition.Size = new System.Drawing.Size(256, 20);
			this.textBoxCondition.TabIndex = 5;
			this.textBoxCondition.Text = "";
			// 
			// labelContactName
			// 
			this.labelContactName.AutoSize = true;
			this.labelContactName.Location = new System.Drawing.Point(8, 77);
			this.labelContactName.Name = "labelContactName";
			this.labelContactName.Size = new System.Drawing.Size(100, 16);
			this.labelContactName.TabIndex = 6;
			this.labelContactName.Text = "Contact name";
			// 
			// textBoxContactName
			// 
			this.textBoxContactName.Location = new System.Drawing.Point(120, 74);
			this.textBoxContactName.Name = "textBoxContactName";
			this.textBoxContactName.Size = new System.Drawing.Size(256, 20);
			this.textBoxContactName.TabIndex = 7;
			this.textBoxContactName.Text = "";
			// 
			// labelContactPhone
			// 
			this.labelContactPhone.AutoSize = true;
			this.labelContactPhone.Location = new System.Drawing.Point(8, 99);
			this.labelContactPhone.Name = "labelContactPhone";
			this.labelContactPhone.Size = new System.Drawing.Size(100, 16);
			this.labelContactPhone.TabIndex = 8;
			this.labelContactPhone.Text = "Contact phone";
			// 
			// textBoxContactPhone
			// 
			this.textBoxContactPhone.Location = new System.Drawing.Point(120, 96);
			this.textBoxContactPhone.Name = "textBoxContactPhone";
			this.textBoxContactPhone.Size = new System.Drawing.Size(256, 20);
			this.textBoxContactPhone.TabIndex = 9;
			this.textBoxContactPhone.Text = "";
			// 
			// labelInsuranceCompany
			// 
			this.labelInsuranceCompany.AutoSize = true;
			this.labelInsuranceCompany.Location = new System.Drawing.Point(8, 121);
			this.labelInsuranceCompany.Name = "labelInsuranceCompany";
			this.labelInsuranceCompany.Size = new System.Drawing.Size(100, 16);
			this.labelInsuranceCompany.TabIndex = 10;
			this.labelInsuranceCompany.Text = "Insurance company";
			// 
			// textBoxInsuranceCompany
			// 
			this.textBoxInsuranceCompany.Location = new System.Drawing.Point(120, 118);
			this.textBoxInsuranceCompany.Name = "textBoxInsuranceCompany";
			this.textBoxInsuranceCompany.Size = new System.Drawing.Size(256, 20);
			this.textBoxInsuranceCompany.TabIndex = 11;
			this.textBoxInsuranceCompany.Text = "";
			// 
			// labelInsurancePolicy
			// 
			this.labelInsurancePolicy.AutoSize = true;
			this.labelInsurancePolicy.Location = new System.Drawing.Point(8, 143);
			this.labelInsurancePolicy.Name = "labelInsurancePolicy";
			this.labelInsurancePolicy.Size = new System.Drawing.Size(100, 16);
			this.labelInsurancePolicy.TabIndex = 12;
			this.labelInsurancePolicy.Text = "Policy number";
			// 
			// textBoxInsurancePolicy
			// 
			this.textBoxInsurancePolicy.Location = new System.Drawing.Point(120, 140);
			this.textBoxInsurancePolicy.Name = "textBoxInsurancePolicy";
			this.textBoxInsurancePolicy.Size = new System.Drawing.Size(256, 20);
			this.textBoxInsurancePolicy.TabIndex = 13;
			this.textBoxInsurancePolicy.Text = "";
			// 
			// labelInsurancePhone
			// 
			this.labelInsurancePhone.AutoSize = true;
			this.labelInsurancePhone.Location = new System.Drawing.Point(8, 165);
			this.labelInsurancePhone.Name = "labelInsurancePhone";
			this.labelInsurancePhone.Size = new System.Drawing.Size(100, 16);
			this.labelInsurancePhone.TabIndex = 14;
			this.labelInsurancePhone.Text = "Insurance phone";
			// 
			// textBoxInsurancePhone
			// 
			this.textBoxInsurancePhone.Location = new System.Drawing.Point(120, 162);
			this.textBoxInsurancePhone.Name = "textBoxInsurancePhone";
			this.textBoxInsurancePhone.Size = new System.Drawing.Size(256, 20);
			this.textBoxInsurancePhone.TabIndex = 15;
			this.textBoxInsurancePhone.Text = "";
			// 
			// labelInsuranceContact
			// 
			this.labelInsuranceContact.AutoSize = true;
			this.labelInsuranceContact.Location = new System.Drawing.Point(8, 187);
			this.labelInsuranceContact.Name = "labelInsuranceContact";
			this.labelInsuranceContact.Size = new System.Drawing.Size(100, 16);
			this.labelInsuranceContact.TabIndex = 16;
			this.labelInsuranceContact.Text = "Insurance contact";
			// 
			// textBoxInsuranceContact
			// 
			this.textBoxInsuranceContact.Location = new System.Drawing.Point(120, 184);
			this.textBoxInsuranceContact.Name = "textBoxInsuranceContact";
			this.textBoxInsuranceContact.Size = new System.Drawing.Size(256, 20);
			this.textBoxInsuranceContact.TabIndex = 17;
			this.textBoxInsuranceContact.Text = "";
			// 
			// labelInsuranceAddress
			// 
			this.labelInsuranceAddress.AutoSize = true;
			this.labelInsuranceAddress.Location = new System.Drawing.Point(8, 209);
			this.labelInsuranceAddress.Name = "labelInsuranceAddress";
			this.labelInsuranceAddress.Size = new System.Drawing.Size(100, 16);
			this.labelInsuranceAddress.TabIndex = 18;
			this.labelInsuranceAddress.Text = "Insurance address";
			// 
			// textBoxInsuranceAddress
			// 
			this.textBoxInsuranceAddress.Location = new System.Drawing.Point(120, 206);
			this.textBoxInsuranceAddress.Name = "textBoxInsuranceAddress";
			this.textBoxInsuranceAddress.Size = new System.Drawing.Size(256, 20);
			this.textBoxInsuranceAddress.TabIndex = 19;
			this.textBoxInsuranceAddress.Text = "";
			// 
			// labelInsuranceEmail
			// 
			this.labelInsuranceEmail.AutoSize = true;
			this.labelInsuranceEmail.Location = new System.Drawing.Point(8, 231);
			this.labelInsuranceEmail.Name = "labelInsuranceEmail";
			this.labelInsuranceEmail.Size = new System.Drawing.Size(100, 16);
			this.labelInsuranceEmail.TabIndex = 20;
			this.labelInsuranceEmail.Text = "Insurance email";
			// 
			// textBoxInsuranceEmail
			// 
			this.textBoxInsuranceEmail.Location = new System.Drawing.Point(120, 228);
			this.textBoxInsuranceEmail.Name = "textBoxInsuranceEmail";
			this.textBoxInsuranceEmail.Size = new System.Drawing.Size(256, 20);
			this.textBoxInsuranceEmail.TabIndex = 21;
			this.textBoxInsuranceEmail.Text = "";
			// 
			// labelInsuranceStart
			// 
			this.labelInsuranceStart.AutoSize = true;
			this.labelInsuranceStart.Location = new System.Drawing.Point(8, 253);
			this.labelInsuranceStart.Name = "labelInsuranceStart";
			this.labelInsuranceStart.Size = new System.Drawing.Size(100, 16);
			this.labelInsuranceStart.TabIndex = 22;
			this.labelInsuranceStart.Text = "Insurance start";
			// 
			// dateTimePickerInsuranceStart
			// 
			this.dateTimePickerInsuranceStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerInsuranceStart.Location = new System.Drawing.Point(120, 250);
			this.dateTimePickerInsuranceStart.Name = "dateTimePickerInsuranceStart";
			this.dateTimePickerInsuranceStart.Size = new System.Drawing.Size(120, 20);
			this.dateTimePickerInsuranceStart.TabIndex = 23;
			// 
			// labelInsuranceEnd
			// 
			this.labelInsuranceEnd.AutoSize = true;
			this.labelInsuranceEnd.Location = new System.Drawing.Point(8, 275);
			this.labelInsuranceEnd.Name = "labelInsuranceEnd";
			this.labelInsuranceEnd.Size = new System.Drawing.Size(100, 16);
			this.labelInsuranceEnd.TabIndex = 24;
			this.labelInsuranceEnd.Text = "Insurance end";
			// 
			// dateTimePickerInsuranceEnd
			// 
			this.dateTimePickerInsuranceEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerInsuranceEnd.Location = new System.Drawing.Point(120, 272);
			this.dateTimePickerInsuranceEnd.Name = "dateTimePickerInsuranceEnd";
			this.dateTimePickerInsuranceEnd.Size = new System.Drawing.Size(120, 20);
			this.dateTimePickerInsuranceEnd.TabIndex = 25;
			// 
			// listViewQualifications
			// 
			this.listViewQualifications.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																		this.columnOrganisation,
																		this.columnQualification,
																		this.columnQualificationDate});
			this.listViewQualifications.FullRowSelect = true;
			this.listViewQualifications.HideSelection = false;
			this.listViewQualifications.Location = new System.Drawing.Point(8, 8);
			this.listViewQualifications.MultiSelect = false;
			this.listViewQualifications.Name = "listViewQualifications";
			this.listViewQualifications.Size = new System.Drawing.Size(376, 104);
			this.listViewQualifications.TabIndex = 0;
			this.listViewQualifications.View = System.Windows.Forms.View.Details;
			this.listViewQualifications.SelectedIndexChanged += new System.EventHandler(this.listViewQualifications_SelectedIndexChanged);
			// 
			// columnOrganisation
			// 
			this.columnOrganisation.Text = "Organisation";
			this.columnOrganisation.Width = 100;
			// 
			// columnQualification
			// 
			this.columnQualification.Text = "Qualification";
			this.columnQualification.Width = 170;
			// 
			// columnQualificationDate
			// 
			this.columnQualificationDate.Text = "Date";
			this.columnQualificationDate.Width = 80;
			// 
			// labelOrganisation
			// 
			this.labelOrganisation.AutoSize = true;
			this.labelOrganisation.Location = new System.Drawing.Point(8, 123);
			this.labelOrganisation.Name = "labelOrganisation";
			this.labelOrganisation.Size = new System.Drawing.Size(66, 16);
			this.labelOrganisation.TabIndex = 1;
			this.labelOrganisation.Text = "Organisation";
			// 
			// comboBoxOrganisation
			// 
			this.comboBoxOrganisation.Location = new System.Drawing.Point(88, 120);
			this.comboBoxOrganisation.Name = "comboBoxOrganisation";
			this.comboBoxOrganisation.Size = new System.Drawing.Size(104, 21);
			this.comboBoxOrganisation.TabIndex = 2;
			this.comboBoxOrganisation.TextChanged += new System.EventHandler(this.comboBoxOrganisation_TextChanged);
			// 
			// labelQualificationName
			// 
			this.labelQualificationName.AutoSize = true;
			this.labelQualificationName.Location = new System.Drawing.Point(200, 123);
			this.labelQualificationName.Name = "labelQualificationName";
			this.labelQualificationName.Size = new System.Drawing.Size(30, 16);
			this.labelQualificationName.TabIndex = 3;
			this.labelQualificationName.Text = "Level";
			// 
			// comboBoxQualification
			// 
			this.comboBoxQualification.Location = new System.Drawing.Point(264, 120);
			this.comboBoxQualification.Name = "comboBoxQualification";
			this.comboBoxQualification.Size = new System.Drawing.Size(120, 21);
			this.comboBoxQualification.TabIndex = 4;
			// 
			// labelQualificationDate
			// 
			this.labelQualificationDate.AutoSize = true;
			this.labelQualificationDate.Location = new System.Drawing.Point(8, 149);
			this.labelQualificationDate.Name = "labelQualificationDate";
			this.labelQualificationDate.Size = new System.Drawing.Size(28, 16);
			this.labelQualificationDate.TabIndex = 5;
			this.labelQualificationDate.Text = "Date";
			// 
			// dateTimePickerQualificationDate
			// 
			this.dateTimePickerQualificationDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerQualificationDate.Location = new System.Drawing.Point(88, 146);
			this.dateTimePickerQualificationDate.Name = "dateTimePickerQualificationDate";
			this.dateTimePickerQualificationDate.Size = new System.Drawing.Size(104, 20);
			this.dateTimePickerQualificationDate.TabIndex = 6;
			// 
			// labelQualificationNo
			// 
			this.labelQualificationNo.AutoSize = true;
			this.labelQualificationNo.Location = new System.Drawing.Point(200, 149);
			this.labelQualificationNo.Name = "labelQualificationNo";
			this.labelQualificationNo.Size = new System.Drawing.Size(42, 16);
			this.labelQualificationNo.TabIndex = 7;
			this.labelQualificationNo.Text = "Number";
			// 
			// textBoxQualificationNo
			// 
			this.textBoxQualificationNo.Location = new System.Drawing.Point(264, 146);
			this.textBoxQualificationNo.Name = "textBoxQualificationNo";
			this.textBoxQualificationNo.Size = new System.Drawing.Size(120, 20);
			this.textBoxQualificationNo.TabIndex = 8;
			this.textBoxQualificationNo.Text = "";
			// 
			// labelInstructor
			// 
			this.labelInstructor.AutoSize = true;
			this.labelInstructor.Location = new System.Drawing.Point(8, 175);
			this.labelInstructor.Name = "labelInstructor";
			this.labelInstructor.Size = new System.Drawing.Size(52, 16);
			this.labelInstructor.TabIndex = 9;
			this.labelInstructor.Text = "Instructor";
			// 
			// textBoxInstructor
			// 
			this.textBoxInstructor.Location = new System.Drawing.Point(88, 172);
			this.textBoxInstructor.Name = "textBoxInstructor";
			this.textBoxInstructor.Size = new System.Drawing.Size(104, 20);
			this.textBoxInstructor.TabIndex = 10;
			this.textBoxInstructor.Text = "";
			// 
			// labelDiveCentre
			// 
			this.labelDiveCentre.AutoSize = true;
			this.labelDiveCentre.Location = new System.Drawing.Point(200, 175);
			this.labelDiveCentre.Name = "labelDiveCentre";
			this.labelDiveCentre.Size = new System.Drawing.Size(60, 16);
			this.labelDiveCentre.TabIndex = 11;
			this.labelDiveCentre.Text = "Dive centre";
			// 
			// textBoxDiveCentre
			// 
			this.textBoxDiveCentre.Location = new System.Drawing.Point(264, 172);
			this.textBoxDiveCentre.Name = "textBoxDiveCentre";
			this.textBoxDiveCentre.Size = new System.Drawing.Size(120, 20);
			this.textBoxDiveCentre.TabIndex = 12;
			this.textBoxDiveCentre.Text = "";
			// 
			// checkBoxExpires
			// 
			this.checkBoxExpires.Location = new System.Drawing.Point(8, 198);
			this.checkBoxExpires.Name = "checkBoxExpires";
			this.checkBoxExpires.Size = new System.Drawing.Size(76, 20);
			this.checkBoxExpires.TabIndex = 13;
			this.checkBoxExpires.Text = "Expires";
			this.checkBoxExpires.CheckedChanged += new System.EventHandler(this.checkBoxExpires_CheckedChanged);
			// 
			// dateTimePickerExpiryDate
			// 
			this.dateTimePickerExpiryDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerExpiryDate.Location = new System.Drawing.Point(88, 198);
			this.dateTimePickerExpiryDate.Name = "dateTimePickerExpiryDate";
			this.dateTimePickerExpiryDate.Size = new System.Drawing.Size(104, 20);
			this.dateTimePickerExpiryDate.TabIndex = 14;
			// 
			// labelComments
			// 
			this.labelComments.AutoSize = true;
			this.labelComments.Location = new System.Drawing.Point(8, 227);
			this.labelComments.Name = "labelComments";
			this.labelComments.Size = new System.Drawing.Size(56, 16);
			this.labelComments.TabIndex = 15;
			this.labelComments.Text = "Comments";
			// 
			// textBoxComments
			// 
			this.textBoxComments.Location = new System.Drawing.Point(88, 224);
			this.textBoxComments.Name = "textBoxComments";
			this.textBoxComments.Size = new System.Drawing.Size(296, 20);
			this.textBoxComments.TabIndex = 16;
			this.textBoxComments.Text = "";
			// 
			// buttonQualificationNew
			// 
			this.buttonQualificationNew.Location = new System.Drawing.Point(148, 252);
			this.buttonQualificationNew.Name = "buttonQualificationNew";
			this.buttonQualificationNew.TabIndex = 17;
			this.buttonQualificationNew.Text = "&New";
			this.buttonQualificationNew.Click += new System.EventHandler(this.buttonQualificationNew_Click);
			// 
			// buttonQualificationSave
			// 
			this.buttonQualificationSave.Location = new System.Drawing.Point(228, 252);
			this.buttonQualificationSave.Name = "buttonQualificationSave";
			this.buttonQualificationSave.TabIndex = 18;
			this.buttonQualificationSave.Text = "&Save";
			this.buttonQualificationSave.Click += new System.EventHandler(this.buttonQualificationSave_Click);
			// 
			// buttonQualificationDelete
			// 
			this.buttonQualificationDelete.Location = new System.Drawing.Point(308, 252);
			this.buttonQualificationDelete.Name = "buttonQualificationDelete";
			this.buttonQualificationDelete.TabIndex = 19;
			this.buttonQualificationDelete.Text = "&Delete";
			this.buttonQualificationDelete.Click += new System.EventHandler(this.buttonQualificationDelete_Click);
			// 
			// tabPageDiver
			// 
			this.tabPageDiver.Controls.Add(this.comboBoxTable);
			this.tabPageDiver.Controls.Add(this.labelTable);
			this.tabPageDiver.Controls.Add(this.radioButtonImperial);
			this.tabPageDiver.Controls.Add(this.radioButtonMetric);
			this.tabPageDiver.Controls.Add(this.labelUnit);
			this.tabPageDiver.Controls.Add(this.textBoxPassword);
			this.tabPageDiver.Controls.Add(this.checkBoxUsePassword);
			this.tabPageDiver.Controls.Add(this.textBoxName);
			this.tabPageDiver.Controls.Add(this.labelName);
			this.tabPageDiver.Location = new System.Drawing.Point(4, 22);
			this.tabPageDiver.Name = "tabPageDiver";
			this.tabPageDiver.Size = new System.Drawing.Size(392, 310);
			this.tabPageDiver.TabIndex = 0;
			this.tabPageDiver.Text = "Diver";
			// 
			// tabPageOptions
			// 
			this.tabPageOptions.Controls.Add(this.textBoxPriorTime);
			this.tabPageOptions.Controls.Add(this.labelPriorTime);
			this.tabPageOptions.Controls.Add(this.textBoxPriorDives);
			this.tabPageOptions.Controls.Add(this.labelPriorDives);
			this.tabPageOptions.Controls.Add(this.groupBoxAlerts);
			this.tabPageOptions.Controls.Add(this.checkBoxSupportLock);
			this.tabPageOptions.Controls.Add(this.checkBoxGas);
			this.tabPageOptions.Controls.Add(this.checkBoxDeco);
			this.tabPageOptions.Controls.Add(this.checkBoxAutoCalc);
			this.tabPageOptions.Location = new System.Drawing.Point(4, 22);
			this.tabPageOptions.Name = "tabPageOptions";
			this.tabPageOptions.Size = new System.Drawing.Size(392, 310);
			this.tabPageOptions.TabIndex = 1;
			this.tabPageOptions.Text = "Options";
			// 
			// tabPageEmergency
			// 
			this.tabPageEmergency.Controls.Add(this.dateTimePickerInsuranceEnd);
			this.tabPageEmergency.Controls.Add(this.labelInsuranceEnd);
			this.tabPageEmergency.Controls.Add(this.dateTimePickerInsuranceStart);
			this.tabPageEmergency.Controls.Add(this.labelInsuranceStart);
			this.tabPageEmergency.Controls.Add(this.textBoxInsuranceEmail);
			this.tabPageEmergency.Controls.Add(this.labelInsuranceEmail);
			this.tabPageEmergency.Controls.Add(this.textBoxInsuranceAddress);
			this.tabPageEmergency.Controls.Add(this.labelInsuranceAddress);
			this.tabPageEmergency.Controls.Add(this.textBoxInsuranceContact);
			this.tabPageEmergency.Controls.Add(this.labelInsuranceContact);
			this.tabPageEmergency.Controls.Add(this.textBoxInsurancePhone);
			this.tabPageEmergency.Controls.Add(this.labelInsurancePhone);
			this.tabPageEmergency.Controls.Add(this.textBoxInsurancePolicy);
			this.tabPageEmergency.Controls.Add(this.labelInsurancePolicy);
			this.tabPageEmergency.Controls.Add(this.textBoxInsuranceCompany);
			this.tabPageEmergency.Controls.Add(this.labelInsuranceCompany);
			this.tabPageEmergency.Controls.Add(this.textBoxContactPhone);
			this.tabPageEmergency.Controls.Add(this.labelContactPhone);
			this.tabPageEmergency.Controls.Add(this.textBoxContactName);
			this.tabPageEmergency.Controls.Add(this.labelContactName);
			this.tabPageEmergency.Controls.Add(this.textBoxCondition);
			this.tabPageEmergency.Controls.Add(this.labelCondition);
			this.tabPageEmergency.Controls.Add(this.textBoxAllergies);
			this.tabPageEmergency.Controls.Add(this.labelAllergies);
			this.tabPageEmergency.Controls.Add(this.textBoxBloodType);
			this.tabPageEmergency.Controls.Add(this.labelBloodType);
			this.tabPageEmergency.Location = new System.Drawing.Point(4, 22);
			this.tabPageEmergency.Name = "tabPageEmergency";
			this.tabPageEmergency.Size = new System.Drawing.Size(392, 310);
			this.tabPageEmergency.TabIndex = 2;
			this.tabPageEmergency.Text = "Emergency";
			// 
			// tabPageQualifications
			// 
			this.tabPageQualifications.Controls.Add(this.buttonQualificationDelete);
			this.tabPageQualifications.Controls.Add(this.buttonQualificationSave);
			this.tabPageQualifications.Controls.Add(this.buttonQualificationNew);
			this.tabPageQualifications.Controls.Add(this.textBoxComments);
			this.tabPageQualifications.Controls.Add(this.labelComments);
			this.tabPageQualifications.Controls.Add(this.dateTimePickerExpiryDate);
			this.tabPageQualifications.Controls.Add(this.checkBoxExpires);
			this.tabPageQualifications.Controls.Add(this.textBoxDiveCentre);
			this.tabPageQualifications.Controls.Add(this.labelDiveCentre);
			this.tabPageQualifications.Controls.Add(this.textBoxInstructor);
			this.tabPageQualifications.Controls.Add(this.labelInstructor);
			this.tabPageQualifications.Controls.Add(this.textBoxQualificationNo);
			this.tabPageQualifications.Controls.Add(this.labelQualificationNo);
			this.tabPageQualifications.Controls.Add(this.dateTimePickerQualificationDate);
			this.tabPageQualifications.Controls.Add(this.labelQualificationDate);
			this.tabPageQualifications.Controls.Add(this.comboBoxQualification);
			this.tabPageQualifications.Controls.Add(this.labelQualificationName);
			this.tabPageQualifications.Controls.Add(this.comboBoxOrganisation);
			this.tabPageQualifications.Controls.Add(this.labelOrganisation);
			this.tabPageQualifications.Controls.Add(this.listViewQualifications);
			this.tabPageQualifications.Location = new System.Drawing.Point(4, 22);
			this.tabPageQualifications.Name = "tabPageQualifications";
			this.tabPageQualifications.Size = new System.Drawing.Size(392, 310);
			this.tabPageQualifications.TabIndex = 3;
			this.tabPageQualifications.Text = "Qualifications";
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageDiver);
			this.tabControl.Controls.Add(this.tabPageOptions);
			this.tabControl.Controls.Add(this.tabPageEmergency);
			this.tabControl.Controls.Add(this.tabPageQualifications);
			this.tabControl.Location = new System.Drawing.Point(8, 8);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(400, 336);
			this.tabControl.TabIndex = 0;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(252, 352);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(332, 352);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// formDiverDetails
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 384);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formDiverDetails";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Diver";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.formDiverDetails_Closing);
			this.Load += new System.EventHandler(this.formDiverDetails_Load);
			this.tabControl.ResumeLayout(false);
			this.tabPageDiver.ResumeLayout(false);
			this.tabPageOptions.ResumeLayout(false);
			this.tabPageEmergency.ResumeLayout(false);
			this.tabPageQualifications.ResumeLayout(false);
			this.groupBoxAlerts.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// For a new diver, the name, password and emergency text boxes stay empty. table stays
		/// empty, so LoadTables selects the first table of the metric unit.
		/// </summary>
		private void formDiverDetails_Load(object sender, System.EventArgs e)
		{
			string table = "";
			if (mIsNew)
			{
				// The same defaults InsertDiver writes for a new diver.
				this.Text = "Diver";
				// Checking Metric here raises radioButtonMetric_CheckedChanged, which already
				// fills the table list; LoadTables below fills it again.
				radioButtonMetric.Checked = true;
				checkBoxAutoCalc.Checked = true;
				radioButtonAlertDays.Checked = true;
				textBoxAlertDays.Text = "7";
				checkBoxAlertDaily.Checked = true;
				textBoxPriorDives.Text = "0";
				textBoxPriorTime.Text = "0";
				dateTimePickerInsuranceStart.Value = DateTime.Today;
				dateTimePickerInsuranceEnd.Value = DateTime.Today;
			}
			else
			{
				this.Text = "Diver - " + mDiver.DiverName;
				textBoxName.Text = mDiver.DiverName;
				checkBoxUsePassword.Checked = mDiver.usePassword;
				textBoxPassword.Text = mDiver.password;
				// Any Unit other than "imperial", including an empty one, shows as metric, and
				// SaveDiver then writes "metric" back.
				if (mDiver.Unit == "imperial")
					radioButtonImperial.Checked = true;
				else
					radioButtonMetric.Checked = true;
				table = mDiver.DefaultTable;
				checkBoxAutoCalc.Checked = mDiver.AutoCalc;
				checkBoxDeco.Checked = mDiver.Deco;
				checkBoxGas.Checked = mDiver.Gas;
				checkBoxSupportLock.Checked = mDiver.SupportLock;
				// Alert 1 limits the alerts to dates due within a day; otherwise AlertDays applies.
				if (mDiver.Alert == 1)
					radioButtonAlertOneDay.Checked = true;
				else
					radioButtonAlertDays.Checked = true;
				// AlertDays, Dives and DiveTime are kept as text. A stored value that is not a
				// whole number loads as it is, but it blocks OK until it is corrected.
				textBoxAlertDays.Text = mDiver.AlertDays;
				checkBoxAlertDaily.Checked = mDiver.AlertDaily;
				textBoxPriorDives.Text = mDiver.Dives;
				textBoxPriorTime.Text = mDiver.DiveTime;

				Emergency em = mDiver.EmergencyDetails;
				textBoxBloodType.Text = em.BloodType;
				textBoxAllergies.Text = em.Allergies;
				textBoxCondition.Text = em.Condition;
				textBoxContactName.Text = em.ContactName;
				textBoxContactPhone.Text = em.ContactPhone;
				textBoxInsuranceCompany.Text = em.InsuranceCompany;
				textBoxInsurancePolicy.Text = em.InsurancePolicy;
				textBoxInsurancePhone.Text = em.InsurancePhone;
				textBoxInsuranceContact.Text = em.InsuranceContact;
				textBoxInsuranceAddress.Text = em.InsuranceAddress;
				textBoxInsuranceEmail.Text = em.InsuranceEmail;
				// Insurance dates that were never set show as today through SetDate, and saving
				// then stores today's date for them.
				SetDate(dateTimePickerInsuranceStart, em.InsuranceStart);
				SetDate(dateTimePickerInsuranceEnd, em.InsuranceEnd);
			}
			// Setting Checked raises CheckedChanged only when the value changes. For a new diver,
			// or an unticked stored box, this line is what disables the password box.
			textBoxPassword.Enabled = checkBoxUsePassword.Checked;
			// Runs after the unit is set, because the list holds only tables of the checked unit.
			// This fill replaces any earlier one and selects the stored table.
			LoadTables(table);

			// The organisation box is not a drop-down list, so a name typed outside these short
			// names is accepted and saved as typed.
			for (int i = 0; i < formMain.DiveOrganisationList.Count; i++)
				comboBoxOrganisation.Items.Add(formMain.DiveOrganisationList.getOrganisation(i).ShortName);
			LoadQualifications();
			// Starts with empty fields and no mQualification, so Save on this tab adds a
			// qualification until a row is picked.
			ShowQualification(null);
		}

		/// <summary>
		/// A date never set (DateTime.MinValue) lies before the earliest date a picker can show, so
		/// today is shown instead.
		/// </summary>
		private void SetDate(DateTimePicker picker, DateTime date)
		{
			if (date < picker.MinDate)
				picker.Value = DateTime.Today;
			else
				picker.Value = date;
		}

		/// <summary>
		/// Fills the table list with the dive tables of the chosen units and selects the one named
		/// tableName, or the first when none has that name.
		/// </summary>
		private void LoadTables(string tableName)
		{
			// Reads the radio buttons at call time, so callers set the unit before calling.
			string unit = radioButtonMetric.Checked ? "metric" : "imperial";
			DiveTable selected = null;
			comboBoxTable.Items.Clear();
			// Items are DiveTable objects, so SaveDiver can read Name from SelectedItem. Names
			// compare case-sensitively, and when two tables share a name the last one wins.
			for (int i = 0; i < formMain.Tables.Count; i++)
			{
				DiveTable aTable = formMain.Tables.getTable(i);
				if (aTable.Unit == unit)
				{
					comboBoxTable.Items.Add(aTable);
					if (aTable.Name == tableName)
						selected = aTable;
				}
			}
			// When no table has this unit, the list stays empty and SaveDiver then stores an empty
			// DefaultTable.
			if (selected != null)
				comboBoxTable.SelectedItem = selected;
			else if (comboBoxTable.Items.Count > 0)
				comboBoxTable.SelectedIndex = 0;
		}

		/// <summary>
		/// Switching units reloads the list for the new unit and drops the previous table choice.
		/// </summary>
		private void radioButtonMetric_CheckedChanged(object sender, System.EventArgs e)
		{
			// The other radio button changes with this one, so one handler covers both.
			LoadTables("");
		}

		/// <summary>
		/// The password text is kept while the box is disabled; SaveDiver stores it only when the
		/// box is ticked.
		/// </summary>
		private void checkBoxUsePassword_CheckedChanged(object sender, System.EventArgs e)
		{
			textBoxPassword.Enabled = checkBoxUsePassword.Checked;
		}

		/// <summary>
		/// Clears and refills the qualification list from the diver's Qualifications, keeping each
		/// Qualification in its row's Tag.
		/// </summary>
		private void LoadQualifications()
		{
			// Clearing first stops rows doubling on each reload. It also drops the selection, so
			// after a save the fields still show mQualification without a highlighted row, and the
			// next Save edits that same entry.
			listViewQualifications.Items.Clear();
			for (int i = 0; i < mDiver.DiverQualifications.Count; i++)
			{
				Qualification q = mDiver.DiverQualifications.getQualification(i);
				// Columns follow the header order: organisation, level, and the date in the
				// current culture's short date format.
				ListViewItem item = new ListViewItem(q.Organisation);
				item.SubItems.Add(q.QualificationName);
				item.SubItems.Add(q.QualificationDate.ToShortDateString());
				// The Tag lets a selected row be shown, and deleted by its ID.
				item.Tag = q;
				listViewQualifications.Items.Add(item);
			}
		}

		private void ShowQualification(Qualification q)
		{
			// mQualification decides whether the next qualification Save edits this entry or
			// creates a new one.
			mQualification = q;
			if (q == null)
			{
				comboBoxOrganisation.Text = "";
				comboBoxQualification.Text = "";
				dateTimePickerQualificationDate.Value = DateTime.Today;
				textBoxQualificationNo.Text = "";
				textBoxInstructor.Text = "";
				textBoxDiveCentre.Text = "";
				checkBoxExpires.Checked = false;
				dateTimePickerExpiryDate.Value = DateTime.Today;
				textBoxComments.Text = "";
			}
			else
			{
				comboBoxOrganisation.Text = q.Organisation;
				comboBoxQualification.Text = q.QualificationName;
				SetDate(dateTimePickerQualificationDate, q.QualificationDate);
				textBoxQualificationNo.Text = q.QualificationNo;
				textBoxInstructor.Text = q.Instructor;
				textBoxDiveCentre.Text = q.DiveCentre;
				checkBoxExpires.Checked = q.Expires;
				SetDate(dateTimePickerExpiryDate, q.ExpiryDate);
				textBoxComments.Text = q.Comments;
			}
			// Setting the organisation text does not always raise TextChanged (Mono skips it when
			// the matching item is already selected), so the levels are reloaded here as well.
			LoadLevels();
			// Runs last so the expiry picker matches the box even when Checked kept its value and
			// CheckedChanged did not fire.
			dateTimePickerExpiryDate.Enabled = checkBoxExpires.Checked;
		}

		private void comboBoxOrganisation_TextChanged(object sender, System.EventArgs e)
		{
			LoadLevels();
		}

		/// <summary>
		/// Offers the levels of the organisation whose short name is in the organisation box; the
		/// level already typed or chosen is kept.
		/// </summary>
		private void LoadLevels()
		{
			// The level text is saved before the list is cleared and put back afterwards, so a
			// level the user typed or picked survives the reload.
			string level = comboBoxQualification.Text;
			comboBoxQualification.Items.Clear();
			for (int i = 0; i < formMain.DiveOrganisationList.Count; i++)
			{
				DiveOrganisation org = formMain.DiveOrganisationList.getOrganisation(i);
				// The match is exact and case-sensitive. Text that matches no organisation leaves
				// the level list empty but still allows a typed level.
				if (org.ShortName == comboBoxOrganisation.Text)
				{
					for (int j = 0; j < org.getDiveQualificationCount(); j++)
						comboBoxQualification.Items.Add(org.getDiveQualification(j).QualificationName);
					// Only the first organisation with this short name supplies levels.
					break;
				}
			}
			comboBoxQualification.Text = level;
		}

		private void checkBoxExpires_CheckedChanged(object sender, System.EventArgs e)
		{
			dateTimePickerExpiryDate.Enabled = checkBoxExpires.Checked;
		}

		private void listViewQualifications_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Deselecting also raises this event; with nothing selected, the fields keep the last
			// qualification shown.
			if (listViewQualifications.SelectedItems.Count > 0)
				ShowQualification((Qualification)listViewQualifications.SelectedItems[0].Tag);
		}

		private void buttonQualificationNew_Click(object sender, System.EventArgs e)
		{
			// The selection is cleared first, so a SelectedIndexChanged raised by clearing finds
			// nothing to show before the fields are emptied.
			listViewQualifications.SelectedItems.Clear();
			ShowQualification(null);
			comboBoxOrganisation.Focus();
		}

		/// <summary>
		/// Writes the fields into the shown qualification, or into a new one of this diver. It is
		/// stored at once for an existing diver; for a new diver it is stored by SaveDiver, after
		/// the diver itself.
		/// </summary>
		private void buttonQualificationSave_Click(object sender, System.EventArgs e)
		{
			// Only the level is required; an empty organisation is accepted.
			if (comboBoxQualification.Text.Trim() == "")
			{
				MessageBox.Show("Please enter the qualification.", "Diver");
				return;
			}
			try
			{
				// Taken before mQualification is assigned below, because both the Add and the
				// choice of constructor depend on it.
				bool isNewQualification = mQualification == null;
				if (isNewQualification)
				{
					// The two-argument constructor keeps the diver id; the id comes from the
					// qualification counter.
					mQualification = new Qualification(-1, mDiver.ID);
					mQualification.ProvideNewID(Qualifications.getNextId());
				}
				mQualification.Organisation = comboBoxOrganisation.Text;
				mQualification.QualificationName = comboBoxQualification.Text;
				// .Date drops the time of day: a picker holding 14:30 stores midnight of the same
				// day, since the pickers show only dates.
				mQualification.QualificationDate = dateTimePickerQualificationDate.Value.Date;
				mQualification.QualificationNo = textBoxQualificationNo.Text;
				mQualification.Instructor = textBoxInstructor.Text;
				mQualification.DiveCentre = textBoxDiveCentre.Text;
				mQualification.Expires = checkBoxExpires.Checked;
				// The expiry date is stored even when Expires is unticked; for a new qualification
				// it is the picker's date, today.
				mQualification.ExpiryDate = dateTimePickerExpiryDate.Value.Date;
				mQualification.Comments = textBoxComments.Text;
				mQualification.LastUpdated = DateTime.Now;
				// Added only once. A second Save with the same mQualification edits that entry
				// rather than adding a duplicate.
				if (isNewQualification)
					mDiver.DiverQualifications.Add(mQualification);
				// For a new diver the qualification is only held in DiverQualifications and is
				// written only if the diver is saved.
				if (!mIsNew)
				{
					mQualification.Save();
					RefreshLists();
				}
				// Reloaded for both kinds of diver, so the new or changed row shows at once.
				LoadQualifications();
			}
			catch (Exception ex)
			{
				// A failure is only logged: no message is shown and the fields keep their values.
				Log.LogEntry(ex.Message, "formDiverDetails", "buttonQualificationSave_Click");
			}
		}

		private void buttonQualificationDelete_Click(object sender, System.EventArgs e)
		{
			if (listViewQualifications.SelectedItems.Count == 0)
				return;
			DialogResult result = MessageBox.Show("Do you want to delete the qualification?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			if (result == DialogResult.Yes)
			{
				try
				{
					Qualification q = (Qualification)listViewQualifications.SelectedItems[0].Tag;
					// Deletes by the ID of the selected row, whatever mQualification holds.
					// Emptying the fields afterwards makes the next Save create a new
					// qualification rather than edit the removed one.
					mDiver.DiverQualifications.DeleteQualification(q.ID);
					ShowQualification(null);
					LoadQualifications();
					// Only a stored diver's change can show in the other windows.
					if (!mIsNew)
						RefreshLists();
				}
				catch (Exception ex)
				{
					Log.LogEntry(ex.Message, "formDiverDetails", "buttonQualificationDelete_Click");
				}
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Set before Close so that the closing prompt is skipped. Cancel discards unsaved
			// edits, but not qualifications already stored from their tab.
			buttonExit = true;
			this.Close();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// When SaveDiver refuses, the window stays open with the tab holding the problem
			// selected.
			if (SaveDiver())
			{
				buttonExit = true;
				this.Close();
			}
		}

		/// <summary>
		/// Reloads the diver list that opened this window and, inside the main window, its
		/// statistics and notification panels (units, prior dives, alerts and qualification
		/// expiry all show there).
		/// </summary>
		private void RefreshLists()
		{
			// mParent may be null or already closed, so loadDiverList is called only on a list
			// that is still open.
			if (mParent != null && !mParent.IsDisposed)
				mParent.loadDiverList();
			// Only an MDI child reaches the main window; a top-level window skips its panels.
			if (this.MdiParent != null)
				((formMain)this.MdiParent).loadStatistics();
		}

		/// <summary>
		/// Validates the fields, writes them into the diver and its emergency details and stores
		/// them. Returns false, with a message, when the name is empty or taken by another diver or
		/// a number field is not a whole number.
		/// </summary>
		private bool SaveDiver()
		{
			// The trimmed name is both the one checked and the one saved.
			string name = textBoxName.Text.Trim();
			int number;
			if (name == "")
			{
				MessageBox.Show("Please enter the diver's name.", "Diver");
				tabControl.SelectedTab = tabPageDiver;
				return false;
			}
			// Names compare without case, as DiverExists does, so a diver may change the case of
			// its own name.
			if ((mIsNew || name.ToUpper() != mDiver.DiverName.ToUpper()) && formMain.DiverList.DiverExists(name))
			{
				// For example, a diver stored as "reef" and renamed "Reef" upper-cases to the same
				// name and skips DiverExists. A name held by another diver is looked up and
				// rejected.
				MessageBox.Show("A diver named " + name + " already exists.", "Diver");
				tabControl.SelectedTab = tabPageDiver;
				return false;
			}
			// number is only a target for the parse; the trimmed text is what is stored. Negative
			// values pass, so "-3" is saved as "-3".
			if (!int.TryParse(textBoxAlertDays.Text.Trim(), out number)
				|| !int.TryParse(textBoxPriorDives.Text.Trim(), out number)
				|| !int.TryParse(textBoxPriorTime.Text.Trim(), out number))
			{
				MessageBox.Show("The alert days, the dives and the dive time before this log must be whole numbers.", "Diver");
				tabControl.SelectedTab = tabPageOptions;
				return false;
			}
			try
			{
				// An unticked box saves an empty password, so any typed password is dropped.
				string password = checkBoxUsePassword.Checked ? textBoxPassword.Text : "";
				mDiver.DiverName = name;
				mDiver.usePassword = checkBoxUsePassword.Checked;
				mDiver.password = password;
				mDiver.Unit = radioButtonMetric.Checked ? "metric" : "imperial";
				// With an empty table list nothing is selected, and DefaultTable becomes empty.
				mDiver.DefaultTable = comboBoxTable.SelectedItem == null ? "" : ((DiveTable)comboBoxTable.SelectedItem).Name;
				mDiver.AutoCalc = checkBoxAutoCalc.Checked;
				mDiver.Deco = checkBoxDeco.Checked;
				mDiver.Gas = checkBoxGas.Checked;
				mDiver.SupportLock = checkBoxSupportLock.Checked;
				// Writes 1 or 0, matching the test in formDiverDetails_Load.
				mDiver.Alert = radioButtonAlertOneDay.Checked ? 1 : 0;
				mDiver.AlertDays = textBoxAlertDays.Text.Trim();
				mDiver.AlertDaily = checkBoxAlertDaily.Checked;
				mDiver.Dives = textBoxPriorDives.Text.Trim();
				mDiver.DiveTime = textBoxPriorTime.Text.Trim();
				mDiver.LastUpdated = DateTime.Now;

				Emergency em = mDiver.EmergencyDetails;
				// A new diver's emergency details are never loaded, so their diver id, which
				// updateEmergency selects the row by, is set here.
				em.DiverId = mDiver.ID;
				em.BloodType = textBoxBloodType.Text;
				em.Allergies = textBoxAllergies.Text;
				em.Condition = textBoxCondition.Text;
				em.ContactName = textBoxContactName.Text;
				em.ContactPhone = textBoxContactPhone.Text;
				em.InsuranceCompany = textBoxInsuranceCompany.Text;
				em.InsurancePolicy = textBoxInsurancePolicy.Text;
				em.InsurancePhone = textBoxInsurancePhone.Text;
				em.InsuranceContact = textBoxInsuranceContact.Text;
				em.InsuranceAddress = textBoxInsuranceAddress.Text;
				em.InsuranceEmail = textBoxInsuranceEmail.Text;
				// .Date drops the picker's time of day, as for the qualification dates.
				em.InsuranceStart = dateTimePickerInsuranceStart.Value.Date;
				em.InsuranceEnd = dateTimePickerInsuranceEnd.Value.Date;
				em.LastUpdated = DateTime.Now;

				// Diver.Save writes the diver row and then the emergency details.
				mDiver.Save();
				if (mIsNew)
				{
					// InsertDiver stored fixed defaults for the settings; marking the diver changed
					// again makes the second Save write them through UpdateDiver.
					mDiver.LastUpdated = DateTime.Now;
					mDiver.Save();
					// Runs after both diver saves and writes every qualification held in the list
					// at this point.
					for (int i = 0; i < mDiver.DiverQualifications.Count; i++)
						mDiver.DiverQualifications.getQualification(i).Save();
					// The diver is added to the list once, after it is stored. With mIsNew false,
					// a later OK on this open window updates rather than inserts, and
					// qualification saves are stored at once.
					formMain.DiverList.addDiver(mDiver);
					mIsNew = false;
				}
				else
				{
					// UpdateDiver leaves UsePassword and DiverPassword as stored.
					OleDbConnection cn = new OleDbConnection(Connection.logConnection);
					try
					{
						cn.Open();
						// OLE DB binds "?" placeholders by position, so the parameters must be
						// added in this order; their names are not matched.
						OleDbCommand cmd = new OleDbCommand("UPDATE Divers_tab SET UsePassword=?, DiverPassword=? WHERE DiverId=?", cn);
						cmd.Parameters.AddWithValue("@UsePassword", Connection.Bool2Int(mDiver.usePassword));
						cmd.Parameters.AddWithValue("@DiverPassword", password);
						cmd.Parameters.AddWithValue("@DiverId", mDiver.ID);
						cmd.ExecuteNonQuery();
					}
					finally
					{
						// Closes the connection even when the update throws; the exception then
						// reaches the outer catch.
						cn.Close();
					}
				}
				// Keeps the title matching the saved name, including after a rename or the first
				// save of a new diver.
				this.Text = "Diver - " + name;
				RefreshLists();
			}
			catch (Exception ex)
			{
				Log.LogEntry("DiverID: " + mDiver.ID + " " + ex.Message, "formDiverDetails", "SaveDiver");
			}
			// Reached both after success and after a logged storage failure; false comes only from
			// the checks above.
			return true;
		}

		/// <summary>
		/// Yes with a failed check cancels the close and leaves the tab with the problem shown. Yes
		/// that saves, and No, both let the window close.
		/// </summary>
		private void formDiverDetails_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only closes not started by OK or Cancel prompt; No discards the edits.
			if (!buttonExit)
			{
				DialogResult result = MessageBox.Show("Do you want to save the Diver?", "Save Diver", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
				// Because && stops at the first false, SaveDiver runs only when the answer is Yes.
				if (result == DialogResult.Yes && !SaveDiver())
					e.Cancel = true;
			}
		}
	}
}
