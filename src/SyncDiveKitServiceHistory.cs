/*
 * Reconciles equipment service history records between the handheld's XML export and the desktop
 * DiveKitServiceHistory_tab table, using SynchronizeDiveKitHistory_tab to pair the two sides'
 * record numbers. ProcessDiveKitHistory must run before ProcessData. It reads the map, applies
 * handheld deletions, reloads the map, then sorts handheld records, and desktop records changed
 * after syncDate, into new and updated lists. ProcessData then writes handheld inserts and winning
 * handheld edits to the database, and appends desktop inserts and winning desktop edits to a
 * kit_services element of the reply document. Each insert takes the next number above the other
 * side's maximum and records the pair both in the map table and in memory.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Data.OleDb;
using System.Xml;


using TSWizards;
using SourceGrid;

namespace Selmerix.DiveAssistant
{
	public class SyncDiveKitServiceHistory
	{
		/// <summary>
		/// In-memory copy of the map rows, each pairing a handheld number with a desktop number.
		/// Every lookup below scans it linearly, and AddSyncEntry appends to it so pairs made
		/// during ProcessData are visible to later lookups.
		/// </summary>
		private ArrayList syncDiveKitHistoryList;
		/// <summary>
		/// Handheld records whose number has no map entry, so ProcessData inserts them on the
		/// desktop.
		/// </summary>
		private ArrayList ppcDiveKitHistoryNew;
		/// <summary>
		/// Handheld records already mapped; ProcessData compares each with any desktop edit of the
		/// same pair.
		/// </summary>
		private ArrayList ppcDiveKitHistoryUpdated;
		/// <summary>
		/// Desktop records changed after syncDate with no map entry, sent to the handheld as new.
		/// </summary>
		private ArrayList desktopDiveKitHistoryNew;
		/// <summary>
		/// Mapped desktop records changed after syncDate. Entries matched against a handheld edit
		/// are removed in ProcessData, so only the rest are sent as updates.
		/// </summary>
		private ArrayList desktopDiveKitHistoryUpdated;
		/// <summary>
		/// Highest handheld number, read from max_serviceid. It is incremented before each desktop
		/// record is numbered for the handheld, so from 12 the first new record becomes 13.
		/// </summary>
		private int MaxPPCHistoryId;
		/// <summary>
		/// Highest desktop serviceId. It is incremented before each handheld insert, so from 40 two
		/// inserts get 41 and 42.
		/// </summary>
		private int MaxDesktopHistoryId;
		public SyncDiveKitServiceHistory()
		{
			syncDiveKitHistoryList = new ArrayList();
			ppcDiveKitHistoryNew = new ArrayList();
			ppcDiveKitHistoryUpdated = new ArrayList();
			desktopDiveKitHistoryNew = new ArrayList();
			desktopDiveKitHistoryUpdated = new ArrayList();
			MaxPPCHistoryId = 0;
			MaxDesktopHistoryId =0;

		}
		/// <summary>
		/// The map is loaded a second time because ProcessPPCDelete removes pairs from the table
		/// but not from the list; reloading makes the list match the table again. The desktop load
		/// comes last, so its MAX(serviceId) reflects the deletions.
		/// </summary>
		public void ProcessDiveKitHistory(XmlNode xmlDiveLogNode,DateTime syncDate,SyncResults results)
		{
			LoadDiveKitHistoryMap();
			ProcessPPCDelete(xmlDiveLogNode,results);
			LoadDiveKitHistoryMap();
			LoadPPCDiveKitHistory(xmlDiveLogNode);
			LoadDesktopDiveKitHistory(syncDate);
		}

		private void LoadDiveKitHistoryMap()
		{
			int Desktop;
			int PocketPC;
			SynchronizeMap aMap;
			string SQLString;

			// Cleared first because ProcessDiveKitHistory calls this twice; otherwise each pair
			// would appear twice in the list.
			syncDiveKitHistoryList.Clear();

			OleDbConnection aConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				aConnection.Open();

				SQLString = "SELECT Desktop, PocketPC FROM SynchronizeDiveKitHistory_tab";
				OleDbCommand aCommand = new OleDbCommand(SQLString,aConnection);
				OleDbDataReader aReader;
				aReader = aCommand.ExecuteReader();
				while(aReader.Read())
				{
					Desktop = aReader.GetInt32(0);
					PocketPC = aReader.GetInt32(1);
					// The constructor takes the handheld number first, the reverse of the column
					// order read.
					aMap = new SynchronizeMap(PocketPC, Desktop);
					syncDiveKitHistoryList.Add(aMap);
				}
				aReader.Close();
				aReader = null;
				aCommand = null;

				aConnection.Close();
			}
			catch(Exception anError)
			{
				// Errors are logged and rethrown, so sync does not go on with a partial map.
				Log.LogEntry("Exception:" + anError.Message, "SyncDiveKitServiceHistory","LoadDiveKitHistoryMap");
				Console.WriteLine("Error: {0}", anError.ToString());
				aConnection.Close();
				throw;
			}
		}

		/// <summary>
		/// Applies handheld deletions of type KitHistory. Each handheld number is translated
		/// through the in-memory map, and only mapped records are deleted from the service table
		/// and the map table. Unmapped numbers are skipped with no result recorded.
		/// </summary>
		private void ProcessPPCDelete(XmlNode xmlDiveLogNode,SyncResults results)
		{
			XmlNode deletesNode;
			XmlNodeList xmlNodeList;
			XmlNode  aNode;
			XmlNode  innerNode;
			int PPCID;
			int DesktopID;
			string SQLString;

			deletesNode = xmlDiveLogNode.SelectSingleNode("deletes");

			xmlNodeList = deletesNode.SelectNodes("delete");
			foreach (XmlNode kitHistoryNode in xmlNodeList)
			{
				innerNode = kitHistoryNode.SelectSingleNode("type");
				if (innerNode.InnerText == "KitHistory")
				{
					innerNode = kitHistoryNode.SelectSingleNode("id");
					// A non-numeric id makes int.Parse throw, and nothing in this method catches
					// it.
					PPCID = int.Parse(innerNode.InnerText);
					DesktopID = GetDesktopId(PPCID);
					// -1 is GetDesktopId's result for a handheld number with no pair.
					if (DesktopID != -1)
					{

						SQLString = "DELETE FROM DiveKitServiceHistory_tab WHERE serviceId=" + DesktopID;
						Connection.RunStatement(SQLString);
						results.AddResult(true,PPCID,"KitHistoryID:" + PPCID.ToString() + " DesktopID:" + DesktopID.ToString(),"KitHistory","Delete","Upload");
						// The map row is removed after the data row; the in-memory list keeps the
						// pair until the map is reloaded.
						SQLString = "DELETE FROM SynchronizeDiveKitHistory_tab WHERE Desktop=" + DesktopID;
						Connection.RunStatement(SQLString);
						
					}
				}
			}
		}

		/// <summary>
		/// Reads each kit_services child, which needs ServiceId, KitId, ServiceDate, Servicer,
		/// ServiceDetails and LastUpdated elements. A missing one makes the indexer return null and
		/// the read throw. A record goes to the updated list if its handheld number is mapped,
		/// otherwise to the new list. ID and KitId remain handheld numbers here; ProcessData
		/// translates them.
		/// </summary>
		private void LoadPPCDiveKitHistory(XmlNode xmlDiveLogNode)
		{
			XmlNode max_serviceidNode;
			XmlNode serviceNode;
			XmlNode serviceList;
			XmlNodeList serviceListChilds;
			XmlNode  aNode;
			XmlNode  innerNode;
			Boolean isNew;
			KitServiceHistory aHistory;

			// Read before ProcessData, which numbers new desktop records upward from this value.
			max_serviceidNode = xmlDiveLogNode["max_serviceid"];
			MaxPPCHistoryId = int.Parse(max_serviceidNode.InnerText);

			serviceNode = xmlDiveLogNode["kit_services"];
			serviceListChilds = serviceNode.ChildNodes;
			for (int i=0;i<serviceListChilds.Count;i++)
			{
				isNew = true;
				aHistory = new KitServiceHistory(-1,-1);
				aNode = serviceListChilds[i];
				innerNode = aNode["ServiceId"];
				aHistory.ID = int.Parse(innerNode.InnerText);
				
				innerNode = aNode["KitId"];
				aHistory.KitId = int.Parse(innerNode.InnerText);
				
				innerNode = aNode["ServiceDate"];
				aHistory.ServiceDate = DateTime.Parse(innerNode.InnerText);
				
				innerNode = aNode["Servicer"];
				aHistory.Servicer = innerNode.InnerText;
				
				innerNode = aNode["ServiceDetails"];
				aHistory.ServiceDetails = innerNode.InnerText;
				
				innerNode = aNode["LastUpdated"];
				aHistory.LastUpdated = DateTime.Parse(innerNode.InnerText);

				if (CheckPPCExists(aHistory.ID) == true)
				{
					ppcDiveKitHistoryUpdated.Add(aHistory);
				}
				else
				{
					ppcDiveKitHistoryNew.Add(aHistory);
				}
			}
		}

		/// <summary>
		/// True if any pair has this handheld number; the whole list is scanned with no early exit.
		/// </summary>
		private Boolean CheckPPCExists(int Id)
		{
			Boolean idExists;
			SynchronizeMap aMap;

			idExists = false;
			for (int i=0;i<syncDiveKitHistoryList.Count;i++)
			{
				aMap = (SynchronizeMap)syncDiveKitHistoryList[i];
				if (aMap.PocketPC == Id)
					idExists = true;
			}
			return idExists;
		}

		/// <summary>
		/// True if any pair has this desktop number, scanning the whole list.
		/// </summary>
		private Boolean CheckDesktopExists(int Id)
		{
			Boolean idExists;
			SynchronizeMap aMap;

			idExists = false;
			for (int i=0;i<syncDiveKitHistoryList.Count;i++)
			{
				aMap = (SynchronizeMap)syncDiveKitHistoryList[i];
				if (aMap.Desktop == Id)
					idExists = true;
			}
			return idExists;
		}

		/// <summary>
		/// Reads the desktop maximum serviceId, then every service row whose LastUpdated is after
		/// syncDate. Each row is sorted into updated if its desktop number is mapped, otherwise
		/// into new.
		/// </summary>
		private void LoadDesktopDiveKitHistory(DateTime syncDate)
		{
			KitServiceHistory kitHistory;
			string SQLString;
			
			OleDbConnection aConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				aConnection.Open();

				SQLString = "SELECT MAX(serviceId) FROM DiveKitServiceHistory_tab";
				OleDbCommand aCommand = new OleDbCommand(SQLString,aConnection);
				OleDbDataReader aReader;
				aReader = aCommand.ExecuteReader();
				aReader.Read();
				// Column 0 of the single MAX row; handheld inserts are numbered upward from this.
				MaxDesktopHistoryId = Connection.getInt(aReader,0);
				aReader.Close();

				SQLString = "SELECT serviceId, KitId, ServiceDate, Servicer, ServiceDetails, LastUpdated "
					+ "FROM DiveKitServiceHistory_tab "
					+ "WHERE  LastUpdated > #" + Connection.DateString(syncDate) + "#" ;
				aCommand = new OleDbCommand(SQLString,aConnection);
				aReader = aCommand.ExecuteReader();
				while(aReader.Read())
				{
					kitHistory = new KitServiceHistory(-1,-1);
					kitHistory.ID = aReader.GetInt32(0);
					kitHistory.KitId = aReader.GetInt32(1);
					kitHistory.ServiceDate = Connection.getDate(aReader,2);
					kitHistory.Servicer = aReader.GetString(3);
					kitHistory.ServiceDetails = aReader.GetString(4);
					kitHistory.LastUpdated = Connection.getDate(aReader,5);
					if (CheckDesktopExists(kitHistory.ID) == true)
					{
						desktopDiveKitHistoryUpdated.Add(kitHistory);
					}
					else
					{
						desktopDiveKitHistoryNew.Add(kitHistory);
					}
					kitHistory = null;
				}
				aReader.Close();
				aConnection.Close();
			}
			catch(Exception anError)
			{
				// A failure is logged and rethrown, so sync does not go on with partial lists.
				Log.LogEntry("Exception:" + anError.Message,"SyncDiveKitServiceHistory","LoadDesktopDiveKitHistory");
				Console.WriteLine("Error: {0}", anError.ToString());
				aConnection.Close();
				throw;
			}
		}
		/// <summary>
		/// Must follow ProcessDiveKitHistory. serviceSync translates each record's KitId between
		/// the two sides' kit numbers. Every insert or update adds one result, true or false
		/// according to the save.
		/// </summary>
		public void ProcessData(SyncDiveKit serviceSync,XmlDocument xDoc,XmlNode xRoot,SyncResults results)
		{
			int i=0;
			KitServiceHistory kitHistory;

			int newPPCId;	// used to hold the new ppcid of the current data
			int newKitID;
			int ppcOldId;
			int ppcOldKitID;
			
			// handle desktop new diver service history details
			for (i=0;i<ppcDiveKitHistoryNew.Count;i++)
			{
				kitHistory = (KitServiceHistory)ppcDiveKitHistoryNew[i];
				// Pre-increment: with MaxDesktopHistoryId at 40, the first handheld insert is
				// stored as 41.
				MaxDesktopHistoryId++;
				
				ppcOldId = kitHistory.ID;
				kitHistory.ID = MaxDesktopHistoryId;
				ppcOldKitID = kitHistory.KitId;
				// Kit numbers are translated through the kit map held by serviceSync, not this
				// class's map.
				kitHistory.KitId = serviceSync.GetDesktopId(ppcOldKitID);
				if (kitHistory.SaveToDatabase(true) == true)
				{
					results.AddResult(true,ppcOldId,"PPCID:" + ppcOldId.ToString()
						+ " DesktopID:" + kitHistory.ID.ToString(),
						"KitHistory","Insert","Download");
					// Pairs the old handheld number with the new desktop number once the save
					// succeeded.
					AddSyncEntry(ppcOldId,MaxDesktopHistoryId);
				}
				else
				{
					results.AddResult(false,ppcOldId,"PPCID:" + ppcOldId.ToString()
						+ " DesktopID:" + kitHistory.ID.ToString(),
						"KitHistory","Insert","Download");
				}
			}

			
			// generate an xml file with the new ppc details
			XmlNode rootNode;
			XmlNode detailNode;
			// The reply holds a kit_services element with a new child for inserts, then an update
			// child for changes.
			rootNode = xDoc.CreateNode(XmlNodeType.Element, "kit_services", null);
			xRoot.AppendChild(rootNode); 
			detailNode = xDoc.CreateNode(XmlNodeType.Element, "new", null);
			rootNode.AppendChild(detailNode); 

			for (i=0;i<desktopDiveKitHistoryNew.Count;i++)
			{
				// With max_serviceid at 12, the first desktop record goes to the handheld as 13.
				MaxPPCHistoryId++;
				kitHistory = (KitServiceHistory)desktopDiveKitHistoryNew[i];
				// newPPCId holds the record's desktop number; it is used in the result text and
				// the map entry.
				newPPCId = kitHistory.ID;
				newKitID = kitHistory.KitId;
				kitHistory.ID = MaxPPCHistoryId;
				kitHistory.KitId =  serviceSync.GetPocketPCId(newKitID);
				if (kitHistory.SaveToXML(MaxPPCHistoryId,xDoc,detailNode) == true)
				{
					results.AddResult(true,newPPCId,"PPCID:" + MaxPPCHistoryId.ToString()
						+ " DesktopID:" + newPPCId.ToString(),
						"KitHistory","Insert","Upload");
				}
				else
				{
					results.AddResult(false,newPPCId,"PPCID:" + MaxPPCHistoryId.ToString()
						+ " DesktopID:" + newPPCId.ToString(),
						"KitHistory","Insert","Upload");
				}
				AddSyncEntry(MaxPPCHistoryId,newPPCId);
			}

			// handle updated records
			detailNode = xDoc.CreateNode(XmlNodeType.Element, "update", null);
			rootNode.AppendChild(detailNode); 
			
			// Each mapped handheld edit is compared with the desktop edit of the same pair, if
			// there is one. Once compared, the desktop entry is removed, so the last loop sends
			// only desktop edits with no handheld counterpart.
			for (i=0;i<ppcDiveKitHistoryUpdated.Count;i++)
			{
				kitHistory = (KitServiceHistory)ppcDiveKitHistoryUpdated[i];
				int ppcTxnId = kitHistory.ID;
				int ppcTxnKitId = kitHistory.KitId;
				int desktopId = GetDesktopId(ppcTxnId);
				int desktopKitId = serviceSync.GetDesktopId(ppcTxnKitId);
				KitServiceHistory updatedDesktop = FindUpdatedDesktop(desktopId);

				if (updatedDesktop == null)
				{
					// database not updated, save the ppc changes
					kitHistory.ID = desktopId;
					// No desktop edit after syncDate, so the handheld copy overwrites the database
					// row under the desktop numbers.
					kitHistory.KitId = desktopKitId;
					if (kitHistory.SaveToDatabase(false) == true)
					{
						results.AddResult(true,ppcTxnId,"PPCID:" + ppcTxnId.ToString()
							+ " DesktopID:" + desktopId.ToString(),
							"KitHistory","Update","Download");
					}
					else
					{
						results.AddResult(false,ppcTxnId,"PPCID:" + ppcTxnId.ToString()
							+ " DesktopID:" + desktopId.ToString(),
							"KitHistory","Update","Download");
					}
				}
				else if (kitHistory.LastUpdated > updatedDesktop.LastUpdated)
				{
					// ppc update is latest, save to database
					kitHistory.ID = desktopId;
					// Reached only when the handheld timestamp is strictly later, e.g. 10:05
					// against 10:00. The desktop copy is then removed from the list so it is not
					// sent back.
					kitHistory.KitId = desktopKitId;
					if (kitHistory.SaveToDatabase(false) == true)
					{
						results.AddResult(true,ppcTxnId,"PPCID:" + ppcTxnId.ToString()
							+ " DesktopID:" + desktopId.ToString(),
							"KitHistory","Update","Download");
					}
					else
					{
						results.AddResult(false,ppcTxnId,"PPCID:" + ppcTxnId.ToString()
							+ " DesktopID:" + desktopId.ToString(),
							"KitHistory","Update","Download");
					}
					desktopDiveKitHistoryUpdated.Remove(updatedDesktop);

				}
				else
				{
					// desktop update is latest, send to ppc
					updatedDesktop.KitId = serviceSync.GetPocketPCId(updatedDesktop.KitId);
					if (updatedDesktop.SaveToXML(ppcTxnId,xDoc,detailNode) == true)
					{
						results.AddResult(true,desktopId,"PPCID:" + ppcTxnId.ToString()
							+ " DesktopID:" + desktopId.ToString(),
							"KitHistory","Update","Upload");
					}
					else
					{
						results.AddResult(false,desktopId,"PPCID:" + ppcTxnId.ToString()
							+ " DesktopID:" + desktopId.ToString(),
							"KitHistory","Update","Upload");
					}
					desktopDiveKitHistoryUpdated.Remove(updatedDesktop);

				}
			}

			// handle desktop updated diver service history details
			for (i=0;i<desktopDiveKitHistoryUpdated.Count;i++)
			{
				// Desktop edits left here had no handheld edit to compare against, so each goes to
				// the handheld under its mapped number.
				kitHistory = (KitServiceHistory)desktopDiveKitHistoryUpdated[i];
				int desktopTxnId = kitHistory.ID;
				// Returns -1 if unmapped, but this list holds only records whose desktop number
				// was mapped when loaded.
				int ppcTxnId = GetPocketPCId(desktopTxnId);
				int desktopKitId = kitHistory.KitId;
				int ppcKitId = serviceSync.GetPocketPCId(desktopKitId);
				kitHistory.KitId = ppcKitId;
				if (kitHistory.SaveToXML(ppcTxnId,xDoc,detailNode) == true)
				{
					results.AddResult(true,ppcTxnId,"PPCID:" + ppcTxnId.ToString()
						+ " DesktopID:" + desktopTxnId.ToString(),
						"KitHistory","Update","Upload");
				}
				else
				{
					results.AddResult(false,ppcTxnId,"PPCID:" + ppcTxnId.ToString()
						+ " DesktopID:" + desktopTxnId.ToString(),
						"KitHistory","Update","Upload");
				}
			}
		}

		/// <summary>
		/// Returns the first desktop updated entry with this desktop number, or null; the loop
		/// stops at the first match.
		/// </summary>
		private KitServiceHistory FindUpdatedDesktop(int DesktopId)
		{
			int i=0;
			KitServiceHistory returnHistory;
			KitServiceHistory desktopHistory;
			Boolean notFound;

			notFound = false;
			returnHistory = null;
			while (notFound == false && i < desktopDiveKitHistoryUpdated.Count) 
			{
				desktopHistory = (KitServiceHistory)desktopDiveKitHistoryUpdated[i];
				if (desktopHistory.ID == DesktopId)
				{
					returnHistory = desktopHistory;
					notFound = true;
				}
				i++;
			}
			return returnHistory;
		}

		/// <summary>
		/// Adds the pair to the in-memory list first, then inserts desktop number, handheld number
		/// and the current time. The list entry stays even if the insert fails.
		/// </summary>
		private void AddSyncEntry(int ppcId,int desktopId)
		{
			string SQLString;
			
			OleDbConnection aConnection = new OleDbConnection(Connection.logConnection);
			try
			{

				SynchronizeMap aMap = new SynchronizeMap(ppcId, desktopId);
				syncDiveKitHistoryList.Add(aMap);

				aConnection.Open();

				SQLString = "INSERT INTO SynchronizeDiveKitHistory_tab VALUES(" 
					+ desktopId.ToString() + ","
					+ ppcId.ToString() + ", '"
					+ Connection.DateString(DateTime.Now) + "')";
				OleDbCommand aCommand = new OleDbCommand(SQLString,aConnection);

				aCommand.ExecuteNonQuery();

				aConnection.Close();
			}
			catch(Exception anError)
			{
				Log.LogEntry("Exception:" + anError.Message,"SyncDiveKitServiceHistory","AddSyncEntry");
				Console.WriteLine("Error: {0}", anError.ToString());
				aConnection.Close();
			}
		}

		/// <summary>
		/// Finds the first pair with this handheld number; -1 when none matches, which
		/// ProcessPPCDelete tests for.
		/// </summary>
		public int GetDesktopId(int PPCId)
		{
			int i=0;
			SynchronizeMap aMap;
			Boolean IdExists = false;
			int DesktopId = -1;
			while (IdExists == false && i < syncDiveKitHistoryList.Count) 
			{
				aMap = (SynchronizeMap) syncDiveKitHistoryList[i];
				if (aMap.PocketPC == PPCId)
				{
					IdExists = true;
					DesktopId = aMap.Desktop;
				}
				i++;
			}
			return DesktopId;
		}
		/// <summary>
		/// Reverse lookup by desktop number, also -1 when nothing matches.
		/// </summary>
		public int GetPocketPCId(int DesktopId)
		{
			int i=0;
			SynchronizeMap aMap;
			Boolean IdExists = false;
			int PPCId = -1;
			while (IdExists == false && i < syncDiveKitHistoryList.Count) 
			{
				aMap = (SynchronizeMap) syncDiveKitHistoryList[i];
				if (aMap.Desktop == DesktopId)
				{
					IdExists = true;
					PPCId = aMap.PocketPC;
				}
				i++;
			}
			return PPCId;
		}
	}


}
