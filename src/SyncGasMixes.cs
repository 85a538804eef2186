/*
 * Reconciles gas-mix (cylinder) records between the desktop GasMixes_tab and the handheld's XML;
 * each side numbers mixes on its own, and the pairing lives in SynchronizeGasMixes_tab.
 * ProcessGaxMixes runs first: it applies handheld deletions, reloads the map, sorts incoming
 * handheld mixes into new or updated, and reads the highest desktop Cylinder plus the desktop
 * mixes changed since the sync date. ProcessData then gives new records fresh ids by counting up
 * from the two maxima, translates each DiveId through the dive sync, settles two-sided edits by
 * LastUpdated, and writes uploads under a mixes element. GetDesktopId and GetPocketPCId expose the
 * map to callers.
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
    /// Holds state from ProcessGaxMixes for ProcessData, including the two id counters, so one
    /// instance serves one sync pass.
    /// </summary>
    public class SyncGasMixes
    {
        /// <summary>
        /// In-memory copy of the SynchronizeGasMixes_tab pairs, used for classification, id
        /// translation and new pairings.
        /// </summary>
        private ArrayList syncGasMixesList;
        private ArrayList ppcGasMixesNew;
        private ArrayList ppcGasMixesUpdated;
        private ArrayList desktopGasMixesNew;
        private ArrayList desktopGasMixesUpdated;

        /// <summary>
        /// Highest handheld mix id read from max_mixid; ProcessData increments it before each
        /// upload of a desktop-new mix.
        /// </summary>
        private int MaxPPCGasMix;
        /// <summary>
        /// Highest desktop Cylinder at load time; ProcessData increments it before each handheld
        /// insert to give the new row its id.
        /// </summary>
        private int MaxDesktopGasMix;

        public SyncGasMixes()
        {
            syncGasMixesList            = new System.Collections.ArrayList();
            ppcGasMixesNew              = new System.Collections.ArrayList();
            ppcGasMixesUpdated          = new System.Collections.ArrayList();
            desktopGasMixesNew          = new System.Collections.ArrayList();
            desktopGasMixesUpdated      = new System.Collections.ArrayList();

            MaxPPCGasMix        = 0;
            MaxDesktopGasMix    = 0;
        }

        /// <summary>
        /// The map is loaded twice: the delete step needs it to translate handheld ids, and the
        /// reload drops the pairings that step removed from the table before records are
        /// classified.
        /// </summary>
        public void ProcessGaxMixes(XmlNode xmlDiveLogNode, DateTime syncDate, SyncResults results)
        {
            LoadGasMixesMap();
            ProcessPPCDelete(xmlDiveLogNode, results);
            LoadGasMixesMap();
            LoadPPCGasMixes(xmlDiveLogNode);
            LoadDesktopGasMixes(syncDate);
        }

        /// <summary>
        /// Each row becomes a SynchronizeMap built as (PocketPC, Desktop), the reverse of the
        /// column order. On a database error the exception is logged and rethrown, so the sync
        /// does not go on with a partial map.
        /// </summary>
        private void LoadGasMixesMap()
        {
            syncGasMixesList.Clear();
            string sql;
            int ppcId;
            int desktopId;
            SynchronizeMap map;
            OleDbDataReader reader = null;
        
            OleDbConnection connection = new OleDbConnection(Connection.logConnection);
            
            try
            {			
                connection.Open();

                sql			= "SELECT Desktop, PocketPC FROM SynchronizeGasMixes_tab";						// 1 string query to execute
                OleDbCommand  select	= new OleDbCommand(sql, connection);
                reader  = select.ExecuteReader();

                while (reader.Read())
                {
                    desktopId	= reader.GetInt32(0);
                    ppcId		= reader.GetInt32(1);
                    map			= new SynchronizeMap(ppcId, desktopId);
                    syncGasMixesList.Add(map);	
                }	

                reader.Close();
                reader	= null;
                select	= null;
                connection.Close();
            }
            catch (Exception ex)
            {
                Log.LogEntry("Exception:" + ex.Message, "SyncGasMixes", "LoadGasMixesMap");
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
        /// Only delete entries whose type text is exactly Air are handled; other types are skipped
        /// here. Each handheld id is mapped to a desktop Cylinder, and then that mix row and its
        /// map row are deleted through Connection.RunStatement. There is no try block, so a missing
        /// deletes element or a malformed id throws to the caller.
        /// </summary>
        private void ProcessPPCDelete(XmlNode xmlDiveLogNode, SyncResults results)
        {
            XmlNode pickList = xmlDiveLogNode.SelectSingleNode("deletes");
            
            XmlNodeList nodeList = pickList.SelectNodes("delete");
            XmlNode node;

            int ppcId;
            int desktopId;
            string sql;

            foreach ( XmlNode toDelete in nodeList)
            {
                node = toDelete.SelectSingleNode("type");

                if (node.InnerText == "Air")
                {
                    node = toDelete.SelectSingleNode("id");
                    ppcId = Int32.Parse(node.InnerText);

                    // Uses the map loaded just before; the in-memory list is not changed here,
                    // which is why ProcessGaxMixes reloads it afterwards.
                    desktopId = GetDesktopId(ppcId);

                    sql = "DELETE FROM GasMixes_tab WHERE Cylinder=" + desktopId;
                    Connection.RunStatement(sql);
                    results.AddResult(true, ppcId, "GasMixID:" + ppcId + " DesktopID:" + desktopId, "GasMix", "Delete", "Upload");
                    
                    sql = "DELETE FROM SynchronizeGasMixes_tab WHERE Desktop=" + desktopId;
                    Connection.RunStatement(sql);
                }
            }
        }

        /// <summary>
        /// Reads max_mixid first and then every child of mixes; as in the delete step, a missing
        /// element or a bad number or date throws to the caller.
        /// </summary>
        private void LoadPPCGasMixes(XmlNode xmlDiveLogNode)
        {   
            XmlNode maxNode;
            XmlNode gasMixesNode;
            XmlNodeList gasMixNodes;

            XmlNode gasMixNode;
            XmlNode node;

            maxNode			= xmlDiveLogNode["max_mixid"];
            MaxPPCGasMix	= Int32.Parse(maxNode.InnerText);

            gasMixesNode = xmlDiveLogNode["mixes"];
            gasMixNodes = gasMixesNode.ChildNodes;

            AirCylinder gasMix;
            int x;
            for (x=0; x<gasMixNodes.Count; x++)
            {
                gasMix 		    = new AirCylinder();
                gasMixNode		= gasMixNodes[x];
				
                node			    = gasMixNode["id"];
                // At this point Cylinder holds the handheld's mix id and DiveId the handheld's
                // dive id; ProcessData rewrites both to desktop ids.
                gasMix.Cylinder	    = Int32.Parse(node.InnerText);

                node			    = gasMixNode["diveId"];
                gasMix.DiveId       = Int32.Parse(node.InnerText);
                
                node			    = gasMixNode["tank_size"];
				gasMix.TankSize	    = node.InnerText;

				node			    = gasMixNode["pressure_start"];
				gasMix.PressureStart = node.InnerText;				

				node			    = gasMixNode["pressure_end"];
				gasMix.PressureEnd	= node.InnerText;

				node			    = gasMixNode["o2"];
				gasMix.O2	        = node.InnerText;

				node			    = gasMixNode["n2"];
				gasMix.N2 	        = node.InnerText;

				node				= gasMixNode["he"];
				gasMix.He = node.InnerText;

				node				= gasMixNode["lastupdated"];
				gasMix.LastUpdated = DateTime.Parse(node.InnerText);

                // With a map holding (PocketPC 3, Desktop 17), a handheld mix with id 3 becomes an
                // update candidate, while id 4 is inserted as new.
                if (CheckPPCExists(gasMix.Cylinder))
                    ppcGasMixesUpdated.Add(gasMix);
                else
                    ppcGasMixesNew.Add(gasMix);                
            } // end for x
        }

        /// <summary>
        /// Linear scan that stops at the first map whose PocketPC equals the id; an empty map
        /// always gives false.
        /// </summary>
        private bool CheckPPCExists(int Id)
        {
            bool found = false;
            int x=0;
            while (found == false && x<syncGasMixesList.Count)
            {
                SynchronizeMap map = (SynchronizeMap) syncGasMixesList[x];
                if (map.PocketPC == Id)
                    found = true;
                x++;
            }
            
            return found;
        }

        /// <summary>
        /// Same scan against the Desktop column, used to classify desktop rows.
        /// </summary>
        private bool CheckDesktopExists(int Id)
        {
            bool found = false;
            int x=0;
            while (found == false && x<syncGasMixesList.Count)
            {
                SynchronizeMap map = (SynchronizeMap) syncGasMixesList[x];
                if (map.Desktop == Id)
                    found = true;
                x++;
            }
            
            return found;
        }
        
        /// <summary>
        /// MAX(Cylinder) is read over the whole table, not only the changed rows, so ids allocated
        /// in ProcessData start above every existing desktop mix: with a maximum of 12, two new
        /// handheld mixes become 13 and 14.
        /// </summary>
        private void LoadDesktopGasMixes(DateTime syncDate)
        {           
            AirCylinder gasMix;
            string sqlGasMix;
            OleDbDataReader gasMixReader = null;
            
            OleDbConnection connection = new OleDbConnection(Connection.logConnection);
            
            try
            {                
                connection.Open();

				sqlGasMix = "SELECT MAX(Cylinder) FROM GasMixes_tab";
					
				OleDbCommand maxSelect		        = new OleDbCommand(sqlGasMix, connection);
				OleDbDataReader maxReader	        = maxSelect.ExecuteReader();
				maxReader.Read();
				MaxDesktopGasMix = Connection.getInt(maxReader, 0);
				maxReader.Close();
				
			
				
				// gasmix
				sqlGasMix = "SELECT Cylinder, DiveId, TankSize, PressureStart, PressureEnd, O2, N2, He, LastUpdated " +
							"FROM GasMixes_tab " + 
							" WHERE LastUpdated > #" + Connection.DateString(syncDate) + "#";

				// Same strictly-later date filter as the emergency sync. The text columns are read
				// through Connection.getString, so a DBNull in any of them becomes an empty string.
				OleDbCommand gasmixSelect	= new OleDbCommand(sqlGasMix, connection);
				gasMixReader = gasmixSelect.ExecuteReader();

                while(gasMixReader.Read())
                {
                    gasMix = new AirCylinder();
                    gasMix = new AirCylinder();
                    gasMix.Cylinder             = gasMixReader.GetInt32(0);
                    gasMix.DiveId               = gasMixReader.GetInt32(1);
                    gasMix.TankSize             = Connection.getString(gasMixReader, 2);
                    gasMix.PressureStart        = Connection.getString(gasMixReader, 3);
                    gasMix.PressureEnd          = Connection.getString(gasMixReader, 4);
                    gasMix.O2                   = Connection.getString(gasMixReader, 5);
                    gasMix.N2                   = Connection.getString(gasMixReader, 6);
                    gasMix.He                   = Connection.getString(gasMixReader, 7);
                    gasMix.LastUpdated          = Connection.getDate(gasMixReader, 8);

                    // A paired desktop Cylinder makes this an update candidate; otherwise it is
                    // uploaded with a newly allocated handheld id.
                    if (CheckDesktopExists(gasMix.Cylinder) == true)
                        desktopGasMixesUpdated.Add(gasMix);
                    else
                        desktopGasMixesNew.Add(gasMix);
                    
                    gasMix = null;                    
                } // end while
                
                gasMixReader.Close();

                connection.Close();
            } 
            catch (Exception ex)
            {
                Log.LogEntry("Exception:" + ex.Message, "SyncGasMixes", "LoadDesktopGasMixes");
                Console.WriteLine("Error: {0}", ex.ToString());
                throw;
            }
            finally
            {
                if (gasMixReader != null)
                    gasMixReader.Close();
                connection.Close();
            }
        }

        /// <summary>
        /// Consumes the lists and counters filled by ProcessGaxMixes on this instance. The order is
        /// fixed: handheld inserts, desktop inserts under new, conflict handling for handheld
        /// updates, then the remaining desktop updates under update.
        /// </summary>
        public void ProcessData(SyncDives divesSync, XmlDocument xDoc, XmlNode xRoot, SyncResults results)
        {
            int x=0;
            AirCylinder gasMix;
            AirCylinder updated;
            int ppcId;
            int desktopId;
            int diveId;
            int newDiveId;

            for (x=0; x<ppcGasMixesNew.Count; x++)
            {
                gasMix = (AirCylinder) ppcGasMixesNew[x];
                
                // The counter is incremented before use and never re-read from the table during
                // the run, so the counter alone keeps the allocated ids distinct.
                MaxDesktopGasMix++;
                
                ppcId   = gasMix.Cylinder;
                diveId  = gasMix.DiveId;
                
                gasMix.Cylinder   = MaxDesktopGasMix;
                // The dive reference is translated through divesSync, while the mix id itself is
                // allocated locally.
                gasMix.DiveId     = divesSync.GetDesktopId(diveId);
                                
                // The pairing is recorded only when the save succeeded, so a failed insert is
                // treated as new again on the next run.
                if (gasMix.SaveToDatabase(true) == true)
                {
					results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + MaxDesktopGasMix, "GasMix", "Insert", "Download");
                    AddSyncEntry(ppcId, MaxDesktopGasMix);
                }
                else
					results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + MaxDesktopGasMix, "GasMix", "Insert", "Download");
            }

            XmlNode gasMixListNode = xDoc.CreateNode(XmlNodeType.Element, "mixes", null);            
            xRoot.AppendChild(gasMixListNode);
            XmlNode insertNode;
            XmlNode updateNode;

            insertNode = xDoc.CreateNode(XmlNodeType.Element, "new", null);
            gasMixListNode.AppendChild(insertNode);            
            
            for (x=0; x<desktopGasMixesNew.Count; x++)
            {
                // Handheld ids count up from max_mixid: with max_mixid 5, the first two
                // desktop-new mixes go out as 6 and 7.
                MaxPPCGasMix++;

                gasMix = (AirCylinder) desktopGasMixesNew[x];

                // Here ppcId holds the desktop Cylinder, saved before gasMix.Cylinder is
                // overwritten, and it is passed as the desktop side of the new pairing.
                ppcId       = gasMix.Cylinder;
                diveId      = gasMix.DiveId;

                gasMix.Cylinder   = MaxPPCGasMix;
                // The handheld receives its own dive id, looked up through divesSync.
                gasMix.DiveId     = divesSync.GetPocketPCId(diveId);
                                
                if (gasMix.SaveToXML(MaxPPCGasMix, xDoc, insertNode) == true)
					results.AddResult(true, ppcId, "PPCID:" + MaxPPCGasMix + " DesktopID:" + ppcId, "GasMix", "Insert", "Upload");
                else
					results.AddResult(false, ppcId, "PPCID:" + MaxPPCGasMix + " DesktopID:" + ppcId, "GasMix", "Insert", "Upload");
				
                AddSyncEntry(MaxPPCGasMix, ppcId);
            }

            updateNode = xDoc.CreateNode(XmlNodeType.Element, "update", null);
            gasMixListNode.AppendChild(updateNode);
            
            for (x=0; x<ppcGasMixesUpdated.Count; x++)
            {
                gasMix = (AirCylinder) ppcGasMixesUpdated[x];
                
                ppcId       = gasMix.Cylinder;
                diveId      = gasMix.DiveId;

                // Both translated ids are computed before the branch so either outcome can use
                // them.
                desktopId   = GetDesktopId(ppcId);
                newDiveId   = divesSync.GetDesktopId(diveId);

                updated = FindUpdatedDesktop(desktopId);

                // Only the handheld changed, so its copy overwrites the desktop row without a time
                // comparison.
                if (updated == null)
                {
                    // doesn't exist, write to desktop db
                    gasMix.Cylinder   = desktopId;
                    gasMix.DiveId     = newDiveId;
                    if (gasMix.SaveToDatabase(false) == true)
						results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "GasMix", "Update", "Download");
                    else
						results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "GasMix", "Update", "Download");
					
                }
                else
                {
                    // it was in the updated, and the updated gasMix has precedence
                    if (gasMix.LastUpdated > updated.LastUpdated)
                    {
                        // Reached only when the handheld copy is strictly newer; at equal times
                        // the desktop copy wins.
                        gasMix.Cylinder   = desktopId;
                        gasMix.DiveId     = newDiveId;

                        if (gasMix.SaveToDatabase(false) == true)
							results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "GasMix", "Update", "Download");
                        else
							results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "GasMix", "Update", "Download");
					
                        // Removing the desktop copy keeps the final loop from uploading the
                        // version just overwritten.
                        desktopGasMixesUpdated.Remove(updated);
                    }
                    else
                    {
                        // write to the PPC on the ppc's desktop id
                        updated.DiveId     = diveId;
                        // DiveId was set to the incoming handheld record's dive id, so the upload
                        // keeps the handheld's reference without a lookup. The desktop copy is
                        // then removed so the final loop does not send it a second time.
                        if (updated.SaveToXML(ppcId, xDoc, updateNode) == true)
							results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "GasMix", "Update", "Upload");
						else
							results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "GasMix", "Update", "Upload");
					
                        desktopGasMixesUpdated.Remove(updated);
                    }
                }
            }

            // The remaining entries are desktop edits with no handheld edit to compare against;
            // the mix id and the dive id are both translated to handheld ids before writing.
            for (x=0; x< desktopGasMixesUpdated.Count; x++)
            {
                updated = (AirCylinder) desktopGasMixesUpdated[x];

                ppcId       = GetPocketPCId(updated.Cylinder);
                newDiveId   = divesSync.GetPocketPCId(updated.DiveId);

                updated.DiveId     = newDiveId;

                if (updated.SaveToXML(ppcId, xDoc, updateNode) == true)
					results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + updated.Cylinder, "GasMix", "Update", "Upload");
                else
					results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + updated.Cylinder, "GasMix", "Update", "Upload");
					
            }            
        }

        /// <summary>
        /// Returns the first record in desktopGasMixesUpdated with the given Cylinder, or null when
        /// the desktop did not change that mix since the sync date.
        /// </summary>
        private AirCylinder FindUpdatedDesktop(int DesktopId)
        {
            int x;
            
            bool found = false;
            AirCylinder gasMix;
            AirCylinder retGasMix = null;
            for (x=0; found==false && x<desktopGasMixesUpdated.Count; x++)
            {
                gasMix = (AirCylinder) desktopGasMixesUpdated[x];
                if (gasMix.Cylinder == DesktopId)
                {
                    retGasMix = gasMix;
                    found = true;
                }

            }
            return retGasMix;
        }

        /// <summary>
        /// The map entry is added before the connection opens, so it stays in memory even if the
        /// insert throws. The row stores the desktop id, the handheld id, then the current time as
        /// quoted text.
        /// </summary>
        private void AddSyncEntry(int ppcId, int desktopId)
        {
            string sql;
            
            OleDbConnection connection = new OleDbConnection(Connection.logConnection);

            try
            {
                SynchronizeMap map = new SynchronizeMap(ppcId, desktopId);
                syncGasMixesList.Add(map);
                
                connection.Open();

                sql	= "INSERT INTO SynchronizeGasMixes_tab VALUES(" + desktopId + "," + ppcId + ", '" + Connection.DateString(DateTime.Now) +"')";
                OleDbCommand insert = new OleDbCommand(sql, connection);
                insert.ExecuteNonQuery();
                connection.Close();
            } 
            catch (Exception ex)
            {
                Log.LogEntry("Exception:" + ex.Message, "SyncGasMixes", "AddSyncEntry");
                Console.WriteLine("Error: {0}", ex.ToString());
            }
            finally
            {
                connection.Close();
            }
        }
        
        /// <summary>
        /// Linear lookup from handheld id to desktop id; returns -1 when no pairing exists, and the
        /// first match when several do.
        /// </summary>
        public int GetDesktopId(int PPCId)
        {
            int x = 0;
            SynchronizeMap map;
            bool found = false;
            int diver = -1;
            while (found == false && x < syncGasMixesList.Count)
            {
                map = (SynchronizeMap) syncGasMixesList[x];
                if (map.PocketPC == PPCId)
                {
                    found = true; 
                    diver = map.Desktop;
                }
                x++;
            }
            return diver;
        }

        /// <summary>
        /// Reverse lookup from desktop id to handheld id, with the same -1 and first-match rules.
        /// </summary>
        public int GetPocketPCId(int DesktopId)
        {
            int x = 0;
            SynchronizeMap map;
            bool found = false;
            int diver = -1;
            while (found == false && x < syncGasMixesList.Count)
            {
                map = (SynchronizeMap) syncGasMixesList[x];
                if (map.Desktop == DesktopId)
                {
                    found = true; 
                    diver = map.PocketPC;
                }
                x++;
            }
            return diver;
        }
    }
}
