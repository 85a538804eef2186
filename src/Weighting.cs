/*
 * Two classes keep ballast-weight rows in Weight_tab: Weighting holds one row and Weightings holds
 * the rows for one diver. Each Weighting getter calls EnsureLoaded before returning its field,
 * doLoad fills the fields by ID, and doSave writes them back as an INSERT or UPDATE depending on
 * isNewObject. SaveToDatabase is a second write path where the caller picks insert or update and
 * LastUpdated is stamped with the current time. Weightings filters the table by DiverId, builds
 * each Weighting through CreateNewObject, and hands out new IDs from a static counter that
 * LoadMaxId seeds. DeleteWeighting drops a record from the list and the table and, if it was
 * synchronized, writes its handheld id to Delete_tab.
 */
using System;
using System.Data.OleDb;
using System.Xml;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// One Weight_tab row keyed by the inherited ID; every setter marks isDirty, even when the new
	/// value equals the old one.
	/// </summary>
	public class Weighting : LoadableObject
	{
        #region Member Variables 
        /// <summary>
        /// Set only by the constructor or the DiverID setter; doLoad never reads DiverId back from
        /// the table.
        /// </summary>
        int mDiverID;
        protected string mType;
        protected string mCondition;
        /// <summary>
        /// Kept as text, so the amount and any unit are whatever string the caller stored.
        /// </summary>
        protected string mWeight;
        protected DateTime mLastUpdated;

        
        #endregion Member Variables

        #region Constructor

        /// <summary>
        /// mDiverID is assigned before Construct runs, so it is already in place for anything
        /// Construct triggers.
        /// </summary>
        public Weighting (int weightingID, int diverId)
        {
            mDiverID = diverId;
            Construct (weightingID);
        }
        #endregion Constructor

        #region Methods

        #region Properties Methods

        public int DiverID
        {
            get { EnsureLoaded(); return mDiverID;}
            set { isDirty = true; mDiverID = value; }
        }

        public string Type
        {
            get { EnsureLoaded(); return mType; }
            set { isDirty = true; mType = value; }
        }

        public string Condition
        {
            get { EnsureLoaded(); return mCondition; }
            set { isDirty = true; mCondition = value; }
        }

        public string Weight
        {
            get { EnsureLoaded(); return mWeight; }
            set { isDirty = true; mWeight = value; }
        }

        public DateTime LastUpdated
        {
            get { EnsureLoaded(); return mLastUpdated; }
            set { isDirty = true; mLastUpdated = value; }
        }
 
        #endregion Properties Methods

        #region Loading and Saving Methods

        /// <summary>
        /// Only Type, Condition, Weight and LastUpdated are read; if no row matches ID the fields
        /// keep their current values, and any exception is logged and swallowed.
        /// </summary>
        protected override void doLoad()
        {
            string sSql;
            OleDbConnection objConn = new OleDbConnection(Connection.logConnection);  

            OleDbDataReader objReader = null;
            try
            {
                objConn.Open();
                sSql = "SELECT Type, Condition, Weight, LastUpdated FROM Weight_tab WHERE ID=" + ID;
                OleDbCommand objCommand = new OleDbCommand(sSql, objConn);
                objReader = objCommand.ExecuteReader();
                // Only the first row is read, so ID is expected to be unique in Weight_tab.
                if(objReader.Read())
                {
                    mType = Connection.getString(objReader, 0);
                    mCondition = Connection.getString(objReader, 1);
                    mWeight = Connection.getString(objReader, 2);
                    mLastUpdated = Connection.getDate(objReader, 3);
                }
                objReader.Close();
                objConn.Close();
            }
            catch(Exception ex)
            {
                Log.LogEntry("Exception:" + ex.Message, "Weighting", "doLoad");
                if (objReader != null) objReader.Close();
                objConn.Close();
                
            }
        }

        protected override void doSave()
        {
            if (isNewObject) InsertWeight();
            else UpdateWeight();
        }

        private void InsertWeight()
        {
            string sSql;
            OleDbConnection objConn = new OleDbConnection(Connection.logConnection);  

            try
            {
                objConn.Open();
                // No column list is named, so the values must follow the table's column order: ID,
                // diver id, type, condition, weight, last updated. The date comes through the
                // LastUpdated property, so EnsureLoaded runs here too.
                sSql = "INSERT INTO Weight_tab VALUES(" + ID + ", " + mDiverID +
                    ", '" + Connection.SQLFix(mType) + "', '" + Connection.SQLFix(mCondition)
                    + "', '" + Connection.SQLFix(mWeight) + "', '" + Connection.DateString(LastUpdated) + "')";
                OleDbCommand objCommand = new OleDbCommand(sSql, objConn);
                objCommand.ExecuteNonQuery();
                objConn.Close();
                objConn = null;
            }
            catch(Exception ex)
            {
                Log.LogEntry   ("Exception:" + ex.Message, "Weighting", "InsertWeighting");
                Console.WriteLine("Error: {0}", ex.ToString());
                if (objConn != null) objConn.Close();
                throw;
            }
        }

        /// <summary>
        /// DiverId is left out of the SET list, so a changed DiverID is not written by this path.
        /// </summary>
        private void UpdateWeight()
        {
            string sSql = "UPDATE Weight_tab SET ";
            sSql = sSql + " Type='" + Connection.SQLFix(mType) + "',";
            sSql = sSql + " Condition='" + Connection.SQLFix(mCondition) + "',";
            sSql = sSql + " Weight='" + Connection.SQLFix(mWeight) + "',";
            sSql = sSql + " LastUpdated='" + Connection.DateString(LastUpdated) + "'";
            sSql = sSql + " WHERE ID=" + ID;
            OleDbConnection objConn = new OleDbConnection(Connection.logConnection);  

            try
            {
                objConn.Open(); 
                OleDbCommand objCommand = new OleDbCommand(sSql, objConn);
                objCommand.ExecuteNonQuery();
                objConn.Close();
                objConn = null;
            }
            catch(Exception ex)
            {
                Log.LogEntry   ("Exception:" + ex.Message, "Weighting", "UpdateWeighting"); 
                Console.WriteLine("Error: {0}", ex.ToString());
                if (objConn != null) objConn.Close();
                throw;
            }
        }

        /// <summary>
        /// Unlike doSave, the caller decides insert or update, and the stored date is DateTime.Now
        /// rather than mLastUpdated, which stays unchanged. The SQL is logged before it runs. Any
        /// exception is logged and gives false; otherwise the result is true.
        /// </summary>
        public bool SaveToDatabase (bool isNew)
        {
            string sSql = "";
            OleDbConnection objConn = new OleDbConnection(Connection.logConnection);  


            try
            {
                objConn.Open();

                if (isNew)
                {
                    sSql = "INSERT INTO Weight_tab VALUES(" + ID + ", " + 
                        + mDiverID 
                        + ", '" + Connection.SQLFix(mType)
                        + "', '" + Connection.SQLFix(mCondition)
                        + "', '" + Connection.SQLFix(mWeight) 
                        + "', '" + Connection.DateString(DateTime.Now)
                        + "')";
                }
                else
                {
                    sSql = "UPDATE Weight_tab SET Type='" + Connection.SQLFix(mType) + "'"
                        +", Condition='" + Connection.SQLFix(mCondition) + "'"
                        +", Weight='" + Connection.SQLFix(mWeight) 
                        + "', LastUpdated='" + Connection.DateString(DateTime.Now)
                        + "' WHERE ID=" + ID;

                }
                Log.LogEntry("SQL: " + sSql, "Weighting", "SaveToDatabase");
                OleDbCommand objCommand = new OleDbCommand(sSql, objConn);
                objCommand.ExecuteNonQuery();
                objConn.Close();
            }
            catch(Exception ex)
            {
                Log.LogEntry("ID:" + ID + " DiverId:" + DiverID, "Weighting", "SaveToDatabase");
                Console.WriteLine("Error: {0}", ex.ToString());
                objConn.Close();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Appends one weight element under xWeightsNode with children id, diverid, type,
        /// condition, diveweight and lastupdated, in that order.
        /// </summary>
        public bool SaveToXML (int Id, XmlDocument xDoc, XmlNode xWeightsNode)
        {
            XmlNode objNode;
            XmlNode archiveNode;
            try
            {
                objNode = xDoc.CreateNode(XmlNodeType.Element, "weight", null);
                // The weight element is attached before its children are built, so if a later step
                // throws, the partly filled element stays in the document and the method returns
                // false.
                xWeightsNode.AppendChild(objNode);  

                archiveNode = xDoc.CreateNode(XmlNodeType.Element, "id", null);
                // An Id of -1 means use this record's own ID. For example, with ID 7, passing -1
                // writes 7 and passing 12 writes 12.
                if (Id == -1)   archiveNode.InnerText = this.ID.ToString();
                else archiveNode.InnerText = Id.ToString();
                objNode.AppendChild(archiveNode);

                archiveNode = xDoc.CreateNode(XmlNodeType.Element, "diverid", null);
                archiveNode.InnerText = this.DiverID.ToString();
                objNode.AppendChild(archiveNode);

                archiveNode = xDoc.CreateNode(XmlNodeType.Element, "type", null);
                // Type, condition and weight are read from the fields directly without
                // EnsureLoaded; a null field makes ToString throw, which leads to the false
                // return.
                archiveNode.InnerText = mType.ToString();
                objNode.AppendChild(archiveNode);

                archiveNode = xDoc.CreateNode(XmlNodeType.Element, "condition", null);
                archiveNode.InnerText = mCondition.ToString();
                objNode.AppendChild(archiveNode);

                archiveNode = xDoc.CreateNode(XmlNodeType.Element, "diveweight", null);
                archiveNode.InnerText = mWeight.ToString();
                objNode.AppendChild(archiveNode);

                
                
                archiveNode = xDoc.CreateNode(XmlNodeType.Element, "lastupdated", null);
                archiveNode.InnerText = Connection.DateString(mLastUpdated);
                objNode.AppendChild(archiveNode);
            }
            catch (Exception ex)
            {
                Log.LogEntry("ID:" + ID + " DiverID:" + DiverID + " " + ex.ToString(), "Weighting", "SaveToXML");
                return false;
            }
            objNode = null;
            archiveNode = null;
            return true;
        }

        #endregion Loading and Saving Methods

        #endregion Methods
	}


    /// <summary>
    /// A list of one diver's Weighting rows, restricted to DiverId and ordered by ID.
    /// </summary>
    public class Weightings : LoadableObjectList
	{

        #region Constructor
        public Weightings (int diverID) 
        {
            TableName = "Weight_tab";
            IdColumnName = "ID";
            OrderByColumnName = "ID";
            restricted = true;
            RestrictionColumnName = "DiverId";
            RestrictionValue = diverID;
			// CreateNewObject passes this.ID as each record's diver id, so it relies on the list's
			// ID being the diverID given to Construct here.
			Construct (diverID);
		}

		#endregion Constructor

        #region Methods

        #region Creation Method

        protected override LoadableObject CreateNewObject (int anId)
        {
            return new Weighting (anId, this.ID);
        }

         #endregion Creation Method

       	#region  MaxId Methods


        /// <summary>
        /// Shared by every Weightings instance; it holds the last ID handed out, or the table
        /// maximum after LoadMaxId.
        /// </summary>
        protected static int maxId = 0;

        /// <summary>
        /// Increments before returning. For example, after LoadMaxId finds 41, successive calls
        /// return 42, then 43.
        /// </summary>
        public static int getNextId()
        {
            maxId++;
            return maxId;
        }

		/// <summary>
		/// Must run before getNextId is used. Otherwise the counter starts from 0 and can give IDs
		/// that already exist.
		/// </summary>
		public static void LoadMaxId()
		{
            string sSQL = "SELECT Max(ID) FROM Weight_tab";
            OleDbConnection objConn = new OleDbConnection(Connection.logConnection);
            OleDbDataReader objRdr = null;
            try 
            {
                objConn.Open();
                OleDbCommand dbCmd = new OleDbCommand(sSQL, objConn);
                objRdr = dbCmd.ExecuteReader();
                objRdr.Read();

                // An empty table sets maxId to 1, so the first getNextId returns 2. Exceptions are
                // not caught; the finally block only closes the reader and connection.
                if(objRdr.IsDBNull(0))   maxId = 1;
                else maxId = objRdr.GetInt32(0);

                objRdr.Close();
                objConn.Close();

            }
            finally
            {
                if (objRdr != null) objRdr.Close();
                objConn.Close();
            }
		}
     #endregion MaxId Methods

        #region Other methods

        /// <summary>
        /// Returns null only when the list is empty; any other index goes straight to ListContents.
        /// </summary>
        public Weighting getWeighting (int i)
        {
            EnsureLoaded();
            if (ListContents.Count > 0) 
                    return (Weighting) ListContents[i];
             else
                    return null;
        }

        /// <summary>
        /// Linear scan of the loaded list by ID, returning the first match or null.
        /// </summary>
        public Weighting getIDWeighting (int id)
        {
            EnsureLoaded();
            int i;
            Weighting weighting = null;
            for (i=0;i<this.Count;i++)
            {
                weighting = (Weighting) ListContents[i];
                if (weighting.ID == id) return weighting;
            }
            return null;
        }

     

        /// <summary>
        /// Removes the record in three stages: from the in-memory list, from Weight_tab, then from
        /// the sync table with a Delete_tab entry if it had been synchronized. The database steps
        /// run even when the id is not in the list. Errors are printed and not rethrown, and the
        /// list removal is not undone.
        /// </summary>
        public void DeleteWeighting (int weightingId)
        {
            int i;
		    string sSQL;
            OleDbConnection objConn;
            int pocketPCid;
            Weighting weighting = null;

            bool found = false;
            // locate the current instance in the List, and get rid of it
            for (i=0; !found && i < this.Count; i++)
            {
                weighting = this.getWeighting(i);
                if (weighting.ID == weightingId) 
                {
                    Remove (weighting);
                    weighting = null;
                    found = true;
                }
            }

            objConn = new OleDbConnection(Connection.logConnection);

            try
            {
                // This connection is used only for the PocketPC lookup; the other statements go
                // through Connection.RunStatement and RunQuery.
                objConn.Open();
                // get rid of it from the Weight table
                sSQL = "DELETE FROM Weight_tab WHERE ID=" + weightingId;
                Connection.RunStatement (sSQL);
                // check to see if we have an entry in the synchronize table
                // get the pocket id first - if there isn't one, we don't have to
                // do anything else

                sSQL = "SELECT COUNT(PocketPC) FROM SynchronizeWeight_tab WHERE Desktop=" + weightingId;
                // The count comes first so that the PocketPC value is read only when a sync row
                // exists; with a count of 0, nothing more is done.
                OleDbDataReader objRdr = Connection.RunQuery (sSQL);
                objRdr.Read();
                int test = Connection.getInt (objRdr, 0);
                objRdr.Close();
                if (test > 0)
                {
                       // there is an entry, so we need to get the id for later
                       sSQL = "SELECT PocketPC FROM SynchronizeWeight_tab WHERE Desktop=" + weightingId;
                       OleDbCommand objCommand = new OleDbCommand(sSQL, objConn);
                       objRdr = objCommand.ExecuteReader();
                       objRdr.Read();
                       pocketPCid = Connection.getInt (objRdr, 0);
                       objRdr.Close();
                       // now get rid of the synch entry
                       sSQL = "DELETE FROM SynchronizeWeight_tab WHERE Desktop=" + weightingId;
                        // The sync row is deleted only after its PocketPC id has been read,
                        // because that id is needed for Delete_tab.
                        Connection.RunStatement (sSQL);
                    
                        // and add the Pocket PC ID to the delete Table
                        sSQL = "INSERT INTO Delete_tab VALUES('Weighting', " + pocketPCid + ")";
                        // Delete_tab gets the handheld's id, tagged 'Weighting', not the desktop
                        // ID.
                        Connection.RunStatement (sSQL);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: {0}", ex.ToString());
            }
            finally
            {
                objConn.Close();
            }
        }  
       #endregion Other methods

        #endregion Methods
    }

}
