/*
 * Reconciles dive qualifications between the desktop database and the handheld's XML dive log
 * through a map of desktop/handheld id pairs. It follows the same plan as the profile sync but
 * handles no deletions and records no results. ProcessQualifications loads the map, then sorts
 * handheld qualifications and desktop ones changed since syncDate into new and updated lists;
 * ProcessData must follow it. ProcessData inserts new handheld records, sends new desktop records
 * to the device, settles records changed on both sides by the later LastUpdated, and pushes the
 * remaining desktop changes. Organisation ids are translated through the organisation sync's map
 * in both directions.
 */
namespace Selmerix.DiveAssistant
{
	using System;
	using System.Xml;
	using System.Collections;
	using System.Data;
	using System.Data.OleDb;

	/// <summary>
	/// Summary description for SyncDiveQualifications.
	/// </summary>
	public class SyncDiveQualifications
	{
		/// <summary>
		/// Starts with empty lists and zero maximum ids; both maximums are overwritten when
		/// ProcessQualifications reads each side.
		/// </summary>
		public SyncDiveQualifications()
		{
			syncQualificationsList = new ArrayList();
			ppcQualificationsNew = new ArrayList();
			ppcQualificationsUpdated = new ArrayList();
			desktopQualificationsNew = new ArrayList();
			desktopQualificationsUpdated = new ArrayList();
			MaxPPCQualId = 0;
			MaxDesktopQualId = 0;

		}

		/// <summary>
		/// The map loads first, since both loaders classify records by whether their id is already
		/// mapped.
		/// </summary>
		public void ProcessQualifications(XmlNode xmlDiveLogNode, DateTime syncDate)
		{
			// First load the map of already synchronized
			// Qualifications (sync'ed qualification Ids)
			LoadQualificationsMap();

			// Now load the Qualifications from the ppc
			LoadPPCQualifications(xmlDiveLogNode);

			// Now load the dive Qualifications
			LoadDesktopQualifications(syncDate);
		}

		/// <summary>
		/// Appends every row of SynchronizeDiveQualifications_tab to syncQualificationsList, taking
		/// the desktop id from column 0 and the handheld id from column 1. Exceptions are logged
		/// and rethrown.
		/// </summary>
		private void LoadQualificationsMap()
		{
			// now grab the Qualifications from the database
			OleDbConnection syncConn = new OleDbConnection(Connection.logConnection);
			try
			{
				syncConn.Open();
				string selectCmd = "SELECT Desktop, PocketPC FROM SynchronizeDiveQualifications_tab";
				OleDbCommand command = new OleDbCommand(selectCmd, syncConn);
				OleDbDataReader reader = command.ExecuteReader();
				while (reader.Read())
				{
					int desktopId = reader.GetInt32(0);
					int pocketpcId = reader.GetInt32(1);

					// Load new qualification map into the Qualifications list
					SynchronizeMap syncQualificationMap = new SynchronizeMap(pocketpcId, desktopId);
					syncQualificationsList.Add(syncQualificationMap);
				}
				reader.Close();
				reader = null;
				command = null;
				syncConn.Close();
			}
			catch (System.Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message, "SyncDiveQualification", "LoadQualificationsMap");
				Console.WriteLine("Error: {0}", ex.ToString());
				throw;
			}
			finally
			{
				syncConn.Close();
			}
		}

		/// <summary>
		/// Reads max_qualificationid and every child of the qualifications element. A handheld id
		/// already in the map marks the record as updated; otherwise it is new.
		/// </summary>
		private void LoadPPCQualifications(XmlNode xmlDiveLogNode)
		{
			// First get max Qualification id from ppc/return dive log
			// and store in class
			XmlNode max = xmlDiveLogNode["max_qualificationid"];
			MaxPPCQualId = int.Parse(max.InnerText);

			XmlNode ppcQualifications = xmlDiveLogNode["qualifications"];
			XmlNodeList qualificationList = ppcQualifications.ChildNodes;

			for (int i = 0; i < qualificationList.Count; i++)
			{
				DiveQualification diveQualification = new DiveQualification();
				XmlNode node = qualificationList[i];
			
				max = node["qualification_id"];
				diveQualification.ID = int.Parse(max.InnerText);
		
				max = node["org_id"];
				diveQualification.OrganisationId = int.Parse(max.InnerText);
		
				max = node["qualification_level"];
				diveQualification.QualificationLevel = int.Parse(max.InnerText);
		
				max = node["qualification_name"];
				diveQualification.QualificationName = max.InnerText;
				
				// The element name here is lowercase lastupdated, and the XmlNode indexer matches
				// names case-sensitively; DateTime.Parse uses the current culture.
				max = node["lastupdated"];
				diveQualification.LastUpdated = DateTime.Parse(max.InnerText);

				if (CheckPPCExists(diveQualification.ID)) // already in sync map thus update
					ppcQualificationsUpdated.Add(diveQualification);	
				else // not in sync map thus new
					ppcQualificationsNew.Add(diveQualification);	
			}
		}

		/// <summary>
		/// Linear scan by handheld id that stops at the first match; false on an empty map.
		/// </summary>
		private bool CheckPPCExists(int Id)
		{
			bool PPCExists = false;
			for (int i = 0; !PPCExists && i < syncQualificationsList.Count; i++)
			{
				SynchronizeMap syncQualificationMap = (SynchronizeMap)syncQualificationsList[i];
				if (syncQualificationMap.PocketPC == Id)
					PPCExists = true;
			}
			return PPCExists;
		}

		/// <summary>
		/// Same scan, keyed on the desktop id.
		/// </summary>
		private bool CheckDesktopExists(int Id)
		{
			bool DesktopExists = false;
			for (int i = 0; !DesktopExists && i < syncQualificationsList.Count; i++)
			{
				SynchronizeMap syncQualificationMap = (SynchronizeMap)syncQualificationsList[i];
				if (syncQualificationMap.Desktop == Id)
					DesktopExists = true;
			}
			return DesktopExists;
		}

		/// <summary>
		/// Reads the highest desktop qualification id, then every qualification with LastUpdated
		/// strictly after syncDate, splitting them by whether the desktop id is mapped. Errors are
		/// logged and rethrown.
		/// </summary>
		private void LoadDesktopQualifications(DateTime syncDate)
		{
			OleDbConnection objConn = new OleDbConnection(Connection.logConnection);
			try
			{
				objConn.Open();

				string selectCmd = "SELECT MAX(qualificationid) FROM DiveQualifications_tab";
				OleDbCommand command = new OleDbCommand(selectCmd, objConn);
				OleDbDataReader reader = command.ExecuteReader();
				reader.Read();
				MaxDesktopQualId = Connection.getInt(reader, 0);
				reader.Close();
				
				selectCmd = "SELECT qualificationId, org_id, qualification_level, qualification_name, LastUpdated "+
					"FROM DiveQualifications_tab "+
					"WHERE "+
					" LastUpdated > #" + Connection.DateString(syncDate) + "#";

				command = new OleDbCommand(selectCmd, objConn);
				reader = command.ExecuteReader();
				while (reader.Read())
				{
					DiveQualification diveQualification = new DiveQualification();
					
					diveQualification.ID = reader.GetInt32(0);
					diveQualification.OrganisationId = reader.GetInt32(1);
					diveQualification.QualificationLevel = reader.GetInt32(2);
					diveQualification.QualificationName = reader.GetString(3);
					diveQualification.LastUpdated = Connection.getDate(reader, 4);

					if (CheckDesktopExists(diveQualification.ID))
						desktopQualificationsUpdated.Add(diveQualification);
					else
						desktopQualificationsNew.Add(diveQualification);

					diveQualification = null;			
				}
				reader.Close();
				objConn.Close();
			}
			catch (System.Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message, "SyncDiveQualification", "LoadDesktopQualifications");
				Console.WriteLine("Error: {0}", ex.ToString());
				throw;
			}
			finally
			{
				objConn.Close();
			}
		}

		/// <summary>
		/// Applies the lists in the same order as the profile sync: new handheld records, new
		/// desktop records into qualifications/new, handheld updates with conflict checks, then
		/// leftover desktop updates into qualifications/update. orgSync must already hold the
		/// organisation pairs these records refer to.
		/// </summary>
		public void ProcessData(SyncDiveOrganisations orgSync,XmlDocument xDoc,XmlNode xRoot)
		{
			for (int i = 0; i < ppcQualificationsNew.Count; i++)
			{
				DiveQualification diveQualification = (DiveQualification) ppcQualificationsNew[i];

				// Increment desktop package id
				// Have to increment as it will put
				// 2 entires in table before writing back to
				// ppc
				MaxDesktopQualId ++;
				// pt keeps the original handheld id, which is needed after renumbering to form the
				// map pair. Example: with MaxDesktopQualId 12, two new handheld records are
				// inserted as 13 and 14.
				int pt = diveQualification.ID;
				diveQualification.ID = MaxDesktopQualId;

				// Now update the organisation id
				int sid = diveQualification.OrganisationId;
				diveQualification.OrganisationId = orgSync.GetDesktopId(sid);

				// Inserts under the new desktop id; the map pair is added only when it was stored,
				// so a failed one is offered as new again on the next sync.
				if (diveQualification.SaveToDatabase (true))
					// add to synchronization map
					AddSyncEntry(pt,MaxDesktopQualId);
			}
		
			// Declared outside the loops and reused by the new-desktop and handheld-update passes.
			int pocketPCQualId;
			int desktopQualId;

			// Now process the XML doc
			XmlNode qualifications = xDoc.CreateNode(XmlNodeType.Element, "qualifications", null);
			xRoot.AppendChild(qualifications);

			XmlNode newQualifications = xDoc.CreateNode(XmlNodeType.Element, "new", null);
			qualifications.AppendChild(newQualifications);	

			// Now process for ppc
			for (int i = 0; i < desktopQualificationsNew.Count; i ++)
			{
				// Update to match new package id
				MaxPPCQualId ++;

				// MaxPPCQualId was just bumped, so a device reporting 5 receives its new desktop
				// records as 6, 7 and so on.
				DiveQualification diveQualification = (DiveQualification) desktopQualificationsNew[i];

				// store ids before update
				desktopQualId = diveQualification.ID;
				int desktopOrgId = diveQualification.OrganisationId;


				// update
				diveQualification.ID = MaxPPCQualId;
				diveQualification.OrganisationId = orgSync.GetPocketPCId(desktopOrgId);

				// Written under the new handheld id, with the organisation id already in handheld
				// numbering.
				diveQualification.SaveToXML(MaxPPCQualId, xDoc, newQualifications);

				// Add to synchronization map
				// before writing back to ppc
				AddSyncEntry(MaxPPCQualId,desktopQualId);
			}	

			// Now process any updated ones
			XmlNode updatedQualifications = xDoc.CreateNode(XmlNodeType.Element, "update", null);
			qualifications.AppendChild(updatedQualifications);			

			// First handle any updated on the ppc
			for (int i = 0; i < ppcQualificationsUpdated.Count; i++)
			{
				DiveQualification diveQualification = (DiveQualification) ppcQualificationsUpdated[i];

				// Cache id and org id to be on the safe side
				pocketPCQualId = diveQualification.ID;
				int pocketPCOrgId = diveQualification.OrganisationId;

				// get updated desktop entries will be null if
				// we have hit new entries
				desktopQualId = GetDesktopId(pocketPCQualId);
				int desktopOrgId = orgSync.GetDesktopId(pocketPCOrgId);
				// Null means the desktop record was not changed since syncDate, so the handheld
				// version is stored without comparison.
				DiveQualification desktopQualification = FindUpdatedDesktop(desktopQualId);

				if (desktopQualification == null)
				{
					diveQualification.ID = desktopQualId;
					diveQualification.OrganisationId = desktopOrgId;

					// if no desktop qualifications then just save update
					diveQualification.SaveToDatabase(false);
				}
				else if (diveQualification.LastUpdated > desktopQualification.LastUpdated)
				{
					// desktop is now sync'ed with ppc
					diveQualification.ID = desktopQualId;
					diveQualification.OrganisationId = desktopOrgId;

					// update org on ppc to valid desktop
					diveQualification.SaveToDatabase(false);
					// Removed so the final loop does not send it to the device as well.
					desktopQualificationsUpdated.Remove(desktopQualification);
				}
				else  // desktop updated is later than PPC
				{
					// restore desktop org id for selecting into ppc
					// update id with map id
					desktopQualification.OrganisationId = orgSync.GetPocketPCId(desktopQualification.OrganisationId);

					// Now upload it to the ppc
					desktopQualification.SaveToXML(pocketPCQualId, xDoc, updatedQualifications);

					// remove from updated desktop list
					desktopQualificationsUpdated.Remove(desktopQualification);
				}
			}

			// Now pocess any remaining entries in the desktop
			// update list to push on to ppc
			for (int i = 0; i < desktopQualificationsUpdated.Count; i++)
			{
				// Only desktop changes with no handheld counterpart in this run remain; each is
				// renumbered through both maps before being written.
				DiveQualification desktopQualification = (DiveQualification) desktopQualificationsUpdated[i];
				int pocketPCQualId1 = GetPocketPCId(desktopQualification.ID);
				int pocketPCOrganisationId = orgSync.GetPocketPCId(desktopQualification.OrganisationId);
				desktopQualification.OrganisationId = pocketPCOrganisationId;

				desktopQualification.SaveToXML(pocketPCQualId1, xDoc, updatedQualifications);
			}
		}

		/// <summary>
		/// First desktop update with this desktop id, or null; the -1 returned for an unmapped id
		/// normally matches nothing.
		/// </summary>
		private DiveQualification FindUpdatedDesktop(int DesktopId)
		{
			int i = 0;
			bool found = false;
			DiveQualification diveQualification;
			DiveQualification updatedQual = null;
			while (!found && i < desktopQualificationsUpdated.Count)
			{
				diveQualification = (DiveQualification)desktopQualificationsUpdated[i];
				if (diveQualification.ID == DesktopId)
				{
					updatedQual = diveQualification;
					found = true;
				}
				i++;
			}
			return updatedQual;
		}

		/// <summary>
		/// Adds the pair to the in-memory list before inserting the map row (desktop id, handheld
		/// id, current time). Pairs made in this run are therefore visible to later lookups even
		/// when the insert throws and is only logged.
		/// </summary>
		private void AddSyncEntry(int ppcId, int desktopId)
		{
			OleDbConnection syncConn = new OleDbConnection(Connection.logConnection);
			try
			{
				// Add entry into the Sync list
				SynchronizeMap syncQualificationMap = new SynchronizeMap(ppcId, desktopId);
				syncQualificationsList.Add(syncQualificationMap);

				// Now Add the Sync'ed table
				syncConn.Open();
				string selectCmd = "INSERT INTO SynchronizeDiveQualifications_tab " + 
					"VALUES(" + desktopId.ToString() + "," + ppcId.ToString() + 
					", '" + Connection.DateString(DateTime.Now) + "')";
				OleDbCommand syncCmd = new OleDbCommand (selectCmd, syncConn);
				syncCmd.ExecuteNonQuery();

				syncConn.Close();
			}
			catch (System.Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message, "SyncDiveQualification", "AddSyncEntry");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				syncConn.Close();
			}
		}

		/// <summary>
		/// Handheld-to-desktop lookup by linear scan; the first match wins and -1 means not mapped.
		/// </summary>
		public int GetDesktopId(int PPCId)
		{
			int i = 0;
			SynchronizeMap syncQualificationMap;
			bool found = false;
			int desktopId = -1;
			while (!found && i < syncQualificationsList.Count)
			{
				syncQualificationMap = (SynchronizeMap)syncQualificationsList[i];
				if (syncQualificationMap.PocketPC == PPCId)
				{
					found = true;
					desktopId = syncQualificationMap.Desktop;
				}
				i ++;
			}
			return desktopId;
		}

		/// <summary>
		/// Desktop-to-handheld lookup; -1 means not mapped.
		/// </summary>
		public int GetPocketPCId(int DesktopId)
		{
			int i = 0;
			SynchronizeMap syncQualificationMap;
			bool found = false;
			int ppcId = -1;
			while (!found && i < syncQualificationsList.Count)
			{
				syncQualificationMap = (SynchronizeMap)syncQualificationsList[i];
				if (syncQualificationMap.Desktop == DesktopId)
				{
					found = true;
					ppcId = syncQualificationMap.PocketPC;
				}
				i ++;
			}
			return ppcId;
		}

		/// <summary>
		/// Holds the rows from the map table plus the pairs added during this run.
		/// </summary>
		private ArrayList syncQualificationsList; // Arraylist defines Qualifications that are synchronized
		private ArrayList ppcQualificationsNew; // defines NEW Qualifications in the PPC 
		private ArrayList ppcQualificationsUpdated; // defines UPDATED Qualifications in the PPC
		private ArrayList desktopQualificationsNew;  // defines NEW Quailfications in the Desktop
		private ArrayList desktopQualificationsUpdated; // defines UPDATED Qualifications in the Desktop
		private int MaxPPCQualId;// Defines the max qualification id in the PPC
		private int MaxDesktopQualId; // Defines the max qualification id in the desktop

	}
}
