/*
 * Reads the dives of a Dive Manager 2.x log database through OLE DB and turns each into a Dive
 * owned by the current diver. The log keeps every item in the table Items, a dive being a row of
 * Type 33 whose custom columns hold the log fields; the depth samples of a dive are rows of the
 * table Samples with the dive's ItemID, taken in SampleNo order, one every i_custom4 seconds.
 * Values in the log are metric (metres, seconds). IsValidFile is the quick probe run before
 * loading: both queries LoadFile runs must succeed on the file. LoadFile walks the dive rows in
 * start-time order and adds each dive's profile points; dive and profile-point IDs come from the
 * shared counters in formMain.dives and Profile, so every load uses up new IDs.
 */
using System;
using System.Collections;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant.DiveComputer.SuuntoDiveManagerWizard
{

	/// <summary>
	/// Holds no state; each call opens and closes its own connection, so the wizard's pages share
	/// one instance.
	/// </summary>
	public class SuuntoProcessor : IDiveFileReader
	{
		// Columns are read by ordinal, so each index in LoadFile is a position in this list.
		private const string diveQuery = "SELECT ItemID, StartTime, DiveTime, Memo, t_custom3, t_custom4, t_custom8, "
			+ "t_custom10, t_custom11, d_custom1, d_custom9, d_custom11, i_custom4 "
			+ "FROM Items WHERE Type = 33 ORDER BY StartTime";

		private const string sampleQuery = "SELECT Depth FROM Samples WHERE ItemID = ? ORDER BY SampleNo";

		public SuuntoProcessor()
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

				// A file without the Items table or one of the dive columns fails here.
				OleDbCommand command = new OleDbCommand(diveQuery, con);
				OleDbDataReader rows = command.ExecuteReader();
				rows.Close();

				// And one without the Samples table fails here.
				command = new OleDbCommand(sampleQuery, con);
				command.Parameters.AddWithValue("?", -1);
				rows = command.ExecuteReader();
				rows.Close();

				con.Close();
				return true;
			}
			catch (Exception e)
			{
				Log.LogEntry(e.Message, "SuuntoProcessor", "IsValidFile");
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

					// StartTime: date and unpadded time in, as the Mares reader gives them
					DateTime start = Connection.getDate(rows, 1);
					dive.DiveDate = start.Date;
					dive.TimeInHours = start.Hour.ToString();
					dive.TimeInMinutes = start.Minute.ToString();

					// DiveTime in seconds: time out, and the bottom time in minutes
					int seconds = Connection.getInt(rows, 2);
					DateTime end = start.AddSeconds(seconds);
					dive.TimeOutHours = end.Hour.ToString();
					dive.TimeOutMinutes = end.Minute.ToString();
					int time = seconds / 60;
					dive.TimeBottomHours = (time / 60).ToString();
					dive.TimeBottomMinutes = (time % 60).ToString();
					dive.ABT = time.ToString();
					dive.TBT = time.ToString();

					dive.Comment = Connection.getString(rows, 3);
					dive.Location = Connection.getString(rows, 4);
					dive.Site = Connection.getString(rows, 5);
					dive.DiveBuddy = Connection.getString(rows, 6);
					dive.Visibility = Connection.getString(rows, 7);
					dive.Weather = Connection.getString(rows, 8);

					// d_custom1: surface interval in seconds
					int interval = (int) Connection.getDouble(rows, 9);
					dive.SurfaceIntervalHours = (interval / 3600).ToString();
					dive.SurfaceIntervalMinutes = (interval % 3600 / 60).ToString();

					// d_custom9: maximum depth in metres; d_custom11: cylinder size
					dive.Depth = Connection.getDouble(rows, 10).ToString();
					dive.TankSize = Connection.getDouble(rows, 11).ToString();

					// i_custom4: seconds between two depth samples
					ProcessProfile(con, dive, Connection.getInt(rows, 0), Connection.getInt(rows, 12));

					dive.LastUpdated = DateTime.Now;

					dives.Add(dive);
				}

				rows.Close();
				con.Close();
			}
			catch (Exception e)
			{
				// Any failure stops reading; dives added before it are still returned.
				Log.LogEntry(e.Message, "SuuntoProcessor", "LoadFile");
				con.Close();
			}

			return dives;
		}

		/***
		 * ProcessProfile: adds one profile point per depth sample of the dive, the first one
		 * sample rate seconds after the start and each next one sample rate seconds later.
		 */
		private void ProcessProfile(OleDbConnection con, Dive dive, int itemId, int sampleRate)
		{
			OleDbCommand command = new OleDbCommand(sampleQuery, con);
			command.Parameters.AddWithValue("?", itemId);
			OleDbDataReader samples = command.ExecuteReader();

			int totalTime = 0;
			while (samples.Read())
			{
				totalTime += sampleRate;

				ProfilePoint point = new ProfilePoint();
				point.ID = Profile.getNextId();
				point.DiveId = dive.ID;
				point.Time = totalTime;
				point.Depth = Connection.getFloat(samples, 0);
				point.LastUpdated = DateTime.Now;
				dive.profile.Add(point);
			}
			samples.Close();
		}
	}
}
