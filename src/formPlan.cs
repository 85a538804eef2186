/*
 * Dive-planning dialog logic: on load it takes the logged dive with the highest dive number as the
 * previous dive and fills the table list with tables in the diver's unit. After that, every edit
 * to date, time in, table, depth, deco choice or bottom time reruns a chain of handlers. CalcSI
 * turns the previous time out and the new time in into a surface interval and a starting pressure
 * group, textDepth_Leave finds the maximum bottom time, and textDiveTime_Leave finds the ending
 * pressure group; all three share tableId and the -1 sentinels for unset times. SavePlan copies
 * the shown results into the DivePlan, either from OK or after a prompt when the form is closed
 * another way. The Nitrox, Calculator and Wizard tabs work on their own, choosing metric or
 * imperial formulas by the diver's unit string and reading times from the nitrox table found at
 * load.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// All plan state lives in fields rather than being passed between handlers, so the order in
	/// which Leave and change events fire decides what each calculation sees.
	/// </summary>
	public class formPlan : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label labelDatelabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.DateTimePicker dateTimePicker1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textTimeInHours;
		private System.Windows.Forms.TextBox textTimeInMinutes;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label labelSI;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label labelPGIn;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label labelPrevDate;
		private System.Windows.Forms.Label labelPrevDepth;
		private System.Windows.Forms.Label labelPrevPG;
		private System.Windows.Forms.Label labelPrevTimeOut;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label labelMaxDepth;
		private System.Windows.Forms.TextBox textDepth;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label labelMaxTime;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox textDiveTime;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.CheckBox checkDeco;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set in formPlan_Load only when a dive with the highest dive number is found; CalcSI
		/// dereferences it only after both time-out fields are known, and those are set in that
		/// same branch.
		/// </summary>
		private Dive prevDive;
		private DateTime prevDate;
		private double prevDepth;
		/// <summary>
		/// -1 means the previous dive has no time out recorded; CalcSI shows no interval until both
		/// parts are known.
		/// </summary>
		private int prevTimeOutHours;
		private int prevTimeOutMinutes;
		/// <summary>
		/// -1 until the user enters a whole number in the matching box; a failed parse puts the -1
		/// back.
		/// </summary>
		private int TimeInHours;
		private int TimeInMinutes;
		
		private System.Windows.Forms.ComboBox comboDiveTable;
		private System.Windows.Forms.HScrollBar hScrollBarDepth;
		private string prevPG;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label labelPGOut;
		/// <summary>
		/// Id of the selected dive table, set whenever the combo's selected value changes and used
		/// by FindMaxDepth and every Dive lookup on the Plan tab; stays 0 if no table is ever
		/// selected.
		/// </summary>
		private int tableId;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Parts of the surface interval from the last CalcSI that got past its checks; SavePlan
		/// writes hours and minutes only when SIDays is 0.
		/// </summary>
		private int SIHours;
		private int SIDays;
		private int SIMinutes;
		private DivePlan aPlan;
		private Diver aDiver;

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPagePlan;
		private System.Windows.Forms.TabPage tabPageNitrox;
		private System.Windows.Forms.TextBox textBoxPPO2;
		private System.Windows.Forms.TextBox textBoxMaxDepth;
		private System.Windows.Forms.TextBox textBoxMinDepth;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.TextBox textBoxFO2;
		private System.Windows.Forms.TabPage tabPageCalculator;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.TabPage tabPageWizard;
		private System.Windows.Forms.Button buttonWizardNext;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.Panel panelCalculatorMaxO2;
		private System.Windows.Forms.RadioButton radioButtonCalculatorO2;
		private System.Windows.Forms.RadioButton radioButtonCalculatorEAD;
		private System.Windows.Forms.Panel panelEAD;
		private System.Windows.Forms.TextBox textBoxCalculationsO2Depth;
		private System.Windows.Forms.TextBox textBoxCalculationsO2PPO2;
		private System.Windows.Forms.TextBox textBoxCalculationsOSMaxO2;
		private System.Windows.Forms.TextBox textBoxCalculatorEADFO2;
		private System.Windows.Forms.TextBox textBoxCalculatorEADDepth;
		private System.Windows.Forms.TextBox textBoxCalculatorEADEAD;
		private System.Windows.Forms.Panel panelWizard2;
		private System.Windows.Forms.Panel panelWizard1;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.ColumnHeader columnHeaderDepth;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Panel panelWizard3;
		private System.Windows.Forms.Panel panelWizard4;
		private System.Windows.Forms.TextBox textBoxWizardDepth;
		private System.Windows.Forms.TextBox textBoxWizardPPO2;
		private System.Windows.Forms.Panel panelWizard0;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label labelWizardRecommended;
		private System.Windows.Forms.Label labelWizardDepth;
		private System.Windows.Forms.TextBox textBoxWizO2;
		private System.Windows.Forms.Label labelDiveTime;
		private System.Windows.Forms.Label labelDiveTimeDeco;
		private System.Windows.Forms.ListView listViewNitrox;
		private System.Windows.Forms.ColumnHeader columnHeaderNitroxDepth;
		private System.Windows.Forms.ColumnHeader columnHeaderNitroxDiveTime;
		private System.Windows.Forms.ColumnHeader columnHeaderNitroxO2;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.CheckBox checkBoxNitroxDeco;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.ComboBox comboNitroxPG;
		/// <summary>
		/// Set by OK and Cancel so formPlan_Closing skips its save prompt; any other way of closing
		/// leaves it false and the question is asked.
		/// </summary>
		private bool buttonExit = false;

		/// <summary>
		/// Index 0 to 4 of the visible wizard panel; Next and Back move it by one, and each case
		/// toggles only the two neighbouring panels.
		/// </summary>
		private int  wizardStage = 0;
		/// <summary>
		/// Id of the nitrox table that matches the diver's unit, or -1 when there is none, in which
		/// case formPlan_Load disables the Nitrox tab inputs and the wizard buttons.
		/// </summary>
		private int nitroxTable = -1;
		private double wizPP02 = 0;
		private double wizDepth = 0;
		private double wizO2 = 0;
		private double wizMod = 0;
		private string wizPG = "";

		/// <summary>
		/// -1 marks each Nitrox tab input as unset; CalculateNitrox draws rows only when the depth
		/// range and PPO2 are all set, while FO2 stays optional.
		/// </summary>
		private int nitroxMinDepth = -1;
		private int nitroxMaxDepth = -1;
		private double nitroxPPO2 = -1;
		private double nitroxFO2 = -1;

		public formPlan()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The sentinels must be in place before the form loads so that CalcSI treats every
			// time as unknown; the current diver's unit and default table drive the rest of the
			// form.
			prevTimeOutHours = -1;
			prevTimeOutMinutes = -1;
			TimeInHours = -1;
			TimeInMinutes = -1;
			int currDiver = formMain.DiverList.getCurrentDiver();
			aDiver = formMain.DiverList.getIdDiver(currDiver);
		}

		public formPlan(DivePlan dPlan)
		{
			// New Plan Dialog
			InitializeComponent();
			prevTimeOutHours = -1;
			prevTimeOutMinutes = -1;
			TimeInHours = -1;
			TimeInMinutes = -1;
			// SavePlan writes into this same object rather than creating a new one.
			aPlan = dPlan;
			int currDiver = formMain.DiverList.getCurrentDiver();
			aDiver = formMain.DiverList.getIdDiver(currDiver);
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formPlan));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.labelPrevPG = new System.Windows.Forms.Label();
			this.labelPrevTimeOut = new System.Windows.Forms.Label();
			this.labelPrevDepth = new System.Windows.Forms.Label();
			this.labelPrevDate = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.labelDatelabel = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.labelPGIn = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.labelSI = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.comboDiveTable = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.textTimeInMinutes = new System.Windows.Forms.TextBox();
			this.textTimeInHours = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.checkDeco = new System.Windows.Forms.CheckBox();
			this.labelPGOut = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.textDiveTime = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.labelMaxTime = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.textDepth = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.labelMaxDepth = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.hScrollBarDepth = new System.Windows.Forms.HScrollBar();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPagePlan = new System.Windows.Forms.TabPage();
			this.tabPageNitrox = new System.Windows.Forms.TabPage();
			this.label36 = new System.Windows.Forms.Label();
			this.comboNitroxPG = new System.Windows.Forms.ComboBox();
			this.label33 = new System.Windows.Forms.Label();
			this.checkBoxNitroxDeco = new System.Windows.Forms.CheckBox();
			this.listViewNitrox = new System.Windows.Forms.ListView();
			this.columnHeaderNitroxDepth = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderNitroxDiveTime = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderNitroxO2 = new System.Windows.Forms.ColumnHeader();
			this.textBoxFO2 = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.textBoxMinDepth = new System.Windows.Forms.TextBox();
			this.textBoxMaxDepth = new System.Windows.Forms.TextBox();
			this.textBoxPPO2 = new System.Windows.Forms.TextBox();
			this.tabPageCalculator = new System.Windows.Forms.TabPage();
			this.panelEAD = new System.Windows.Forms.Panel();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label21 = new System.Windows.Forms.Label();
			this.textBoxCalculatorEADEAD = new System.Windows.Forms.TextBox();
			this.label20 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.textBoxCalculatorEADDepth = new System.Windows.Forms.TextBox();
			this.textBoxCalculatorEADFO2 = new System.Windows.Forms.TextBox();
			this.panelCalculatorMaxO2 = new System.Windows.Forms.Panel();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.label22 = new System.Windows.Forms.Label();
			this.textBoxCalculationsOSMaxO2 = new System.Windows.Forms.TextBox();
			this.label23 = new System.Windows.Forms.Label();
			this.label24 = new System.Windows.Forms.Label();
			this.textBoxCalculationsO2Depth = new System.Windows.Forms.TextBox();
			this.textBoxCalculationsO2PPO2 = new System.Windows.Forms.TextBox();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.radioButtonCalculatorEAD = new System.Windows.Forms.RadioButton();
			this.radioButtonCalculatorO2 = new System.Windows.Forms.RadioButton();
			this.tabPageWizard = new System.Windows.Forms.TabPage();
			this.panelWizard0 = new System.Windows.Forms.Panel();
			this.label26 = new System.Windows.Forms.Label();
			this.label25 = new System.Windows.Forms.Label();
			this.panelWizard4 = new System.Windows.Forms.Panel();
			this.labelDiveTimeDeco = new System.Windows.Forms.Label();
			this.labelWizardDepth = new System.Windows.Forms.Label();
			this.label35 = new System.Windows.Forms.Label();
			this.labelDiveTime = new System.Windows.Forms.Label();
			this.panelWizard3 = new System.Windows.Forms.Panel();
			this.labelWizardRecommended = new System.Windows.Forms.Label();
			this.label31 = new System.Windows.Forms.Label();
			this.label32 = new System.Windows.Forms.Label();
			this.textBoxWizO2 = new System.Windows.Forms.TextBox();
			this.panelWizard2 = new System.Windows.Forms.Panel();
			this.label29 = new System.Windows.Forms.Label();
			this.label30 = new System.Windows.Forms.Label();
			this.textBoxWizardDepth = new System.Windows.Forms.TextBox();
			this.panelWizard1 = new System.Windows.Forms.Panel();
			this.label28 = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.textBoxWizardPPO2 = new System.Windows.Forms.TextBox();
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonWizardNext = new System.Windows.Forms.Button();
			this.columnHeaderDepth = new System.Windows.Forms.ColumnHeader();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPagePlan.SuspendLayout();
			this.tabPageNitrox.SuspendLayout();
			this.tabPageCalculator.SuspendLayout();
			this.panelEAD.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.panelCalculatorMaxO2.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.tabPageWizard.SuspendLayout();
			this.panelWizard0.SuspendLayout();
			this.panelWizard4.SuspendLayout();
			this.panelWizard3.SuspendLayout();
			this.panelWizard2.SuspendLayout();
			this.panelWizard1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.labelPrevPG,
																					this.labelPrevTimeOut,
																					this.labelPrevDepth,
																					this.labelPrevDate,
																					this.label3,
																					this.label2,
																					this.label1,
																					this.labelDatelabel});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(264, 56);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Previous Dive";
			// 
			// labelPrevPG
			// 
			this.labelPrevPG.Location = new System.Drawing.Point(184, 32);
			this.labelPrevPG.Name = "labelPrevPG";
			this.labelPrevPG.Size = new System.Drawing.Size(72, 16);
			this.labelPrevPG.TabIndex = 7;
			this.labelPrevPG.Text = "PG";
			// 
			// labelPrevTimeOut
			// 
			this.labelPrevTimeOut.Location = new System.Drawing.Point(184, 16);
			this.labelPrevTimeOut.Name = "labelPrevTimeOut";
			this.labelPrevTimeOut.Size = new System.Drawing.Size(72, 16);
			this.labelPrevTimeOut.TabIndex = 6;
			this.labelPrevTimeOut.Text = "Time Out";
			// 
			// labelPrevDepth
			// 
			this.labelPrevDepth.Location = new System.Drawing.Point(48, 32);
			this.labelPrevDepth.Name = "labelPrevDepth";
			this.labelPrevDepth.Size = new System.Drawing.Size(72, 16);
			this.labelPrevDepth.TabIndex = 5;
			this.labelPrevDepth.Text = "Depth";
			// 
			// labelPrevDate
			// 
			this.labelPrevDate.Location = new System.Drawing.Point(48, 16);
			this.labelPrevDate.Name = "labelPrevDate";
			this.labelPrevDate.Size = new System.Drawing.Size(72, 16);
			this.labelPrevDate.TabIndex = 4;
			this.labelPrevDate.Text = "date";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(128, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(49, 16);
			this.label3.TabIndex = 3;
			this.label3.Text = "PG (Out)";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(128, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(51, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Time Out";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(34, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Depth";
			// 
			// labelDatelabel
			// 
			this.labelDatelabel.AutoSize = true;
			this.labelDatelabel.Location = new System.Drawing.Point(8, 16);
			this.labelDatelabel.Name = "labelDatelabel";
			this.labelDatelabel.Size = new System.Drawing.Size(28, 16);
			this.labelDatelabel.TabIndex = 0;
			this.labelDatelabel.Text = "Date";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.labelPGIn,
																					this.label10,
																					this.labelSI,
																					this.label9,
																					this.label7,
																					this.comboDiveTable,
																					this.label6,
																					this.textTimeInMinutes,
																					this.textTimeInHours,
																					this.label5,
																					this.label4,
																					this.dateTimePicker1});
			this.groupBox2.Location = new System.Drawing.Point(8, 64);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(264, 96);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "New Dive";
			// 
			// labelPGIn
			// 
			this.labelPGIn.Location = new System.Drawing.Point(232, 72);
			this.labelPGIn.Name = "labelPGIn";
			this.labelPGIn.Size = new System.Drawing.Size(24, 16);
			this.labelPGIn.TabIndex = 11;
			this.labelPGIn.Text = "PG";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(192, 72);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(41, 16);
			this.label10.TabIndex = 10;
			this.label10.Text = "PG (In)";
			// 
			// labelSI
			// 
			this.labelSI.Location = new System.Drawing.Point(24, 72);
			this.labelSI.Name = "labelSI";
			this.labelSI.Size = new System.Drawing.Size(168, 16);
			this.labelSI.TabIndex = 9;
			this.labelSI.Text = "SI";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(8, 72);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(15, 16);
			this.label9.TabIndex = 8;
			this.label9.Text = "SI";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 40);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(64, 16);
			this.label7.TabIndex = 7;
			this.label7.Text = "Dive Table";
			// 
			// comboDiveTable
			// 
			this.comboDiveTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboDiveTable.Location = new System.Drawing.Point(72, 40);
			this.comboDiveTable.Name = "comboDiveTable";
			this.comboDiveTable.Size = new System.Drawing.Size(184, 21);
			this.comboDiveTable.TabIndex = 3;
			this.comboDiveTable.SelectedValueChanged += new System.EventHandler(this.comboDiveTable_SelectedValueChanged);
			this.comboDiveTable.SelectedIndexChanged += new System.EventHandler(this.comboDiveTable_SelectedIndexChanged);
			this.comboDiveTable.Leave += new System.EventHandler(this.comboDiveTable_Leave);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(224, 16);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(7, 16);
			this.label6.TabIndex = 5;
			this.label6.Text = ":";
			// 
			// textTimeInMinutes
			// 
			this.textTimeInMinutes.Location = new System.Drawing.Point(232, 16);
			this.textTimeInMinutes.MaxLength = 2;
			this.textTimeInMinutes.Name = "textTimeInMinutes";
			this.textTimeInMinutes.Size = new System.Drawing.Size(24, 20);
			this.textTimeInMinutes.TabIndex = 2;
			this.textTimeInMinutes.Text = "";
			this.textTimeInMinutes.Leave += new System.EventHandler(this.textTimeInMinutes_Leave);
			// 
			// textTimeInHours
			// 
			this.textTimeInHours.Location = new System.Drawing.Point(200, 16);
			this.textTimeInHours.MaxLength = 2;
			this.textTimeInHours.Name = "textTimeInHours";
			this.textTimeInHours.Size = new System.Drawing.Size(24, 20);
			this.textTimeInHours.TabIndex = 1;
			this.textTimeInHours.Text = "";
			this.textTimeInHours.Leave += new System.EventHandler(this.textTimeInHours_Leave);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(152, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(42, 16);
			this.label5.TabIndex = 2;
			this.label5.Text = "Time In";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(28, 16);
			this.label4.TabIndex = 1;
			this.label4.Text = "Date";
			// 
			// dateTimePicker1
			// 
			this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePicker1.Location = new System.Drawing.Point(40, 16);
			this.dateTimePicker1.Name = "dateTimePicker1";
			this.dateTimePicker1.Size = new System.Drawing.Size(96, 20);
			this.dateTimePicker1.TabIndex = 0;
			this.dateTimePicker1.ValueChanged += new System.EventHandler(this.dateTimePicker1_ValueChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.checkDeco,
																					this.labelPGOut,
																					this.label15,
																					this.textDiveTime,
																					this.label12,
																					this.labelMaxTime,
																					this.label13,
																					this.textDepth,
																					this.label11,
																					this.labelMaxDepth,
																					this.label8,
																					this.hScrollBarDepth});
			this.groupBox3.Location = new System.Drawing.Point(8, 160);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(264, 88);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Depth / Time";
			// 
			// checkDeco
			// 
			this.checkDeco.Location = new System.Drawing.Point(192, 64);
			this.checkDeco.Name = "checkDeco";
			this.checkDeco.Size = new System.Drawing.Size(72, 16);
			this.checkDeco.TabIndex = 7;
			this.checkDeco.Text = "Use deco";
			this.checkDeco.CheckedChanged += new System.EventHandler(this.checkDeco_CheckedChanged);
			// 
			// labelPGOut
			// 
			this.labelPGOut.Location = new System.Drawing.Point(168, 64);
			this.labelPGOut.Name = "labelPGOut";
			this.labelPGOut.Size = new System.Drawing.Size(24, 16);
			this.labelPGOut.TabIndex = 11;
			this.labelPGOut.Text = "PG";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(112, 64);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(49, 16);
			this.label15.TabIndex = 10;
			this.label15.Text = "PG (Out)";
			// 
			// textDiveTime
			// 
			this.textDiveTime.Location = new System.Drawing.Point(72, 64);
			this.textDiveTime.MaxLength = 4;
			this.textDiveTime.Name = "textDiveTime";
			this.textDiveTime.Size = new System.Drawing.Size(32, 20);
			this.textDiveTime.TabIndex = 6;
			this.textDiveTime.Text = "";
			this.textDiveTime.Leave += new System.EventHandler(this.textDiveTime_Leave);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(8, 64);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(68, 16);
			this.label12.TabIndex = 8;
			this.label12.Text = "Bottom Time";
			// 
			// labelMaxTime
			// 
			this.labelMaxTime.Location = new System.Drawing.Point(168, 40);
			this.labelMaxTime.Name = "labelMaxTime";
			this.labelMaxTime.Size = new System.Drawing.Size(72, 16);
			this.labelMaxTime.TabIndex = 7;
			this.labelMaxTime.Text = "max time";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(112, 40);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(54, 16);
			this.label13.TabIndex = 6;
			this.label13.Text = "Max Time";
			// 
			// textDepth
			// 
			this.textDepth.Location = new System.Drawing.Point(48, 40);
			this.textDepth.MaxLength = 5;
			this.textDepth.Name = "textDepth";
			this.textDepth.Size = new System.Drawing.Size(56, 20);
			this.textDepth.TabIndex = 5;
			this.textDepth.Text = "";
			this.textDepth.TextChanged += new System.EventHandler(this.textDepth_TextChanged);
			this.textDepth.Leave += new System.EventHandler(this.textDepth_Leave);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(8, 40);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(34, 16);
			this.label11.TabIndex = 4;
			this.label11.Text = "Depth";
			// 
			// labelMaxDepth
			// 
			this.labelMaxDepth.Location = new System.Drawing.Point(232, 16);
			this.labelMaxDepth.Name = "labelMaxDepth";
			this.labelMaxDepth.Size = new System.Drawing.Size(28, 16);
			this.labelMaxDepth.TabIndex = 2;
			this.labelMaxDepth.Text = "max";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 16);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(16, 16);
			this.label8.TabIndex = 1;
			this.label8.Text = "0";
			// 
			// hScrollBarDepth
			// 
			this.hScrollBarDepth.LargeChange = 1;
			this.hScrollBarDepth.Location = new System.Drawing.Point(24, 16);
			this.hScrollBarDepth.Name = "hScrollBarDepth";
			this.hScrollBarDepth.Size = new System.Drawing.Size(200, 16);
			this.hScrollBarDepth.TabIndex = 4;
			this.hScrollBarDepth.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBarDepth_Scroll);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(144, 296);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 10;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(224, 296);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 11;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tabPagePlan,
																					  this.tabPageNitrox,
																					  this.tabPageCalculator,
																					  this.tabPageWizard});
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(288, 280);
			this.tabControl1.TabIndex = 10;
			this.tabControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl1_KeyDown);
			// 
			// tabPagePlan
			// 
			this.tabPagePlan.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.groupBox2,
																					  this.groupBox1,
																					  this.groupBox3});
			this.tabPagePlan.Location = new System.Drawing.Point(4, 22);
			this.tabPagePlan.Name = "tabPagePlan";
			this.tabPagePlan.Size = new System.Drawing.Size(280, 254);
			this.tabPagePlan.TabIndex = 0;
			this.tabPagePlan.Text = "Plan";
			// 
			// tabPageNitrox
			// 
			this.tabPageNitrox.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.label36,
																						this.comboNitroxPG,
																						this.label33,
																						this.checkBoxNitroxDeco,
																						this.listViewNitrox,
																						this.textBoxFO2,
																						this.label18,
																						this.label17,
																						this.label16,
																						this.label14,
																						this.textBoxMinDepth,
																						this.textBoxMaxDepth,
																						this.textBoxPPO2});
			this.tabPageNitrox.Location = new System.Drawing.Point(4, 22);
			this.tabPageNitrox.Name = "tabPageNitrox";
			this.tabPageNitrox.Size = new System.Drawing.Size(280, 254);
			this.tabPageNitrox.TabIndex = 1;
			this.tabPageNitrox.Text = "Nitrox";
			// 
			// label36
			// 
			this.label36.AutoSize = true;
			this.label36.Location = new System.Drawing.Point(8, 56);
			this.label36.Name = "label36";
			this.label36.Size = new System.Drawing.Size(21, 16);
			this.label36.TabIndex = 13;
			this.label36.Text = "PG";
			// 
			// comboNitroxPG
			// 
			this.comboNitroxPG.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboNitroxPG.Items.AddRange(new object[] {
															   "",
															   "A",
															   "B",
															   "C",
															   "D",
															   "E",
															   "F",
															   "G",
															   "H",
															   "I",
															   "J",
															   "K",
															   "L",
															   "M",
															   "N",
															   "O",
															   "P",
															   "Q",
															   "R",
															   "S",
															   "T",
															   "U",
															   "V",
															   "W",
															   "X",
															   "Y",
															   "Z"});
			this.comboNitroxPG.Location = new System.Drawing.Point(72, 56);
			this.comboNitroxPG.Name = "comboNitroxPG";
			this.comboNitroxPG.Size = new System.Drawing.Size(40, 21);
			this.comboNitroxPG.TabIndex = 12;
			this.comboNitroxPG.Leave += new System.EventHandler(this.comboEndPG_Leave);
			// 
			// label33
			// 
			this.label33.AutoSize = true;
			this.label33.Location = new System.Drawing.Point(152, 56);
			this.label33.Name = "label33";
			this.label33.Size = new System.Drawing.Size(31, 16);
			this.label33.TabIndex = 10;
			this.label33.Text = "Deco";
			// 
			// checkBoxNitroxDeco
			// 
			this.checkBoxNitroxDeco.Location = new System.Drawing.Point(216, 56);
			this.checkBoxNitroxDeco.Name = "checkBoxNitroxDeco";
			this.checkBoxNitroxDeco.Size = new System.Drawing.Size(16, 16);
			this.checkBoxNitroxDeco.TabIndex = 16;
			this.checkBoxNitroxDeco.CheckedChanged += new System.EventHandler(this.checkBoxNitroxDeco_CheckedChanged);
			// 
			// listViewNitrox
			// 
			this.listViewNitrox.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.columnHeaderNitroxDepth,
																							 this.columnHeaderNitroxDiveTime,
																							 this.columnHeaderNitroxO2});
			this.listViewNitrox.Location = new System.Drawing.Point(8, 80);
			this.listViewNitrox.Name = "listViewNitrox";
			this.listViewNitrox.Size = new System.Drawing.Size(264, 168);
			this.listViewNitrox.TabIndex = 17;
			this.listViewNitrox.View = System.Windows.Forms.View.Details;
			this.listViewNitrox.SelectedIndexChanged += new System.EventHandler(this.listViewNitrox_SelectedIndexChanged);
			// 
			// columnHeaderNitroxDepth
			// 
			this.columnHeaderNitroxDepth.Text = "Depth";
			this.columnHeaderNitroxDepth.Width = 97;
			// 
			// columnHeaderNitroxDiveTime
			// 
			this.columnHeaderNitroxDiveTime.Text = "Time";
			// 
			// columnHeaderNitroxO2
			// 
			this.columnHeaderNitroxO2.Text = "O2";
			// 
			// textBoxFO2
			// 
			this.textBoxFO2.Location = new System.Drawing.Point(216, 32);
			this.textBoxFO2.Name = "textBoxFO2";
			this.textBoxFO2.Size = new System.Drawing.Size(48, 20);
			this.textBoxFO2.TabIndex = 14;
			this.textBoxFO2.Text = "";
			this.textBoxFO2.Leave += new System.EventHandler(this.textBoxFO2_Leave);
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(152, 32);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(51, 16);
			this.label18.TabIndex = 6;
			this.label18.Text = "Max FO2";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(8, 8);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(56, 16);
			this.label17.TabIndex = 5;
			this.label17.Text = "Min Depth";
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(8, 32);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(59, 16);
			this.label16.TabIndex = 4;
			this.label16.Text = "Max Depth";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(152, 8);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(34, 16);
			this.label14.TabIndex = 3;
			this.label14.Text = "PPO2";
			// 
			// textBoxMinDepth
			// 
			this.textBoxMinDepth.Location = new System.Drawing.Point(72, 8);
			this.textBoxMinDepth.Name = "textBoxMinDepth";
			this.textBoxMinDepth.Size = new System.Drawing.Size(56, 20);
			this.textBoxMinDepth.TabIndex = 10;
			this.textBoxMinDepth.Text = "";
			this.textBoxMinDepth.Leave += new System.EventHandler(this.textBoxMinDepth_Leave);
			// 
			// textBoxMaxDepth
			// 
			this.textBoxMaxDepth.Location = new System.Drawing.Point(72, 32);
			this.textBoxMaxDepth.Name = "textBoxMaxDepth";
			this.textBoxMaxDepth.Size = new System.Drawing.Size(56, 20);
			this.textBoxMaxDepth.TabIndex = 11;
			this.textBoxMaxDepth.Text = "";
			this.textBoxMaxDepth.Leave += new System.EventHandler(this.textBoxMaxDepth_Leave);
			// 
			// textBoxPPO2
			// 
			this.textBoxPPO2.Location = new System.Drawing.Point(216, 8);
			this.textBoxPPO2.Name = "textBoxPPO2";
			this.textBoxPPO2.Size = new System.Drawing.Size(48, 20);
			this.textBoxPPO2.TabIndex = 13;
			this.textBoxPPO2.Text = "";
			this.textBoxPPO2.Leave += new System.EventHandler(this.textBoxPPO2_Leave);
			// 
			// tabPageCalculator
			// 
			this.tabPageCalculator.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.panelEAD,
																							this.panelCalculatorMaxO2,
																							this.groupBox6});
			this.tabPageCalculator.Location = new System.Drawing.Point(4, 22);
			this.tabPageCalculator.Name = "tabPageCalculator";
			this.tabPageCalculator.Size = new System.Drawing.Size(280, 254);
			this.tabPageCalculator.TabIndex = 2;
			this.tabPageCalculator.Text = "Calculator";
			// 
			// panelEAD
			// 
			this.panelEAD.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.groupBox4});
			this.panelEAD.Location = new System.Drawing.Point(8, 64);
			this.panelEAD.Name = "panelEAD";
			this.panelEAD.Size = new System.Drawing.Size(264, 184);
			this.panelEAD.TabIndex = 4;
			this.panelEAD.Visible = false;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label21,
																					this.textBoxCalculatorEADEAD,
																					this.label20,
																					this.label19,
																					this.textBoxCalculatorEADDepth,
																					this.textBoxCalculatorEADFO2});
			this.groupBox4.Location = new System.Drawing.Point(48, 48);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(168, 96);
			this.groupBox4.TabIndex = 0;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Equalivalent Air Depth";
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new System.Drawing.Point(8, 64);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(27, 16);
			this.label21.TabIndex = 5;
			this.label21.Text = "EAD";
			// 
			// textBoxCalculatorEADEAD
			// 
			this.textBoxCalculatorEADEAD.Location = new System.Drawing.Point(112, 64);
			this.textBoxCalculatorEADEAD.Name = "textBoxCalculatorEADEAD";
			this.textBoxCalculatorEADEAD.ReadOnly = true;
			this.textBoxCalculatorEADEAD.Size = new System.Drawing.Size(48, 20);
			this.textBoxCalculatorEADEAD.TabIndex = 4;
			this.textBoxCalculatorEADEAD.Text = "";
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(8, 40);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(34, 16);
			this.label20.TabIndex = 3;
			this.label20.Text = "Depth";
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(8, 16);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(80, 16);
			this.label19.TabIndex = 2;
			this.label19.Text = "O2 Percentage";
			// 
			// textBoxCalculatorEADDepth
			// 
			this.textBoxCalculatorEADDepth.Location = new System.Drawing.Point(112, 40);
			this.textBoxCalculatorEADDepth.Name = "textBoxCalculatorEADDepth";
			this.textBoxCalculatorEADDepth.Size = new System.Drawing.Size(48, 20);
			this.textBoxCalculatorEADDepth.TabIndex = 21;
			this.textBoxCalculatorEADDepth.Text = "";
			this.textBoxCalculatorEADDepth.Leave += new System.EventHandler(this.textBoxCalculatorEADDepth_Leave);
			// 
			// textBoxCalculatorEADFO2
			// 
			this.textBoxCalculatorEADFO2.Location = new System.Drawing.Point(112, 16);
			this.textBoxCalculatorEADFO2.Name = "textBoxCalculatorEADFO2";
			this.textBoxCalculatorEADFO2.Size = new System.Drawing.Size(48, 20);
			this.textBoxCalculatorEADFO2.TabIndex = 20;
			this.textBoxCalculatorEADFO2.Text = "";
			this.textBoxCalculatorEADFO2.TextChanged += new System.EventHandler(this.textBoxCalculatorEADFO2_TextChanged);
			this.textBoxCalculatorEADFO2.Leave += new System.EventHandler(this.textBoxCalculatorEADFO2_Leave);
			// 
			// panelCalculatorMaxO2
			// 
			this.panelCalculatorMaxO2.Controls.AddRange(new System.Windows.Forms.Control[] {
																							   this.groupBox5});
			this.panelCalculatorMaxO2.Location = new System.Drawing.Point(8, 64);
			this.panelCalculatorMaxO2.Name = "panelCalculatorMaxO2";
			this.panelCalculatorMaxO2.Size = new System.Drawing.Size(264, 184);
			this.panelCalculatorMaxO2.TabIndex = 3;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label22,
																					this.textBoxCalculationsOSMaxO2,
																					this.label23,
																					this.label24,
																					this.textBoxCalculationsO2Depth,
																					this.textBoxCalculationsO2PPO2});
			this.groupBox5.Location = new System.Drawing.Point(48, 48);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(168, 96);
			this.groupBox5.TabIndex = 1;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Maximum O2 Mix";
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(8, 64);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(64, 16);
			this.label22.TabIndex = 5;
			this.label22.Text = "Max O2 Mix";
			// 
			// textBoxCalculationsOSMaxO2
			// 
			this.textBoxCalculationsOSMaxO2.Location = new System.Drawing.Point(112, 64);
			this.textBoxCalculationsOSMaxO2.Name = "textBoxCalculationsOSMaxO2";
			this.textBoxCalculationsOSMaxO2.ReadOnly = true;
			this.textBoxCalculationsOSMaxO2.Size = new System.Drawing.Size(48, 20);
			this.textBoxCalculationsOSMaxO2.TabIndex = 4;
			this.textBoxCalculationsOSMaxO2.Text = "";
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new System.Drawing.Point(8, 40);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(34, 16);
			this.label23.TabIndex = 3;
			this.label23.Text = "Depth";
			// 
			// label24
			// 
			this.label24.AutoSize = true;
			this.label24.Location = new System.Drawing.Point(8, 16);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(34, 16);
			this.label24.TabIndex = 2;
			this.label24.Text = "PPO2";
			// 
			// textBoxCalculationsO2Depth
			// 
			this.textBoxCalculationsO2Depth.Location = new System.Drawing.Point(112, 40);
			this.textBoxCalculationsO2Depth.Name = "textBoxCalculationsO2Depth";
			this.textBoxCalculationsO2Depth.Size = new System.Drawing.Size(48, 20);
			this.textBoxCalculationsO2Depth.TabIndex = 1;
			this.textBoxCalculationsO2Depth.Text = "";
			this.textBoxCalculationsO2Depth.Leave += new System.EventHandler(this.textBoxCalculationsO2Depth_Leave);
			// 
			// textBoxCalculationsO2PPO2
			// 
			this.textBoxCalculationsO2PPO2.Location = new System.Drawing.Point(112, 16);
			this.textBoxCalculationsO2PPO2.Name = "textBoxCalculationsO2PPO2";
			this.textBoxCalculationsO2PPO2.Size = new System.Drawing.Size(48, 20);
			this.textBoxCalculationsO2PPO2.TabIndex = 0;
			this.textBoxCalculationsO2PPO2.Text = "";
			this.textBoxCalculationsO2PPO2.Leave += new System.EventHandler(this.textBoxCalculationsPPO2_Leave);
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radioButtonCalculatorEAD,
																					this.radioButtonCalculatorO2});
			this.groupBox6.Location = new System.Drawing.Point(8, 8);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(264, 48);
			this.groupBox6.TabIndex = 2;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "Calculations";
			// 
			// radioButtonCalculatorEAD
			// 
			this.radioButtonCalculatorEAD.Location = new System.Drawing.Point(128, 16);
			this.radioButtonCalculatorEAD.Name = "radioButtonCalculatorEAD";
			this.radioButtonCalculatorEAD.Size = new System.Drawing.Size(128, 24);
			this.radioButtonCalculatorEAD.TabIndex = 19;
			this.radioButtonCalculatorEAD.Text = "Equivalent Air Depth";
			this.radioButtonCalculatorEAD.CheckedChanged += new System.EventHandler(this.radioButtonCalculatorEAD_CheckedChanged);
			// 
			// radioButtonCalculatorO2
			// 
			this.radioButtonCalculatorO2.Checked = true;
			this.radioButtonCalculatorO2.Location = new System.Drawing.Point(3, 16);
			this.radioButtonCalculatorO2.Name = "radioButtonCalculatorO2";
			this.radioButtonCalculatorO2.TabIndex = 18;
			this.radioButtonCalculatorO2.TabStop = true;
			this.radioButtonCalculatorO2.Text = "Maximum O2";
			this.radioButtonCalculatorO2.CheckedChanged += new System.EventHandler(this.radioButtonCalculatorO2_CheckedChanged);
			// 
			// tabPageWizard
			// 
			this.tabPageWizard.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.panelWizard0,
																						this.panelWizard4,
																						this.panelWizard3,
																						this.panelWizard2,
																						this.panelWizard1,
																						this.buttonBack,
																						this.buttonWizardNext});
			this.tabPageWizard.Location = new System.Drawing.Point(4, 22);
			this.tabPageWizard.Name = "tabPageWizard";
			this.tabPageWizard.Size = new System.Drawing.Size(280, 254);
			this.tabPageWizard.TabIndex = 3;
			this.tabPageWizard.Text = "Nitrox Wizard";
			this.tabPageWizard.Click += new System.EventHandler(this.tabPageWizard_Click);
			// 
			// panelWizard0
			// 
			this.panelWizard0.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.label26,
																					   this.label25});
			this.panelWizard0.Location = new System.Drawing.Point(8, 0);
			this.panelWizard0.Name = "panelWizard0";
			this.panelWizard0.Size = new System.Drawing.Size(264, 208);
			this.panelWizard0.TabIndex = 8;
			// 
			// label26
			// 
			this.label26.Location = new System.Drawing.Point(12, 80);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(240, 88);
			this.label26.TabIndex = 3;
			this.label26.Text = "Welcome to the Nitrox Wizard.  The wizard will help you do the calculations requi" +
				"red to efficiently plan a nitrox dive. Click Next to continue.";
			this.label26.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label25
			// 
			this.label25.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label25.Location = new System.Drawing.Point(60, 40);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(136, 23);
			this.label25.TabIndex = 2;
			this.label25.Text = "Nitrox Wizard";
			// 
			// panelWizard4
			// 
			this.panelWizard4.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.labelDiveTimeDeco,
																					   this.labelWizardDepth,
																					   this.label35,
																					   this.labelDiveTime});
			this.panelWizard4.Location = new System.Drawing.Point(8, 0);
			this.panelWizard4.Name = "panelWizard4";
			this.panelWizard4.Size = new System.Drawing.Size(264, 208);
			this.panelWizard4.TabIndex = 7;
			this.panelWizard4.Visible = false;
			// 
			// labelDiveTimeDeco
			// 
			this.labelDiveTimeDeco.Location = new System.Drawing.Point(8, 136);
			this.labelDiveTimeDeco.Name = "labelDiveTimeDeco";
			this.labelDiveTimeDeco.Size = new System.Drawing.Size(240, 16);
			this.labelDiveTimeDeco.TabIndex = 4;
			this.labelDiveTimeDeco.Text = "Enter the air mix you are using";
			// 
			// labelWizardDepth
			// 
			this.labelWizardDepth.Location = new System.Drawing.Point(8, 88);
			this.labelWizardDepth.Name = "labelWizardDepth";
			this.labelWizardDepth.Size = new System.Drawing.Size(256, 32);
			this.labelWizardDepth.TabIndex = 3;
			this.labelWizardDepth.Text = "The maximum depth for O2 Mix: is";
			// 
			// label35
			// 
			this.label35.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label35.Location = new System.Drawing.Point(8, 8);
			this.label35.Name = "label35";
			this.label35.TabIndex = 2;
			this.label35.Text = "Results";
			// 
			// labelDiveTime
			// 
			this.labelDiveTime.Location = new System.Drawing.Point(8, 120);
			this.labelDiveTime.Name = "labelDiveTime";
			this.labelDiveTime.Size = new System.Drawing.Size(240, 16);
			this.labelDiveTime.TabIndex = 1;
			this.labelDiveTime.Text = "Enter the air mix you are using";
			// 
			// panelWizard3
			// 
			this.panelWizard3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.labelWizardRecommended,
																					   this.label31,
																					   this.label32,
																					   this.textBoxWizO2});
			this.panelWizard3.Location = new System.Drawing.Point(8, 0);
			this.panelWizard3.Name = "panelWizard3";
			this.panelWizard3.Size = new System.Drawing.Size(264, 208);
			this.panelWizard3.TabIndex = 6;
			this.panelWizard3.Visible = false;
			// 
			// labelWizardRecommended
			// 
			this.labelWizardRecommended.Location = new System.Drawing.Point(8, 72);
			this.labelWizardRecommended.Name = "labelWizardRecommended";
			this.labelWizardRecommended.Size = new System.Drawing.Size(240, 32);
			this.labelWizardRecommended.TabIndex = 3;
			this.labelWizardRecommended.Text = "The recommended air mix for PPO2 X and Depth Y is:";
			// 
			// label31
			// 
			this.label31.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label31.Location = new System.Drawing.Point(8, 8);
			this.label31.Name = "label31";
			this.label31.TabIndex = 2;
			this.label31.Text = "Air Mix";
			// 
			// label32
			// 
			this.label32.Location = new System.Drawing.Point(16, 112);
			this.label32.Name = "label32";
			this.label32.Size = new System.Drawing.Size(240, 23);
			this.label32.TabIndex = 1;
			this.label32.Text = "Enter the air mix you are using";
			// 
			// textBoxWizO2
			// 
			this.textBoxWizO2.Location = new System.Drawing.Point(96, 136);
			this.textBoxWizO2.Name = "textBoxWizO2";
			this.textBoxWizO2.Size = new System.Drawing.Size(64, 20);
			this.textBoxWizO2.TabIndex = 0;
			this.textBoxWizO2.Text = "";
			// 
			// panelWizard2
			// 
			this.panelWizard2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.label29,
																					   this.label30,
																					   this.textBoxWizardDepth});
			this.panelWizard2.Location = new System.Drawing.Point(8, 0);
			this.panelWizard2.Name = "panelWizard2";
			this.panelWizard2.Size = new System.Drawing.Size(264, 208);
			this.panelWizard2.TabIndex = 5;
			this.panelWizard2.Visible = false;
			// 
			// label29
			// 
			this.label29.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label29.Location = new System.Drawing.Point(8, 8);
			this.label29.Name = "label29";
			this.label29.TabIndex = 2;
			this.label29.Text = "Depth";
			// 
			// label30
			// 
			this.label30.Location = new System.Drawing.Point(16, 72);
			this.label30.Name = "label30";
			this.label30.Size = new System.Drawing.Size(200, 23);
			this.label30.TabIndex = 1;
			this.label30.Text = "Enter the depth you want to dive to.";
			// 
			// textBoxWizardDepth
			// 
			this.textBoxWizardDepth.Location = new System.Drawing.Point(96, 104);
			this.textBoxWizardDepth.Name = "textBoxWizardDepth";
			this.textBoxWizardDepth.Size = new System.Drawing.Size(64, 20);
			this.textBoxWizardDepth.TabIndex = 0;
			this.textBoxWizardDepth.Text = "";
			// 
			// panelWizard1
			// 
			this.panelWizard1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.label28,
																					   this.label27,
																					   this.textBoxWizardPPO2});
			this.panelWizard1.Location = new System.Drawing.Point(8, 0);
			this.panelWizard1.Name = "panelWizard1";
			this.panelWizard1.Size = new System.Drawing.Size(264, 208);
			this.panelWizard1.TabIndex = 4;
			this.panelWizard1.Visible = false;
			// 
			// label28
			// 
			this.label28.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label28.Location = new System.Drawing.Point(8, 8);
			this.label28.Name = "label28";
			this.label28.Size = new System.Drawing.Size(232, 23);
			this.label28.TabIndex = 2;
			this.label28.Text = "Partial Pressure of Oxygen";
			// 
			// label27
			// 
			this.label27.Location = new System.Drawing.Point(16, 56);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(240, 56);
			this.label27.TabIndex = 1;
			this.label27.Text = "Enter the partial pressure of Oxygen (PPO2) that you want to use for the wizard. " +
				"You are recommended to use 1.4 or 1.5. The maximum is 1.6.";
			// 
			// textBoxWizardPPO2
			// 
			this.textBoxWizardPPO2.Location = new System.Drawing.Point(96, 120);
			this.textBoxWizardPPO2.Name = "textBoxWizardPPO2";
			this.textBoxWizardPPO2.Size = new System.Drawing.Size(64, 20);
			this.textBoxWizardPPO2.TabIndex = 0;
			this.textBoxWizardPPO2.Text = "";
			// 
			// buttonBack
			// 
			this.buttonBack.Enabled = false;
			this.buttonBack.Location = new System.Drawing.Point(112, 224);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.TabIndex = 8;
			this.buttonBack.Text = "Back";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// buttonWizardNext
			// 
			this.buttonWizardNext.Location = new System.Drawing.Point(200, 224);
			this.buttonWizardNext.Name = "buttonWizardNext";
			this.buttonWizardNext.TabIndex = 9;
			this.buttonWizardNext.Text = "Next";
			this.buttonWizardNext.Click += new System.EventHandler(this.buttonWizardNext_Click);
			// 
			// columnHeaderDepth
			// 
			this.columnHeaderDepth.Text = "Depth";
			// 
			// formPlan
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(306, 328);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabControl1,
																		  this.buttonCancel,
																		  this.buttonOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formPlan";
			this.Text = "Dive Plan";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.formPlan_Closing);
			this.Load += new System.EventHandler(this.formPlan_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPagePlan.ResumeLayout(false);
			this.tabPageNitrox.ResumeLayout(false);
			this.tabPageCalculator.ResumeLayout(false);
			this.panelEAD.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.panelCalculatorMaxO2.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.tabPageWizard.ResumeLayout(false);
			this.panelWizard0.ResumeLayout(false);
			this.panelWizard4.ResumeLayout(false);
			this.panelWizard3.ResumeLayout(false);
			this.panelWizard2.ResumeLayout(false);
			this.panelWizard1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Form Events
		/// <summary>
		/// Order matters here: the previous dive is read before LoadDiveTables, because selecting
		/// the default table fires the combo handlers that call CalcSI, and the scroll bar range is
		/// set only after a table, and so tableId, may have been chosen.
		/// </summary>
		private void formPlan_Load(object sender, System.EventArgs e)
		{
			int maxDiveNo;
			int i;
			Dive newDive1 = null;
			Dive newDive2 = null;

			labelSI.Text = "";
			labelPGIn.Text = "";
			labelMaxTime.Text = "";
			labelMaxDepth.Text = "";

			for (i = 0; i < formMain.Tables.Count; i++)
			{
				DiveTable table = formMain.Tables.getTable(i);
				// If several tables share this name and unit, the last one in the list wins.
				if (table.Name == "IANTD Nitrox(21%)" && table.Unit == aDiver.Unit)
					nitroxTable = table.ID; 
			}
			if (nitroxTable == -1)
			{
				buttonWizardNext.Enabled = false;
				buttonBack.Enabled = false;
				textBoxMaxDepth.Enabled = false;
				textBoxMinDepth.Enabled = false;
				textBoxFO2.Enabled = false;
				textBoxPPO2.Enabled = false;
				checkBoxNitroxDeco.Enabled = false;
			}


			maxDiveNo = formMain.dives.getMaxDiveNo();
			bool foundDive = false;
			i = 0;
			try
			{
				// The scan stops at the first dive whose number equals the maximum, and newDive2
				// then holds that dive; if none matches, the fields keep their sentinels and the
				// labels keep their designer text.
				while (i < formMain.dives.Count && foundDive == false)
				{
					newDive1 = formMain.dives.getDive(i);
					if (newDive1.DiveNo == maxDiveNo)
					{
						newDive2 = newDive1;
						foundDive = true;
					}
					else
					{			
						newDive2 = newDive1;
					}
					i++;
				} 

				if (foundDive == true)
				{
					prevDive = newDive2;
					prevDate = newDive2.DiveDate;
					// Depth is converted to the diver's unit; an empty depth leaves prevDepth at
					// 0.
					if (newDive2.Depth != "")
						prevDepth = newDive2.DiverDepth(aDiver.Unit);
					prevPG = newDive2.PressureGroupOut;
					// Time text that is not a number throws here, is logged, and leaves the later
					// fields and labels unset for this load.
					if (newDive2.TimeOutHours != "")
						prevTimeOutHours = int.Parse(newDive2.TimeOutHours);
					else
						prevTimeOutHours = -1;
					if (newDive2.TimeOutMinutes != "")
						prevTimeOutMinutes = int.Parse(newDive2.TimeOutMinutes);
					else
						prevTimeOutMinutes = -1;

					labelPrevDate.Text = newDive2.DiveDate.ToShortDateString();
					labelPrevDepth.Text = newDive2.DiverDepth(aDiver.Unit).ToString();
					labelPrevPG.Text = newDive2.PressureGroupOut;
					labelPrevTimeOut.Text = newDive2.TimeOutHours + ":" + (newDive2.TimeOutMinutes.Length == 1 ? "0" : "") + newDive2.TimeOutMinutes;
				}
			}
			catch (Exception error)
			{
				Log.LogEntry(error.Message, "formPlan", "formPlan_Load");
			}
			LoadDiveTables();
			double maxDepth = FindMaxDepth();
			labelMaxDepth.Text = maxDepth.ToString();
			hScrollBarDepth.Minimum = 0;
			hScrollBarDepth.Maximum = (int) maxDepth;
			double maxDepth2 = FindMaxDepth();
		}
		private void formPlan_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (buttonExit == false)
			{
				DialogResult res;
				res = MessageBox.Show("Do you want to save the Plan?", "Save Plan", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
				if (res == DialogResult.Yes)
				{
					// The caller copies the plan only on OK, so a saved plan closes with OK.
					SavePlan();
					DialogResult = DialogResult.OK;
				}
			}
		}
		#endregion
		
		#region Plan
		/// <summary>
		/// Returns the first matching id, or -1 when the query fails or finds no row, because Read
		/// returning false makes GetInt32 throw into the catch.
		/// </summary>
		private int FindTableId()
		{
			string cmd1;
			int out1;
			OleDbConnection con = new OleDbConnection(Connection.tableConnection);
			
			try
			{
				con.Open();
				cmd1 = "SELECT tableId FROM DiveTables_tab WHERE Name=? AND unit=?";
				OleDbCommand myCommand = new OleDbCommand(cmd1, con);
				myCommand.Parameters.AddWithValue("?", comboDiveTable.Text);
				myCommand.Parameters.AddWithValue("?", aDiver.Unit);
				OleDbDataReader myReader = myCommand.ExecuteReader();
				myReader.Read(); 
				out1 = myReader.GetInt32(0);
				myReader.Close();
				myReader = null;
				myCommand = null;
			}
			catch (Exception error)
			{
				Log.LogEntry(error.Message, "formPlan", "FindTableId");
				out1 = -1;
			}
			finally
			{
				con.Close();
			}
			return out1;
		}

		/// <summary>
		/// Only tables in the diver's unit are offered. Selecting the one named as the diver's
		/// default fires the combo handlers, which set tableId, the interval and the depth range;
		/// if no default matches, nothing is selected.
		/// </summary>
		private void LoadDiveTables()
		{
			int i;
			DiveTable aTable;
			DiveTable currTable = null;

			for (i=0; i < formMain.Tables.Count; i++)
			{
				aTable = formMain.Tables.getTable(i);
				if (aTable.Unit ==  aDiver.Unit)
				{
					comboDiveTable.Items.Add(aTable);
					if (aTable.Name ==  aDiver.DefaultTable)
						currTable = aTable;
				}
			}
			if (currTable != null)
			{
				comboDiveTable.SelectedItem = currTable;
				// The deco checkbox is shown only for tables flagged for deco.
				if (currTable.Deco == true)
					checkDeco.Visible = true;
				else
					checkDeco.Visible = false;
			}		
		}

		/// <summary>
		/// A valid hour recalculates the interval and then reruns the depth chain so that the
		/// maximum time and the end group use the new starting group; invalid text clears the box
		/// and restores the sentinel, leaving the labels from the last good run.
		/// </summary>
		private void textTimeInHours_Leave(object sender, System.EventArgs e)
		{
			try 
			{
				TimeInHours = int.Parse(textTimeInHours.Text);
				CalcSI();
				textDepth_Leave(sender, e);
			}
			catch (Exception exc)
			{
				string error1;
				error1 = exc.ToString();
				TimeInHours = -1;
				textTimeInHours.Text = "";
			}
		}

		/// <summary>
		/// Same steps as the hours handler, for the minutes box.
		/// </summary>
		private void textTimeInMinutes_Leave(object sender, System.EventArgs e)
		{
			try 
			{
				TimeInMinutes = int.Parse(textTimeInMinutes.Text);
				CalcSI();
				textDepth_Leave(sender, e);
			}
			catch (Exception exc)
			{
				string error1;
				error1 = exc.ToString();
				TimeInMinutes = -1;
				textTimeInMinutes.Text = "";
			}			
		}

		private void CalcSI()
		{
			// All four times must be known; if any is missing, both interval labels are cleared.
			if ((prevTimeOutHours != -1) && (prevTimeOutMinutes != -1) && 
				(TimeInHours != -1) && (TimeInMinutes != -1))
			{
				int days, hours, minutes;
				DateTime prevDate1 = new DateTime(prevDive.DiveDate.Year, prevDive.DiveDate.Month, prevDive.DiveDate.Day, prevTimeOutHours, prevTimeOutMinutes, 0);
				DateTime currDate1 = new DateTime(dateTimePicker1.Value.Year, dateTimePicker1.Value.Month, dateTimePicker1.Value.Day, TimeInHours, TimeInMinutes, 0);
				string SI;
				// A new time in earlier than the previous time out returns without touching the
				// labels, so they keep their last values.
				if (currDate1.Ticks < prevDate1.Ticks)
					return; 
				TimeSpan timeSpan1 = new TimeSpan(currDate1.Ticks - prevDate1.Ticks);
				// Example: previous out 14:30 and new in 16:45 on the same day give 135 minutes,
				// so days is 0, hours is (int)(2.25 % 24) = 2 and minutes is 135 % 60 = 15.
				days = (int) timeSpan1.TotalDays;
				SIDays = days;
				hours = (int) (timeSpan1.TotalHours % 24.0);
				SIHours = hours;
				minutes = (int) (timeSpan1.TotalMinutes % 60.0);
				SIMinutes = minutes;
				SI = days + " days " + hours + " hours " + minutes + " minutes";
				labelSI.Text = SI;
				// The lookup uses the combo text and the previous group label rather than tableId
				// and prevPG.
				labelPGIn.Text = FindSIPG(comboDiveTable.Text, aDiver.Unit, labelPrevPG.Text, days, hours, minutes);
			}
			else 
			{
				labelPGIn.Text = "";
				labelSI.Text = "";
			}	
		}

		/// <summary>
		/// Returns an empty group when the interval is a day or more, when no row covers it, or on
		/// any database error.
		/// </summary>
		private string FindSIPG(string tableName, string unit, string startPG, int SIdays, int siHours,
			int siMinutes)
		{
			OleDbConnection con = new OleDbConnection(Connection.tableConnection);
			string siPG;
			string endPG;
			int startHour;
			int startMinutes;
			int endHours;
			int endMinutes;
			bool found;

			siPG = "";
			if (SIdays > 0)
			{
				return "";
			}
			int totalMinutes = siHours * 60 + siMinutes;

			try
			{
				con.Open();
				int tableId;
				string cmd1 = "SELECT tableId FROM DiveTables_tab WHERE Name=? AND unit=?";
				OleDbCommand myCommand = new OleDbCommand(cmd1, con);
				myCommand.Parameters.AddWithValue("?", tableName);
				myCommand.Parameters.AddWithValue("?", unit);
				OleDbDataReader myReader = myCommand.ExecuteReader();
				myReader.Read(); 
				tableId = myReader.GetInt32(0);
				myReader.Close();
				myReader = null;
				myCommand = null;

				cmd1 = "SELECT end_pg, s_time_hrs, s_time_mins, e_time_hrs, e_time_mins FROM SI_tab " + 
					"WHERE start_pg=? AND tableId=" + tableId;
				myCommand = new OleDbCommand(cmd1, con);
				myCommand.Parameters.AddWithValue("?", startPG);
				myReader = myCommand.ExecuteReader();
				found = false;
				// The first row whose inclusive window holds totalMinutes wins, and later rows are
				// read but ignored. Example: a 0:10 to 1:00 row gives 10 to 60, so 45 and 60 match
				// and 61 does not.
				while(myReader.Read())
				{
					if (found == false)
					{
						endPG = myReader.GetString(0);
						startHour = myReader.GetInt32(1);
						startMinutes = myReader.GetInt32(2);
						endHours = myReader.GetInt32(3);
						endMinutes = myReader.GetInt32(4);
						int t1 = startHour * 60 + startMinutes;
						int t2 = endHours * 60 + endMinutes;
						if ((totalMinutes >= t1 && totalMinutes <= t2))
						{
							siPG = endPG;
							found = true;
						}
					}
				}
				myReader.Close();
				con.Close();
			}
			catch (Exception error)
			{
				Log.LogEntry(error.Message, "formPlan", "FindSIPG");
			}
			finally
			{
				con.Close();
			}

			return siPG;
		}
		/// <summary>
		/// A date change can move the interval across whole days, so the interval and then the
		/// depth chain are recomputed.
		/// </summary>
		private void dateTimePicker1_ValueChanged(object sender, System.EventArgs e)
		{
			CalcSI();
			textDepth_Leave(sender, e);
		}

		private void textTimeInHours_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void comboDiveTable_Leave(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Returns the largest value in the table's no-deco column, stored as text, e.g. "12", "18"
		/// and "40" give 40. An empty combo gives 0, and a database or parse error returns the
		/// largest value read before the failure.
		/// </summary>
		private double FindMaxDepth()
		{
			string cmd1;
			double depth;
			double minDepth = 0.0;
		
			if (comboDiveTable.Text != "")
			{
				minDepth = 0.0;
				OleDbConnection con = new OleDbConnection(Connection.tableConnection);
				try
				{
					con.Open();
					// tableId must already have been set by the selection handler, or this queries
					// the wrong table.
					cmd1 = "SELECT value FROM noDecoColumn_tab WHERE tableId=" + tableId;
					OleDbCommand myCommand = new OleDbCommand(cmd1, con);
					OleDbDataReader myReader = myCommand.ExecuteReader();
					while(myReader.Read())
						if (!myReader.IsDBNull(0))
						{
							depth = double.Parse(myReader.GetString(0));
							if (depth>minDepth)
								minDepth = depth;
						}
					myReader.Close();
					con.Close();
				myReader = null;
					myCommand = null;
				}
				catch (Exception error)
				{
					Log.LogEntry(error.Message, "formPlan", "FindMaxDepth");
					Console.WriteLine("Error: {0}", error.ToString());
				}
				finally
				{
					con.Close();
				}
			}
			return minDepth;
		}

		/// <summary>
		/// Each scroll event restarts the one-second timer, so the depth chain runs once, one
		/// second after the last movement, instead of on every step.
		/// </summary>
		private void hScrollBarDepth_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			textDepth.Text = hScrollBarDepth.Value.ToString();
			timer1.Enabled = true;
			timer1.Stop();
			timer1.Start();
		}

		/// <summary>
		/// Parses the depth, syncs the scroll bar, fetches the maximum bottom time for the start
		/// group and, if one is found, recomputes the end group through textDiveTime_Leave.
		/// </summary>
		private void textDepth_Leave(object sender, System.EventArgs e)
		{
			try
			{
				double depth = double.Parse(textDepth.Text);
				// Truncates, so 12.7 moves the bar to 12; a value above Maximum or below 0 throws,
				// and the outer catch puts the current bar value back into the box, as it does for
				// empty text.
				hScrollBarDepth.Value = (int) depth;
				bool deco;
				if(checkDeco.Visible && checkDeco.Checked)
					deco = true;
				else
					deco = false;
				string startPG;
				if (labelPGIn.Text == "")
					startPG = "";
				else
					startPG = labelPGIn.Text;
				int maxTime;
				try
				{
					// As in textDiveTime_Leave, a hidden box left checked from a deco table does
					// not count.
					if (deco) 
						maxTime = Dive.CalcMaxTimeDeco(tableId, double.Parse(textDepth.Text), startPG);
					else
						maxTime = Dive.CalcMaxTime(tableId, double.Parse(textDepth.Text), startPG);

				}
				catch(Exception error)
				{
					maxTime = -1;
					Console.WriteLine("Error: {0}", error.ToString());
				}
				// A negative result, including the -1 from a failed lookup, shows N/A and skips
				// recomputing the end group.
				if (maxTime < 0)
					labelMaxTime.Text = "N/A";
				else
				{
					labelMaxTime.Text = maxTime.ToString();
					textDiveTime_Leave(sender, e);
				}
			}
			catch(Exception exc)
			{
				textDepth.Text = hScrollBarDepth.Value.ToString();
				Console.WriteLine("Error: {0}", exc.ToString());
			}
		}

		private void comboDiveTable_SelectedValueChanged(object sender, System.EventArgs e)
		{
			double maxDepth;
			DiveTable aDiveTable = (DiveTable) comboDiveTable.SelectedItem;

			// Runs on every selection change, including the one made in LoadDiveTables, and sets
			// tableId before the interval, depth range and depth chain that use it.
			tableId = aDiveTable.ID;
			CalcSI();
			maxDepth = FindMaxDepth();
			labelMaxDepth.Text = maxDepth.ToString();
			hScrollBarDepth.Minimum = 0;
			hScrollBarDepth.Maximum = (int) maxDepth;
			textDepth_Leave(sender, e);
		}

		private void comboDiveTable_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Reads tableId, which comboDiveTable_SelectedValueChanged sets from the selected
			// table.
			if (Dive.CheckDeco(tableId))
				checkDeco.Visible = true;
			else
				checkDeco.Visible = false;
		}

	
		private void textDepth_TextChanged(object sender, EventArgs e)
		{
		}

		private void textDiveTime_Leave(object sender, System.EventArgs e)
		{
			int time;
			int residualNitrogen;
			int nextCellNitrogen;
			string outPG;
			double depth2;
			bool deco;

			string v = textDiveTime.Text.Trim();
			// The trimmed text is written back only when it differs, so the box shows what was
			// parsed.
			if (textDiveTime.Text != v) textDiveTime.Text=v;

			string u = textDepth.Text.Trim();
			if (textDepth.Text != u) textDepth.Text = u;

			outPG="";
			try
			{
				// An empty bottom time counts as 0 minutes, so the end group reflects residual
				// nitrogen alone.
				if (v == "") time=0;
				else time = int.Parse(v);
				depth2 = double.Parse(u);
				// The box must be both visible and checked, so a hidden box left checked from a
				// deco table does not count.
				if ((checkDeco.Visible == true) && (checkDeco.Checked == true))
					deco = true;
				else
					deco = false;
				double noDecoDepth = Dive.findNoDecoDepth(depth2, tableId);
				residualNitrogen = Dive.calcResidualNitrogen(tableId, noDecoDepth, labelPGIn.Text);
				// Bottom time is added to the residual nitrogen for the start group at the depth
				// from findNoDecoDepth; for example, a residual of 20 plus 30 minutes looks up 50.
				nextCellNitrogen = residualNitrogen + time;
				if (deco)
					outPG= Dive.FindDecoPG(tableId, nextCellNitrogen, noDecoDepth);
				else
					outPG=Dive.FindPG(tableId, nextCellNitrogen, noDecoDepth);
			}
			catch (Exception error)
			{
				Log.LogEntry(error.Message, "formPlan", "textDiveTime_Leave");
			}

			// Any failure above leaves outPG empty, so the end group label is cleared.
			labelPGOut.Text=outPG;
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			textDepth_Leave(sender, e);
			// The tick fires once per scroll burst because the timer stops itself after running
			// the chain.
			timer1.Stop();
			timer1.Enabled = false;
		}

		private void checkDeco_CheckedChanged(object sender, System.EventArgs e)
		{
			// Switching deco changes which lookup textDepth_Leave and textDiveTime_Leave use.
			textDepth_Leave(sender, e);
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// buttonExit is set before DialogResult closes the form, so the closing prompt does
			// not offer to save a second time (a button's own DialogResult closes it first on Mono).
			SavePlan();
			buttonExit = true;
			DialogResult = DialogResult.OK;
		}

		private void SavePlan()
		{
			try
			{
				aPlan.Depth = textDepth.Text;
				aPlan.DiveDate = dateTimePicker1.Value;
				aPlan.EndPG = labelPGOut.Text;
				// An interval of a day or more is saved as blank hours and minutes, matching
				// FindSIPG, which gives no group for it.
				if (SIDays > 0)
				{
					aPlan.SIHours = "";
					aPlan.SIMinutes = "";
				}
				else
				{
					aPlan.SIHours = SIHours.ToString();
					aPlan.SIMinutes = SIMinutes.ToString();
				}
				aPlan.StartPG = labelPGIn.Text;
				aPlan.TimeInHours = textTimeInHours.Text;
				aPlan.TimeInMinutes = textTimeInMinutes.Text;
				if (textDiveTime.Text == "")
				{
					aPlan.BottomTimeHours = "0";
					aPlan.BottomTimeMinutes = "0";					
				}
				else
				{
					int totTime, hour, min;
					// Example: 75 minutes saves bottom time "1" and "15"; 5 minutes saves "0" and
					// "05".
					totTime = int.Parse(textDiveTime.Text);
					aPlan.BottomTimeHours = (totTime / 60).ToString();
					aPlan.BottomTimeMinutes = (totTime % 60).ToString();
					if (aPlan.BottomTimeMinutes.Length == 1)
						aPlan.BottomTimeMinutes = "0" + aPlan.BottomTimeMinutes;
					// Time out is written only when both time-in boxes are filled and a bottom
					// time was given; otherwise whatever aPlan held before stays.
					if (aPlan.TimeInHours != "")
					{
						hour = int.Parse(aPlan.TimeInHours);
						if (aPlan.TimeInMinutes != "")
						{
							min = int.Parse(aPlan.TimeInMinutes);
							min = min + totTime;
							// Example: in at 23:50 with 30 minutes gives min 80, hour (23 + 1) %
							// 24 = 0 and min 20, saved as "0" and "20".
							hour = (hour + min / 60) % 24;
							min = min % 60;
							aPlan.TimeOutHours = hour.ToString();
							aPlan.TimeOutMinutes = min.ToString();
							if (aPlan.TimeOutMinutes.Length == 1)
								aPlan.TimeOutMinutes = "0" + aPlan.TimeOutMinutes;
						}
					}
				}
			}
			catch (Exception error)
			{
				// Any failure is logged, and the fields after the failing step are left as they
				// were.
				Log.LogEntry(error.Message, "formPlan", "buttonOK_Click");
			}
		}


		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			buttonExit = true;
			DialogResult = DialogResult.Cancel;
		}
		#endregion

		#region Calculator

		// When RadioButton O2 selected
		private void radioButtonCalculatorO2_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged fires for both the button losing the check and the one gaining it, so
			// this test limits the reset and panel swap to the newly chosen mode.
			if (radioButtonCalculatorO2.Checked == true)
			{
				ResetCalculatorO2();
				panelCalculatorMaxO2.Visible = true;
				panelEAD.Visible = false;
			}
		}

		// When RadioButton EAD selected
		private void radioButtonCalculatorEAD_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonCalculatorEAD.Checked == true)
			{
				ResetCalculatorEAD();
				panelEAD.Visible = true;
				panelCalculatorMaxO2.Visible = false;
			}
		}

		/// <summary>
		/// Each mode's boxes are cleared when it is shown, so a result from earlier inputs is never
		/// shown next to new ones.
		/// </summary>
		private void ResetCalculatorO2()
		{
			textBoxCalculationsOSMaxO2.Text = "";
			textBoxCalculationsO2PPO2.Text = "";
			textBoxCalculationsO2Depth.Text = "";
		}

		private void ResetCalculatorEAD()
		{
			textBoxCalculatorEADDepth.Text = "";
			textBoxCalculatorEADFO2.Text = "";
			textBoxCalculatorEADEAD.Text = "";
		}

		/// <summary>
		/// Either Leave handler can compute the mix once both boxes parse; the handler whose own
		/// box fails clears it, while a failure in the other box just waits.
		/// </summary>
		private void textBoxCalculationsPPO2_Leave(object sender, System.EventArgs e)
		{
			double PPO2=0.0;
			double depth=0.0;

			try
			{
				PPO2 = double.Parse(textBoxCalculationsO2PPO2.Text);
			}

			catch
			{
				textBoxCalculationsO2PPO2.Text = "";
				return;
			}

			try
			{
				depth = double.Parse(textBoxCalculationsO2Depth.Text);
			}
			catch 
			{
				return;
			}

			double maxO2;
			maxO2 = CalculateMaxO2(PPO2, depth);
			textBoxCalculationsOSMaxO2.Text = maxO2.ToString("f2");
		}

		/// <summary>
		/// Only the exact unit string "metric" picks the metric formula; any other unit uses
		/// imperial.
		/// </summary>
		private double CalculateMaxO2(double PPO2, double depth)
		{
			if (aDiver.Unit == "metric")
				return Nitrox.CalcMetricO2(depth, PPO2);
			else
				return Nitrox.CalcImperialO2(depth, PPO2);
		}

		private double CalculateMOD(double PPO2, double FO2)
		{
			if (aDiver.Unit == "metric")
				return Nitrox.CalcMetricDepth(PPO2, FO2);
			else
				return Nitrox.CalcImperialDepth(PPO2, FO2);
		}

		/// <summary>
		/// Same two-box rule as the PPO2 handler, with the roles swapped.
		/// </summary>
		private void textBoxCalculationsO2Depth_Leave(object sender, System.EventArgs e)
		{
			double PPO2=0.0;
			double depth=0.0;

			try
			{
				PPO2 = double.Parse(textBoxCalculationsO2PPO2.Text);
			}
			catch 
			{
				// do nothing
				return;
			}

			try
			{
				depth = double.Parse(textBoxCalculationsO2Depth.Text);
			}
			catch 
			{
				textBoxCalculationsO2Depth.Text = "";
				return;
			}

			double maxO2;
			maxO2 = CalculateMaxO2(PPO2, depth);
			textBoxCalculationsOSMaxO2.Text = maxO2.ToString("f2");	
		}

		
		private void textBoxCalculatorEADFO2_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private double CalculateEAD(double FO2, double depth)
		{
			if (aDiver.Unit == "metric")
				return Nitrox.CalcMetricEAD(FO2, depth);
			else
				return Nitrox.CalcImperialEAD(FO2, depth);			
		}

		/// <summary>
		/// Equivalent air depth is shown to two decimals once both the O2 percentage and the depth
		/// parse.
		/// </summary>
		private void textBoxCalculatorEADDepth_Leave(object sender, System.EventArgs e)
		{
			double FO2=0.0;
			double depth=0.0;

			try
			{
				FO2 = double.Parse(textBoxCalculatorEADFO2.Text);
			}
			catch 
			{
				// do nothing
				return;
			}

			try
			{
				depth = double.Parse(textBoxCalculatorEADDepth.Text);
			}
			catch 
			{
				textBoxCalculatorEADDepth.Text = "";
				return;
			}

			double EAD;
			EAD = CalculateEAD(FO2, depth);
			textBoxCalculatorEADEAD.Text = EAD.ToString("f2");
		}

		private void textBoxCalculatorEADFO2_Leave(object sender, System.EventArgs e)
		{
			double FO2=0.0;
			double depth=0.0;

			try
			{
				FO2 = double.Parse(textBoxCalculatorEADFO2.Text);
			}
			catch 
			{
				textBoxCalculatorEADFO2.Text = "";
				return;
			}

			try
			{
				depth = double.Parse(textBoxCalculatorEADDepth.Text);
			}
			catch 
			{
				// do nothing
				return;
			}

			double EAD;
			EAD = CalculateEAD(FO2, depth);
			textBoxCalculatorEADEAD.Text = EAD.ToString("f2");	
		}
		#endregion

		#region Wizard
		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			// Stage never goes below 0, and each case re-enables Next when leaving the results
			// panel.
			if (wizardStage > 0)
				wizardStage--;
			switch (wizardStage)
			{
				case 0:
					buttonBack.Enabled = false;
					panelWizard0.Visible = true;
					panelWizard1.Visible = false;
					break;
				case 1:
					panelWizard1.Visible = true;
					panelWizard2.Visible = false;
					break;
				case 2:
					panelWizard2.Visible = true;
					panelWizard3.Visible = false;
					break;
				case 3:
					panelWizard3.Visible = true;
					panelWizard4.Visible = false;
					buttonWizardNext.Enabled = true;
					break;
			}
		}

		/// <summary>
		/// Each stage reads the previous panel's input before showing the next panel; Next is
		/// disabled on the results panel so the stage never passes 4.
		/// </summary>
		private void buttonWizardNext_Click(object sender, System.EventArgs e)
		{
			double maxTime1;
			int diveTime;
			int decoTime;
			wizardStage++;
			switch (wizardStage)
			{
				case 1:
					buttonBack.Enabled = true;
					panelWizard1.Visible = true;
					panelWizard0.Visible = false;
					break;
				case 2:
					wizPP02 = GetWizPPO2();
					panelWizard2.Visible = true;
					panelWizard1.Visible = false;
					break;
				case 3:
					wizDepth = GetWizDepth();
					// The recommended mix comes from CalculateMaxO2 with the wizard PPO2 and
					// depth, shown to two decimals.
					labelWizardRecommended.Text = "The recommended O2 mix for a PPO2 of " + 
						textBoxWizardPPO2.Text + "% and depth " + textBoxWizardDepth.Text + DepthUnit() + 
						" is " + (CalculateMaxO2(wizPP02, wizDepth)).ToString("f2") + "%";
					panelWizard3.Visible = true;
					panelWizard2.Visible = false;
					break;
				case 4:
					wizO2 = GetWizO2();
					// The maximum operating depth comes from PPO2 and the chosen mix, and the
					// equivalent air depth at that depth is the depth used for both nitrox table
					// lookups, with wizPG as the start group.
					wizMod = CalculateMOD(wizPP02, wizO2);
					maxTime1 = CalculateEAD(wizO2, wizMod);
					diveTime = Dive.CalcMaxTime(nitroxTable, maxTime1, wizPG);
					decoTime = Dive.CalcMaxTimeDeco(nitroxTable, maxTime1, wizPG);
					labelWizardDepth.Text = "The maximum depth for O2 mix of " +
						textBoxWizO2.Text + "% is " + wizMod.ToString("f2") + DepthUnit();
					labelDiveTime.Text = "The maximum no deco dive time is " + diveTime + " minutes";
					labelDiveTimeDeco.Text = "The maximum deco dive time is " + decoTime + " minutes";
					panelWizard4.Visible = true;
					panelWizard3.Visible = false;
					buttonWizardNext.Enabled = false;
					break;
			}
		}

		private string DepthUnit()
		{
			if (aDiver.Unit == "metric")
				return " metres";
			else return " feet";
		}

		/// <summary>
		/// Invalid text is replaced with 1.5, which is also written back to the box so the user
		/// sees the value used.
		/// </summary>
		private double GetWizPPO2()
		{
			try
			{
				double result = double.Parse(textBoxWizardPPO2.Text);
				return result;
			}
			catch 
			{
				textBoxWizardPPO2.Text = "1.5";
				return 1.5;
			}
		}

		private double GetWizDepth()
		{
			try
			{
				double result = double.Parse(textBoxWizardDepth.Text);
				return result;
			}
			catch 
			{
				textBoxWizardDepth.Text = "1.5";
				return 1.5;
			}
		}

		/// <summary>
		/// Invalid text falls back to 21 and writes it back.
		/// </summary>
		private double GetWizO2()
		{
			try
			{
				double result = double.Parse(textBoxWizO2.Text);
				return result;
			}
			catch 
			{
				textBoxWizO2.Text = "21";
				return 21.0;
			}
		}

		private void tabPageWizard_Click(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region Nitrox tab
		/// <summary>
		/// int.Parse rejects decimal depths such as 12.5, which clears the box and marks the value
		/// unset.
		/// </summary>
		private void textBoxMinDepth_Leave(object sender, System.EventArgs e)
		{
			try
			{
				nitroxMinDepth = int.Parse(textBoxMinDepth.Text);
				CalculateNitrox();
			}
			catch
			{
				textBoxMinDepth.Text = "";
				nitroxMinDepth = -1;
			}
		}

		private void textBoxMaxDepth_Leave(object sender, System.EventArgs e)
		{
			try
			{
				nitroxMaxDepth = int.Parse(textBoxMaxDepth.Text);
				CalculateNitrox();
			}
			catch
			{
				textBoxMaxDepth.Text = "";
				nitroxMaxDepth = -1;
			}
		}

		private void textBoxPPO2_Leave(object sender, System.EventArgs e)
		{
			try
			{
				nitroxPPO2 = double.Parse(textBoxPPO2.Text);
				CalculateNitrox();
			}
			catch
			{
				textBoxPPO2.Text = "";
				nitroxPPO2 = -1;
			}
		}

		private void textBoxFO2_Leave(object sender, System.EventArgs e)
		{
			try
			{
				// Parsed as a whole percentage; the recalculation runs outside the try, so
				// clearing the box also redraws the list without the override.
				nitroxFO2 = int.Parse(textBoxFO2.Text);
			}
			catch
			{
				textBoxFO2.Text = "";
				nitroxFO2 = -1;
			}
			CalculateNitrox();
		}

		private void checkBoxNitroxDeco_CheckedChanged(object sender, System.EventArgs e)
		{
			CalculateNitrox();		
		}

		/// <summary>
		/// Rebuilds the whole list from scratch each time, one row per whole depth unit from
		/// minimum to maximum inclusive, so 18 to 21 gives four rows and a minimum above the
		/// maximum gives none.
		/// </summary>
		private void CalculateNitrox()
		{
			listViewNitrox.Items.Clear();

			if (nitroxPPO2 != -1 && nitroxMaxDepth != -1 && nitroxMinDepth != -1)
			{
				double ead;
				double o2;
				ListViewItem row;
				int time;

				if (aDiver.Unit == "metric")
				{
					for (int i = nitroxMinDepth; i <= nitroxMaxDepth; i++)
					{
						row = new ListViewItem(i.ToString());
						// The best mix for this depth and PPO2 is computed first, then the
						// equivalent air depth of the mix is used as the depth for the nitrox
						// table time lookup with the chosen start group.
						o2 = Nitrox.CalcMetricO2(i, nitroxPPO2);
						// When a fixed FO2 is given, every row uses it instead of the computed
						// mix, so the times show how that one mix does at each depth.
						if (nitroxFO2 != -1)
							o2 = nitroxFO2;
						ead = Nitrox.CalcMetricEAD(o2, i);
						if (checkBoxNitroxDeco.Checked == true)
							time = Dive.CalcMaxTimeDeco(nitroxTable, ead, comboNitroxPG.Text);
						else
							time = Dive.CalcMaxTime(nitroxTable, ead, comboNitroxPG.Text);
						row.SubItems.Add(time.ToString());
						row.SubItems.Add(o2.ToString("f2"));
						listViewNitrox.Items.Add(row);
					}
				}
				else
				{
					for (int i = nitroxMinDepth; i <= nitroxMaxDepth; i++)
					{
						row = new ListViewItem(i.ToString());
						o2 = Nitrox.CalcImperialO2(i, nitroxPPO2);
						if (nitroxFO2 != -1)
							o2 = nitroxFO2;
						ead = Nitrox.CalcImperialEAD(o2, i);
						if (checkBoxNitroxDeco.Checked == true)
							time = Dive.CalcMaxTimeDeco(nitroxTable, ead, comboNitroxPG.Text);
						else
							time = Dive.CalcMaxTime(nitroxTable, ead, comboNitroxPG.Text);
						row.SubItems.Add(time.ToString());
						row.SubItems.Add(o2.ToString("f2"));
						listViewNitrox.Items.Add(row);
					}
				}
			}
		}

		private void comboEndPG_Leave(object sender, System.EventArgs e)
		{
			CalculateNitrox();
		}

		private void listViewNitrox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Selecting a row only selects it; rebuilding the list here would clear it.
		}
		#endregion

		private void tabControl1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Ctrl+T moves to the next tab and wraps from the last to the first, so index 3 goes
			// to 0.
			if (e.Control == true && e.KeyCode.ToString() == "T") {
				tabControl1.SelectedIndex = (tabControl1.SelectedIndex + 1) % tabControl1.TabCount;
			}
		}
	}
}
