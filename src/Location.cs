/*
 * Represents one row of Locations_tab that belongs to a diver, together with the collection of
 * dive sites for that location, built on the LoadableObject base class. Property getters call
 * EnsureLoaded before reading a field, and setters set isDirty. The overridden doLoad reads the
 * row, and doSave writes it back, choosing InsertLocation or UpdateLocation from isNewObject.
 * SaveToDatabase is a separate save path where the caller picks insert or update and the time
 * stamp is always the current time. SaveToXML appends a location element to a caller's document,
 * and DeleteDiveSite removes a site from memory, from the database and from the sync mapping.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant {
	/// <summary>
	/// Summary description for Location.
	/// </summary>
	public class Location : LoadableObject { 
		protected string mLocation; 
		protected string mCountry; 
		protected string mState; 
		protected DateTime mLastUpdated;
        /// <summary>
        /// Set only by the constructor and the DiverID setter. doLoad does not select DiverID, so
        /// this keeps the constructor's value after loading, and neither UpdateLocation nor the
        /// update branch of SaveToDatabase writes it back.
        /// </summary>
        protected int diverId;

		/// <summary>
		/// Built once in the constructor from the location id and never replaced; doLoad does not
		/// touch it.
		/// </summary>
		protected DiveSites mDiveSites;

        /// <summary>
        /// diverId is stored before Construct runs, so it is already set for anything the base
        /// class does there. The dive-site collection is created last, from the same id.
        /// </summary>
        public Location(int LocationId, int aDiverID){
            this.diverId = aDiverID;
			Construct( LocationId );
			// now load the divesites collection
			this.mDiveSites = new DiveSites( LocationId );
		}

        /// <summary>
        /// The getter calls EnsureLoaded like the others, even though doLoad never changes the
        /// diver id.
        /// </summary>
        public int DiverID
        {
            get
            {
                this.EnsureLoaded();
                return diverId;
            }
            set
            {
                this.isDirty = true;
                this.diverId = value;
            }
        }

        public string location
		{
			get { this.EnsureLoaded(); return mLocation; }
			set { this.isDirty = true; this.mLocation = value; }
		}

		public string Country
		{
			get { this.EnsureLoaded(); return mCountry; }
			set { this.isDirty = true; this.mCountry = value; }
		}

		public string State
		{
			get { this.EnsureLoaded(); return mState; }
			set { this.isDirty = true; this.mState = value; }
		}

		/// <summary>
		/// InsertLocation and UpdateLocation store the value read through this getter, whereas
		/// SaveToDatabase ignores it and stores the current time.
		/// </summary>
		public DateTime LastUpdated
		{
			get { this.EnsureLoaded(); return mLastUpdated; }
			set { this.isDirty = true; this.mLastUpdated = value; }
		}


		public int DiveSitesCount
		{
			get { this.EnsureLoaded(); return this.mDiveSites.Count;  }
		}

		/// <summary>
		/// Unlike the getters above, this passes the index straight to the collection without
		/// EnsureLoaded, so range checking is left to DiveSites.
		/// </summary>
		public DiveSite getDiveSite( int i )
		{
			return this.mDiveSites.getDiveSite( i );
		}

        /// <summary>
        /// add a divesite into the collection
        /// </summary>
		public void AddDiveSite( DiveSite ds )
		{
			this.mDiveSites.Add( ds );
		}

        /// <summary>
        /// remove divesite, and any synchronization records, from the collection 
        /// 
        /// NOTE: this does NOT call EnsureLoaded (i don't know what side effects that 
        /// might have), so if the object has been deleted it won't do anything.
        /// If the object has been deleted, there's a bug in the app already...
        /// </summary>
        public void DeleteDiveSite(int diveSiteId)
        {
            int i;
            DiveSite ds = null;
            bool found = false;
            // The loop stops at the first site whose ID matches, because found turns true and the
            // condition fails on the next check. Removing an element mid-loop therefore never
            // skips or revisits one. With duplicate ids, only the first site is removed from
            // memory.
            for (i = 0; found == false && i < this.mDiveSites.Count; i++)
            {
                ds = this.getDiveSite(i);
                if (ds.ID == diveSiteId)
                {
                    this.mDiveSites.Remove(ds);
                    ds = null;
                    found = true;
                }
            }
            // The database rows are deleted even when no site in memory matched, so the id alone
            // decides what leaves DiveSites_tab.
            try
            {
                String sqlDelete = "DELETE FROM DiveSites_tab WHERE DiveSiteId=" + diveSiteId;
                Connection.RunStatement(sqlDelete);
                // now remove any sync record... note that this breaks the concept 
                // of having separate connections
                sqlDelete = "SELECT COUNT(PocketPC) FROM SynchronizeDiveSites_tab WHERE Desktop=" + diveSiteId;
                // COUNT always yields one row, so Read needs no check here. The PocketPC value is
                // queried only when the count is above zero, which guarantees the second Read
                // finds a row.
                OleDbDataReader rr = Connection.RunQuery(sqlDelete);
                rr.Read();
                int num = Connection.getInt(rr, 0);
                rr.Close();
                if (num > 0)
                {
                    // the SELECT statement
                    sqlDelete = "SELECT PocketPC FROM SynchronizeDiveSites_tab WHERE Desktop=" + diveSiteId;
                    rr = Connection.RunQuery(sqlDelete);
                    rr.Read();
                    // If several mapping rows share this Desktop id, only the first PocketPC id
                    // read is recorded in Delete_tab, while the DELETE below removes all of them.
                    int pocketid = Connection.getInt(rr, 0);
                    rr.Close();

                    sqlDelete = "DELETE FROM SynchronizeDiveSites_tab WHERE Desktop=" + diveSiteId;
                    Connection.RunStatement(sqlDelete);

                    // The mapping is removed first, and then a 'DiveSite' entry carrying the
                    // PocketPC-side id goes into Delete_tab. The deletion stays recorded after the
                    // link between the two ids is gone.
                    sqlDelete = "INSERT INTO Delete_tab VALUES('DiveSite', " + pocketid + ")";
                    Connection.RunStatement(sqlDelete);
                    
                }
            }
            catch (Exception ex)
            {
                // A failure at any step skips the remaining statements. Statements that already
                // ran stay applied, and the exception is logged and printed instead of rethrown.
                String errMsg = "ID:" + diveSiteId + " Exception:" + ex.Message;
                Log.LogEntry(errMsg, "Location", "DeleteDiveSite");
                Console.WriteLine("Error: {0}",
                    ex.ToString());
            }
        }

        /// <summary>
        /// load location from database
        /// </summary>
		protected override void doLoad() {
			// If no row has this Id, Read returns false and every field keeps its previous value,
			// which is null or DateTime.MinValue on a fresh object.
			string sqlQuery = "SELECT Location, State, Country, LastUpdated FROM Locations_tab WHERE Id=" + this.ID;
			OleDbConnection rConn = null;
			try {
                // Each load opens its own connection. Any exception, including a failed open, is
                // logged and swallowed, and the fields are left as they were.
                rConn = new OleDbConnection(Connection.logConnection);
				rConn.Open();
				OleDbCommand com = new OleDbCommand(sqlQuery, rConn);
				OleDbDataReader rr = com.ExecuteReader();
				if (rr.Read()) {
					mLocation = Connection.getString( rr, 0 );
                    mState = Connection.getString(rr, 1);
                    mCountry = Connection.getString(rr, 2);
                    mLastUpdated = Connection.getDate(rr, 3);
                }
                rr.Close();
				rConn.Close();

			} catch(Exception ex) {
				string errMsg = "Location:" + this.ID + " Exception:" + ex.Message;
				Log.LogEntry( errMsg, "Location", "doLoad" );
				string err= ex.ToString();
			} finally {
				if (rConn != null) rConn.Close();
			}
		}

        /// <summary>
        /// save location to database
        /// </summary>
		protected override void doSave() {
			if ( this.isNewObject == true ) 
				this.InsertLocation();
			else 
				this.UpdateLocation();
		}

        /// <summary>
        /// insert location into database
        /// </summary>
		private void InsertLocation() {
			OleDbConnection rConn = null;
			try {
				string topLine = "INSERT INTO Locations_tab (ID, DiverID, Location, State, Country, LastUpdated) VALUES(";
				// Text fields pass through Connection.SQLFix before being placed between single
				// quotes, and the date passes through Connection.DateString. Values follow the
				// column list order, and the ID is written explicitly, so it must be assigned
				// before saving.
				string sqlInsert = topLine + this.ID + ", " 
                    + this.diverId + ", '" 
                    + Connection.SQLFix(this.mLocation) + "', '" 
                    + Connection.SQLFix(this.mState) + "', '" 
                    + Connection.SQLFix(this.mCountry) + "', '"
                    + Connection.DateString(this.LastUpdated) + "')";

				rConn=new OleDbConnection( Connection.logConnection );
				rConn.Open();
				OleDbCommand myCommand = new OleDbCommand(sqlInsert, rConn);
				myCommand.ExecuteNonQuery();
				rConn.Close();
			} catch (Exception ex) {
				string errMsg = "Location:" + this.ID + " Exception:" + ex.Message;
				Log.LogEntry( errMsg, "Location", "InsertLocation" );
				Console.WriteLine("Error: {0}",
					ex.ToString());
			} finally {
				if (rConn != null) rConn.Close();
			}
		}

        /// <summary>
        /// update location in database
        /// </summary>
		private void UpdateLocation() {
			string topLine = "UPDATE Locations_tab SET ";
            string sqlUpdate = topLine + "Location='"
                + Connection.SQLFix(this.mLocation) + "', State='" 
                + Connection.SQLFix(this.mState) + "', Country='"
                + Connection.SQLFix(this.mCountry) + "', LastUpdated='"
                + Connection.DateString(this.mLastUpdated) + "' WHERE Id="
                + this.ID;

            OleDbConnection rConn = null;
            try {
				rConn=new OleDbConnection( Connection.logConnection );
				rConn.Open();
				OleDbCommand myCommand = new OleDbCommand(sqlUpdate, rConn);
				myCommand.ExecuteNonQuery();
				rConn.Close();
			}
			catch (Exception ex)
			{
				string errMsg = "Location:" + this.ID + " Exception:" + ex.Message;
				Log.LogEntry( errMsg, "Location", "UpdateLocation" );
				Console.WriteLine("Error: {0}",
					ex.ToString());
			}
			finally
			{
				if (rConn != null) rConn.Close();
			}
		}

        /// <summary>
        /// Does not consult isNewObject: true inserts and false updates the row with this.ID. Both
        /// branches store DateTime.Now through DateString, and they leave mLastUpdated unchanged.
        /// Fields are read directly without EnsureLoaded. Returns false after logging any exception,
        /// otherwise true.
        /// </summary>
        public bool SaveToDatabase(bool isNew)
        {
            string sqlCommand;

            OleDbConnection rConn = new OleDbConnection(Connection.logConnection);
            try
            {
                rConn.Open();

                if (isNew)
                {
                    string topLine = "INSERT INTO Locations_tab (ID, DiverID, Location, State, Country, LastUpdated) VALUES(";
                    sqlCommand = topLine + this.ID + ", " 
                        + this.diverId + ", '" 
                        + Connection.SQLFix(this.mLocation) + "', '" 
                        + Connection.SQLFix(this.mState) + "', '" 
                        + Connection.SQLFix(this.mCountry) + "', '"
                        + Connection.DateString(DateTime.Now) + "')";
                }
                else
                {
                    String topLine = "UPDATE Locations_tab SET ";
                    sqlCommand = topLine + "Location='"
                        + Connection.SQLFix(this.mLocation) + "', State='"
                        + Connection.SQLFix(this.mState) + "', Country='"
                        + Connection.SQLFix(this.mCountry) + "', LastUpdated='"
                        + Connection.DateString(DateTime.Now) + "' WHERE Id="
                        + this.ID;
                }
                // Every statement built here is written to the error log before it runs.
                Log.LogEntry("SQL: " + sqlCommand, "Locations", "SaveLocation");
                OleDbCommand myCommand = new OleDbCommand(sqlCommand, rConn);
                myCommand.ExecuteNonQuery();
                rConn.Close();
            }
            catch (Exception ex)
            {
                String errMsg = "Location:" + this.ID + " Exception:" + ex.Message;
                Log.LogEntry(errMsg, "Location", "doLoad");
                Console.WriteLine("Error: {0}",
                    ex.ToString());
                rConn.Close();
                return false;
            }
            return true;
        }


        /// <summary>
        /// create XML representation of location
        /// 
        /// NOTE: if Id !=-1, then set the id in the xml node lacation_id, else just reference SELF.ID 
        /// when setting the id in the xml node
        /// </summary>
        public bool SaveToXML(int Id, XmlDocument xDoc, XmlNode xDiversNode)
        {
            // An Id of -1 writes this.ID as location_id; any other value, including 0, is written
            // instead. The location element is attached to its parent before its children are
            // built. If a field is null and ToString throws, the document keeps a partial element
            // and the method returns false.
            XmlNode xLocationNode, xChildNode;
            try
            {
                this.EnsureLoaded();
                // create the location object
                xLocationNode = xDoc.CreateNode(XmlNodeType.Element, "location", null);
                xDiversNode.AppendChild(xLocationNode);

                // create the id node
                xChildNode = xDoc.CreateNode(XmlNodeType.Element, "location_id", null);
                if (Id == -1) xChildNode.InnerText = this.ID.ToString();
                else xChildNode.InnerText = Id.ToString();
                xLocationNode.AppendChild(xChildNode);

                // create the diverid node
                xChildNode = xDoc.CreateNode(XmlNodeType.Element, "diver_id", null);
                xChildNode.InnerText = this.diverId.ToString();
                xLocationNode.AppendChild(xChildNode);

                // create the name node
                xChildNode = xDoc.CreateNode(XmlNodeType.Element, "location_name", null);
                xChildNode.InnerText = this.mLocation.ToString();
                xLocationNode.AppendChild(xChildNode);

                // create the state node
                xChildNode = xDoc.CreateNode(XmlNodeType.Element, "location_state", null);
                xChildNode.InnerText = this.mState.ToString();
                xLocationNode.AppendChild(xChildNode);

                // create the country node
                xChildNode = xDoc.CreateNode(XmlNodeType.Element, "location_country", null);
                xChildNode.InnerText = this.mCountry.ToString();
                xLocationNode.AppendChild(xChildNode);

                // create the lastupdated node
                xChildNode = xDoc.CreateNode(XmlNodeType.Element, "lastupdated", null);
                xChildNode.InnerText = Connection.DateString(this.mLastUpdated);
                xLocationNode.AppendChild(xChildNode);

            }
            catch (Exception ex)
            {
                String errMsg = "Location:" + this.ID + " Exception:" + ex.Message;
                Log.LogEntry(errMsg, "Location", "SaveToXML");
                return false;
            }
            xLocationNode = null;
            xChildNode = null;
            return true;
        }

        /// <summary>
        /// Goes through the location property, so it calls EnsureLoaded and returns null when no
        /// name is loaded.
        /// </summary>
        public override string ToString()
        {
            return this.location;
        }
	}
}
