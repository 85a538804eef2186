/*
 * Keeps the data-entry window for one dive: the designer fields are tabs, groups, text boxes,
 * check boxes and lists for every part of the log, plus floating panels for deco stops, cylinders,
 * profile points, GPS points and weather. The constructor lets InitializeComponent build those
 * controls, then stores the owning logs form, the mode flag and the dive. It looks up the previous
 * dive and the current diver through static members of formMain. It then places a signature
 * control over a hidden panel and sets up the NPlot chart, picking the depth axis label from the
 * dive's unit. Dispose releases the designer's component container and then the form.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using NPlot.Windows;
using NPlot;
using StormSource.Gps;

namespace Selmerix.DiveAssistant
{
	public partial class frmDiveLogEntry : System.Windows.Forms.Form
	{
		/// <summary>
		/// NPlot surface for the depth-over-time chart; the constructor sets its anchoring,
		/// selection, right-click menu, first line plot and axis labels.
		/// </summary>
		private NPlot.Windows.PlotSurface2D plotSurface;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabMain;
		private System.Windows.Forms.TabPage tabBuddy;
		private System.Windows.Forms.TabPage tabNotes;
		private System.Windows.Forms.TabPage tabExtra;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox textNotes;
		private System.Windows.Forms.Label labelDiveRating;
		private System.Windows.Forms.ComboBox comboDiveRating;
		private System.Windows.Forms.GroupBox groupBoxBuddy;
		private System.Windows.Forms.GroupBox groupBoxDiveOperator;
		private System.Windows.Forms.Label labelOperator;
		private System.Windows.Forms.Label labelRating;
		private System.Windows.Forms.ComboBox comboBoxBuddy;
		private System.Windows.Forms.Label labelDate;
		private System.Windows.Forms.DateTimePicker dateTimePicker1;
		private System.Windows.Forms.Label labelLocation;
		private System.Windows.Forms.ComboBox comboBoxLocation;
		private System.Windows.Forms.Button buttonLocations;
		private System.Windows.Forms.Label labelSite;
		private System.Windows.Forms.TextBox textDiveNo;
		private System.Windows.Forms.Label labelsep;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox textTimeInMinutes;
		private System.Windows.Forms.TextBox textTimeInHours;
		private System.Windows.Forms.TextBox textTimeOutHours;
		private System.Windows.Forms.GroupBox groupBoxProtection;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.CheckBox checkProtectionNone;
		private System.Windows.Forms.CheckBox checkProtectionShorty;
		private System.Windows.Forms.CheckBox checkProtectionWetsuit;
		private System.Windows.Forms.CheckBox checkProtectionSemiDry;
		private System.Windows.Forms.CheckBox checkProtectionHood;
		private System.Windows.Forms.CheckBox checkProtectionGloves;
		private System.Windows.Forms.CheckBox checkProtectionBoots;
		private System.Windows.Forms.CheckBox checkProtectionDrySuit;
		private System.Windows.Forms.CheckBox checkConditionFresh;
		private System.Windows.Forms.CheckBox checkConditionSalt;
		private System.Windows.Forms.CheckBox checkConditionShore;
		private System.Windows.Forms.CheckBox checkConditionBoat;
		private System.Windows.Forms.CheckBox checkConditionSurge;
		private System.Windows.Forms.CheckBox checkConditionCurrent;
		private System.Windows.Forms.CheckBox checkConditionWaves;
		private System.Windows.Forms.CheckBox checkConditionSurf;
		private System.Windows.Forms.Label labelAir;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox textOperator;
		private System.Windows.Forms.ComboBox comboOperatorRating;
		private System.Windows.Forms.GroupBox groupBoxTemperature;
		private System.Windows.Forms.TextBox textTemperatureAir;
		private System.Windows.Forms.TextBox textTemperatureBottom;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox textTemperatureSurface;
		private System.Windows.Forms.GroupBox groupBoxVisibility;
		private System.Windows.Forms.TextBox textVisibility;
		private System.Windows.Forms.GroupBox groupBoxWeights;
		private System.Windows.Forms.TextBox textWeights;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.TextBox textAirEnd;
		private System.Windows.Forms.TextBox textAirTankSize;
		private System.Windows.Forms.TextBox textAirStart;
		private System.Windows.Forms.RadioButton radioVerifierBuddy;
		private System.Windows.Forms.RadioButton radioVerifierDiveMaster;
		private System.Windows.Forms.RadioButton radioVerifierInstructor;
		private System.Windows.Forms.TextBox textTimeOutMinutes;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.PictureBox pictureBox5;
		private System.Windows.Forms.PictureBox pictureBox6;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.TextBox textDepth;
		private System.Windows.Forms.Label labelDepth;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label labelPG;
		private System.Windows.Forms.ComboBox comboEndPG;
		private System.Windows.Forms.ComboBox comboStartPG;
		private System.Windows.Forms.CheckBox checkSafetyStop;
		private System.Windows.Forms.TextBox textSIMinutes;
		private System.Windows.Forms.TextBox textSIHours;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox textBottomMinutes;
		private System.Windows.Forms.TextBox textBottomHours;
		private System.Windows.Forms.Label label8;
		/// <summary>
		/// Dive shown by this form, taken from the constructor argument; its Unit decides the
		/// chart's depth label.
		/// </summary>
		private Dive aDive;
		/// <summary>
		/// Dive that formMain.dives reports as coming before aDive, looked up once in the
		/// constructor.
		/// </summary>
		private Dive prevDive;
		/// <summary>
		/// Diver found by passing the current diver from formMain.DiverList back into getIdDiver on
		/// the same list.
		/// </summary>
		private Diver aDiver;		
		private DecoStop pDecoStop;
		private Tank pTank;
		private ProfilePoint pProfilePoint;
		private GPSCoordinate pCoordinate;
		/// <summary>
		/// Not assigned in the constructor, so it stays false unless other code sets it; the mode
		/// passed in goes to bModeEdit.
		/// </summary>
		private bool isEdit;
		/// <summary>
		/// Public, so code outside the form can read or set it directly.
		/// </summary>
		public int tableId;
		private Photo currentPhoto;
		/// <summary>
		/// Designer-created container for non-control components; Dispose releases it only when it
		/// is non-null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabPage tabpageMultimedia;
		private System.Windows.Forms.Button buttonBuddies;
		private System.Windows.Forms.Button buttonPlan;
		private System.Windows.Forms.Label labelABT;
		private System.Windows.Forms.Label labelRNT;
		private System.Windows.Forms.Label labelTBT;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonLast;
		private System.Windows.Forms.PictureBox pictureBoxPhoto;
		private System.Windows.Forms.TextBox textPhotoDescription;
		/// <summary>
		/// Set from the constructor's isNew argument.
		/// </summary>
		private bool bModeEdit;
		private System.Windows.Forms.Button buttonMaintain;
		private int photoIndex;
		private System.Windows.Forms.Button buttonPrint;
		private System.Windows.Forms.PrintDialog printDialog1;
		private System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Panel areaSignature;
		private System.Windows.Forms.GroupBox groupBoxVerification;
		private System.Windows.Forms.TabPage tabPageProfile;
		private System.Windows.Forms.Panel panelDecoStop;
		private System.Windows.Forms.VScrollBar vScrollBarDecoStop;
		private System.Windows.Forms.Label labelDecoTime;
		private System.Windows.Forms.Label labelDecoDepth;
		private System.Windows.Forms.Label label44;
		private System.Windows.Forms.Label label43;
		private System.Windows.Forms.VScrollBar vScrollBarGas;
		private System.Windows.Forms.Panel panelDecoStops;
		private System.Windows.Forms.Button buttonDecoStopsClose;
		private System.Windows.Forms.Label label40;
		private System.Windows.Forms.ListView listViewDecoStop;
		private System.Windows.Forms.ColumnHeader columnHeaderDecoID;
		private System.Windows.Forms.ColumnHeader columnHeaderDepth;
		private System.Windows.Forms.ColumnHeader columnHeaderTime;
		private System.Windows.Forms.Panel panelDecoStopEntry;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.TextBox textBoxDecoStopTime;
		private System.Windows.Forms.Label label42;
		private System.Windows.Forms.Button buttonDecoStopsOK;
		private System.Windows.Forms.Button buttonDecoStopsCancel;
		private System.Windows.Forms.TextBox textBoxDecoStopDepth;
		private System.Windows.Forms.Panel panelCylinders;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.ListView listViewAir;
		private System.Windows.Forms.ColumnHeader columnHeaderID;
		private System.Windows.Forms.ColumnHeader columnHeaderSize;
		private System.Windows.Forms.ColumnHeader columnHeaderIn;
		private System.Windows.Forms.ColumnHeader columnHeaderOut;
		private System.Windows.Forms.ColumnHeader columnHeaderO2;
		private System.Windows.Forms.ColumnHeader columnHeaderN2;
		private System.Windows.Forms.ColumnHeader columnHeaderHe2;
		private System.Windows.Forms.Panel panelCylinder;
		private System.Windows.Forms.Label label37;
		private System.Windows.Forms.TextBox textBoxTanksHe;
		private System.Windows.Forms.Label label38;
		private System.Windows.Forms.TextBox textBoxTanksN2;
		private System.Windows.Forms.Label label39;
		private System.Windows.Forms.TextBox textBoxTanksO2;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.TextBox textBoxTanksSize;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.TextBox textBoxTanksEnd;
		private System.Windows.Forms.Label label34;
		private System.Windows.Forms.Button buttonCylinderOK;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TextBox textBoxTanksStart;
		private System.Windows.Forms.ContextMenu contextMenuDecoStopShow;
		private System.Windows.Forms.MenuItem menuItemShowDeco;
		private System.Windows.Forms.ContextMenu contextMenuDecoStop;
		private System.Windows.Forms.MenuItem menuItemDecoStopNew;
		private System.Windows.Forms.MenuItem menuItemDecoStopUpdate;
		private System.Windows.Forms.MenuItem menuItemDecoStopDelete;
		private System.Windows.Forms.ContextMenu contextMenuTanks;
		private System.Windows.Forms.MenuItem menuItemTanksNew;
		private System.Windows.Forms.MenuItem menuItemTanksDelete;
		private System.Windows.Forms.ContextMenu contextMenuTanksShow;
		private System.Windows.Forms.MenuItem menuItemTanksShow;
		private System.Windows.Forms.Label labelTankSizeLabel;
		private System.Windows.Forms.Label labelEndLabel;
		private System.Windows.Forms.Label labelStartLabel;
		private System.Windows.Forms.ContextMenu contextMenuPopup;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Panel panelProfile;
		private System.Windows.Forms.Button buttonProfileClose;
		private System.Windows.Forms.ColumnHeader columnHeaderProfileTime;
		private System.Windows.Forms.ColumnHeader columnHeaderProfileDepth;
		private System.Windows.Forms.ListView listViewProfile;
		private System.Windows.Forms.Panel panelProfilePoint;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.ContextMenu contextMenuProfile;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemUpdate;
		private System.Windows.Forms.MenuItem menuItemDelete;
		private System.Windows.Forms.Button buttonProfileOK;
		private System.Windows.Forms.TextBox textBoxProfileDepth;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox textBoxProfileTime;
		private System.Windows.Forms.ImageList imageListWeather;
		private System.Windows.Forms.Panel panelWeather;
		private System.Windows.Forms.ComboBox comboBoxWeather;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Button buttonWeatherOK;
		private System.Windows.Forms.Button buttonWeatherCancel;
		private System.Windows.Forms.PictureBox pictureBoxWeather;
		private System.Windows.Forms.Button buttonWeight;
		private System.Windows.Forms.CheckBox checkBoxLock;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.ComboBox comboBoxDiveType;
		private System.Windows.Forms.TabPage tabPageSettings;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton radioButtonUnitMetric;
		private System.Windows.Forms.RadioButton radioButtonUnitImperial;
		private System.Windows.Forms.TabPage tabPageGPS;
		private System.Windows.Forms.GroupBox groupBox8;
		private System.Windows.Forms.ListView listViewGPS;
		private System.Windows.Forms.ColumnHeader columnHeaderLatitude;
		private System.Windows.Forms.ColumnHeader columnHeaderLongitude;
		private System.Windows.Forms.ColumnHeader columnHeaderComment;
		private System.Windows.Forms.Button buttonOrganisationOK;
		private System.Windows.Forms.Button buttonOrganisationCancel;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.TextBox textBoxComment;
		private System.Windows.Forms.Button buttonGetCoordinate;
		private System.Windows.Forms.TextBox textBoxLatitude;
		private System.Windows.Forms.TextBox textBoxLongitude;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.ContextMenu contextMenuGPS;
		private System.Windows.Forms.MenuItem menuItemGPSNew;
		private System.Windows.Forms.MenuItem menuItemGPSUpdate;
		private System.Windows.Forms.MenuItem menuItemGPSDelete;
		private System.Windows.Forms.Panel panelGPSPoint;
		private System.Windows.Forms.ComboBox comboBoxDiveSites;
		private System.Windows.Forms.Button buttonDiveSites;
		private System.Windows.Forms.MenuItem menuItemTanksUpdate;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		/// <summary>
		/// Starts false for every new form instance.
		/// </summary>
		private bool buttonExit=false;
		/// <summary>
		/// Logs form that opened this entry, stored from the constructor argument.
		/// </summary>
		private formDiveLogs fLogs;
		/// <summary>
		/// Created by the field initializer, which runs before the constructor body, so it already
		/// exists when the constructor sizes it and adds it to groupBoxVerification.
		/// </summary>
		private SignatureControl _signature = new SignatureControl();		
		
		/// <summary>
		/// Builds the form for one dive; the dive must be non-null, because its Unit is read below
		/// to label the chart.
		/// </summary>
		public frmDiveLogEntry(formDiveLogs formLog, bool isNew, Dive dive)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// InitializeComponent must run before everything below, since areaSignature,
			// groupBoxVerification and plotSurface are null until it creates them.
			fLogs=formLog;
			// isNew is kept in bModeEdit as given, with no inversion, for whatever code reads that
			// flag.
			bModeEdit=isNew;
			aDive=dive;
			// Needs aDive assigned on the line above, because it is the value passed in.
			prevDive=formMain.dives.PreviousDive(aDive);
			// Inner call returns the current diver and the outer call resolves it on the same
			// DiverList, so both read formMain's shared static state at construction time.
			aDiver=formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());
			//
			_signature.Location = areaSignature.Location;
			// Same size as the panel, so the signature fills exactly the area laid out in the
			// designer.
			_signature.Size = areaSignature.Size;
			// Adding it to the group box makes it a child control, so the form's base Dispose also
			// disposes it.
			groupBoxVerification.Controls.Add(_signature);
			// The panel only marks the position; hiding it stops it drawing over or taking mouse
			// input from the signature control.
			areaSignature.Hide();
			//			
			// Enable the AllowSelection flag to allow selection of the title, tick labels,
			// and axis labels
			//
			this.plotSurface.AllowSelection = true;
			//
			// Add a context menu.
			//			
			this.plotSurface.RightMenu = PlotSurface2D.DefaultContextMenu;
						
			// With no abscissa data set, NPlot places each ordinate at its index, so the eight
			// values draw at x = 0 to 7.
			LinePlot prof= new LinePlot();
			// Fixed values: the chart shows this same shape for every dive until other code
			// replaces the plot.
			prof.OrdinateData = new int[] {1,5,4,3,2,5,4,3};
			// Adding the plot lets the surface compute its axis ranges from the data, here 0 to 7
			// across and 1 to 5 up.
			this.plotSurface.Add(prof);
			// X label says seconds no matter what unit the dive uses.
			this.plotSurface.XAxis1.Label = "Time (seconds)";	
			// Exact, case-sensitive string compare: only "metric" gives metres, and any other
			// value, including "Metric" or null, falls to feet without an exception.
			if ( aDive.Unit == "metric" )
                this.plotSurface.YAxis1.Label = "Depth (metres)" ;
			else
				this.plotSurface.YAxis1.Label = "Depth (feet)" ;
			// Forces a redraw so the new plot and labels show at once instead of waiting for the
			// next paint.
			this.plotSurface.Refresh();			
		}
		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// True when called through Dispose or Close and false from the finalizer, so managed
			// components are released only on the first path.
			if( disposing )
			{
				// The designer leaves components null when the form has no components needing a
				// container, so the null check avoids a NullReferenceException.
				if (components != null) 
				{
					// Releases components the container tracks, such as the image lists, context
					// menus and print objects the designer registered there.
					components.Dispose();
				}
			}
			// Always runs, whatever disposing is, so the base form still releases its window
			// handle and child controls, including the signature control added in the constructor.
			base.Dispose( disposing );
		}
	}
}
