/*
 * Builds the tabbed dive entry form; its silver pop-up edit panels start hidden.
 */
namespace Selmerix.DiveAssistant
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms; 
	using System.Drawing.Drawing2D;
	using System.Drawing.Printing;

	using NPlot;
	using NPlot.Windows;

	public partial class frmDiveLogEntry : Form
	{
		/// <summary>
		/// Suspends layout until every control is placed and wired, then resumes it.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmDiveLogEntry));
			this.plotSurface = new NPlot.Windows.PlotSurface2D();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabMain = new System.Windows.Forms.TabPage();
			this.buttonDiveSites = new System.Windows.Forms.Button();
			this.panelDecoStopEntry = new System.Windows.Forms.Panel();
			this.label41 = new System.Windows.Forms.Label();
			this.textBoxDecoStopTime = new System.Windows.Forms.TextBox();
			this.label42 = new System.Windows.Forms.Label();
			this.buttonDecoStopsOK = new System.Windows.Forms.Button();
			this.buttonDecoStopsCancel = new System.Windows.Forms.Button();
			this.textBoxDecoStopDepth = new System.Windows.Forms.TextBox();
			this.panelDecoStops = new System.Windows.Forms.Panel();
			this.buttonDecoStopsClose = new System.Windows.Forms.Button();
			this.label40 = new System.Windows.Forms.Label();
			this.listViewDecoStop = new System.Windows.Forms.ListView();
			this.columnHeaderDecoID = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDepth = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderTime = new System.Windows.Forms.ColumnHeader();
			this.contextMenuDecoStop = new System.Windows.Forms.ContextMenu();
			this.menuItemDecoStopNew = new System.Windows.Forms.MenuItem();
			this.menuItemDecoStopUpdate = new System.Windows.Forms.MenuItem();
			this.menuItemDecoStopDelete = new System.Windows.Forms.MenuItem();
			this.panelWeather = new System.Windows.Forms.Panel();
			this.comboBoxWeather = new System.Windows.Forms.ComboBox();
			this.label14 = new System.Windows.Forms.Label();
			this.buttonWeatherOK = new System.Windows.Forms.Button();
			this.buttonWeatherCancel = new System.Windows.Forms.Button();
			this.panelDecoStop = new System.Windows.Forms.Panel();
			this.contextMenuDecoStopShow = new System.Windows.Forms.ContextMenu();
			this.menuItemShowDeco = new System.Windows.Forms.MenuItem();
			this.vScrollBarDecoStop = new System.Windows.Forms.VScrollBar();
			this.labelDecoTime = new System.Windows.Forms.Label();
			this.labelDecoDepth = new System.Windows.Forms.Label();
			this.label44 = new System.Windows.Forms.Label();
			this.label43 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.pictureBoxWeather = new System.Windows.Forms.PictureBox();
			this.textBottomMinutes = new System.Windows.Forms.TextBox();
			this.textBottomHours = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.textDepth = new System.Windows.Forms.TextBox();
			this.labelDepth = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.labelPG = new System.Windows.Forms.Label();
			this.comboEndPG = new System.Windows.Forms.ComboBox();
			this.comboStartPG = new System.Windows.Forms.ComboBox();
			this.checkSafetyStop = new System.Windows.Forms.CheckBox();
			this.textSIMinutes = new System.Windows.Forms.TextBox();
			this.textSIHours = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.labelTBT = new System.Windows.Forms.Label();
			this.labelRNT = new System.Windows.Forms.Label();
			this.labelABT = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.pictureBox6 = new System.Windows.Forms.PictureBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.textTimeOutMinutes = new System.Windows.Forms.TextBox();
			this.textTimeOutHours = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.textTimeInMinutes = new System.Windows.Forms.TextBox();
			this.textTimeInHours = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.labelsep = new System.Windows.Forms.Label();
			this.labelSite = new System.Windows.Forms.Label();
			this.buttonLocations = new System.Windows.Forms.Button();
			this.comboBoxLocation = new System.Windows.Forms.ComboBox();
			this.comboBoxDiveSites = new System.Windows.Forms.ComboBox();
			this.labelLocation = new System.Windows.Forms.Label();
			this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
			this.labelDate = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.textDiveNo = new System.Windows.Forms.TextBox();
			this.tabExtra = new System.Windows.Forms.TabPage();
			this.panelCylinder = new System.Windows.Forms.Panel();
			this.label37 = new System.Windows.Forms.Label();
			this.textBoxTanksHe = new System.Windows.Forms.TextBox();
			this.label38 = new System.Windows.Forms.Label();
			this.textBoxTanksN2 = new System.Windows.Forms.TextBox();
			this.label39 = new System.Windows.Forms.Label();
			this.textBoxTanksO2 = new System.Windows.Forms.TextBox();
			this.label36 = new System.Windows.Forms.Label();
			this.textBoxTanksSize = new System.Windows.Forms.TextBox();
			this.label35 = new System.Windows.Forms.Label();
			this.textBoxTanksEnd = new System.Windows.Forms.TextBox();
			this.label34 = new System.Windows.Forms.Label();
			this.buttonCylinderOK = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.textBoxTanksStart = new System.Windows.Forms.TextBox();
			this.panelCylinders = new System.Windows.Forms.Panel();
			this.buttonClose = new System.Windows.Forms.Button();
			this.label33 = new System.Windows.Forms.Label();
			this.listViewAir = new System.Windows.Forms.ListView();
			this.columnHeaderID = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderSize = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderIn = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderOut = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderO2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderN2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderHe2 = new System.Windows.Forms.ColumnHeader();
			this.contextMenuTanks = new System.Windows.Forms.ContextMenu();
			this.menuItemTanksNew = new System.Windows.Forms.MenuItem();
			this.menuItemTanksDelete = new System.Windows.Forms.MenuItem();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.contextMenuTanksShow = new System.Windows.Forms.ContextMenu();
			this.menuItemTanksShow = new System.Windows.Forms.MenuItem();
			this.vScrollBarGas = new System.Windows.Forms.VScrollBar();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.textAirStart = new System.Windows.Forms.TextBox();
			this.labelStartLabel = new System.Windows.Forms.Label();
			this.textAirEnd = new System.Windows.Forms.TextBox();
			this.labelEndLabel = new System.Windows.Forms.Label();
			this.textAirTankSize = new System.Windows.Forms.TextBox();
			this.labelTankSizeLabel = new System.Windows.Forms.Label();
			this.groupBoxWeights = new System.Windows.Forms.GroupBox();
			this.buttonWeight = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.textWeights = new System.Windows.Forms.TextBox();
			this.groupBoxVisibility = new System.Windows.Forms.GroupBox();
			this.pictureBox5 = new System.Windows.Forms.PictureBox();
			this.textVisibility = new System.Windows.Forms.TextBox();
			this.groupBoxTemperature = new System.Windows.Forms.GroupBox();
			this.textTemperatureSurface = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.textTemperatureBottom = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.textTemperatureAir = new System.Windows.Forms.TextBox();
			this.labelAir = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.checkConditionWaves = new System.Windows.Forms.CheckBox();
			this.checkConditionCurrent = new System.Windows.Forms.CheckBox();
			this.checkConditionSurge = new System.Windows.Forms.CheckBox();
			this.checkConditionBoat = new System.Windows.Forms.CheckBox();
			this.checkConditionShore = new System.Windows.Forms.CheckBox();
			this.checkConditionSalt = new System.Windows.Forms.CheckBox();
			this.checkConditionFresh = new System.Windows.Forms.CheckBox();
			this.checkConditionSurf = new System.Windows.Forms.CheckBox();
			this.groupBoxProtection = new System.Windows.Forms.GroupBox();
			this.checkProtectionDrySuit = new System.Windows.Forms.CheckBox();
			this.checkProtectionBoots = new System.Windows.Forms.CheckBox();
			this.checkProtectionGloves = new System.Windows.Forms.CheckBox();
			this.checkProtectionHood = new System.Windows.Forms.CheckBox();
			this.checkProtectionSemiDry = new System.Windows.Forms.CheckBox();
			this.checkProtectionWetsuit = new System.Windows.Forms.CheckBox();
			this.checkProtectionShorty = new System.Windows.Forms.CheckBox();
			this.checkProtectionNone = new System.Windows.Forms.CheckBox();
			this.tabBuddy = new System.Windows.Forms.TabPage();
			this.groupBoxVerification = new System.Windows.Forms.GroupBox();
			this.checkBoxLock = new System.Windows.Forms.CheckBox();
			this.areaSignature = new System.Windows.Forms.Panel();
			this.groupBoxDiveOperator = new System.Windows.Forms.GroupBox();
			this.comboOperatorRating = new System.Windows.Forms.ComboBox();
			this.labelRating = new System.Windows.Forms.Label();
			this.textOperator = new System.Windows.Forms.TextBox();
			this.labelOperator = new System.Windows.Forms.Label();
			this.groupBoxBuddy = new System.Windows.Forms.GroupBox();
			this.radioVerifierInstructor = new System.Windows.Forms.RadioButton();
			this.radioVerifierDiveMaster = new System.Windows.Forms.RadioButton();
			this.radioVerifierBuddy = new System.Windows.Forms.RadioButton();
			this.buttonBuddies = new System.Windows.Forms.Button();
			this.comboBoxBuddy = new System.Windows.Forms.ComboBox();
			this.tabNotes = new System.Windows.Forms.TabPage();
			this.comboBoxDiveType = new System.Windows.Forms.ComboBox();
			this.label15 = new System.Windows.Forms.Label();
			this.comboDiveRating = new System.Windows.Forms.ComboBox();
			this.labelDiveRating = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textNotes = new System.Windows.Forms.TextBox();
			this.tabPageProfile = new System.Windows.Forms.TabPage();
			this.panelProfilePoint = new System.Windows.Forms.Panel();
			this.label12 = new System.Windows.Forms.Label();
			this.textBoxProfileTime = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.buttonProfileOK = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.textBoxProfileDepth = new System.Windows.Forms.TextBox();
			this.panelProfile = new System.Windows.Forms.Panel();
			this.listViewProfile = new System.Windows.Forms.ListView();
			this.columnHeaderProfileTime = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderProfileDepth = new System.Windows.Forms.ColumnHeader();
			this.contextMenuProfile = new System.Windows.Forms.ContextMenu();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemUpdate = new System.Windows.Forms.MenuItem();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.buttonProfileClose = new System.Windows.Forms.Button();
			this.tabPageGPS = new System.Windows.Forms.TabPage();
			this.panelGPSPoint = new System.Windows.Forms.Panel();
			this.buttonOrganisationOK = new System.Windows.Forms.Button();
			this.buttonOrganisationCancel = new System.Windows.Forms.Button();
			this.label21 = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.textBoxComment = new System.Windows.Forms.TextBox();
			this.buttonGetCoordinate = new System.Windows.Forms.Button();
			this.textBoxLatitude = new System.Windows.Forms.TextBox();
			this.textBoxLongitude = new System.Windows.Forms.TextBox();
			this.label24 = new System.Windows.Forms.Label();
			this.groupBox8 = new System.Windows.Forms.GroupBox();
			this.listViewGPS = new System.Windows.Forms.ListView();
			this.columnHeaderLatitude = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLongitude = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderComment = new System.Windows.Forms.ColumnHeader();
			this.contextMenuGPS = new System.Windows.Forms.ContextMenu();
			this.menuItemGPSNew = new System.Windows.Forms.MenuItem();
			this.menuItemGPSUpdate = new System.Windows.Forms.MenuItem();
			this.menuItemGPSDelete = new System.Windows.Forms.MenuItem();
			this.tabpageMultimedia = new System.Windows.Forms.TabPage();
			this.buttonMaintain = new System.Windows.Forms.Button();
			this.buttonLast = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.pictureBoxPhoto = new System.Windows.Forms.PictureBox();
			this.textPhotoDescription = new System.Windows.Forms.TextBox();
			this.tabPageSettings = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.radioButtonUnitImperial = new System.Windows.Forms.RadioButton();
			this.radioButtonUnitMetric = new System.Windows.Forms.RadioButton();
			this.contextMenuPopup = new System.Windows.Forms.ContextMenu();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonPlan = new System.Windows.Forms.Button();
			this.buttonPrint = new System.Windows.Forms.Button();
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			this.imageListWeather = new System.Windows.Forms.ImageList(this.components);
			this.menuItemTanksUpdate = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.tabControl.SuspendLayout();
			this.tabMain.SuspendLayout();
			this.panelDecoStopEntry.SuspendLayout();
			this.panelDecoStops.SuspendLayout();
			this.panelWeather.SuspendLayout();
			this.panelDecoStop.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.tabExtra.SuspendLayout();
			this.panelCylinder.SuspendLayout();
			this.panelCylinders.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBoxWeights.SuspendLayout();
			this.groupBoxVisibility.SuspendLayout();
			this.groupBoxTemperature.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBoxProtection.SuspendLayout();
			this.tabBuddy.SuspendLayout();
			this.groupBoxVerification.SuspendLayout();
			this.groupBoxDiveOperator.SuspendLayout();
			this.groupBoxBuddy.SuspendLayout();
			this.tabNotes.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPageProfile.SuspendLayout();
			this.panelProfilePoint.SuspendLayout();
			this.panelProfile.SuspendLayout();
			this.tabPageGPS.SuspendLayout();
			this.panelGPSPoint.SuspendLayout();
			this.groupBox8.SuspendLayout();
			this.tabpageMultimedia.SuspendLayout();
			this.tabPageSettings.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// plotSurface
			// 
			this.plotSurface.AllowSelection = false;
			this.plotSurface.AutoScaleAutoGeneratedAxes = false;
			this.plotSurface.AutoScaleTitle = false;
			this.plotSurface.BackColor = System.Drawing.SystemColors.Control;
			this.plotSurface.Legend = null;
			this.plotSurface.Location = new System.Drawing.Point(8, 8);
			this.plotSurface.Name = "plotSurface";
			this.plotSurface.Padding = 10;
			this.plotSurface.ShowCoordinates = true;
			this.plotSurface.Size = new System.Drawing.Size(288, 240);
			this.plotSurface.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
			this.plotSurface.TabIndex = 0;
			this.plotSurface.Title = "";
			this.plotSurface.TitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.plotSurface.XAxis1 = null;
			this.plotSurface.XAxis2 = null;
			this.plotSurface.YAxis1 = null;
			this.plotSurface.YAxis2 = null;
			this.plotSurface.DoubleClick += new System.EventHandler(this.plotSurface_DoubleClick);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabMain);
			this.tabControl.Controls.Add(this.tabExtra);
			this.tabControl.Controls.Add(this.tabBuddy);
			this.tabControl.Controls.Add(this.tabNotes);
			this.tabControl.Controls.Add(this.tabPageProfile);
			this.tabControl.Controls.Add(this.tabPageGPS);
			this.tabControl.Controls.Add(this.tabpageMultimedia);
			this.tabControl.Controls.Add(this.tabPageSettings);
			this.tabControl.Location = new System.Drawing.Point(8, 8);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(304, 280);
			this.tabControl.TabIndex = 0;
			this.tabControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl_KeyDown);
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// tabMain
			// 
			this.tabMain.Controls.Add(this.buttonDiveSites);
			this.tabMain.Controls.Add(this.panelDecoStopEntry);
			this.tabMain.Controls.Add(this.panelDecoStops);
			this.tabMain.Controls.Add(this.panelWeather);
			this.tabMain.Controls.Add(this.panelDecoStop);
			this.tabMain.Controls.Add(this.label7);
			this.tabMain.Controls.Add(this.pictureBoxWeather);
			this.tabMain.Controls.Add(this.textBottomMinutes);
			this.tabMain.Controls.Add(this.textBottomHours);
			this.tabMain.Controls.Add(this.label8);
			this.tabMain.Controls.Add(this.textDepth);
			this.tabMain.Controls.Add(this.labelDepth);
			this.tabMain.Controls.Add(this.label6);
			this.tabMain.Controls.Add(this.labelPG);
			this.tabMain.Controls.Add(this.comboEndPG);
			this.tabMain.Controls.Add(this.comboStartPG);
			this.tabMain.Controls.Add(this.checkSafetyStop);
			this.tabMain.Controls.Add(this.textSIMinutes);
			this.tabMain.Controls.Add(this.textSIHours);
			this.tabMain.Controls.Add(this.label2);
			this.tabMain.Controls.Add(this.groupBox3);
			this.tabMain.Controls.Add(this.pictureBox6);
			this.tabMain.Controls.Add(this.groupBox4);
			this.tabMain.Controls.Add(this.labelsep);
			this.tabMain.Controls.Add(this.labelSite);
			this.tabMain.Controls.Add(this.buttonLocations);
			this.tabMain.Controls.Add(this.comboBoxLocation);
			this.tabMain.Controls.Add(this.comboBoxDiveSites);
			this.tabMain.Controls.Add(this.labelLocation);
			this.tabMain.Controls.Add(this.dateTimePicker1);
			this.tabMain.Controls.Add(this.labelDate);
			this.tabMain.Controls.Add(this.label1);
			this.tabMain.Controls.Add(this.textDiveNo);
			this.tabMain.Location = new System.Drawing.Point(4, 22);
			this.tabMain.Name = "tabMain";
			this.tabMain.Size = new System.Drawing.Size(296, 254);
			this.tabMain.TabIndex = 0;
			this.tabMain.Text = "Main";
			this.tabMain.Click += new System.EventHandler(this.tabMain_Click);
			// 
			// buttonDiveSites
			// 
			this.buttonDiveSites.Image = ((System.Drawing.Image)(resources.GetObject("buttonDiveSites.Image")));
			this.buttonDiveSites.Location = new System.Drawing.Point(264, 56);
			this.buttonDiveSites.Name = "buttonDiveSites";
			this.buttonDiveSites.Size = new System.Drawing.Size(20, 20);
			this.buttonDiveSites.TabIndex = 58;
			this.buttonDiveSites.Click += new System.EventHandler(this.buttonDiveSites_Click);
			// 
			// panelDecoStopEntry
			// 
			this.panelDecoStopEntry.BackColor = System.Drawing.Color.Silver;
			this.panelDecoStopEntry.Controls.Add(this.label41);
			this.panelDecoStopEntry.Controls.Add(this.textBoxDecoStopTime);
			this.panelDecoStopEntry.Controls.Add(this.label42);
			this.panelDecoStopEntry.Controls.Add(this.buttonDecoStopsOK);
			this.panelDecoStopEntry.Controls.Add(this.buttonDecoStopsCancel);
			this.panelDecoStopEntry.Controls.Add(this.textBoxDecoStopDepth);
			this.panelDecoStopEntry.Location = new System.Drawing.Point(72, 80);
			this.panelDecoStopEntry.Name = "panelDecoStopEntry";
			this.panelDecoStopEntry.Size = new System.Drawing.Size(168, 88);
			this.panelDecoStopEntry.TabIndex = 53;
			this.panelDecoStopEntry.Visible = false;
			// 
			// label41
			// 
			this.label41.Location = new System.Drawing.Point(8, 32);
			this.label41.Name = "label41";
			this.label41.Size = new System.Drawing.Size(32, 16);
			this.label41.TabIndex = 0;
			this.label41.Text = "Time";
			// 
			// textBoxDecoStopTime
			// 
			this.textBoxDecoStopTime.Location = new System.Drawing.Point(48, 32);
			this.textBoxDecoStopTime.Name = "textBoxDecoStopTime";
			this.textBoxDecoStopTime.Size = new System.Drawing.Size(96, 20);
			this.textBoxDecoStopTime.TabIndex = 106;
			this.textBoxDecoStopTime.Text = "";
			// 
			// label42
			// 
			this.label42.Location = new System.Drawing.Point(8, 8);
			this.label42.Name = "label42";
			this.label42.Size = new System.Drawing.Size(36, 16);
			this.label42.TabIndex = 2;
			this.label42.Text = "Depth";
			// 
			// buttonDecoStopsOK
			// 
			this.buttonDecoStopsOK.Location = new System.Drawing.Point(8, 56);
			this.buttonDecoStopsOK.Name = "buttonDecoStopsOK";
			this.buttonDecoStopsOK.Size = new System.Drawing.Size(72, 24);
			this.buttonDecoStopsOK.TabIndex = 107;
			this.buttonDecoStopsOK.Text = "OK";
			this.buttonDecoStopsOK.Click += new System.EventHandler(this.buttonDecoStopsOK_Click);
			// 
			// buttonDecoStopsCancel
			// 
			this.buttonDecoStopsCancel.Location = new System.Drawing.Point(88, 56);
			this.buttonDecoStopsCancel.Name = "buttonDecoStopsCancel";
			this.buttonDecoStopsCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonDecoStopsCancel.TabIndex = 108;
			this.buttonDecoStopsCancel.Text = "Cancel";
			this.buttonDecoStopsCancel.Click += new System.EventHandler(this.buttonDecoStopsCancel_Click);
			// 
			// textBoxDecoStopDepth
			// 
			this.textBoxDecoStopDepth.Location = new System.Drawing.Point(48, 8);
			this.textBoxDecoStopDepth.Name = "textBoxDecoStopDepth";
			this.textBoxDecoStopDepth.Size = new System.Drawing.Size(96, 20);
			this.textBoxDecoStopDepth.TabIndex = 105;
			this.textBoxDecoStopDepth.Text = "";
			// 
			// panelDecoStops
			// 
			this.panelDecoStops.BackColor = System.Drawing.Color.Silver;
			this.panelDecoStops.Controls.Add(this.buttonDecoStopsClose);
			this.panelDecoStops.Controls.Add(this.label40);
			this.panelDecoStops.Controls.Add(this.listViewDecoStop);
			this.panelDecoStops.Location = new System.Drawing.Point(80, 40);
			this.panelDecoStops.Name = "panelDecoStops";
			this.panelDecoStops.Size = new System.Drawing.Size(144, 152);
			this.panelDecoStops.TabIndex = 51;
			this.panelDecoStops.Visible = false;
			// 
			// buttonDecoStopsClose
			// 
			this.buttonDecoStopsClose.Location = new System.Drawing.Point(32, 120);
			this.buttonDecoStopsClose.Name = "buttonDecoStopsClose";
			this.buttonDecoStopsClose.Size = new System.Drawing.Size(72, 24);
			this.buttonDecoStopsClose.TabIndex = 0;
			this.buttonDecoStopsClose.Text = "Close";
			this.buttonDecoStopsClose.Click += new System.EventHandler(this.buttonDecoStopsClose_Click);
			// 
			// label40
			// 
			this.label40.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.label40.Location = new System.Drawing.Point(4, 8);
			this.label40.Name = "label40";
			this.label40.Size = new System.Drawing.Size(72, 16);
			this.label40.TabIndex = 1;
			this.label40.Text = "Deco Stops";
			// 
			// listViewDecoStop
			// 
			this.listViewDecoStop.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								this.columnHeaderDecoID,
																								this.columnHeaderDepth,
																								this.columnHeaderTime});
			this.listViewDecoStop.ContextMenu = this.contextMenuDecoStop;
			this.listViewDecoStop.FullRowSelect = true;
			this.listViewDecoStop.Location = new System.Drawing.Point(8, 24);
			this.listViewDecoStop.Name = "listViewDecoStop";
			this.listViewDecoStop.Size = new System.Drawing.Size(124, 88);
			this.listViewDecoStop.TabIndex = 2;
			this.listViewDecoStop.View = System.Windows.Forms.View.Details;
			this.listViewDecoStop.DoubleClick += new System.EventHandler(this.listViewDecoStop_DoubleClick);
			this.listViewDecoStop.SelectedIndexChanged += new System.EventHandler(this.listViewDecoStop_SelectedIndexChanged);
			// 
			// columnHeaderDecoID
			// 
			this.columnHeaderDecoID.Text = "ID";
			this.columnHeaderDecoID.Width = 0;
			// 
			// columnHeaderDepth
			// 
			this.columnHeaderDepth.Text = "Depth";
			this.columnHeaderDepth.Width = 45;
			// 
			// columnHeaderTime
			// 
			this.columnHeaderTime.Text = "Time";
			this.columnHeaderTime.Width = 55;
			// 
			// contextMenuDecoStop
			// 
			this.contextMenuDecoStop.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.menuItemDecoStopNew,
																								 this.menuItem4,
																								 this.menuItemDecoStopUpdate,
																								 this.menuItemDecoStopDelete});
			this.contextMenuDecoStop.Popup += new System.EventHandler(this.contextMenuDecoStop_Popup);
			// 
			// menuItemDecoStopNew
			// 
			this.menuItemDecoStopNew.Index = 0;
			this.menuItemDecoStopNew.Text = "&New";
			this.menuItemDecoStopNew.Click += new System.EventHandler(this.menuItemDecoStopNew_Click);
			// 
			// menuItemDecoStopUpdate
			// 
			this.menuItemDecoStopUpdate.Index = 2;
			this.menuItemDecoStopUpdate.Text = "&Update";
			this.menuItemDecoStopUpdate.Click += new System.EventHandler(this.menuItemDecoStopUpdate_Click);
			// 
			// menuItemDecoStopDelete
			// 
			this.menuItemDecoStopDelete.Index = 3;
			this.menuItemDecoStopDelete.Text = "&Delete";
			this.menuItemDecoStopDelete.Click += new System.EventHandler(this.menuItemDecoStopDelete_Click);
			// 
			// panelWeather
			// 
			this.panelWeather.BackColor = System.Drawing.Color.Silver;
			this.panelWeather.Controls.Add(this.comboBoxWeather);
			this.panelWeather.Controls.Add(this.label14);
			this.panelWeather.Controls.Add(this.buttonWeatherOK);
			this.panelWeather.Controls.Add(this.buttonWeatherCancel);
			this.panelWeather.Location = new System.Drawing.Point(72, 72);
			this.panelWeather.Name = "panelWeather";
			this.panelWeather.Size = new System.Drawing.Size(168, 88);
			this.panelWeather.TabIndex = 56;
			this.panelWeather.Visible = false;
			// 
			// comboBoxWeather
			// 
			this.comboBoxWeather.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWeather.Items.AddRange(new object[] {
																 "Sunny",
																 "Partly Cloudy",
																 "Mostly Cloudy",
																 "Cloudy",
																 "Scattered Showers",
																 "Showers",
																 "Snow"});
			this.comboBoxWeather.Location = new System.Drawing.Point(8, 24);
			this.comboBoxWeather.Name = "comboBoxWeather";
			this.comboBoxWeather.Size = new System.Drawing.Size(152, 21);
			this.comboBoxWeather.TabIndex = 0;
			// 
			// label14
			// 
			this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.label14.Location = new System.Drawing.Point(8, 8);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(56, 16);
			this.label14.TabIndex = 1;
			this.label14.Text = "Weather";
			// 
			// buttonWeatherOK
			// 
			this.buttonWeatherOK.Location = new System.Drawing.Point(8, 56);
			this.buttonWeatherOK.Name = "buttonWeatherOK";
			this.buttonWeatherOK.Size = new System.Drawing.Size(72, 24);
			this.buttonWeatherOK.TabIndex = 2;
			this.buttonWeatherOK.Text = "OK";
			this.buttonWeatherOK.Click += new System.EventHandler(this.buttonWeatherOK_Click);
			// 
			// buttonWeatherCancel
			// 
			this.buttonWeatherCancel.Location = new System.Drawing.Point(88, 56);
			this.buttonWeatherCancel.Name = "buttonWeatherCancel";
			this.buttonWeatherCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonWeatherCancel.TabIndex = 3;
			this.buttonWeatherCancel.Text = "Cancel";
			this.buttonWeatherCancel.Click += new System.EventHandler(this.buttonWeatherCancel_Click);
			// 
			// panelDecoStop
			// 
			this.panelDecoStop.ContextMenu = this.contextMenuDecoStopShow;
			this.panelDecoStop.Controls.Add(this.vScrollBarDecoStop);
			this.panelDecoStop.Controls.Add(this.labelDecoTime);
			this.panelDecoStop.Controls.Add(this.labelDecoDepth);
			this.panelDecoStop.Controls.Add(this.label44);
			this.panelDecoStop.Controls.Add(this.label43);
			this.panelDecoStop.Location = new System.Drawing.Point(192, 144);
			this.panelDecoStop.Name = "panelDecoStop";
			this.panelDecoStop.Size = new System.Drawing.Size(96, 32);
			this.panelDecoStop.TabIndex = 49;
			// 
			// contextMenuDecoStopShow
			// 
			this.contextMenuDecoStopShow.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									 this.menuItemShowDeco});
			this.contextMenuDecoStopShow.Popup += new System.EventHandler(this.contextMenuDecoStopShow_Popup);
			// 
			// menuItemShowDeco
			// 
			this.menuItemShowDeco.Index = 0;
			this.menuItemShowDeco.Text = "Show Deco Stops";
			this.menuItemShowDeco.Click += new System.EventHandler(this.menuItemShowDeco_Click);
			// 
			// vScrollBarDecoStop
			// 
			this.vScrollBarDecoStop.ContextMenu = this.contextMenuDecoStopShow;
			this.vScrollBarDecoStop.LargeChange = 1;
			this.vScrollBarDecoStop.Location = new System.Drawing.Point(80, 0);
			this.vScrollBarDecoStop.Maximum = 1;
			this.vScrollBarDecoStop.Name = "vScrollBarDecoStop";
			this.vScrollBarDecoStop.Size = new System.Drawing.Size(16, 32);
			this.vScrollBarDecoStop.TabIndex = 0;
			this.vScrollBarDecoStop.ValueChanged += new System.EventHandler(this.vScrollBarDecoStop_ValueChanged);
			// 
			// labelDecoTime
			// 
			this.labelDecoTime.ContextMenu = this.contextMenuDecoStopShow;
			this.labelDecoTime.Location = new System.Drawing.Point(36, 16);
			this.labelDecoTime.Name = "labelDecoTime";
			this.labelDecoTime.Size = new System.Drawing.Size(44, 16);
			this.labelDecoTime.TabIndex = 1;
			// 
			// labelDecoDepth
			// 
			this.labelDecoDepth.ContextMenu = this.contextMenuDecoStopShow;
			this.labelDecoDepth.Location = new System.Drawing.Point(36, 0);
			this.labelDecoDepth.Name = "labelDecoDepth";
			this.labelDecoDepth.Size = new System.Drawing.Size(44, 16);
			this.labelDecoDepth.TabIndex = 2;
			// 
			// label44
			// 
			this.label44.ContextMenu = this.contextMenuDecoStopShow;
			this.label44.Location = new System.Drawing.Point(0, 16);
			this.label44.Name = "label44";
			this.label44.Size = new System.Drawing.Size(32, 16);
			this.label44.TabIndex = 3;
			this.label44.Text = "Time";
			// 
			// label43
			// 
			this.label43.ContextMenu = this.contextMenuDecoStopShow;
			this.label43.Location = new System.Drawing.Point(0, 0);
			this.label43.Name = "label43";
			this.label43.Size = new System.Drawing.Size(40, 16);
			this.label43.TabIndex = 4;
			this.label43.Text = "Depth";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(240, 184);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(7, 16);
			this.label7.TabIndex = 48;
			this.label7.Text = ":";
			// 
			// pictureBoxWeather
			// 
			this.pictureBoxWeather.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxWeather.Image")));
			this.pictureBoxWeather.Location = new System.Drawing.Point(120, 104);
			this.pictureBoxWeather.Name = "pictureBoxWeather";
			this.pictureBoxWeather.Size = new System.Drawing.Size(40, 40);
			this.pictureBoxWeather.TabIndex = 54;
			this.pictureBoxWeather.TabStop = false;
			this.pictureBoxWeather.Click += new System.EventHandler(this.pictureBoxWeather_Click);
			// 
			// textBottomMinutes
			// 
			this.textBottomMinutes.Location = new System.Drawing.Point(248, 184);
			this.textBottomMinutes.MaxLength = 2;
			this.textBottomMinutes.Name = "textBottomMinutes";
			this.textBottomMinutes.Size = new System.Drawing.Size(24, 20);
			this.textBottomMinutes.TabIndex = 12;
			this.textBottomMinutes.Text = "";
			this.textBottomMinutes.Leave += new System.EventHandler(this.textBottomMinutes_Leave);
			// 
			// textBottomHours
			// 
			this.textBottomHours.Location = new System.Drawing.Point(216, 184);
			this.textBottomHours.MaxLength = 2;
			this.textBottomHours.Name = "textBottomHours";
			this.textBottomHours.Size = new System.Drawing.Size(24, 20);
			this.textBottomHours.TabIndex = 11;
			this.textBottomHours.Text = "";
			this.textBottomHours.Leave += new System.EventHandler(this.textBottomHours_Leave);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(152, 184);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(68, 16);
			this.label8.TabIndex = 45;
			this.label8.Text = "Bottom Time";
			// 
			// textDepth
			// 
			this.textDepth.Location = new System.Drawing.Point(48, 120);
			this.textDepth.Name = "textDepth";
			this.textDepth.Size = new System.Drawing.Size(40, 20);
			this.textDepth.TabIndex = 9;
			this.textDepth.Text = "";
			this.textDepth.TextChanged += new System.EventHandler(this.textDepth_TextChanged);
			this.textDepth.Leave += new System.EventHandler(this.textDepth_Leave);
			// 
			// labelDepth
			// 
			this.labelDepth.AutoSize = true;
			this.labelDepth.Location = new System.Drawing.Point(8, 120);
			this.labelDepth.Name = "labelDepth";
			this.labelDepth.Size = new System.Drawing.Size(34, 16);
			this.labelDepth.TabIndex = 43;
			this.labelDepth.Text = "Depth";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(216, 80);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(21, 16);
			this.label6.TabIndex = 42;
			this.label6.Text = "PG";
			// 
			// labelPG
			// 
			this.labelPG.AutoSize = true;
			this.labelPG.Location = new System.Drawing.Point(88, 80);
			this.labelPG.Name = "labelPG";
			this.labelPG.Size = new System.Drawing.Size(21, 16);
			this.labelPG.TabIndex = 41;
			this.labelPG.Text = "PG";
			// 
			// comboEndPG
			// 
			this.comboEndPG.Location = new System.Drawing.Point(240, 80);
			this.comboEndPG.Name = "comboEndPG";
			this.comboEndPG.Size = new System.Drawing.Size(40, 21);
			this.comboEndPG.TabIndex = 8;
			this.comboEndPG.SelectedIndexChanged += new System.EventHandler(this.comboEndPG_SelectedIndexChanged);
			this.comboEndPG.Leave += new System.EventHandler(this.comboEndPG_Leave);
			// 
			// comboStartPG
			// 
			this.comboStartPG.Location = new System.Drawing.Point(112, 80);
			this.comboStartPG.Name = "comboStartPG";
			this.comboStartPG.Size = new System.Drawing.Size(40, 21);
			this.comboStartPG.TabIndex = 7;
			this.comboStartPG.Leave += new System.EventHandler(this.comboStartPG_Leave);
			// 
			// checkSafetyStop
			// 
			this.checkSafetyStop.Location = new System.Drawing.Point(192, 120);
			this.checkSafetyStop.Name = "checkSafetyStop";
			this.checkSafetyStop.Size = new System.Drawing.Size(56, 16);
			this.checkSafetyStop.TabIndex = 10;
			this.checkSafetyStop.Text = "Safety";
			this.checkSafetyStop.CheckedChanged += new System.EventHandler(this.checkSafetyStop_CheckedChanged);
			// 
			// textSIMinutes
			// 
			this.textSIMinutes.Location = new System.Drawing.Point(56, 80);
			this.textSIMinutes.Name = "textSIMinutes";
			this.textSIMinutes.Size = new System.Drawing.Size(24, 20);
			this.textSIMinutes.TabIndex = 6;
			this.textSIMinutes.Text = "";
			this.textSIMinutes.Leave += new System.EventHandler(this.textSIMinutes_Leave);
			// 
			// textSIHours
			// 
			this.textSIHours.Location = new System.Drawing.Point(24, 80);
			this.textSIHours.Name = "textSIHours";
			this.textSIHours.Size = new System.Drawing.Size(24, 20);
			this.textSIHours.TabIndex = 5;
			this.textSIHours.Text = "";
			this.textSIHours.TextChanged += new System.EventHandler(this.textSIHours_TextChanged);
			this.textSIHours.Leave += new System.EventHandler(this.textSIHours_Leave);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 80);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(15, 16);
			this.label2.TabIndex = 35;
			this.label2.Text = "SI";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.labelTBT);
			this.groupBox3.Controls.Add(this.labelRNT);
			this.groupBox3.Controls.Add(this.labelABT);
			this.groupBox3.Controls.Add(this.label19);
			this.groupBox3.Controls.Add(this.label18);
			this.groupBox3.Controls.Add(this.label17);
			this.groupBox3.Location = new System.Drawing.Point(8, 136);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(72, 72);
			this.groupBox3.TabIndex = 34;
			this.groupBox3.TabStop = false;
			// 
			// labelTBT
			// 
			this.labelTBT.Location = new System.Drawing.Point(40, 48);
			this.labelTBT.Name = "labelTBT";
			this.labelTBT.Size = new System.Drawing.Size(26, 16);
			this.labelTBT.TabIndex = 38;
			// 
			// labelRNT
			// 
			this.labelRNT.Location = new System.Drawing.Point(40, 16);
			this.labelRNT.Name = "labelRNT";
			this.labelRNT.Size = new System.Drawing.Size(26, 16);
			this.labelRNT.TabIndex = 37;
			// 
			// labelABT
			// 
			this.labelABT.Location = new System.Drawing.Point(40, 32);
			this.labelABT.Name = "labelABT";
			this.labelABT.Size = new System.Drawing.Size(26, 16);
			this.labelABT.TabIndex = 36;
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(8, 48);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(26, 16);
			this.label19.TabIndex = 35;
			this.label19.Text = "TBT";
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(8, 32);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(26, 16);
			this.label18.TabIndex = 34;
			this.label18.Text = "ABT";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(8, 16);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(27, 16);
			this.label17.TabIndex = 33;
			this.label17.Text = "RNT";
			// 
			// pictureBox6
			// 
			this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
			this.pictureBox6.Location = new System.Drawing.Point(16, 104);
			this.pictureBox6.Name = "pictureBox6";
			this.pictureBox6.Size = new System.Drawing.Size(272, 104);
			this.pictureBox6.TabIndex = 33;
			this.pictureBox6.TabStop = false;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.label9);
			this.groupBox4.Controls.Add(this.textTimeOutMinutes);
			this.groupBox4.Controls.Add(this.textTimeOutHours);
			this.groupBox4.Controls.Add(this.label5);
			this.groupBox4.Controls.Add(this.label3);
			this.groupBox4.Controls.Add(this.textTimeInMinutes);
			this.groupBox4.Controls.Add(this.textTimeInHours);
			this.groupBox4.Controls.Add(this.label4);
			this.groupBox4.Location = new System.Drawing.Point(8, 208);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(280, 40);
			this.groupBox4.TabIndex = 20;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Dive Time";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(232, 16);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(7, 16);
			this.label9.TabIndex = 23;
			this.label9.Text = ":";
			// 
			// textTimeOutMinutes
			// 
			this.textTimeOutMinutes.Location = new System.Drawing.Point(240, 16);
			this.textTimeOutMinutes.MaxLength = 2;
			this.textTimeOutMinutes.Name = "textTimeOutMinutes";
			this.textTimeOutMinutes.Size = new System.Drawing.Size(24, 20);
			this.textTimeOutMinutes.TabIndex = 14;
			this.textTimeOutMinutes.Text = "";
			this.textTimeOutMinutes.Leave += new System.EventHandler(this.textTimeOutMinutes_Leave);
			// 
			// textTimeOutHours
			// 
			this.textTimeOutHours.Location = new System.Drawing.Point(208, 16);
			this.textTimeOutHours.MaxLength = 2;
			this.textTimeOutHours.Name = "textTimeOutHours";
			this.textTimeOutHours.Size = new System.Drawing.Size(24, 20);
			this.textTimeOutHours.TabIndex = 13;
			this.textTimeOutHours.Text = "";
			this.textTimeOutHours.Leave += new System.EventHandler(this.textTimeOutHours_Leave);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(152, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(51, 16);
			this.label5.TabIndex = 20;
			this.label5.Text = "Time Out";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(88, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(7, 16);
			this.label3.TabIndex = 19;
			this.label3.Text = ":";
			// 
			// textTimeInMinutes
			// 
			this.textTimeInMinutes.Location = new System.Drawing.Point(96, 16);
			this.textTimeInMinutes.MaxLength = 2;
			this.textTimeInMinutes.Name = "textTimeInMinutes";
			this.textTimeInMinutes.Size = new System.Drawing.Size(24, 20);
			this.textTimeInMinutes.TabIndex = 12;
			this.textTimeInMinutes.Text = "";
			this.textTimeInMinutes.Leave += new System.EventHandler(this.textTimeInMinutes_Leave);
			// 
			// textTimeInHours
			// 
			this.textTimeInHours.Location = new System.Drawing.Point(64, 16);
			this.textTimeInHours.MaxLength = 2;
			this.textTimeInHours.Name = "textTimeInHours";
			this.textTimeInHours.Size = new System.Drawing.Size(24, 20);
			this.textTimeInHours.TabIndex = 11;
			this.textTimeInHours.Text = "";
			this.textTimeInHours.Leave += new System.EventHandler(this.textTimeInHours_Leave);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(16, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(42, 16);
			this.label4.TabIndex = 16;
			this.label4.Text = "Time In";
			// 
			// labelsep
			// 
			this.labelsep.AutoSize = true;
			this.labelsep.Location = new System.Drawing.Point(48, 80);
			this.labelsep.Name = "labelsep";
			this.labelsep.Size = new System.Drawing.Size(7, 16);
			this.labelsep.TabIndex = 15;
			this.labelsep.Text = ":";
			// 
			// labelSite
			// 
			this.labelSite.AutoSize = true;
			this.labelSite.Location = new System.Drawing.Point(8, 56);
			this.labelSite.Name = "labelSite";
			this.labelSite.Size = new System.Drawing.Size(24, 16);
			this.labelSite.TabIndex = 7;
			this.labelSite.Text = "Site";
			// 
			// buttonLocations
			// 
			this.buttonLocations.Image = ((System.Drawing.Image)(resources.GetObject("buttonLocations.Image")));
			this.buttonLocations.Location = new System.Drawing.Point(264, 32);
			this.buttonLocations.Name = "buttonLocations";
			this.buttonLocations.Size = new System.Drawing.Size(20, 20);
			this.buttonLocations.TabIndex = 3;
			this.buttonLocations.Click += new System.EventHandler(this.buttonLocations_Click);
			// 
			// comboBoxLocation
			// 
			this.comboBoxLocation.Location = new System.Drawing.Point(56, 32);
			this.comboBoxLocation.Name = "comboBoxLocation";
			this.comboBoxLocation.Size = new System.Drawing.Size(200, 21);
			this.comboBoxLocation.TabIndex = 2;
			this.comboBoxLocation.SelectedIndexChanged += new System.EventHandler(this.comboBoxLocation_SelectedIndexChanged);
			this.comboBoxLocation.Leave += new System.EventHandler(this.comboBoxLocation_Leave);
			// 
			// comboBoxDiveSites
			// 
			this.comboBoxDiveSites.Location = new System.Drawing.Point(56, 56);
			this.comboBoxDiveSites.Name = "comboBoxDiveSites";
			this.comboBoxDiveSites.Size = new System.Drawing.Size(200, 21);
			this.comboBoxDiveSites.TabIndex = 57;
			// 
			// labelLocation
			// 
			this.labelLocation.Location = new System.Drawing.Point(8, 32);
			this.labelLocation.Name = "labelLocation";
			this.labelLocation.Size = new System.Drawing.Size(48, 16);
			this.labelLocation.TabIndex = 4;
			this.labelLocation.Text = "Location";
			// 
			// dateTimePicker1
			// 
			this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePicker1.Location = new System.Drawing.Point(168, 8);
			this.dateTimePicker1.Name = "dateTimePicker1";
			this.dateTimePicker1.Size = new System.Drawing.Size(120, 20);
			this.dateTimePicker1.TabIndex = 1;
			this.dateTimePicker1.Leave += new System.EventHandler(this.dateTimePicker1_Leave);
			// 
			// labelDate
			// 
			this.labelDate.AutoSize = true;
			this.labelDate.Location = new System.Drawing.Point(136, 8);
			this.labelDate.Name = "labelDate";
			this.labelDate.Size = new System.Drawing.Size(28, 16);
			this.labelDate.TabIndex = 2;
			this.labelDate.Text = "Date";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(44, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Dive No";
			// 
			// textDiveNo
			// 
			this.textDiveNo.Location = new System.Drawing.Point(56, 8);
			this.textDiveNo.Name = "textDiveNo";
			this.textDiveNo.Size = new System.Drawing.Size(64, 20);
			this.textDiveNo.TabIndex = 0;
			this.textDiveNo.Text = "";
			this.textDiveNo.Leave += new System.EventHandler(this.textDiveNo_Leave);
			// 
			// tabExtra
			// 
			this.tabExtra.Controls.Add(this.panelCylinder);
			this.tabExtra.Controls.Add(this.panelCylinders);
			this.tabExtra.Controls.Add(this.groupBox6);
			this.tabExtra.Controls.Add(this.groupBoxWeights);
			this.tabExtra.Controls.Add(this.groupBoxVisibility);
			this.tabExtra.Controls.Add(this.groupBoxTemperature);
			this.tabExtra.Controls.Add(this.groupBox5);
			this.tabExtra.Controls.Add(this.groupBoxProtection);
			this.tabExtra.Location = new System.Drawing.Point(4, 22);
			this.tabExtra.Name = "tabExtra";
			this.tabExtra.Size = new System.Drawing.Size(296, 254);
			this.tabExtra.TabIndex = 3;
			this.tabExtra.Text = "Extra";
			// 
			// panelCylinder
			// 
			this.panelCylinder.BackColor = System.Drawing.Color.Silver;
			this.panelCylinder.Controls.Add(this.label37);
			this.panelCylinder.Controls.Add(this.textBoxTanksHe);
			this.panelCylinder.Controls.Add(this.label38);
			this.panelCylinder.Controls.Add(this.textBoxTanksN2);
			this.panelCylinder.Controls.Add(this.label39);
			this.panelCylinder.Controls.Add(this.textBoxTanksO2);
			this.panelCylinder.Controls.Add(this.label36);
			this.panelCylinder.Controls.Add(this.textBoxTanksSize);
			this.panelCylinder.Controls.Add(this.label35);
			this.panelCylinder.Controls.Add(this.textBoxTanksEnd);
			this.panelCylinder.Controls.Add(this.label34);
			this.panelCylinder.Controls.Add(this.buttonCylinderOK);
			this.panelCylinder.Controls.Add(this.button1);
			this.panelCylinder.Controls.Add(this.textBoxTanksStart);
			this.panelCylinder.Location = new System.Drawing.Point(72, 72);
			this.panelCylinder.Name = "panelCylinder";
			this.panelCylinder.Size = new System.Drawing.Size(176, 112);
			this.panelCylinder.TabIndex = 9;
			this.panelCylinder.Visible = false;
			// 
			// label37
			// 
			this.label37.Location = new System.Drawing.Point(96, 56);
			this.label37.Name = "label37";
			this.label37.Size = new System.Drawing.Size(24, 16);
			this.label37.TabIndex = 0;
			this.label37.Text = "He";
			// 
			// textBoxTanksHe
			// 
			this.textBoxTanksHe.Location = new System.Drawing.Point(120, 56);
			this.textBoxTanksHe.Name = "textBoxTanksHe";
			this.textBoxTanksHe.Size = new System.Drawing.Size(48, 20);
			this.textBoxTanksHe.TabIndex = 206;
			this.textBoxTanksHe.Text = "";
			// 
			// label38
			// 
			this.label38.Location = new System.Drawing.Point(96, 32);
			this.label38.Name = "label38";
			this.label38.Size = new System.Drawing.Size(24, 16);
			this.label38.TabIndex = 2;
			this.label38.Text = "N2";
			// 
			// textBoxTanksN2
			// 
			this.textBoxTanksN2.Location = new System.Drawing.Point(120, 32);
			this.textBoxTanksN2.Name = "textBoxTanksN2";
			this.textBoxTanksN2.Size = new System.Drawing.Size(48, 20);
			this.textBoxTanksN2.TabIndex = 205;
			this.textBoxTanksN2.Text = "";
			// 
			// label39
			// 
			this.label39.Location = new System.Drawing.Point(96, 8);
			this.label39.Name = "label39";
			this.label39.Size = new System.Drawing.Size(24, 16);
			this.label39.TabIndex = 4;
			this.label39.Text = "O2";
			// 
			// textBoxTanksO2
			// 
			this.textBoxTanksO2.Location = new System.Drawing.Point(120, 8);
			this.textBoxTanksO2.Name = "textBoxTanksO2";
			this.textBoxTanksO2.Size = new System.Drawing.Size(48, 20);
			this.textBoxTanksO2.TabIndex = 204;
			this.textBoxTanksO2.Text = "";
			// 
			// label36
			// 
			this.label36.Location = new System.Drawing.Point(8, 56);
			this.label36.Name = "label36";
			this.label36.Size = new System.Drawing.Size(32, 16);
			this.label36.TabIndex = 6;
			this.label36.Text = "Size";
			// 
			// textBoxTanksSize
			// 
			this.textBoxTanksSize.Location = new System.Drawing.Point(40, 56);
			this.textBoxTanksSize.Name = "textBoxTanksSize";
			this.textBoxTanksSize.Size = new System.Drawing.Size(48, 20);
			this.textBoxTanksSize.TabIndex = 203;
			this.textBoxTanksSize.Text = "";
			// 
			// label35
			// 
			this.label35.Location = new System.Drawing.Point(8, 32);
			this.label35.Name = "label35";
			this.label35.Size = new System.Drawing.Size(32, 16);
			this.label35.TabIndex = 8;
			this.label35.Text = "End";
			// 
			// textBoxTanksEnd
			// 
			this.textBoxTanksEnd.Location = new System.Drawing.Point(40, 32);
			this.textBoxTanksEnd.Name = "textBoxTanksEnd";
			this.textBoxTanksEnd.Size = new System.Drawing.Size(48, 20);
			this.textBoxTanksEnd.TabIndex = 202;
			this.textBoxTanksEnd.Text = "";
			// 
			// label34
			// 
			this.label34.Location = new System.Drawing.Point(8, 8);
			this.label34.Name = "label34";
			this.label34.Size = new System.Drawing.Size(32, 16);
			this.label34.TabIndex = 10;
			this.label34.Text = "Start";
			// 
			// buttonCylinderOK
			// 
			this.buttonCylinderOK.Location = new System.Drawing.Point(16, 80);
			this.buttonCylinderOK.Name = "buttonCylinderOK";
			this.buttonCylinderOK.Size = new System.Drawing.Size(72, 24);
			this.buttonCylinderOK.TabIndex = 207;
			this.buttonCylinderOK.Text = "OK";
			this.buttonCylinderOK.Click += new System.EventHandler(this.buttonCylinderOK_Click);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(96, 80);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(72, 24);
			this.button1.TabIndex = 208;
			this.button1.Text = "Cancel";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// textBoxTanksStart
			// 
			this.textBoxTanksStart.Location = new System.Drawing.Point(40, 8);
			this.textBoxTanksStart.Name = "textBoxTanksStart";
			this.textBoxTanksStart.Size = new System.Drawing.Size(48, 20);
			this.textBoxTanksStart.TabIndex = 201;
			this.textBoxTanksStart.Text = "";
			// 
			// panelCylinders
			// 
			this.panelCylinders.BackColor = System.Drawing.Color.Silver;
			this.panelCylinders.Controls.Add(this.buttonClose);
			this.panelCylinders.Controls.Add(this.label33);
			this.panelCylinders.Controls.Add(this.listViewAir);
			this.panelCylinders.Location = new System.Drawing.Point(16, 32);
			this.panelCylinders.Name = "panelCylinders";
			this.panelCylinders.Size = new System.Drawing.Size(256, 176);
			this.panelCylinders.TabIndex = 7;
			this.panelCylinders.Visible = false;
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(72, 144);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(72, 24);
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// label33
			// 
			this.label33.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.label33.Location = new System.Drawing.Point(8, 8);
			this.label33.Name = "label33";
			this.label33.Size = new System.Drawing.Size(72, 16);
			this.label33.TabIndex = 1;
			this.label33.Text = "Air Cylinders";
			// 
			// listViewAir
			// 
			this.listViewAir.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.columnHeaderID,
																						  this.columnHeaderSize,
																						  this.columnHeaderIn,
																						  this.columnHeaderOut,
																						  this.columnHeaderO2,
																						  this.columnHeaderN2,
																						  this.columnHeaderHe2});
			this.listViewAir.ContextMenu = this.contextMenuTanks;
			this.listViewAir.FullRowSelect = true;
			this.listViewAir.Location = new System.Drawing.Point(8, 24);
			this.listViewAir.Name = "listViewAir";
			this.listViewAir.Size = new System.Drawing.Size(240, 112);
			this.listViewAir.TabIndex = 2;
			this.listViewAir.View = System.Windows.Forms.View.Details;
			this.listViewAir.DoubleClick += new System.EventHandler(this.listViewAir_DoubleClick);
			// 
			// columnHeaderID
			// 
			this.columnHeaderID.Text = "ID";
			this.columnHeaderID.Width = 0;
			// 
			// columnHeaderSize
			// 
			this.columnHeaderSize.Text = "Size";
			this.columnHeaderSize.Width = 39;
			// 
			// columnHeaderIn
			// 
			this.columnHeaderIn.Text = "In";
			this.columnHeaderIn.Width = 44;
			// 
			// columnHeaderOut
			// 
			this.columnHeaderOut.Text = "Out";
			this.columnHeaderOut.Width = 45;
			// 
			// columnHeaderO2
			// 
			this.columnHeaderO2.Text = "O2";
			this.columnHeaderO2.Width = 26;
			// 
			// columnHeaderN2
			// 
			this.columnHeaderN2.Text = "N2";
			this.columnHeaderN2.Width = 32;
			// 
			// columnHeaderHe2
			// 
			this.columnHeaderHe2.Text = "He2";
			this.columnHeaderHe2.Width = 35;
			// 
			// contextMenuTanks
			// 
			this.contextMenuTanks.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.menuItemTanksNew,
																							  this.menuItem1,
																							  this.menuItemTanksUpdate,
																							  this.menuItemTanksDelete});
			this.contextMenuTanks.Popup += new System.EventHandler(this.contextMenuTanks_Popup);
			// 
			// menuItemTanksNew
			// 
			this.menuItemTanksNew.Index = 0;
			this.menuItemTanksNew.Text = "&New";
			this.menuItemTanksNew.Click += new System.EventHandler(this.menuItemTanksNew_Click);
			// 
			// menuItemTanksDelete
			// 
			this.menuItemTanksDelete.Index = 3;
			this.menuItemTanksDelete.Text = "&Delete";
			this.menuItemTanksDelete.Click += new System.EventHandler(this.menuItemTanksDelete_Click);
			// 
			// groupBox6
			// 
			this.groupBox6.ContextMenu = this.contextMenuTanksShow;
			this.groupBox6.Controls.Add(this.vScrollBarGas);
			this.groupBox6.Controls.Add(this.pictureBox3);
			this.groupBox6.Controls.Add(this.textAirStart);
			this.groupBox6.Controls.Add(this.labelStartLabel);
			this.groupBox6.Controls.Add(this.textAirEnd);
			this.groupBox6.Controls.Add(this.labelEndLabel);
			this.groupBox6.Controls.Add(this.textAirTankSize);
			this.groupBox6.Controls.Add(this.labelTankSizeLabel);
			this.groupBox6.Location = new System.Drawing.Point(8, 160);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(176, 88);
			this.groupBox6.TabIndex = 4;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "Air";
			// 
			// contextMenuTanksShow
			// 
			this.contextMenuTanksShow.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								  this.menuItemTanksShow});
			this.contextMenuTanksShow.Popup += new System.EventHandler(this.contextMenuTanksShow_Popup);
			// 
			// menuItemTanksShow
			// 
			this.menuItemTanksShow.Index = 0;
			this.menuItemTanksShow.Text = "Show Air Cylinders";
			this.menuItemTanksShow.Click += new System.EventHandler(this.menuItemTanksShow_Click);
			// 
			// vScrollBarGas
			// 
			this.vScrollBarGas.ContextMenu = this.contextMenuTanksShow;
			this.vScrollBarGas.LargeChange = 1;
			this.vScrollBarGas.Location = new System.Drawing.Point(8, 48);
			this.vScrollBarGas.Maximum = 91;
			this.vScrollBarGas.Name = "vScrollBarGas";
			this.vScrollBarGas.Size = new System.Drawing.Size(16, 32);
			this.vScrollBarGas.TabIndex = 26;
			this.vScrollBarGas.ValueChanged += new System.EventHandler(this.vScrollBarGas_ValueChanged);
			// 
			// pictureBox3
			// 
			this.pictureBox3.ContextMenu = this.contextMenuTanksShow;
			this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
			this.pictureBox3.Location = new System.Drawing.Point(8, 16);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(24, 24);
			this.pictureBox3.TabIndex = 14;
			this.pictureBox3.TabStop = false;
			// 
			// textAirStart
			// 
			this.textAirStart.ContextMenu = this.contextMenuTanksShow;
			this.textAirStart.Location = new System.Drawing.Point(40, 16);
			this.textAirStart.MaxLength = 5;
			this.textAirStart.Name = "textAirStart";
			this.textAirStart.Size = new System.Drawing.Size(48, 20);
			this.textAirStart.TabIndex = 22;
			this.textAirStart.Text = "";
			this.textAirStart.Leave += new System.EventHandler(this.textAirStart_Leave);
			// 
			// labelStartLabel
			// 
			this.labelStartLabel.AutoSize = true;
			this.labelStartLabel.ContextMenu = this.contextMenuTanksShow;
			this.labelStartLabel.Location = new System.Drawing.Point(96, 16);
			this.labelStartLabel.Name = "labelStartLabel";
			this.labelStartLabel.Size = new System.Drawing.Size(28, 16);
			this.labelStartLabel.TabIndex = 12;
			this.labelStartLabel.Text = "Start";
			// 
			// textAirEnd
			// 
			this.textAirEnd.ContextMenu = this.contextMenuTanksShow;
			this.textAirEnd.Location = new System.Drawing.Point(40, 40);
			this.textAirEnd.MaxLength = 5;
			this.textAirEnd.Name = "textAirEnd";
			this.textAirEnd.Size = new System.Drawing.Size(48, 20);
			this.textAirEnd.TabIndex = 23;
			this.textAirEnd.Text = "";
			this.textAirEnd.TextChanged += new System.EventHandler(this.textAirEnd_TextChanged);
			this.textAirEnd.Leave += new System.EventHandler(this.textAirEnd_Leave);
			// 
			// labelEndLabel
			// 
			this.labelEndLabel.AutoSize = true;
			this.labelEndLabel.ContextMenu = this.contextMenuTanksShow;
			this.labelEndLabel.Location = new System.Drawing.Point(96, 40);
			this.labelEndLabel.Name = "labelEndLabel";
			this.labelEndLabel.Size = new System.Drawing.Size(24, 16);
			this.labelEndLabel.TabIndex = 10;
			this.labelEndLabel.Text = "End";
			// 
			// textAirTankSize
			// 
			this.textAirTankSize.ContextMenu = this.contextMenuTanksShow;
			this.textAirTankSize.Location = new System.Drawing.Point(40, 64);
			this.textAirTankSize.MaxLength = 5;
			this.textAirTankSize.Name = "textAirTankSize";
			this.textAirTankSize.Size = new System.Drawing.Size(48, 20);
			this.textAirTankSize.TabIndex = 24;
			this.textAirTankSize.Text = "";
			this.textAirTankSize.TextChanged += new System.EventHandler(this.textAirTankSize_TextChanged);
			this.textAirTankSize.Leave += new System.EventHandler(this.textAirTankSize_Leave);
			// 
			// labelTankSizeLabel
			// 
			this.labelTankSizeLabel.AutoSize = true;
			this.labelTankSizeLabel.ContextMenu = this.contextMenuTanksShow;
			this.labelTankSizeLabel.Location = new System.Drawing.Point(96, 64);
			this.labelTankSizeLabel.Name = "labelTankSizeLabel";
			this.labelTankSizeLabel.Size = new System.Drawing.Size(54, 16);
			this.labelTankSizeLabel.TabIndex = 8;
			this.labelTankSizeLabel.Text = "Tank Size";
			// 
			// groupBoxWeights
			// 
			this.groupBoxWeights.Controls.Add(this.buttonWeight);
			this.groupBoxWeights.Controls.Add(this.textWeights);
			this.groupBoxWeights.Location = new System.Drawing.Point(184, 176);
			this.groupBoxWeights.Name = "groupBoxWeights";
			this.groupBoxWeights.Size = new System.Drawing.Size(104, 72);
			this.groupBoxWeights.TabIndex = 5;
			this.groupBoxWeights.TabStop = false;
			this.groupBoxWeights.Text = "Weights";
			// 
			// buttonWeight
			// 
			this.buttonWeight.ImageIndex = 0;
			this.buttonWeight.ImageList = this.imageList1;
			this.buttonWeight.Location = new System.Drawing.Point(40, 16);
			this.buttonWeight.Name = "buttonWeight";
			this.buttonWeight.Size = new System.Drawing.Size(24, 24);
			this.buttonWeight.TabIndex = 26;
			this.buttonWeight.Click += new System.EventHandler(this.buttonWeight_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// textWeights
			// 
			this.textWeights.Location = new System.Drawing.Point(8, 48);
			this.textWeights.MaxLength = 3;
			this.textWeights.Name = "textWeights";
			this.textWeights.Size = new System.Drawing.Size(88, 20);
			this.textWeights.TabIndex = 25;
			this.textWeights.Text = "";
			this.textWeights.Leave += new System.EventHandler(this.textWeights_Leave);
			// 
			// groupBoxVisibility
			// 
			this.groupBoxVisibility.Controls.Add(this.pictureBox5);
			this.groupBoxVisibility.Controls.Add(this.textVisibility);
			this.groupBoxVisibility.Location = new System.Drawing.Point(184, 104);
			this.groupBoxVisibility.Name = "groupBoxVisibility";
			this.groupBoxVisibility.Size = new System.Drawing.Size(104, 72);
			this.groupBoxVisibility.TabIndex = 3;
			this.groupBoxVisibility.TabStop = false;
			this.groupBoxVisibility.Text = "Visibility";
			// 
			// pictureBox5
			// 
			this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
			this.pictureBox5.Location = new System.Drawing.Point(32, 16);
			this.pictureBox5.Name = "pictureBox5";
			this.pictureBox5.Size = new System.Drawing.Size(32, 20);
			this.pictureBox5.TabIndex = 16;
			this.pictureBox5.TabStop = false;
			// 
			// textVisibility
			// 
			this.textVisibility.Location = new System.Drawing.Point(8, 48);
			this.textVisibility.MaxLength = 3;
			this.textVisibility.Name = "textVisibility";
			this.textVisibility.Size = new System.Drawing.Size(88, 20);
			this.textVisibility.TabIndex = 21;
			this.textVisibility.Text = "";
			this.textVisibility.Leave += new System.EventHandler(this.textVisibility_Leave);
			// 
			// groupBoxTemperature
			// 
			this.groupBoxTemperature.Controls.Add(this.textTemperatureSurface);
			this.groupBoxTemperature.Controls.Add(this.label11);
			this.groupBoxTemperature.Controls.Add(this.pictureBox2);
			this.groupBoxTemperature.Controls.Add(this.textTemperatureBottom);
			this.groupBoxTemperature.Controls.Add(this.label10);
			this.groupBoxTemperature.Controls.Add(this.textTemperatureAir);
			this.groupBoxTemperature.Controls.Add(this.labelAir);
			this.groupBoxTemperature.Location = new System.Drawing.Point(184, 8);
			this.groupBoxTemperature.Name = "groupBoxTemperature";
			this.groupBoxTemperature.Size = new System.Drawing.Size(104, 96);
			this.groupBoxTemperature.TabIndex = 2;
			this.groupBoxTemperature.TabStop = false;
			this.groupBoxTemperature.Text = "Temperature";
			// 
			// textTemperatureSurface
			// 
			this.textTemperatureSurface.Location = new System.Drawing.Point(8, 48);
			this.textTemperatureSurface.MaxLength = 3;
			this.textTemperatureSurface.Name = "textTemperatureSurface";
			this.textTemperatureSurface.Size = new System.Drawing.Size(32, 20);
			this.textTemperatureSurface.TabIndex = 19;
			this.textTemperatureSurface.Text = "";
			this.textTemperatureSurface.Leave += new System.EventHandler(this.textTemperatureSurface_Leave);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(48, 48);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(43, 16);
			this.label11.TabIndex = 6;
			this.label11.Text = "Surface";
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(8, 40);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(88, 8);
			this.pictureBox2.TabIndex = 5;
			this.pictureBox2.TabStop = false;
			// 
			// textTemperatureBottom
			// 
			this.textTemperatureBottom.Location = new System.Drawing.Point(8, 72);
			this.textTemperatureBottom.MaxLength = 3;
			this.textTemperatureBottom.Name = "textTemperatureBottom";
			this.textTemperatureBottom.Size = new System.Drawing.Size(32, 20);
			this.textTemperatureBottom.TabIndex = 20;
			this.textTemperatureBottom.Text = "";
			this.textTemperatureBottom.Leave += new System.EventHandler(this.textTemperatureBottom_Leave);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(48, 72);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(40, 16);
			this.label10.TabIndex = 2;
			this.label10.Text = "Bottom";
			// 
			// textTemperatureAir
			// 
			this.textTemperatureAir.Location = new System.Drawing.Point(8, 16);
			this.textTemperatureAir.MaxLength = 3;
			this.textTemperatureAir.Name = "textTemperatureAir";
			this.textTemperatureAir.Size = new System.Drawing.Size(32, 20);
			this.textTemperatureAir.TabIndex = 18;
			this.textTemperatureAir.Text = "";
			this.textTemperatureAir.Leave += new System.EventHandler(this.textTemperatureAir_Leave);
			// 
			// labelAir
			// 
			this.labelAir.AutoSize = true;
			this.labelAir.Location = new System.Drawing.Point(48, 16);
			this.labelAir.Name = "labelAir";
			this.labelAir.Size = new System.Drawing.Size(18, 16);
			this.labelAir.TabIndex = 0;
			this.labelAir.Text = "Air";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.checkConditionWaves);
			this.groupBox5.Controls.Add(this.checkConditionCurrent);
			this.groupBox5.Controls.Add(this.checkConditionSurge);
			this.groupBox5.Controls.Add(this.checkConditionBoat);
			this.groupBox5.Controls.Add(this.checkConditionShore);
			this.groupBox5.Controls.Add(this.checkConditionSalt);
			this.groupBox5.Controls.Add(this.checkConditionFresh);
			this.groupBox5.Controls.Add(this.checkConditionSurf);
			this.groupBox5.Location = new System.Drawing.Point(96, 8);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(88, 152);
			this.groupBox5.TabIndex = 1;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Conditions";
			// 
			// checkConditionWaves
			// 
			this.checkConditionWaves.Location = new System.Drawing.Point(8, 80);
			this.checkConditionWaves.Name = "checkConditionWaves";
			this.checkConditionWaves.Size = new System.Drawing.Size(72, 16);
			this.checkConditionWaves.TabIndex = 13;
			this.checkConditionWaves.Text = "Waves";
			this.checkConditionWaves.Leave += new System.EventHandler(this.checkConditionWaves_Leave);
			// 
			// checkConditionCurrent
			// 
			this.checkConditionCurrent.Location = new System.Drawing.Point(8, 96);
			this.checkConditionCurrent.Name = "checkConditionCurrent";
			this.checkConditionCurrent.Size = new System.Drawing.Size(72, 16);
			this.checkConditionCurrent.TabIndex = 14;
			this.checkConditionCurrent.Text = "Current";
			this.checkConditionCurrent.Leave += new System.EventHandler(this.checkConditionCurrent_Leave);
			// 
			// checkConditionSurge
			// 
			this.checkConditionSurge.Location = new System.Drawing.Point(8, 128);
			this.checkConditionSurge.Name = "checkConditionSurge";
			this.checkConditionSurge.Size = new System.Drawing.Size(72, 16);
			this.checkConditionSurge.TabIndex = 17;
			this.checkConditionSurge.Text = "Surge";
			this.checkConditionSurge.Leave += new System.EventHandler(this.checkConditionSurge_Leave);
			// 
			// checkConditionBoat
			// 
			this.checkConditionBoat.Location = new System.Drawing.Point(8, 64);
			this.checkConditionBoat.Name = "checkConditionBoat";
			this.checkConditionBoat.Size = new System.Drawing.Size(72, 16);
			this.checkConditionBoat.TabIndex = 12;
			this.checkConditionBoat.Text = "Boat";
			this.checkConditionBoat.Leave += new System.EventHandler(this.checkConditionBoat_Leave);
			// 
			// checkConditionShore
			// 
			this.checkConditionShore.Location = new System.Drawing.Point(8, 48);
			this.checkConditionShore.Name = "checkConditionShore";
			this.checkConditionShore.Size = new System.Drawing.Size(72, 16);
			this.checkConditionShore.TabIndex = 10;
			this.checkConditionShore.Text = "Shore";
			this.checkConditionShore.Leave += new System.EventHandler(this.checkConditionShore_Leave);
			// 
			// checkConditionSalt
			// 
			this.checkConditionSalt.Location = new System.Drawing.Point(8, 32);
			this.checkConditionSalt.Name = "checkConditionSalt";
			this.checkConditionSalt.Size = new System.Drawing.Size(72, 16);
			this.checkConditionSalt.TabIndex = 9;
			this.checkConditionSalt.Text = "Salt";
			this.checkConditionSalt.Leave += new System.EventHandler(this.checkConditionSalt_Leave);
			// 
			// checkConditionFresh
			// 
			this.checkConditionFresh.Location = new System.Drawing.Point(8, 16);
			this.checkConditionFresh.Name = "checkConditionFresh";
			this.checkConditionFresh.Size = new System.Drawing.Size(72, 16);
			this.checkConditionFresh.TabIndex = 8;
			this.checkConditionFresh.Text = "Fresh";
			this.checkConditionFresh.Leave += new System.EventHandler(this.checkConditionFresh_Leave);
			// 
			// checkConditionSurf
			// 
			this.checkConditionSurf.Location = new System.Drawing.Point(8, 112);
			this.checkConditionSurf.Name = "checkConditionSurf";
			this.checkConditionSurf.Size = new System.Drawing.Size(72, 16);
			this.checkConditionSurf.TabIndex = 16;
			this.checkConditionSurf.Text = "Surf";
			this.checkConditionSurf.Leave += new System.EventHandler(this.checkConditionSurf_Leave);
			// 
			// groupBoxProtection
			// 
			this.groupBoxProtection.Controls.Add(this.checkProtectionDrySuit);
			this.groupBoxProtection.Controls.Add(this.checkProtectionBoots);
			this.groupBoxProtection.Controls.Add(this.checkProtectionGloves);
			this.groupBoxProtection.Controls.Add(this.checkProtectionHood);
			this.groupBoxProtection.Controls.Add(this.checkProtectionSemiDry);
			this.groupBoxProtection.Controls.Add(this.checkProtectionWetsuit);
			this.groupBoxProtection.Controls.Add(this.checkProtectionShorty);
			this.groupBoxProtection.Controls.Add(this.checkProtectionNone);
			this.groupBoxProtection.Location = new System.Drawing.Point(8, 8);
			this.groupBoxProtection.Name = "groupBoxProtection";
			this.groupBoxProtection.Size = new System.Drawing.Size(88, 152);
			this.groupBoxProtection.TabIndex = 0;
			this.groupBoxProtection.TabStop = false;
			this.groupBoxProtection.Text = "Protection";
			// 
			// checkProtectionDrySuit
			// 
			this.checkProtectionDrySuit.Location = new System.Drawing.Point(8, 80);
			this.checkProtectionDrySuit.Name = "checkProtectionDrySuit";
			this.checkProtectionDrySuit.Size = new System.Drawing.Size(72, 16);
			this.checkProtectionDrySuit.TabIndex = 4;
			this.checkProtectionDrySuit.Text = "Dry Suit";
			this.checkProtectionDrySuit.Leave += new System.EventHandler(this.checkProtectionDrySuit_Leave);
			// 
			// checkProtectionBoots
			// 
			this.checkProtectionBoots.Location = new System.Drawing.Point(8, 112);
			this.checkProtectionBoots.Name = "checkProtectionBoots";
			this.checkProtectionBoots.Size = new System.Drawing.Size(72, 16);
			this.checkProtectionBoots.TabIndex = 6;
			this.checkProtectionBoots.Text = "Boots";
			this.checkProtectionBoots.Leave += new System.EventHandler(this.checkProtectionBoots_Leave);
			// 
			// checkProtectionGloves
			// 
			this.checkProtectionGloves.Location = new System.Drawing.Point(8, 96);
			this.checkProtectionGloves.Name = "checkProtectionGloves";
			this.checkProtectionGloves.Size = new System.Drawing.Size(72, 16);
			this.checkProtectionGloves.TabIndex = 5;
			this.checkProtectionGloves.Text = "Gloves";
			this.checkProtectionGloves.Leave += new System.EventHandler(this.checkProtectionGloves_Leave);
			// 
			// checkProtectionHood
			// 
			this.checkProtectionHood.Location = new System.Drawing.Point(8, 128);
			this.checkProtectionHood.Name = "checkProtectionHood";
			this.checkProtectionHood.Size = new System.Drawing.Size(72, 16);
			this.checkProtectionHood.TabIndex = 7;
			this.checkProtectionHood.Text = "Hood";
			this.checkProtectionHood.Leave += new System.EventHandler(this.checkProtectionHood_Leave);
			// 
			// checkProtectionSemiDry
			// 
			this.checkProtectionSemiDry.Location = new System.Drawing.Point(8, 64);
			this.checkProtectionSemiDry.Name = "checkProtectionSemiDry";
			this.checkProtectionSemiDry.Size = new System.Drawing.Size(72, 16);
			this.checkProtectionSemiDry.TabIndex = 3;
			this.checkProtectionSemiDry.Text = "Semi Dry";
			this.checkProtectionSemiDry.Leave += new System.EventHandler(this.checkProtectionSemiDry_Leave);
			// 
			// checkProtectionWetsuit
			// 
			this.checkProtectionWetsuit.Location = new System.Drawing.Point(8, 48);
			this.checkProtectionWetsuit.Name = "checkProtectionWetsuit";
			this.checkProtectionWetsuit.Size = new System.Drawing.Size(72, 16);
			this.checkProtectionWetsuit.TabIndex = 2;
			this.checkProtectionWetsuit.Text = "Wet Suit";
			this.checkProtectionWetsuit.Leave += new System.EventHandler(this.checkProtectionWetsuit_Leave);
			this.checkProtectionWetsuit.CheckedChanged += new System.EventHandler(this.checkProtectionWetsuit_CheckedChanged);
			// 
			// checkProtectionShorty
			// 
			this.checkProtectionShorty.Location = new System.Drawing.Point(8, 32);
			this.checkProtectionShorty.Name = "checkProtectionShorty";
			this.checkProtectionShorty.Size = new System.Drawing.Size(72, 16);
			this.checkProtectionShorty.TabIndex = 1;
			this.checkProtectionShorty.Text = "Shorty";
			this.checkProtectionShorty.Leave += new System.EventHandler(this.checkProtectionShorty_Leave);
			// 
			// checkProtectionNone
			// 
			this.checkProtectionNone.Location = new System.Drawing.Point(8, 16);
			this.checkProtectionNone.Name = "checkProtectionNone";
			this.checkProtectionNone.Size = new System.Drawing.Size(72, 16);
			this.checkProtectionNone.TabIndex = 0;
			this.checkProtectionNone.Text = "No Suit";
			this.checkProtectionNone.Leave += new System.EventHandler(this.checkProtectionNone_Leave);
			// 
			// tabBuddy
			// 
			this.tabBuddy.Controls.Add(this.groupBoxVerification);
			this.tabBuddy.Controls.Add(this.groupBoxDiveOperator);
			this.tabBuddy.Controls.Add(this.groupBoxBuddy);
			this.tabBuddy.Location = new System.Drawing.Point(4, 22);
			this.tabBuddy.Name = "tabBuddy";
			this.tabBuddy.Size = new System.Drawing.Size(296, 254);
			this.tabBuddy.TabIndex = 1;
			this.tabBuddy.Text = "Buddy";
			// 
			// groupBoxVerification
			// 
			this.groupBoxVerification.BackColor = System.Drawing.SystemColors.Control;
			this.groupBoxVerification.Controls.Add(this.checkBoxLock);
			this.groupBoxVerification.Controls.Add(this.areaSignature);
			this.groupBoxVerification.Location = new System.Drawing.Point(8, 152);
			this.groupBoxVerification.Name = "groupBoxVerification";
			this.groupBoxVerification.Size = new System.Drawing.Size(280, 96);
			this.groupBoxVerification.TabIndex = 2;
			this.groupBoxVerification.TabStop = false;
			this.groupBoxVerification.Text = "Verification";
			// 
			// checkBoxLock
			// 
			this.checkBoxLock.Location = new System.Drawing.Point(8, 72);
			this.checkBoxLock.Name = "checkBoxLock";
			this.checkBoxLock.Size = new System.Drawing.Size(104, 16);
			this.checkBoxLock.TabIndex = 1;
			this.checkBoxLock.Text = "Lock/Unlock";
			this.checkBoxLock.CheckedChanged += new System.EventHandler(this.checkBoxLock_CheckedChanged);
			// 
			// areaSignature
			// 
			this.areaSignature.BackColor = System.Drawing.Color.White;
			this.areaSignature.Location = new System.Drawing.Point(8, 16);
			this.areaSignature.Name = "areaSignature";
			this.areaSignature.Size = new System.Drawing.Size(264, 56);
			this.areaSignature.TabIndex = 0;
			// 
			// groupBoxDiveOperator
			// 
			this.groupBoxDiveOperator.Controls.Add(this.comboOperatorRating);
			this.groupBoxDiveOperator.Controls.Add(this.labelRating);
			this.groupBoxDiveOperator.Controls.Add(this.textOperator);
			this.groupBoxDiveOperator.Controls.Add(this.labelOperator);
			this.groupBoxDiveOperator.Location = new System.Drawing.Point(8, 8);
			this.groupBoxDiveOperator.Name = "groupBoxDiveOperator";
			this.groupBoxDiveOperator.Size = new System.Drawing.Size(280, 72);
			this.groupBoxDiveOperator.TabIndex = 0;
			this.groupBoxDiveOperator.TabStop = false;
			this.groupBoxDiveOperator.Text = "Dive Operator";
			// 
			// comboOperatorRating
			// 
			this.comboOperatorRating.Location = new System.Drawing.Point(64, 40);
			this.comboOperatorRating.Name = "comboOperatorRating";
			this.comboOperatorRating.Size = new System.Drawing.Size(48, 21);
			this.comboOperatorRating.TabIndex = 2;
			this.comboOperatorRating.Leave += new System.EventHandler(this.comboOperatorRating_Leave);
			// 
			// labelRating
			// 
			this.labelRating.AutoSize = true;
			this.labelRating.Location = new System.Drawing.Point(8, 40);
			this.labelRating.Name = "labelRating";
			this.labelRating.Size = new System.Drawing.Size(37, 16);
			this.labelRating.TabIndex = 2;
			this.labelRating.Text = "Rating";
			// 
			// textOperator
			// 
			this.textOperator.Location = new System.Drawing.Point(64, 16);
			this.textOperator.Name = "textOperator";
			this.textOperator.Size = new System.Drawing.Size(208, 20);
			this.textOperator.TabIndex = 1;
			this.textOperator.Text = "";
			this.textOperator.Leave += new System.EventHandler(this.textOperator_Leave);
			// 
			// labelOperator
			// 
			this.labelOperator.AutoSize = true;
			this.labelOperator.Location = new System.Drawing.Point(8, 16);
			this.labelOperator.Name = "labelOperator";
			this.labelOperator.Size = new System.Drawing.Size(49, 16);
			this.labelOperator.TabIndex = 0;
			this.labelOperator.Text = "Operator";
			// 
			// groupBoxBuddy
			// 
			this.groupBoxBuddy.Controls.Add(this.radioVerifierInstructor);
			this.groupBoxBuddy.Controls.Add(this.radioVerifierDiveMaster);
			this.groupBoxBuddy.Controls.Add(this.radioVerifierBuddy);
			this.groupBoxBuddy.Controls.Add(this.buttonBuddies);
			this.groupBoxBuddy.Controls.Add(this.comboBoxBuddy);
			this.groupBoxBuddy.Location = new System.Drawing.Point(8, 80);
			this.groupBoxBuddy.Name = "groupBoxBuddy";
			this.groupBoxBuddy.Size = new System.Drawing.Size(280, 72);
			this.groupBoxBuddy.TabIndex = 1;
			this.groupBoxBuddy.TabStop = false;
			this.groupBoxBuddy.Text = "Buddy";
			// 
			// radioVerifierInstructor
			// 
			this.radioVerifierInstructor.Location = new System.Drawing.Point(192, 48);
			this.radioVerifierInstructor.Name = "radioVerifierInstructor";
			this.radioVerifierInstructor.Size = new System.Drawing.Size(72, 16);
			this.radioVerifierInstructor.TabIndex = 4;
			this.radioVerifierInstructor.Text = "Instructor";
			this.radioVerifierInstructor.Leave += new System.EventHandler(this.radioVerifierInstructor_Leave);
			// 
			// radioVerifierDiveMaster
			// 
			this.radioVerifierDiveMaster.Location = new System.Drawing.Point(88, 48);
			this.radioVerifierDiveMaster.Name = "radioVerifierDiveMaster";
			this.radioVerifierDiveMaster.Size = new System.Drawing.Size(88, 16);
			this.radioVerifierDiveMaster.TabIndex = 3;
			this.radioVerifierDiveMaster.Text = "Dive Master";
			this.radioVerifierDiveMaster.Leave += new System.EventHandler(this.radioVerifierDiveMaster_Leave);
			// 
			// radioVerifierBuddy
			// 
			this.radioVerifierBuddy.Location = new System.Drawing.Point(8, 48);
			this.radioVerifierBuddy.Name = "radioVerifierBuddy";
			this.radioVerifierBuddy.Size = new System.Drawing.Size(56, 16);
			this.radioVerifierBuddy.TabIndex = 2;
			this.radioVerifierBuddy.Text = "Buddy";
			this.radioVerifierBuddy.Leave += new System.EventHandler(this.radioVerifierBuddy_Leave);
			// 
			// buttonBuddies
			// 
			this.buttonBuddies.Image = ((System.Drawing.Image)(resources.GetObject("buttonBuddies.Image")));
			this.buttonBuddies.Location = new System.Drawing.Point(248, 16);
			this.buttonBuddies.Name = "buttonBuddies";
			this.buttonBuddies.Size = new System.Drawing.Size(24, 24);
			this.buttonBuddies.TabIndex = 1;
			this.buttonBuddies.Click += new System.EventHandler(this.buttonBuddies_Click);
			// 
			// comboBoxBuddy
			// 
			this.comboBoxBuddy.Location = new System.Drawing.Point(8, 16);
			this.comboBoxBuddy.Name = "comboBoxBuddy";
			this.comboBoxBuddy.Size = new System.Drawing.Size(232, 21);
			this.comboBoxBuddy.TabIndex = 0;
			this.comboBoxBuddy.Leave += new System.EventHandler(this.comboBoxBuddy_Leave);
			// 
			// tabNotes
			// 
			this.tabNotes.Controls.Add(this.comboBoxDiveType);
			this.tabNotes.Controls.Add(this.label15);
			this.tabNotes.Controls.Add(this.comboDiveRating);
			this.tabNotes.Controls.Add(this.labelDiveRating);
			this.tabNotes.Controls.Add(this.groupBox1);
			this.tabNotes.Location = new System.Drawing.Point(4, 22);
			this.tabNotes.Name = "tabNotes";
			this.tabNotes.Size = new System.Drawing.Size(296, 254);
			this.tabNotes.TabIndex = 2;
			this.tabNotes.Text = "Notes";
			this.tabNotes.Click += new System.EventHandler(this.tabNotes_Click);
			// 
			// comboBoxDiveType
			// 
			this.comboBoxDiveType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDiveType.Items.AddRange(new object[] {
																  "Cave",
																  "Cavern",
																  "Deep",
																  "Drift",
																  "Drop",
																  "Ice",
																  "Night",
																  "Wreck"});
			this.comboBoxDiveType.Location = new System.Drawing.Point(120, 8);
			this.comboBoxDiveType.Name = "comboBoxDiveType";
			this.comboBoxDiveType.Size = new System.Drawing.Size(112, 21);
			this.comboBoxDiveType.TabIndex = 5;
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(56, 8);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(55, 16);
			this.label15.TabIndex = 4;
			this.label15.Text = "Dive Type";
			// 
			// comboDiveRating
			// 
			this.comboDiveRating.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboDiveRating.Location = new System.Drawing.Point(152, 224);
			this.comboDiveRating.Name = "comboDiveRating";
			this.comboDiveRating.Size = new System.Drawing.Size(48, 21);
			this.comboDiveRating.TabIndex = 3;
			this.comboDiveRating.Leave += new System.EventHandler(this.comboDiveRating_Leave);
			// 
			// labelDiveRating
			// 
			this.labelDiveRating.AutoSize = true;
			this.labelDiveRating.Location = new System.Drawing.Point(88, 224);
			this.labelDiveRating.Name = "labelDiveRating";
			this.labelDiveRating.Size = new System.Drawing.Size(63, 16);
			this.labelDiveRating.TabIndex = 2;
			this.labelDiveRating.Text = "Dive Rating";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.textNotes);
			this.groupBox1.Location = new System.Drawing.Point(8, 32);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(280, 184);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Notes";
			// 
			// textNotes
			// 
			this.textNotes.Location = new System.Drawing.Point(8, 16);
			this.textNotes.Multiline = true;
			this.textNotes.Name = "textNotes";
			this.textNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textNotes.Size = new System.Drawing.Size(264, 160);
			this.textNotes.TabIndex = 1;
			this.textNotes.Text = "";
			this.textNotes.Leave += new System.EventHandler(this.textNotes_Leave);
			// 
			// tabPageProfile
			// 
			this.tabPageProfile.Controls.Add(this.panelProfilePoint);
			this.tabPageProfile.Controls.Add(this.panelProfile);
			this.tabPageProfile.Controls.Add(this.plotSurface);
			this.tabPageProfile.Location = new System.Drawing.Point(4, 22);
			this.tabPageProfile.Name = "tabPageProfile";
			this.tabPageProfile.Size = new System.Drawing.Size(296, 254);
			this.tabPageProfile.TabIndex = 5;
			this.tabPageProfile.Text = "Profile";
			// 
			// panelProfilePoint
			// 
			this.panelProfilePoint.BackColor = System.Drawing.Color.Silver;
			this.panelProfilePoint.Controls.Add(this.label12);
			this.panelProfilePoint.Controls.Add(this.textBoxProfileTime);
			this.panelProfilePoint.Controls.Add(this.label13);
			this.panelProfilePoint.Controls.Add(this.buttonProfileOK);
			this.panelProfilePoint.Controls.Add(this.button3);
			this.panelProfilePoint.Controls.Add(this.textBoxProfileDepth);
			this.panelProfilePoint.Location = new System.Drawing.Point(64, 83);
			this.panelProfilePoint.Name = "panelProfilePoint";
			this.panelProfilePoint.Size = new System.Drawing.Size(168, 88);
			this.panelProfilePoint.TabIndex = 54;
			this.panelProfilePoint.Visible = false;
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(8, 8);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(32, 16);
			this.label12.TabIndex = 6;
			this.label12.Text = "Time";
			// 
			// textBoxProfileTime
			// 
			this.textBoxProfileTime.Location = new System.Drawing.Point(48, 8);
			this.textBoxProfileTime.Name = "textBoxProfileTime";
			this.textBoxProfileTime.Size = new System.Drawing.Size(96, 20);
			this.textBoxProfileTime.TabIndex = 7;
			this.textBoxProfileTime.Text = "";
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(8, 32);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(36, 16);
			this.label13.TabIndex = 2;
			this.label13.Text = "Depth";
			// 
			// buttonProfileOK
			// 
			this.buttonProfileOK.Location = new System.Drawing.Point(8, 56);
			this.buttonProfileOK.Name = "buttonProfileOK";
			this.buttonProfileOK.Size = new System.Drawing.Size(72, 24);
			this.buttonProfileOK.TabIndex = 3;
			this.buttonProfileOK.Text = "OK";
			this.buttonProfileOK.Click += new System.EventHandler(this.buttonProfileOK_Click);
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(88, 56);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(72, 24);
			this.button3.TabIndex = 4;
			this.button3.Text = "Cancel";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// textBoxProfileDepth
			// 
			this.textBoxProfileDepth.Location = new System.Drawing.Point(48, 32);
			this.textBoxProfileDepth.Name = "textBoxProfileDepth";
			this.textBoxProfileDepth.Size = new System.Drawing.Size(96, 20);
			this.textBoxProfileDepth.TabIndex = 8;
			this.textBoxProfileDepth.Text = "";
			// 
			// panelProfile
			// 
			this.panelProfile.BackColor = System.Drawing.Color.Silver;
			this.panelProfile.Controls.Add(this.listViewProfile);
			this.panelProfile.Controls.Add(this.buttonProfileClose);
			this.panelProfile.Location = new System.Drawing.Point(32, 32);
			this.panelProfile.Name = "panelProfile";
			this.panelProfile.Size = new System.Drawing.Size(224, 176);
			this.panelProfile.TabIndex = 1;
			this.panelProfile.Visible = false;
			// 
			// listViewProfile
			// 
			this.listViewProfile.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							   this.columnHeaderProfileTime,
																							   this.columnHeaderProfileDepth});
			this.listViewProfile.ContextMenu = this.contextMenuProfile;
			this.listViewProfile.FullRowSelect = true;
			this.listViewProfile.Location = new System.Drawing.Point(8, 8);
			this.listViewProfile.Name = "listViewProfile";
			this.listViewProfile.Size = new System.Drawing.Size(208, 128);
			this.listViewProfile.TabIndex = 1;
			this.listViewProfile.View = System.Windows.Forms.View.Details;
			this.listViewProfile.DoubleClick += new System.EventHandler(this.listViewProfile_DoubleClick);
			// 
			// columnHeaderProfileTime
			// 
			this.columnHeaderProfileTime.Text = "Time";
			this.columnHeaderProfileTime.Width = 79;
			// 
			// columnHeaderProfileDepth
			// 
			this.columnHeaderProfileDepth.Text = "Depth";
			this.columnHeaderProfileDepth.Width = 97;
			// 
			// contextMenuProfile
			// 
			this.contextMenuProfile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.menuItem3,
																							  this.menuItem5,
																							  this.menuItemUpdate,
																							  this.menuItemDelete});
			this.contextMenuProfile.Popup += new System.EventHandler(this.contextMenuProfile_Popup);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 0;
			this.menuItem3.Text = "&New";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItemUpdate
			// 
			this.menuItemUpdate.Index = 2;
			this.menuItemUpdate.Text = "&Update";
			this.menuItemUpdate.Click += new System.EventHandler(this.menuItemUpdate_Click);
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Index = 3;
			this.menuItemDelete.Text = "&Delete";
			this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
			// 
			// buttonProfileClose
			// 
			this.buttonProfileClose.Location = new System.Drawing.Point(80, 144);
			this.buttonProfileClose.Name = "buttonProfileClose";
			this.buttonProfileClose.Size = new System.Drawing.Size(64, 24);
			this.buttonProfileClose.TabIndex = 0;
			this.buttonProfileClose.Text = "&Close";
			this.buttonProfileClose.Click += new System.EventHandler(this.buttonProfileClose_Click);
			// 
			// tabPageGPS
			// 
			this.tabPageGPS.Controls.Add(this.panelGPSPoint);
			this.tabPageGPS.Controls.Add(this.groupBox8);
			this.tabPageGPS.Location = new System.Drawing.Point(4, 22);
			this.tabPageGPS.Name = "tabPageGPS";
			this.tabPageGPS.Size = new System.Drawing.Size(296, 254);
			this.tabPageGPS.TabIndex = 7;
			this.tabPageGPS.Text = "GPS";
			// 
			// panelGPSPoint
			// 
			this.panelGPSPoint.BackColor = System.Drawing.Color.Silver;
			this.panelGPSPoint.Controls.Add(this.buttonOrganisationOK);
			this.panelGPSPoint.Controls.Add(this.buttonOrganisationCancel);
			this.panelGPSPoint.Controls.Add(this.label21);
			this.panelGPSPoint.Controls.Add(this.label22);
			this.panelGPSPoint.Controls.Add(this.label23);
			this.panelGPSPoint.Controls.Add(this.textBoxComment);
			this.panelGPSPoint.Controls.Add(this.buttonGetCoordinate);
			this.panelGPSPoint.Controls.Add(this.textBoxLatitude);
			this.panelGPSPoint.Controls.Add(this.textBoxLongitude);
			this.panelGPSPoint.Controls.Add(this.label24);
			this.panelGPSPoint.Location = new System.Drawing.Point(48, 16);
			this.panelGPSPoint.Name = "panelGPSPoint";
			this.panelGPSPoint.Size = new System.Drawing.Size(192, 224);
			this.panelGPSPoint.TabIndex = 4;
			this.panelGPSPoint.Visible = false;
			// 
			// buttonOrganisationOK
			// 
			this.buttonOrganisationOK.Location = new System.Drawing.Point(32, 192);
			this.buttonOrganisationOK.Name = "buttonOrganisationOK";
			this.buttonOrganisationOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOrganisationOK.TabIndex = 10;
			this.buttonOrganisationOK.Text = "OK";
			this.buttonOrganisationOK.Click += new System.EventHandler(this.buttonOrganisationOK_Click);
			// 
			// buttonOrganisationCancel
			// 
			this.buttonOrganisationCancel.Location = new System.Drawing.Point(104, 192);
			this.buttonOrganisationCancel.Name = "buttonOrganisationCancel";
			this.buttonOrganisationCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonOrganisationCancel.TabIndex = 11;
			this.buttonOrganisationCancel.Text = "Cancel";
			this.buttonOrganisationCancel.Click += new System.EventHandler(this.buttonOrganisationCancel_Click);
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(8, 32);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(96, 16);
			this.label21.TabIndex = 12;
			this.label21.Text = "Longitude";
			// 
			// label22
			// 
			this.label22.Location = new System.Drawing.Point(8, 72);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(96, 16);
			this.label22.TabIndex = 13;
			this.label22.Text = "Latitude";
			// 
			// label23
			// 
			this.label23.Location = new System.Drawing.Point(8, 112);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(100, 16);
			this.label23.TabIndex = 14;
			this.label23.Text = "Comments";
			// 
			// textBoxComment
			// 
			this.textBoxComment.Location = new System.Drawing.Point(8, 128);
			this.textBoxComment.Multiline = true;
			this.textBoxComment.Name = "textBoxComment";
			this.textBoxComment.Size = new System.Drawing.Size(176, 56);
			this.textBoxComment.TabIndex = 15;
			this.textBoxComment.Text = "";
			// 
			// buttonGetCoordinate
			// 
			this.buttonGetCoordinate.Location = new System.Drawing.Point(80, 8);
			this.buttonGetCoordinate.Name = "buttonGetCoordinate";
			this.buttonGetCoordinate.Size = new System.Drawing.Size(104, 24);
			this.buttonGetCoordinate.TabIndex = 16;
			this.buttonGetCoordinate.Text = "Get Coordinates";
			this.buttonGetCoordinate.Click += new System.EventHandler(this.buttonGetCoordinate_Click);
			// 
			// textBoxLatitude
			// 
			this.textBoxLatitude.Location = new System.Drawing.Point(8, 88);
			this.textBoxLatitude.Name = "textBoxLatitude";
			this.textBoxLatitude.Size = new System.Drawing.Size(176, 20);
			this.textBoxLatitude.TabIndex = 17;
			this.textBoxLatitude.Text = "";
			// 
			// textBoxLongitude
			// 
			this.textBoxLongitude.Location = new System.Drawing.Point(8, 48);
			this.textBoxLongitude.Name = "textBoxLongitude";
			this.textBoxLongitude.Size = new System.Drawing.Size(176, 20);
			this.textBoxLongitude.TabIndex = 18;
			this.textBoxLongitude.Text = "";
			// 
			// label24
			// 
			this.label24.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.label24.Location = new System.Drawing.Point(8, 8);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(72, 16);
			this.label24.TabIndex = 19;
			this.label24.Text = "GPS Point";
			// 
			// groupBox8
			// 
			this.groupBox8.Controls.Add(this.listViewGPS);
			this.groupBox8.Location = new System.Drawing.Point(8, 8);
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.Size = new System.Drawing.Size(280, 240);
			this.groupBox8.TabIndex = 3;
			this.groupBox8.TabStop = false;
			this.groupBox8.Text = "GPS Coordinates";
			// 
			// listViewGPS
			// 
			this.listViewGPS.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.columnHeaderLatitude,
																						  this.columnHeaderLongitude,
																						  this.columnHeaderComment});
			this.listViewGPS.ContextMenu = this.contextMenuGPS;
			this.listViewGPS.FullRowSelect = true;
			this.listViewGPS.Location = new System.Drawing.Point(8, 16);
			this.listViewGPS.Name = "listViewGPS";
			this.listViewGPS.Size = new System.Drawing.Size(264, 216);
			this.listViewGPS.TabIndex = 4;
			this.listViewGPS.View = System.Windows.Forms.View.Details;
			this.listViewGPS.DoubleClick += new System.EventHandler(this.listViewGPS_DoubleClick);
			// 
			// columnHeaderLatitude
			// 
			this.columnHeaderLatitude.Text = "Latitude";
			// 
			// columnHeaderLongitude
			// 
			this.columnHeaderLongitude.Text = "Longitude";
			// 
			// columnHeaderComment
			// 
			this.columnHeaderComment.Text = "Comment";
			this.columnHeaderComment.Width = 123;
			// 
			// contextMenuGPS
			// 
			this.contextMenuGPS.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.menuItemGPSNew,
																						   this.menuItemGPSUpdate,
																						   this.menuItemGPSDelete});
			this.contextMenuGPS.Popup += new System.EventHandler(this.contextMenuGPS_Popup);
			// 
			// menuItemGPSNew
			// 
			this.menuItemGPSNew.Index = 0;
			this.menuItemGPSNew.Text = "&New";
			this.menuItemGPSNew.Click += new System.EventHandler(this.menuItemGPSNew_Click);
			// 
			// menuItemGPSUpdate
			// 
			this.menuItemGPSUpdate.Index = 1;
			this.menuItemGPSUpdate.Text = "Update";
			this.menuItemGPSUpdate.Click += new System.EventHandler(this.menuItemGPSUpdate_Click);
			// 
			// menuItemGPSDelete
			// 
			this.menuItemGPSDelete.Index = 2;
			this.menuItemGPSDelete.Text = "Delete";
			this.menuItemGPSDelete.Click += new System.EventHandler(this.menuItemGPSDelete_Click);
			// 
			// tabpageMultimedia
			// 
			this.tabpageMultimedia.Controls.Add(this.buttonMaintain);
			this.tabpageMultimedia.Controls.Add(this.buttonLast);
			this.tabpageMultimedia.Controls.Add(this.buttonNext);
			this.tabpageMultimedia.Controls.Add(this.pictureBoxPhoto);
			this.tabpageMultimedia.Controls.Add(this.textPhotoDescription);
			this.tabpageMultimedia.Location = new System.Drawing.Point(4, 22);
			this.tabpageMultimedia.Name = "tabpageMultimedia";
			this.tabpageMultimedia.Size = new System.Drawing.Size(296, 254);
			this.tabpageMultimedia.TabIndex = 4;
			this.tabpageMultimedia.Text = "Multimedia";
			// 
			// buttonMaintain
			// 
			this.buttonMaintain.Location = new System.Drawing.Point(112, 224);
			this.buttonMaintain.Name = "buttonMaintain";
			this.buttonMaintain.TabIndex = 0;
			this.buttonMaintain.Text = "Maintain";
			this.buttonMaintain.Click += new System.EventHandler(this.buttonMaintain_Click);
			// 
			// buttonLast
			// 
			this.buttonLast.ForeColor = System.Drawing.SystemColors.Control;
			this.buttonLast.Image = ((System.Drawing.Image)(resources.GetObject("buttonLast.Image")));
			this.buttonLast.Location = new System.Drawing.Point(8, 224);
			this.buttonLast.Name = "buttonLast";
			this.buttonLast.Size = new System.Drawing.Size(32, 28);
			this.buttonLast.TabIndex = 1;
			this.buttonLast.Click += new System.EventHandler(this.buttonLast_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Image = ((System.Drawing.Image)(resources.GetObject("buttonNext.Image")));
			this.buttonNext.Location = new System.Drawing.Point(264, 224);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(28, 28);
			this.buttonNext.TabIndex = 2;
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// pictureBoxPhoto
			// 
			this.pictureBoxPhoto.Location = new System.Drawing.Point(8, 8);
			this.pictureBoxPhoto.Name = "pictureBoxPhoto";
			this.pictureBoxPhoto.Size = new System.Drawing.Size(280, 168);
			this.pictureBoxPhoto.TabIndex = 2;
			this.pictureBoxPhoto.TabStop = false;
			this.pictureBoxPhoto.DoubleClick += new System.EventHandler(this.pictureBoxPhoto_DoubleClick);
			// 
			// textPhotoDescription
			// 
			this.textPhotoDescription.Enabled = false;
			this.textPhotoDescription.Location = new System.Drawing.Point(8, 176);
			this.textPhotoDescription.Multiline = true;
			this.textPhotoDescription.Name = "textPhotoDescription";
			this.textPhotoDescription.Size = new System.Drawing.Size(280, 40);
			this.textPhotoDescription.TabIndex = 0;
			this.textPhotoDescription.Text = "";
			// 
			// tabPageSettings
			// 
			this.tabPageSettings.Controls.Add(this.groupBox2);
			this.tabPageSettings.Location = new System.Drawing.Point(4, 22);
			this.tabPageSettings.Name = "tabPageSettings";
			this.tabPageSettings.Size = new System.Drawing.Size(296, 254);
			this.tabPageSettings.TabIndex = 6;
			this.tabPageSettings.Text = "Settings";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.radioButtonUnitImperial);
			this.groupBox2.Controls.Add(this.radioButtonUnitMetric);
			this.groupBox2.Location = new System.Drawing.Point(64, 96);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(168, 64);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Unit for Dive";
			// 
			// radioButtonUnitImperial
			// 
			this.radioButtonUnitImperial.Location = new System.Drawing.Point(8, 40);
			this.radioButtonUnitImperial.Name = "radioButtonUnitImperial";
			this.radioButtonUnitImperial.Size = new System.Drawing.Size(72, 16);
			this.radioButtonUnitImperial.TabIndex = 1;
			this.radioButtonUnitImperial.Text = "Imperial";
			// 
			// radioButtonUnitMetric
			// 
			this.radioButtonUnitMetric.Location = new System.Drawing.Point(8, 16);
			this.radioButtonUnitMetric.Name = "radioButtonUnitMetric";
			this.radioButtonUnitMetric.Size = new System.Drawing.Size(64, 24);
			this.radioButtonUnitMetric.TabIndex = 0;
			this.radioButtonUnitMetric.Text = "Metric";
			// 
			// contextMenuPopup
			// 
			this.contextMenuPopup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.menuItem2});
			this.contextMenuPopup.Popup += new System.EventHandler(this.contextMenuPopup_Popup);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.Text = "Show Details";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(176, 296);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(248, 296);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonPlan
			// 
			this.buttonPlan.Location = new System.Drawing.Point(8, 296);
			this.buttonPlan.Name = "buttonPlan";
			this.buttonPlan.TabIndex = 3;
			this.buttonPlan.Text = "&Plan";
			this.buttonPlan.Click += new System.EventHandler(this.buttonPlan_Click);
			// 
			// buttonPrint
			// 
			this.buttonPrint.Location = new System.Drawing.Point(88, 296);
			this.buttonPrint.Name = "buttonPrint";
			this.buttonPrint.TabIndex = 4;
			this.buttonPrint.Text = "P&rint";
			this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
			// 
			// printDocument1
			// 
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			// 
			// printPreviewDialog1
			// 
			this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog1.Enabled = true;
			this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
			this.printPreviewDialog1.Location = new System.Drawing.Point(380, 18);
			this.printPreviewDialog1.MinimumSize = new System.Drawing.Size(375, 250);
			this.printPreviewDialog1.Name = "printPreviewDialog1";
			this.printPreviewDialog1.TransparencyKey = System.Drawing.Color.Empty;
			this.printPreviewDialog1.Visible = false;
			// 
			// imageListWeather
			// 
			this.imageListWeather.ImageSize = new System.Drawing.Size(40, 40);
			this.imageListWeather.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListWeather.ImageStream")));
			this.imageListWeather.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// menuItemTanksUpdate
			// 
			this.menuItemTanksUpdate.Index = 2;
			this.menuItemTanksUpdate.Text = "&Edit";
			this.menuItemTanksUpdate.Click += new System.EventHandler(this.menuItemTanksUpdate_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "-";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.Text = "-";
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Text = "-";
			// 
			// frmDiveLogEntry
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 326);
			this.Controls.Add(this.buttonPrint);
			this.Controls.Add(this.buttonPlan);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDiveLogEntry";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Dive Log Entry";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDiveLogEntry_KeyDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDiveLogEntry_Closing);
			this.Load += new System.EventHandler(this.frmDiveLogEntry_Load);
			this.tabControl.ResumeLayout(false);
			this.tabMain.ResumeLayout(false);
			this.panelDecoStopEntry.ResumeLayout(false);
			this.panelDecoStops.ResumeLayout(false);
			this.panelWeather.ResumeLayout(false);
			this.panelDecoStop.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.tabExtra.ResumeLayout(false);
			this.panelCylinder.ResumeLayout(false);
			this.panelCylinders.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBoxWeights.ResumeLayout(false);
			this.groupBoxVisibility.ResumeLayout(false);
			this.groupBoxTemperature.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBoxProtection.ResumeLayout(false);
			this.tabBuddy.ResumeLayout(false);
			this.groupBoxVerification.ResumeLayout(false);
			this.groupBoxDiveOperator.ResumeLayout(false);
			this.groupBoxBuddy.ResumeLayout(false);
			this.tabNotes.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.tabPageProfile.ResumeLayout(false);
			this.panelProfilePoint.ResumeLayout(false);
			this.panelProfile.ResumeLayout(false);
			this.tabPageGPS.ResumeLayout(false);
			this.panelGPSPoint.ResumeLayout(false);
			this.groupBox8.ResumeLayout(false);
			this.tabpageMultimedia.ResumeLayout(false);
			this.tabPageSettings.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
