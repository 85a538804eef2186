/*
 * Keeps a diver's signature, stored as one point string, in DiveSignature_tab under the inherited
 * ID, and can export it to XML. It builds on LoadableObject: the property getters call
 * EnsureLoaded before they read, doLoad is the override that fills the fields from the row,
 * setters set isDirty, and doSave picks insert or update from isNewObject. SaveToDatabase is a
 * second, direct write path: the caller chooses insert or update, the timestamp is the current
 * time, and the result comes back as a bool. The signature text is always sent as an OleDb
 * parameter, while ID and dates are concatenated into the SQL.
 */
using System;
using System.Xml;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
    public class Signature : LoadableObject
    {
        private string m_signature;
        private DateTime m_LastUpdated;

        public Signature() { }

        public Signature(int anID) { Construct(anID); }

        public String DiveSignature
        {
            // Getters call EnsureLoaded before reading, but setters only set isDirty and assign,
            // so setting a value never triggers a read of the row first.
            get { EnsureLoaded(); return m_signature; }
            set { isDirty = true; m_signature = value; }
        }

        public DateTime LastUpdated
        {
            get { EnsureLoaded(); return m_LastUpdated; }
            set { isDirty = true; m_LastUpdated = value; }

        }

        protected override void doLoad()
        {
            OleDbConnection conn = null;
            OleDbDataReader r = null;
            try
            {
                conn = new OleDbConnection(Connection.logConnection);
                conn.Open();
                // The reader below takes Signature and LastUpdated by ordinals 0 and 1, so the
                // order of the SELECT list matters.
                string sCmd = @"SELECT Signature, LastUpdated FROM DiveSignature_tab WHERE Id=" + ID;
                OleDbCommand mycommand = new OleDbCommand(sCmd, conn);
                r = mycommand.ExecuteReader();
                // Only the first matching row is read; with no row the fields keep their current
                // values, which are null and DateTime.MinValue on a new object.
                if (r.Read())
                {
                    this.m_signature = Connection.getString(r, 0);
                    this.m_LastUpdated = Connection.getDate(r, 1);
                }

                r.Close();
                conn.Close();
            }
                 
            
            catch (Exception e)
            {
                // The failure is logged and not rethrown, so the fields are left as they were
                // before the load.
                Log.LogEntry("ID:" + this.ID + " Exception:" + e.Message, "Signature", "doLoad");
            }
            finally
            {
                if (r != null) r.Close();
                if (conn != null) conn.Close();
            }
        }

        /// <summary>
        /// Reads origSignature through its getters, so EnsureLoaded runs on it. It then assigns
        /// this object's fields directly and marks them dirty, so the inherited Save writes them
        /// under this object's own ID even when the copy's save has already stored its row.
        /// </summary>
        public void Duplicate(Signature origSignature)
        {
            this.m_signature = origSignature.DiveSignature;
            this.m_LastUpdated = origSignature.LastUpdated;
            isDirty = true;
            this.Save();
            return;
        }

        protected override void doSave()
        {
            // isNewObject comes from the base class and decides between INSERT and UPDATE.
            if (isNewObject)
                InsertSignature();
            else
                UpdateSignature();
            return;
        }

        private void InsertSignature()
        {
            string sqlCmd;
            OleDbConnection conn = new OleDbConnection(Connection.logConnection);
            try
            {
                conn.Open();

                // Positional values: ID, the signature parameter, then the last-updated date; the
                // table's columns must be in that order.
                sqlCmd = "INSERT INTO DiveSignature_tab VALUES(" 
                    + ID + ", ?, '" + Connection.DateString(LastUpdated) + "')";
                
                OleDbCommand myCommand = new OleDbCommand(sqlCmd, conn);
                // OleDb binds parameters by position, not by name, so this single value fills the
                // only ?. A null signature is stored as an empty string.
                myCommand.Parameters.AddWithValue("?", m_signature ?? "");
                myCommand.ExecuteNonQuery();

                conn.Close();
                conn = null;
            }   
       
            catch (Exception e)
            {
                Log.LogEntry("ID:" + this.ID + " Exception:" + e.Message, "Signature", "InsertSignature");
                Console.WriteLine("Error: {0}", e.ToString());
            }
            finally
            {
                if (conn != null) conn.Close();
            }
        }

        private void UpdateSignature()
        {
            string sqlCmd;
            OleDbConnection conn = new OleDbConnection(Connection.logConnection);
            try
            {
                conn.Open();
                sqlCmd = "UPDATE DiveSignature_tab SET ";
                sqlCmd = sqlCmd + " Signature=?";
                // Uses the LastUpdated property, so the stored date is whatever was last set or
                // loaded, not the current time.
                sqlCmd = sqlCmd + ", LastUpdated='" + Connection.DateString(LastUpdated) + "'";
                sqlCmd = sqlCmd + " WHERE Id=" + ID;

                OleDbCommand myCommand = new OleDbCommand(sqlCmd, conn);
                myCommand.Parameters.AddWithValue("?", m_signature ?? "");
                myCommand.ExecuteNonQuery();

                conn.Close();
                conn = null;
            }

            catch (Exception e)
            {
                Log.LogEntry("ID:" + this.ID + " Exception:" + e.Message, "Signature", "Updatesignature");
                Console.WriteLine("Error: {0}", e.ToString());
            }
            finally
            {
                if (conn != null) conn.Close();
            }
        }

        /// <summary>
        /// Ignores isNewObject and the LastUpdated value and stamps DateTime.Now; m_LastUpdated is
        /// not changed. Returns false only when an exception occurs, so an UPDATE that matches no
        /// row still returns true.
        /// </summary>
        public Boolean SaveToDatabase(bool isNew)
        {
            string sqlCmd = "";
            OleDbConnection conn = new OleDbConnection(Connection.logConnection);
            try
            {
                conn.Open();

                if (isNew)
                {
                    sqlCmd = "INSERT INTO DiveSignature_tab VALUES(" + ID + ", ?, '" + Connection.DateString(DateTime.Now) + "')";
                }
                else
                {
                    sqlCmd = "UPDATE DiveSignature_tab SET Signature=?, LastUpdated='" + Connection.DateString(DateTime.Now) + "' WHERE Id=" + ID;
                }

                Log.LogEntry("SQL: " + sqlCmd,  "Signature", "SaveSignature");

                OleDbCommand cmd = new OleDbCommand(sqlCmd, conn);
                cmd.Parameters.AddWithValue("?", m_signature ?? "");
                cmd.ExecuteNonQuery();
                conn.Close();

            }

            catch (Exception e)
            {
                Log.LogEntry("ID:" + this.ID + " Exception:" + e.Message, "Signature", "SaveToDatabase");
                Console.WriteLine("Error: {0}", e.ToString());
                return false;
            }
            finally
            {
                conn.Close();
            }

            return true;
        }

        /// <summary>
        /// As in the service export, an Id of -1 keeps this object's ID and any other value
        /// replaces it. Returns false if any step throws.
        /// </summary>
        public Boolean SaveToXML(int Id, XmlDocument xDoc, XmlNode xSignaturesNode)
        {
            XmlNode xSignature, xFields;

            try
            {
                // Create <signature> node         
                xSignature = xDoc.CreateNode(XmlNodeType.Element, "signature", null);
                // Appended before it is filled, so a failure part-way leaves a partial <signature>
                // element behind.
                xSignaturesNode.AppendChild(xSignature);

                // Create <id> node in <signature>
                xFields = xDoc.CreateNode(XmlNodeType.Element, "id", null);
                if (Id == -1)
                    xFields.InnerText = this.ID.ToString();
                else
                    xFields.InnerText = Id.ToString();
                xSignature.AppendChild(xFields);

                // Create <signature> node in <signature>
                xFields = xDoc.CreateNode(XmlNodeType.Element, "signature", null);
                // Reads m_signature directly, not through the property, so EnsureLoaded is not
                // called here. A null value throws, and the method returns false.
                xFields.InnerText = m_signature.ToString();
                xSignature.AppendChild(xFields);

                // Create <lastupdated> node in <signature>
                xFields = xDoc.CreateNode(XmlNodeType.Element, "lastupdated", null);
                xFields.InnerText = Connection.DateString(this.m_LastUpdated);
                xSignature.AppendChild(xFields);

            }
            
            catch (Exception e)
            {
                Log.LogEntry("ID:" + this.ID + " Exception:" + e.Message, "Signature", "SaveToXML");
                return false;
            }

            xSignature = null;
            xFields = null;
            return true;
        }
    }
}
