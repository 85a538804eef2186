/*
 * Reconciles weighting records between the desktop Weight_tab table and a handheld's XML dive log,
 * using SynchronizeWeight_tab as the map between the two sides' ids. ProcessWeights must run
 * first: it loads that map, applies handheld deletions, reloads the map, and sorts handheld and
 * desktop records into new and updated lists. ProcessData then inserts handheld-new records into
 * the database and writes desktop-new records into a weights/new element. It settles records
 * changed on both sides by the later LastUpdated and writes desktop-only changes into
 * weights/update. Every insert adds a map pair both in memory and in the table, so later lookups
 * in the same run find it.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant {
	public class SyncWeight {

		/// <summary>
		/// In-memory copy of the id map. Every lookup and exists check scans it linearly and uses
		/// the first match.
		/// </summary>
		private System.Collections.ArrayList syncWeightList;
		private System.Collections.ArrayList ppcWeightsNew;
		private System.Collections.ArrayList ppcWeightsUpdated;
		private System.Collections.ArrayList desktopWeightsNew;
		private System.Collections.ArrayList desktopWeightsUpdated;

		/// <summary>
		/// Highest handheld and desktop ids seen. ProcessData increments them to number records
		/// crossing to the other side, so it must run after ProcessWeights has read both.
		/// </summary>
		private int MaxPPCWeightId;
		private int MaxDesktopWeightId;

		public SyncWeight() {
			syncWeightList = new System.Collections.ArrayList();
			ppcWeightsNew = new System.Collections.ArrayList();
			ppcWeightsUpdated = new System.Collections.ArrayList();
			desktopWeightsNew = new System.Collections.ArrayList();
			desktopWeightsUpdated = new System.Collections.ArrayList();
			MaxPPCWeightId = 0;
			MaxDesktopWeightId = 0;
		}

		/// <summary>
		/// Order matters. ProcessPPCDelete needs the map to translate ids, and the second load
		/// drops the pairs it just deleted, so LoadPPCWeight classifies a handheld id against the
		/// current pairs. The classification lists are not cleared here, so a second call on the
		/// same instance adds to them.
		/// </summary>
		public void ProcessWeights(XmlNode xmlDiveLogNode, DateTime syncDate, SyncResults results) {
			//load the sync table 
			LoadWeightMap();
			ProcessPPCDelete(xmlDiveLogNode, results);
			//refresh the sync table with anything that was deleted
			LoadWeightMap();
			LoadPPCWeight(xmlDiveLogNode);
			LoadDesktopWeights(syncDate);
		}

		private void LoadWeightMap() {
			//clear out the array list
			syncWeightList.Clear();
			// Column 0 is Desktop and column 1 is PocketPC, while SynchronizeMap takes the
			// handheld id first. On any failure the error is logged and passed on to the caller.
			OleDbConnection conn = new OleDbConnection( Connection.logConnection );
			try {
				int ppc;
				int desktop;
				SynchronizeMap sync;
				string sqlStr;

				//open the database connection
				conn.Open();

				sqlStr = "SELECT Desktop, PocketPC FROM SynchronizeWeight_tab";
				OleDbCommand sqlCommand = new OleDbCommand(sqlStr, conn);
				OleDbDataReader sqlReader;
				sqlReader = sqlCommand.ExecuteReader();
				while (sqlReader.Read()) {
					ppc = sqlReader.GetInt32(1);
					desktop = sqlReader.GetInt32(0);
					sync = new SynchronizeMap(ppc, desktop);
					syncWeightList.Add(sync);
				}
				sqlReader.Close();
				sqlReader = null;
				sqlCommand = null;
				conn.Close();
			} catch (Exception e) {
				Log.LogEntry("Exception:" + e.Message, "SyncWeight", "LoadWeightMap");
				Console.WriteLine("Error: {0}", e.ToString());
				throw;
			} finally {
				conn.Close();
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		//	Deletes from the Desktop database anything that has been deleted 
		//  on the Pocket PC.
		//////////////////////////////////////////////////////////////////////////////
		private void ProcessPPCDelete(XmlNode xmlDiveLogNode, SyncResults results) {
			// Only deletes typed Weighting are acted on. Each removes the desktop row and its map
			// pair, found through the map loaded just before. A handheld id with no pair gets -1
			// from GetDesktopId and is passed over with no result entry.
			XmlNode xmlChildNode;
			//loop over the deletes
			XmlNode xmlDeleteRoot = xmlDiveLogNode.SelectSingleNode("deletes");
			XmlNodeList xmlDeleteNodes = xmlDeleteRoot.SelectNodes("delete");
			foreach (XmlNode xmlDelNode in xmlDeleteNodes) {
				xmlChildNode = xmlDelNode.SelectSingleNode("type");
				if (xmlChildNode.InnerText == "Weighting") {
					xmlChildNode = xmlDelNode.SelectSingleNode("id");
					//load the ppc id
					int ppcId = int.Parse(xmlChildNode.InnerText);
					//find the desktop equivalent
					int desktop = GetDesktopId(ppcId);
					//delete from the desktop
					if (desktop != -1) {
						string sqlStr = "DELETE FROM Weight_tab WHERE Id=" + desktop;
						Connection.RunStatement(sqlStr);
						results.AddResult(true, ppcId, "WeightID:" + ppcId + " DesktopID:" + desktop, "Weight", "Delete", "Upload");
						//remove the entry from the sync table
						sqlStr = "DELETE FROM SynchronizeWeight_tab WHERE Desktop=" + desktop;
						Connection.RunStatement(sqlStr);
					}
				}
			}
		}

		private void LoadPPCWeight(XmlNode xmlDiveLogNode) {
			XmlNode xmlNodes;
			XmlNodeList xmlDiverNodeList;
			XmlNode xmlChildNode;

			//Get the max weight id
			xmlChildNode = xmlDiveLogNode["max_weightid"];
			// The handheld's highest weighting id; desktop-new records are given handheld ids
			// counting up from it.
			MaxPPCWeightId = int.Parse(xmlChildNode.InnerText);

			//create a weight object and store it in the array list
			xmlNodes = xmlDiveLogNode["weights"];
			xmlDiverNodeList = xmlNodes.ChildNodes;
			// Each child of weights becomes a Weighting still carrying handheld ids. It counts as
			// updated if its id already has a map pair, otherwise as new.
			for (int i = 0; i < xmlDiverNodeList.Count; i++) {
				Weighting weight = new Weighting(-1, -1);
				XmlNode xmlWeightNode = xmlDiverNodeList[i];

				xmlChildNode = xmlWeightNode["id"];
				weight.ID = int.Parse(xmlChildNode.InnerText);

				xmlChildNode = xmlWeightNode["diverid"];
				weight.DiverID = int.Parse(xmlChildNode.InnerText);

				xmlChildNode = xmlWeightNode["type"];
				weight.Type = xmlChildNode.InnerText;

				xmlChildNode = xmlWeightNode["condition"];
				weight.Condition = xmlChildNode.InnerText;

				xmlChildNode = xmlWeightNode["diveweight"];
				weight.Weight = xmlChildNode.InnerText;

				xmlChildNode = xmlWeightNode["lastupdated"];
				// DateTime.Parse reads the text with the current culture's date formats.
				weight.LastUpdated = DateTime.Parse(xmlChildNode.InnerText);

				if (CheckPPCExists(weight.ID))
					ppcWeightsUpdated.Add(weight);
				else
					ppcWeightsNew.Add(weight);
			}
		}

		private bool CheckPPCExists(int Id) {
			bool exists = false;
			for (int i = 0; ((!exists) && (i < syncWeightList.Count)); i++) {
				SynchronizeMap sync = (SynchronizeMap)syncWeightList[i];
				if (sync.PocketPC == Id)
					exists = true;
			}
			return exists;
		}

		private bool CheckDesktopExists(int Id) {
			bool exists = false;
			for (int i = 0; ((!exists) && (i < syncWeightList.Count)); i++) {
				SynchronizeMap sync = (SynchronizeMap)syncWeightList[i];
				if (sync.Desktop == Id)
					exists = true;
			}
			return exists;
		}

		private void LoadDesktopWeights(DateTime syncDate) {
			OleDbConnection conn = new OleDbConnection( Connection.logConnection );
			try {
				Weighting weight;
				string sqlStr;

				//open the database connection
				conn.Open();

				//get the max weight id
				sqlStr = "SELECT MAX(ID) FROM Weight_tab";
				OleDbCommand sqlCommand = new OleDbCommand(sqlStr, conn);
				OleDbDataReader sqlReader = sqlCommand.ExecuteReader();
				sqlReader.Read();
				MaxDesktopWeightId = Connection.getInt(sqlReader, 0);
				sqlReader.Close();

				//get the status list
				sqlStr = "SELECT Id, DiverId, Type, Condition, Weight, LastUpdated " +
					"FROM Weight_tab WHERE LastUpdated > #" + Connection.DateString( syncDate ) + "#";
				sqlCommand = new OleDbCommand(sqlStr, conn);
				sqlReader = sqlCommand.ExecuteReader();
				while (sqlReader.Read()) {
					weight = new Weighting(-1, -1);
					weight.ID = sqlReader.GetInt32(0);
					weight.DiverID = sqlReader.GetInt32(1);
					weight.Type = sqlReader.GetString(2);
					weight.Condition = sqlReader.GetString(3);
					weight.Weight = sqlReader.GetString(4);
					weight.LastUpdated = Connection.getDate(sqlReader, 5);

					if (CheckDesktopExists(weight.ID))
						desktopWeightsUpdated.Add(weight);
					else
						desktopWeightsNew.Add(weight);
					weight = null;
				}
				sqlReader.Close();
				conn.Close();
			} catch (Exception e) {
				Log.LogEntry("Exception:" + e.Message, "SyncWeight", "LoadDesktopWeights");
				Console.WriteLine("Error: {0}", e.ToString());
				throw;
			} finally {
				conn.Close();
			}
		}

		public void ProcessData(
		 SyncDiver diverSync,
		 XmlDocument xDoc,
		 XmlNode xRoot,
		 SyncResults results) {
			int ndx;
			Weighting weight;
			int ppcId;
			int diverId;
			int desktopDiverId;
			int desktopId;
			XmlNode wroot;
			XmlNode wnew;
			XmlNode wupdate;
			Weighting found;
			Weighting newWeight;

			//process the entire ppc new weight array
			for (ndx = 0; ndx < ppcWeightsNew.Count; ndx++) {
				weight = (Weighting)ppcWeightsNew[ndx];
				MaxDesktopWeightId++;
				ppcId = weight.ID;
				weight.ID = MaxDesktopWeightId;
				diverId = weight.DiverID;
				weight.DiverID = diverSync.GetDesktopId(diverId);
				if (weight.SaveToDatabase(true)) {
					results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + MaxDesktopWeightId, "Weight", "Insert", "Download");
					AddSyncEntry(ppcId, MaxDesktopWeightId);
				} else
					results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + MaxDesktopWeightId, "Weight", "Insert", "Download");
			}

			//create root weight node under root dive_log
			wroot = xDoc.CreateNode(XmlNodeType.Element, "weights", null);
			xRoot.AppendChild(wroot);

			//create new node under root weight node
			wnew = xDoc.CreateNode(XmlNodeType.Element, "new", null);
			wroot.AppendChild(wnew);

			//process the entire desktop new weight array
			for (ndx = 0; ndx < desktopWeightsNew.Count; ndx++) {
				//add the new weight to the root node
				MaxPPCWeightId++;
				weight = (Weighting)desktopWeightsNew[ndx];
				desktopId = weight.ID;
				diverId = weight.DiverID;
				weight.ID = MaxPPCWeightId;
				weight.DiverID = diverSync.GetPocketPCId(diverId);
				if (weight.SaveToXML(MaxPPCWeightId, xDoc, wnew))
					results.AddResult(true, desktopId, "PPCID:" + MaxPPCWeightId + " DesktopID:" + desktopId, "Weight", "Insert", "Upload");
				else
					results.AddResult(false, desktopId, "PPCID:" + MaxPPCWeightId + " DesktopID:" + desktopId, "Weight", "Insert", "Upload");
				AddSyncEntry(MaxPPCWeightId, desktopId);
			}

			//create update node under root weight node
			wupdate = xDoc.CreateNode(XmlNodeType.Element, "update", null);
			wroot.AppendChild(wupdate);

			//process the data ppc updated weight array
			for (ndx = 0; ndx < ppcWeightsUpdated.Count; ndx++) {
				newWeight = (Weighting)ppcWeightsUpdated[ndx];
				ppcId = newWeight.ID;
				diverId = newWeight.DiverID;
				desktopId = GetDesktopId(ppcId);
				desktopDiverId = diverSync.GetDesktopId(diverId);
				found = FindUpdatedDesktop(desktopId);
				if (found == null) {
					//if not in the desktop updated weight array then update using data from ppc 
					newWeight.ID = desktopId;
					newWeight.DiverID = desktopDiverId;
					if (newWeight.SaveToDatabase(false))
						results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "Weight", "Update", "Download");
					else
						results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "Weight", "Update", "Download");
				} else {
					//found in the desktop updated weight array
					if (newWeight.LastUpdated > found.LastUpdated) {
						//ppc is most recent (send the data from the ppc and
						//remove the weight from the desktop update array)
						newWeight.ID = desktopId;
						newWeight.DiverID = desktopDiverId;
						if (newWeight.SaveToDatabase(false))
							results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "Weight", "Update", "Download");
						else
							results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "Weight", "Update", "Download");
						desktopWeightsUpdated.Remove(found);
					} else {
						//desktop is most recent (don't update the desktop from the ppc, send desktop data to the ppc)
						//and remove the updated weight from the desktop array
						found.DiverID = diverSync.GetPocketPCId(found.DiverID);
						if (found.SaveToXML(ppcId, xDoc, wupdate))
							results.AddResult(true, desktopId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "Weight", "Update", "Upload");
						else
							results.AddResult(false, desktopId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "Weight", "Update", "Upload");
						desktopWeightsUpdated.Remove(found);
					}
				}
			}

			//process the entire data desktop updated weight array
			for (ndx = 0; ndx < desktopWeightsUpdated.Count; ndx++) {
				found = (Weighting)desktopWeightsUpdated[ndx];
				ppcId = GetPocketPCId(found.ID);
				diverId = diverSync.GetPocketPCId(found.DiverID);
				found.DiverID = diverId;
				if (found.SaveToXML(ppcId, xDoc, wupdate))
					results.AddResult(true, found.ID, "PPCID:" + ppcId + " DesktopID:" + found.ID, "Weight", "Update", "Upload");
				else
					results.AddResult(false, found.ID, "PPCID:" + ppcId + " DesktopID:" + found.ID, "Weight", "Update", "Upload");
			}
		}

		/// <summary>
		/// Linear scan of desktopWeightsUpdated by desktop id; returns the first match or null.
		/// </summary>
		private Weighting FindUpdatedDesktop(int DesktopId) {
			int ndx = 0;
			bool match = false;
			Weighting weight;
			Weighting returnWeight = null;

			//find the updated desktop weight in the newly updated array
			while ((!match) && (ndx < desktopWeightsUpdated.Count)) {
				weight = (Weighting)desktopWeightsUpdated[ndx];
				if (weight.ID == DesktopId) {
					returnWeight = weight;
					match = true;
				}
				ndx++;
			}
			return returnWeight;
		}

		/// <summary>
		/// The in-memory list is updated first, so the pair is visible to lookups in this run even
		/// if the insert fails. VALUES is positional: desktop id, handheld id, then the current
		/// time, matching the Desktop, PocketPC order read in LoadWeightMap.
		/// </summary>
		private void AddSyncEntry(int ppcId, int desktopId) {
			string sqlStr;
			OleDbConnection conn = new OleDbConnection( Connection.logConnection );
			try {
				//add to the synchronization array
				SynchronizeMap sync = new SynchronizeMap(ppcId, desktopId);
				syncWeightList.Add(sync);

				//create the new entry in the database
				conn.Open();
				sqlStr = "INSERT INTO SynchronizeWeight_tab VALUES(" +
					desktopId.ToString() + "," + ppcId.ToString() +
					", '" + Connection.DateString( DateTime.Now ) + "')";
				OleDbCommand sqlCommand = new OleDbCommand(sqlStr, conn);
				sqlCommand.ExecuteNonQuery();
				conn.Close();

			} catch (Exception e) {
				Log.LogEntry("Exception:" + e.Message, "SyncWeight", "AddSyncEntry");
				Console.WriteLine("Error: {0}", e.ToString());
			} finally {
				conn.Close();
			}
		}

		////////////////////////////////////////////////////////////////////////
		//	Load the desktop weight id from the array using the paramater ppc id.
		////////////////////////////////////////////////////////////////////////
		public int GetDesktopId(int PPCId) {
			int ndx = 0;
			SynchronizeMap entry;
			bool found = false;
			int desktopId = -1;

			while ((!found) && (ndx < syncWeightList.Count)) {
				entry = (SynchronizeMap)syncWeightList[ndx];
				if (entry.PocketPC == PPCId) {
					found = true;
					desktopId = entry.Desktop;
				}
				ndx++;
			}
			return desktopId;
		}

		////////////////////////////////////////////////////////////////////////
		//	Load the ppc weight id from the array using the paramater desktop id.
		////////////////////////////////////////////////////////////////////////
		public int GetPocketPCId(int DesktopId) {
			int ndx = 0;
			SynchronizeMap entry;
			bool found = false;
			int ppcId = -1;

			while ((!found) && (ndx < syncWeightList.Count)) {
				entry = (SynchronizeMap)syncWeightList[ndx];
				if (entry.Desktop == DesktopId) {
					found = true;
					ppcId = entry.PocketPC;
				}
				ndx++;
			}
			return ppcId;
		}
	}
}
