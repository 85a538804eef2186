/*
 * Lists the dive sites of one location from DiveSites_tab, ordered by name, and hands out new dive
 * site IDs from a static counter. LoadMaxId seeds that counter from the table's highest
 * DiveSiteId, or from 0 when the table is empty. getNextId then returns one above the last value,
 * for example 13 after a maximum of 12.
 */
using System;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
	public class DiveSites : LoadableObjectList
	{
		protected static int maxId = 0;

		public static int getNextId()
		{
			maxId++;
			return (maxId);
		}

		public static void LoadMaxId()
		{
			string query = "SELECT Max(diveSiteId) FROM DiveSites_tab";
			OleDbConnection logConn = null;
			OleDbDataReader reader = null;
			try
			{

                logConn = new OleDbConnection(Connection.logConnection);
                logConn.Open();
                OleDbCommand cmd = new OleDbCommand(query, logConn);
                reader = cmd.ExecuteReader();

                reader.Read();
                if (reader.IsDBNull(0))
                    maxId = 0;
                else
                    maxId = reader.GetInt32(0);

                reader.Close();
                logConn.Close();

            }
            catch (Exception err)
			{
				Log.LogEntry(err.ToString(), "DiveSites", "LoadMaxId");
			}
			finally
			{
				if (reader != null)
					reader.Close();
				if (logConn != null)
					logConn.Close();
			}
		}

		public DiveSites(int locationId)
		{
			TableName = "DiveSites_tab";

			IdColumnName = "DiveSiteId";
			OrderByColumnName = "Name";

			// Limits the list to sites whose LocationId equals the constructor argument.
			this.restricted = true;
			this.RestrictionColumnName = "LocationId";
			this.RestrictionValue = locationId;
		}

		public DiveSite getDiveSite(int i)
		{
			EnsureLoaded();
			return (DiveSite)ListContents[i];
		}

		protected override LoadableObject CreateNewObject(int anId)
		{
			return new DiveSite(anId);
		}

		/// <summary>
		/// Linear search by ID; returns null when no loaded site of this location has that ID.
		/// </summary>
		public DiveSite getIdDiveSite(int diveSiteId)
		{
			EnsureLoaded();

			int i;
			DiveSite aDiveSite = null;

			for (i=0;i<this.Count;i++)
			{
				aDiveSite = getDiveSite(i);
				if (aDiveSite.ID == diveSiteId)
					return aDiveSite;
			}
			return null;
		}
	}
}
