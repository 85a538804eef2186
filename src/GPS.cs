/*
 * Holds the GPS positions recorded for one dive and keeps them in step with the GPS_tab table. The
 * list is filled lazily by its base class: every accessor calls EnsureLoaded first. New ids come
 * from a counter shared by all instances, which LoadMaxId must seed from the table before
 * getNextId is used. Deleting a position also replaces its handheld mapping in SynchronizeGPS_tab
 * with a pending delete in Delete_tab.
 */
using System;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
	public class GPS : LoadableObjectList
	{
		/// <summary>
		/// Shared by every GPS list, so ids handed out stay unique across dives within one run.
		/// </summary>
		protected static int maxId = 0;

		/// <summary>
		/// Limits the list to GPS_tab rows whose DiveId equals diveId, in ascending Id order.
		/// </summary>
		public GPS(int diveId)
		{
			this.TableName = "GPS_tab";
			this.IdColumnName = "Id";
			this.OrderByColumnName = "Id";
			this.restricted = true;
			this.RestrictionColumnName = "DiveId";
			this.RestrictionValue = diveId;

			Construct(diveId);
		}

		public static int getNextId()
		{
			maxId++;
			return maxId;
		}

		/// <summary>
		/// An empty table makes Max return NULL, so the counter starts at 0 and the first id is 1.
		/// </summary>
		public static void LoadMaxId()
		{
			string statement = "SELECT Max(Id) FROM GPS_tab";

			OleDbConnection conn = new OleDbConnection(Connection.logConnection);
			OleDbDataReader reader = null;
			try
			{
				conn.Open();
				OleDbCommand cmd = new OleDbCommand(statement, conn);
				reader = cmd.ExecuteReader();
				reader.Read();
				if (reader.IsDBNull(0)) maxId = 0;
				else maxId = reader.GetInt32(0);

				reader.Close();
				conn.Close();
			}
			catch (Exception e)
			{
				Log.LogEntry(e.Message, "GPS", "LoadMaxId");
			}
			finally
			{
				if (reader != null) reader.Close();
				conn.Close();
			}
		}

		// Every position the list creates gets this list's ID as its dive id.
		protected override LoadableObject CreateNewObject(int anId)
		{
			return new GPSCoordinate(anId, ID);
		}

		/// <summary>
		/// Deletes the position's row, removes it from memory, and, if it was mapped to a handheld
		/// record, replaces that mapping with a pending delete.
		/// </summary>
		public void DeleteCoordinate(int coordinateId)
		{
			GPSCoordinate aCoordinate = null;
			bool isFinished = false;

			OleDbConnection conn = new OleDbConnection(Connection.logConnection);
			OleDbDataReader reader = null;

			try
			{
				conn.Open();

				OleDbCommand cmd = new OleDbCommand("DELETE FROM GPS_tab WHERE Id=?", conn);
				cmd.Parameters.AddWithValue("Id", coordinateId);
				cmd.ExecuteNonQuery();

				for (int i=0;!isFinished && i<Count;i++)
				{
					aCoordinate = getCoordinate(i);
					if (aCoordinate.ID == coordinateId)
					{
						Remove(aCoordinate);
						aCoordinate = null;
						isFinished = true;
					}
				}

				// see if it is synchronized; only the first mapped handheld id is read
				cmd = new OleDbCommand("SELECT PocketPC FROM SynchronizeGPS_tab WHERE Desktop=?", conn);
				cmd.Parameters.AddWithValue("Desktop", coordinateId);
				reader = cmd.ExecuteReader();
				bool isSynchronized = reader.Read();
				int pid = isSynchronized ? Connection.getInt(reader,0) : 0;
				reader.Close();

				if (isSynchronized)
				{
					cmd = new OleDbCommand("DELETE FROM SynchronizeGPS_tab WHERE Desktop=?", conn);
					cmd.Parameters.AddWithValue("Desktop", coordinateId);
					cmd.ExecuteNonQuery();

					cmd = new OleDbCommand("INSERT INTO Delete_tab VALUES('GPS', ?)", conn);
					cmd.Parameters.AddWithValue("Id", pid);
					cmd.ExecuteNonQuery();
				}
				conn.Close();
			}
			catch (Exception e)
			{
				Log.LogEntry(e.Message, "GPS", "DeleteCoordinate");
				Console.WriteLine("Error: {0}",e);
			}
			finally
			{
				if (reader != null) reader.Close();
				conn.Close();
			}
		}

		/// <summary>
		/// An empty list returns null for any index.
		/// </summary>
		public GPSCoordinate getCoordinate(int i)
		{
			EnsureLoaded();
			if (ListContents.Count > 0)
				return (GPSCoordinate)ListContents[i];
			else
				return null;
		}

		/// <summary>
		/// Linear scan that returns the first position with a matching ID, or null if none matches.
		/// </summary>
		public GPSCoordinate getIDCoordinate(int id)
		{
			EnsureLoaded();
			GPSCoordinate aCoordinate = null;

			for (int i=0; i<Count; i++)
			{
				aCoordinate = getCoordinate(i);
				if (aCoordinate.ID == id) return aCoordinate;
			}

			return null;
		}

		/// <summary>
		/// Copies each position into a new one owned by this list's ID, with a fresh id from
		/// getNextId and the current time as LastUpdated.
		/// </summary>
		public void Duplicate(GPS origGPS)
		{
			for (int i=0;i<origGPS.Count;i++)
			{
				GPSCoordinate origCoordinate = origGPS.getCoordinate(i);

				GPSCoordinate newCoordinate = new GPSCoordinate(-1, this.ID);
				newCoordinate.ProvideNewID(GPS.getNextId());
				newCoordinate.Latitude = origCoordinate.Latitude;
				newCoordinate.Longitude = origCoordinate.Longitude;
				newCoordinate.Comment = origCoordinate.Comment;
				newCoordinate.GPSTime = origCoordinate.GPSTime;
				newCoordinate.LastUpdated = DateTime.Now;
				newCoordinate.Save();

				Add(newCoordinate);
			}
		}
	}
}
