/*
 * The five file imports (UDCF, Dive Manager 2.x and 1.x, Sensus Pro, SmartTrak): each reader on a
 * small file made here, with every field it maps; a malformed file refused by IsValidFile; and the
 * wizard run as the user runs it (Next through Step2 to Step5, all dives ticked, "Import
 * Locations" on), the dives and profiles read back from the database for the current diver.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Selmerix.DiveAssistant.DiveComputer.ReefNetSensusProManagerWizard;
using Selmerix.DiveAssistant.DiveComputer.SuuntoDiveManager16Wizard;
using Selmerix.DiveAssistant.DiveComputer.SuuntoDiveManagerWizard;
using Selmerix.DiveAssistant.DiveComputer.UDCFWizard;
using Selmerix.DiveAssistant.DiveComputer.UwatecWizard;
using TSWizards;
using Xunit;

namespace Selmerix.DiveAssistant.Tests
{
	/// <summary>
	/// Each test builds its own input file in a new temporary folder and checks a reader or wizard
	/// against it. Reader tests compare a whole row of mapped fields as one '|'-joined string, so
	/// one failing assertion shows every field that differs. Wizard tests go through Import, which
	/// also checks that the dives saved in the database match the copies held in formMain.dives.
	/// </summary>
	public class ImportTests
	{

		// One SI file: a time-depth dive and a delta-mode dive (times in minutes).
		const string Udcf = "<profile udcf='1'><units>SI</units><repgroup><dive><place>Blue Hole</place>"
			+ "<date><year>2005</year><month>6</month><day>7</day></date><time><hour>9</hour><minute>5</minute></time>"
			+ "<temperature>290.15</temperature><gases><mix><o2>0.21</o2><tank><tankvolume>0.012</tankvolume>"
			+ "<pstart>20000000</pstart><pend>5000000</pend></tank></mix></gases>"
			+ "<samples><t>0</t><d>0</d><t>0.5</t><d>12.5</d><t>75</t><d>0</d></samples></dive></repgroup>"
			+ "<repgroup><dive><place>Wreck</place><date><year>2005</year><month>6</month><day>8</day></date>"
			+ "<time><hour>14</hour><minute>30</minute></time><samples><delta>0.5</delta><d>0</d><d>8</d><d>0</d></samples></dive></repgroup></profile>";

		static string S(params object[] v)
		{
			// string.Join writes a null element as an empty string, so a field with no value shows
			// as an empty slot between two '|' characters.
			return string.Join("|", v);
		}

		static string Points(Dive d)
		{
			// Each profile point becomes "time:depth", and the points are joined with spaces. The
			// times are in seconds, as the UDCF expectations show: a sample at 0.5 min appears as
			// 30.
			return string.Join(" ", Enumerable.Range(0, d.profile.Count).Select(i => d.profile.getProfilePoint(i).Time + ":" + d.profile.getProfilePoint(i).Depth));
		}

		// Writes name/text pairs into a new temporary folder; returns the first file's path.
		static string Files(params string[] nameText)
		{
			// A random folder name gives each call its own directory, so files with the same name
			// from different tests never overwrite each other.
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			// The arguments must come in name/text pairs; an odd count throws
			// IndexOutOfRangeException on the last name. An empty text creates an empty file,
			// which SuuntoLog and SmartTrakLog then open as a new SQLite database.
			for (int i = 0; i < nameText.Length; i += 2)
				File.WriteAllText(Path.Combine(dir, nameText[i]), nameText[i + 1]);
			// Only the first file's path is returned; sibling files, such as the Dive Manager 1.x
			// notes and profiles, sit next to it in the same folder.
			return Path.Combine(dir, nameText[0]);
		}

		static Diver Start()
		{
			// Readers may depend on program state such as the current diver and its unit, so each
			// test begins with a fresh program and one metric diver.
			TestProgram.Fresh();
			return TestProgram.AddDiver("Anna", "metric");
		}

		// Runs the wizard from Step1 to Step5 on file and reads the diver's dives back.
		static Dives Import(Diver diver, BaseWizard w, string file)
		{
			Button next = Priv.Get<Button>(w, "next");
			w.Show();
			// The file name is typed into Step2 before the first Next, which leaves Step1, so
			// Step2 opens with a file already named.
			BaseStep step = w.GetStep("Step2");
			Priv.Get<TextBox>(step, "textBoxFilename").Text = file;
			next.PerformClick();
			// Next stays enabled on Step2 only when the wizard accepts the file; a file that
			// failed would stop the run here.
			Assert.True(next.Enabled);
			next.PerformClick();
			step = w.GetStep("Step3");
			// With "Import Locations" ticked, dive locations are added to the diver's location
			// list, which the wizard tests check with LocationExists.
			Priv.Get<CheckBox>(step, "checkBoxImportLocation").Checked = true;
			Priv.Get<Button>(step, "buttonSelectAll").PerformClick();
			// Two more Next clicks go through Step4 to Step5, which makes four clicks in all from
			// Step1.
			next.PerformClick();
			next.PerformClick();
			w.Dispose();
			// The dives are read back through a new Dives object for the diver's ID, so the check
			// uses what was saved rather than what the wizard holds in memory.
			Dives dives = new Dives(diver.ID);
			Assert.Equal(dives.Count, formMain.dives.Count);
			// The dive entry window charts the profile of the dive held in formMain.dives.
			for (int i = 0; i < dives.Count; i++)
				Assert.Equal(Points(dives.getDive(i)), Points(formMain.dives.getDive(i)));
			return dives;
		}

		[Fact]
		public void UdcfReaderMapsEveryField()
		{
			Start();
			// LoadFile is called directly, without the wizard, and each returned item is cast to
			// Dive.
			Dive[] d = new UDCFProcessor().LoadFile(Files("a.udcf", Udcf)).Cast<Dive>().ToArray();
			// These values are converted from SI: 290.15 K gives 17 °C, 0.012 m³ gives a 12 l
			// tank, and 20000000 Pa and 5000000 Pa give 200 and 50 bar. Time out 10:20 is the 9:05
			// entry plus the last sample at 75 min, which is also the bottom time of 1 h 15 min.
			Assert.Equal("2005-06-07|9|5|10|20|Blue Hole|17|12|200|50|metric|12.5|1|15|75|75", S(d[0].DiveDate.ToString("yyyy-MM-dd"),
				d[0].TimeInHours, d[0].TimeInMinutes, d[0].TimeOutHours, d[0].TimeOutMinutes, d[0].Location, d[0].TemperatureBottom, d[0].TankSize, d[0].PressureStart,
				d[0].PressureEnd, d[0].Unit, d[0].Depth, d[0].TimeBottomHours, d[0].TimeBottomMinutes, d[0].ABT, d[0].TBT));
			// The time-depth samples are in minutes: 0.5 min becomes 30 s and 75 min becomes 4500
			// s.
			Assert.Equal("0:0 30:12.5 4500:0", Points(d[0]));
			Assert.Equal("Wreck|14|30|8|1", S(d[1].Location, d[1].TimeInHours, d[1].TimeInMinutes, d[1].Depth, d[1].ABT));
			// In delta mode there are no times, so the depths 0, 8 and 0 are placed 0.5 min apart,
			// giving 0, 30 and 60 s.
			Assert.Equal("0:0 30:8 60:0", Points(d[1]));
		}

		[Fact]
		public void UdcfReaderRefusesOtherXml()
		{
			// The first file is XML with SI units but no udcf attribute on its root; the second is
			// not XML, although it contains the words "profile udcf".
			Assert.False(new UDCFProcessor().IsValidFile(Files("a.xml", "<profile><units>SI</units></profile>")));
			Assert.False(new UDCFProcessor().IsValidFile(Files("a.xml", "profile udcf")));
		}

		[Fact]
		public void UdcfWizardImportsDivesAndProfiles()
		{
			Diver diver = Start();
			Dives dives = Import(diver, new UDCFWizard(), Files("a.udcf", Udcf));
			Dive a = dives.getDive(0), b = dives.getDive(1);
			Assert.Equal("1|Blue Hole|metric|0:0 30:12.5 4500:0|2|0:0 30:8 60:0", S(a.DiveNo, a.Location, a.Unit, Points(a), b.DiveNo, Points(b)));
			// "Wreck" is the second dive's place, so this shows that locations are imported for
			// every selected dive, not only the first.
			Assert.True(new Locations(diver.ID).LocationExists("Wreck"));
		}

		// A Dive Manager 2.x log: one dive and one gear item, the dive's samples out of order.
		static string SuuntoLog(string sql)
		{
			// The .mdb extension holds a SQLite database created on the empty file.
			string file = Files("log.mdb", "");
			using (SqliteConnection c = new SqliteConnection("Data Source=" + file))
			{
				c.Open();
				// Only d_custom9 is given a REAL type; the other columns have no declared type.
				new SqliteCommand("CREATE TABLE Items (ItemID, Type, StartTime, DiveTime, Memo, t_custom3, t_custom4, t_custom8, t_custom10, "
					+ "t_custom11, d_custom1, d_custom9 REAL, d_custom11, i_custom4);" + sql, c).ExecuteNonQuery();
			}
			return file;
		}

		/// <summary>
		/// Item 6 has Type 21 rather than 33, and the reader returns no dive for it, so its sample
		/// (6, 1, 9) is attached to nothing. The samples of item 5 are inserted in the order 2, 1,
		/// 3 so that the reader must sort them.
		/// </summary>
		const string SuuntoRows = "INSERT INTO Items VALUES (5, 33, '2005-06-07 09:05:00', 2730, 'Calm', 'Reef', 'Arch', 'Bob', "
			+ "'15 m', 'Sunny', 5400, 19.6, 12, 20), (6, 21, '2005-01-01 00:00:00', 0, '', 'Gear', '', '', '', '', 0, 0, 0, 0);"
			+ "CREATE TABLE Samples (ItemID, SampleNo, Depth); INSERT INTO Samples VALUES (5, 2, 10.5), (5, 1, 3), (5, 3, 0), (6, 1, 9);";

		[Fact]
		public void SuuntoReaderMapsEveryField()
		{
			Start();
			Dive[] d = new SuuntoProcessor().LoadFile(SuuntoLog(SuuntoRows)).Cast<Dive>().ToArray();
			Assert.Single(d);
			// The dive time of 2730 s is 45.5 min and shows as 45, so time out is 9:50. The 5400
			// in d_custom1 is 90 min, which gives a surface interval of 1:30. The points come out
			// ordered by SampleNo, 20 s apart, starting at 20.
			Assert.Equal("2005-06-07|9|5|9|50|0|45|45|45|Calm|Reef|Arch|Bob|15 m|Sunny|1|30|19.6|12|20:3 40:10.5 60:0", S(
				d[0].DiveDate.ToString("yyyy-MM-dd"), d[0].TimeInHours, d[0].TimeInMinutes, d[0].TimeOutHours, d[0].TimeOutMinutes,
				d[0].TimeBottomHours, d[0].TimeBottomMinutes, d[0].ABT, d[0].TBT, d[0].Comment, d[0].Location, d[0].Site, d[0].DiveBuddy,
				d[0].Visibility, d[0].Weather, d[0].SurfaceIntervalHours, d[0].SurfaceIntervalMinutes, d[0].Depth, d[0].TankSize, Points(d[0])));
		}

		[Fact]
		public void SuuntoReaderRefusesLogWithoutSamples()
		{
			// The first file has the Items table but no Samples table; the second is not a
			// database at all.
			Assert.False(new SuuntoProcessor().IsValidFile(SuuntoLog("")));
			Assert.False(new SuuntoProcessor().IsValidFile(Files("log.mdb", "not a database")));
		}

		[Fact]
		public void SuuntoWizardImportsDivesAndProfiles()
		{
			Diver diver = Start();
			Dive d = Import(diver, new SuuntoWizard(), SuuntoLog(SuuntoRows)).getDive(0);
			Assert.Equal("1|Reef|metric|20:3 40:10.5 60:0", S(d.DiveNo, d.Location, d.Unit, Points(d)));
			Assert.True(new Locations(diver.ID).LocationExists("Reef"));
		}

		// A Dive Manager 1.x export: MyDives.CSV rows of 42 fields, with notes and samples keyed by
		// the dive id in field 0.
		static string Row(params string[] indexValue)
		{
			// The array has 42 slots, and unset slots are null, so the row always has 42
			// comma-separated fields, most of them empty.
			string[] f = new string[42];
			// The arguments are pairs of a field index, given as a string, and a value; a later
			// pair with the same index overwrites an earlier one.
			for (int i = 0; i < indexValue.Length; i += 2) f[int.Parse(indexValue[i])] = indexValue[i + 1];
			return string.Join(",", f);
		}

		static string Export()
		{
			// The dates are day/month/year, so 7/6/2005 reads as 7 June. Field 18 is quoted
			// because its value contains a comma. The notes file splits dive 101 over two rows,
			// and the profile file has a row for id 999, which matches no dive.
			return Files("MyDives.CSV", Row("0", "101", "2", "7/6/2005", "3", "9:05", "6", "2700", "8", "18.5", "18", "\"Reef, North\"",
				"19", "Arch", "20", "Sunny", "21", "15", "22", "25", "23", "19", "24", "22", "25", "Bob", "26", "Carl", "29", "80",
				"30", "2", "32", "3000", "33", "700", "36", "Wreck", "41", "8") + "\r\n" + Row("0", "102", "2", "8/6/2005", "3", "23:30",
				"6", "3600", "18", "Bay", "26", "Carl", "30", "1"),
				"MyDives$NOT.CSV", "101,\"Nice dive, \"\r\n102,x\r\n101,calm",
				"MyDives$PRO.CSV", "101,0,0\r\n102,0.5,6\r\n101,0.5,10.5\r\n101,1,0\r\n999,1,1");
		}

		[Fact]
		public void DiveManager16ReaderMapsEveryField()
		{
			Start();
			Dive[] d = new SuuntoDiveManager16Processor().LoadFile(Export()).Cast<Dive>().ToArray();
			// The notes rows for 101 are joined in file order, "Nice dive, " followed by "calm".
			// The profile times are minutes, so 0.5 and 1 become 30 and 60 s. Field 30 set to 2
			// gives imperial units here, while 1 gives metric for the second dive.
			Assert.Equal("2005-06-07|9|5|0|45|45|45|9|50|18.5|Reef, North|Arch|Sunny|15|25|19|22|Bob|True|True|80|imperial|3000|700|Wreck|8|Nice dive, calm|0:0 30:10.5 60:0",
				S(d[0].DiveDate.ToString("yyyy-MM-dd"), d[0].TimeInHours, d[0].TimeInMinutes, d[0].TimeBottomHours, d[0].TimeBottomMinutes,
				d[0].ABT, d[0].TBT, d[0].TimeOutHours, d[0].TimeOutMinutes, d[0].Depth, d[0].Location, d[0].Site, d[0].Weather,
				d[0].Visibility, d[0].TemperatureAir, d[0].TemperatureBottom, d[0].TemperatureSurface, d[0].DiveBuddy, d[0].VerifierBuddy,
				d[0].VerifierDiveMaster, d[0].TankSize, d[0].Unit, d[0].PressureStart, d[0].PressureEnd, d[0].DiveType, d[0].Weight,
				d[0].Comment, Points(d[0])));
			// A night dive's time out passes midnight; the divemaster alone is the buddy.
			Assert.Equal("2005-06-08|0|30|Carl|False|True|metric|x|30:6", S(d[1].DiveDate.ToString("yyyy-MM-dd"), d[1].TimeOutHours,
				d[1].TimeOutMinutes, d[1].DiveBuddy, d[1].VerifierBuddy, d[1].VerifierDiveMaster, d[1].Unit, d[1].Comment, Points(d[1])));
		}

		[Fact]
		public void DiveManager16ReaderRefusesShortRowsAndMissingSiblings()
		{
			SuuntoDiveManager16Processor p = new SuuntoDiveManager16Processor();
			// Here the row has all 42 fields, but the MyDives$NOT.CSV and MyDives$PRO.CSV files
			// are missing.
			Assert.False(p.IsValidFile(Files("MyDives.CSV", Row("0", "1", "2", "7/6/2005"))));
			// Here both sibling files exist, but the row has only 3 fields.
			Assert.False(p.IsValidFile(Files("MyDives.CSV", "1,2,7/6/2005", "MyDives$NOT.CSV", "", "MyDives$PRO.CSV", "")));
		}

		[Fact]
		public void DiveManager16WizardImportsDivesAndProfiles()
		{
			Diver diver = Start();
			Dives dives = Import(diver, new SuuntoDiveManager16Wizard(), Export());
			Dive a = dives.getDive(0), b = dives.getDive(1);
			Assert.Equal("1|Reef, North|imperial|0:0 30:10.5 60:0|2|metric|30:6", S(a.DiveNo, a.Location, a.Unit, Points(a), b.DiveNo, b.Unit, Points(b)));
			// "Bay" is the location of the second dive, the metric one.
			Assert.True(new Locations(diver.ID).LocationExists("Bay"));
		}

		// A Sensus Pro download: device clock 100000 at the PC clock 2005-06-07 09:05 UTC; one dive
		// an hour earlier, 30 s apart: 45/93/40 fsw at 70/65/68 °F, then the 0xFF fill ends it.
		static string Download()
		{
			// The whole file starts as 0xFF fill at the length the reader checks for. The header
			// values and the samples are then written over parts of it.
			byte[] b = Enumerable.Repeat((byte)0xFF, 56334).ToArray();
			BitConverter.GetBytes(100000).CopyTo(b, 6);
			BitConverter.GetBytes(1118135100).CopyTo(b, 10);
			new byte[] { 0, 0, 0, 0, 30, 0 }.CopyTo(b, 14);
			// The device clock of the dive is 96400, which is 3600 below the header's 100000.
			BitConverter.GetBytes(96400).CopyTo(b, 20);
			int o = 24;
			// Each sample is a 16-bit word with the temperature shifted left by 9 bits and the
			// depth in the lower 9 bits. The fill after the third word marks the end of the dive.
			foreach (int s in new int[] { 70 << 9 | 45, 65 << 9 | 93, 68 << 9 | 40 })
			{
				BitConverter.GetBytes((ushort)s).CopyTo(b, o);
				o += 2;
			}
			string file = Files("sensus.dat", "");
			File.WriteAllBytes(file, b);
			return file;
		}

		[Fact]
		public void SensusReaderMapsEveryField()
		{
			Start();
			Dive d = (Dive)new SensusProProcessor().LoadFile(Download())[0];
			// The dive time is converted from UTC to the machine's local time, so the expected
			// date and times are computed the same way, and the test passes in any time zone.
			DateTime t = new DateTime(2005, 6, 7, 8, 5, 0, DateTimeKind.Utc).ToLocalTime();
			Assert.Equal(S(t.ToString("yyyy-MM-dd"), t.Hour, t.Minute, t.Hour, t.Minute + 1, "0|2|2|2|60||70|65|30:12 60:60 90:7"),
				S(d.DiveDate.ToString("yyyy-MM-dd"), d.TimeInHours, d.TimeInMinutes, d.TimeOutHours, d.TimeOutMinutes, d.TimeBottomHours,
				d.TimeBottomMinutes, d.ABT, d.TBT, d.Depth, d.Location, d.TemperatureSurface, d.TemperatureBottom, Points(d)));
		}

		[Fact]
		public void SensusReaderRefusesWrongSizeAndUnendedDive()
		{
			Assert.False(new SensusProProcessor().IsValidFile(Files("sensus.dat", "short")));
			string file = Files("sensus.dat", "");
			// This file has the right length but all bytes are zero, so there is no 0xFF fill
			// after a dive.
			File.WriteAllBytes(file, new byte[56334]);
			Assert.False(new SensusProProcessor().IsValidFile(file));
		}

		[Fact]
		public void SensusWizardImportsDivesAndProfiles()
		{
			Diver diver = Start();
			Dive d = Import(diver, new SensusProWizard(), Download()).getDive(0);
			Assert.Equal("1|imperial|60|30:12 60:60 90:7", S(d.DiveNo, d.Unit, d.Depth, Points(d)));
		}

		// A SmartTrak log: a Smart Pro dive (absolute depth 500 at the surface, +50, two repeats,
		// absolute 1100, -1), a Galileo dive (absolute 500, +25, two repeats) and a dive whose
		// Log is too short for its Profile to be read.
		static string SmartTrakLog(string sql)
		{
			string file = Files("log.slg", "");
			using (SqliteConnection c = new SqliteConnection("Data Source=" + file))
			{
				c.Open();
				new SqliteCommand("CREATE TABLE Dives (Idx, Date, InTime, Intval, Duration, MaxDepth, Visibility, Weight, PStart1, PEnd1, "
					+ "AirTemp, MinWaterTemp, MaxWaterTemp, Remarks, DCModel, Log, Profile, SiteIdx, TankIdx1); CREATE TABLE Site (Idx, Text, "
					+ "LocationIdx); CREATE TABLE Location (Idx, Text); CREATE TABLE Tank (Idx, Size);" + sql, c).ExecuteNonQuery();
			}
			return file;
		}

		/// <summary>
		/// Dive 1 has every column filled and two buddies. Dives 2 and 3 set only some columns, so
		/// their site, tank and other columns are NULL. Dive 3's Log holds a single byte.
		/// </summary>
		const string SmartTrakRows = "CREATE TABLE Buddy (Idx, Text); CREATE TABLE BuddyRelation (DiveIdx, Idx);"
			+ "INSERT INTO Dives VALUES (1, '2005-06-07', '1899-12-30 23:30:00', '1899-12-30 01:40:00', '1899-12-30 00:45:00', 12.5, 15, "
			+ "6, 200.4, 50, 25, 19, 22, 'Calm', 272, zeroblob(20), X'FC01F432C2FC044C7F', 3, 4);"
			+ "INSERT INTO Dives (Idx, Date, InTime, DCModel, Log, Profile) VALUES (2, '2005-06-09', '1899-12-30 10:00:00', 17, "
			+ "zeroblob(20), X'F101F419C2'), (3, '2005-06-10', '1899-12-30 10:00:00', 16, X'00', X'FC01F4');"
			+ "INSERT INTO Site VALUES (3, 'Arch', 2); INSERT INTO Location VALUES (2, 'Reef'); INSERT INTO Tank VALUES (4, 12.5);"
			+ "INSERT INTO Buddy VALUES (7, 'Carl'), (8, 'Bob'); INSERT INTO BuddyRelation VALUES (1, 7), (1, 8), (2, 7);";

		[Fact]
		public void SmartTrakReaderMapsEveryField()
		{
			Start();
			Dive[] d = new UwatecProcessor().LoadFile(SmartTrakLog(SmartTrakRows)).Cast<Dive>().ToArray();
			// Only the time of day of InTime, Intval and Duration is used; their 1899-12-30 date
			// is ignored. 23:30 plus 0:45 gives a time out of 0:15, and PStart1 200.4 becomes 200.
			// The buddies are related as Carl then Bob, but they come out as "Bob, Carl".
			Assert.Equal("2005-06-07|23|30|1|40|0|15|0|45|45|45|12.5|15|6|200|50|12|25|19|22|Calm|Arch|Reef|Bob, Carl|0:0 4:1 8:1 12:1 16:12 20:11.98",
				S(d[0].DiveDate.ToString("yyyy-MM-dd"), d[0].TimeInHours, d[0].TimeInMinutes, d[0].SurfaceIntervalHours,
				d[0].SurfaceIntervalMinutes, d[0].TimeOutHours, d[0].TimeOutMinutes, d[0].TimeBottomHours, d[0].TimeBottomMinutes,
				d[0].ABT, d[0].TBT, d[0].Depth, d[0].Visibility, d[0].Weight, d[0].PressureStart, d[0].PressureEnd, d[0].TankSize,
				d[0].TemperatureAir, d[0].TemperatureBottom, d[0].TemperatureSurface, d[0].Comment, d[0].Site, d[0].Location,
				d[0].DiveBuddy, Points(d[0])));
			// Dive 2 has no SiteIdx, so its Location is empty. Dive 3's profile count is 0,
			// because its Log is too short for its Profile to be read.
			Assert.Equal("10|0||Carl|0:0 4:0.5 8:0.5 12:0.5|0", S(d[1].TimeInHours, d[1].TimeInMinutes, d[1].Location, d[1].DiveBuddy,
				Points(d[1]), d[2].profile.Count));
		}

		[Fact]
		public void SmartTrakReaderRefusesLogWithoutBuddies()
		{
			// The file has the Dives, Site, Location and Tank tables, but not Buddy or
			// BuddyRelation.
			Assert.False(new UwatecProcessor().IsValidFile(SmartTrakLog("")));
			Assert.False(new UwatecProcessor().IsValidFile(Files("log.slg", "not a database")));
		}

		[Fact]
		public void SmartTrakWizardImportsDivesAndProfiles()
		{
			Diver diver = Start();
			Dive d = Import(diver, new UwatecSmartTrakWizard(), SmartTrakLog(SmartTrakRows)).getDive(0);
			Assert.Equal("1|Reef|metric|0:0 4:1 8:1 12:1 16:12 20:11.98", S(d.DiveNo, d.Location, d.Unit, Points(d)));
			Assert.True(new Locations(diver.ID).LocationExists("Reef"));
		}
	}
}
