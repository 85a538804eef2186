/*
 * Reconciles qualification records between the handheld's XML payload and the desktop database in
 * two phases. ProcessQualifications must run first: it loads the PocketPC-to-Desktop ID map,
 * applies handheld deletions, reloads the map, then sorts handheld and desktop records into new
 * and updated lists using that map. ProcessData then works through those lists. It inserts or
 * updates desktop rows, writes new and update elements into the outgoing XML, extends the map
 * through AddSyncEntry and records every outcome in SyncResults. The map list, the four record
 * lists and the two max-ID counters are instance state shared by both phases, so one instance
 * serves one synchronisation.
 */
using System;
using System.Xml;
using System.Collections;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for SyncDiverQualifications.
	/// </summary>
	public class SyncDiverQualifications
	{
		// List of Id mappings for the Qualifications
		private ArrayList syncQualificationsList; 

		private ArrayList ppcQualificationsNew;		// New Qualifications from the PPC
		private ArrayList ppcQualificationsUpdated;  // Updated Qualifications from the PPC

		private ArrayList desktopQualificationsNew;	// New Qualifications from the Desktop
		private ArrayList desktopQualificationsUpdated;	// Updated Qualifications from the Desktop

		/// <summary>
		/// Seeded from the handheld's max_diverqualificationId element and incremented in
		/// ProcessData to number each desktop record sent to the handheld.
		/// </summary>
		private int MaxPPCQualificationId;	// The current max Id value of the Qualifications on the PPC
		/// <summary>
		/// Seeded from MAX(qualificationId) on the desktop table; each handheld record inserted
		/// takes the next value, so a maximum of 40 gives 41 and then 42.
		/// </summary>
		private int MaxDesktopQualificationId; // The current max Id value of the Qualifications on the Desktop

		public SyncDiverQualifications()
		{
			syncQualificationsList = new ArrayList();
			ppcQualificationsNew = new ArrayList();
			ppcQualificationsUpdated = new ArrayList();
			desktopQualificationsNew = new ArrayList();
			desktopQualificationsUpdated = new ArrayList();
			MaxPPCQualificationId = 0;
			MaxDesktopQualificationId = 0;
		}

		/// <summary>
		/// Preparation phase only: it fills the lists and counters and applies deletions, leaving
		/// inserts, updates and XML output to ProcessData. The record lists are not cleared here,
		/// so a second call on the same instance appends to the earlier results.
		/// </summary>
		public void ProcessQualifications(XmlNode xmlDiveLogNode, DateTime syncDate, SyncResults results)
		{
			// Load the ID Mapping Table
			LoadQualificationsMap();

			// Process any ID Deletes from the PPC first
			// These are send across because we can have nested record deletions
			// and this ensures that the Deleted records are removed before
			// processing the new and updated records
			ProcessPPCDelete(xmlDiveLogNode, results);

			// Reload the ID Mapping Table, as we may have deleted items
			LoadQualificationsMap();

			// Checks all of the Qualifications records from the PPC, against the ID Mappings
			LoadPPCQualifications(xmlDiveLogNode);

			// Get all of the Qualifications from the desktop since last sync date
			LoadDesktopQualifications(syncDate);
		}

		/// <summary>
		/// Rebuilds the in-memory map from the sync table, clearing it first so that the reload
		/// after deletions drops removed pairs. On an exception the error is logged and rethrown,
		/// so the sync does not go on with a partial map.
		/// </summary>
		private void LoadQualificationsMap()
		{
			OleDbDataReader dbr = null;
			int iDesktopId, iPocketPCId;

			syncQualificationsList.Clear();

			OleDbConnection conn = new OleDbConnection(Connection.logConnection);

			try
			{
				conn.Open();

				string sql = "SELECT Desktop, PocketPC FROM SynchronizeDiverQualifications_tab";

				OleDbCommand cmd = new OleDbCommand(sql, conn);
				dbr = cmd.ExecuteReader();

				while(dbr.Read())
				{
					iDesktopId = dbr.GetInt32(0);
					iPocketPCId = dbr.GetInt32(1);

					// The constructor takes the PocketPC id first, the reverse of the column order
					// in the SELECT.
					SynchronizeMap syncQualifications = new SynchronizeMap(iPocketPCId, iDesktopId);

					syncQualificationsList.Add(syncQualifications);
				}

				dbr.Close();

				dbr = null;
				cmd = null;

				conn.Close();
			}
			catch(Exception e)
			{
				Log.LogEntry("Exception:" + e.Message, "SyncDiverQualifications", "LoadQualificationsMap");
				Console.WriteLine("Error: {0}", e.ToString());
				throw;
			}
			finally
			{
				if(dbr != null)
					dbr.Close();
				conn.Close();
			}
		}

		/// <summary>
		/// Handles only delete entries whose type is Qualification; other types in the shared
		/// deletes list are ignored here. A PocketPC id with no mapping gets -1 from GetDesktopId
		/// and is skipped without a result entry. The in-memory map is not changed here, which is
		/// why ProcessQualifications reloads it afterwards.
		/// </summary>
		private void ProcessPPCDelete(XmlNode xmlDiveLogNode, SyncResults results)
		{
			XmlNode deletesNode = xmlDiveLogNode.SelectSingleNode("deletes");
			XmlNodeList deleteNodes = deletesNode.SelectNodes("delete");
			XmlNode deleteNode;
			int iPocketPCId, iDesktopId;
			string sql;

			foreach(XmlNode n in deleteNodes)
			{
				deleteNode = n.SelectSingleNode("type");

				if(deleteNode.InnerText == "Qualification")
				{
					deleteNode = n.SelectSingleNode("id");
					iPocketPCId = int.Parse(deleteNode.InnerText);

					// Get the Desktop Id value for the Qualification
					iDesktopId = GetDesktopId(iPocketPCId);

					if(iDesktopId != -1)
					{
						// Delete the Qualification from the Desktop
						sql = "DELETE FROM DiverQualification_tab WHERE qualificationId=" + iDesktopId;
						Connection.RunStatement(sql);

						results.AddResult(true, iPocketPCId, "QualificationID:" + iPocketPCId + " DesktopID:" + iDesktopId, "Qualification", "Delete", "Upload");

						// Delete the Synchronisation map entry for this record
						sql = "DELETE FROM SynchronizeDiverQualifications_tab WHERE Desktop=" + iDesktopId;
						// Once the mapping is gone, a handheld record arriving later with this
						// PocketPC id is classed as new.
						Connection.RunStatement(sql);
					}
				}
			}
		}

		
		/// <summary>
		/// Every child of diver_qualifications must carry all twelve elements; a missing element
		/// yields a null node, the dereference throws, and nothing here catches it. IDs stay as
		/// handheld IDs at this point and are translated in ProcessData.
		/// </summary>
		private void LoadPPCQualifications(XmlNode xmlDiveLogNode)
		{
			XmlNode node;
			XmlNodeList nl;
			XmlNode n;
			Qualification qual;

			node = xmlDiveLogNode["max_diverqualificationId"];
			MaxPPCQualificationId = int.Parse(node.InnerText);

			// Deal with modifications in PPC since last sync
			node = xmlDiveLogNode["diver_qualifications"];
			nl = node.ChildNodes;

			for(int i=0; i<nl.Count; i++)
			{
				qual = new Qualification();

				n = nl[i];

				node = n["qualificationId"];
				qual.ID = int.Parse(node.InnerText);

				node = n["diverId"];
				qual.DiverId = int.Parse(node.InnerText);

				node = n["organisation"];
				qual.Organisation = node.InnerText;

				node = n["qualification"];
				qual.QualificationName = node.InnerText;

				node = n["qualification_date"];
				qual.QualificationDate = DateTime.Parse(node.InnerText);

				node = n["qualificationNo"];
				qual.QualificationNo = node.InnerText;

				node = n["instructor"];
				qual.Instructor = node.InnerText;

				node = n["divecentre"];
				qual.DiveCentre = node.InnerText;

				node = n["comments"];
				qual.Comments = node.InnerText;

				node = n["expires"];
				qual.Expires = bool.Parse(node.InnerText);

				node = n["ExpiryDate"];
				qual.ExpiryDate = DateTime.Parse(node.InnerText);

				node = n["LastUpdated"];
				qual.LastUpdated = DateTime.Parse(node.InnerText);

				// A PocketPC id already in the map means the desktop holds a copy, so the record
				// is an update; an unmapped id is new.
				if(CheckPPCExists(qual.ID))
				{
					// Records can modified in the PPC
					ppcQualificationsUpdated.Add(qual);
				}
				else
				{
					// New records added on PPC
					ppcQualificationsNew.Add(qual);
				}
			}
		}
		

		/// <summary>
		/// Linear scan of the map by PocketPC id, stopping at the first match.
		/// </summary>
		private bool CheckPPCExists(int Id)
		{
			bool found = false;

			for(int i=0; !found && i<syncQualificationsList.Count; i++)
			{
				SynchronizeMap synDiverQualifications = (SynchronizeMap)syncQualificationsList[i];

				if(synDiverQualifications.PocketPC == Id)
				{
					found = true;
				}
			}

			return found;
		}

		/// <summary>
		/// Same scan as CheckPPCExists, but matching the Desktop side of each pair.
		/// </summary>
		private bool CheckDesktopExists(int Id)
		{
			bool found = false;

			for(int i=0; !found && i<syncQualificationsList.Count; i++)
			{
				SynchronizeMap synDiverQualifications = (SynchronizeMap)syncQualificationsList[i];

				if(synDiverQualifications.Desktop == Id)
				{
					found = true;
				}
			}

			return found;
		}

		/// <summary>
		/// Reads the current desktop maximum id before the changed records, so ProcessData can
		/// allocate ids above it. Only rows whose LastUpdated is strictly after syncDate are read,
		/// so a row changed exactly at syncDate is not picked up.
		/// </summary>
		private void LoadDesktopQualifications(DateTime syncDate)
		{
			Qualification qual;

			OleDbDataReader dbr = null;
			OleDbConnection con = new OleDbConnection(Connection.logConnection);

			try
			{
				con.Open();

				string sql = "SELECT MAX(qualificationId) FROM DiverQualification_tab";
				OleDbCommand cmd = new OleDbCommand(sql, con);
				dbr = cmd.ExecuteReader();
				dbr.Read();
				MaxDesktopQualificationId = Connection.getInt(dbr, 0);
				dbr.Close();

				// The # signs are Access SQL date literal delimiters around the formatted sync
				// date.
				sql = "SELECT qualificationId, DiverId, Organisation, Qualification, QualifyingDate, QualificationNo, Instructor, DiveCentre, Comments, Expires, ExpiryDate, LastUpdated FROM DiverQualification_tab WHERE LastUpdated > #" + Connection.DateString(syncDate) + "#";
				cmd = new OleDbCommand(sql, con);
				dbr = cmd.ExecuteReader();

				// Get all of the Data from the Desktop
				while(dbr.Read())
				{
					qual = new Qualification();

					qual.ID = Connection.getInt(dbr, 0);
					qual.DiverId = Connection.getInt(dbr, 1);
					qual.Organisation = Connection.getString(dbr, 2);
					qual.QualificationName = Connection.getString(dbr, 3);
					qual.QualificationDate = Connection.getDate(dbr, 4);
					qual.QualificationNo = Connection.getString(dbr, 5);
					qual.Instructor = Connection.getString(dbr, 6);
					qual.DiveCentre = Connection.getString(dbr, 7);
					qual.Comments = Connection.getString(dbr, 8);
					qual.Expires = Connection.getBool(dbr, 9);
					qual.ExpiryDate = Connection.getDate(dbr, 10);
					qual.LastUpdated = Connection.getDate(dbr, 11);

					// Split and Sort the Qualifications into New and Updated
					if(CheckDesktopExists(qual.ID))
					{
						// Mapped desktop ids already exist on the handheld, so these are updates;
						// unmapped rows, such as those created on the desktop since the last sync,
						// go to the new list.
						desktopQualificationsUpdated.Add(qual);
					}
					else
					{
						desktopQualificationsNew.Add(qual);
					}

					qual = null;
				}

				dbr.Close();

				con.Close();
			}
			catch(Exception e)
			{
				// Errors are logged and rethrown, so the sync does not go on with partly filled
				// lists or MaxDesktopQualificationId.
				Log.LogEntry("Exception:" + e.Message, "SyncDiverQualifications", "LoadDesktopQualifications");
				Console.WriteLine("Error: {0}", e.ToString());
				throw;
			}
			finally
			{
				if(dbr != null)
					dbr.Close();
				con.Close();
			}
		}


		/// <summary>
		/// Must follow ProcessQualifications. The order matters. Handheld inserts come first and
		/// add map entries, then desktop inserts. Handheld updates are then matched against desktop
		/// updates so that each conflicting pair is settled once. Finally, desktop updates not
		/// consumed by a conflict are written out. The record's own id is translated through this
		/// map, and the diver's id through diverSync.
		/// </summary>
		public void ProcessData(SyncDiver diverSync, XmlDocument xDoc, XmlNode xRoot, SyncResults results)
		{
			int i=0;
			Qualification qual;
			int iOriginalID, iOriginalDiverId;
			int iPPCID, iDesktopID;
			
			XmlNode node, newNode;
			Qualification updatedRecord;

			// Send new Qualification from PPC to Desktop
			for(i=0; i<ppcQualificationsNew.Count; i++)
			{
				qual = (Qualification)ppcQualificationsNew[i];

				// Get the Next Max Desktop Qualification Id
				MaxDesktopQualificationId++;
				iOriginalID = qual.ID;
				// The record object is changed in place, so from here qual.ID holds the desktop id
				// and the handheld id survives only in iOriginalID.
				qual.ID = MaxDesktopQualificationId;

				// Need to make sure the Person associated with the Qualification
				// is on the Desktop, and get the Desktop Id for the person
				iOriginalDiverId = qual.DiverId;
				qual.DiverId = diverSync.GetDesktopId(iOriginalDiverId);

				// The mapping is added only when this save succeeds.
				if(qual.SaveToDatabase(true))
				{
					results.AddResult(true, iOriginalID, "PPCID:" + iOriginalID + " DesktopID:" + qual.ID, "Qualification", "Insert", "Download");

					// Add mapping of PPCId, DesktopId for synchronisation
					AddSyncEntry(iOriginalID, MaxDesktopQualificationId);
				}
				else
				{
					results.AddResult(false, iOriginalID, "PPCID:" + iOriginalID + " DesktopID:" + qual.ID, "Qualification", "Insert", "Download");
				}

			}

			// Add Diver Qualification Nodes to XmlDiveLog Node in Xml file
			node = xDoc.CreateNode(XmlNodeType.Element, "diver_qualifications",null);
			// Both the new and update groups become children of this single diver_qualifications
			// element.
			xRoot.AppendChild(node);

			// Send new Qualifications from the Desktop to the PPC
			newNode = xDoc.CreateNode(XmlNodeType.Element, "new",null);
			node.AppendChild(newNode);
			
			for(i=0; i<desktopQualificationsNew.Count; i++)
			{
				// Get the Next Max PPC Qualification Id
				MaxPPCQualificationId++;

				qual = (Qualification)desktopQualificationsNew[i];
				iOriginalID = qual.ID;
				iOriginalDiverId = qual.DiverId;
				// Example: with a handheld maximum of 15, two new desktop records with ids 7 and 9
				// become PocketPC ids 16 and 17, mapped 16 to 7 and 17 to 9.
				qual.ID = MaxPPCQualificationId;
				qual.DiverId = diverSync.GetPocketPCId(iOriginalDiverId);

				if(qual.SaveToXML(MaxPPCQualificationId, xDoc, newNode))
				{
					results.AddResult(true, iOriginalID, "PPCID:" + MaxPPCQualificationId + " DesktopID:" + iOriginalID, "Qualification", "Insert", "Upload");
				}
				else
				{
					results.AddResult(false, iOriginalID, "PPCID:" + MaxPPCQualificationId + " DesktopID:" + iOriginalID, "Qualification", "Insert", "Upload");
				}
				
				// Add mapping of PPCId, DesktopId for synchronisation
				AddSyncEntry(MaxPPCQualificationId, iOriginalID);
			}

			// Add Updated Qualifications from PPC to Desktop
			newNode = xDoc.CreateNode(XmlNodeType.Element, "update",null);
			node.AppendChild(newNode);

			for(i=0; i<ppcQualificationsUpdated.Count; i++)
			{
				qual = (Qualification)ppcQualificationsUpdated[i];

				iOriginalID = qual.ID;
				iOriginalDiverId = qual.DiverId;

				// iPPCID receives the record's desktop id from the map, and iDesktopID receives
				// the diver's desktop id.
				iPPCID = GetDesktopId(iOriginalID);
				iDesktopID = diverSync.GetDesktopId(iOriginalDiverId);

				// Looks for the same record among desktop changes since the last sync; a match
				// means both sides changed it.
				updatedRecord = FindUpdatedDesktop(iPPCID);

				if(updatedRecord == null)
				{
					qual.ID = iPPCID;
					qual.DiverId = iDesktopID;

					// Not Modified in Desktop, so just update
					if(qual.SaveToDatabase(false))
					{
						results.AddResult(true, iOriginalID, "PPCID:" + iOriginalID + " DesktopID:" + iPPCID, "Qualification", "Update", "Download");
					}
					else
					{
						results.AddResult(false, iOriginalID, "PPCID:" + iOriginalID + " DesktopID:" + iPPCID, "Qualification", "Update", "Download");
					}
				}
				else if(qual.LastUpdated > updatedRecord.LastUpdated)
				{
					// The conflict is settled by the most recent change, and the handheld copy
					// wins only when strictly newer. With equal LastUpdated values, the else
					// branch runs and the desktop copy is sent instead.
					qual.ID = iPPCID;
					qual.DiverId = iDesktopID;

					// Updated record on Desktop too, but the PPC record is more recent
					if(qual.SaveToDatabase(false))
					{
						results.AddResult(true, iOriginalID, "PPCID:" + iOriginalID + " DesktopID:" + iPPCID, "Qualification", "Update", "Download");
					}
					else
					{
						results.AddResult(false, iOriginalID, "PPCID:" + iOriginalID + " DesktopID:" + iPPCID, "Qualification", "Update", "Download");
					}

					// Removing the desktop copy stops the final loop from also sending it to the
					// handheld.
					desktopQualificationsUpdated.Remove(updatedRecord);
				}
				else
				{
					// Desktop Qualification
					updatedRecord.DiverId = iOriginalDiverId;

					// If the Updated Qualifications on Desktop are more recent, must send those through
					if(updatedRecord.SaveToXML(iOriginalID, xDoc, newNode))
					{
						// The desktop copy is written under the handheld's record id and the
						// handheld diver id taken from the incoming record, so it lands on the
						// handheld's own version.
						results.AddResult(true, iPPCID, "PPCID:" + iOriginalID + " DesktopID:" + iPPCID, "Qualification", "Update", "Upload");
					}
					else
					{
						results.AddResult(false, iPPCID, "PPCID:" + iOriginalID + " DesktopID:" + iPPCID, "Qualification", "Update", "Upload");
					}

					// Can't have a record for both Updated on PPC and Desktop
					// so remove the Desktop record from the list
					desktopQualificationsUpdated.Remove(updatedRecord);
				}
			}

			// Only desktop updates with no handheld counterpart remain. Each is translated to
			// handheld ids and appended to the same update element. GetPocketPCId gives -1 for an
			// unmapped id, and that value is passed on unchanged.
			for(i=0; i<desktopQualificationsUpdated.Count; i++)
			{
				updatedRecord = (Qualification)desktopQualificationsUpdated[i];

				iOriginalID = GetPocketPCId(updatedRecord.ID);
				iOriginalDiverId = diverSync.GetPocketPCId(updatedRecord.DiverId);
				updatedRecord.DiverId = iOriginalDiverId;

				// Send the remaining Updated Qualifications on Desktop through
				if(updatedRecord.SaveToXML(iOriginalID, xDoc, newNode))
				{
					results.AddResult(true, iOriginalID, "PPCID:" + iOriginalID + " DesktopID:" + updatedRecord.ID, "Qualification", "Update", "Upload");
				}
				else
				{
					results.AddResult(false, iOriginalID, "PPCID:" + iOriginalID + " DesktopID:" + updatedRecord.ID, "Qualification", "Update", "Upload");
				}
			}
		}

		/// <summary>
		/// Linear search by desktop id that returns the first match, or null when the record was
		/// not changed on the desktop.
		/// </summary>
		private Qualification FindUpdatedDesktop(int DesktopId)
		{
			int i=0;
			bool found = false;
			Qualification d, ret = null;

			for(i=0; !found && i<desktopQualificationsUpdated.Count; i++)
			{
				d = (Qualification)desktopQualificationsUpdated[i];
				if(d.ID == DesktopId)
				{
					ret = d;
					found = true;
				}
			}

			return ret;
		}


		/// <summary>
		/// The pair joins the in-memory list before the database insert, so later lookups in the
		/// same run see it even if the insert throws; errors are logged and swallowed.
		/// </summary>
		private void AddSyncEntry(int ppcId, int desktopId)
		{
			string sql;

			// Need to add all new entries to the Synchronisation table
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);

			try
			{
				// Add the Qualification to the Current Sync List
				SynchronizeMap syncEntry = new SynchronizeMap(ppcId, desktopId);
				syncQualificationsList.Add(syncEntry);

				// Add the Qualification to the Synchronisation Table
				conn.Open();
				// No column list is given, so the VALUES rely on the table's column order: desktop
				// id, PocketPC id, then a timestamp.
				sql = "INSERT INTO SynchronizeDiverQualifications_tab VALUES(" + desktopId.ToString() + "," + ppcId.ToString() + ", '" + Connection.DateString(DateTime.Now) + "')";

				OleDbCommand cmd = new OleDbCommand(sql, conn);
				cmd.ExecuteNonQuery();

				conn.Close();
			}
			catch(Exception e)
			{
				Log.LogEntry("Exception:" + e.Message, "SyncDiverQualifications", "AddSyncEntry");
				Console.WriteLine("Error: {0}", e.ToString());
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Returns -1 when the PocketPC id is not mapped, and ProcessPPCDelete tests for that
		/// value; if an id appears twice, the first pair wins.
		/// </summary>
		public int GetDesktopId(int PPCId)
		{
			int i=0, ret=-1;
			bool found = false;
			SynchronizeMap s;

			for(i=0; !found && i<syncQualificationsList.Count; i++)
			{
				s = (SynchronizeMap)syncQualificationsList[i];
				
				if(s.PocketPC == PPCId)
				{
					found = true;
					ret = s.Desktop;
				}
			}

			return ret;
		}

		/// <summary>
		/// Reverse lookup by desktop id, also returning -1 when unmapped and the first match when
		/// an id appears twice.
		/// </summary>
		public int GetPocketPCId(int DesktopId)
		{
			int i=0, ret=-1;
			bool found= false;
			SynchronizeMap s;

			for(i=0; !found && i<syncQualificationsList.Count; i++)
			{
				s = (SynchronizeMap)syncQualificationsList[i];
				
				if(s.Desktop == DesktopId)
				{
					found = true;
					ret = s.PocketPC;
				}
			}

			return ret;
		}
	}
}
