/*
 * The handheld sync as formSync runs it: DesktopSync.ProcessPocketPC on a pocketpc.xml laid out as
 * the Sync* readers read it, then DesktopSync.SyncData writing desktop.xml.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Xunit;

namespace Selmerix.DiveAssistant.Tests
{
	public class SyncTests
	{
		/// <summary>Rows of a query on data/&lt;db&gt;: columns joined by ',', rows by ';'.</summary>
		public static string Q(string db, string sql)
		{
			// The query runs against the database file under the test program's data folder.
			// Statements that return no rows, such as INSERT, give "", so the same helper also
			// writes to the database.
			string s = "";
			using (SqliteConnection conn = new SqliteConnection("Data Source=" + Path.Combine(TestProgram.Folder, "data/" + db)))
			{
				conn.Open();
				using (SqliteDataReader r = new SqliteCommand(sql, conn).ExecuteReader())
					while (r.Read())
					{
						for (int i = 0; i < r.FieldCount; i++)
							s += (i > 0 ? "," : "") + r.GetValue(i);
						s += ";";
					}
			}
			return s;
		}

		// <tag><a>1</a>...</tag> from "a=1 b=2".
		static string Item(string tag, string fields)
		{
			// Each "name=value" becomes <name>value</name>. A value may be empty: "a=1 b=" gives
			// "<a>1</a><b></b>".
			return "<" + tag + ">" + Regex.Replace(fields, @"(\w+)=(\S*)\s*", "<$1>$2</$1>") + "</" + tag + ">";
		}

		static void Buddy(int id, int diver, string name, string updated, int ppcId)
		{
			// ProvideNewID fixes the desktop id, so the test can refer to buddies 1 to 5 by
			// number.
			Buddy b = new Buddy(-1, diver);
			b.ProvideNewID(id);
			b.firstName = name;
			b.LastUpdated = DateTime.Parse(updated);
			b.Save();
			// A positive ppcId pairs the buddy with that handheld id. The pair's time, 2020-01-01,
			// is earlier than the LastSynchronized value both tests set.
			if (ppcId > 0)
				Q("data.mdb", "INSERT INTO SynchronizeBuddies_tab VALUES(" + id + "," + ppcId + ",'2020-01-01 00:00:00')");
		}

		[Fact]
		public void HandheldChangesMergeAndDesktopChangesSinceLastSyncGoBack()
		{
			formMain main = TestProgram.Fresh();
			int d = TestProgram.AddDiver("Desk", "metric").ID;
			// Desktop changes are judged against this time: 2020-06-01 12:00.
			DesktopRegistry.setDAValue("LastSynchronized", Connection.DateString(new DateTime(2020, 6, 1, 12, 0, 0)));
			// Buddy 1 is paired with handheld 9, which the handheld reports as deleted. Buddies 2
			// and 3 are unpaired, one updated before the last sync and one after. Buddies 4 and 5
			// are paired with 7 and 8 and were changed on the desktop in 2021 and 2023.
			Buddy(1, d, "Gone", "2020-01-01", 9);
			Buddy(2, d, "Early", "2020-01-01", 0);
			Buddy(3, d, "Late", "2021-01-01", 0);
			Buddy(4, d, "DeskOld", "2021-01-01", 7);
			Buddy(5, d, "DeskNew", "2023-01-01", 8);

			const string t = "2022-01-01T10:00:00";
			string buddy = "diver_id=1 last_name= organisation= qualification= membershipnumber= lastupdated=" + t;
			// The first regex sets each yes/no column to false, and the second sets each other
			// column to 0. The leading space of the second list keeps "locked=false" apart from
			// the next field.
			string dive = "diveId=3 diverId=1 diveNo=1 diveDate=" + t + " depth=18 bottomtime_minutes=30 unit=metric LastUpdated=" + t + " "
				+ Regex.Replace("safetystop exposure_shorty exposure_swimsuit exposure_wetsuit exposure_semidry exposure_drysuit exposure_gloves exposure_boots exposure_hood conditions_fresh conditions_salt conditions_shore conditions_boat conditions_waves conditions_current conditions_surf conditions_surge verifier_buddy verifier_master verifier_instructor locked", @"\w+", "$0=false")
				+ Regex.Replace(" divesite divelocation sihours siminutes pg_in pg_out bottomtime_hours timein_hours timein_minutes timeout_hours timeout_minutes comments rating weight temperature_air temperature_surface temperature_bottom pressure_start pressure_end tank_size visibility operator operator_rating divebuddy rnt abt tbt weather divetype", @"\w+", "$0=0");
			// Every section is present, even when empty. The max_* values match the highest
			// handheld id in their section.
			string xml = "<divelog><deletes><delete><type>Buddy</type><id>9</id></delete></deletes>"
				+ "<max_diverid>1</max_diverid><divers>" + Item("diver", "id=1 name=Pat unit=metric table= autocalc=true deco=false gas=false alert=0 alertdays=7 alertdaily=true supportlock=false divetime=0 dives=0 lastupdated=" + t) + "</divers>"
				+ "<emergencies/><max_buddyid>9</max_buddyid><buddies>" + Item("b", "buddy_id=4 first_name=Newbie " + buddy)
				+ Item("b", "buddy_id=7 first_name=PdaNew " + buddy) + Item("b", "buddy_id=8 first_name=PdaOld " + buddy) + "</buddies>"
				+ "<max_locationid>0</max_locationid><locations/><max_divesiteid>0</max_divesiteid><divesites/>"
				+ "<max_diverqualificationId>0</max_diverqualificationId><diver_qualifications/><max_kitid>0</max_kitid><kits/>"
				+ "<max_serviceid>0</max_serviceid><kit_services/><max_diveid>3</max_diveid><dives>" + Item("dive", dive) + "</dives>"
				+ "<max_decostopid>2</max_decostopid><decostops>" + Item("s", "StopId=2 DiveId=3 depth=5 time=3 LastUpdated=" + t) + "</decostops>"
				+ "<signatures/><max_profileid>0</max_profileid><profiles/><max_mixid>0</max_mixid><mixes/>"
				+ "<max_weightid>0</max_weightid><weights/><max_gpsid>0</max_gpsid><gpss/></divelog>";
			string file = Path.Combine(TestProgram.Folder, "sync/pocketpc.xml");
			File.WriteAllText(file, xml);

			DesktopSync sync = new DesktopSync();
			sync.ProcessPocketPC(file);
			// ProcessPocketPC merges the handheld file into the database, and SyncData then writes
			// desktop.xml in the same sync folder.
			sync.SyncData(file);

			// New handheld records: fresh desktop ids, parents translated, pairs stored.
			Assert.Equal(d + 1 + ";", Q("data.mdb", "SELECT DiverId FROM Divers_tab WHERE DiverName='Pat'"));
			// Desktop diver d is paired with handheld id 2, one past max_diverid 1. Handheld diver
			// 1 is paired with the new desktop diver d+1.
			Assert.Equal(d + ",2;" + (d + 1) + ",1;", Q("data.mdb", "SELECT Desktop, PocketPC FROM SynchronizeDivers_tab ORDER BY Desktop"));
			// Handheld buddy 4 "Newbie" gets desktop id 6, one past the highest existing id 5. Its
			// diver_id 1 is translated to Pat's desktop id.
			Assert.Equal("6," + (d + 1) + ";", Q("data.mdb", "SELECT Id, DiverId FROM BuddyList_tab WHERE FirstName='Newbie'"));
			Assert.Equal("6;", Q("data.mdb", "SELECT Desktop FROM SynchronizeBuddies_tab WHERE PocketPC=4"));
			Assert.Equal("1," + (d + 1) + ";", Q("data.mdb", "SELECT DiveId, DiverId FROM Dives_tab"));
			Assert.Equal("1;", Q("data.mdb", "SELECT Desktop FROM SynchronizeDives_tab WHERE PocketPC=3"));
			// Deco stop 2 points to handheld dive 3, which is stored as desktop dive 1.
			Assert.Equal("1,1;", Q("data.mdb", "SELECT Id, DiveId FROM DecoStops_tab"));
			// Changed on both sides: the later LastUpdated wins; the handheld delete removes the row.
			Assert.Equal("PdaNew;DeskNew;", Q("data.mdb", "SELECT FirstName FROM BuddyList_tab WHERE Id IN (4,5) ORDER BY Id"));
			Assert.Equal("", Q("data.mdb", "SELECT * FROM BuddyList_tab WHERE Id=1") + Q("data.mdb", "SELECT * FROM SynchronizeBuddies_tab WHERE PocketPC=9"));

			System.Xml.XmlDocument back = new System.Xml.XmlDocument();
			back.Load(Path.Combine(TestProgram.Folder, "sync/desktop.xml"));
			Assert.Contains("Desk", back.SelectSingleNode("divelog/divers/new").InnerText);
			// "Late" is unpaired and changed after the last sync, so it goes to the handheld as
			// new.
			Assert.Contains("Late", back.SelectSingleNode("divelog/buddies/new").InnerText);
			// A desktop win is sent as an update under the handheld's id 8, not under desktop id
			// 5.
			Assert.Equal("8", back.SelectSingleNode("divelog/buddies/update/buddy[first_name='DeskNew']/buddy_id").InnerText);
			// "Early" was last changed before the last sync, so it is not sent. "PdaOld" lost to
			// "PdaNew", because the handheld's buddy 7 is the one paired with desktop buddy 4.
			Assert.DoesNotContain("Early", back.OuterXml);
			Assert.DoesNotContain("PdaOld", back.OuterXml);

			// formSync's completion reloads the id counters, so the next new diver follows Pat.
			Priv.Call(new formSync(null, main), "ReloadMaxIds");
			// After Pat took d+1, the next diver id is d+2.
			Assert.Equal(d + 2, Divers.getNextId());
		}

		[Fact]
		public void DesktopChangesSentToTheHandheldCountAsSent()
		{
			TestProgram.Fresh();
			int d = TestProgram.AddDiver("Desk", "metric").ID;
			DesktopRegistry.setDAValue("LastSynchronized", Connection.DateString(new DateTime(2020, 6, 1, 12, 0, 0)));
			// A buddy, a dive and its deco stop paired by an earlier sync and changed on the desktop since.
			Q("data.mdb", "INSERT INTO SynchronizeDivers_tab VALUES(" + d + ",1,'2020-01-01 00:00:00')");
			Buddy(1, d, "Desk", "2021-01-01", 4);
			Dive dive = new Dive(-1, d);
			dive.ProvideNewID(1);
			dive.DiveNo = 1;
			dive.LastUpdated = new DateTime(2021, 1, 1);
			dive.Save();
			DecoStop stop = new DecoStop(-1, 1);
			stop.ProvideNewID(1);
			stop.Depth = 5;
			stop.LastUpdated = new DateTime(2021, 1, 1);
			stop.Save();
			// The pairs carry the 2020-01-01 time, and the records were changed in 2021, after
			// LastSynchronized, so each counts as a desktop change.
			Q("data.mdb", "INSERT INTO SynchronizeDives_tab VALUES(1,3,'2020-01-01 00:00:00');INSERT INTO SynchronizeDecoStops_tab VALUES(1,2,'2020-01-01 00:00:00')");
			// A qualification, a mix with empty (NULL) text columns and a GPS point, paired and changed likewise.
			Q("data.mdb", "INSERT INTO DiverQualification_tab (QualificationId,DiverId,LastUpdated) VALUES(1," + d + ",'2021-01-01 00:00:00');"
				+ "INSERT INTO GasMixes_tab (Cylinder,DiveId,LastUpdated) VALUES(1,1,'2021-01-01 00:00:00');INSERT INTO GPS_tab (ID,DiveId,LastUpdated) VALUES(1,1,'2021-01-01 00:00:00');"
				+ "INSERT INTO SynchronizeDiverQualifications_tab VALUES(1,5,'2020-01-01');INSERT INTO SynchronizeGasMixes_tab VALUES(1,6,'2020-01-01');INSERT INTO SynchronizeGPS_tab VALUES(1,8,'2020-01-01')");
			// The handheld changed nothing.
			string file = Path.Combine(TestProgram.Folder, "sync/pocketpc.xml");
			// Every max_* tag is written as 0 and every other tag as an empty element, so the
			// handheld file is complete but carries no records.
			File.WriteAllText(file, "<divelog><deletes/>" + Regex.Replace("max_diverid divers emergencies max_buddyid buddies max_locationid locations "
				+ "max_divesiteid divesites max_diverqualificationId diver_qualifications max_kitid kits max_serviceid kit_services max_diveid dives "
				+ "max_decostopid decostops signatures max_profileid profiles max_mixid mixes max_weightid weights max_gpsid gpss",
				@"\S+", m => m.Value.StartsWith("max_") ? "<" + m + ">0</" + m + ">" : "<" + m + "/>") + "</divelog>");
			DesktopSync sync = new DesktopSync();
			sync.ProcessPocketPC(file);
			sync.SyncData(file);
			// Sent/received, as the Summary shows them.
			Assert.Equal("Buddy 1/0 DecoStop 1/0 Dive 1/0 GasMix 1/0 GPS 1/0 Qualification 1/0", string.Join(" ", sync.Results.Summary.Cast<SyncResultSummary>()
				.Where(r => new[] { "Buddy", "DecoStop", "Dive", "GasMix", "GPS", "Qualification" }.Contains(r.Type)).OrderBy(r => r.Type).Select(r => r.Type + " " + r.UploadSuccess + "/" + r.DownloadSuccess)));
		}

		// A poll after the device has gone ends the run as failed.
		[Fact]
		public void APollWithoutTheDeviceFailsTheRunWithoutThrowing()
		{
			// RAPI is created with no device connected, so the timer's poll finds no device.
			formSync sync = new formSync(new OpenNETCF.Desktop.Communication.RAPI(), TestProgram.Fresh());
			Priv.Call(sync, "timerSync_Tick", null, EventArgs.Empty);
			Assert.True(Priv.Get<bool>(sync, "failed"));
		}

		// A kit changed on both sides, desktop later with another diver; a weight changed on the desktop only.
		[Fact]
		public void DesktopWinsSendTheDesktopsDiverAndWeightChangesCountAsSent()
		{
			TestProgram.Fresh();
			int d = TestProgram.AddDiver("Desk", "metric").ID, d2 = TestProgram.AddDiver("Other", "metric").ID;
			DesktopRegistry.setDAValue("LastSynchronized", Connection.DateString(new DateTime(2020, 6, 1, 12, 0, 0)));
			// Kit 1 belongs to the second desktop diver, d2, which is paired with handheld diver
			// 2, and the kit was last updated in 2023. Weight 1 is paired with handheld 3 and was
			// also changed in 2023.
			Q("data.mdb", "INSERT INTO SynchronizeDivers_tab VALUES(" + d + ",1,'2020-01-01 00:00:00');INSERT INTO SynchronizeDivers_tab VALUES(" + d2 + ",2,'2020-01-01 00:00:00');"
				+ "INSERT INTO DiveKit_tab VALUES(1," + d2 + ",'BCD','B','2021-01-01 00:00:00','M','S','D','2021-01-01 00:00:00','2023-01-01 00:00:00');INSERT INTO SynchronizeDiveKit_tab VALUES(1,5,'2020-01-01 00:00:00');"
				+ "INSERT INTO Weight_tab VALUES(1," + d + ",'Belt','Salt','4','2023-01-01 00:00:00');INSERT INTO SynchronizeWeight_tab VALUES(1,3,'2020-01-01 00:00:00')");
			const string t = "2022-01-01T10:00:00";
			string file = Path.Combine(TestProgram.Folder, "sync/pocketpc.xml");
			string xml = "<divelog><deletes/>" + Regex.Replace("max_diverid divers emergencies max_buddyid buddies max_locationid locations "
				+ "max_divesiteid divesites max_diverqualificationId diver_qualifications max_kitid kits max_serviceid kit_services max_diveid dives "
				+ "max_decostopid decostops signatures max_profileid profiles max_mixid mixes max_weightid weights max_gpsid gpss",
				@"\S+", m => m.Value.StartsWith("max_") ? "<" + m + ">5</" + m + ">" : "<" + m + "/>") + "</divelog>";
			// The handheld's kit 5 says DiverId 1, and its LastUpdated of 2022 is earlier than the
			// desktop's 2023.
			File.WriteAllText(file, xml.Replace("<kits/>", "<kits>" + Item("k", "KitId=5 DiverId=1 Type=BCD Brand=B Model=M SerialNo=S Description=D ServiceDate=" + t + " PurchaseDate=" + t + " LastUpdated=" + t) + "</kits>"));
			DesktopSync sync = new DesktopSync();
			sync.ProcessPocketPC(file);
			sync.SyncData(file);
			System.Xml.XmlDocument back = new System.Xml.XmlDocument();
			back.Load(Path.Combine(TestProgram.Folder, "sync/desktop.xml"));
			// The desktop wins, so the kit goes back with DiverId 2, d2's handheld id, replacing
			// the handheld's 1.
			Assert.Equal("2", back.SelectSingleNode("divelog/kits/update/kit[KitId='5']/DiverId").InnerText);
			// The weight changed only on the desktop, so it counts as one sent and none received.
			Assert.Equal("1/0", sync.Results.Summary.Cast<SyncResultSummary>().Where(r => r.Type == "Weight").Select(r => r.UploadSuccess + "/" + r.DownloadSuccess).Single());
		}

		// Closing formSync after a completed sync: an open dive log lists and counts the dives merged meanwhile.
		[Fact]
		public void ClosingAfterSyncRefreshesTheOpenDiveLog()
		{
			formMain main = TestProgram.Fresh();
			int d = TestProgram.AddDiver("Desk", "metric").ID;
			formDiveLogs logs = new formDiveLogs(main);
			logs.MdiParent = main;
			// The log is loaded before the dive exists, so the list is empty until it is
			// refreshed.
			logs.LoadDives();
			Dive dive = new Dive(-1, d);
			dive.ProvideNewID(1);
			dive.DiveNo = 1;
			dive.Save();
			formSync sync = new formSync(null, main);
			// Setting completed makes the cancel button act as closing after a finished sync.
			Priv.Set(sync, "completed", true);
			Priv.Call(sync, "buttonSyncCancel_Click", null, EventArgs.Empty);
			Assert.Equal(1, Priv.Get<System.Windows.Forms.ListView>(logs, "listDiveLog").Items.Count);
			// The total label is updated along with the list, so both count the dive that was
			// saved after LoadDives.
			Assert.Equal("1", Priv.Get<System.Windows.Forms.Label>(logs, "labelTotalDives").Text);
		}
	}
}
