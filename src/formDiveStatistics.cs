/*
 * Builds a statistics window from the current diver in formMain.DiverList and the dive collection
 * formMain.dives. The constructor resolves the diver and calls Reset. Load fills the combo box,
 * calls Reset again, then calls loadStatistics, which passes every dive through ProcessDepth,
 * ProcessBuddy and ProcessType. Those three methods increment the shared ArrayList counters, and
 * loadStatistics then fills the Main tab labels. Its last step selects the first combo entry, and
 * that change fires SelectedIndexChanged, which clears listView1 and rebuilds it with one of the
 * three Populate methods. The counters must be reset before each loadStatistics call, or every
 * dive is counted again.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	public class formDiveStatistics : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPageMain;
		private System.Windows.Forms.TabPage tabPageDetails;
		private System.Windows.Forms.Label labelMaxDiveTime;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label labelConsumptionAir;
		private System.Windows.Forms.Label labelDepthAvg;
		private System.Windows.Forms.Label labelDepthMax;
		private System.Windows.Forms.Label labelDiveTimeAvg;
		private System.Windows.Forms.Label labelDiveTimeTotal;
		private System.Windows.Forms.Label labelDivesLast;
		private System.Windows.Forms.Label labelDivesTotal;
		private System.Windows.Forms.Label labelUnit;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label labelUser;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ComboBox comboBoxType;
		private System.Windows.Forms.Button buttonClose;
		/// <summary>
		/// Looked up once in the constructor; loadStatistics reads only its DiverName and Unit.
		/// </summary>
		private Diver pDiver;
		/// <summary>
		/// Holds whichever dive the loadStatistics loop is currently tallying.
		/// </summary>
		private Dive aDive;
		/// <summary>
		/// Ten boxed int counters, one per 10-unit depth band; index 9 collects everything deeper
		/// than 90.
		/// </summary>
		private System.Collections.ArrayList DepthList;
		/// <summary>
		/// Parallel to BuddyNameList: the count at index i belongs to the name at the same index,
		/// so both lists must always grow together.
		/// </summary>
		private System.Collections.ArrayList BuddyList;
		private System.Collections.ArrayList BuddyNameList;
		/// <summary>
		/// Boxed int counters; ProcessType fills indices 0 to 7 in the order Fresh, Salt, Shore,
		/// Boat, Waves, Current, Surf, Surge, which PopulateDiveType reads back by position.
		/// </summary>
		private System.Collections.ArrayList TypeList;
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Reset runs here so the counter lists exist before any other method touches them.
		/// </summary>
		public formDiveStatistics()
		{
			InitializeComponent();
			pDiver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());
			Reset();
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
					components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Lays out the two tabs and wires the Load, Click, SelectedIndexChanged and Ctrl+T KeyDown
		/// handlers that drive the rest of the form; the air consumption label pair starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formDiveStatistics));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageMain = new System.Windows.Forms.TabPage();
            this.labelMaxDiveTime = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.labelConsumptionAir = new System.Windows.Forms.Label();
            this.labelDepthAvg = new System.Windows.Forms.Label();
            this.labelDepthMax = new System.Windows.Forms.Label();
            this.labelDiveTimeAvg = new System.Windows.Forms.Label();
            this.labelDiveTimeTotal = new System.Windows.Forms.Label();
            this.labelDivesLast = new System.Windows.Forms.Label();
            this.labelDivesTotal = new System.Windows.Forms.Label();
            this.labelUnit = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.labelUser = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPageDetails = new System.Windows.Forms.TabPage();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPageMain.SuspendLayout();
            this.tabPageDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageMain);
            this.tabControl1.Controls.Add(this.tabPageDetails);
            this.tabControl1.Location = new System.Drawing.Point(8, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(232, 248);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl1_KeyDown);
            // 
            // tabPageMain
            // 
            this.tabPageMain.Controls.Add(this.labelMaxDiveTime);
            this.tabPageMain.Controls.Add(this.label6);
            this.tabPageMain.Controls.Add(this.labelConsumptionAir);
            this.tabPageMain.Controls.Add(this.labelDepthAvg);
            this.tabPageMain.Controls.Add(this.labelDepthMax);
            this.tabPageMain.Controls.Add(this.labelDiveTimeAvg);
            this.tabPageMain.Controls.Add(this.labelDiveTimeTotal);
            this.tabPageMain.Controls.Add(this.labelDivesLast);
            this.tabPageMain.Controls.Add(this.labelDivesTotal);
            this.tabPageMain.Controls.Add(this.labelUnit);
            this.tabPageMain.Controls.Add(this.label4);
            this.tabPageMain.Controls.Add(this.label2);
            this.tabPageMain.Controls.Add(this.label14);
            this.tabPageMain.Controls.Add(this.label10);
            this.tabPageMain.Controls.Add(this.label11);
            this.tabPageMain.Controls.Add(this.label12);
            this.tabPageMain.Controls.Add(this.label13);
            this.tabPageMain.Controls.Add(this.labelUser);
            this.tabPageMain.Controls.Add(this.label3);
            this.tabPageMain.Controls.Add(this.label1);
            this.tabPageMain.Location = new System.Drawing.Point(4, 22);
            this.tabPageMain.Name = "tabPageMain";
            this.tabPageMain.Size = new System.Drawing.Size(224, 222);
            this.tabPageMain.TabIndex = 0;
            this.tabPageMain.Text = "Main";
            // 
            // labelMaxDiveTime
            // 
            this.labelMaxDiveTime.Location = new System.Drawing.Point(104, 96);
            this.labelMaxDiveTime.Name = "labelMaxDiveTime";
            this.labelMaxDiveTime.Size = new System.Drawing.Size(112, 16);
            this.labelMaxDiveTime.TabIndex = 20;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 96);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 16);
            this.label6.TabIndex = 21;
            this.label6.Text = "Max Dive Time:";
            // 
            // labelConsumptionAir
            // 
            this.labelConsumptionAir.Location = new System.Drawing.Point(104, 192);
            this.labelConsumptionAir.Name = "labelConsumptionAir";
            this.labelConsumptionAir.Size = new System.Drawing.Size(112, 16);
            this.labelConsumptionAir.TabIndex = 22;
            this.labelConsumptionAir.Visible = false;
            // 
            // labelDepthAvg
            // 
            this.labelDepthAvg.Location = new System.Drawing.Point(104, 168);
            this.labelDepthAvg.Name = "labelDepthAvg";
            this.labelDepthAvg.Size = new System.Drawing.Size(112, 16);
            this.labelDepthAvg.TabIndex = 23;
            // 
            // labelDepthMax
            // 
            this.labelDepthMax.Location = new System.Drawing.Point(104, 152);
            this.labelDepthMax.Name = "labelDepthMax";
            this.labelDepthMax.Size = new System.Drawing.Size(112, 16);
            this.labelDepthMax.TabIndex = 24;
            // 
            // labelDiveTimeAvg
            // 
            this.labelDiveTimeAvg.Location = new System.Drawing.Point(104, 128);
            this.labelDiveTimeAvg.Name = "labelDiveTimeAvg";
            this.labelDiveTimeAvg.Size = new System.Drawing.Size(112, 16);
            this.labelDiveTimeAvg.TabIndex = 25;
            // 
            // labelDiveTimeTotal
            // 
            this.labelDiveTimeTotal.Location = new System.Drawing.Point(104, 112);
            this.labelDiveTimeTotal.Name = "labelDiveTimeTotal";
            this.labelDiveTimeTotal.Size = new System.Drawing.Size(112, 16);
            this.labelDiveTimeTotal.TabIndex = 26;
            // 
            // labelDivesLast
            // 
            this.labelDivesLast.Location = new System.Drawing.Point(104, 64);
            this.labelDivesLast.Name = "labelDivesLast";
            this.labelDivesLast.Size = new System.Drawing.Size(112, 16);
            this.labelDivesLast.TabIndex = 27;
            // 
            // labelDivesTotal
            // 
            this.labelDivesTotal.Location = new System.Drawing.Point(104, 48);
            this.labelDivesTotal.Name = "labelDivesTotal";
            this.labelDivesTotal.Size = new System.Drawing.Size(112, 16);
            this.labelDivesTotal.TabIndex = 28;
            // 
            // labelUnit
            // 
            this.labelUnit.Location = new System.Drawing.Point(104, 24);
            this.labelUnit.Name = "labelUnit";
            this.labelUnit.Size = new System.Drawing.Size(112, 16);
            this.labelUnit.TabIndex = 29;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 16);
            this.label4.TabIndex = 30;
            this.label4.Text = "Diver:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 192);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 16);
            this.label2.TabIndex = 31;
            this.label2.Text = "Air Consumption:";
            this.label2.Visible = false;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(8, 64);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(80, 16);
            this.label14.TabIndex = 32;
            this.label14.Text = "Last Dive:";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(8, 152);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(112, 16);
            this.label10.TabIndex = 33;
            this.label10.Text = "Max Depth:";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(8, 128);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(112, 16);
            this.label11.TabIndex = 34;
            this.label11.Text = "Avg. Dive Time:";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(8, 112);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(100, 16);
            this.label12.TabIndex = 35;
            this.label12.Text = "Total Dive Time:";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(8, 48);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(80, 16);
            this.label13.TabIndex = 36;
            this.label13.Text = "Total Dives:";
            // 
            // labelUser
            // 
            this.labelUser.Location = new System.Drawing.Point(104, 8);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new System.Drawing.Size(100, 16);
            this.labelUser.TabIndex = 37;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 16);
            this.label3.TabIndex = 38;
            this.label3.Text = "Unit:";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 168);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 39;
            this.label1.Text = "Avg. Depth:";
            // 
            // tabPageDetails
            // 
            this.tabPageDetails.Controls.Add(this.listView1);
            this.tabPageDetails.Controls.Add(this.comboBoxType);
            this.tabPageDetails.Location = new System.Drawing.Point(4, 22);
            this.tabPageDetails.Name = "tabPageDetails";
            this.tabPageDetails.Size = new System.Drawing.Size(224, 222);
            this.tabPageDetails.TabIndex = 1;
            this.tabPageDetails.Text = "Details";
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeader1,
																						this.columnHeader2,
																						this.columnHeader3});
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point(8, 40);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(208, 176);
            this.listView1.TabIndex = 2;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Depth";
            this.columnHeader1.Width = 80;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Dives";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "%";
            this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader3.Width = 45;
            // 
            // comboBoxType
            // 
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType.Location = new System.Drawing.Point(8, 8);
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Size = new System.Drawing.Size(208, 21);
            this.comboBoxType.TabIndex = 3;
            this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.comboBoxType_SelectedIndexChanged);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(184, 264);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(56, 24);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "C&lose";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // formDiveStatistics
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(248, 294);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formDiveStatistics";
            this.Text = "Statistics";
            this.Load += new System.EventHandler(this.formDiveStatistics_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPageMain.ResumeLayout(false);
            this.tabPageDetails.ResumeLayout(false);
            this.ResumeLayout(false);
        }

		private void buttonClose_Click(object sender, System.EventArgs e) { Close(); }

		private void formDiveStatistics_Load(object sender, System.EventArgs e)
		{
			// Focusing the tab control lets its KeyDown handler receive Ctrl+T straight away.
			tabControl1.Focus();
			// The items must exist before loadStatistics sets SelectedIndex to 0, or that
			// assignment would be out of range.
			comboBoxType.Items.Add("Dive/Depth");
			comboBoxType.Items.Add("Dive/Buddy");
			comboBoxType.Items.Add("Dive/Type");
			// Discards any earlier tallies so the following loadStatistics call counts each dive
			// exactly once.
			Reset();
			loadStatistics();
		}

		/// <summary>
		/// ArrayList stores objects, so every increment elsewhere unboxes with an (int) cast and
		/// stores a new boxed value.
		/// </summary>
		private void Reset()
		{
			DepthList = new System.Collections.ArrayList();
			for (int i=0; i<10; i++)
				DepthList.Add(0);
			BuddyList = new System.Collections.ArrayList();
			BuddyNameList = new System.Collections.ArrayList();
			TypeList = new System.Collections.ArrayList();
			for (int i=0; i<9; i++)
				TypeList.Add(0);
		}

		/// <summary>
		/// With no divers it shows N/A everywhere and returns before selecting a combo entry, so
		/// the Details list stays empty.
		/// </summary>
		public void loadStatistics()
		{
			int TotalDiveTime;
			int MaxDiveTime;
			int Count;

			Reset();
			if (formMain.DiverList.Count==0)
			{
				labelUser.Text = "N/A";
				labelUnit.Text = "N/A";
				labelDivesTotal.Text = "N/A";
				labelDivesLast.Text = "N/A";
				labelDepthMax.Text = "N/A";
				labelDepthAvg.Text = "N/A";
				labelMaxDiveTime.Text = "N/A";
				labelDiveTimeTotal.Text = "N/A";
				labelDiveTimeAvg.Text = "N/A";
				return;
			}

			labelUser.Text = pDiver.DiverName;
			labelUnit.Text = pDiver.Unit;

			labelDivesTotal.Text = formMain.dives.Count.ToString();

			Count = formMain.dives.Count;
			for (int i=0; i<Count; i++)
			{
				aDive = formMain.dives.getDive(i);
				ProcessDepth(aDive);
				ProcessBuddy(aDive);
				ProcessType(aDive);
			}
			// Guards the division by Count in the average time; with zero dives every figure shows
			// N/A instead.
			if (Count > 0)
			{
				labelDivesLast.Text = formMain.dives.MaxDiveNo.ToString();
				labelDepthMax.Text = formMain.dives.getMaxDepth().ToString();
				labelDepthAvg.Text = ((int)formMain.dives.getAverageDepth()).ToString();
				MaxDiveTime = formMain.dives.MaxDiveTime;
				TotalDiveTime = formMain.dives.totalDiveTime();
				// Times are treated as minutes; for example, a MaxDiveTime of 95 gives 95/60 = 1
				// and 95%60 = 35, which displays "1 hrs 35 mins".
				labelMaxDiveTime.Text = (MaxDiveTime/60) + " hrs " + (MaxDiveTime%60) + " mins";
				labelDiveTimeTotal.Text = (TotalDiveTime/60) + " hrs " + (TotalDiveTime%60) + " mins";
				// Integer division truncates at each step: 250 total minutes over 3 dives gives
				// 83, shown as "1 hrs 23 mins".
				labelDiveTimeAvg.Text = (TotalDiveTime/Count/60) + " hrs " + ((TotalDiveTime/Count)%60) + " mins";
			} else {
				labelDivesLast.Text = "N/A";
				labelDepthMax.Text = "N/A";
				labelDepthAvg.Text = "N/A";
				labelMaxDiveTime.Text = "N/A";
				labelDiveTimeTotal.Text = "N/A";
				labelDiveTimeAvg.Text = "N/A";
			}
			// On the first load the index moves from -1 to 0, which raises SelectedIndexChanged
			// and fills the list with the depth breakdown.
			comboBoxType.SelectedIndex = 0;
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Each band includes its upper bound: a depth of 10 counts in index 0, 10.5 in index 1 and
		/// 95 in index 9. Any value of 10 or less, including negatives, lands in index 0.
		/// </summary>
		private void ProcessDepth(Dive pDive) 
		{
			double Depth = Numeric.toDouble(pDive.Depth);
			if (Depth <= 10) DepthList[0] = (int)DepthList[0]+1; else
			if (Depth <= 20) DepthList[1] = (int)DepthList[1]+1;	else
			if (Depth <= 30) DepthList[2] = (int)DepthList[2]+1;	else
			if (Depth <= 40) DepthList[3] = (int)DepthList[3]+1;	else
			if (Depth <= 50) DepthList[4] = (int)DepthList[4]+1;	else
			if (Depth <= 60) DepthList[5] = (int)DepthList[5]+1;	else
			if (Depth <= 70) DepthList[6] = (int)DepthList[6]+1;	else
			if (Depth <= 80) DepthList[7] = (int)DepthList[7]+1;	else
			if (Depth <= 90) DepthList[8] = (int)DepthList[8]+1;	else
			DepthList[9] = (int)DepthList[9]+1;
		}

		/// <summary>
		/// Names are compared with exact, case-sensitive string equality. A name is only added when
		/// no match is found, so each name occurs at most once and the loop can match at most one
		/// index.
		/// </summary>
		private void ProcessBuddy(Dive pDive) 
		{
			bool found = false;
			int idx = 0;
			for (int i=0; i<BuddyNameList.Count; i++)
				if (pDive.DiveBuddy == (string)BuddyNameList[i])
				{
					found = true;
					idx = i;
				}
			if (found)
				BuddyList[idx] = (int)BuddyList[idx]+1;
			else
			{
				BuddyNameList.Add(pDive.DiveBuddy);
				BuddyList.Add(1);
			}
		}

		/// <summary>
		/// The flags are independent, so one dive can count in several rows and none if no flag is
		/// set. Because of this, the type percentages need not add up to 100.
		/// </summary>
		private void ProcessType(Dive pDive) 
		{
			if (pDive.ConditionsFresh)	TypeList[0] = (int)TypeList[0]+1;
			if (pDive.ConditionsSalt)	TypeList[1] = (int)TypeList[1]+1;
			if (pDive.ConditionsShore)	TypeList[2] = (int)TypeList[2]+1;
			if (pDive.ConditionsBoat)	TypeList[3] = (int)TypeList[3]+1;
			if (pDive.ConditionsWaves)	TypeList[4] = (int)TypeList[4]+1;
			if (pDive.ConditionsCurrent)TypeList[5] = (int)TypeList[5]+1;
			if (pDive.ConditionsSurf)	TypeList[6] = (int)TypeList[6]+1;
			if (pDive.ConditionsSurge)	TypeList[7] = (int)TypeList[7]+1;
		}
		
		/// <summary>
		/// Each percentage is an integer and truncated: 3 of 7 dives gives 300/7 = 42. With zero
		/// dives the first division throws before any row is added; the catch swallows it and the
		/// list stays empty.
		/// </summary>
		private void PopulateDiveDepth() 
		{
			ListViewItem lvItem;
			int value;
			int count = formMain.dives.Count;
			// The column headers are rewritten on every call because all three breakdowns share
			// listView1.
			listView1.Columns[0].Text = "Depth";
			listView1.Columns[1].Text = "Dives";
			try 
			{
				lvItem = new ListViewItem("<10");
				value = (int)DepthList[0];
				lvItem.SubItems.Add(value.ToString());
				int percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);

				lvItem = new ListViewItem("10-20");
				value = (int)DepthList[1];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);

				lvItem = new ListViewItem("20-30");
				value = (int)DepthList[2];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);

				lvItem = new ListViewItem("30-40");
				value = (int)DepthList[3];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);

				lvItem = new ListViewItem("40-50");
				value = (int)DepthList[4];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);

				lvItem = new ListViewItem("50-60");
				value = (int)DepthList[5];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);

				lvItem = new ListViewItem("60-70");
				value = (int)DepthList[6];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);
				
				lvItem = new ListViewItem("70-80");
				value = (int)DepthList[7];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);
				
				lvItem = new ListViewItem("80-90");
				value = (int)DepthList[8];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);
				
				lvItem = new ListViewItem(">90");
				value = (int)DepthList[9];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);
			} 
			catch (Exception) { }
		}

		/// <summary>
		/// No try block is needed here: with zero dives BuddyNameList is empty, so the loop body
		/// and its division never run. Each dive counts for exactly one buddy, so these percentages
		/// add up to roughly 100.
		/// </summary>
		private void PopulateDiveBuddy() 
		{
			int j;
			ListViewItem lvItem;
			int value;
			int count = formMain.dives.Count;
			listView1.Columns[0].Text = "Buddy";
			listView1.Columns[1].Text = "Dives";
			for (j = 0; j < BuddyNameList.Count; j++)
			{
				lvItem = new ListViewItem((string)BuddyNameList[j]);
				value = (int)BuddyList[j];
				lvItem.SubItems.Add(value.ToString());
				int percentage = value * 100 / count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);
			}
		}

		/// <summary>
		/// Follows the same pattern as PopulateDiveDepth, reading TypeList in the fixed order
		/// ProcessType wrote it; with zero dives the first division throws and the list stays
		/// empty.
		/// </summary>
		private void PopulateDiveType() 
		{
			try 
			{
				ListViewItem lvItem;
				int value;
				int count = formMain.dives.Count;
				listView1.Columns[0].Text = "Type";
				listView1.Columns[1].Text = "Dives";

				lvItem = new ListViewItem("Fresh");
				value = (int)TypeList[0];
				lvItem.SubItems.Add(value.ToString());
				int percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);
				
				lvItem = new ListViewItem("Salt");
				value = (int)TypeList[1];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);
				
				lvItem = new ListViewItem("Shore");
				value = (int)TypeList[2];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);
				
				lvItem = new ListViewItem("Boat");
				value = (int)TypeList[3];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);
				
				lvItem = new ListViewItem("Waves");
				value = (int)TypeList[4];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);
				
				lvItem = new ListViewItem("Current");
				value = (int)TypeList[5];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);
				
				lvItem = new ListViewItem("Surf");
				value = (int)TypeList[6];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);
				
				lvItem = new ListViewItem("Surge");
				value = (int)TypeList[7];						
				lvItem.SubItems.Add(value.ToString());
				percentage = value*100/count;
				lvItem.SubItems.Add(percentage.ToString());
				listView1.Items.Add(lvItem);
			} 
			catch (Exception) { }
		}

		private void comboBoxType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing first stops rows from an earlier selection piling up, since each Populate
			// method only appends.
			listView1.Items.Clear();
			if (comboBoxType.SelectedIndex==0) PopulateDiveDepth();
			if (comboBoxType.SelectedIndex==1) PopulateDiveBuddy();
			if (comboBoxType.SelectedIndex==2) PopulateDiveType();
		}

		private void tabControl1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Ctrl+T steps to the next tab and wraps around: with two tabs, index 1 becomes
			// (1+1)%2 = 0.
			if (e.Control && e.KeyCode.ToString()=="T")
				tabControl1.SelectedIndex = (tabControl1.SelectedIndex + 1) %
					tabControl1.TabCount;
		}
	}
}
