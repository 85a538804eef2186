/*
 * Holds the kits of one diver as a list restricted on DiveKit_tab's diverId column, ordered by
 * Type, with DiveKit items created through CreateNewObject. A class-wide counter hands out new kit
 * ids: LoadMaxId seeds it from the table and getNextId increments it, so LoadMaxId must run before
 * the first getNextId. DeleteDiveKit removes a kit and its service history from the list and the
 * database. If the kit had been synced to a handheld, it also records the deletion for the next
 * sync. SaveToXML writes every kit under a kits element.
 */
using System;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant
{

	/// <summary>
	/// Summary description for DiveKits.
	/// </summary>
	public class DiveKits : LoadableObjectList
	{
		/// <summary>
		/// Static, so one counter serves every DiveKits instance.
		/// </summary>
		protected static int maxId = 0;
		public DiveKits()
		{
		}

        public DiveKits(int diverID)
        {
            TableName = "DiveKit_tab";
            IdColumnName = "Id";
            OrderByColumnName = "Type";
            restricted = true;
            RestrictionColumnName = "diverId";
            RestrictionValue = diverID;
            Construct(diverID);
        }

        /// <summary>
        /// If LoadMaxId found 41, successive calls return 42 and then 43. If LoadMaxId never ran,
        /// the first call returns 1.
        /// </summary>
        public static int getNextId()
        {
            maxId++;
            return maxId;
        }
        
        public static void LoadMaxId()
		{
			string sql;

			sql = "SELECT Max(Id) FROM DiveKit_tab";
			
			OleDbConnection myConnection = null;
			try
			{
				OleDbCommand myCommand;
				OleDbDataReader myReader;
				myConnection = new OleDbConnection(Connection.logConnection);
				myConnection.Open();
				myCommand = new OleDbCommand(sql, myConnection);
				myReader = myCommand.ExecuteReader();
				myReader.Read();


				// Max over an empty table yields NULL, which maps to 0, so the first new id is 1.
				if(myReader.IsDBNull(0))
				{
					maxId = 0;
				}
				else
					maxId = myReader.GetInt32(0);
				
				myReader.Close();
				myConnection.Close();
			}
			finally
			{
				if (myConnection != null)
					myConnection.Close();
			}
		}

		/// <summary>
		/// i is a position in the list sorted by Type, not a kit ID.
		/// </summary>
		public DiveKit getDiveKit(int i)
		{
			EnsureLoaded();
			return (DiveKit)ListContents[i];
		}

		/// <summary>
		/// Scans the list in order and matches on ID; returns null when no kit matches.
		/// </summary>
		public DiveKit getIDDiveKit(int id)
		{
			EnsureLoaded();
			System.Int32 i;
			DiveKit d = null;
			for(i = 0; i<Count; i ++)
			{
				d = (DiveKit)ListContents[i];
				if (d.ID == id)
				{
					//--- Found it - return it.
					return d;
				}
			}
			return null;
		}

 		protected override LoadableObject CreateNewObject (int anId) 
		{
			// The list's own ID is passed as each new kit's diver id.
			return new DiveKit(anId, ID);
		}

		public void DeleteDiveKit(int KitId)
		{
			int i = 0;

			string sql;
			DiveKit d = null;
			bool found = false;
			
			// The !found test ends the scan once the kit has been removed, so the loop stops
			// before walking a list that has just shrunk.
			for(i = 0; (!found && (i < Count)) ; i ++)
			{
				d = getDiveKit(i);
				if (d.ID == KitId)
				{
					//--- Found it - delete it.
					d = (DiveKit)getDiveKit(i);

					//--- First, remove any service history ...
					KitServiceHistories hs = new KitServiceHistories(d.ID);
					//--- MUST count from highest to lowest as we are removing items from the list otherwise.
					for(int x = hs.Count - 1; x >= 0; x --)
					{ //--- for loop
						KitServiceHistory h = hs.getHistory(x);
						hs.DeleteServiceHistory(h.ID);
					} //--- end of for loop

					Remove(d);
					d = null;
					found = true;
				}
			}
			OleDbConnection myConnection = null;
			OleDbCommand	myCommand;
			OleDbDataReader myReader;
			
			try
			{
				// Runs even when KitId was not in the loaded list, so the database row is removed
				// either way.
				sql = "DELETE FROM DiveKit_tab WHERE Id=" + KitId;
				myConnection = new OleDbConnection(Connection.logConnection);
				myConnection.Open();
				myCommand = new OleDbCommand(sql, myConnection);
				myCommand.ExecuteNonQuery();

				//--- check to see if it has been pushed to a PPC ... if it has, then record the deletion for it
				sql =  "SELECT COUNT(PocketPC) FROM SynchronizeDiveKit_tab " +
					"WHERE Desktop=" + KitId;
				myCommand = new OleDbCommand(sql, myConnection);
				myReader = myCommand.ExecuteReader();
				myReader.Read();
				// A count above zero means a handheld copy exists. Only the first PocketPC id is
				// read below, while the DELETE clears every mapping row for this kit.
				int count = Connection.getInt(myReader, 0);
				myReader.Close();
				if (count > 0)
				{
					sql =  "SELECT PocketPC FROM SynchronizeDiveKit_tab " +
						"WHERE Desktop=" + KitId;
					myCommand = new OleDbCommand(sql, myConnection);
					myReader = myCommand.ExecuteReader();
					myReader.Read();
					int pocketPCId = Connection.getInt(myReader, 0);
					myReader.Close();
					sql =  "DELETE FROM SynchronizeDiveKit_tab WHERE " +
						"Desktop=" + KitId;
					Connection.RunStatement(sql);
					// Stores the handheld-side id, not KitId, because the mapping row that linked
					// the two ids has just been deleted.
					sql = "INSERT INTO Delete_tab VALUES('Kit', " + pocketPCId + ")";
					Connection.RunStatement(sql);
				}

				myConnection.Close();
			}
			catch(Exception ex)
			{
                Log.LogEntry( "ID:" + ID + ex.Message, "DiveKits", "DeleteDiveKit");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				if (myConnection != null)
					myConnection.Close();
			}
		}

		public void SaveToXML(XmlDocument xDoc, XmlNode xDiversNode)
		{
			EnsureLoaded();
			XmlNode rootNode;
			rootNode = xDoc.CreateNode(XmlNodeType.Element, "kits", null);
			xDiversNode.AppendChild(rootNode); 

			foreach (DiveKit diveKit in ListContents)
			{
				// Passing -1 keeps each kit's own ID as its KitId.
				diveKit.SaveToXML(-1, xDoc, rootNode);
			}


		}

	}
}
