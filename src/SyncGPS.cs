/*
 * Reconciles GPS position records between the handheld's XML dive log and the desktop GPS_tab
 * table, using SynchronizeGPS_tab to pair handheld ids with desktop ids. ProcessGPS must run
 * first. It loads that pairing into memory, applies handheld deletions, reloads the pairing, and
 * sorts handheld and desktop records into new and updated lists. ProcessData then uses those lists
 * to insert or update desktop rows and to write gpss/new and gpss/update XML for the handheld,
 * adding a pairing for every record created on either side. Each step reports its outcome through
 * SyncResults, and two running maximum ids decide the ids that new records receive.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for SyncGPS.
	/// </summary>
	public class SyncGPS
	{
		/// <summary>
		/// In-memory copy of the id pairings. Lookups return the first matching pair, and
		/// AddSyncEntry keeps this list in step with the table during a run.
		/// </summary>
		private ArrayList syncGPSsList;
		/// <summary>
		/// Handheld records with no pairing yet, which will be inserted on the desktop.
		/// </summary>
		private ArrayList ppcGPSsNew;
		/// <summary>
		/// Handheld records that already have a pairing, so they are edits of known records.
		/// </summary>
		private ArrayList ppcGPSsUpdated;
		/// <summary>
		/// Desktop rows changed after the sync date that are not yet paired.
		/// </summary>
		private ArrayList desktopGPSsNew;
		/// <summary>
		/// Changed desktop rows that are paired. ProcessData removes each one it settles against a
		/// handheld edit, so only the rest are sent as updates.
		/// </summary>
		private ArrayList desktopGPSsUpdated;
		/// <summary>
		/// Highest handheld GPS id, read from max_gpsid and raised by one for each desktop record
		/// sent as new.
		/// </summary>
		private int MaxPPCGPS;
		/// <summary>
		/// Highest desktop GPS id from MAX(Id). Each new handheld record takes the next value.
		/// </summary>
		private int MaxDesktopGPS;
		
		public SyncGPS()
		{
			syncGPSsList = new ArrayList();
			ppcGPSsNew = new ArrayList();
			ppcGPSsUpdated = new ArrayList();
			desktopGPSsNew = new ArrayList();
			desktopGPSsUpdated = new ArrayList();
			MaxPPCGPS = 0;
			MaxDesktopGPS = 0;
		}

		public void ProcessGPS(XmlNode xmlDiveLogNode, DateTime syncDate, SyncResults results)
		{
			// The pairing must be in memory before deletes can translate handheld ids.
			LoadGPSsMap();
			ProcessPPCDelete(xmlDiveLogNode, results);
			// Reloads because the delete step removed pairing rows from the table but not from the
			// in-memory list. Without this, deleted records would still count as paired.
			LoadGPSsMap();
			LoadPPCGPSs(xmlDiveLogNode);
			// Runs after the reload so desktop rows are classified against the current pairing.
			LoadDesktopGPSs(syncDate);
		}

		// Loads a list of GPS entries that have already been synced to the PPC
		private void LoadGPSsMap()
		{
			// Clearing makes repeated calls replace the list instead of extending it.
			syncGPSsList.Clear();
			int PPCId;
			int DeskId;
			string sqlRequest;
			OleDbDataReader myOleDbDataReader = null;
			OleDbConnection myOleDbConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				myOleDbConnection.Open();
				SynchronizeMap mapping;

				sqlRequest = "SELECT Desktop, PocketPC FROM SynchronizeGPS_tab";
				OleDbCommand myOleDbCommand = new OleDbCommand(sqlRequest,myOleDbConnection);				
				myOleDbDataReader = myOleDbCommand.ExecuteReader();
				
				while (myOleDbDataReader.Read()) 
				{
					DeskId = myOleDbDataReader.GetInt32(0);
					PPCId = myOleDbDataReader.GetInt32(1);

					// Columns come back desktop first, but the constructor takes the handheld id
					// first.
					mapping = new SynchronizeMap(PPCId, DeskId);
					syncGPSsList.Add(mapping);
				}

				myOleDbDataReader.Close();
				myOleDbDataReader = null;
				myOleDbCommand = null;
				myOleDbConnection.Close();

			}
			catch(Exception oError)
			{
				// On failure the error is logged and passed on, so sync does not run on a
				// partial pairing.
				Log.LogEntry("Exception:" + oError.Message,"SyncGPS","LoadGPSsMap");
				Console.WriteLine("Error: {0}",oError.ToString());
				throw;
			}
			finally
			{
				if(myOleDbDataReader != null)
					myOleDbDataReader.Close();
				myOleDbConnection.Close();
			}
		}

		private void ProcessPPCDelete(XmlNode xmlDiveLogNode, SyncResults results)
		{
			XmlNode xmlDeleteNode;
			XmlNode deleteType;
			XmlNode deleteId;
			int PPCId;
			int DeskId;
			string sqlRequest;

			xmlDeleteNode = xmlDiveLogNode.SelectSingleNode("deletes");
			XmlNodeList xmlDeleteList = xmlDeleteNode.SelectNodes("delete");

			foreach(XmlNode delete in xmlDeleteList)
			{
				deleteType = delete.SelectSingleNode("type");
				// Delete entries for other record types are skipped here.
				if(deleteType.InnerText == "GPS")
				{
					deleteId = delete.SelectSingleNode("id");
					PPCId = int.Parse(deleteId.InnerText);

					DeskId = GetDesktopId(PPCId);
					// -1 means the handheld record was never paired, so nothing is deleted and no
					// result is recorded.
					if(DeskId != -1)
					{
						sqlRequest = "DELETE FROM GPS_tab WHERE id=" + DeskId;
						Connection.RunStatement(sqlRequest);

						results.AddResult(true, PPCId, "GPSID:" + PPCId + " DesktopID:" + DeskId, "GPS", "Delete", "Upload");

						// Removing the pairing row keeps the reload in ProcessGPS from treating
						// this record as paired.
						sqlRequest = "DELETE FROM SynchronizeGPS_tab WHERE Desktop=" + DeskId;
						Connection.RunStatement(sqlRequest);
					}
				}
			}
		}

		private void LoadPPCGPSs(XmlNode xmlDiveLogNode)
		{
			XmlNode xmlGPSsNode;
			XmlNode xmlGPSNode;
			XmlNodeList xmlGPSsList;
			XmlNode xmlData;
			GPSCoordinate myPPCGPS;

			XmlNode max_GPSId = xmlDiveLogNode["max_gpsid"];
			// Sets the starting point for handheld ids given to new desktop records. A missing
			// node or non-numeric text throws, since no handler is set up here.
			MaxPPCGPS = int.Parse(max_GPSId.InnerText);
			xmlGPSsNode = xmlDiveLogNode["gpss"];
			xmlGPSsList = xmlGPSsNode.ChildNodes;

			// Each child of gpss must carry all seven fields. A missing one returns null, and
			// reading its InnerText throws.
			for (int i = 0; i < xmlGPSsList.Count; i++)
			{
				myPPCGPS = new GPSCoordinate();
				xmlGPSNode = xmlGPSsList[i];

				xmlData = xmlGPSNode["id"];
				myPPCGPS.ID = int.Parse(xmlData.InnerText);

				xmlData = xmlGPSNode["diveid"];
				myPPCGPS.DiveId = int.Parse(xmlData.InnerText);

				xmlData = xmlGPSNode["latitude"];
				myPPCGPS.Latitude = xmlData.InnerText;

				xmlData = xmlGPSNode["longitude"];
				myPPCGPS.Longitude = xmlData.InnerText;

				xmlData = xmlGPSNode["comment"];
				myPPCGPS.Comment = xmlData.InnerText;

				xmlData = xmlGPSNode["gpstime"];
				myPPCGPS.GPSTime = DateTime.Parse(xmlData.InnerText);

				xmlData = xmlGPSNode["lastupdated"];
				myPPCGPS.LastUpdated = DateTime.Parse(xmlData.InnerText);

				// A pairing for this handheld id means the desktop already has the record, so it
				// is treated as an update.
				if(CheckPPCExists((int)myPPCGPS.ID))
				{
					ppcGPSsUpdated.Add(myPPCGPS);
				}
				else ppcGPSsNew.Add(myPPCGPS);
			}
		}

		private bool CheckPPCExists(int Id)
		{
			bool exists = false;
			// Scans the whole list and reports true if any pairing matches.
			for (int i = 0; i < syncGPSsList.Count; i++)
			{
				SynchronizeMap mapping = (SynchronizeMap)syncGPSsList[i];
				if(mapping.PocketPC == Id) exists = true;
			}
			return exists;
		}

		private bool CheckDesktopExists(int Id)
		{
			bool exists = false;
			for (int i = 0; i < syncGPSsList.Count; i++)
			{
				SynchronizeMap mapping = (SynchronizeMap)syncGPSsList[i];
				if(mapping.Desktop == Id) exists = true;
			}
			return exists;
		}

		private void LoadDesktopGPSs(DateTime syncDate)
		{						
			GPSCoordinate myDeskGPS;

			string sqlRequest;
			OleDbDataReader myOleDbDataReader = null;
			OleDbConnection myOleDbConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				myOleDbConnection.Open();

				// The current maximum sets where desktop ids for new handheld records start.
				sqlRequest = "SELECT MAX(Id) FROM GPS_tab";
				OleDbCommand myOleDbCommand = new OleDbCommand(sqlRequest,myOleDbConnection);
				myOleDbDataReader = myOleDbCommand.ExecuteReader();
				myOleDbDataReader.Read();
				MaxDesktopGPS = Connection.getInt(myOleDbDataReader,0);
				myOleDbDataReader.Close();
				
				// Reads only rows changed strictly after syncDate. The # delimiters mark a date
				// literal in the query.
				sqlRequest = "SELECT Id, DiveId, Latitude, Longitude, Comment, GPSTime, LastUpdated FROM GPS_tab " +
					"WHERE LastUpdated > #" + Connection.DateString(syncDate) + "#";
				myOleDbCommand = new OleDbCommand(sqlRequest,myOleDbConnection);				
				myOleDbDataReader = myOleDbCommand.ExecuteReader();
				
				while (myOleDbDataReader.Read()) 
				{
					myDeskGPS = new GPSCoordinate();
					myDeskGPS.ID = myOleDbDataReader.GetInt32(0);
					myDeskGPS.DiveId = myOleDbDataReader.GetInt32(1);
					myDeskGPS.Latitude = Connection.getString(myOleDbDataReader,2);
					myDeskGPS.Longitude = Connection.getString(myOleDbDataReader,3);
					myDeskGPS.Comment = Connection.getString(myOleDbDataReader,4);
					myDeskGPS.GPSTime = Connection.getDate(myOleDbDataReader,5);
					myDeskGPS.LastUpdated = Connection.getDate(myOleDbDataReader,6);

					// Paired rows are edits of records the handheld already has; unpaired rows are
					// new to it.
					if(CheckDesktopExists(myDeskGPS.ID))
					{
						desktopGPSsUpdated.Add(myDeskGPS);
					}
					else desktopGPSsNew.Add(myDeskGPS);

					myDeskGPS = null;
				}
				myOleDbDataReader.Close();
				myOleDbConnection.Close();

			}
			catch(Exception oError)
			{
				Log.LogEntry("Exception:" + oError.Message,"SyncGPS","LoadGPSsMap");
				Console.WriteLine("Error: {0}",oError.ToString());
				throw;
			}
			finally
			{
				if(myOleDbDataReader != null)
					myOleDbDataReader.Close();
				myOleDbConnection.Close();
			}
		}

		/// <summary>
		/// Must run after ProcessGPS, since it reads the four lists and both maximum ids filled
		/// there. divesSync supplies the dive id translation in both directions.
		/// </summary>
		public void ProcessData(SyncDives divesSync, XmlDocument xDoc, XmlNode xRoot, SyncResults results)
		{		
			for (int i=0; i < ppcGPSsNew.Count; i++)
			{
				GPSCoordinate ppcGPS = (GPSCoordinate)ppcGPSsNew[i];
				// Example: with MAX(Id) 40 and two new handheld records, they become desktop ids
				// 41 and 42.
				MaxDesktopGPS++;

				int PPCId = ppcGPS.ID;
				int PPCDiveId = ppcGPS.DiveId;
				ppcGPS.ID = MaxDesktopGPS;
				// The dive reference is moved to the desktop numbering before saving.
				ppcGPS.DiveId = divesSync.GetDesktopId(PPCDiveId);
				
				// The pairing is added only when SaveToDatabase succeeded.
				if(ppcGPS.SaveToDatabase(true))
				{
					results.AddResult(true, PPCId,"PPCID:" + PPCId + " DesktopID:" + ppcGPS.ID, "GPS", "Insert", "Download");
					AddSyncEntry(PPCId, MaxDesktopGPS);
				}
				else
				{
					results.AddResult(false, PPCId,"PPCID:" + PPCId + " DesktopID:" + ppcGPS.ID, "GPS", "Insert", "Download");
				}
			}

			// Builds a gpss element with a new child and an update child, appended under xRoot.
			XmlNode xGPSs = xDoc.CreateNode(XmlNodeType.Element,"gpss",null);
			xRoot.AppendChild(xGPSs);

			XmlNode xNewGPS = xDoc.CreateNode(XmlNodeType.Element,"new",null);
			xGPSs.AppendChild(xNewGPS);

			for (int i=0; i < desktopGPSsNew.Count; i++)
			{
				// Example: with max_gpsid 7, the first desktop record sent as new gets handheld id
				// 8.
				MaxPPCGPS++;
				GPSCoordinate deskGPS = (GPSCoordinate)desktopGPSsNew[i];

				int DeskId = deskGPS.ID;
				int DeskDiveId = deskGPS.DiveId;
				deskGPS.ID = MaxPPCGPS;
				deskGPS.DiveId = divesSync.GetPocketPCId(DeskDiveId);

				if(deskGPS.SaveToXML(MaxPPCGPS, xDoc, xNewGPS))
				{
					results.AddResult(true, DeskId,"PPCID:" + MaxPPCGPS + " DesktopID:" + DeskId, "GPS", "Insert", "Upload");
				}
				else
				{
					results.AddResult(false, DeskId,"PPCID:" + MaxPPCGPS + " DesktopID:" + DeskId, "GPS", "Insert", "Upload");
				}

				// Uses the DeskId saved earlier, because deskGPS.ID now holds the handheld id.
				AddSyncEntry(MaxPPCGPS, DeskId);
			}

			// Updates
			XmlNode xUpdateGPSs = xDoc.CreateNode(XmlNodeType.Element,"update",null);
			xGPSs.AppendChild(xUpdateGPSs);

			// Updates from PPC
			for (int i=0; i < ppcGPSsUpdated.Count; i++)
			{
				GPSCoordinate ppcGPS = (GPSCoordinate)ppcGPSsUpdated[i];

				int PPCId = ppcGPS.ID;
				int PPCDiveId = ppcGPS.DiveId;
				// Every record in this list passed CheckPPCExists against the reloaded map, so a
				// pairing is found here.
				int DeskId = GetDesktopId(PPCId);
				int DeskDiveId = divesSync.GetDesktopId(PPCDiveId);

				// Looks for a desktop edit of the same record made since the last sync.
				GPSCoordinate desktopGPSupdate = this.FindUpdatedDesktop(DeskId);

				// Only the handheld changed, so its values overwrite the desktop row.
				if(desktopGPSupdate == null)
				{
					ppcGPS.ID = DeskId;
					ppcGPS.DiveId = DeskDiveId;

					if(ppcGPS.SaveToDatabase(false))
					{
						results.AddResult(true, PPCId, "PPCID:" + PPCId + " DesktopID:" + DeskId, "GPS", "Update", "Download");
					}
					else
					{
						results.AddResult(false, PPCId, "PPCID:" + PPCId + " DesktopID:" + DeskId, "GPS", "Update", "Download");
					}
					
				}
				else if(ppcGPS.LastUpdated > desktopGPSupdate.LastUpdated)
				{
					ppcGPS.ID = DeskId;
					ppcGPS.DiveId = DeskDiveId;
					
					if(ppcGPS.SaveToDatabase(false))
					{
						results.AddResult(true, PPCId, "PPCID:" + PPCId + " DesktopID:" + DeskId, "GPS", "Update", "Download");
					}
					else
					{
						results.AddResult(false, PPCId, "PPCID:" + PPCId + " DesktopID:" + DeskId, "GPS", "Update", "Download");
					}
					
					// Removing the desktop edit keeps the final loop from sending it back to the
					// handheld.
					desktopGPSsUpdated.Remove(desktopGPSupdate);
				}
				else
				{
					// The desktop copy is sent under the handheld id and given the handheld's own
					// dive id, so no dive translation is needed.
					desktopGPSupdate.DiveId = PPCDiveId;

					if(desktopGPSupdate.SaveToXML(PPCId, xDoc, xUpdateGPSs))
					{
						results.AddResult(true, DeskId, "PPCID:" + PPCId + " DesktopID:" + DeskId, "GPS", "Update", "Upload");
					}
					else
					{
						results.AddResult(false, DeskId, "PPCID:" + PPCId + " DesktopID:" + DeskId, "GPS", "Update", "Upload");
					}
					
					desktopGPSsUpdated.Remove(desktopGPSupdate);
				}
			}

			// Remaining Desktop Updates to PPC
			for (int i=0; i < desktopGPSsUpdated.Count; i++)
			{
				GPSCoordinate deskGPS = (GPSCoordinate)desktopGPSsUpdated[i];
				// Only the local copy is translated to handheld numbering; deskGPS.ID keeps the
				// desktop id for the result text.
				int PPCId = this.GetPocketPCId(deskGPS.ID);
				int PPCDiveId = divesSync.GetPocketPCId(deskGPS.DiveId);
				deskGPS.DiveId = PPCDiveId;
				
				if(deskGPS.SaveToXML(PPCId, xDoc, xUpdateGPSs))
				{
					results.AddResult(true, deskGPS.ID, "PPCID:" + PPCId + " DesktopID:" + deskGPS.ID, "GPS", "Update", "Upload");
				}
				else
				{
					results.AddResult(false, deskGPS.ID, "PPCID:" + PPCId + " DesktopID:" + deskGPS.ID, "GPS", "Update", "Upload");
				}
			}
		}

		/// <summary>
		/// Returns the first desktop edit with the given desktop id, or null when the list has
		/// none.
		/// </summary>
		private GPSCoordinate FindUpdatedDesktop(int DesktopId)
		{
			int i=0;
			bool found = false;
			GPSCoordinate gpsCoord;
			GPSCoordinate foundGPSCoord = null;
			while(!found && i < desktopGPSsUpdated.Count)
			{
				gpsCoord = (GPSCoordinate)desktopGPSsUpdated[i];
				if(gpsCoord.ID == DesktopId)
				{
					foundGPSCoord = gpsCoord;
					found = true;
				}
				i++;
			}
			return foundGPSCoord;
		}

		private void AddSyncEntry(int ppcId, int desktopId)
		{
			string sqlRequest;

			OleDbConnection myOleDbConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				// The in-memory pair is added before the insert, so later lookups in this run find
				// it even if the database write fails.
				SynchronizeMap map = new SynchronizeMap(ppcId, desktopId);
				syncGPSsList.Add(map);

				myOleDbConnection.Open();
				// Values follow the table's column order: desktop id, handheld id, then the
				// current time.
				sqlRequest = "INSERT INTO SynchronizeGPS_tab VALUES(" + desktopId + "," + ppcId + ", '" + Connection.DateString(DateTime.Now) + "')";
				OleDbCommand myOleDbCommand = new OleDbCommand(sqlRequest,myOleDbConnection);
				myOleDbCommand.ExecuteNonQuery();
				myOleDbConnection.Close();
			}
			catch(Exception oError)
			{
				Log.LogEntry("Exception:" + oError.Message,"SyncGPS","AddSyncEntry");
				Console.WriteLine("Error: {0}",oError.ToString());
			}
			finally
			{
				myOleDbConnection.Close();
			}
		}

		/// <summary>
		/// Returns the desktop id paired with a handheld id, taking the first match, or -1 when
		/// there is none.
		/// </summary>
		public int GetDesktopId(int PPCId)
		{
			int i=0;
			SynchronizeMap map;
			bool found = false;
			int deskId = -1;
			while(!found && i < syncGPSsList.Count)
			{
				map = (SynchronizeMap)syncGPSsList[i];
				if(map.PocketPC == PPCId)
				{
					found = true;
					deskId = map.Desktop;
				}
				i++;
			}
			return deskId;
		}

		/// <summary>
		/// Reverse of GetDesktopId: returns the first handheld id paired with the desktop id, or
		/// -1.
		/// </summary>
		public int GetPocketPCId(int DesktopId)
		{
			int i=0;
			SynchronizeMap map;
			bool found = false;
			int ppcId = -1;
			while(!found && i < syncGPSsList.Count)
			{
				map = (SynchronizeMap)syncGPSsList[i];
				if(map.Desktop == DesktopId)
				{
					found = true;
					ppcId = map.PocketPC;
				}
				i++;
			}
			return ppcId;
		}
	}
}
