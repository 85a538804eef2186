/*
 * The jobs the program's windows join: the login, a new diver from the details window, deleting a
 * location, the notification panel, the XML export, the Mares import and a dive's GPS list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Mono.Data.Sqlite;
using Selmerix.DiveAssistant.DiveComputer.MaresIRISWizard;
using Xunit;

namespace Selmerix.DiveAssistant.Tests
{
	/// <summary>
	/// Tests that drive each window through its private handlers, reached through Priv, on data
	/// reset by TestProgram.Fresh; every test starts with that reset, directly or through
	/// AlertingDiver.
	/// </summary>
	public class WindowTests
	{
		[Fact]
		public void LoginNeedsTheDiversPassword()
		{
			TestProgram.Fresh();
			TestProgram.AddDiver("Anna", "metric");
			// Ben is given the next free id before his fields are set and he is saved, so the
			// saved row carries that id.
			Diver ben = new Diver(-1);
			ben.ProvideNewID(Divers.getNextId());
			ben.DiverName = "Ben";
			ben.usePassword = true;
			ben.password = "secret";
			ben.Save();
			// The divers as the next start reads them.
			formMain.DiverList = new Divers(-1);
			// A wrong password must fail for a diver whose usePassword is true; the right one must
			// pass.
			Assert.False(formMain.DiverList.Login("Ben", "wrong"));
			Assert.True(formMain.DiverList.Login("Ben", "secret"));

			formLogin login = new formLogin();
			// The load handler fills the diver box before a diver can be selected in it; the
			// selected item is the Diver object taken from the shared list.
			Priv.Call(login, "formLogin_Load", null, EventArgs.Empty);
			Priv.Get<ComboBox>(login, "comboBoxDiver").SelectedItem = formMain.DiverList.getIdDiver(ben.ID);
			Priv.Get<TextBox>(login, "textBoxPassword").Text = "secret";
			Priv.Call(login, "buttonOK_Click", null, EventArgs.Empty);
			Assert.Equal(DialogResult.OK, login.DialogResult);
			// A fresh Divers read reports Ben as the current diver, so pressing OK stored the
			// chosen login and did not just hold it in memory.
			Assert.Equal(ben.ID, new Divers(-1).getCurrentDiver());
		}

		[Fact]
		public void DiverDetailsStoresSettingsAndPasswordChange()
		{
			TestProgram.Fresh();
			Diver diver = new Diver(-1);
			diver.ProvideNewID(Divers.getNextId());
			// The first form gets a divers window and true for a diver not yet saved; the later
			// ones get null and false for a stored diver.
			formDiverDetails form = new formDiverDetails(new formDivers(), true, diver);
			Priv.Call(form, "formDiverDetails_Load", null, EventArgs.Empty);
			Priv.Get<TextBox>(form, "textBoxName").Text = "Cleo";
			Priv.Get<CheckBox>(form, "checkBoxUsePassword").Checked = true;
			Priv.Get<TextBox>(form, "textBoxPassword").Text = "pw";
			Priv.Get<RadioButton>(form, "radioButtonImperial").Checked = true;
			Priv.Get<CheckBox>(form, "checkBoxDeco").Checked = true;
			Priv.Get<TextBox>(form, "textBoxAlertDays").Text = "14";
			Priv.Get<TextBox>(form, "textBoxPriorDives").Text = "25";
			Priv.Get<TextBox>(form, "textBoxBloodType").Text = "A+";
			Priv.Call(form, "buttonOK_Click", null, EventArgs.Empty);

			Diver b = new Divers(-1).getIdDiver(diver.ID);
			// The nine fields are compared as one array, so a failure shows all of them; AutoCalc
			// is expected true although the test never sets it.
			Assert.Equal(new object[] { "Cleo", true, "pw", "imperial", true, true, "14", "25", "A+" },
				new object[] { b.DiverName, b.usePassword, b.password, b.Unit, b.Deco, b.AutoCalc, b.AlertDays, b.Dives, b.EmergencyDetails.BloodType });
			// Same, not Equal: the form must put the very object it edited into the shared list,
			// not a reread copy.
			Assert.Same(diver, formMain.DiverList.getIdDiver(diver.ID));

			form = new formDiverDetails(null, false, b);
			Priv.Call(form, "formDiverDetails_Load", null, EventArgs.Empty);
			Priv.Get<TextBox>(form, "textBoxPassword").Text = "new";
			Priv.Call(form, "buttonOK_Click", null, EventArgs.Empty);
			// Only the password text changes here, and the checkbox stays as loaded, so the reread
			// shows the new password kept.
			Assert.Equal("new", new Divers(-1).getIdDiver(diver.ID).password);

			// A diver that the handheld sent without emergency details has no row until a save.
			SyncTests.Q("data.mdb", "DELETE FROM Emergency_tab");
			form = new formDiverDetails(null, false, new Divers(-1).getIdDiver(diver.ID));
			Priv.Call(form, "formDiverDetails_Load", null, EventArgs.Empty);
			Priv.Get<TextBox>(form, "textBoxBloodType").Text = "B-";
			Priv.Call(form, "buttonOK_Click", null, EventArgs.Empty);
			// The reread returns "B-", so the save had to add the emergency row that the delete
			// removed.
			Assert.Equal("B-", new Divers(-1).getIdDiver(diver.ID).EmergencyDetails.BloodType);
		}

		/// <summary>A location saved as the locations window saves a new one.</summary>
		static Location AddLocation(string name)
		{
			// The location belongs to the current diver, which is the one Locations is later read
			// for.
			Location l = new Location(-1, formMain.DiverList.getCurrentDiver());
			l.ProvideNewID(Locations.getNextId());
			l.location = name;
			l.State = "";
			l.Country = "";
			l.LastUpdated = DateTime.Now;
			l.Save();
			// The shared in-memory list gets the location too, as the window's list would, since
			// later deletes go through formMain.locations.
			formMain.locations.Add(l);
			return l;
		}

		[Fact]
		public void DeletingALocationDeletesOnlyItsSites()
		{
			TestProgram.Fresh();
			TestProgram.AddDiver("Anna", "metric");
			Location reef = AddLocation("Reef"), bay = AddLocation("Bay");
			// The bay's site has the reef's id as its own id.
			foreach (int[] s in new int[][] { new int[] { reef.ID, reef.ID + 10 }, new int[] { bay.ID, reef.ID } })
			{
				DiveSite site = new DiveSite(-1);
				site.ProvideNewID(s[1]);
				site.Name = "Site";
				site.Description = "";
				site.LocationId = s[0];
				site.LastUpdated = DateTime.Now;
				site.Save();
			}
			// The asserts after this show the delete matches sites by location id: the reef and
			// its site go, while the bay's site, whose own id equals the reef's id, stays.
			formMain.locations.DeleteLocation(reef.ID);
			Assert.Null(new Locations(formMain.DiverList.getCurrentDiver()).getIDLocation(reef.ID));
			Assert.Equal(0, new DiveSites(reef.ID).Count);
			Assert.Equal(reef.ID, new DiveSites(bay.ID).getDiveSite(0).ID);
		}

		/// <summary>A new diver whose alert window is seven days, as the panels read it.</summary>
		static Diver AlertingDiver()
		{
			TestProgram.Fresh();
			TestProgram.AddDiver("Anna", "metric");
			// The diver the panel reads, loaded before it is changed.
			Diver diver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());
			diver.EnsureLoaded();
			// AlertDays is held as text; with "7", kit due in 3 days falls inside the window and
			// kit due in 30 does not.
			diver.AlertDays = "7";
			return diver;
		}

		/// <summary>Kit serviced in the given numbers of days, as the kit window adds it.</summary>
		static void AddKit(Diver diver, params int[] due)
		{
			foreach (int days in due)
			{
				DiveKit kit = new DiveKit(-1, diver.ID);
				kit.ProvideNewID(DiveKits.getNextId());
				kit.type = "Kit" + days;
				kit.brand = "";
				kit.purchaseDate = DateTime.Today;
				// Service dates are today plus the given days, so a negative number gives kit
				// whose service is already past.
				kit.serviceDate = DateTime.Today.AddDays(days);
				kit.LastUpdated = DateTime.Now;
				kit.Save();
			}
			// The data is reloaded after the saves so that the panels read the new kit.
			formMain.LoadData();
		}

		[Fact]
		public void NotificationsListKitDueWithinTheAlertWindow()
		{
			Diver diver = AlertingDiver();
			AddKit(diver, 3, 30, -1);
			formNotification panel = new formNotification();
			ListView list = Priv.Get<ListView>(panel, "listViewNotifications");
			panel.LoadNotifications();
			// Of the kit due in 3, 30 and -1 days, only Kit3 is listed: 30 lies beyond seven days,
			// and kit a day past its service is not shown.
			Assert.Equal(1, list.Items.Count);
			Assert.Equal("Kit3", list.Items[0].Text);
			// Alert 1 narrows the window to one day.
			diver.Alert = 1;
			panel.LoadNotifications();
			// Kit3 is three days out, so the one-day window empties the list even though AlertDays
			// is still "7".
			Assert.Equal(0, list.Items.Count);
		}

		[Fact]
		public void AlertWindowShowsOnlyWhenKitIsDue()
		{
			Diver diver = AlertingDiver();
			// The first check finds no alert row and stores one, with nothing due; the next finds it.
			Assert.False(new FormAlert().CanShow());
			AddKit(diver, 0);
			FormAlert alert = new FormAlert();
			// Kit due today (0 days) now exists, so a new FormAlert can show and lists it.
			Assert.True(alert.CanShow());
			Assert.Equal("Kit0", Priv.Get<ListView>(alert, "listViewKit").Items[0].Text);
		}

		[Fact]
		public void ExportHoldsTheChosenDiverAndParts()
		{
			TestProgram.Fresh();
			Diver anna = TestProgram.AddDiver("Anna", "metric");
			AddLocation("Reef");
			TestProgram.AddDiver("Ben", "metric");
			// The diver list is reread so that both divers are known when the export picks one.
			formMain.DiverList = new Divers(-1);
			string file = Path.GetTempFileName();
			// The diver is passed as its id in text, and the parts list holds only "locations".
			new ExportWizard.ExportXML().RunExport(file, anna.ID.ToString(), new ArrayList(new string[] { "locations" }));
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			File.Delete(file);
			XmlNodeList divers = doc.SelectNodes("/divelog/divers/diver");
			// Only the chosen diver is written, though Ben also exists.
			Assert.Equal(1, divers.Count);
			Assert.Equal("Anna", divers[0]["name"].InnerText);
			Assert.Equal("Reef", divers[0].SelectSingleNode("locations/location/location_name").InnerText);
			// Buddies were not among the chosen parts, so the diver has no buddies element.
			Assert.Null(divers[0]["buddies"]);
		}

		[Fact]
		public void MaresImportStoresTheSelectedDiveWithItsProfile()
		{
			TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Anna", "metric");
			string file = Path.GetTempFileName();
			string columns = "DIVE_ID, FILE_ID, SAMPLE, DIVER, DATETIME, LOCATION, POINT, INSTRUCTOR, DIVEMASTER, FRIEND, ACTIVITY, WEATHER, WETSUIT, "
				+ "WEIGHT, AIR_TEMPERATURE, DIVE_TIME, MAX_DEPTH, MIN_TEMP, WATER_MODE, ASCENT_MODE, BUZZER_FLAG, STOP_MODE, ALTITUDE_FLAG, DIVE_MODE, "
				+ "VRIS_FLAG, DECO_FLAG, VIOLATION_STOP_FLAG, ASCENT_FLAG, DECO_STOP_FLAG, MIX_NITROX, PPO2, START_CNS, MAX_CNS, ";
			// The eleven TISSUE columns are built in this loop rather than written out.
			for (int i = 1; i <= 11; i++)
				columns += "TISSUE_" + i + ", ";
			columns += "PICTURE, MEMO, AUTOZERO, AIRTIME_FLAG, VOLUME_MEASURE, RESERVE100_FLAG, DEPTH_M_PREC, DEPTH_M, DIVE_DAYS, TSR, TANK_VOLUME, "
				+ "TANK_PRESSURE, TANK_USE, START_TANK_PRESSURE, STOP_TANK_PRESSURE, RESERVE50, RESERVE100, DEEP_STOP_1, DEEP_STOP_2, IS_SIMUL";
			using (SqliteConnection conn = new SqliteConnection("Data Source=" + file))
			{
				conn.Open();
				// The file gets a VERSION row and two dives: the first has a profile sample, a
				// buddy and a deco stop flag, the second an empty sample.
				foreach (string sql in new string[] {
					"CREATE TABLE VERSION(ID INTEGER)", "INSERT INTO VERSION VALUES(1)", "CREATE TABLE DIVE(" + columns + ")",
					"INSERT INTO DIVE(FILE_ID, SAMPLE, DATETIME, LOCATION, FRIEND, ACTIVITY, WEATHER, WETSUIT, DIVE_TIME, MAX_DEPTH, MIN_TEMP, DECO_STOP_FLAG) "
						+ "VALUES(85, '01250000000000000180000000000000', '2024-06-01 09:05:00', 'Reef', 'Ben', 4, 0, 0, 45, 18.5, 20, 1)",
					"INSERT INTO DIVE(FILE_ID, SAMPLE, DATETIME, LOCATION, DIVE_TIME, MAX_DEPTH) VALUES(85, '', '2024-06-02 10:00:00', 'Bay', 30, 9)" })
					new SqliteCommand(sql, conn).ExecuteNonQuery();
			}
			// The processor must accept the file built above as a Mares file.
			Assert.True(new MaresIRISProcessor().IsValidFile(file));

			MaresIRISWizard wizard = new MaresIRISWizard();
			Priv.Call(wizard, "OnLoad", EventArgs.Empty);
			// Step2's file name is set by hand, and Step3's show handler then reads both dives
			// from that file into its list.
			Priv.Get<TextBox>(wizard.GetStep("Step2"), "textBoxFilename").Text = file;
			Step3 step3 = (Step3)wizard.GetStep("Step3");
			Priv.Call(step3, "Step3_ShowStep", null, null);
			ListView list = Priv.Get<ListView>(step3, "listViewDives");
			Assert.Equal(2, list.Items.Count);
			// Only the first dive is ticked, so the import should store one dive, and the location
			// box asks for its location too.
			list.Items[0].Checked = true;
			Priv.Get<CheckBox>(step3, "checkBoxImportLocation").Checked = true;
			Step4 step4 = (Step4)wizard.GetStep("Step4");
			// Validating Step4 runs the import; the temporary file is deleted right after, before
			// the checks.
			Priv.Call(step4, "Step4_ValidateStep", null, new CancelEventArgs());
			File.Delete(file);

			Assert.True(step4.IsSuccessful());
			Assert.Equal(1, step4.ImportedCount);
			Dives dives = new Dives(diver.ID);
			Assert.Equal(1, dives.Count);
			Dive dive = dives.getDive(0);
			// The times out follow from the first dive: it starts at 09:05 and lasts 45 minutes,
			// which gives 9 hours 50 minutes; the unit comes from the metric diver.
			Assert.Equal(new object[] { 1, "Reef", "18.5", "45", "9", "50", "Ben", "metric", new DateTime(2024, 6, 1) },
				new object[] { dive.DiveNo, dive.Location, dive.Depth, dive.TBT, dive.TimeOutHours, dive.TimeOutMinutes, dive.DiveBuddy, dive.Unit, dive.DiveDate });
			Profile profile = new Profile(dive.ID);
			// The stored profile has two points, the second at 18 m.
			Assert.Equal(2, profile.Count);
			Assert.Equal(18f, profile.getProfilePoint(1).Depth);
			// The imported location is stored for the diver as well as added to the shared list.
			Assert.NotNull(new Locations(diver.ID).getIDLocation(formMain.locations.getLocation(0).ID));
		}

		internal static GPSCoordinate AddPoint(Dive dive)
		{
			// As the dive entry's GPS panel adds a point.
			GPSCoordinate point = new GPSCoordinate(-1, dive.ID);
			// The id is set straight on the point from GPS.getNextId rather than through
			// ProvideNewID.
			point.ID = GPS.getNextId();
			point.Latitude = "51.5";
			point.Longitude = "-0.1";
			point.Comment = "";
			point.LastUpdated = DateTime.Now;
			point.Save();
			// The point also goes into the dive's in-memory list, which DeleteCoordinate works on.
			dive.gps.Add(point);
			return point;
		}

		[Fact]
		public void GPSDeleteKeepsTheSyncRecordsRight()
		{
			TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Anna", "metric");
			Dive dive = new Dive(-1, diver.ID);
			// The dive itself is never saved; only its id is needed to own the points.
			dive.ProvideNewID(formMain.dives.getNextDiveId());
			GPSCoordinate plain = AddPoint(dive), mapped = AddPoint(dive);
			// Only the second point gets a sync row linking it to handheld id 77.
			Connection.RunStatement("INSERT INTO SynchronizeGPS_tab VALUES(" + mapped.ID + ", 77, '2024-1-1 0:0:0')");
			Assert.Equal(2, new GPS(dive.ID).Count);

			dive.gps.DeleteCoordinate(mapped.ID);
			dive.gps.DeleteCoordinate(plain.ID);
			Assert.Equal(0, dive.gps.Count);
			Assert.Equal(0, new GPS(dive.ID).Count);
			ArrayList rows = new ArrayList();
			// Delete rows are read as type plus id, and any sync rows left over are tagged "map".
			foreach (string sql in new string[] { "SELECT Type, ID FROM Delete_tab", "SELECT 'map', PocketPC FROM SynchronizeGPS_tab" })
			{
				var reader = Connection.RunQuery(sql);
				while (reader.Read())
					rows.Add(reader.GetString(0) + reader.GetInt32(1));
				reader.Close();
			}
			// The single row GPS77 means the mapped point's delete was recorded under the
			// handheld's id, the plain point left no delete row, and no sync row is left.
			Assert.Equal(new object[] { "GPS77" }, rows.ToArray());
		}
	}
}
