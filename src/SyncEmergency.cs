/*
 * Reconciles divers' emergency and insurance records between the desktop Emergency_tab and the
 * handheld's XML, keyed by diver id. ProcessEmergency must run first: it reloads the id map, sorts
 * every incoming handheld record into new or updated by whether its id is already mapped, and
 * sorts desktop records changed after the sync date the same way. ProcessData then writes handheld
 * data to the desktop and desktop data into an emergencies element of the outgoing XML. It also
 * records each new pairing in both the in-memory map and SynchronizeEmergency_tab. When both sides
 * edited a record, LastUpdated decides which copy wins.
 */
using System.Collections;
using System.Xml;
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
    /// <summary>
    /// Instances carry state from ProcessEmergency to ProcessData, and only the map is ever
    /// cleared, so calling ProcessEmergency twice on one instance appends to the four record lists
    /// a second time.
    /// </summary>
    public class SyncEmergency
    {
        /// <summary>
        /// In-memory copy of the SynchronizeEmergency_tab pairs; every exists-check and every new
        /// pairing goes through it, so it must be loaded before any record is classified.
        /// </summary>
        private ArrayList syncEmergencyList;
        /// <summary>
        /// Handheld records whose id has no pairing yet; each is inserted on the desktop.
        /// </summary>
        private ArrayList ppcEmergencyNew;
        /// <summary>
        /// Handheld records whose id is already paired; each is checked against
        /// desktopEmergencyUpdated for a two-sided edit.
        /// </summary>
        private ArrayList ppcEmergencyUpdated;
        /// <summary>
        /// Desktop records changed since the sync date with no pairing; each is sent to the
        /// handheld as new.
        /// </summary>
        private ArrayList desktopEmergencyNew;
        /// <summary>
        /// Paired desktop records changed since the sync date; entries overridden by a newer
        /// handheld copy are removed so the final upload loop skips them.
        /// </summary>
        private ArrayList desktopEmergencyUpdated;
        
        public SyncEmergency()
        {
            syncEmergencyList           = new System.Collections.ArrayList();
            ppcEmergencyNew			    = new System.Collections.ArrayList();
			ppcEmergencyUpdated		    = new System.Collections.ArrayList();
			desktopEmergencyNew		    = new System.Collections.ArrayList();
			desktopEmergencyUpdated     = new System.Collections.ArrayList();
        }

        /// <summary>
        /// The order matters: the map must be loaded before either side is classified, because
        /// CheckPPCExists and CheckDesktopExists both read it.
        /// </summary>
        public void ProcessEmergency(XmlNode xmlDiveLogNode, DateTime syncDate, SyncResults results)
        {
            LoadEmergencyMap();
            LoadPPCEmergency(xmlDiveLogNode);
            LoadDesktopEmergency(syncDate);
        }

        /// <summary>
        /// Each row becomes a SynchronizeMap built as (PocketPC, Desktop), the reverse of the
        /// column order in the query. On a database error the exception is logged and rethrown, so
        /// the sync does not go on with a partial map.
        /// </summary>
        private void LoadEmergencyMap()
        {
            syncEmergencyList.Clear();
            string sql;
            int ppcId;
            int desktopId;
            SynchronizeMap map;
            OleDbDataReader reader = null;
        
            OleDbConnection connection = new OleDbConnection(Connection.logConnection);
            
            try
            {			
                connection.Open();

                sql			= "SELECT Desktop, PocketPC FROM SynchronizeEmergency_tab";						// 1 string query to execute
                OleDbCommand  select	= new OleDbCommand(sql, connection);
                reader  = select.ExecuteReader();

                while (reader.Read())
                {
                    desktopId	= reader.GetInt32(0);
                    ppcId		= reader.GetInt32(1);
                    map			= new SynchronizeMap(ppcId, desktopId);
                    syncEmergencyList.Add(map);	
                }	

                reader.Close();
                reader	= null;
                select	= null;
                connection.Close();
            }
            catch (Exception ex)
            {
                Log.LogEntry("Exception:" + ex.Message, "SyncEmergency", "LoadEmergencyMap");
                Console.WriteLine("Error: {0}", ex.ToString());
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                connection.Close();
            }
        }

        /// <summary>
        /// Unlike the desktop side there is no date filter, so every handheld record is classified
        /// on each run. There is no try block: a missing child element gives a null node and a
        /// NullReferenceException, and malformed numbers or dates make Parse throw, both reaching
        /// the caller.
        /// </summary>
        private void LoadPPCEmergency(XmlNode xmlDiveLogNode)
        {
            XmlNode emergenciesNode = xmlDiveLogNode["emergencies"];
            XmlNodeList emergencyNodes = emergenciesNode.ChildNodes;
            Emergency emergency;
            XmlNode emergencyNode;
            XmlNode node;
            
            int x;
            for (x=0; x<emergencyNodes.Count; x++)
            {
                emergency 		    = new Emergency();
                emergencyNode		= emergencyNodes[x];
				
				node				= emergencyNode["id"];
				// This is the handheld's own diver id; it is translated to a desktop id only
				// later, in ProcessData.
				emergency.DiverId	= Int32.Parse(node.InnerText);
                
				node			    = emergencyNode["blood_type"];
				emergency.BloodType	= node.InnerText;
                
				node			    = emergencyNode["allergies"];
				emergency.Allergies	= node.InnerText;				

				node			    = emergencyNode["condition"];
				emergency.Condition	= node.InnerText;

				node			    = emergencyNode["contact_name"];
				emergency.ContactName = node.InnerText;

				node				= emergencyNode["contact_phone"];
				emergency.ContactPhone = node.InnerText;

				node			    = emergencyNode["insurance_company"];
				emergency.InsuranceCompany = node.InnerText;

				node			    = emergencyNode["insurance_policy"];
				emergency.InsurancePolicy = node.InnerText;

				node			    = emergencyNode["insurance_phone"];
				emergency.InsurancePhone = node.InnerText;

				node				= emergencyNode["insurance_contact"];
				emergency.InsuranceContact = node.InnerText;

				node				= emergencyNode["insurance_address"];
				emergency.InsuranceAddress = node.InnerText;

				node				= emergencyNode["insurance_email"];
				emergency.InsuranceEmail = node.InnerText;

				node				= emergencyNode["insurance_start"];
				// DateTime.Parse applies the current culture, so the handheld must write dates in
				// a form that culture accepts.
				emergency.InsuranceStart = DateTime.Parse(node.InnerText);

				node				= emergencyNode["insurance_end"];
				emergency.InsuranceEnd = DateTime.Parse(node.InnerText);

                node				= emergencyNode["lastupdated"];
                emergency.LastUpdated = DateTime.Parse(node.InnerText);

                // Classification uses the handheld column of the map: with a map holding (PocketPC
                // 3, Desktop 17), a record with id 3 goes to ppcEmergencyUpdated and one with id 4
                // goes to ppcEmergencyNew.
                if (CheckPPCExists(emergency.DiverId))
                    ppcEmergencyUpdated.Add(emergency);
                else
                    ppcEmergencyNew.Add(emergency);                
            } // end for x
        }

        /// <summary>
        /// Linear scan that stops at the first map whose PocketPC equals the id; an empty map
        /// always gives false.
        /// </summary>
        private bool CheckPPCExists(int DiverId)
        {
            bool found = false;
            int x=0;
            while (found == false && x<syncEmergencyList.Count)
            {
                SynchronizeMap map = (SynchronizeMap) syncEmergencyList[x];
                if (map.PocketPC == DiverId)
                    found = true;
                x++;
            }
            
            return found;
        }

        /// <summary>
        /// Same scan against the Desktop column, used to classify desktop rows.
        /// </summary>
        private bool CheckDesktopExists(int DiverId)
        {
            bool found = false;
            int x=0;
            while (found == false && x<syncEmergencyList.Count)
            {
                SynchronizeMap map = (SynchronizeMap) syncEmergencyList[x];
                if (map.Desktop == DiverId)
                    found = true;
                x++;
            }
            
            return found;
        }

        /// <summary>
        /// Only rows whose LastUpdated is strictly later than syncDate are read, so a row stamped
        /// exactly at the sync time is not picked up. The date is inlined between # delimiters, the
        /// Access date-literal form, with its text coming from Connection.DateString.
        /// </summary>
        private void LoadDesktopEmergency(DateTime syncDate)
        {
            Emergency emergency;
            string sqlEmergency;
            OleDbDataReader emergencyReader = null;
            
            // emergency            
            sqlEmergency = "SELECT DiverId, Medical_BloodType, Medical_Allergies, Medical_Condition, Contact_Name, " +
                            "Contact_Phone, Insurance_Company, Insurance_Policy, Insurance_Phone, InsuranceContact, " +
                            "InsuranceAddress, InsuranceEmail, InsuranceStart, InsuranceEnd, LastUpdated " +
                            "FROM Emergency_tab WHERE  LastUpdated > #" + Connection.DateString(syncDate) + "#";
            
            OleDbConnection connection = new OleDbConnection(Connection.logConnection);
            
            try
            {                
                connection.Open();

                OleDbCommand select	= new OleDbCommand(sqlEmergency, connection);
                emergencyReader = select.ExecuteReader();

                while(emergencyReader.Read())
                {
                    emergency = new Emergency();
                    emergency.DiverId			= Connection.getInt(emergencyReader, 0);
                    emergency.BloodType         = Connection.getString(emergencyReader, 1);
                    emergency.Allergies         = Connection.getString(emergencyReader, 2);
                    emergency.Condition			= Connection.getString(emergencyReader, 3);
                    emergency.ContactName		= Connection.getString(emergencyReader, 4);
                    emergency.ContactPhone		= Connection.getString(emergencyReader, 5);
                    emergency.InsuranceCompany	= Connection.getString(emergencyReader, 6);
                    emergency.InsurancePolicy	= Connection.getString(emergencyReader, 7);
                    emergency.InsurancePhone	= Connection.getString(emergencyReader, 8);
                    emergency.InsuranceContact	= Connection.getString(emergencyReader, 9);
                    emergency.InsuranceAddress	= Connection.getString(emergencyReader, 10);
                    emergency.InsuranceEmail	= Connection.getString(emergencyReader, 11);
                    emergency.InsuranceStart	= Connection.getDate(emergencyReader, 12);
                    emergency.InsuranceEnd      = Connection.getDate(emergencyReader, 13);
                    emergency.LastUpdated       = Connection.getDate(emergencyReader, 14);

                    // A paired desktop diver id means the handheld already has this record, so it
                    // becomes an update candidate; otherwise it is uploaded as new.
                    if (CheckDesktopExists(emergency.DiverId) == true)
                        desktopEmergencyUpdated.Add(emergency);
                    else
                        desktopEmergencyNew.Add(emergency);
                    
                    emergency = null;                    
                } // end while
                
                // Errors are logged and rethrown, so the sync does not go on with partly filled
                // lists.
                emergencyReader.Close();
                connection.Close();
            } 
            catch (Exception ex)
            {
                Log.LogEntry("Exception:" + ex.Message, "SyncEmergency", "LoadDesktopEmergency");
                Console.WriteLine("Error: {0}", ex.ToString());
                throw;
            }
            finally
            {
                if (emergencyReader != null)
                    emergencyReader.Close();
                connection.Close();
            }
        }

        /// <summary>
        /// Consumes the four lists filled by ProcessEmergency on this instance. The steps run in a
        /// fixed order: handheld inserts, desktop inserts under new, conflict handling for handheld
        /// updates, then the remaining desktop updates under update. Because the new element is
        /// appended before update, that is also their order inside emergencies.
        /// </summary>
        public void ProcessData(SyncDiver diverSync, XmlDocument xDoc, 
            XmlNode xRoot, SyncResults results)
        {
            int x=0;
            Emergency emergency;
            Emergency updated;
            int ppcId;
            int desktopId;
            
            for (x=0; x<ppcEmergencyNew.Count; x++)
            {
                emergency = (Emergency) ppcEmergencyNew[x];
                
                ppcId = emergency.DiverId;
                
                // Records carrying -1 as their id are skipped entirely: no insert, no result and
                // no pairing.
                if (ppcId != -1)
                {
					// Diver ids are shared with the diver sync, so the desktop id comes from
					// diverSync rather than from this class's own map.
					emergency.DiverId = diverSync.GetDesktopId(ppcId);
										
                    // The pairing is recorded only when the save succeeded, so a failed insert is
                    // treated as new again on the next run.
                    if (emergency.SaveToDatabase(true) == true)
                    {
						results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + emergency.DiverId, "Emergency", "Insert", "Download");
                        AddSyncEntry(ppcId, emergency.DiverId);
                    }
                    else
						results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + emergency.DiverId, "Emergency", "Insert", "Download");
                } // end if
            }

            XmlNode emergencyListNode = xDoc.CreateNode(XmlNodeType.Element, "emergencies", null);            
            xRoot.AppendChild(emergencyListNode);
            XmlNode insertNode;
            XmlNode updateNode;

            insertNode = xDoc.CreateNode(XmlNodeType.Element, "new", null);
            emergencyListNode.AppendChild(insertNode);            
            

            for (x=0; x<desktopEmergencyNew.Count; x++)
            {
                emergency = (Emergency) desktopEmergencyNew[x];
                
                // A desktop record whose diver has no handheld id here (-1) is not uploaded and
                // gets no pairing.
                ppcId = diverSync.GetPocketPCId(emergency.DiverId);                
                
                if (ppcId != -1)
                {
                    if (emergency.SaveToXML(ppcId, xDoc, insertNode) == true)
						results.AddResult(true, emergency.ID, "EmergencyID:" + ppcId + " DesktopID:" + emergency.ID, "Emergency", "Insert", "Upload");
                    else
						results.AddResult(false, emergency.ID,  "EmergencyID:" + ppcId + " DesktopID:" + emergency.ID, "Emergency", "Insert", "Upload");
					 
                    AddSyncEntry(ppcId, emergency.DiverId);
                } // end if
            }

            updateNode = xDoc.CreateNode(XmlNodeType.Element, "update", null);
            emergencyListNode.AppendChild(updateNode);
            

            for (x=0; x<ppcEmergencyUpdated.Count; x++)
            {
                emergency = (Emergency) ppcEmergencyUpdated[x];
                
                ppcId = emergency.DiverId;
                // FindUpdatedDesktop then shows whether the desktop also changed this diver's
                // record since the last sync.
                desktopId = diverSync.GetDesktopId(ppcId);

                updated = FindUpdatedDesktop(desktopId);

                // Only the handheld changed, so its copy overwrites the desktop row without any
                // time comparison.
                if (updated == null)
                {
                    // doesn't exist, write to desktop db
					emergency.DiverId = desktopId;
                    if (emergency.SaveToDatabase(false) == true)
						results.AddResult(true, ppcId, "EmergencyID:" + ppcId + " DesktopID:" + emergency.ID, "Emergency", "Update", "Download");
                    else
						results.AddResult(false, ppcId, "EmergencyID:" + ppcId + " DesktopID:" + emergency.ID, "Emergency", "Update", "Download");
					
                }
                else
                {
                    // it was in the updated, and the updated emergency has precedence
                    if (emergency.LastUpdated > updated.LastUpdated)
                    {						
						// The handheld wins only when strictly newer: with handheld 10:05 and
						// desktop 10:00 the handheld copy is saved, while at equal times the
						// desktop copy is uploaded instead.
						emergency.DiverId = desktopId;
						
						if (emergency.SaveToDatabase(false) == true)
							results.AddResult(true, ppcId, "EmergencyID:" + ppcId + " DesktopID:" + emergency.ID, "Emergency", "Update", "Download");
						else
							results.AddResult(false, ppcId, "EmergencyID:" + ppcId + " DesktopID:" + emergency.ID, "Emergency", "Update", "Download");
						
						
                        // Dropping the desktop copy keeps the final loop from uploading a version
                        // that has just been overwritten.
                        desktopEmergencyUpdated.Remove(updated);
                    }
                    else
                    {
                        // write to the PPC on the ppc's desktop id
                        desktopEmergencyUpdated.Remove(updated);
                        if (updated.SaveToXML(ppcId, xDoc, updateNode) == true)
							results.AddResult(true, updated.ID, "EmergencyID:" + ppcId + " DesktopID:" + updated.ID, "Emergency", "Update", "Upload");
                        else
							results.AddResult(false, updated.ID, "EmergencyID:" + ppcId + " DesktopID:" + updated.ID, "Emergency", "Update", "Upload");
						
                    }
                }                
            }

            // Uploads the desktop changes still in the list under update, each addressed by the
            // handheld id looked up through diverSync.
            for (x=0; x< desktopEmergencyUpdated.Count; x++)
            {
                updated = (Emergency) desktopEmergencyUpdated[x];
                
                ppcId = diverSync.GetPocketPCId(updated.DiverId);
                
                if (updated.SaveToXML(ppcId, xDoc, updateNode) == true)
					results.AddResult(true, updated.ID, "EmergencyID:" + ppcId + " DesktopID:" + updated.ID, "Emergency", "Update", "Upload");
                else
					results.AddResult(false, updated.ID, "EmergencyID:" + ppcId + " DesktopID:" + updated.ID, "Emergency", "Update", "Upload");
					
            }            
        }

        /// <summary>
        /// Returns the first record in desktopEmergencyUpdated with the given diver id, or null
        /// when the desktop did not change that diver since the sync date.
        /// </summary>
        private Emergency FindUpdatedDesktop(int DesktopId)
        {
            int x;
            
            bool found = false;
            Emergency emergency;
            Emergency retEmergency = null;
            for (x=0; found==false && x<desktopEmergencyUpdated.Count; x++)
            {
                emergency = (Emergency) desktopEmergencyUpdated[x];
                if (emergency.DiverId == DesktopId)
                {
                    retEmergency = emergency;
                    found = true;
                }
            }

            return retEmergency;
        }
        
        /// <summary>
        /// The in-memory entry is added before the connection opens, so it stays in effect for the
        /// rest of the run even if the insert throws. The row stores the desktop id, the handheld
        /// id and the current time as a # date literal, in that column order.
        /// </summary>
        private void AddSyncEntry(int ppcId, int desktopId)
        {
            string sql;
            
            OleDbConnection connection = new OleDbConnection(Connection.logConnection);

            try
            {
                SynchronizeMap map = new SynchronizeMap(ppcId, desktopId);
                syncEmergencyList.Add(map);
                
                connection.Open();

                sql	= "INSERT INTO SynchronizeEmergency_tab VALUES(" + desktopId + "," + ppcId + ", #" + Connection.DateString(DateTime.Now) +"#)";
                OleDbCommand insert = new OleDbCommand(sql, connection);
                insert.ExecuteNonQuery();
                connection.Close();
            } 
            catch (Exception ex)
            {
                Log.LogEntry("Exception:" + ex.Message, "SyncEmergency", "AddSyncEntry");
                Console.WriteLine("Error: {0}", ex.ToString());
            }
            finally
            {
                connection.Close();
            }
        }
    }
}
