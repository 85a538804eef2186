/*
 * Reconciles dive profile points between the desktop database and the handheld's XML dive log. A
 * table of desktop/handheld id pairs tells which records both sides already know. ProcessProfile
 * must run first: it applies handheld deletions, reloads the id map, and sorts incoming handheld
 * points and desktop points changed since syncDate into new and updated lists. ProcessData then
 * inserts new handheld points, sends new desktop points out, settles records changed on both sides
 * by the later LastUpdated, and records each action in the results. The id map list and the two
 * running maximum ids are shared by every step.
 */
namespace Selmerix.DiveAssistant
{
	using System;
	using System.Xml;
	using System.Collections;
	using System.Data;
	using System.Data.OleDb;

	/// <summary>
	/// Summary description for SyncDiveProfile.
	/// </summary>
	public class SyncDiveProfile
	{
		/// <summary>
		/// In-memory copy of the id map rows; every lookup scans it, and AddSyncEntry appends to it
		/// as new pairs are made during the run.
		/// </summary>
		private ArrayList syncProfilesList;
		/// <summary>
		/// Handheld points whose handheld id is not in the map; ProcessData gives each a fresh
		/// desktop id.
		/// </summary>
		private ArrayList ppcProfilesNew;
		/// <summary>
		/// Handheld points already in the map, checked against desktop changes of the same record
		/// in ProcessData.
		/// </summary>
		private ArrayList ppcProfilesUpdated;
		/// <summary>
		/// Desktop points changed since syncDate whose desktop id is not mapped; sent to the device
		/// under fresh handheld ids.
		/// </summary>
		private ArrayList desktopProfilesNew;
		/// <summary>
		/// Desktop points changed since syncDate that are already mapped; entries settled against a
		/// handheld change are removed, and the rest are pushed to the device at the end.
		/// </summary>
		private ArrayList desktopProfilesUpdated;
		/// <summary>
		/// Highest handheld profile id reported by the device; bumped once per desktop point sent
		/// as new, so each gets the next free handheld id.
		/// </summary>
		private int MaxPPCProfile;
		/// <summary>
		/// Highest desktop profile id, read before any insert; bumped once per inserted handheld
		/// point, e.g. 40 gives the next two inserts ids 41 and 42.
		/// </summary>
		private int MaxDesktopProfile;

		public SyncDiveProfile()
		{
			syncProfilesList = new ArrayList();
			ppcProfilesNew = new ArrayList();
			ppcProfilesUpdated = new ArrayList();
			desktopProfilesNew = new ArrayList();
			desktopProfilesUpdated = new ArrayList();
			MaxPPCProfile = 0;
			MaxDesktopProfile = 0;
		}

		/// <summary>
		/// Preparation step that must come before ProcessData, since it fills the lists and maximum
		/// ids that ProcessData consumes.
		/// </summary>
		public void ProcessProfile(XmlNode xmlDiveLogNode, DateTime syncDate, SyncResults results)
		{
			// First load the map of already synchronized profiles (sync'ed profile Ids)
			LoadProfilesMap();

			// Process the sync'ed/ deleted profiles
			ProcessPPCDelete(xmlDiveLogNode, results);

			// Need to reload profiles map as process delete may have removed some entries!
			// Otherwise import will break!
			LoadProfilesMap();

			// Now load the profiles from the ppc
			LoadPPCProfiles(xmlDiveLogNode);

			// Now load the desktop profiles
			LoadDesktopProfiles(syncDate);
		}

		/// <summary>
		/// Replaces the in-memory map with every row of SynchronizeDiveProfile_tab; clearing first
		/// is what lets the second call in ProcessProfile drop pairs removed by deletes. Any
		/// exception is logged and rethrown, so the sync does not go on with a partial map.
		/// </summary>
		private void LoadProfilesMap()
		{
			// firstly clear any existing profiles that may be loaded
			syncProfilesList.Clear();

			// now grab the profiles from the database
			OleDbConnection syncConn = new OleDbConnection(Connection.logConnection);
			try
			{
				syncConn.Open();
				string selectCmd = "SELECT Desktop, PocketPC FROM SynchronizeDiveProfile_tab";
				OleDbCommand command = new OleDbCommand(selectCmd, syncConn);
				OleDbDataReader reader = command.ExecuteReader();
				while (reader.Read())
				{
					// Column 0 is the desktop id and column 1 the handheld id; the SynchronizeMap
					// constructor takes them the other way round.
					int desktopId = reader.GetInt32(0);
					int pocketpcId = reader.GetInt32(1);

					// Load new profile map into the profiles list
					SynchronizeMap syncProfilesMap = new SynchronizeMap(pocketpcId, desktopId);
					syncProfilesList.Add(syncProfilesMap);
				}
				reader.Close();
				reader = null;
				command = null;
				syncConn.Close();
			}
			catch (System.Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message, "SyncDiveProfile", "LoadProfilesMap");
				Console.WriteLine("Error: {0}", ex.ToString());
				throw;
			}
			finally
			{
				syncConn.Close();
			}
		}

		/// <summary>
		/// Walks the deletes/delete entries and acts only on those typed DiveProfile. A handheld id
		/// with no map entry gives -1 from GetDesktopId and is skipped with no result entry. For a
		/// mapped id the desktop profile row is removed first, then the map row. syncProfilesList
		/// itself is left as it was, which is why ProcessProfile reloads it afterwards.
		/// </summary>
		private void ProcessPPCDelete(XmlNode xmlDiveLogNode, SyncResults results)
		{
			// Look for any deleted entries
			XmlNode DeleteNode = xmlDiveLogNode.SelectSingleNode("deletes");
			XmlNodeList nodDel = DeleteNode.SelectNodes("delete");

			foreach (XmlNode deleteNode in nodDel)
			{
				// check type of delete item and process if it is a profile
				XmlNode nod = deleteNode.SelectSingleNode("type");
				if (nod.InnerText == "DiveProfile")
				{
					// Check id exists in log
					nod = deleteNode.SelectSingleNode("id");			
					int id = int.Parse(nod.InnerText);

					// Check ppc id exists, and get associated
					// PC id
					int pcId = GetDesktopId(id);
					if (pcId != -1)
					{
						// delete from profile table
						string delCmd = "DELETE FROM DiveProfile_tab WHERE id=" + pcId;
						Connection.RunStatement (delCmd);

						// audit the deletion
						results.AddResult(true, id, 
							"ProfileID:" + id + " DesktopID:" + pcId, 
							"Profile", "Delete", "Upload");
						
						// remove from map
						delCmd = "DELETE FROM SynchronizeDiveProfile_tab WHERE Desktop=" + pcId;
						Connection.RunStatement (delCmd);
					}
				}
			}
		}

		/// <summary>
		/// Reads max_profileid and every child of the profiles element into ProfilePoint objects.
		/// Each is sorted by whether its handheld id is already mapped. Must run after the map
		/// reload so deleted pairs are not counted as existing.
		/// </summary>
		private void LoadPPCProfiles(XmlNode xmlDiveLogNode)
		{
			// First get max profile id from ppc/return dive log
			// and store in class
			XmlNode max = xmlDiveLogNode["max_profileid"];
			MaxPPCProfile = int.Parse(max.InnerText);

			XmlNode ppcProfiles = xmlDiveLogNode["profiles"];
			XmlNodeList profileList = ppcProfiles.ChildNodes;

			for (int i = 0; i < profileList.Count; i++)
			{
				ProfilePoint profilePoint = new ProfilePoint();
				XmlNode node = profileList[i];
			
				max = node["Id"];
				profilePoint.ID = int.Parse(max.InnerText);
		
				max = node["diveId"];
				profilePoint.DiveId = int.Parse(max.InnerText);
		
				max = node["depth"];
				profilePoint.Depth = float.Parse(max.InnerText);
		
				max = node["time"];
				profilePoint.Time = int.Parse(max.InnerText);

				max = node["LastUpdated"];
				// DateTime.Parse uses the current culture, so the device's date text has to be in
				// a form that culture accepts.
				profilePoint.LastUpdated = DateTime.Parse(max.InnerText);

				if (CheckPPCExists(profilePoint.ID)) // already in sync map thus update
					ppcProfilesUpdated.Add(profilePoint);	
				else // not in sync map thus new
					ppcProfilesNew.Add(profilePoint);	
			}
		}

		/// <summary>
		/// Linear scan of the map by handheld id; stops at the first match and returns false on an
		/// empty map.
		/// </summary>
		private bool CheckPPCExists(int Id)
		{
			bool PPCExists = false;
			for (int i = 0; !PPCExists && i < syncProfilesList.Count; i++)
			{
				SynchronizeMap syncProfilesMap = (SynchronizeMap)syncProfilesList[i];
				if (syncProfilesMap.PocketPC == Id)
					PPCExists = true;
			}
			return PPCExists;
		}

		/// <summary>
		/// Same scan as CheckPPCExists, matched on the desktop id.
		/// </summary>
		private bool CheckDesktopExists(int Id)
		{
			bool DesktopExists = false;
			for (int i = 0; !DesktopExists && i < syncProfilesList.Count; i++)
			{
				SynchronizeMap syncProfilesMap = (SynchronizeMap)syncProfilesList[i];
				if (syncProfilesMap.Desktop == Id)
					DesktopExists = true;
			}
			return DesktopExists;
		}

		/// <summary>
		/// Reads the highest desktop profile id, then every profile row whose LastUpdated is
		/// strictly later than syncDate, splitting them into updated (id already mapped) and new.
		/// Both queries share one connection; an exception is logged and rethrown.
		/// </summary>
		private void LoadDesktopProfiles(DateTime syncDate)
		{
			OleDbConnection objConn = new OleDbConnection(Connection.logConnection);
			try
			{
				objConn.Open();

				string selectCmd = "SELECT MAX(Id) FROM DiveProfile_tab";
				OleDbCommand command = new OleDbCommand(selectCmd, objConn);
				OleDbDataReader reader = command.ExecuteReader();
				reader.Read();
				// MAX returns a single row even for an empty table, so one Read positions on it.
				MaxDesktopProfile = Connection.getInt(reader, 0);
				reader.Close();

				selectCmd = "SELECT Id, DiveId, Depth, Time, LastUpdated "+
					"FROM DiveProfile_tab "+
					"WHERE LastUpdated > #" + Connection.DateString(syncDate) + "#";

				command = new OleDbCommand(selectCmd, objConn);
				reader = command.ExecuteReader();
				while (reader.Read())
				{
					ProfilePoint profilePoint = new ProfilePoint();
							
					profilePoint.ID = reader.GetInt32(0);
					profilePoint.DiveId = reader.GetInt32(1);
					// Depth is read as a double and narrowed to float to fit the ProfilePoint
					// field.
					profilePoint.Depth = (float)reader.GetDouble(2);
					profilePoint.Time = reader.GetInt32(3);
					profilePoint.LastUpdated = Connection.getDate(reader, 4);

					if (CheckDesktopExists(profilePoint.ID))
						desktopProfilesUpdated.Add(profilePoint);
					else
						desktopProfilesNew.Add(profilePoint);

					profilePoint = null;
				}
				reader.Close();
				objConn.Close();
			}
			catch (System.Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message, "SyncDiveProfile", "LoadProfilesMap");
				Console.WriteLine("Error: {0}", ex.ToString());
				throw;
			}
			finally
			{
				objConn.Close();
			}
		}

		/// <summary>
		/// Applies the four lists in a fixed order: new handheld points into the database, new
		/// desktop points into profiles/new of the reply, handheld updates reconciled against
		/// desktop updates, then leftover desktop updates into profiles/update. DiveId values are
		/// translated through divesSync, so its dive map must already hold the dives these points
		/// belong to.
		/// </summary>
		public void ProcessData(SyncDives divesSync, XmlDocument xDoc,XmlNode xRoot, SyncResults results)
		{
			// First handle the new ppc profiles
			for (int i = 0; i < ppcProfilesNew.Count; i++)
			{
				ProfilePoint profilePoint = (ProfilePoint) ppcProfilesNew[i];

				// Increment desktop package id
				// Have to increment as it will put
				// 2 entires in table before writing back to
				// ppc
				MaxDesktopProfile ++;

				int PocketPCId = profilePoint.ID;
				int PocketPCDiveId = profilePoint.DiveId;

				// The point is renumbered in place to the new desktop id, and its dive id is moved
				// to desktop numbering, so SaveToDatabase(true) inserts it under desktop ids.
				profilePoint.ID = MaxDesktopProfile;
				profilePoint.DiveId = divesSync.GetDesktopId(PocketPCDiveId);

				if (profilePoint.SaveToDatabase(true))
				{
					results.AddResult(true, PocketPCId, 
						"PPCID:" + PocketPCId + " DesktopID:" + profilePoint.ID,
						"Profile", "Insert", "Download");	                

					// add to synchronization map
					AddSyncEntry(PocketPCId, MaxDesktopProfile);
				}
				else
				{
					results.AddResult(false, PocketPCId, 
						"PPCID:" + PocketPCId + " DesktopID:" + profilePoint.ID,
						"Profile", "Insert", "Download");	                
				}
			}

			// Now process the XML doc
			XmlNode profilesPoints = xDoc.CreateNode(XmlNodeType.Element, "profiles", null);
			// The reply always gets a profiles element with new and update children, even when
			// there is nothing to send.
			xRoot.AppendChild(profilesPoints);

			XmlNode newProfiles = xDoc.CreateNode(XmlNodeType.Element, "new", null);
			profilesPoints.AppendChild(newProfiles);	

			// Now process for ppc
			for (int i = 0; i < desktopProfilesNew.Count; i ++)
			{
				// Update to match new package id
				MaxPPCProfile ++;

				ProfilePoint profilePoint = (ProfilePoint) desktopProfilesNew[i];

				// store ids before update
				int DesktopId = profilePoint.ID;
				int DesktopDiveId = profilePoint.DiveId;

				// update
				profilePoint.ID = MaxPPCProfile;
				profilePoint.DiveId = divesSync.GetPocketPCId(DesktopDiveId);

				// Written under the handheld id passed in, with the dive id already translated to
				// handheld numbering.
				if (profilePoint.SaveToXML(MaxPPCProfile, xDoc, newProfiles))
				{
					results.AddResult(true, DesktopId, 
						"PPCID:" + MaxPPCProfile + " DesktopID:" + DesktopId,
						"Profile", "Insert", "Upload");	                
				}
				else
				{
					results.AddResult(false, DesktopId, 
						"PPCID:" + MaxPPCProfile + " DesktopID:" + DesktopId,
						"Profile", "Insert", "Upload");	                
				}
				// Add to synchronization map
				// before writing back to ppc
				AddSyncEntry(MaxPPCProfile, DesktopId);
			}	

			// Now process any updated ones

			XmlNode updatedProfiles = xDoc.CreateNode(XmlNodeType.Element, "update", null);
			profilesPoints.AppendChild(updatedProfiles);		
			
			// First handle any updated on the ppc
			for (int i = 0; i < ppcProfilesUpdated.Count; i++)
			{
				// Each handheld update is paired with its desktop id and with any desktop change
				// to the same record; one of the three branches below follows.
				ProfilePoint profilePoint = (ProfilePoint) ppcProfilesUpdated[i];
				
				// Cache id and diveId to be on the safe side
				int PocketPCId = profilePoint.ID;
				int PocketPCDiveId = profilePoint.DiveId;

				// get updated desktop entries will be null if
				// we have hit new entries
				int DesktopId = GetDesktopId(PocketPCId);
				int DesktopDiveId = divesSync.GetDesktopId(PocketPCDiveId);
				// Null means the desktop row was not changed since syncDate, so the handheld
				// version is stored without a conflict check.
				ProfilePoint updatedDesktop = FindUpdatedDesktop(DesktopId);

				if (updatedDesktop == null)				
				{
					profilePoint.ID = DesktopId;
					profilePoint.DiveId = DesktopDiveId;

					// if no desktop dive then just update dive on 
					// ppc to valid dive
					if (profilePoint.SaveToDatabase(false))
					{
						results.AddResult(true, PocketPCId, 
							"PPCID:" + PocketPCId + " DesktopID:" + DesktopId,
							"Profile", "Update", "Download");	                
					}
					else
					{
						results.AddResult(false, PocketPCId, 
							"PPCID:" + PocketPCId + " DesktopID:" + DesktopId,
							"Profile", "Update", "Download");	                
					}
				}
				else if (profilePoint.LastUpdated > updatedDesktop.LastUpdated)
				{
					// desktop is now sync'ed with ppc
					profilePoint.ID = DesktopId;
					profilePoint.DiveId = DesktopDiveId;
					// update dive on ppc to valid dive
					if (profilePoint.SaveToDatabase(false))
					{
						results.AddResult(true, PocketPCId, 
							"PPCID:" + PocketPCId + " DesktopID:" + DesktopId,
							"Profile", "Update", "Download");	                
					}
					else
					{
						results.AddResult(false, PocketPCId, 
							"PPCID:" + PocketPCId + " DesktopID:" + DesktopId,
							"Profile", "Update", "Download");	                
					}
					// Removing the desktop copy keeps the final loop from sending it to the device
					// as well.
					desktopProfilesUpdated.Remove(updatedDesktop);
				}
				else  // desktop updated is later than PPC
				{
					// restore desktop dive id for selecting into ppc
					// update id with map id
					updatedDesktop.DiveId = PocketPCDiveId;
					// Now upload it to the ppc
					if (updatedDesktop.SaveToXML(PocketPCId, xDoc, updatedProfiles))
					{
						results.AddResult(true, DesktopId, 
							"PPCID:" + PocketPCId + " DesktopID:" + DesktopId,
							"Profile", "Update", "Upload");
					}
					else
					{
						results.AddResult(false, DesktopId, 
							"PPCID:" + PocketPCId + " DesktopID:" + DesktopId,
							"Profile", "Update", "Upload");
					}
					// remove from updated desktop list
					desktopProfilesUpdated.Remove(updatedDesktop);
				}
			}

			// Now pocess any remaining entries in the desktop
			// update list to push on to ppc
			for (int i = 0; i < desktopProfilesUpdated.Count; i++)
			{
				// Only desktop updates with no handheld counterpart in this run remain here; each
				// is renumbered through the maps and written to profiles/update.
				ProfilePoint updatedDesktop = (ProfilePoint) desktopProfilesUpdated[i];
				// Every entry here passed CheckDesktopExists when loaded, so the map holds a
				// handheld id for it.
				int PocketPCId = GetPocketPCId(updatedDesktop.ID);
				int PocketPCProfileId = divesSync.GetPocketPCId(updatedDesktop.DiveId);
				updatedDesktop.DiveId = PocketPCProfileId;

				if (updatedDesktop.SaveToXML(PocketPCId, xDoc, updatedProfiles))
				{
					results.AddResult(true, PocketPCId, 
						"PPCID:" + PocketPCId + " DesktopID:" + updatedDesktop.ID,
						"Profile", "Update", "Upload");
				}
				else
				{
					results.AddResult(false, PocketPCId, 
						"PPCID:" + PocketPCId + " DesktopID:" + updatedDesktop.ID,
						"Profile", "Update", "Upload");
				}
			}
		}

		/// <summary>
		/// Linear search of the desktop update list by desktop id, first match only. Returns null
		/// when absent, which also covers the -1 that GetDesktopId gives for an unmapped id.
		/// </summary>
		private ProfilePoint FindUpdatedDesktop(int DesktopId)
		{
			int i = 0;
			bool found = false;
			ProfilePoint profilePoint;
			ProfilePoint updatedPoint = null;
			while (!found && i < desktopProfilesUpdated.Count)
			{
				profilePoint = (ProfilePoint)desktopProfilesUpdated[i];
				if (profilePoint.ID == DesktopId)
				{
					updatedPoint = profilePoint;
					found = true;
				}
				i++;
			}
			return updatedPoint;
		}

		/// <summary>
		/// Records a new id pair in syncProfilesList, so later lookups in the same run see it, and
		/// as a row in SynchronizeDiveProfile_tab stamped with the current time. The list is
		/// updated before the database, so if the insert throws, the error is logged and the pair
		/// stays in memory.
		/// </summary>
		private void AddSyncEntry(int ppcId, int desktopId)
		{
			OleDbConnection syncConn = new OleDbConnection(Connection.logConnection);
			try
			{
				// Add entry into the Sync list
				SynchronizeMap syncProfilesMap = new SynchronizeMap(ppcId, desktopId);
				syncProfilesList.Add(syncProfilesMap);

				// Now Add the Sync'ed table
				syncConn.Open();
				// Column order is desktop id, handheld id, then the timestamp as a quoted string
				// rather than a # literal.
				string selectCmd = "INSERT INTO SynchronizeDiveProfile_tab " + 
					"VALUES(" + desktopId.ToString() + "," + ppcId.ToString() + 
					", '" + Connection.DateString(DateTime.Now) + "')";
				OleDbCommand syncCmd = new OleDbCommand (selectCmd, syncConn);
				syncCmd.ExecuteNonQuery();

				syncConn.Close();
			}
			catch (System.Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message, "SyncDiveProfile", "AddSyncEntry");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				syncConn.Close();
			}
		}

		/// <summary>
		/// Handheld-to-desktop profile id by linear scan of the map; the first match wins and -1
		/// means not mapped.
		/// </summary>
		public int GetDesktopId(int PPCId)
		{
			int i = 0;
			SynchronizeMap syncOrgMap;
			bool found = false;
			int desktopId = -1;
			while (!found && i < syncProfilesList.Count)
			{
				syncOrgMap = (SynchronizeMap)syncProfilesList[i];
				if (syncOrgMap.PocketPC == PPCId)
				{
					found = true;
					desktopId = syncOrgMap.Desktop;
				}
				i ++;
			}
			return desktopId;
		}

		/// <summary>
		/// Reverse of GetDesktopId: desktop id to handheld id, -1 when not mapped.
		/// </summary>
		public int GetPocketPCId(int DesktopId)
		{
			int i = 0;
			SynchronizeMap syncOrgMap;
			bool found = false;
			int ppcId = -1;
			while (!found && i < syncProfilesList.Count)
			{
				syncOrgMap = (SynchronizeMap)syncProfilesList[i];
				if (syncOrgMap.Desktop== DesktopId)
				{
					found = true;
					ppcId = syncOrgMap.PocketPC;
				}
				i ++;
			}
			return ppcId;
		}

	}
}
