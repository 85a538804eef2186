/*
 * Reads dive rows from a Jet database through OLE DB and turns each into a Dive owned by the
 * current diver, with a depth profile parsed from the SAMPLE text. IsValidFile is the quick probe
 * run before loading: it only checks that a VERSION table yields a byte. LoadFile opens one
 * connection, walks the DIVE rows, maps columns by position onto Dive fields, and passes the
 * SAMPLE text to ProcessProfile, which picks a fixed-width block parser by FILE_ID. Small switch
 * helpers turn coded activity, weather and suit values into text or flags. Dive and profile-point
 * IDs come from shared counters in formMain.dives and Profile, so every load uses up new IDs.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant.DiveComputer.MaresIRISWizard
{

	/// <summary>
	/// Holds no state; each call opens and closes its own connection, so callers create a fresh
	/// instance per use, as the wizard steps do.
	/// </summary>
	public class MaresIRISProcessor
	{

		public MaresIRISProcessor()
		{

		}

		public bool IsValidFile(string filename)
		{

			// The Jet OLE DB provider opens the chosen path as an Access database; a file it
			// cannot open throws and falls to the catch, which returns false.
			string connectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filename + ";User ID=Admin;Password=";
			string query = "SELECT ID FROM VERSION";

			OleDbConnection con = null;

			try
			{

				con = new OleDbConnection(connectionString);
				OleDbCommand command = new OleDbCommand(query, con);
				con.Open();
				OleDbDataReader rows = command.ExecuteReader();
				// The result of Read is not checked; if VERSION has no row or ID is not a byte,
				// GetByte throws and the file is rejected.
				rows.Read();
				// If it doesn't fail the query then it's a valid mares file
				byte b = rows.GetByte(0);
				con.Close();

				return true;


			}
			catch (Exception e)
			{
				// Every failure, from a missing file to a missing table, is logged and reported as
				// false rather than thrown to the caller.
				Log.LogEntry(e.Message, "MaresIRISProcessor", "IsValidFile");
				Console.WriteLine("Error: {0}", e.ToString());
				con.Close();
				return false;
			}
		}


		/***
		 * LoadFile: This method will load the specified file and return an array with dives
		 * 
		 * Parameters
		 * DIVE_ID, FILE_ID, SAMPLE, DIVER, DATETIME, LOCATION, POINT, INSTRUCTOR, DIVEMASTER, FRIEND,  ACTIVITY, WEATHER, WETSUIT, 
		 * WEIGHT, AIR_TEMPERATURE,  DIVE_TIME, MAX_DEPTH,  MIN_TEMP, WATER_MODE, ASCENT_MODE,  BUZZER_FLAG, STOP_MODE, ALTITUDE_FLAG, DIVE_MODE, 
		 * VRIS_FLAG, DECO_FLAG, VIOLATION_STOP_FLAG, ASCENT_FLAG, DECO_STOP_FLAG, MIX_NITROX, PPO2, START_CNS, MAX_CNS, 
		 * TISSUE_1, TISSUE_2, TISSUE_3, TISSUE_4, TISSUE_5, TISSUE_6, TISSUE_7, TISSUE_8, TISSUE_9, TISSUE_10, TISSUE_11, PICTURE, 
		 * MEMO, AUTOZERO, AIRTIME_FLAG, VOLUME_MEASURE, RESERVE100_FLAG, DEPTH_M_PREC, DEPTH_M, 
		 * DIVE_DAYS, TSR, TANK_VOLUME, TANK_PRESSURE, TANK_USE, START_TANK_PRESSURE,  STOP_TANK_PRESSURE, RESERVE50, RESERVE100, DEEP_STOP_1, DEEP_STOP_2, IS_SIMUL
		 * 
		 */

		public ArrayList LoadFile(string filename)
		{
			// Resolved once before reading, so every imported dive belongs to the diver currently
			// selected in the main form.
			Diver activeDiver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());

			ArrayList dives = new ArrayList();
			string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filename + ";User ID=Admin;Password=";
			// Columns are read by ordinal, so each index below is a position in this SELECT list;
			// inserting or reordering a column shifts every later read.
			string query = "SELECT DIVE_ID, FILE_ID, SAMPLE, DIVER, DATETIME, LOCATION, POINT, INSTRUCTOR, DIVEMASTER, FRIEND, "
				+ " ACTIVITY, WEATHER, WETSUIT, WEIGHT, AIR_TEMPERATURE,  DIVE_TIME, MAX_DEPTH,"
				+ "MIN_TEMP, WATER_MODE, ASCENT_MODE, "
				+ " BUZZER_FLAG, STOP_MODE, ALTITUDE_FLAG, DIVE_MODE, "
				+ " VRIS_FLAG, DECO_FLAG, VIOLATION_STOP_FLAG, ASCENT_FLAG, DECO_STOP_FLAG, MIX_NITROX, PPO2, START_CNS, MAX_CNS, "
				+ " TISSUE_1, TISSUE_2, TISSUE_3, TISSUE_4, TISSUE_5, TISSUE_6, TISSUE_7, TISSUE_8, TISSUE_9, TISSUE_10, TISSUE_11, PICTURE, "
				+ "MEMO, AUTOZERO, AIRTIME_FLAG, VOLUME_MEASURE, RESERVE100_FLAG, DEPTH_M_PREC, DEPTH_M, "
				+ "DIVE_DAYS, TSR, TANK_VOLUME, TANK_PRESSURE, TANK_USE, START_TANK_PRESSURE, "
				+ " STOP_TANK_PRESSURE, RESERVE50, RESERVE100, DEEP_STOP_1, DEEP_STOP_2, IS_SIMUL"
				+ " FROM DIVE";

			OleDbConnection con = null;

			try
			{

				con = new OleDbConnection(connectionString);
				OleDbCommand command = new OleDbCommand(query, con);
				con.Open();
				OleDbDataReader rows = command.ExecuteReader();

				while (rows.Read())
				{
					// Set fields
					Dive dive = new Dive(-1, activeDiver.ID);
					// The real ID must be assigned before ProcessProfile runs, because every
					// profile point copies dive.ID as its DiveId.
					dive.ProvideNewID(formMain.dives.getNextDiveId());
					int FILE_ID = Connection.getInt(rows, 1);
					
					string SAMPLE = Connection.getString(rows, 2);
					ProcessProfile(dive, FILE_ID, SAMPLE);
					
					// Date/Time fields
					DateTime dt = Connection.getDate(rows, 4);
					// A 09:05 start gives TimeInHours "9" and TimeInMinutes "5"; neither string is
					// zero-padded.
					dive.DiveDate = dt.Date;
					dive.TimeInHours = dt.Hour.ToString();
					dive.TimeInMinutes = dt.Minute.ToString();

					// Location field
					dive.Location = Connection.getString(rows, 5);
					
					// Verifiers fields
					string instructor = Connection.getString(rows, 7);
					// Instructor, divemaster and friend are checked in that order, and each
					// non-empty name overwrites DiveBuddy, so the last one present wins while
					// every matching verifier flag stays set.
					if( instructor != "" && instructor != null)
					{
						dive.DiveBuddy = instructor;
						dive.VerifierInstructor = true;
					}

					string divemaster = Connection.getString(rows, 8);
					if( divemaster != "" && divemaster != null)
					{
						dive.DiveBuddy = divemaster;
						dive.VerifierDiveMaster = true;
					}

					string friend = Connection.getString(rows, 9);
					if( friend != "" && friend != null)
					{
						dive.DiveBuddy = friend;
						dive.VerifierBuddy = true;
					}

					// ACTIVITY field value/index/form
					dive.DiveType = ProcessActivity(Connection.getInt16(rows, 10));

					// WEATHER field value/index/form
					dive.Weather = ProcessWeather(Connection.getInt16(rows, 11));

					// WETSUIT field value/index/form
					ProcessWetSuit(dive, Connection.getInt16(rows, 12));

					// WEIGHT
					dive.Weight = Connection.getString(rows, 13);

					// AIR_TEMPERATURE
					dive.TemperatureAir = Connection.getString(rows, 14);

					// DIVE_TIME
					int time = Connection.getInt16(rows, 15);
					// DIVE_TIME is split with integer division, so 75 gives "1" and "15"; the
					// whole count also fills ABT and TBT.
					dive.TimeBottomHours = (time / 60).ToString();
					dive.TimeBottomMinutes = (time % 60).ToString();
					dive.ABT = time.ToString();
					dive.TBT = time.ToString();
					// Time out is time in plus DIVE_TIME.
					DateTime end = dt.AddMinutes(time);
					dive.TimeOutHours = end.Hour.ToString();
					dive.TimeOutMinutes = end.Minute.ToString();
					
					// MAX_DEPTH
					float depth = Connection.getFloat(rows, 16);
					dive.Depth = depth.ToString();

					// MIN_TEMP
					int min_temp = Connection.getInt16(rows, 17);
					// The single minimum temperature fills both the surface and the bottom
					// temperature.
					dive.TemperatureSurface = min_temp.ToString();
					dive.TemperatureBottom = min_temp.ToString();
					
					// SAFETY STOP
					int safetystop = Connection.getInt16(rows, 28);
					// Only the value 1 sets SafetyStop; any other value clears it.
					if( safetystop == 1) dive.SafetyStop = true;
					else dive.SafetyStop = false;

					// TANK VOLUME
					int tank_volume = Connection.getInt16(rows, 54);
					dive.TankSize = tank_volume.ToString();

					// START TANK PRESSURE
					int start_tank_pressure = Connection.getInt16(rows, 57);
					dive.PressureStart  = start_tank_pressure.ToString();

					// STOP TANK PRESSURE
					int stop_tank_pressure = Connection.getInt16(rows, 58);
					dive.PressureEnd  = stop_tank_pressure.ToString();

					dive.LastUpdated = DateTime.Now;

					dives.Add(dive);
				}


				byte drop = rows.GetByte(0);
				con.Close();

			}
			catch (Exception e)
			{
				// Any failure stops reading; dives added before it are still returned, so a caller
				// can get a partial list with no error raised.
				Log.LogEntry(e.Message, "Connection", "RunQuery");
				Console.WriteLine("Error: {0}", e.ToString());
				con.Close();
			}

			return dives;
		}

		/***
		 * processProfile: This method parses a sample field to populate a dive's profile points
		 * 
		 */

		

		private void ProcessProfile(Dive dive, int FILE_ID, string SAMPLE)
		{
			// FILE_ID selects the parser: 85, 93 and 95 use 16-character blocks with depth divided
			// by ten; 97 and 98 use 20-character blocks; 159 uses ProcessNemo. 94, 96 and any
			// unlisted ID leave the profile empty.
			switch (FILE_ID)
			{
				case 85: Process16(dive, SAMPLE);
					break;
				case 93: Process16(dive, SAMPLE);
					break;
				case 95: Process16(dive, SAMPLE);
					break;
				case 97: Process20(dive, SAMPLE);
					break;
				case 98: Process20(dive, SAMPLE );
					break;
				case 159: ProcessNemo(dive, SAMPLE );
					break;
				//  Complex formats below
				case 94: break;
				case 96: break;


			}

		}

		private void Process16(Dive dive, string SAMPLE)
		{
			int totalTime = 0;
			// Consumes SAMPLE in 16-character blocks and reads only the first four characters of
			// each; a trailing remainder shorter than 16 is ignored.
			while (SAMPLE.Length >= 16)
			{
				string block = SAMPLE.Substring(0, 16);
				string depth = block.Substring(0, 4);

				// A block starting "0125" gives depth 12.5. Non-numeric depth text makes
				// float.Parse throw, which ends LoadFile's loop through its catch.
				float depthValue = float.Parse(depth) / 10f;

				// The sample holds no time; each block is placed 20 after the previous one, so the
				// first point is at 20, not 0.
				totalTime += 20;

				ProfilePoint point = new ProfilePoint();
				// Profile.getNextId draws from a shared counter, so each parsed point takes a
				// fresh ID.
				point.ID = Profile.getNextId();
				point.DiveId = dive.ID;
				point.Time = totalTime;
				point.Depth = depthValue;
				point.LastUpdated = DateTime.Now;

				if (point.Time != -1)
				{
					dive.profile.Add(point);
					point = new ProfilePoint();
				}

				// Dropping the consumed block lets the loop condition test the remaining length.
				SAMPLE = SAMPLE.Remove(0, 16);
			}
		}

		private void Process20(Dive dive, string SAMPLE)
		{
			int totalTime = 0;

			while (SAMPLE.Length >= 20)
			{
				string block = SAMPLE.Substring(0, 20);
				string depth = block.Substring(0, 4);

				// Here the four depth characters are used without division, so "0125" gives 125.
				float depthValue = float.Parse(depth);

				totalTime += 20;

				ProfilePoint point = new ProfilePoint();
				point.ID = Profile.getNextId();
				point.DiveId = dive.ID;
				point.Time = totalTime;
				point.Depth = depthValue;
				point.LastUpdated = DateTime.Now;

				if (point.Time != -1)
				{
					dive.profile.Add(point);
					point = new ProfilePoint();
				}

				SAMPLE = SAMPLE.Remove(0, 20);
			}
		}

		private void ProcessNemo(Dive dive, string SAMPLE)
		{
			int totalTime = 0;

			while (SAMPLE.Length >= 16)
			{
				string block = SAMPLE.Substring(0, 16);
				string depth = block.Substring(0, 4);

				float depthValue = float.Parse(depth);

				// Time steps by 4 per 16-character block, and depth digits are used undivided, as
				// in Process20.
				totalTime += 4;

				ProfilePoint point = new ProfilePoint();
				point.ID = Profile.getNextId();
				point.DiveId = dive.ID;
				point.Time = totalTime;
				point.Depth = depthValue;
				point.LastUpdated = DateTime.Now;

				if (point.Time != -1)
				{
					dive.profile.Add(point);
					point = new ProfilePoint();
				}
				SAMPLE = SAMPLE.Remove(0, 16);
			}
		}

		private string ProcessActivity(int activity)
		{
			// Maps the ACTIVITY code to text; -1 and any code outside 0 to 12 give an empty
			// string.
			switch (activity)
			{
				case -1: return "";
				case 0: return "Exploration";
				case 1: return "Club Dive";
				case 2: return "Training";
				case 3: return "With Instructor";
				case 4: return "Night";
				case 5: return "Cave";
				case 6: return "Ice";
				case 7: return "Research";
				case 8: return "Wreck";
				case 9: return "River";
				case 10: return "Current";
				case 11: return "Photography";
				case 12: return "Other";
				default: return "";
			}
		}

		private string ProcessWeather(int weather)
		{
			// Codes 3 and 4 both map to "Showers"; -1 and unknown codes give an empty string.
			switch (weather)
			{
				case -1: return "";
				case 0: return "Sunny";
				case 1: return "Cloudy";
				case 2: return "Misty";
				case 3: return "Showers";
				case 4: return "Showers";
				case 5: return "Snow";
				default: return "";
			}
		}

		private void ProcessWetSuit(Dive dive, int wetsuit)
		{
			// Sets at most one exposure flag; codes other than 0, 1 and 2 leave every flag as it
			// was.
			switch (wetsuit)
			{
				case 0: dive.ExposureWetsuit = true;
					break;
				case 1: dive.ExposureSemiDrysuit = true;
					break;
				case 2: dive.ExposureDrysuit = true;
					break;
			}
		}

		private object[] SplitLine(string line)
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
			return brokenTerms.ToArray();

		}
	}
}
