/*
 * Reconciles location records between the handheld's XML and the desktop database.
 * ProcessLocations must run first: it loads the id map from SynchronizeLocations_tab, applies
 * handheld deletions, reloads the map, and then sorts handheld and desktop records into new and
 * updated lists according to whether their id is already mapped. ProcessData then uses those
 * lists. It inserts handheld-new records into the database, writes desktop-new records into the
 * reply XML, settles records changed on both sides by LastUpdated, and sends the remaining desktop
 * changes. The in-memory map list is shared by every id lookup and grows as new pairs are added.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for SyncLocations
	/// </summary>
	public class SyncLocations
	{
		/// <summary>
		/// In-memory copy of the map rows, one SynchronizeMap per handheld/desktop id pair. All
		/// lookups scan it from the start and take the first match.
		/// </summary>
		private ArrayList syncLocationsList;
		/// <summary>
		/// Filled by LoadPPCLocations: handheld records whose id has no map entry go here, and
		/// mapped ones go to ppcLocationsUpdated.
		/// </summary>
		private ArrayList ppcLocationsNew;
		private ArrayList ppcLocationsUpdated;
		/// <summary>
		/// Filled by LoadDesktopLocations from rows changed after the sync date, split the same way
		/// by desktop id.
		/// </summary>
		private ArrayList desktopLocationsNew;
		private ArrayList desktopLocationsUpdated;
		/// <summary>
		/// Highest ids on each side, read during loading and incremented in ProcessData to give
		/// each new record the next free id on the other side.
		/// </summary>
		private int MaxPPCLocationId;
		private int MaxDesktopLocationId;


		public SyncLocations()
		{
			syncLocationsList = new ArrayList();
			ppcLocationsNew = new ArrayList();
			ppcLocationsUpdated = new ArrayList();
			desktopLocationsNew = new ArrayList();
			desktopLocationsUpdated = new ArrayList();

			MaxPPCLocationId = 0;
			MaxDesktopLocationId = 0;
		}

		/// <summary>
		/// Steps must run in this order, because each load depends on the map being current.
		/// </summary>
		public void ProcessLocations(XmlNode xmlDiveLogNode, DateTime syncDate, SyncResults results)
		{
			//Process
			LoadLocationsMap();
			ProcessPPCDelete(xmlDiveLogNode, results);

			// Reloaded because ProcessPPCDelete removes rows from the table but not from
			// syncLocationsList; a stale list would still class deleted ids as existing.
			LoadLocationsMap();
			
			//Load changes for ppc
			LoadPPCLocations(xmlDiveLogNode);
			//Load changes for desktop
			LoadDesktopLocations(syncDate);
		}

		/// <summary>
		/// Clears the list and rebuilds it from the table; on an exception the error is logged and
		/// rethrown.
		/// </summary>
		private void LoadLocationsMap()
		{
			syncLocationsList.Clear();

			int desktopId, ppcId;

			OleDbConnection oConn = new OleDbConnection(Connection.logConnection);
			OleDbDataReader reader = null;

			try
			{
				oConn.Open();

				string sql = "SELECT Desktop, PocketPC FROM SynchronizeLocations_tab";
				OleDbCommand myOleDbCommand = new OleDbCommand(sql, oConn);
                reader = myOleDbCommand.ExecuteReader();
				//Load sync details
				while (reader.Read())
				{
					// Column 0 is Desktop and column 1 is PocketPC, while SynchronizeMap takes the
					// handheld id first.
					desktopId = reader.GetInt32(0);
					ppcId = reader.GetInt32(1);
					
					SynchronizeMap map = new SynchronizeMap(ppcId, desktopId);
					syncLocationsList.Add(map);
				}
				reader.Close();
				reader=null;
				myOleDbCommand = null;
				oConn.Close();
			}
			catch(Exception e)
			{
				Log.LogEntry("Exception:" + e.Message, "SyncLocations", "LoadLocationsMap");
				Console.WriteLine("Error: {0}", e.ToString());
				throw;
			}
			finally
			{
				if (reader != null)
					reader.Close();
				oConn.Close();
			}
		}

		/// <summary>
		/// Requires a "deletes" element, since SelectNodes is called on its result unchecked. Only
		/// entries whose type is exactly "Location" are handled, and handheld ids with no map entry
		/// (GetDesktopId returns -1) are skipped.
		/// </summary>
		private void ProcessPPCDelete(XmlNode xmlDiveLogNode, SyncResults results)
		{
			XmlNode xNode = xmlDiveLogNode.SelectSingleNode("deletes");
			XmlNodeList xNodeList = xNode.SelectNodes("delete");

			int ppcId, desktopId;
			string sql;
			XmlNode xChildNode;

			foreach (XmlNode childNode in xNodeList)
			{
				xChildNode = childNode.SelectSingleNode("type");
				if (xChildNode.InnerText == "Location")
				{
					xChildNode = childNode.SelectSingleNode("id");
					ppcId = int.Parse(xChildNode.InnerText);
					desktopId = GetDesktopId(ppcId);
					if (desktopId != -1)
					{
                       
						//Delete record
						sql = "DELETE FROM Locations_tab WHERE Id=" + desktopId;
						Connection.RunStatement(sql);
						// The result is added with success true and direction "Upload".
						results.AddResult(true, ppcId, "LocationID:" + ppcId + " DesktopID:" + desktopId, 
							"Location", "Delete", "Upload");
						//Delete sync map
						sql = "DELETE FROM SynchronizeLocations_tab WHERE Desktop=" + desktopId;
						// The map row goes after the record so the id pair is still known when the
						// record is deleted.
						Connection.RunStatement(sql);
					}
				}
			}
		}

		/// <summary>
		/// Every child of "locations" must contain all six elements; a missing element or text that
		/// int.Parse or DateTime.Parse rejects throws an exception that is not caught here.
		/// </summary>
		private void LoadPPCLocations(XmlNode xmlDiveLogNode)
		{
			XmlNode xMaxId = xmlDiveLogNode["max_locationid"];
			MaxPPCLocationId = int.Parse(xMaxId.InnerText);
			
			XmlNode xLocNode = xmlDiveLogNode["locations"];
			XmlNodeList nodeList = xLocNode.ChildNodes;
			Location loc;

			for (int i=0; i < nodeList.Count; i++) 
			{
				loc = new Location(-1, -1);
				XmlNode childNode = nodeList[i];

				XmlNode node = childNode["location_id"];
				loc.ID = int.Parse(node.InnerText);
				node = childNode["diver_id"];
				loc.DiverID = int.Parse(node.InnerText);
				node = childNode["location_name"];
				loc.location = node.InnerText;
				node = childNode["location_state"];
				loc.State = node.InnerText;
				node = childNode["location_country"];
				loc.Country = node.InnerText;
				node = childNode["lastupdated"];
				loc.LastUpdated = DateTime.Parse(node.InnerText);


				// A handheld id already in the map means the record was synced before, so it
				// counts as an update.
				if (CheckPPCExists(loc.ID) == true)
					ppcLocationsUpdated.Add(loc);
				else
					ppcLocationsNew.Add(loc);				
			}
		}
		
		/// <summary>
		/// Linear scan that stops at the first map entry with this handheld id.
		/// </summary>
		private bool CheckPPCExists(int Id)
		{
			bool exists = false;

			for (int i=0; !exists && i < syncLocationsList.Count; i++) 
			{
				SynchronizeMap sync = (SynchronizeMap)syncLocationsList[i];
				if (sync.PocketPC == Id)
					exists = true;
			}
			return exists;
		}

		/// <summary>
		/// Same scan as CheckPPCExists, matched on the desktop id.
		/// </summary>
		private bool CheckDesktopExists(int Id)
		{
			bool exists = false;

			for (int i=0; !exists && i < syncLocationsList.Count; i++) 
			{
				SynchronizeMap sync = (SynchronizeMap)syncLocationsList[i];
				if (sync.Desktop == Id)
					exists = true;
			}
			return exists;
		}

		private void LoadDesktopLocations(DateTime syncDate)
		{
			OleDbConnection oConn = new OleDbConnection(Connection.logConnection);
			OleDbDataReader reader = null;
			try
			{
				Location loc;
				oConn.Open();
						
				string sql = "SELECT MAX(Id) FROM Locations_tab";
				OleDbCommand oCmd = new OleDbCommand(sql, oConn);
                reader = oCmd.ExecuteReader();
				reader.Read();
				// This maximum is the base that ProcessData increments to number handheld records
				// inserted on the desktop.
				MaxDesktopLocationId = Connection.getInt(reader, 0);
				reader.Close();

				// Uses the #...# date literal that OleDb/Access expects. The comparison is strict,
				// so a row changed exactly at syncDate is not picked up.
				sql = "SELECT Id, DiverId, Location, State, Country, LastUpdated FROM Locations_tab WHERE LastUpdated > #" + Connection.DateString(syncDate) + "#";
				oCmd = new OleDbCommand(sql, oConn);
                reader = oCmd.ExecuteReader();
				while (reader.Read())
				{
					loc = new Location(-1, -1);
					
					loc.ID = reader.GetInt32(0);
					loc.DiverID = reader.GetInt32(1);
					loc.location = Connection.getString(reader, 2);
					loc.State = Connection.getString(reader, 3);
					loc.Country = Connection.getString(reader, 4);
					loc.LastUpdated = Connection.getDate(reader, 5);

					// A mapped desktop id is an update candidate; otherwise the row has never been
					// sent to the handheld.
					if (CheckDesktopExists(loc.ID))
					{
						desktopLocationsUpdated.Add(loc);
						
					}
					else {
						desktopLocationsNew.Add(loc);
					}

					loc = null;
				}
				reader.Close();
				oConn.Close();
			}
			catch(Exception e)
			{
				Log.LogEntry("Exception:" + e.Message, "SyncLocations", "LoadDesktopLocations");
				Console.WriteLine("Error: {0}", e.ToString());
				throw;
			}
			finally
			{
				if (reader != null)
					reader.Close();
				oConn.Close();
			}
		}
		
		/// <summary>
		/// Assumes ProcessLocations has filled the lists. It appends a "locations" element holding
		/// "new" and "update" children to xRoot. Example: with MaxDesktopLocationId 40,
		/// handheld-new records 7 and 9 become desktop 41 and 42, with map pairs (7,41) and (9,42).
		/// </summary>
		public void ProcessData(SyncDiver diverSync, XmlDocument xDoc, XmlNode xRoot, SyncResults results)
		{
			for (int i = 0; i < ppcLocationsNew.Count; i++)
			{
				//New PPC records, so insert into desktop and SynchronizeLocations_Tabxml node
				Location loc = (Location)ppcLocationsNew[i];
				MaxDesktopLocationId++;
				int ppcId = loc.ID;
				loc.ID = MaxDesktopLocationId;
				int diverppcId = loc.DiverID;
				// Diver ids are translated through diverSync so the saved record points at the
				// desktop's own diver row.
				loc.DiverID = diverSync.GetDesktopId(diverppcId);

				if (loc.SaveToDatabase(true))
				{
					results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + loc.ID, 
						"Location", "Insert", "Download");

					// The pair is added to the list and table so later lookups in this run resolve
					// the new id.
					AddSyncEntry(ppcId, MaxDesktopLocationId);
				}
				else
					results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + loc.ID, 
						"Location", "Insert", "Download");
			}

			XmlNode xLocationsNode = xDoc.CreateNode(XmlNodeType.Element,"locations",null);
			xRoot.AppendChild(xLocationsNode);

			//Add new transaction for desktop
			XmlNode xNode = xDoc.CreateNode(XmlNodeType.Element,"new",null);
			xLocationsNode.AppendChild(xNode);
			for (int i = 0; i < desktopLocationsNew.Count; i++)
			{
				// Example: with MaxPPCLocationId 15, desktop record 30 is sent as handheld 16 and
				// mapped as (16,30).
				MaxPPCLocationId++;
				Location loc = (Location)desktopLocationsNew[i];
				int deskId = loc.ID;
				int diverdeskId = loc.DiverID;
				loc.ID = MaxPPCLocationId;
				loc.DiverID = diverSync.GetPocketPCId(diverdeskId);

				if (loc.SaveToXML(MaxPPCLocationId, xDoc, xNode))
					results.AddResult(true, deskId, "PPCID:" + MaxPPCLocationId + " DesktopID:" + deskId, 
						"Location", "Insert", "Upload");
				else
					results.AddResult(false, deskId, "PPCID:" + MaxPPCLocationId + " DesktopID:" + deskId, 
						"Location", "Insert", "Upload");

				AddSyncEntry(MaxPPCLocationId, deskId);
			}

			//Update records
			xNode = xDoc.CreateNode(XmlNodeType.Element,"update",null);
			xLocationsNode.AppendChild(xNode);

			Location tempDupLoc;
			//Processes updates from PPC
			for (int i = 0; i < ppcLocationsUpdated.Count; i++)
			{
				//Find corresponding desktop record
				Location loc = (Location)ppcLocationsUpdated[i];
				int ppcId = loc.ID;
				int ppcdiverId = loc.DiverID;
				// The record is in ppcLocationsUpdated only because its handheld id is mapped, so
				// a desktop id is found here.
				int deskId = GetDesktopId(ppcId);
				int deskdiverId = diverSync.GetDesktopId(ppcdiverId);
				// A non-null result means the same record also changed on the desktop since the
				// last sync.
				tempDupLoc = FindUpdatedDesktop(deskId);
				if (tempDupLoc == null)
				{
					//Update desktop
					loc.ID = deskId;
					loc.DiverID = deskdiverId;
					if (loc.SaveToDatabase(false))
						results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + deskId, 
							"Location", "Update", "Download");
					else
						results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + deskId, 
							"Location", "Update", "Download");
				}
				else if (loc.LastUpdated > tempDupLoc.LastUpdated)
				{
					//ppc version is last update
					loc.ID = deskId;
					// The handheld copy is strictly newer (e.g. 10:05 against 10:00), so it
					// overwrites the desktop row.
					loc.DiverID = deskdiverId;
					if (loc.SaveToDatabase(false))
						results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + deskId, 
							"Location", "Update", "Download");
					else
						results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + deskId, 
							"Location", "Update", "Download");
					// Removed so the losing desktop copy is not sent again in the desktop update
					// loop below.
					desktopLocationsUpdated.Remove(tempDupLoc);
				}
				else
				{
					// Equal timestamps land here too, so ties go to the desktop copy, written into
					// the update XML under the handheld id with the handheld diver id.
					tempDupLoc.DiverID = ppcdiverId;
					if (tempDupLoc.SaveToXML(ppcId, xDoc, xNode))
						results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + deskId, 
							"Location", "Update", "Upload");
					else
						results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + deskId, 
							"Location", "Update", "Upload");
					desktopLocationsUpdated.Remove(tempDupLoc);
				}
			}

			//Process udpates from desktop
			for (int i = 0; i < desktopLocationsUpdated.Count; i++)
			{
				// Only desktop changes without a handheld conflict remain here, because
				// conflicting ones were removed above.
				tempDupLoc = (Location)desktopLocationsUpdated[i];

				//Get Ids
				int ppcId = GetPocketPCId(tempDupLoc.ID);
				int ppcdiverId = diverSync.GetPocketPCId(tempDupLoc.DiverID);

				tempDupLoc.DiverID = ppcdiverId;
				// The desktop record is written under its handheld id, with the diver id
				// translated the same way.
				if (tempDupLoc.SaveToXML(ppcId, xDoc, xNode))
					results.AddResult(true, tempDupLoc.ID, "PPCID:" + ppcId + " DesktopID:" + tempDupLoc.ID, 
						"Location", "Update", "Upload");
				else
					results.AddResult(false, tempDupLoc.ID, "PPCID:" + ppcId + " DesktopID:" + tempDupLoc.ID, 
						"Location", "Update", "Upload");
			}
		}
		
		/// <summary>
		/// Returns the first desktop update with this id, or null when the record changed only on
		/// the handheld.
		/// </summary>
		private Location FindUpdatedDesktop(int DesktopId)
		{
			int i = 0;
			bool found = false;
			Location tempLoc;
			Location dupLoc = null;

			while ((found == false) && (i < desktopLocationsUpdated.Count))
			{
				tempLoc = (Location)desktopLocationsUpdated[i];
				if (tempLoc.ID == DesktopId)
				{
					dupLoc = tempLoc;
					found = true;
				}
				i++;
			}

			return dupLoc;
		}
		
		/// <summary>
		/// The pair is added to the in-memory list before the insert, so the list holds it even if
		/// the database write throws; errors are logged and not rethrown.
		/// </summary>
		private void AddSyncEntry(int ppcId, int desktopId)
		{
			string sql;
			//Add to database
			OleDbConnection oConn = new OleDbConnection(Connection.logConnection);
			try
			{

				SynchronizeMap map = new SynchronizeMap(ppcId, desktopId);
				syncLocationsList.Add(map);

				oConn.Open();

				// The VALUES list is positional: desktop id, handheld id, then the current time,
				// matching the column order the table must have.
				sql = "INSERT INTO SynchronizeLocations_tab VALUES(" + desktopId.ToString() + "," + ppcId.ToString() + ", '" + Connection.DateString(DateTime.Now) + "')";

				OleDbCommand oCmd = new OleDbCommand(sql, oConn);
				oCmd.ExecuteNonQuery();

				oConn.Close();
			}
			catch(Exception e)
			{
				Log.LogEntry("Exception:" + e.Message, "SyncLocations", "AddSyncEntry");
				Console.WriteLine("Error: {0}", e.ToString());
			}
			finally
			{
				oConn.Close();
			}
		}


		/// <summary>
		/// Returns -1 when the handheld id has no mapping; ProcessPPCDelete checks for that value.
		/// </summary>
		public int GetDesktopId(int PPCId)
		{
			int i = 0;
			SynchronizeMap sMap;
			bool found = false;
			int desktopId = -1;

			while ((found == false) && (i < syncLocationsList.Count))
			{
				sMap = (SynchronizeMap)syncLocationsList[i];
				if (sMap.PocketPC == PPCId)
				{
					found = true;
					desktopId = sMap.Desktop;
				}
				i++;
			}
			return desktopId;
		}
		
		/// <summary>
		/// Mirror of GetDesktopId that looks up by desktop id and returns -1 when unmapped.
		/// </summary>
		public int GetPocketPCId(int DesktopId)
		{
			int i = 0;
			SynchronizeMap sMap;
			bool found = false;
			int ppcId = -1;

			while ((found == false) && (i < syncLocationsList.Count))
			{
				sMap = (SynchronizeMap)syncLocationsList[i];
				if (sMap.Desktop == DesktopId)
				{
					found = true;
					ppcId = sMap.PocketPC;
				}
				i++;
			}
			return ppcId;
		}
	}
}
