/*
 * Runs the logbook's main MDI window and the program's entry point. The constructor upgrades the
 * database, loads each entity's highest id and the shared static collections, and tries to open
 * the device link before the designer code builds the menus. The Load handler then requires the
 * disclaimer and either a diver login or first diver setup, builds the per-diver data, and docks
 * the statistics and notification panels along the bottom edge. Most menu handlers bring an open
 * child window of the requested type to the front, or create one if none is open. A one-second
 * timer polls the connected device's registry for a sync request, and a five-minute timer offers
 * alerts.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Resources;
using System.IO;

using OpenNETCF.Desktop.Communication;

using Selmerix.DiveAssistant.Database;
using Selmerix.DiveAssistant.DiveComputer.MaresIRISWizard;
using Selmerix.DiveAssistant.DiveComputer.SuuntoDiveManagerWizard;
using Selmerix.DiveAssistant.DiveComputer.SuuntoDiveManager16Wizard;
using Selmerix.DiveAssistant.DiveComputer.ReefNetSensusProManagerWizard;
using Selmerix.DiveAssistant.DiveComputer.UDCFWizard;
using Selmerix.DiveAssistant.DiveComputer.UwatecWizard;

using Selmerix.DiveAssistant.ExportWizard;

namespace Selmerix.DiveAssistant
{
    public class formMain : Form
    {
        private formDiveTables fDiveTables;
        private formDiveLogs fDiveLogs;
        private FormGPS fGPS;

        private System.Windows.Forms.MenuItem mnuFile;
        private System.Windows.Forms.MenuItem mnuFileExit;
        private System.Windows.Forms.MenuItem mnuHelp;
        private System.Windows.Forms.MenuItem mnuHelpAbout;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem menuDiveTables;
        private System.Windows.Forms.MenuItem menuDiveLog;
        
        /// <summary>
        /// Static so that other forms can reach the shared data through formMain without holding a
        /// reference to it. DiverList is built in the constructor and rebuilt after a sync.
        /// buddies, locations, kits, dives and weightings are rebuilt together by LoadData for the
        /// current diver.
        /// </summary>
        public static Divers DiverList;
        public static Emergency emergency;
        public static Qualifications qualifications;
        public static DiveOrganisations organisations;
        public static DiveKits kits;
        public static Dives dives;
        public static Buddies buddies;
        public static Locations locations;
        public static DiveKitTypes kitTypes;
        public static Weightings weightings;
      
        public static string appPath;
        public static Registration registration;
        public static DiveOrganisations DiveOrganisationList;

        public static DiveTables Tables;

        private System.Windows.Forms.MenuItem menuDiveKit;
        private System.Windows.Forms.MenuItem menuDataBuddies;
        private System.Windows.Forms.MenuItem menuDataLocations;
        private System.Windows.Forms.MenuItem menuTools;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.MenuItem menuWindow;
        private System.Windows.Forms.MenuItem menuWindowCascade;
        private System.Windows.Forms.MenuItem menuWindowHorizontal;
        private System.Windows.Forms.MenuItem menuWindowVertical;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuViewDiveStatistics;
        private System.Windows.Forms.MenuItem menuViewNotifiications;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Bottom-docked panels created in formMain_Load. They are null until then, which is why
        /// positionWindows is guarded by LoadedForms.
        /// </summary>
        public formStatistics fStatistics;
        public formNotification fNotification;
        /// <summary>
        /// Stays false until both panels exist, so that Resize events raised during construction
        /// and early loading skip positionWindows and do not dereference the null panels.
        /// </summary>
        private bool LoadedForms;

        /// <summary>
        /// The uncomposed background picture. UpdateBackGround draws it centred onto a window-sized
        /// bitmap each time, so the composed bitmap never becomes the source for the next redraw.
        /// </summary>
        private System.Drawing.Image m_OriginalBackgroundImage;
        /// <summary>
        /// Set only while UpdateBackGround assigns its own bitmap. It tells
        /// formMain_BackgroundImageChanged to ignore that change instead of adopting the composed
        /// bitmap as the new original.
        /// </summary>
        private bool m_bIgnoreSetBackgroundImage = false;
        private System.Windows.Forms.Timer syncTimer;
        private System.Windows.Forms.MenuItem menuItemDivers;

        private System.Windows.Forms.MenuItem menuItemStatistics;
        /// <summary>
        /// Stays null if construction fails in the constructor; ConnectPPC then catches the
        /// resulting exception and reports no connection.
        /// </summary>
        private OpenNETCF.Desktop.Communication.RAPI m_rapi = null;

        private System.Windows.Forms.MenuItem menuItemWeightTable;
        private System.Windows.Forms.MenuItem menuItemResetSync;

        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItemFileExport;
        private System.Windows.Forms.MenuItem menuItemDiveComputerImport;
        private System.Windows.Forms.MenuItem menuItemSuuntoManagerWizard;
        private System.Windows.Forms.MenuItem menuItemUDCFWizard;
        private System.Windows.Forms.MenuItem menuItemSuuntoManager16Wizard;
        private System.Windows.Forms.MenuItem menuItemMaresIRISWizard;
        private System.Windows.Forms.MenuItem menuItemSensusProWizard;
        /// <summary>
        /// Registry keys on the connected device, refreshed by every successful ConnectPPC. A
        /// non-null rkDA at closing means a key was opened, so the closing handler resets the
        /// status values there.
        /// </summary>
        private OpenNETCF.Desktop.Communication.RegistryKey rk=null;
        private OpenNETCF.Desktop.Communication.RegistryKey rkDA = null;

        private System.Windows.Forms.MenuItem menuItemGPS;
        private System.Windows.Forms.MenuItem menuItemUwatecSmartTrakWizard;
        private System.Windows.Forms.MenuItem menuItemDataDiveSites;

        /// <summary>
        /// Each collection type's LoadMaxId runs before any collection instance is built.
        /// DatabaseUpgrade runs first of all, so that newly added tables and columns exist before
        /// anything reads them.
        /// </summary>
        public formMain()
        {   
            // Set the path of the executable            
            appPath = ApplicationDirectory;
            
            // Add tables and columns for new versions.
            DatabaseUpgrade DBUpgrade = new DatabaseUpgrade();
            // Must run before registration.Load and the LoadMaxId calls below, which read the
            // database.
            DBUpgrade.UpdateDatabase();

            // Create Registry Entries
            DesktopRegistry.CreateSelmerixRegistry();
            
            // Load the configuration 
            registration = new Registration();
            registration.Load();

            Divers.LoadMaxId();
            // Builds the diver list passed -1, before InitializeComponent and before formMain_Load
            // reads DiverList.Count.
            DiverList = new Divers(-1);
            Qualifications.LoadMaxId();
          
            DiveOrganisations.LoadMaxId();
            DiveOrganisationList = new DiveOrganisations(-1);
            DiveKitTypes.LoadMaxId();
            kitTypes=new DiveKitTypes();
            Dives.LoadMaxId();
            
            DiveQualifications.LoadMaxId();
            Buddies.LoadMaxId();
            Locations.LoadMaxId();
            DiveSites.LoadMaxId();
            DiveKits.LoadMaxId();
            KitServiceHistories.LoadMaxId();
            DiveTables.LoadMaxId();
            DecoStops.LoadMaxId();
            Tanks.LoadMaxId();
            Photos.LoadMaxId();
           
            Profile.LoadMaxId();

            Weightings.LoadMaxId();
            Selmerix.DiveAssistant.GPS.LoadMaxId();

            // Built after DiveTables.LoadMaxId and DecoStops.LoadMaxId above have run.
            Tables=new DiveTables();
         
            // Attempt to connect to a device
            // This will create a connection to the OpenNetCF Library and allow use to communicate with the device
            try
            {
                // A failure here is only logged; the window still opens, and every later
                // ConnectPPC call returns false.
                m_rapi = new OpenNETCF.Desktop.Communication.RAPI();
            }
            catch (Exception ex)
            {
                Log.LogEntry(ex.ToString(), "frmMain", "formMain");
            }
            
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Set explicitly after InitializeComponent; formMain_Load turns it on once both panels
            // exist.
            LoadedForms = false;

            // Makes sure the sync folder exists under the executable's directory before any sync
            // dialog can run.
            if (!Directory.Exists(formMain.ApplicationDirectory + "\\sync"))
            {
                Directory.CreateDirectory(formMain.ApplicationDirectory + "\\sync");
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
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
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formMain));
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.mnuFile = new System.Windows.Forms.MenuItem();
            this.menuItemDiveComputerImport = new System.Windows.Forms.MenuItem();
            this.menuItemMaresIRISWizard = new System.Windows.Forms.MenuItem();
            this.menuItemSensusProWizard = new System.Windows.Forms.MenuItem();
            this.menuItemSuuntoManager16Wizard = new System.Windows.Forms.MenuItem();
            this.menuItemSuuntoManagerWizard = new System.Windows.Forms.MenuItem();
            this.menuItemUDCFWizard = new System.Windows.Forms.MenuItem();
            this.menuItemUwatecSmartTrakWizard = new System.Windows.Forms.MenuItem();
            this.menuItemResetSync = new System.Windows.Forms.MenuItem();
            this.menuItemFileExport = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mnuFileExit = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuViewDiveStatistics = new System.Windows.Forms.MenuItem();
            this.menuViewNotifiications = new System.Windows.Forms.MenuItem();
            this.menuItemDivers = new System.Windows.Forms.MenuItem();
            this.menuDiveLog = new System.Windows.Forms.MenuItem();
            this.menuItemStatistics = new System.Windows.Forms.MenuItem();
            this.menuDiveKit = new System.Windows.Forms.MenuItem();
            this.menuDiveTables = new System.Windows.Forms.MenuItem();
            this.menuTools = new System.Windows.Forms.MenuItem();
            this.menuDataBuddies = new System.Windows.Forms.MenuItem();
            this.menuDataLocations = new System.Windows.Forms.MenuItem();
            this.menuItemDataDiveSites = new System.Windows.Forms.MenuItem();
            this.menuItemWeightTable = new System.Windows.Forms.MenuItem();
            this.menuItemGPS = new System.Windows.Forms.MenuItem();
            this.menuWindow = new System.Windows.Forms.MenuItem();
            this.menuWindowCascade = new System.Windows.Forms.MenuItem();
            this.menuWindowHorizontal = new System.Windows.Forms.MenuItem();
            this.menuWindowVertical = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.mnuHelpAbout = new System.Windows.Forms.MenuItem();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.syncTimer = new System.Windows.Forms.Timer(this.components);
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFile,
            this.menuItem4,
            this.menuItemDivers,
            this.menuDiveLog,
            this.menuItemStatistics,
            this.menuDiveKit,
            this.menuDiveTables,
            this.menuTools,
            this.menuWindow,
            this.mnuHelp});
            // 
            // mnuFile
            // 
            this.mnuFile.Index = 0;
            this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemDiveComputerImport,
            this.menuItemResetSync,
            this.menuItemFileExport,
            this.menuItem2,
            this.mnuFileExit});
            this.mnuFile.Text = "&File";
            // 
            // menuItemDiveComputerImport
            // 
            this.menuItemDiveComputerImport.Index = 0;
            this.menuItemDiveComputerImport.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemMaresIRISWizard,
            this.menuItemSensusProWizard,
            this.menuItemSuuntoManager16Wizard,
            this.menuItemSuuntoManagerWizard,
            this.menuItemUDCFWizard,
            this.menuItemUwatecSmartTrakWizard});
            this.menuItemDiveComputerImport.Text = "Dive Computer Import";
            // 
            // menuItemMaresIRISWizard
            // 
            this.menuItemMaresIRISWizard.Index = 0;
            this.menuItemMaresIRISWizard.Text = "Mares IRIS Wizard...";
            this.menuItemMaresIRISWizard.Click += new System.EventHandler(this.menuItemMaresIRISWizard_Click);
            // 
            // menuItemSensusProWizard
            // 
            this.menuItemSensusProWizard.Index = 1;
            this.menuItemSensusProWizard.Text = "ReefNet Sensus Pro Manager wizard...";
            this.menuItemSensusProWizard.Click += new System.EventHandler(this.menuItemSensusProWizard_Click);
            // 
            // menuItemSuuntoManager16Wizard
            // 
            this.menuItemSuuntoManager16Wizard.Index = 2;
            this.menuItemSuuntoManager16Wizard.Text = "Suunto Dive Manager 1.x Wizard...";
            this.menuItemSuuntoManager16Wizard.Click += new System.EventHandler(this.menuItemSuuntoManager16Wizard_Click);
            // 
            // menuItemSuuntoManagerWizard
            // 
            this.menuItemSuuntoManagerWizard.Index = 3;
            this.menuItemSuuntoManagerWizard.Text = "Suunto Dive Manager 2.x Wizard...";
            this.menuItemSuuntoManagerWizard.Click += new System.EventHandler(this.menuItemSuuntoManagerWizard_Click);
            // 
            // menuItemUDCFWizard
            // 
            this.menuItemUDCFWizard.Index = 4;
            this.menuItemUDCFWizard.Text = "Universal Dive Computer Format Wizard...";
            this.menuItemUDCFWizard.Click += new System.EventHandler(this.menuItemUDCFWizard_Click);
            // 
            // menuItemUwatecSmartTrakWizard
            // 
            this.menuItemUwatecSmartTrakWizard.Index = 5;
            this.menuItemUwatecSmartTrakWizard.Text = "Uwatec SmartTrak Wizard...";
            this.menuItemUwatecSmartTrakWizard.Click += new System.EventHandler(this.menuItemUwatecSmartTrakWizard_Click);
            // 
            // menuItemResetSync
            // 
            this.menuItemResetSync.Index = 1;
            this.menuItemResetSync.Text = "Reset Sync";
            this.menuItemResetSync.Click += new System.EventHandler(this.menuItemResetSync_Click);
            // 
            // menuItemFileExport
            // 
            this.menuItemFileExport.Index = 2;
            this.menuItemFileExport.Text = "Export Wizard...";
            this.menuItemFileExport.Click += new System.EventHandler(this.menuItemFileExport_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 3;
            this.menuItem2.Text = "-";
            // 
            // mnuFileExit
            // 
            this.mnuFileExit.Index = 4;
            this.mnuFileExit.Text = "E&xit";
            this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 1;
            this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuViewDiveStatistics,
            this.menuViewNotifiications});
            this.menuItem4.Text = "View";
            // 
            // menuViewDiveStatistics
            // 
            this.menuViewDiveStatistics.Index = 0;
            this.menuViewDiveStatistics.Text = "Dive Statistics";
            this.menuViewDiveStatistics.Click += new System.EventHandler(this.menuViewDiveStatistics_Click);
            // 
            // menuViewNotifiications
            // 
            this.menuViewNotifiications.Index = 1;
            this.menuViewNotifiications.Text = "Notifications";
            this.menuViewNotifiications.Click += new System.EventHandler(this.menuViewNotifiications_Click);
            // 
            // menuItemDivers
            // 
            this.menuItemDivers.Index = 2;
            this.menuItemDivers.Text = "Divers";
            this.menuItemDivers.Click += new System.EventHandler(this.menuItemDivers_Click);
            // 
            // menuDiveLog
            // 
            this.menuDiveLog.Index = 3;
            this.menuDiveLog.Text = "Dive Log";
            this.menuDiveLog.Click += new System.EventHandler(this.menuDiveLog_Click);
            // 
            // menuItemStatistics
            // 
            this.menuItemStatistics.Index = 4;
            this.menuItemStatistics.Text = "Statistics";
            this.menuItemStatistics.Click += new System.EventHandler(this.menuItemStatistics_Click);
            // 
            // menuDiveKit
            // 
            this.menuDiveKit.Index = 5;
            this.menuDiveKit.Text = "Dive Kit";
            this.menuDiveKit.Click += new System.EventHandler(this.menuDiveKit_Click);
            // 
            // menuDiveTables
            // 
            this.menuDiveTables.Index = 6;
            this.menuDiveTables.Text = "Dive Tables";
            this.menuDiveTables.Click += new System.EventHandler(this.menuDiveTables_Click);
            // 
            // menuTools
            // 
            this.menuTools.Index = 7;
            this.menuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuDataBuddies,
            this.menuDataLocations,
            this.menuItemDataDiveSites,
            this.menuItemWeightTable,
            this.menuItemGPS});
            this.menuTools.Text = "&Tools";
            // 
            // menuDataBuddies
            // 
            this.menuDataBuddies.Index = 0;
            this.menuDataBuddies.Text = "Buddies...";
            this.menuDataBuddies.Click += new System.EventHandler(this.menuDataBuddies_Click);
            // 
            // menuDataLocations
            // 
            this.menuDataLocations.Index = 1;
            this.menuDataLocations.Text = "Locations...";
            this.menuDataLocations.Click += new System.EventHandler(this.menuDataLocations_Click);
            // 
            // menuItemDataDiveSites
            // 
            this.menuItemDataDiveSites.Index = 2;
            this.menuItemDataDiveSites.Text = "Dive Sites...";
            this.menuItemDataDiveSites.Click += new System.EventHandler(this.menuItemDataDiveSites_Click);
            // 
            // menuItemWeightTable
            // 
            this.menuItemWeightTable.Index = 3;
            this.menuItemWeightTable.Text = "Weight Table...";
            this.menuItemWeightTable.Click += new System.EventHandler(this.menuItemWeightTable_Click);
            // 
            // menuItemGPS
            // 
            this.menuItemGPS.Index = 4;
            this.menuItemGPS.Text = "GPS...";
            this.menuItemGPS.Click += new System.EventHandler(this.menuItemGPS_Click);
            // 
            // menuWindow
            // 
            this.menuWindow.Index = 8;
            this.menuWindow.MdiList = true;
            this.menuWindow.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuWindowCascade,
            this.menuWindowHorizontal,
            this.menuWindowVertical});
            this.menuWindow.Text = "&Window";
            // 
            // menuWindowCascade
            // 
            this.menuWindowCascade.Index = 0;
            this.menuWindowCascade.Text = "Cascade";
            this.menuWindowCascade.Click += new System.EventHandler(this.menuWindowCascade_Click);
            // 
            // menuWindowHorizontal
            // 
            this.menuWindowHorizontal.Index = 1;
            this.menuWindowHorizontal.Text = "Horizontal";
            this.menuWindowHorizontal.Click += new System.EventHandler(this.menuWindowHorizontal_Click);
            // 
            // menuWindowVertical
            // 
            this.menuWindowVertical.Index = 2;
            this.menuWindowVertical.Text = "Vertical";
            this.menuWindowVertical.Click += new System.EventHandler(this.menuWindowVertical_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.Index = 9;
            this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuHelpAbout});
            this.mnuHelp.Text = "&Help";
            // 
            // mnuHelpAbout
            // 
            this.mnuHelpAbout.Index = 0;
            this.mnuHelpAbout.Text = "About...";
            this.mnuHelpAbout.Click += new System.EventHandler(this.mnuHelpAbout_Click);
            // 
            // timer
            // 
            this.timer.Interval = 300000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // syncTimer
            // 
            this.syncTimer.Interval = 1000;
            this.syncTimer.Tick += new System.EventHandler(this.syncTimer_Tick);
            // 
            // formMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(776, 345);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Menu = this.mainMenu;
            this.Name = "formMain";
            this.Text = "Dive Assistant 2006 - Desktop Edition";
            this.Resize += new System.EventHandler(this.formMain_Resize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.formMain_Closing);
            this.Load += new System.EventHandler(this.formMain_Load);
            this.BackgroundImageChanged += new System.EventHandler(this.formMain_BackgroundImageChanged);

        }
        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Only allow one instance running
            Process current = Process.GetCurrentProcess();
            int running = Process.GetProcessesByName(current.ProcessName).Length;
            // Under Mono every other copy is a process of the runtime, named after it, whose
            // command line names the exe.
            string exe = Path.GetFileName(Application.ExecutablePath);
            foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(current.MainModule.FileName)))
            {
                string commandLine = "/proc/" + process.Id + "/cmdline";
                if (process.Id != current.Id && File.Exists(commandLine) && File.ReadAllText(commandLine).Contains(exe))
                    running++;
            }
            // The current process is counted too, so a count above one means another copy is
            // already running. In that case Application.Run is never reached and Main returns
            // after the message.
            if (running > 1)
            {
                MessageBox.Show("An instance of the Dive Assistant is already running.");
                Application.Exit();
            }
            else
            {
                Application.Run(new formMain());
            }
        }

    
        /// <summary>
        /// The sequence is: disclaimer check, database upgrade, diver setup or login, per-diver
        /// data load, panel creation and placement, background composition, device flagging, and
        /// finally the two timers. Each step relies on the ones before it; for example,
        /// positionWindows needs both panels, and UpdateBackGround needs m_OriginalBackgroundImage.
        /// </summary>
        private void formMain_Load(object sender, System.EventArgs e)
        {            
            bool bDisclaimer=false;
            try
            {            
                // Retrieved disclaimer from registry
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey rk1 = rk.OpenSubKey("SOFTWARE\\Selmerix\\Dive Assistant", true);                
                // A missing key makes rk1 null, and a value that is not "true" or "false" makes
                // Boolean.Parse throw. Both land in the catch below and count as not accepted.
                // Only a parsed true skips the dialog.
                if (Boolean.Parse((string)rk1.GetValue("Disclaimer")))
                {
                    bDisclaimer=true;
                }
            }
            catch(System.Exception ex)
            {
                Log.LogEntry(ex.Message, "formMain", "formMain_Load");
                // Registry does not exist created, assume not accepted
                bDisclaimer=false;
            }

            // Add a disclaimer if it not accepted
            if (!bDisclaimer)
            {
                formDisclaimer fDisclaimer2 = new formDisclaimer();
                // Shown modally, so the rest of loading waits until the dialog closes.
                fDisclaimer2.ShowDialog(this);
            }

            // Update registry
            try
            {
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey rk1 = rk.OpenSubKey("SOFTWARE\\Selmerix\\Dive Assistant", true);
                // Written after the dialog closes, so later starts read true and skip it.
                // Failures, such as a missing key, are only logged.
                rk1.SetValue("Disclaimer", "true");
            }
            catch (System.Exception ex)
            {
                Log.LogEntry(ex.Message, "formMain", "formMain_Load");

            }

            // Add tables and columns for new versions.
            DatabaseUpgrade DBUpgrade = new DatabaseUpgrade();
            DBUpgrade.UpdateDatabase();
            // With no divers on record, the diver setup form replaces the login, so a first run
            // can create a diver.
            if (DiverList.Count == 0)
            {
                // No divers were listed.  Let's start at ground zero!
                formDivers fDivers = new formDivers();
                fDivers.ShowDialog(this);
            }
            else
            {
                // Login in to for the first time
                formLogin fLogin = new formLogin();
                DialogResult drLogin = fLogin.ShowDialog(this);
                // Any result other than OK from the login ends the program without loading.
                if (drLogin != DialogResult.OK)
                {
                    Application.ExitThread();
                    return;
                }
            }
            // Runs after the setup or login dialog, so the per-diver collections are built for
            // whichever diver getCurrentDiver reports at that point.
            LoadData();

            // Load the Statistics
            this.fStatistics = new formStatistics();
            fStatistics.MdiParent = this;
            fStatistics.Show();
            // Sent behind any other MDI children so that it acts as a background panel;
            // positionWindows repeats this after each move.
            fStatistics.SendToBack();
            this.menuViewDiveStatistics.Checked = true;
            
            // Load the Notifications
            this.fNotification = new formNotification();
            fNotification.MdiParent = this;
            fNotification.Show();
            fNotification.SendToBack();
            this.menuViewNotifiications.Checked = true;

            // Both panels now exist, so Resize may start calling positionWindows.
            LoadedForms = true;
            this.positionWindows();
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // Captures the designer image before UpdateBackGround replaces BackgroundImage with a
            // composed bitmap. Without this, the null check in UpdateBackGround would skip all
            // drawing.
            m_OriginalBackgroundImage = this.BackgroundImage;
            UpdateBackGround();
            fStatistics.LoadStatistics();
            // Loads the list of notification on the notification window.
            // Also updates the list of current notifications
            try
            {
                // Guarded on its own, so a notification failure is logged without stopping the
                // window from maximising and the timers from starting.
                fNotification.LoadNotifications();
            }
            catch (System.Exception ex)
            {
                Log.LogEntry(ex.ToString(), "frmMain", "formMain_Load");
            }
            
            // Maximising raises Resize, which redraws the background and repositions the panels
            // for the new size.
            this.WindowState = FormWindowState.Maximized;

            // On success, ConnectPPC has just refreshed rk and rkDA. They are reopened here anyway
            // before the device is marked with Desktop Running true.
            if (ConnectPPC())
            {
                // Set the registry key
                try
                {
                    rk = OpenNETCF.Desktop.Communication.Registry.LocalMachine;
                    rkDA = rk.OpenSubKey("SOFTWARE\\Selmerix\\Dive Assistant");
                    rkDA.SetValue("Desktop Running", "true");
                    Log.LogEntry("Set Desktop Running in registry", "frmMain", "formMain_Load");
                }
                catch(System.Exception ex)
                {
                    Log.LogEntry("Failed to set Desktop Running in registry \n" + ex.ToString(), "frmMain", "formMain_Load");
                }
            }
            // Check whether we need to syncronize with a pocket pc
            syncTimer.Enabled = true;

            // The alert timer's designer interval is 300000 ms, so FormAlert is first checked
            // about five minutes after loading.
            timer.Enabled=true;
        }

        /// <summary>
        /// Replaces the five per-diver collections with new ones for the current diver id. It is
        /// called after login and after each sync; forms holding the old instances keep them.
        /// </summary>
        public static void LoadData()
        {
            int diver = DiverList.getCurrentDiver();
            buddies = new Buddies(diver);
            locations = new Locations(diver);
            kits = new DiveKits(diver);
            dives = new Dives(diver);
            weightings = new Weightings(diver);
        }
        private void mnuFileExit_Click(object sender, System.EventArgs e)
        {
            // Closing the main window asks each open entry to save first, then ends the program.
            this.Close();
        }

        /// <summary>
        /// Like the other single-window menu handlers: it searches MdiChildren for an existing form
        /// of this type and brings it to the front, and only creates and parents a new one when
        /// none is found, so at most one instance is open.
        /// </summary>
        private void menuDiveTables_Click(object sender, System.EventArgs e)
        {
            formDiveTables fDiveTables = null;

            // Look through the Mdi children to see if Dive Tables are already
            // open.
            foreach (Form thisForm in this.MdiChildren)
            {
                if (thisForm is formDiveTables)
                {
                    fDiveTables = (formDiveTables)thisForm;
                    break;
                }
            }
            if (fDiveTables != null) // If Dive Tables were already open
            {	//  Show brings the form that is already open to the foreground
                fDiveTables.Show();
                fDiveTables.Focus();
            }
            else  // If Dive Tables wasn't already open
            {
                fDiveTables = new formDiveTables();
                fDiveTables.MdiParent = this;    
                fDiveTables.MdiParent = this;
                fDiveTables.Show();
                fDiveTables.Focus();
            }
        }

        private void menuDiveKit_Click(object sender, System.EventArgs e)
        {
            frmDiveKit fDiveKit = null;

            // Check if a Kits form is already loaded and running.
            foreach (Form thisForm in this.MdiChildren)
            {
                if (thisForm is frmDiveKit)
                {
                    fDiveKit = (frmDiveKit)thisForm;
                    break;
                }
            }
            if (fDiveKit != null)
            {	//If Kits form is already loaded then simply bring it to focus
                fDiveKit.Show();
                fDiveKit.Focus();
            }
            else
            {    //Create a new Kits form and show it
                // The main form is passed in so the kit window can call back into it.
                fDiveKit = new frmDiveKit(this);
                fDiveKit.MdiParent = this;
                fDiveKit.Show();
                fDiveKit.Focus();
            }
        }

        private void mnuHelpAbout_Click(object sender, System.EventArgs e)
        {
            formHelpAbout fHelpAbout = new formHelpAbout();
            fHelpAbout.ShowDialog(this);
        }

        private void pictureDiveLog_MouseEnter(object sender, System.EventArgs e)
        {

        }

        private void pictureDiveLog_MouseLeave(object sender, System.EventArgs e)
        {

        }

        private void pictureDiveKit_Click(object sender, System.EventArgs e)
        {
            // Opened directly, without the CanShow check that timer_Tick uses.
            FormAlert fAlerts = new FormAlert();
            fAlerts.Show();
        }


        private void menuDiveLog_Click(object sender, System.EventArgs e)
        {
            formDiveLogs fDiveLogs = null;

            // Check whether a Logs Form is already loaded and running
            foreach (Form thisForm in this.MdiChildren)
            {
                if (thisForm is formDiveLogs)
                {
                    fDiveLogs = (formDiveLogs)thisForm;
                    break;
                }
            }
            if (fDiveLogs != null)
            {	// A logs form is already loaded, simply show it.
                fDiveLogs.Show();
                fDiveLogs.Focus();
            }
            else
            {	// no Logs form exists, then create a new one.
                // Receives this main form so it can call loadStatistics and loadDives;
                // BringToFront keeps it above the bottom-docked panels.
                fDiveLogs = new formDiveLogs(this);
                fDiveLogs.MdiParent = this;
                fDiveLogs.Show();
                fDiveLogs.Focus();
                fDiveLogs.BringToFront();
            }
        }

        private void menuDataBuddies_Click(object sender, System.EventArgs e)
        {
            formBuddies fBuddies = null;
            // Look through the loaded forms to see if the desired Data Buddies
            // form has already been loaded.  If it has, then we will load
            // in the instance of the form that is already loaded.  If not
            // we will create a new instance.
            foreach (Form thisForm in this.MdiChildren)
            {
                if (thisForm is formBuddies)
                {
                    fBuddies = (formBuddies)thisForm;
                    break;
                }
            }
            if (fBuddies != null)  //If the desired Buddies form was already loaded
            {	// Simply show it
                fBuddies.Show();
                fBuddies.Focus();
            }
            else // If it wasn't loaded
            {	// Create a new instance of the buddies form.
                fBuddies = new formBuddies();
                fBuddies.MdiParent = this;
                fBuddies.Show();
                fBuddies.Focus();
            }
        }

        private void menuDataLocations_Click(object sender, System.EventArgs e)
        {
            formLocations fLocations = null;
            // Look through the loaded forms to see if the desired Locations
            // form has already been loaded.  If it has, then we will load
            // in the instance of the form that is already loaded.  If not
            // we will create a new instance.
            foreach (Form thisForm in this.MdiChildren)
            {
                if (thisForm is formLocations)
                {
                    fLocations = (formLocations)thisForm;
                    break;
                }
            }
            if (fLocations != null)  //If the desired Locations form was already loaded
            {	// Simply show it
                fLocations.Show();
                fLocations.Focus();
            }
            else // If it wasn't loaded
            {	// Create a new instance of the locations form.
                fLocations = new formLocations();
                fLocations.MdiParent = this;
                fLocations.Show();
                fLocations.Focus();
            }
        }

        /// <summary>
        /// Runs every 300000 ms. A new FormAlert is created each tick but shown, topmost, only when
        /// its CanShow returns true; otherwise it is discarded.
        /// </summary>
        private void timer_Tick(object sender, System.EventArgs e)
        {
            FormAlert fAlert = new FormAlert();
            if(fAlert.CanShow())
            {
                fAlert.TopMost=true;
                fAlert.Show();
            }
        }

        private void menuWindowCascade_Click(object sender, System.EventArgs e)
        {
            this.LayoutMdi(MdiLayout.Cascade);
        }

        private void menuWindowHorizontal_Click(object sender, System.EventArgs e)
        {
            this.LayoutMdi(MdiLayout.TileVertical);
        }

        private void menuWindowVertical_Click(object sender, System.EventArgs e)
        {
            this.LayoutMdi(MdiLayout.TileHorizontal);
        }

        private void formMain_Resize(object sender, System.EventArgs e)
        {            
            // Rebuilt on every resize because the composed bitmap is sized to the window and the
            // picture is centred in it.
            UpdateBackGround();
            
            if (this.LoadedForms)
                this.positionWindows();
        }

        /// <summary>
        /// Places both panels flush along the bottom: statistics at the left edge, notifications
        /// immediately to its right. For a window Height of 800 and a panel Height of 200, Top is
        /// 800 - 200 - 60 = 540. Hidden panels are still placed, and the statistics Width still
        /// sets where notifications start.
        /// </summary>
        private void positionWindows()
        {
            fStatistics.Top = this.Height - fStatistics.Height - 60;
            fStatistics.Left = 0;
            fStatistics.SendToBack();

            fNotification.Top = this.Height - fNotification.Height - 60;
            fNotification.Left = fStatistics.Left + fStatistics.Width;
            fNotification.SendToBack();
        }

        /// <summary>
        /// Draws the original picture centred on a bitmap filled with BackColor. For a ClientSize
        /// of 776x345 and a 400x200 picture, it is drawn at ((776-400)/2, (345-200)/2) = (188, 72).
        /// The bitmap itself uses Width and Height, which include the border, while centring uses
        /// ClientSize. Zero sizes, as when minimised, skip the rebuild.
        /// </summary>
        private void UpdateBackGround()
        {
            try
            {
                // This fills the background of the image when no longer showing.
                if ((m_OriginalBackgroundImage != null) && (this.Width > 0) && (this.Height > 0))
                {
                    Bitmap bgImage = new Bitmap(this.Width, this.Height);
                    Graphics gBuffer = Graphics.FromImage(bgImage);
                    gBuffer.Clear(this.BackColor);
                    gBuffer.DrawImage(m_OriginalBackgroundImage, new Point((this.ClientSize.Width - m_OriginalBackgroundImage.Width) / 2, (this.ClientSize.Height - m_OriginalBackgroundImage.Height) / 2));
                    // Assigning BackgroundImage raises BackgroundImageChanged. The flag makes that
                    // handler ignore the change; otherwise it would store the composed bitmap as
                    // the original and recompose again.
                    m_bIgnoreSetBackgroundImage = true;
                    this.BackgroundImage = bgImage;
                    m_bIgnoreSetBackgroundImage = false;
                }
            }
            catch (System.Exception ex)
            {
                Log.LogEntry(ex.Message, "frmMain", "UpdateBackGround");
            }
        }
        /// <summary>
        /// An image assigned from outside UpdateBackGround becomes the new original and is
        /// recomposed at once.
        /// </summary>
        private void formMain_BackgroundImageChanged(object sender,System.EventArgs e)
        {
            if(!m_bIgnoreSetBackgroundImage)
            {
                m_OriginalBackgroundImage=this.BackgroundImage;
                UpdateBackGround();            
            }
        }


        /// <summary>
        /// Toggles the statistics panel and keeps the View menu's check mark in step with its
        /// visibility. Showing it again repositions both panels, since the window may have been
        /// resized while it was hidden.
        /// </summary>
        private void menuViewDiveStatistics_Click(object sender, System.EventArgs e)
        {
            
            if(this.fStatistics.Visible)
            {
                this.menuViewDiveStatistics.Checked = false;
                this.fStatistics.Visible = false;
            }
            else
            {
                this.menuViewDiveStatistics.Checked = true;
                this.fStatistics.Visible = true;
                this.positionWindows();
            }
        }

        /// <summary>
        /// Same toggle as for statistics, for the notification panel.
        /// </summary>
        private void menuViewNotifiications_Click(object sender, System.EventArgs e)
        {
            
            if(this.fNotification.Visible)
            {
                this.menuViewNotifiications.Checked = false;
                this.fNotification.Visible = false;
            }
            else
            {
                this.menuViewNotifiications.Checked = true;
                this.fNotification.Visible = true;
                this.positionWindows();
            }
        }
        private void menuData_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Runs every 1000 ms. When the device is connected, it reads the device's status value and
        /// the Desktop Status value from the device registry and re-marks the desktop as running. A
        /// sync starts only when the device status is 1 or 2 and the desktop status parsed. For
        /// example, a device status of "2" with a desktop status of "0" opens the sync dialog,
        /// while "3", a missing value or unreadable text does not.
        /// </summary>
        private void syncTimer_Tick(object sender, System.EventArgs e)
        {
            // Check for a connection
            if (ConnectPPC())
            {
                try
                {
                    rk = OpenNETCF.Desktop.Communication.Registry.LocalMachine;
                    rkDA = rk.OpenSubKey("SOFTWARE\\Selmerix\\Dive Assistant");

                    object oPPCStatus = rkDA.GetValue("PocketPC Status");                    
                    rkDA.SetValue("Desktop Running", "true");
                    int nPPCStatus;
                    try
                    {
                        // A missing value and text that will not parse both become -1, which fails
                        // the range test below.
                        if (oPPCStatus != null)
                            nPPCStatus = Int32.Parse(oPPCStatus.ToString());
                        else
                            nPPCStatus = -1;
                    }
                    catch(System.Exception ex)
                    {
                        string sLogMessage=ex.ToString();
                        nPPCStatus=-1;
                    }

                    object oDeskStatus = rkDA.GetValue("Desktop Status");
                    int nDeskStatus;
                    try
                    {
                        // A missing value makes ToString throw, and the catch turns that into -1,
                        // as for text that will not parse.
                        nDeskStatus = Int32.Parse(oDeskStatus.ToString());
                    }
                    catch(System.Exception ex)
                    {
                        string sLogMessage=ex.ToString();
                        nDeskStatus=-1;
                    }

                    if (nPPCStatus > 0 && nPPCStatus < 3 && nDeskStatus != -1)
                    {
                        // Stopped before the modal dialog, because ShowDialog keeps processing
                        // messages and further one-second ticks would otherwise open more sync
                        // dialogs.
                        syncTimer.Enabled = false;
                        formSync frmSync = new formSync(this.m_rapi, this);

                        frmSync.ShowDialog(this);

                        // Updates the list of divers
                        DiverList = new Divers(-1);
                        // A sync can change divers and their data, so the diver list is rebuilt
                        // before LoadData rebuilds the per-diver collections from it.
                        LoadData();
                        // Make sure the statistics are correct
                        this.fStatistics.LoadStatistics();


                    }

                }
                catch(System.Exception ex)
                {
                    Log.LogEntry(ex.Message, "frmMain", "syncTimer_Tick");
                }

                // Re-enabled even after a failure in the block above, so polling continues for as
                // long as a device answers.
                syncTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Returns true only when Connect and opening the device registry key both complete without
        /// throwing. Any exception, including one from a null m_rapi, returns false. A missing
        /// subkey leaves rkDA null but still returns true, and callers catch the failures that
        /// follow.
        /// </summary>
        private bool ConnectPPC()
        {
           
            try
            {
                m_rapi.Connect(true);
                rk = OpenNETCF.Desktop.Communication.Registry.LocalMachine;
                rkDA = rk.OpenSubKey("SOFTWARE\\Selmerix\\Dive Assistant");
                return true;
            }
            catch (System.Exception ex)
            {
                return false;
            }
        }

        private void menuItemDivers_Click(object sender, System.EventArgs e)
        {
            Diver diver = DiverList.getIdDiver(DiverList.getCurrentDiver());
            formDivers fDivers = null;

            foreach (Form thisForm in this.MdiChildren)
            {
                if (thisForm is formDivers)
                {
                    fDivers = (formDivers)thisForm;
                    break;
                }
            }
            if (fDivers != null) // If Divers was already open
            {	//  Show brings the form that is already open to the foreground
                fDivers.Show();
                fDivers.Focus();
            }
            else  // If Divers wasn't already open
            {
                fDivers = new formDivers();
                fDivers.MdiParent = this;
                fDivers.Show();
                fDivers.Focus();
            }
        }

        /// <summary>
        /// Reloads the dives in the open dive log window, if there is one; with none open it does
        /// nothing.
        /// </summary>
        public void loadDives()
        {
            formDiveLogs fDiveLogs = null;

            foreach (Form thisForm in this.MdiChildren)
            {
                if (thisForm is formDiveLogs)
                {
                    fDiveLogs = (formDiveLogs)thisForm;
                    fDiveLogs.LoadDives();
                    break;
                }

            }
        }

        /// <summary>
        /// Refreshes every statistics view: the two bottom panels, then any open dive log window
        /// and any open statistics window. A failure in the panels is only logged, and the open
        /// windows are still refreshed.
        /// </summary>
        public void loadStatistics()
        {
            // Loads statistics in the forms of the main window
            try
            {               
                fStatistics.LoadStatistics();                
                fNotification.LoadNotifications();
            }
            catch (System.Exception ex)
            {
                Log.LogEntry(ex.ToString(), "loadStatistics", "formMain_Load");
            }

            // Load the statistics in the Dive Logs form.
            formDiveLogs fDiveLogs = null;
            foreach (Form thisForm in this.MdiChildren)
            {
                if (thisForm is formDiveLogs)
                {
                    fDiveLogs = (formDiveLogs)thisForm;
                    fDiveLogs.LoadStatistics();
                    break;
                }
            }

            // Loads the statistics in the StatisticsForm
            formDiveStatistics fDiveStatistics = null;
            foreach (Form thisForm in this.MdiChildren)
            {
                if (thisForm is formDiveStatistics)
                {
                    fDiveStatistics = (formDiveStatistics)thisForm;
                    fDiveStatistics.loadStatistics();
                    break;
                }
            }

        }

        private void menuItemStatistics_Click(object sender, System.EventArgs e)
        {
            formDiveStatistics fDiveStatistics = null;

            // Look through the Mdi children to see if Dive Statistics are already
            // open.
            foreach (Form thisForm in this.MdiChildren)
            {
                if (thisForm is formDiveStatistics)
                {
                    fDiveStatistics = (formDiveStatistics)thisForm;
                    break;
                }
            }
            if (fDiveStatistics != null) // If Dive Statistics were already open
            {	//  Show brings the form that is already open to the foreground
                fDiveStatistics.Show();
                fDiveStatistics.Focus();
            }
            else  // If Dive Statistics wasn't already open
            {
                fDiveStatistics = new formDiveStatistics();
                fDiveStatistics.MdiParent = this;
                fDiveStatistics.Show();
                fDiveStatistics.Focus();
            }
        }

        /// <summary>
        /// Resets the desktop status values on the device when a device key was opened during this
        /// run. Write failures are swallowed so that they never block closing.
        /// </summary>
        private void formMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (rkDA != null)
            {
                try
                {
                    rkDA.SetValue("Desktop Running", "false");
                    rkDA.SetValue("Desktop Status", "0");
                }
                catch (System.Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Returns the open GPS window, or null when none is open; unlike menuItemGPS_Click, it
        /// never creates one.
        /// </summary>
        public FormGPS formGPS
        {
            get
            {
                // See if GPS form is open
                FormGPS frm = null;
                foreach (Form thisForm in this.MdiChildren)
                {
                    if (thisForm is FormGPS)
                    {
                        frm = (FormGPS)thisForm;
                        break;
                    }
                }
                return frm;

            }
        }

        /// <summary>
        /// The executable's folder. It is static because the constructor needs it before the form
        /// is built, for appPath and for the sync folder path.
        /// </summary>
        public static string ApplicationDirectory
        {
            get
            {
                return System.Windows.Forms.Application.StartupPath;
            }
        }

        private void menuItemWeightTable_Click(object sender, System.EventArgs e)
        {
            FormWeightingTable fWeightingTable = null;

            // Look through the Mdi children to see if the Weight Table is already
            // open.
            foreach (Form thisForm in this.MdiChildren)
            {
                if (thisForm is FormWeightingTable)
                {
                    fWeightingTable = (FormWeightingTable)thisForm;
                    break;
                }
            }
            if (fWeightingTable != null) // If the Weight Table was already open
            {	//  Show brings the form that is already open to the foreground
                fWeightingTable.Show();
                fWeightingTable.Focus();
            }
            else  // If the Weight Table wasn't already open
            {
                fWeightingTable = new FormWeightingTable();
                fWeightingTable.MdiParent = this;
                fWeightingTable.Show();
                fWeightingTable.Focus();
            }
        }

        /// <summary>
        /// Writes a fixed timestamp, formatted by Connection.DateString, into the LastSynchronized
        /// value of the local registry key.
        /// </summary>
        private void menuItemResetSync_Click(object sender, System.EventArgs e)
        {
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey rk1 = rk.OpenSubKey("SOFTWARE\\Selmerix\\Dive Assistant", true);
            rk1.SetValue("LastSynchronized", Selmerix.DiveAssistant.Connection.DateString(new DateTime(2000, 1, 1)));
        }

        /// <summary>
        /// Each import and export wizard runs modally; afterwards the panels and any open dive log
        /// window are refreshed so they reflect whatever the wizard changed.
        /// </summary>
        private void menuItemFileExport_Click(object sender, System.EventArgs e)
        {
            Selmerix.DiveAssistant.ExportWizard.Wizard wizard = new Selmerix.DiveAssistant.ExportWizard.Wizard();
            wizard.ShowDialog();
            loadStatistics();
            loadDives();
        }

        private void menuItemSuuntoManagerWizard_Click(object sender, System.EventArgs e)
        {
            Selmerix.DiveAssistant.DiveComputer.SuuntoDiveManagerWizard.SuuntoWizard wizard = new Selmerix.DiveAssistant.DiveComputer.SuuntoDiveManagerWizard.SuuntoWizard();
            wizard.ShowDialog();
            loadStatistics();
            loadDives();
        }

        private void menuItemUDCFWizard_Click(object sender, System.EventArgs e)
        {
            Selmerix.DiveAssistant.DiveComputer.UDCFWizard.UDCFWizard wizard = new Selmerix.DiveAssistant.DiveComputer.UDCFWizard.UDCFWizard();
            wizard.ShowDialog();
            loadStatistics();
            loadDives();
        }

        private void menuItemSuuntoManager16Wizard_Click(object sender, System.EventArgs e)
        {
            Selmerix.DiveAssistant.DiveComputer.SuuntoDiveManager16Wizard.SuuntoDiveManager16Wizard wizard = new Selmerix.DiveAssistant.DiveComputer.SuuntoDiveManager16Wizard.SuuntoDiveManager16Wizard();
            wizard.ShowDialog();
            loadStatistics();
            loadDives();
        }

        private void menuItemMaresIRISWizard_Click(object sender, System.EventArgs e)
        {
            Selmerix.DiveAssistant.DiveComputer.MaresIRISWizard.MaresIRISWizard wizard = new Selmerix.DiveAssistant.DiveComputer.MaresIRISWizard.MaresIRISWizard();
            wizard.ShowDialog();
            loadStatistics();
            loadDives();
        }

        private void menuItemSensusProWizard_Click(object sender, System.EventArgs e)
        {
            Selmerix.DiveAssistant.DiveComputer.ReefNetSensusProManagerWizard.SensusProWizard wizard = new Selmerix.DiveAssistant.DiveComputer.ReefNetSensusProManagerWizard.SensusProWizard();
            wizard.ShowDialog();
            loadStatistics();
            loadDives();
        }

        private void menuItemUwatecSmartTrakWizard_Click(object sender, System.EventArgs e)
        {
            Selmerix.DiveAssistant.DiveComputer.UwatecWizard.UwatecSmartTrakWizard wizard = new Selmerix.DiveAssistant.DiveComputer.UwatecWizard.UwatecSmartTrakWizard();
            wizard.ShowDialog();
            loadStatistics();
            loadDives();
        }

        /// <summary>
        /// Single-instance pattern as for the other windows; the formGPS property performs the same
        /// search without creating a window.
        /// </summary>
        private void menuItemGPS_Click(object sender, System.EventArgs e)
        {
            FormGPS frmGps = null;
            foreach (Form thisForm in this.MdiChildren)
            {
                if (thisForm is FormGPS)
                {
                    frmGps = (FormGPS)thisForm;
                    break;
                }
            }
            if (frmGps != null)
            {	//  Show brings the form that is already open to the foreground
                frmGps.Show();
                frmGps.Focus();
            }
            else  
            {
                frmGps = new FormGPS();
                frmGps.MdiParent = this;
                frmGps.Show();
                frmGps.Focus();
            }
        }

        /// <summary>
        /// Single-instance pattern: reuses an open dive sites window, or creates one as an MDI
        /// child of this window.
        /// </summary>
        private void menuItemDataDiveSites_Click(object sender, System.EventArgs e)
        {
            FormDiveSites frmDiveSites = null;
            foreach (Form thisForm in this.MdiChildren)
            {
                if (thisForm is FormDiveSites)
                {
                    frmDiveSites = (FormDiveSites)thisForm;
                    break;
                }
            }
            if (frmDiveSites != null)
            {	//  Show brings the form that is already open to the foreground
                frmDiveSites.Show();
                frmDiveSites.Focus();
            }
            else  
            {
                frmDiveSites = new FormDiveSites();
                frmDiveSites.MdiParent = this;
                frmDiveSites.Show();
                frmDiveSites.Focus();
            }
        }

    }
}
