/*
 * Synchronises deco stop records between the device's XML dive log and the desktop database, using
 * an in-memory copy of the id pairs in SynchronizeDecoStops_tab. ProcessDecoStops must run first.
 * It loads the pairs, applies device deletes and reloads the pairs. It then sorts device stops,
 * and desktop stops changed since syncDate, into new and updated lists. ProcessData then imports
 * new device stops, writes new desktop stops into the outgoing XML, and settles stops changed on
 * both sides by keeping the later LastUpdated. Each new pairing goes to both the list and the
 * table, and every outcome is recorded in SyncResults.
 */
using System;
using System.Xml;
using System.Data;
using System.Data.OleDb;
using System.Collections;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// The four change lists are filled by ProcessDecoStops and read by ProcessData; only the id
	/// pair list is ever cleared.
	/// </summary>
	public class SyncDecoStops
	{
		#region Public Constructor

		public SyncDecoStops()
		{
			syncDecoStopsList = new ArrayList();

			ppcDecoStopsNew = new ArrayList();
			ppcDecoStopsUpdated = new ArrayList();
			desktopDecoStopsNew = new ArrayList();
			desktopDecoStopsUpdated = new ArrayList();

			MaxPPCDecoStop = 0;
			MaxDesktopDecoStop = 0;
		}

		#endregion

		#region Class Fields

		/// <summary>
		/// Id pairs read from the map table; every lookup scans it linearly and takes the first
		/// match.
		/// </summary>
		private ArrayList syncDecoStopsList;

		/// <summary>
		/// Device stops with no pairing yet; ProcessData gives each a fresh desktop id.
		/// </summary>
		private ArrayList ppcDecoStopsNew;
		/// <summary>
		/// Device stops already paired; each is either saved to the desktop or loses to a later
		/// desktop change.
		/// </summary>
		private ArrayList ppcDecoStopsUpdated;
		/// <summary>
		/// Desktop stops changed since the last sync that have no pairing; they are exported with
		/// fresh device ids.
		/// </summary>
		private ArrayList desktopDecoStopsNew;
		/// <summary>
		/// Paired desktop stops changed since the last sync; entries settled against a device
		/// update are removed, and the rest are exported as updates.
		/// </summary>
		private ArrayList desktopDecoStopsUpdated;

		/// <summary>
		/// Highest device id, read from max_decostopid; it is incremented before each export, so 40
		/// gives 41, then 42.
		/// </summary>
		private int MaxPPCDecoStop;
		/// <summary>
		/// Highest Id in DecoStops_tab; it is incremented before each import, so a MAX(Id) of 120
		/// gives the first imported stop 121.
		/// </summary>
		private int MaxDesktopDecoStop;

		#endregion

		#region Public Class Methods

		public void ProcessDecoStops(XmlNode xmlDiveLogNode, DateTime syncDate, SyncResults results)
		{
			// The first load lets deletes find their desktop ids; the reload makes the list match
			// the table again before stops are classed.
			LoadDecoStopsMap();
			
			ProcessPPCDelete(xmlDiveLogNode, results);

			LoadDecoStopsMap();

			LoadPPCDecoStops(xmlDiveLogNode);
			LoadDesktopDecoStops(syncDate);
		}

		/// <summary>
		/// Rebuilds the list from the whole map table; on an error it logs and rethrows, so the sync
		/// does not go on with a partial map.
		/// </summary>
		private void LoadDecoStopsMap()
		{
			// Load Sync Deco Stops List

			syncDecoStopsList.Clear();

			string strSQL;
			int Desktop;
			int PocketPC;
			SynchronizeMap newMap;

			OleDbConnection divesConnection = new OleDbConnection(Connection.logConnection);

			try
			{
				divesConnection.Open();

				strSQL = "SELECT Desktop, PocketPC FROM SynchronizeDecoStops_tab";

				OleDbCommand syncDivesCommand = new OleDbCommand(strSQL, divesConnection);

				OleDbDataReader syncDivesReader = syncDivesCommand.ExecuteReader();

				while (syncDivesReader.Read())
				{
					Desktop = syncDivesReader.GetInt32(0);
					PocketPC = syncDivesReader.GetInt32(1);

					// The constructor takes the device id first, the reverse of the query's column
					// order.
					newMap = new SynchronizeMap(PocketPC, Desktop);

					syncDecoStopsList.Add(newMap);
				}

				syncDivesReader.Close();
				syncDivesReader = null;
				syncDivesCommand = null;

				divesConnection.Close();
			}
			catch(Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message, "SyncDecoStops", "LoadDecoStopsMap");
				Console.WriteLine("Error: {0}", ex.ToString());
				throw;
			}
			finally
			{
				divesConnection.Close();
			}
		}

		/// <summary>
		/// Deletes desktop stops that the device reports as deleted. Entries of other types are
		/// skipped, and an unpaired device id (-1) does nothing. For a match, the stop row is
		/// deleted, the result is recorded, then the pairing row is deleted. The in-memory list is
		/// left unchanged.
		/// </summary>
		private void ProcessPPCDelete(XmlNode xmlDiveLogNode, SyncResults results)
		{
			// Process Deletes

			XmlNode deleteNode = xmlDiveLogNode.SelectSingleNode("deletes");

			XmlNodeList deleteList = deleteNode.SelectNodes("delete");

			foreach (XmlNode node in deleteList)
			{
				XmlNode IdNode = node.SelectSingleNode("type");

				if (IdNode.InnerText == "DecoStop")
				{
					// Get Deco Stop Id

					IdNode = node.SelectSingleNode("id");

					int PocketPCId = int.Parse(IdNode.InnerText);

					int DesktopId = GetDesktopId(PocketPCId);

					if (DesktopId != -1)
					{
						string sql = "DELETE FROM DecoStops_tab WHERE id=" + DesktopId;

						Connection.RunStatement(sql);

						results.AddResult(true, PocketPCId, "DecoStopID:" + PocketPCId + " DesktopID:" + DesktopId, "DecoStop", "Delete", "Upload");
					
						sql = "DELETE FROM SynchronizeDecoStops_tab WHERE Desktop=" + DesktopId;

						Connection.RunStatement(sql);
					}
				}
			}
		}

		/// <summary>
		/// Reads the device's highest id and its stop list, classing each stop by whether its
		/// device id is already paired. A parse failure logs and ends the loop, keeping the stops
		/// read before it.
		/// </summary>
		private void LoadPPCDecoStops(XmlNode xmlDiveLogNode)
		{
			XmlNode xId;
			XmlNodeList xItemsList;
			XmlNode xItem;

			// Load Max PPC
			XmlNode xNode = xmlDiveLogNode["max_decostopid"];
			MaxPPCDecoStop = int.Parse(xNode.InnerText);

			// Load Items
			try
			{
				// Get Whole List

				xNode = xmlDiveLogNode["decostops"];
				xItemsList = xNode.ChildNodes;

				DecoStop item;

				for (int i = 0; i < xItemsList.Count; i++)
				{
					// Make New Deco Stop

					item = new DecoStop();
					xItem = xItemsList[i];

					// Load Deco Stop Values

					xId = xItem["StopId"];
					item.ID = int.Parse(xId.InnerText);

					xId = xItem["DiveId"];
					item.DiveId = int.Parse(xId.InnerText);

					xId = xItem["depth"];
					item.Depth = float.Parse(xId.InnerText);

					xId = xItem["time"];
					item.Time = int.Parse(xId.InnerText);

					xId = xItem["LastUpdated"];
					// DateTime.Parse reads the text using the current culture's date format.
					item.LastUpdated = DateTime.Parse(xId.InnerText);

					// Check Update or New

					if (CheckPPCExists(item.ID))
					{
						ppcDecoStopsUpdated.Add(item);
					}
					else
					{
						ppcDecoStopsNew.Add(item);
					}
				}
			}
			catch(Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message, "SyncDecoStops", "LoadPPCDecoStops");
			}
		}

		/// <summary>
		/// Returns true as soon as a pair has this device id, and false for an empty list.
		/// </summary>
		private bool CheckPPCExists(int Id)
		{
			// Reset Exists flag

			bool Exists = false;

			for (int i = 0; !Exists && i < syncDecoStopsList.Count; i++)
			{
				SynchronizeMap item = (SynchronizeMap) syncDecoStopsList[i];

				if (item.PocketPC == Id)
				{
					Exists = true;
				}
			}

			return Exists;
		}

		/// <summary>
		/// Same scan as CheckPPCExists, on the desktop side of each pair.
		/// </summary>
		private bool CheckDesktopExists(int Id)
		{
			// Reset Exists flag

			bool Exists = false;

			for (int i = 0; !Exists && i < syncDecoStopsList.Count; i++)
			{
				SynchronizeMap item = (SynchronizeMap) syncDecoStopsList[i];

				if (item.Desktop == Id)
				{
					Exists = true;
				}
			}

			return Exists;
		}

		/// <summary>
		/// On one connection, reads the highest desktop id, then every stop with LastUpdated later
		/// than syncDate, classing each by whether its desktop id is paired.
		/// </summary>
		private void LoadDesktopDecoStops(DateTime syncDate)
		{
			DecoStop item;

			string strSQL;

			OleDbConnection discConnection = new OleDbConnection(Connection.logConnection);

			try 
			{
				discConnection.Open();

				// Get Max Db Log Id

				strSQL = "SELECT MAX(Id) FROM DecoStops_tab";

				OleDbCommand maxIdCommand = new OleDbCommand(strSQL, discConnection);

				OleDbDataReader maxIdReader = maxIdCommand.ExecuteReader();

				// MAX(Id) always returns exactly one row, so a single Read is enough, even on an
				// empty table.
				maxIdReader.Read();

				MaxDesktopDecoStop = Connection.getInt(maxIdReader, 0);

				maxIdReader.Close();
	
				// The comparison is strict, so a stop stamped exactly at syncDate is not picked
				// up.
				strSQL = "SELECT Id, DiveId, Depth, Time, LastUpdated FROM DecoStops_tab WHERE LastUpdated > #" + Connection.DateString(syncDate) + "#";

				OleDbCommand cmdSelect = new OleDbCommand(strSQL, discConnection);

				OleDbDataReader discReader = cmdSelect.ExecuteReader();

				// Always call Read before accessing data.

				while (discReader.Read())
				{
					// Make New Deco Stop

					item = new DecoStop();
					item.ID = discReader.GetInt32(0);
					item.DiveId = discReader.GetInt32(1);
					// Depth comes back as a double and is narrowed to float to match the device
					// values.
					item.Depth = (float) discReader.GetDouble(2);
					item.Time = discReader.GetInt32(3);
					item.LastUpdated = Connection.getDate(discReader, 4);

					// Check Update or New

					if (CheckDesktopExists(item.ID))
					{
						desktopDecoStopsUpdated.Add(item);
					}
					else
					{
						desktopDecoStopsNew.Add(item);
					}

					item = null;

				}

				// always call Close when done reading.
				discReader.Close();

				// Close Connection

				discConnection.Close();

			}
			catch(Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message, "SyncDecoStops", "LoadDesktopDecoStops");
				Console.WriteLine("Error: {0}", ex.ToString());
				throw;
			}
			finally
			{
				discConnection.Close();
			}
		}

		/// <summary>
		/// Runs four passes in order: import new device stops, export new desktop stops, settle
		/// device updates against desktop updates, then export the desktop updates left over. Dive
		/// ids are translated through divesSync in both directions.
		/// </summary>
		public void ProcessData(SyncDives divesSync, XmlDocument xDoc, XmlNode xRoot, SyncResults results)
		{
			// New PPC Deco Stops

			int i = 0;

			DecoStop decoStop;

			for (; i < ppcDecoStopsNew.Count; i++)
			{
				// Get Desktop Deco Stop Id

				decoStop = (DecoStop) ppcDecoStopsNew[i];

				// Three new stops after a maximum of 120 get 121, 122 and 123; the pairing is
				// recorded only when the save succeeds.
				MaxDesktopDecoStop++;

				int PpcId = decoStop.ID;
				int PpcDiveId = decoStop.DiveId;

				// Save Data on Desktop

				decoStop.ID = MaxDesktopDecoStop;
				decoStop.DiveId = divesSync.GetDesktopId(PpcDiveId);

				// true is passed for a new row here, and false below for existing rows.
				if (decoStop.SaveToDatabase(true))
				{
					results.AddResult(true, PpcId, "PPCID:" + PpcId + " DesktopID:" + decoStop.ID, "DecoStop", "Insert", "Download");

					// Add to Sync List in Database

					this.AddSyncEntry(PpcId, MaxDesktopDecoStop);
				}
				else
				{
					results.AddResult(false, PpcId, "PPCID:" + PpcId + " DesktopID:" + decoStop.ID, "DecoStop", "Insert", "Download");
				}
			}

			// Create Deco Stops Container

			XmlNode decoStopContainer = xDoc.CreateNode(XmlNodeType.Element, "decostops", null);

			xRoot.AppendChild(decoStopContainer);

			// Create Node to Hold New

			XmlNode xNode = xDoc.CreateNode(XmlNodeType.Element, "new", null);

			decoStopContainer.AppendChild(xNode);

			// Process Exports

			i = 0;

			for (; i < desktopDecoStopsNew.Count; i++)
			{
				MaxPPCDecoStop++;

				decoStop = (DecoStop) desktopDecoStopsNew[i];

				int DesktopId = decoStop.ID;
				int DesktopDiveId = decoStop.DiveId;

				// Ajust Id

				decoStop.ID = MaxPPCDecoStop;
				decoStop.DiveId = divesSync.GetPocketPCId(DesktopDiveId);

				// Writes the stop under the "new" node with its new device id.
				if (decoStop.SaveToXML(MaxPPCDecoStop, xDoc, xNode))
				{
					results.AddResult(true, DesktopId, "PPCID:" + MaxPPCDecoStop + " DesktopID:" + DesktopId, "DecoStop", "Insert", "Upload");
				}
				else
				{
					results.AddResult(false, DesktopId, "PPCID:" + MaxPPCDecoStop + " DesktopID:" + DesktopId, "DecoStop", "Insert", "Upload");
				}

				// Add to Sync List in Database

				this.AddSyncEntry(MaxPPCDecoStop, DesktopId);
			}
			
			// Create Node to Hold Updates

			xNode = xDoc.CreateNode(XmlNodeType.Element, "update", null);

			decoStopContainer.AppendChild(xNode);

			int PPCId, DivePPCId, deskId, DiveDesktopId;

			// Process PPC Deco Stop Updates

			i = 0;

			// When the desktop has no change, the device version overwrites the desktop row. When
			// both sides changed, the later LastUpdated wins and a tie goes to the desktop. In
			// both conflict cases the desktop entry is removed, so the last pass does not export
			// it again.
			for (; i < ppcDecoStopsUpdated.Count; i++)
			{
				decoStop = (DecoStop) ppcDecoStopsUpdated[i];

                PPCId = decoStop.ID;
				DivePPCId = decoStop.DiveId;

				// Every stop here was paired when it was classed, and pairs are only ever added,
				// so this finds a desktop id.
				deskId = GetDesktopId(PPCId);
				DiveDesktopId = divesSync.GetDesktopId(DivePPCId);

				// Check Desktop Updated

				DecoStop foundDecoStop = FindUpdatedDesktop(deskId);

				if (foundDecoStop == null)
				{
					decoStop.ID = deskId;
					decoStop.DiveId = DiveDesktopId;

					if (decoStop.SaveToDatabase(false))
					{
						results.AddResult(true, PPCId, "PPCID:" + PPCId + " DesktopID:" + deskId, "DecoStop", "Update", "Download");
					}
					else
					{
						results.AddResult(false, PPCId, "PPCID:" + PPCId + " DesktopID:" + deskId, "DecoStop", "Update", "Download");
					}
				}
				else
				{
					// Check newest Deco Stop

					if (decoStop.LastUpdated > foundDecoStop.LastUpdated)
					{
						decoStop.ID = deskId;
						decoStop.DiveId = DiveDesktopId; 

						if (decoStop.SaveToDatabase(false))
						{
							results.AddResult(true, PPCId, "PPCID:" + PPCId + " DesktopID:" + deskId, "DecoStop", "Update", "Download");
						}
						else
						{
							results.AddResult(false, PPCId, "PPCID:" + PPCId + " DesktopID:" + deskId, "DecoStop", "Update", "Download");
						}

						desktopDecoStopsUpdated.Remove(foundDecoStop);
					}
					else
					{
						// The desktop version is exported under the paired device id, with the
						// dive id taken from the device record.
						foundDecoStop.DiveId = DivePPCId;

						if (foundDecoStop.SaveToXML(PPCId, xDoc, xNode))
						{
							results.AddResult(true, deskId, "PPCID:" + PPCId + " DesktopID:" + deskId, "DecoStop", "Update", "Upload");
						}
						else
						{
							results.AddResult(false, deskId, "PPCID:" + PPCId + " DesktopID:" + deskId, "DecoStop", "Update", "Upload");
						}

						desktopDecoStopsUpdated.Remove(foundDecoStop);
					}
				}
			}

			// Process Desktop Deco Stop

			i = 0;

			// Exports desktop changes that had no matching device update, using their paired
			// device ids and translated dive ids.
			for (; i < desktopDecoStopsUpdated.Count; i++)
			{
				decoStop = (DecoStop) desktopDecoStopsUpdated[i];

				PPCId = GetPocketPCId(decoStop.ID);
				DivePPCId = divesSync.GetPocketPCId(decoStop.DiveId);

				decoStop.DiveId = DivePPCId;

				if (decoStop.SaveToXML(PPCId, xDoc, xNode))
				{
					results.AddResult(true, PPCId, "PPCID:" + PPCId + " DesktopID:" + decoStop.ID, "DecoStop", "Update", "Upload");
				}
				else
				{
					results.AddResult(false, PPCId, "PPCID:" + PPCId + " DesktopID:" + decoStop.ID, "DecoStop", "Update", "Upload");
				}
			}
		}

		/// <summary>
		/// Returns the first desktop update with this id, or null, which ProcessData takes to mean
		/// the desktop side did not change.
		/// </summary>
		private DecoStop FindUpdatedDesktop(int DesktopId)
		{
			int i = 0;

			bool found = false;

			DecoStop item;

			DecoStop returnItem = null;

			for (; !found && i < desktopDecoStopsUpdated.Count; i++)
			{
				item = (DecoStop) desktopDecoStopsUpdated[i];

				if (item.ID == DesktopId)
				{
					returnItem = item;
					found = true;
				}
			}

			return returnItem;
		}

		/// <summary>
		/// Adds the pair to the list so later lookups in this run see it, then to the table with
		/// the current time. The list entry stays even if the insert fails.
		/// </summary>
		private void AddSyncEntry(int ppcId, int desktopId)
		{
			// Insert List Item the Sync List

			string strSQL;
			
			OleDbConnection DiscConnection = new OleDbConnection(Connection.logConnection);

			try  
			{
				SynchronizeMap newMap = new SynchronizeMap(ppcId, desktopId);

				syncDecoStopsList.Add(newMap);

				DiscConnection.Open();

				// The values are positional, so they rely on the table's column order: desktop id,
				// device id, timestamp.
				strSQL = ("INSERT INTO SynchronizeDecoStops_tab VALUES(" 
					+ desktopId.ToString() 
					+ "," + ppcId.ToString() 
					+ ", '" + Connection.DateString(DateTime.Now) + "')");

				OleDbCommand cmdInsert = new OleDbCommand(strSQL, DiscConnection);

				cmdInsert.ExecuteNonQuery();

				DiscConnection.Close();
			}
			catch(Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message, "SyncDecoStops", "AddSyncEntry");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				DiscConnection.Close();
			}
		}

		/// <summary>
		/// Returns the desktop id from the first pair with this device id, or -1 when there is
		/// none.
		/// </summary>
		public int GetDesktopId(int PPCId)
		{	
			int i = 0;

			SynchronizeMap item;

			bool found = false;

			int returnItem = -1;

			for (; !found && i < syncDecoStopsList.Count; i++)
			{
				item = (SynchronizeMap) syncDecoStopsList[i];

				if (item.PocketPC == PPCId)
				{
					found = true;

					returnItem = item.Desktop;
				}
			}

			return returnItem;
		}

		/// <summary>
		/// Mirror of GetDesktopId: takes a desktop id, returns the device id, or -1 when unpaired.
		/// </summary>
		public int GetPocketPCId(int DesktopId)
		{
			int i = 0;

			SynchronizeMap item;

			bool found = false;

			int returnItem = -1;

			for (; !found && i < syncDecoStopsList.Count; i++)
			{
				item = (SynchronizeMap) syncDecoStopsList[i];

				if (item.Desktop == DesktopId)
				{
					found = true;

					returnItem = item.PocketPC;
				}
			}

			return returnItem;
		}

		#endregion
	}
}
