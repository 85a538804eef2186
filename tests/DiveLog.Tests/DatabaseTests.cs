/*
 * The database under the program's own data classes: the upgrade on a fresh database, a diver's
 * settings, a dive table imported from XML and looked up, and the sync query by date.
 */
using System;
using System.Collections;
using System.IO;
using Xunit;

namespace Selmerix.DiveAssistant.Tests
{
	public class DatabaseTests
	{
		[Fact]
		public void UpgradeOnFreshDatabaseLogsNothingAndKeepsData()
		{
			TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Anna", "metric");
			diver.DiveTime = "120";
			diver.Save();
			string log = Path.Combine(TestProgram.Folder, "logs/error.log");
			// The log's length before the upgrade, or 0 when no log exists yet; the assert after
			// it compares lengths, so any line the upgrade writes to the log fails the test.
			long before = File.Exists(log) ? new FileInfo(log).Length : 0;
			new DatabaseUpgrade().UpdateDatabase();
			Assert.Equal(before, File.Exists(log) ? new FileInfo(log).Length : 0);
			// COUNT(Version) counts the non-null Version values, so exactly one version row must
			// remain after the upgrade.
			var reader = Connection.RunQuery("SELECT COUNT(Version) FROM Database_tab");
			reader.Read();
			Assert.Equal(1, reader.GetInt32(0));
			reader.Close();
			// A re-run of the version 2 changes would reset it to '0'.
			Assert.Equal("120", new Divers(-1).getIdDiver(diver.ID).DiveTime);
		}

		[Fact]
		public void DiverIsReadBackWithItsSettings()
		{
			TestProgram.Fresh();
			Diver d = new Diver(-1);
			// The diver is saved once with its name and password, then changed and saved again
			// under the same ID, so the values read back must come from the second save.
			d.ProvideNewID(Divers.getNextId());
			d.DiverName = "Ben";
			d.usePassword = true;
			d.password = "pw";
			d.Save();
			d.Unit = "imperial"; d.DefaultTable = "Air"; d.AutoCalc = false; d.Deco = true; d.Gas = true;
			d.Alert = 1; d.AlertDays = "14"; d.AlertDaily = false; d.SupportLock = true;
			d.DiveTime = "90"; d.Dives = "12";
			// Seconds are included, so a stored date that loses them fails the equality.
			d.LastUpdated = new DateTime(2024, 3, 5, 9, 7, 3);
			d.Save();

			Diver b = new Divers(-1).getIdDiver(d.ID);
			// All fifteen values are compared as one array, in matching order, so a failure shows
			// every stored value next to its expected one.
			Assert.Equal(new object[] { "Ben", true, "pw", "imperial", "Air", false, true, true, 1, "14", false, true, "90", "12", d.LastUpdated },
				new object[] { b.DiverName, b.usePassword, b.password, b.Unit, b.DefaultTable, b.AutoCalc, b.Deco, b.Gas, b.Alert, b.AlertDays, b.AlertDaily, b.SupportLock, b.DiveTime, b.Dives, b.LastUpdated });
		}

		[Fact]
		public void SiteSavedWithoutLoadingKeepsItsNewLastUpdated()
		{
			TestProgram.Fresh();
			DiveSite site = new DiveSite(-1) { LocationId = -1, Name = "Reef", Description = "", LastUpdated = new DateTime(2024, 1, 1) };
			site.ProvideNewID(DiveSites.getNextId());
			site.Save();
			DateTime edited = new DateTime(2024, 6, 1, 10, 0, 0);
			// A second object for the same ID, never loaded, is saved with only Name and
			// LastUpdated set; the assert requires the stored LastUpdated to be this new one, not
			// the 1 January value.
			new DiveSite(site.ID) { Name = "Wall", LastUpdated = edited }.Save();
			Assert.Equal(edited, new DiveSite(site.ID).LastUpdated);
		}

		/// <summary>
		/// Builds the XML for one table cell. For example, Entry(2, 1, 12, "B", 20) puts group B in
		/// row 2 of the depth-12 column with 20 minutes; every flag is false.
		/// </summary>
		static string Entry(int row, int column, int depth, string group, int time)
		{
			return "<entry><row>" + row + "</row><column>" + column + "</column><depth>" + depth + "</depth><pressure_group>" + group
				+ "</pressure_group><time>" + time + "</time><limit>false</limit><safety_stop>false</safety_stop><none>false</none></entry>";
		}

		[Fact]
		public void ImportedTableGivesLimitAndPressureGroup()
		{
			TestProgram.Fresh();
			string file = Path.GetTempFileName();
			// Two depth columns, 12 and 18, and three groups. The times are 10, 20 and 30 at 12,
			// and 6, 11 and 15 at 18.
			File.WriteAllText(file, "<dive_table_set><name>Small Metric</name><type>recreational</type><unit>metric</unit><version>1</version>"
				+ "<table><name>No decompression limits</name><columns><column><pos>1</pos><value>12</value></column><column><pos>2</pos><value>18</value></column></columns>"
				+ "<rows><row><pos>1</pos><value>A</value></row><row><pos>2</pos><value>B</value></row><row><pos>3</pos><value>C</value></row></rows><entries>"
				+ Entry(1, 1, 12, "A", 10) + Entry(2, 1, 12, "B", 20) + Entry(3, 1, 12, "C", 30)
				+ Entry(1, 2, 18, "A", 6) + Entry(2, 2, 18, "B", 11) + Entry(3, 2, 18, "C", 15)
				+ "</entries></table></dive_table_set>");
			// As the dive tables window imports a file.
			DiveTable table = new DiveTable(-1);
			table.ProvideNewID(DiveTables.getNextId());
			table.Import(file);
			table.Save();
			File.Delete(file);

			DiveTable back = new DiveTables().getIdTable(table.ID);
			Assert.Equal(new object[] { "Small Metric", "metric", true, false }, new object[] { back.Name, back.Unit, back.NoDeco, back.SI });
			int id = back.ID;
			// Depth 14 falls between the columns and is looked up in the deeper 18 column. Its
			// longest time, 15, is the limit, and 10 minutes there needs group B, whose time is
			// 11. In the 12 column, group A's 10 minutes covers exactly 10.
			Assert.Equal(18, Dive.findNoDecoDepth(14, id));
			Assert.Equal(15, Dive.CalcMaxTime(id, 14, ""));
			Assert.Equal("B", Dive.FindPG(id, 10, 14));
			Assert.Equal("A", Dive.FindPG(id, 10, 12));
			// Past the limit, or deeper than the table, there is no group.
			Assert.Equal("", Dive.FindPG(id, 16, 18));
			Assert.Equal(-1, Dive.findNoDecoDepth(20, id));
		}

		static void Updated(string name, DateTime when)
		{
			// Adds a diver and overwrites its LastUpdated, so the sync test controls each row's
			// change time.
			Diver d = TestProgram.AddDiver(name, "metric");
			d.LastUpdated = when;
			d.Save();
		}

		[Fact]
		public void FractionalStopAndProfileDepthsAreStoredWhereTheDecimalSeparatorIsAComma()
		{
			TestProgram.Fresh();
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// de-DE writes 4.5 as "4,5". The finally block restores the culture so that other
			// tests keep theirs.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				DecoStop stop = new DecoStop(-1, 1);
				stop.ProvideNewID(DecoStops.getNextId());
				stop.Depth = 4.5f;
				stop.Save();
				ProfilePoint point = new ProfilePoint(-1, 1);
				point.ID = Profile.getNextId();
				point.Depth = 12.5f;
				point.Save();
			}
			finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
			// Read back after the culture is restored, so each depth must survive being written
			// under a comma separator.
			Assert.Equal(new[] { 4.5f, 12.5f }, new[] { new DecoStops(1).getDecoStop(0).Depth, new Profile(1).getProfilePoint(0).Depth });
		}

		[Fact]
		public void DatesAreStoredAsGivenWhereTheCulturesDatesReadLikeYearMonthDay()
		{
			TestProgram.Fresh();
			int d = TestProgram.AddDiver("Mia", "metric").ID;
			Dive edited = DiveLogTests.SavedDive(d, 1, "18", "metric");
			DateTime date = new DateTime(2026, 3, 4, 10, 5, 6);
			new FormAlert().CanShow();
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// fr-BE writes 4 March 2026 as 04-03-26, which reads as 26 March 2004.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-BE");
			try
			{
				// The entry's save of an edited dive, the sync's new dive and location, the alert's stamp.
				edited.DiveDate = date;
				edited.Save();
				Dive synced = new Dive(-1, d);
				synced.ProvideNewID(Dives.getNextId());
				synced.DiveDate = date;
				synced.SaveToDatabase(true);
				new Location(Locations.getNextId(), d).SaveToDatabase(true);
				Priv.Call(new FormAlert(), "FormAlert_Load", null, EventArgs.Empty);
			}
			finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
			// The expected texts end each row with a semicolon. The location's and the alert's
			// stamps are compared by day only, against today's date.
			string today = DateTime.Now.ToString("yyyy-MM-dd") + ";";
			Assert.Equal("2026-03-04 10:05:06;2026-03-04 10:05:06;", SyncTests.Q("data.mdb", "SELECT substr(DiveDate, 1, 19) FROM Dives_tab"));
			Assert.Equal(today, SyncTests.Q("data.mdb", "SELECT substr(LastUpdated, 1, 10) FROM Locations_tab"));
			Assert.Equal(today, SyncTests.Q("data.mdb", "SELECT substr(LastAlert, 1, 10) FROM DiveAlert_tab"));
		}

		[Fact]
		public void SyncQueryPicksRowsChangedAfterTheDate()
		{
			TestProgram.Fresh();
			// Unpadded date texts, which sort wrongly as text: March after October, 9 o'clock after 10.
			Updated("March", new DateTime(2024, 3, 5, 9, 7, 3));
			Updated("SameDay", new DateTime(2024, 10, 1, 9, 0, 0));
			Updated("December", new DateTime(2024, 12, 1, 0, 0, 0));
			Updated("Later", new DateTime(2024, 10, 20, 8, 0, 0));
			SyncDiver sync = new SyncDiver();
			// The cutoff is 10:00 on 1 October. SameDay, at 9:00 that day, and March fall before
			// it, so only December and Later are newer.
			Priv.Call(sync, "LoadDesktopDivers", new DateTime(2024, 10, 1, 10, 0, 0));
			ArrayList names = new ArrayList();
			foreach (Diver d in Priv.Get<ArrayList>(sync, "desktopDiversNew"))
				names.Add(d.DiverName);
			// Sorted because the assertion should not depend on the order in which the query
			// returns the rows.
			names.Sort();
			Assert.Equal(new object[] { "December", "Later" }, names.ToArray());
		}
	}
}
