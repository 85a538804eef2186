/*
 * Keeps the list of one diver's locations on top of LoadableObjectList, which gets its table, id
 * column, sort column and diver restriction from the constructor and creates each entry through
 * CreateNewObject. New ids come from a process-wide counter: LoadMaxId seeds it from the highest
 * Id in Locations_tab and getNextId raises it, so LoadMaxId must run before ids are handed out.
 * Lookups by index, id and name load the list first. DeleteLocation removes an entry from memory,
 * the database and the sync mapping, and SaveToXML writes every location under one locations
 * element.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant {
	/// <summary>
	/// Summary description for Locations.
	/// </summary>
	public class Locations : LoadableObjectList {
		/// <summary>
		/// Static, so all Locations instances share one counter. An id handed out is not stored
		/// anywhere until a row is inserted with it.
		/// </summary>
		protected static int maxId = 0;
		protected int maxLocationId;

        /// <summary>
        /// collection used to hold locaiton objects
        /// 
        /// initialize the objects required to maintain this collection
        /// </summary>
        /// <param name="diverID">diver id to restrict objects by</param>
		public Locations( int diverID ) {
			// CreateNewObject passes this list's ID to each Location as its diver id. The diver id
			// given to Construct here therefore becomes each entry's owner, and it also serves as
			// the restriction value.
			this.TableName = "Locations_tab";
			this.IdColumnName = "Id";
			this.OrderByColumnName = "Location";
			this.restricted = true;
			this.RestrictionColumnName = "diverId";
			this.RestrictionValue = diverID;
			this.Construct( diverID );
		}

		/// <summary>
		/// Pre-increments: after LoadMaxId reads a maximum of 7, successive calls return 8, 9, 10.
		/// Without LoadMaxId, numbering starts at 1.
		/// </summary>
		public static int getNextId() {
			maxId++;
			return maxId;
		}

		public static void LoadMaxId() {
			string sqlQuery = "SELECT Max(Id) FROM Locations_tab";
			OleDbConnection rConn = null;

			try {
                rConn = new OleDbConnection(Connection.logConnection);
				rConn.Open();
				OleDbCommand myCommand = new OleDbCommand(sqlQuery, rConn);
				OleDbDataReader rr = myCommand.ExecuteReader();
				rr.Read();
				// An empty table makes Max return NULL, which gives 0, so the first new id is 1.
				// On any exception maxId keeps its old value.
				if (rr.IsDBNull(0)) {
					maxId = 0;
				}
				else maxId = rr.GetInt32(0);

				rr.Close();
				rConn.Close();
			} catch (Exception exp) {
				Log.LogEntry( "Exception:" + exp.Message, "Locations", "LoadMaxId" );
			} finally {
				if (rConn != null) rConn.Close();
			}
		}

		protected override LoadableObject CreateNewObject( int anId ) {
			return new Location( anId, this.ID );
		}

        /// <summary>
        /// delete a location from the database
        /// </summary>
        /// <param name="locationId">locationid to delete</param>
        public void DeleteLocation(int locationId)
        {
            int i;
            string sqlCommand;
            OleDbConnection rConn = null;
            OleDbCommand myCommand;

            Location Clocation = null;
            // find location object in the collection
            bool found = false;
            // Removes only the first entry with a matching ID. The database statements below run
            // even when nothing matched in memory.
            for (i = 0; found == false && i < this.Count; i++)
            {
                Clocation = this.getLocation(i);
                if (Clocation.ID == locationId)
                {
                    Clocation = this.getLocation(i);
                    this.Remove(Clocation);
                    Clocation = null;
                    found = true;
                }
            }

            // now delete it from the table as well
            try
            {
                sqlCommand = "DELETE FROM Locations_tab WHERE Id=" + locationId;
                rConn = new OleDbConnection(Connection.logConnection);
                rConn.Open();
                myCommand = new OleDbCommand(sqlCommand, rConn);
                myCommand.ExecuteNonQuery();

                sqlCommand = "DELETE FROM DiveSites_tab WHERE LocationID=" + locationId;
                rConn.Close();
                rConn = new OleDbConnection(Connection.logConnection);
                rConn.Open();
                myCommand = new OleDbCommand(sqlCommand, rConn);
                myCommand.ExecuteNonQuery();


                // now remove any sync record... note that this breaks the concept 
                // of having separate connections
                sqlCommand = "SELECT COUNT(PocketPC) FROM SynchronizeLocations_tab WHERE Desktop=" + locationId;
                // Sync cleanup works as in Location.DeleteDiveSite, but it tags the Delete_tab
                // entry as 'Location'. Only the first PocketPC id is recorded when several mapping
                // rows exist.
                OleDbDataReader rr = Connection.RunQuery(sqlCommand);
                rr.Read();
                int num = Connection.getInt(rr, 0);
                rr.Close();
                if (num > 0)
                {
                    // the SELECT statement
                    sqlCommand = "SELECT PocketPC FROM SynchronizeLocations_tab WHERE Desktop=" + locationId;
                    myCommand = new OleDbCommand(sqlCommand, rConn);
                    rr = myCommand.ExecuteReader();
                    rr.Read();
                    int pocketid = Connection.getInt(rr, 0);
                    rr.Close();

                    sqlCommand = "DELETE FROM SynchronizeLocations_tab WHERE Desktop=" + locationId;
                    Connection.RunStatement(sqlCommand);

                    sqlCommand = "INSERT INTO Delete_tab VALUES('Location', " + pocketid + ")";
                    Connection.RunStatement(sqlCommand);

                }

                rConn.Close();
            }
            catch (Exception ex)
            {
                // A failure skips the remaining statements and is logged and printed, not
                // rethrown. Statements already run stay applied.
                string errMsg = "Location:" + ID + " Exception:" + ex.Message;
                Log.LogEntry(errMsg, "Location", "DeleteLocation");
                Console.WriteLine("Error: {0}",
                    ex.ToString());
            }
            finally
            {
                if (rConn != null) rConn.Close();
            }
        }

        /// <summary>
        /// Sets none of the table settings, so such a list is tied to no table or diver.
        /// </summary>
        public Locations()
        {
        }



        /// <summary>
        /// find location that is at the index in the list,
        /// first ensure that the collection is loaded from database
        /// </summary>
        /// <param name="i">index to retrieve location for</param>
        /// <returns>location</returns>
		public Location getLocation( int i )
		{			
            // The index is not range checked here, so an invalid index throws from the underlying
            // list.
            this.EnsureLoaded();
			return ( Location ) this.ListContents[i];
		}

        /// <summary>
        /// find location that matches the id, first ensure that the collection is loaded from database
        /// </summary>
        /// <param name="id">id of objec to find</param>
        /// <returns>locaitonbject with that id or null</returns>
		public Location getIDLocation( int id )
		{
            // A linear scan that returns the first entry with the given ID, or null when none
            // matches.
            this.EnsureLoaded();
			Location l = null;
			for ( int i = 0; i < this.Count; i++ ) 
			{
				l = ( Location ) this.ListContents[i];
				if ( l.ID == id ) return l;
			}
			return null;
		}

        /// <summary>
        /// determines if the name of location passed in exists. first ensures 
        /// that the collection is loaded from database
        /// </summary>
        /// <param name="sLocation">name of the location</param>
        /// <returns>true if it exists</returns>
		public bool LocationExists( string sLocation )
		{
			// Uses exact, case-sensitive comparison. Reading each name calls that Location's
			// EnsureLoaded, so one check can load every location row in turn.
			this.EnsureLoaded();
			int i=0;
			Location l = null;
			bool ret = false;
			for ( ; i < this.Count && ret == false; i++ ) 
			{
				l = ( Location ) this.ListContents[i];
				if ( l.location == sLocation ) ret = true;
			}
			return ret;
		}

        /// <summary>
        /// create the locations, and related inner elements, xml structures
        /// </summary>
        /// <param name="xDoc">sharedcopy of xmldom to add to</param>
        /// <param name="xDiversNode">parent node to add to just in case want to add more data structures later</param>
        public void SaveToXML(XmlDocument xDoc, XmlNode xDiversNode)
        {
            /* saves as: <locations>
             *              <location></location>
             *              <location></location>
             *              <location></location>
             *           </locations>
             */
            this.EnsureLoaded();

            // create locations node
            XmlNode xLocationsNode = xDoc.CreateNode(XmlNodeType.Element, "locations", null);
            xDiversNode.AppendChild(xLocationsNode);
            // Passing -1 makes each location write its own ID. A location that fails is logged
            // inside Location.SaveToXML, and the loop carries on with the rest.
            foreach (Location l in this.ListContents)
            {
                l.SaveToXML(-1, xDoc, xLocationsNode);
            }
        }
	}
}
