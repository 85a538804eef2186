/*
 * Reads the CSV files that Suunto Dive Manager 1.x writes when it exports a log: the chosen
 * MyDives.CSV (one row per dive) and, beside it under the same name, MyDives$NOT.CSV (the notes in
 * 255-character pieces) and MyDives$PRO.CSV (one row per profile sample), both keyed by the Unique
 * Dive ID in the first field. The files have no header row and their fields are read by position
 * (the columns are listed in README.md). IsValidFile is the quick probe Step2 runs: both sibling
 * files exist and the first dive row has enough fields, a whole-number id and a day/month/year
 * date. LoadFile turns every dive row into a new, unsaved Dive owned by the current diver, with its
 * joined notes as the comment and its samples as profile points. Dive and profile-point IDs come
 * from the shared counters in formMain.dives and Profile, so every load uses up new IDs.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;

namespace Selmerix.DiveAssistant.DiveComputer.SuuntoDiveManager16Wizard
{

	/// <summary>
	/// Holds no state, so the wizard's pages share one instance.
	/// </summary>
	public class SuuntoDiveManager16Processor : IDiveFileReader
	{

		public SuuntoDiveManager16Processor()
		{

		}

		public bool IsValidFile(string filename)
		{
			try
			{
				if (!File.Exists(SiblingFile(filename, "$PRO")) || !File.Exists(SiblingFile(filename, "$NOT"))) return false;

				// Weight, in field 41, is the last field LoadFile reads.
				string[] fields = SplitLine(ReadLines(filename)[0]);
				int.Parse(fields[0]);
				ParseDate(fields[2]);
				return fields.Length > 41;
			}
			catch (Exception e)
			{
				// A missing or empty file and a field that does not parse all end here.
				Log.LogEntry(e.Message, "SuuntoDiveManager16Processor", "IsValidFile");
				return false;
			}
		}

		/***
		 * LoadFile: This method will load the specified file and return an array with dives
		 *
		 * MyDives.CSV fields read: 0 Unique Dive ID, 2 Dive Date, 3 Time Of Day, 6 dive time (s),
		 * 8 maximum depth, 18 location, 19 site, 20 weather, 21 visibility, 22 air temperature,
		 * 23 water temperature, 24 end-of-dive temperature, 25 buddy, 26 divemaster, 29 cylinder
		 * size, 30 cylinder unit (1 = litres, 2 = cubic feet), 32 start pressure, 33 end pressure,
		 * 36 dive type, 41 weight.
		 */

		public ArrayList LoadFile(string filename)
		{
			// Resolved once before reading, so every imported dive belongs to the diver currently
			// selected in the main form.
			Diver activeDiver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());

			ArrayList dives = new ArrayList();
			// Unique Dive ID -> Dive, so the note and profile rows find their dive.
			Hashtable divesById = new Hashtable();

			try
			{
				foreach (string line in ReadLines(filename))
				{
					string[] fields = SplitLine(line);

					Dive dive = new Dive(-1, activeDiver.ID);
					// The real ID must be assigned before the profile is read, because every
					// profile point copies dive.ID as its DiveId.
					dive.ProvideNewID(formMain.dives.getNextDiveId());

					// A 09:05 start gives TimeInHours "9" and TimeInMinutes "5", unpadded as the
					// Mares reader writes them.
					dive.DiveDate = ParseDate(fields[2]);
					string[] timeOfDay = fields[3].Split(':');
					int timeIn = int.Parse(timeOfDay[0]) * 60 + int.Parse(timeOfDay[1]);
					dive.TimeInHours = (timeIn / 60).ToString();
					dive.TimeInMinutes = (timeIn % 60).ToString();

					// The dive time is given in seconds; whole minutes fill the bottom time, ABT
					// and TBT, and the end time is the start plus the dive time.
					int time = (int)(ParseNumber(fields[6]) / 60);
					dive.TimeBottomHours = (time / 60).ToString();
					dive.TimeBottomMinutes = (time % 60).ToString();
					dive.ABT = time.ToString();
					dive.TBT = time.ToString();
					int timeOut = (timeIn + time) % (24 * 60);
					dive.TimeOutHours = (timeOut / 60).ToString();
					dive.TimeOutMinutes = (timeOut % 60).ToString();

					dive.Depth = fields[8];
					dive.Location = fields[18];
					dive.Site = fields[19];
					dive.Weather = fields[20];
					dive.Visibility = fields[21];
					dive.TemperatureAir = fields[22];
					dive.TemperatureBottom = fields[23];
					dive.TemperatureSurface = fields[24];

					// As in the Mares reader, each name present overwrites DiveBuddy and sets its
					// verifier flag, so the buddy wins over the divemaster.
					if (fields[26] != "")
					{
						dive.DiveBuddy = fields[26];
						dive.VerifierDiveMaster = true;
					}
					if (fields[25] != "")
					{
						dive.DiveBuddy = fields[25];
						dive.VerifierBuddy = true;
					}

					dive.TankSize = fields[29];
					// The cylinder unit is the only unit the export names; values are kept as
					// written, so a cubic-feet export is an imperial dive.
					if (fields[30] == "2") dive.Unit = "imperial";
					else dive.Unit = "metric";
					dive.PressureStart = fields[32];
					dive.PressureEnd = fields[33];
					dive.DiveType = fields[36];
					dive.Weight = fields[41];
					dive.LastUpdated = DateTime.Now;

					dives.Add(dive);
					divesById[fields[0]] = dive;
				}

				// Note pieces are appended in file order; rows of dives not listed are skipped.
				foreach (string line in ReadLines(SiblingFile(filename, "$NOT")))
				{
					string[] fields = SplitLine(line);
					Dive dive = (Dive)divesById[fields[0]];
					if (dive != null) dive.Comment += fields[1];
				}

				// Sample rows: 1 elapsed time in minutes, 2 depth. The time is stored in seconds,
				// as the Mares reader stores its 20-second samples.
				foreach (string line in ReadLines(SiblingFile(filename, "$PRO")))
				{
					string[] fields = SplitLine(line);
					Dive dive = (Dive)divesById[fields[0]];
					if (dive == null) continue;

					ProfilePoint point = new ProfilePoint();
					point.ID = Profile.getNextId();
					point.DiveId = dive.ID;
					point.Time = (int)Math.Round(ParseNumber(fields[1]) * 60);
					point.Depth = (float)ParseNumber(fields[2]);
					point.LastUpdated = DateTime.Now;
					dive.profile.Add(point);
				}
			}
			catch (Exception e)
			{
				// Any failure stops reading; dives read before it are still returned.
				Log.LogEntry(e.Message, "SuuntoDiveManager16Processor", "LoadFile");
			}

			return dives;
		}

		/// <summary>
		/// The export names its other files after the chosen one: MyDives.CSV has MyDives$PRO.CSV
		/// and MyDives$NOT.CSV beside it.
		/// </summary>
		private string SiblingFile(string filename, string suffix)
		{
			return Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename) + suffix + Path.GetExtension(filename));
		}

		/// <summary>
		/// The export is written in the Windows ANSI code page; blank lines are dropped.
		/// </summary>
		private string[] ReadLines(string filename)
		{
			ArrayList lines = new ArrayList();
			foreach (string line in File.ReadAllLines(filename, Encoding.Default))
			{
				if (line != "") lines.Add(line);
			}
			return (string[])lines.ToArray(typeof(string));
		}

		/// <summary>
		/// Dates are written day first, for example 23/10/2004.
		/// </summary>
		private DateTime ParseDate(string date)
		{
			return DateTime.ParseExact(date, "d/M/yyyy", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// An empty field counts as 0.
		/// </summary>
		private double ParseNumber(string number)
		{
			if (number == "") return 0;
			return double.Parse(number, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Splits one CSV line as MaresIRISProcessor.SplitLine does, with one difference: the
		/// last field is kept too, so a line without a trailing comma loses nothing (a trailing
		/// comma gives an empty last field).
		/// </summary>
		private string[] SplitLine(string line)
		{
			ArrayList brokenTerms = new ArrayList();
			string term = "";
			// quote flips on each double-quote character, and that character is dropped from the
			// output; commas inside quotes stay in the term, so "\"a,b\",c" yields "a,b" as its
			// first term.
			bool quote = false;
			for (int n = 0; n < line.Length; n++)
			{
				if (line[n] == ',' && !quote)
				{
					brokenTerms.Add(term);
					term = "";
				}
				else
				{
					if (line[n] == '\"')
					{
						if (quote) quote = false;
						else quote = true;
					}
					else
					{
						term += line[n];
					}
				}
			}
			brokenTerms.Add(term);
			return (string[])brokenTerms.ToArray(typeof(string));

		}
	}
}
