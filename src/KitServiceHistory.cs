/*
 * Manages the service records of diving kit, each stored as a row of DiveKitServiceHistory_tab
 * keyed by ServiceId. KitServiceHistories is the list for one kit. It sets the table, key,
 * ordering and KitId restriction, then calls the inherited Construct. It hands out records by
 * position or by id, issues new ids from a shared static counter, and removes a record from both
 * the list and the database. KitServiceHistory is a single record: getters call EnsureLoaded,
 * setters set isDirty, and saving follows either isNewObject through doSave or the caller's flag
 * through SaveToDatabase. SaveToXML appends a kit_service element.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant
{
    public class KitServiceHistories : LoadableObjectList
    {
        /// <summary>
        /// Highest ServiceId handed out so far, shared by every list instance. LoadMaxId seeds it
        /// from the table; if that has not run, numbering starts at 1 whatever the table holds.
        /// </summary>
        protected static int maxId = 0;

        /// <summary>
        /// Sets none of the table settings and does not call Construct.
        /// </summary>
        public KitServiceHistories() { }
        /// <summary>
        /// All the table, key, order and restriction settings are assigned before Construct(kitId)
        /// is called.
        /// </summary>
        public KitServiceHistories(int kitId)
        {
            TableName = "DiveKitServiceHistory_tab";
            IdColumnName = "ServiceId";
            OrderByColumnName = "ServiceId";
            restricted = true;
            RestrictionColumnName = "KitId";
            RestrictionValue = kitId;
            // Now do the main construction
            Construct(kitId);
        }
        /// <summary>
        /// The counter lives only in memory; after LoadMaxId finds 41, successive calls return 42,
        /// then 43.
        /// </summary>
        public static int getNextId()
        {
            maxId++;
            return maxId;
        }
        public static void LoadMaxId()
        {
            String sql = "SELECT Max(ServiceId) FROM DiveKitServiceHistory_tab";
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection(Connection.logConnection);
                conn.Open();

                OleDbCommand myCommand = new OleDbCommand(sql, conn);
                OleDbDataReader reader = myCommand.ExecuteReader();
                reader.Read();
                // MAX over an empty table returns NULL, which is read as 0, so the first new id is
                // 1.
                if (reader.IsDBNull(0)) maxId = 0;
                else maxId = reader.GetInt32(0);

                reader.Close();
                conn.Close();
            }
            catch (Exception ex)
            {
                // On failure maxId keeps whatever value it had before.
                if (conn != null) conn.Close();
                Log.LogEntry(ex.Message, "KitServiceHistories", "LoadMaxId");
            }
        }

        protected override LoadableObject CreateNewObject(int anId)
        {
            // Construct the new object and fill it
            KitServiceHistory p = new KitServiceHistory(anId, ID);
            return p;
        }
        public KitServiceHistory getHistory(int i)
        {
            EnsureLoaded();
            // i is a position in ListContents, not a ServiceId.
            return ((KitServiceHistory)ListContents[i]);
        }
        /// <summary>
        /// Linear scan by ServiceId that returns null when no record matches.
        /// </summary>
        public KitServiceHistory getIdHistory(int id)
        {
            EnsureLoaded();
            int i;
            KitServiceHistory kph = null;
            for (i = 0; i < Count; i++)
            {
                kph = getHistory(i);
                if (kph.ID == id) return (kph);
            }
            return (null);
        }
        /// <summary>
        /// The database delete runs even when no list entry matched serviceId; the entry leaves
        /// the list only once its row is deleted.
        /// </summary>
        public void DeleteServiceHistory(int serviceId)
        {
            int i, iPocketPC;
            string sql;

            OleDbConnection conn = null;
            OleDbCommand myCommand;
            OleDbDataReader reader;
            KitServiceHistory dh = null;
            bool found = false;

            // Delete this item
            sql = "DELETE FROM DiveKitServiceHistory_tab WHERE ServiceId=" + serviceId;
            try
            {
                conn = new OleDbConnection(Connection.logConnection);
                conn.Open();
                myCommand = new OleDbCommand(sql, conn);
                myCommand.ExecuteNonQuery();

                // The !found test ends the loop right after the removal, so the shrinking list is
                // not indexed any further.
                for (i = 0; !found && i < Count; i++)
                {
                    dh = getHistory(i);
                    if (dh.ID == serviceId)
                    {
                        Remove(dh);
                        dh = null;
                        found = true;
                    }
                }

                // Check if this service record is synchronized
                sql = "SELECT COUNT(PocketPC) FROM SynchronizeDiveKitHistory_tab WHERE Desktop=" + serviceId;
                reader = Connection.RunQuery(sql);
                reader.Read();
                int count = Connection.getInt(reader, 0);
                reader.Close();

                // Without a mapping row, the SELECT below would return no row, so all the
                // device-side steps are skipped.
                if (count > 0)
                {
                    // This service record is synchronized with the device so update the deletes table
                    sql = "SELECT PocketPC FROM SynchronizeDiveKitHistory_tab WHERE Desktop=" + serviceId;
                    myCommand = new OleDbCommand(sql, conn);
                    reader = myCommand.ExecuteReader();

                    // Get the PocketPC ID
                    reader.Read();
                    // Only the first mapping row is read, although the DELETE below removes every
                    // mapping for this desktop id.
                    iPocketPC = Connection.getInt(reader, 0);
                    reader.Close();

                    // Delete the record for this synched service record
                    sql = "DELETE FROM SynchronizeDiveKitHistory_tab WHERE Desktop=" + serviceId;
                    // The device id must already have been read at this point, because this delete
                    // removes the row that holds it.
                    Connection.RunStatement(sql);


                    // Insert a delete record so the device can delete it
                    sql = "INSERT INTO Delete_tab VALUES('KitHistory', " + iPocketPC + ")";
                    Connection.RunStatement(sql);

                }
                conn.Close();
            }
            catch (Exception ex)
            {
                if (conn != null) conn.Close();
                Log.LogEntry(ex.Message, "KitServiceHistories", "LoadMaxId");
                Console.WriteLine("Error: {0}", ex.ToString());
            }
        }
    }

    public class KitServiceHistory : LoadableObject
    {
        // Properties

        protected Int32 mKitId;
        protected string mServicer;
        protected string mServiceDetails;
        protected DateTime dServiceDate;
        protected DateTime mLastUpdated;
        /// <summary>
        /// Create a new kit service history object
        /// </summary>
        /// <param name="ServiceId">The id of this service record</param>
        /// <param name="aKitID">The id of the kit that this service record belongs to</param>
        public KitServiceHistory(Int32 ServiceId, Int32 aKitID)
        {
            // mKitId is set before Construct and the defaults after it, so a new record starts
            // with empty texts and the current time as its service date.
            mKitId = aKitID;
            Construct(ServiceId);
            mServicer = "";
            mServiceDetails = "";
            dServiceDate = DateTime.Now;
        }


        #region Properties

        public Int32 KitId
        {
            get { EnsureLoaded(); return mKitId; }
            set { isDirty = true; mKitId = value; }
        }

        public string Servicer
        {
            get { EnsureLoaded(); return mServicer; }
            set { isDirty = true; mServicer = value; }
        }

        public string ServiceDetails
        {
            get { EnsureLoaded(); return mServiceDetails; }
            set { isDirty = true; mServiceDetails = value; }
        }

        public DateTime ServiceDate
        {
            get { EnsureLoaded(); return dServiceDate; }
            set { isDirty = true; dServiceDate = value; }
        }

        public DateTime LastUpdated
        {
            get { EnsureLoaded(); return mLastUpdated; }
            set { isDirty = true; mLastUpdated = value; }
        }

        #endregion


        protected override void doLoad()
        {
            // Get the data for this service record
            OleDbConnection conn = null;
            try
            {
                // KitId is not selected, so it keeps the value given to the constructor; ordinals
                // 0 to 3 follow this column list.
                string sql = "SELECT ServiceDate, Servicer, ServiceDetails, LastUpdated FROM DiveKitServiceHistory_tab WHERE ServiceId=" + ID;

                conn = new OleDbConnection(Connection.logConnection);
                conn.Open();

                OleDbCommand myCommand = new OleDbCommand(sql, conn);
                OleDbDataReader reader = myCommand.ExecuteReader();
                // With no matching row, the constructor defaults stay in place.
                if (reader.Read())
                {
                    dServiceDate = Connection.getDate(reader, 0);
                    mServicer = Connection.getString(reader, 1);
                    mServiceDetails = Connection.getString(reader, 2);
                    mLastUpdated = Connection.getDate(reader, 3);
                }

                reader.Close();
                conn.Close();
            }
            catch (Exception ex)
            {
                if (conn != null) conn.Close();
                Log.LogEntry("ServiceID:" + ID + " Exception:" + ex.Message, "KitServiceHistort", "doLoad");
            }
        }
        protected override void doSave()
        {
            // Either branch logs a failure and passes the exception on to the caller.
            if (isNewObject)
            {
                InsertKitServiceHistory();
            }
            else
            {
                UpdateKitServiceHistory();
            }
        }
        void InsertKitServiceHistory()
        {
            OleDbConnection conn = null;
            try
            {
                // Values fill the table's columns in order: ServiceId, kit id, service date,
                // servicer, details, last updated. LastUpdated is read through its property and so
                // calls EnsureLoaded, while the other values come from the fields.
                string sql = "INSERT INTO DiveKitServiceHistory_tab VALUES(" +
                    ID + ", " + mKitId + ", '" + Connection.DateString(dServiceDate) + "', '" + Connection.SQLFix(mServicer) + "', '" +
                    Connection.SQLFix(mServiceDetails) + "', '" + Connection.DateString(LastUpdated) + "')";

                conn = new OleDbConnection(Connection.logConnection);
                conn.Open();
                OleDbCommand myCommand = new OleDbCommand(sql, conn);
                myCommand.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
                if (conn != null) conn.Close();
                Log.LogEntry("ServiceID:" + ID + " Exception:" + ex.Message, "KitServiceHistort", "InsertKitServiceHistory");
                Console.WriteLine("Error: {0}", ex.ToString());
                throw;
            }
        }

        void UpdateKitServiceHistory()
        {
            // KitId is not in the SET list, so moving a record to another kit takes effect only
            // through an insert.
            string sql = "UPDATE DiveKitServiceHistory_tab SET ";

            sql += "ServiceDate='" + Connection.DateString(dServiceDate) + "', ";
            sql += "Servicer='" + Connection.SQLFix(mServicer) + "', ";
            sql += "ServiceDetails='" + Connection.SQLFix(mServiceDetails) + "', ";
            sql += "LastUpdated='" + Connection.DateString(mLastUpdated) + "' ";
            sql += "WHERE serviceId=" + ID;

            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection(Connection.logConnection);
                conn.Open();
                OleDbCommand myCommand = new OleDbCommand(sql, conn);
                myCommand.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
                if (conn != null) conn.Close();
                Log.LogEntry("ServiceID:" + ID + " Exception:" + ex.Message, "KitServiceHistort", "doLoad");
                Console.WriteLine("Error: {0}", ex.ToString());
                throw;
            }

        }

        /// <summary>
        /// Unlike doSave, this stamps LastUpdated in the table with DateTime.Now instead of
        /// mLastUpdated and leaves that field unchanged. It returns false on any exception, which
        /// is written only to the console.
        /// </summary>
        public bool SaveToDatabase(bool isNew)
        {
            string sql;
            OleDbConnection conn = new OleDbConnection(Connection.logConnection);

            try
            {
                conn.Open();

                if (isNew)
                {
                    sql = "INSERT INTO DiveKitServiceHistory_tab VALUES(" +
                    ID + ", " + mKitId + ", '" + Connection.DateString(dServiceDate) + "', '" + Connection.SQLFix(mServicer) + "', '" +
                    Connection.SQLFix(ServiceDetails) + "', '" + Connection.DateString(System.DateTime.Now) + "')";
                }
                else
                {
                    sql = "UPDATE DiveKitServiceHistory_tab SET ServiceDate='" + Connection.DateString(dServiceDate) + "', " +
                                                     "Servicer='" + Connection.SQLFix(mServicer) + "', " +
                                                     "ServiceDetails='" + Connection.SQLFix(mServiceDetails) + "', " +
                                                     "LastUpdated='" + Connection.DateString(System.DateTime.Now) + "' " +
                                                     "WHERE serviceId=" + ID;
                }

                Log.LogEntry("SQL: " + sql, "Kit", "SaveToDatabase");
                OleDbCommand myCommand = new OleDbCommand(sql, conn);
                myCommand.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
                conn.Close();
                Console.WriteLine("Error: {0}", ex.ToString());
                return false;
            }

            return true;
        }


        /// <summary>
        /// An Id of -1 writes the record's own ID. Dates go through Connection.DateString, and
        /// KitId is read through its property, which calls EnsureLoaded.
        /// </summary>
        public bool SaveToXML(Int32 Id, XmlDocument xDoc, XmlNode xServiceHistorysNode)
        {
            XmlNode xDiveNode, xNode;
            try
            {

                // Create the base element
                xDiveNode = xDoc.CreateNode(XmlNodeType.Element, "kit_service", null);
                // The element is attached before its children, so a failure part way through
                // leaves a partly filled kit_service element in the document.
                xServiceHistorysNode.AppendChild(xDiveNode);

                xNode = xDoc.CreateNode(XmlNodeType.Element, "ServiceId", null);
                if (Id == -1) xNode.InnerText = ID.ToString();
                else xNode.InnerText = Id.ToString();
                xDiveNode.AppendChild(xNode);

                // Write the KitId
                xNode = xDoc.CreateNode(XmlNodeType.Element, "KitId", null);
                xNode.InnerText = KitId.ToString();
                xDiveNode.AppendChild(xNode);

                // Write the Date
                xNode = xDoc.CreateNode(XmlNodeType.Element, "ServiceDate", null);
                xNode.InnerText = Connection.DateString(dServiceDate);
                xDiveNode.AppendChild(xNode);

                // Write the Servicer
                xNode = xDoc.CreateNode(XmlNodeType.Element, "Servicer", null);
                xNode.InnerText = mServicer.ToString();
                xDiveNode.AppendChild(xNode);

                // Write the Contents
                xNode = xDoc.CreateNode(XmlNodeType.Element, "ServiceDetails", null);
                xNode.InnerText = mServiceDetails.ToString();
                xDiveNode.AppendChild(xNode);

                // Write the LastUpdated date
                xNode = xDoc.CreateNode(XmlNodeType.Element, "LastUpdated", null);
                xNode.InnerText = Connection.DateString(mLastUpdated);
                xDiveNode.AppendChild(xNode);


            }
            catch (Exception ex)
            {
                Log.LogEntry("ServiceID:" + ID + " Exception:" + ex.Message, "KitServiceHistory", "SaveToXML");
                return false;
            }
            xDiveNode = null;
            xNode = null;
            return true;
        }
    }


}
