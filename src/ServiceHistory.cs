/*
 * Holds one equipment service record and writes it out either as a row of
 * DiveKitServiceHistory_tab or as a <kit_service> element under a parent node supplied by the
 * caller. The object only holds data and is filled through the constructor or the properties.
 * SaveToDatabase builds one INSERT or UPDATE from the fields and runs it on a connection it opens
 * itself and returns whether it was stored. SaveToXML appends the child elements in a fixed
 * order. Neither method throws: failures are logged and swallowed.
 */
using System;
using System.Xml;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
    public class ServiceHistory
    {
        /// <summary>
        /// Keys the row for UPDATE and is the first value on INSERT.
        /// </summary>
        private int mServiceId;
        private string mServicer;
        private DateTime mServiceDate;
        private string mServiceDetails;
        /// <summary>
        /// Written as KitId in XML and as the second INSERT value; UPDATE never changes it.
        /// </summary>
        private int mId;
        /// <summary>
        /// Only SaveToXML reads this field; SaveToDatabase writes DateTime.Now to the database, so
        /// the field is not refreshed by a database save.
        /// </summary>
        private DateTime mLastUpdated;

        public ServiceHistory()
        {
        }

        /// <summary>
        /// aId is the kit id exported as KitId; it comes before the servicer although the fields
        /// are stored in a different order.
        /// </summary>
        public ServiceHistory(int serviceId, int aId, string aServicer, DateTime aServiceDate, string aServiceDetails, DateTime LastUpdated)
        {
            mServiceId      = serviceId;
            mId             = aId;
            mServiceDate    = aServiceDate;
            mServicer       = aServicer;
            mServiceDetails = aServiceDetails;
            mLastUpdated    = LastUpdated;
        }

        public int ServiceId
        {
            get { return mServiceId; }
            set { mServiceId = value; }
        }

        public int Id
        {
            get { return mId; }
            set { mId = value; }
        }

        public string Servicer
        {
            get { return mServicer; }
            set { mServicer = value; }
        }

        public string ServiceDetails
        {
            get { return mServiceDetails; }
            set { mServiceDetails = value; }
        }

        public DateTime ServiceDate
        {
            get { return mServiceDate; }
            set { mServiceDate = value; }
        }

        public DateTime LastUpdated
        {
            get { return mLastUpdated; }
            set { mLastUpdated = value; }
        }

        public bool SaveToDatabase(bool isNew)
        {
            string sqlCmd = "";
            OleDbConnection conn = new OleDbConnection(Connection.logConnection);
            try
            {
                conn.Open();

                if (isNew)
                {
                    // Values are positional, so they must match the table's column order: service
                    // id, kit id, service date, servicer, details, last updated. A table with a
                    // different column count makes this statement fail.
                    sqlCmd = "INSERT INTO DiveKitServiceHistory_tab VALUES(" + mServiceId + ", " + mId + ", '" + Connection.DateString(mServiceDate) + "', '" + Connection.SQLFix(mServicer) + "', '" + Connection.SQLFix(this.ServiceDetails) + "', '" + Connection.DateString(DateTime.Now) + "')";
                }
                else
                {
                    // Matches on serviceId only, and the servicer goes into the column named
                    // Agent. If no row matches, ExecuteNonQuery affects zero rows and nothing
                    // reports it.
                    sqlCmd = "UPDATE DiveKitServiceHistory_tab SET ServiceDate='" + Connection.DateString(mServiceDate) + "', Agent='" + Connection.SQLFix(mServicer) + "', ServiceDetails='" + Connection.SQLFix(mServiceDetails) + "', LastUpdated='" + Connection.DateString(DateTime.Now) + "' WHERE serviceId=" + mServiceId;
                }
               
                // The full statement is logged before it runs, under the category "Kit".
                Log.LogEntry("SQL: " + sqlCmd,  "Kit", "SaveToDatabase");

                OleDbCommand cmd = new OleDbCommand(sqlCmd, conn);
                cmd.ExecuteNonQuery();
                conn.Close();
                return true;
            }

            catch (Exception e)
            {
                Log.LogEntry("Exception:" + e.Message, "ServiceHistory", "SaveToDatabase");
                Console.WriteLine("Error: {0}", e.ToString());
                return false;
            }
            finally
            {
                conn.Close();
            }

        }

       /// <summary>
       /// An Id of -1 exports this record's own mServiceId; any other value replaces it, e.g. Id=7
       /// writes &lt;ServiceId&gt;7&lt;/ServiceId&gt; whatever mServiceId holds.
       /// </summary>
       public void SaveToXML(int Id, XmlDocument xDoc, XmlNode xServiceHistorysNode)
        {
            XmlNode xServiceHistory, xFields;

            try
            {
                // Create <kit_service> node         
                xServiceHistory = xDoc.CreateNode(XmlNodeType.Element, "kit_service", null);
                // Appended to the parent before its children exist, so if a later step throws, a
                // partly filled <kit_service> stays in the document.
                xServiceHistorysNode.AppendChild(xServiceHistory);

                // Create <ServiceId> node in <kit_service>
                xFields = xDoc.CreateNode(XmlNodeType.Element, "ServiceId", null);
                if (Id == -1)
                    xFields.InnerText = this.mServiceId.ToString();
                else
                    xFields.InnerText = Id.ToString();
                xServiceHistory.AppendChild(xFields);

                // Create <KitId> node in <kit_service>
                xFields = xDoc.CreateNode(XmlNodeType.Element, "KitId", null);
                xFields.InnerText = this.mId.ToString();
                xServiceHistory.AppendChild(xFields);

                // Create <ServiceDate> node in <kit_service>
                xFields = xDoc.CreateNode(XmlNodeType.Element, "ServiceDate", null);
                xFields.InnerText = Connection.DateString(this.mServiceDate);
                xServiceHistory.AppendChild(xFields);

                // Create <Servicer> node in <kit_service>
                xFields = xDoc.CreateNode(XmlNodeType.Element, "Servicer", null);
                // A null mServicer or mServiceDetails is exported as an empty element.
                xFields.InnerText = this.mServicer ?? string.Empty;
                xServiceHistory.AppendChild(xFields);

                // Create <ServiceDetails> node in <kit_service>
                xFields = xDoc.CreateNode(XmlNodeType.Element, "ServiceDetails", null);
                xFields.InnerText = this.mServiceDetails ?? string.Empty;
                xServiceHistory.AppendChild(xFields);

                // Create <LastUpdated> node in <kit_service>
                xFields = xDoc.CreateNode(XmlNodeType.Element, "LastUpdated", null);
                // Exports the in-memory LastUpdated, not the time SaveToDatabase wrote.
                xFields.InnerText = Connection.DateString(this.mLastUpdated);
                xServiceHistory.AppendChild(xFields);

            }
            
            catch (Exception e)
            {
                Log.LogEntry("Exception:" + e.Message, "ServiceHistory", "SaveToXML");
            }

            xServiceHistory = null;
            xFields = null;
        }

    }
}
