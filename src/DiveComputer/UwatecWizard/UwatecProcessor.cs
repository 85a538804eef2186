/*
 * Reads the dives of a SmartTrak log (.slg) through OLE DB and turns each into a Dive owned by the
 * current diver. The log keeps one row per dive in the table Dives, which points to the dive's
 * site (table Site, whose row points to its Location) and first tank (table Tank); the dive's
 * buddies are rows of Buddy tied to it by rows of BuddyRelation. Values in the log are metric
 * (metres, degrees Celsius, bar, litres, kilograms); the time in, the duration and the surface
 * interval are Date/Time values of which only the time of day counts. The binary column Profile
 * holds the dive computer's own sample records, which ProcessProfile decodes for the Smart and
 * Galileo models; Log holds the computer's dive header, whose length tells those apart from dives
 * brought in from older computers. IsValidFile is the quick probe run before loading: both
 * queries LoadFile runs must succeed on the file. Dive and profile-point IDs come from the shared
 * counters in formMain.dives and Profile, so every load uses up new IDs.
 */
using System;
using System.Collections;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant.DiveComputer.UwatecWizard
{

	/// <summary>
	/// Holds no state; each call opens and closes its own connection, so the wizard's pages share
	/// one instance.
	/// </summary>
	public class UwatecProcessor : IDiveFileReader
	{
		// Columns are read by ordinal, so each index in LoadFile is a position in this list.
		private const string diveQuery = "SELECT Dives.Idx, Dives.[Date], Dives.InTime, Dives.Intval, Dives.Duration, "
			+ "Dives.MaxDepth, Dives.Visibility, Dives.Weight, Dives.PStart1, Dives.PEnd1, Dives.AirTemp, "
			+ "Dives.MinWaterTemp, Dives.MaxWaterTemp, Dives.Remarks, Dives.DCModel, Dives.[Log], Dives.Profile, "
			+ "Site.[Text], Location.[Text], Tank.[Size] "
			+ "FROM ((Dives LEFT JOIN Site ON Dives.SiteIdx = Site.Idx) "
			+ "LEFT JOIN Location ON Site.LocationIdx = Location.Idx) "
			+ "LEFT JOIN Tank ON Dives.TankIdx1 = Tank.Idx "
			+ "ORDER BY Dives.[Date], Dives.InTime";

		private const string buddyQuery = "SELECT Buddy.[Text] FROM BuddyRelation INNER JOIN Buddy ON BuddyRelation.Idx = Buddy.Idx "
			+ "WHERE BuddyRelation.DiveIdx = ? ORDER BY Buddy.[Text]";

		// The sample records of each kind of computer, listed in the order of the number their
		// type bits give. Each is a letter for what it holds (d a change of depth, p a change of
		// tank pressure and of depth, D an absolute depth, T a count of samples repeating the last
		// one, s eight bytes to pass over, n a count of bytes to pass over, x anything else) and the
		// number of whole bytes that follow the byte the type bits end in.
		private static readonly string[] smartPro = { "d0", "x0", "T0", "x0", "d1", "x1", "D2", "x2" };
		private static readonly string[] aladinTec = { "d0", "x0", "T0", "x0", "d1", "x1", "D2", "x2", "x0" };
		private static readonly string[] smartCom = { "p1", "x0", "x0", "x1", "d1", "x1", "x1", "T1", "D2", "x2", "x2", "x1" };
		private static readonly string[] smartTec = { "p1", "x0", "x0", "x1", "d1", "x1", "x1", "T1", "D2", "x2", "x2", "x2", "x2", "x1" };
		private static readonly string[] galileo = { "d0", "x0", "x0", "x0", "T0", "x0", "x0", "x1", "D2", "x1",
			"x2", "x2", "x2", "x2", "x1", "x2", "x1", "s0", "n1" };

		public UwatecProcessor()
		{

		}

		public bool IsValidFile(string filename)
		{
			string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filename + ";User ID=Admin;Password=";

			OleDbConnection con = null;

			try
			{
				con = new OleDbConnection(connectionString);
				con.Open();

				// A file without Dives, Site, Location or Tank or one of the columns fails here.
				OleDbCommand command = new OleDbCommand(diveQuery, con);
				OleDbDataReader rows = command.ExecuteReader();
				rows.Close();

				// And one without the Buddy or BuddyRelation table fails here.
				command = new OleDbCommand(buddyQuery, con);
				command.Parameters.AddWithValue("?", -1);
				rows = command.ExecuteReader();
				rows.Close();

				con.Close();
				return true;
			}
			catch (Exception e)
			{
				Log.LogEntry(e.Message, "UwatecProcessor", "IsValidFile");
				con.Close();
				return false;
			}
		}

		/***
		 * LoadFile: This method will load the specified file and return an array with the dives
		 * it holds, each with its profile points, none of them saved.
		 */
		public ArrayList LoadFile(string filename)
		{
			// Every imported dive belongs to the diver currently selected in the main form.
			Diver activeDiver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());

			ArrayList dives = new ArrayList();
			string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filename + ";User ID=Admin;Password=";

			OleDbConnection con = null;

			try
			{
				con = new OleDbConnection(connectionString);
				OleDbCommand command = new OleDbCommand(diveQuery, con);
				con.Open();
				OleDbDataReader rows = command.ExecuteReader();

				while (rows.Read())
				{
					Dive dive = new Dive(-1, activeDiver.ID);
					// The real ID must be assigned before the profile is read, because every
					// profile point copies dive.ID as its DiveId.
					dive.ProvideNewID(formMain.dives.getNextDiveId());

					// Date gives the day and InTime the time in, unpadded as the Mares reader gives it
					DateTime start = Connection.getDate(rows, 1).Date + GetTime(rows, 2);
					dive.DiveDate = start.Date;
					dive.TimeInHours = start.Hour.ToString();
					dive.TimeInMinutes = start.Minute.ToString();

					// Intval: the surface interval before the dive
					TimeSpan interval = GetTime(rows, 3);
					dive.SurfaceIntervalHours = interval.Hours.ToString();
					dive.SurfaceIntervalMinutes = interval.Minutes.ToString();

					// Duration: time out, and the bottom time in minutes
					TimeSpan duration = GetTime(rows, 4);
					DateTime end = start + duration;
					dive.TimeOutHours = end.Hour.ToString();
					dive.TimeOutMinutes = end.Minute.ToString();
					int time = (int) duration.TotalMinutes;
					dive.TimeBottomHours = (time / 60).ToString();
					dive.TimeBottomMinutes = (time % 60).ToString();
					dive.ABT = time.ToString();
					dive.TBT = time.ToString();

					dive.Depth = Connection.getFloat(rows, 5).ToString();
					dive.Visibility = Connection.getFloat(rows, 6).ToString();
					dive.Weight = Connection.getFloat(rows, 7).ToString();

					// The dive log keeps pressures and tank sizes as whole numbers.
					dive.PressureStart = ((int) Connection.getDouble(rows, 8)).ToString();
					dive.PressureEnd = ((int) Connection.getDouble(rows, 9)).ToString();
					dive.TankSize = ((int) Connection.getDouble(rows, 19)).ToString();

					// The coldest water is taken as the bottom's and the warmest as the surface's.
					dive.TemperatureAir = Connection.getFloat(rows, 10).ToString();
					dive.TemperatureBottom = Connection.getFloat(rows, 11).ToString();
					dive.TemperatureSurface = Connection.getFloat(rows, 12).ToString();

					dive.Comment = Connection.getString(rows, 13);
					dive.Site = Connection.getString(rows, 17);
					dive.Location = Connection.getString(rows, 18);
					dive.DiveBuddy = GetBuddies(con, Connection.getInt(rows, 0));

					// A Smart or Galileo dive keeps a header of 20 bytes or more in Log; a dive
					// brought in from an older computer keeps a shorter one, or none, and records
					// of another layout, which are not read.
					if (GetBytes(rows, 15).Length >= 20)
						ProcessProfile(dive, Connection.getInt(rows, 14) & 0xFF, GetBytes(rows, 16));

					dive.LastUpdated = DateTime.Now;

					dives.Add(dive);
				}

				rows.Close();
				con.Close();
			}
			catch (Exception e)
			{
				// Any failure stops reading; dives added before it are still returned.
				Log.LogEntry(e.Message, "UwatecProcessor", "LoadFile");
				con.Close();
			}

			return dives;
		}

		// A time column's time of day; an empty column gives no time.
		private static TimeSpan GetTime(OleDbDataReader rows, int pos)
		{
			return rows.IsDBNull(pos) ? TimeSpan.Zero : rows.GetDateTime(pos).TimeOfDay;
		}

		// A binary column's bytes; an empty column gives none.
		private static byte[] GetBytes(OleDbDataReader rows, int pos)
		{
			return rows.IsDBNull(pos) ? new byte[0] : (byte[]) rows.GetValue(pos);
		}

		/***
		 * GetBuddies: the names of the dive's buddies, joined by commas.
		 */
		private string GetBuddies(OleDbConnection con, int diveIdx)
		{
			OleDbCommand command = new OleDbCommand(buddyQuery, con);
			command.Parameters.AddWithValue("?", diveIdx);
			OleDbDataReader buddies = command.ExecuteReader();

			string names = "";
			while (buddies.Read())
			{
				if (names != "") names += ", ";
				names += Connection.getString(buddies, 0);
			}
			buddies.Close();
			return names;
		}

		/***
		 * ProcessProfile: decodes the sample records of the Profile column, a stream of records
		 * each starting with type bits, and adds one profile point per sample. The computer takes a
		 * sample every 4 seconds, the first at 0; its depth is counted in steps of 2 mbar of water
		 * pressure (1/50 m) from the first absolute depth, taken at the surface, and no point is
		 * added before that one. A model without a known record layout gets no profile; a record
		 * that does not fit ends the profile.
		 */
		private void ProcessProfile(Dive dive, int model, byte[] data)
		{
			string[] table;
			switch (model)
			{
				case 0x10: table = smartPro; break;
				case 0x11: case 0x19: table = galileo; break;
				case 0x12: case 0x13: table = aladinTec; break;
				case 0x14: table = smartCom; break;
				case 0x18: case 0x1C: table = smartTec; break;
				default: return;
			}

			int offset = 0, time = 0, depth = 0, surface = 0;
			bool calibrated = false;
			while (offset < data.Length)
			{
				// Galileo type bits are 0, 100, 1xxx (x not all ones) or 1111 xxxx; the others are
				// a run of ones, as many as the record's number, and a zero.
				int id = 0, typeBits;
				if (table == galileo)
				{
					int b = data[offset];
					if ((b & 0x80) == 0) id = 0;
					else if ((b & 0xE0) == 0x80) id = 1;
					else if ((b & 0xF0) != 0xF0) id = (b & 0x70) >> 4;
					else id = (b & 0x0F) + 7;
					typeBits = id == 0 ? 1 : id == 1 ? 3 : id < 7 ? 4 : 8;
				}
				else
				{
					while (offset + id / 8 < data.Length && (data[offset + id / 8] & (0x80 >> id % 8)) != 0)
						id++;
					typeBits = id + 1;
				}
				if (id >= table.Length) break;
				char kind = table[id][0];
				int extra = table[id][1] - '0';
				if (offset + (typeBits + 7) / 8 + extra > data.Length) break;

				// The value: the bits after the type bits in their last byte (not for an absolute
				// depth, which the following bytes alone hold), then the following bytes.
				offset += typeBits / 8;
				int value = 0, bits = 0;
				if (typeBits % 8 != 0)
				{
					if (kind != 'D')
					{
						bits = 8 - typeBits % 8;
						value = data[offset] & (0xFF >> (typeBits % 8));
					}
					offset++;
				}
				for (int i = 0; i < extra; i++)
				{
					value = (value << 8) | data[offset++];
					bits += 8;
				}
				// A change is a two's complement number of as many bits as the value has.
				int change = bits > 0 && (value & (1 << (bits - 1))) != 0 ? value - (1 << bits) : value;

				int samples = 0;
				switch (kind)
				{
					case 'd': depth += change; samples = 1; break;
					case 'p': depth += (sbyte) (value & 0xFF); samples = 1; break;
					case 'D':
						depth = value;
						if (!calibrated) surface = value;
						calibrated = true;
						samples = 1;
						break;
					case 'T': samples = value; break;
					case 's': offset += 8; break;
					case 'n':
						if (value == 0) return;
						offset += value - 1;
						break;
				}

				for (; samples > 0; samples--)
				{
					if (calibrated)
					{
						ProfilePoint point = new ProfilePoint();
						point.ID = Profile.getNextId();
						point.DiveId = dive.ID;
						point.Time = time;
						point.Depth = (depth - surface) / 50f;
						point.LastUpdated = DateTime.Now;
						dive.profile.Add(point);
					}
					time += 4;
				}
			}
		}
	}
}
