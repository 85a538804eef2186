/*
 * Synchronizes equipment kit records between a handheld's XML export and the desktop DiveKit_tab
 * table, using SynchronizeDiveKit_tab as the pairing of handheld and desktop IDs. ProcessDiveKit
 * must run first: it loads the pairings, applies handheld deletions, reloads the pairings, and
 * sorts handheld and desktop kits into new and updated lists. ProcessData then uses those lists.
 * It inserts handheld-new kits into the database and writes desktop-new kits as XML. For a kit
 * changed on both sides, the later LastUpdated wins. Each new pairing is added both to the
 * in-memory list and to the table, so later lookups in the same run find it.
 */
using System;
using System.Collections;
using System.Xml;
using System.Data;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for SyncDiveKit.
	/// </summary>
	public class SyncDiveKit
	{

		/// <summary>
		/// Pairs of handheld and desktop kit IDs: the table's rows plus any pairings added during
		/// this run.
		/// </summary>
		private ArrayList syncDiveKitList;
		private ArrayList ppcDiveKitNew;
		private ArrayList ppcDiveKitUpdated;
		private ArrayList desktopDiveKitNew;
		private ArrayList desktopDiveKitUpdated;
		/// <summary>
		/// Starts at the export's max_kitid and is incremented before each desktop-new kit gets its
		/// handheld ID.
		/// </summary>
		private int MaxPPCKitId;
		/// <summary>
		/// Starts at MAX(Id) of DiveKit_tab and is incremented before each handheld-new kit gets
		/// its desktop ID.
		/// </summary>
		private int MaxDesktopKitId;

		public SyncDiveKit()
		{
			syncDiveKitList = new ArrayList();
			ppcDiveKitNew = new ArrayList();
			ppcDiveKitUpdated = new ArrayList();
			desktopDiveKitNew = new ArrayList();
			desktopDiveKitUpdated = new ArrayList();
			MaxPPCKitId = 0;
			MaxDesktopKitId = 0;
		}

		/// <summary>
		/// The map is reloaded after deletions because ProcessPPCDelete removes pairings from the
		/// table but not from syncDiveKitList. Without the reload, a deleted handheld ID would
		/// still count as mapped.
		/// </summary>
		public void ProcessDiveKit(XmlNode xmlDiveLogNode, DateTime syncDate, SyncResults results)
		{
			//Load Dive Kit Map
			LoadDiveKitMap();

			//Load PPC Deleted Dives
			ProcessPPCDelete(xmlDiveLogNode, results);

			//Reload Dive Kit Map
			LoadDiveKitMap();

			//Load PPC Kit list
			LoadPPCDiveKit(xmlDiveLogNode);

			//Load Desktop Kit list
			LoadDesktopDiveKit(syncDate);

		}

		/// <summary>
		/// Rebuilds syncDiveKitList from the table. If the query throws, the error is logged and
		/// passed on to the caller.
		/// </summary>
		private void LoadDiveKitMap()
		{
			//Clear DiveKit Map List
			syncDiveKitList.Clear();

			//Building connection
			OleDbConnection myConnection = new OleDbConnection(Connection.logConnection);
			OleDbDataReader myReader = null;
			try
			{
				int ppcId;
				int desktopId;
				SynchronizeMap syncMap;

				//Open connection
				myConnection.Open();
				
				//Building SQL
				string mySQL = "SELECT Desktop, PocketPC FROM SynchronizeDiveKit_tab";

				//Building SQL Command
				OleDbCommand myCommand = new OleDbCommand(mySQL, myConnection);

				//Declare datareader
				myReader = myCommand.ExecuteReader();
				//Loop through database results
				while (myReader.Read())
				{
					// The SELECT returns Desktop first, but the SynchronizeMap constructor takes
					// the handheld ID first, so the arguments are swapped below.
					desktopId = myReader.GetInt32(0);			//Desktop
					ppcId = myReader.GetInt32(1);			//PocketPC
					
					//Create DiveKitMap
					syncMap = new SynchronizeMap(ppcId, desktopId);

					//Add Map
					syncDiveKitList.Add(syncMap);
				}

				//Cleaning up
				myReader.Close();
				myReader = null;
				myCommand = null;
				myConnection.Close();
			}
			catch(Exception err)
			{
				Log.LogEntry("Exception:" + err.Message, "SyncDiveKit", "LoadDiveKitMap");
				Console.WriteLine("Error: {0}", err.ToString() );
				throw;
			}
			finally
			{
				if (myReader != null)
					myReader.Close();
				myConnection.Close();
			}
		}

		/// <summary>
		/// Only "delete" entries whose type is "Kit" are handled. A handheld ID with no pairing
		/// (GetDesktopId returns -1) is skipped without recording a result. The export must contain
		/// a "deletes" element.
		/// </summary>
		private void ProcessPPCDelete(XmlNode xmlDiveLogNode, SyncResults results)
		{
			XmlNode deletesNode = xmlDiveLogNode.SelectSingleNode("deletes");
			XmlNodeList kitNodeList = deletesNode.SelectNodes("delete");
			XmlNode temp;
			int ppcId;
			int desktopId;
			string mySQL;

			foreach (XmlNode kit in kitNodeList)
			{
				temp = kit.SelectSingleNode("type");
				if (temp.InnerText == "Kit")
				{
					//Get Values
					temp = kit.SelectSingleNode("id");
					ppcId = int.Parse(temp.InnerText);

					//Look up Desktop Id
					desktopId = GetDesktopId(ppcId);
					
					//delete if found
					if (desktopId != -1)
					{
						//Building SQL
						mySQL = "DELETE FROM DiveKit_tab WHERE Id=" + desktopId;
						Connection.RunStatement(mySQL);
						// The deletion is recorded under the handheld ID with direction "Upload";
						// afterwards the pairing row is removed too.
						results.AddResult(true, ppcId, "Kit:" + ppcId + " DesktopID:" + desktopId, "Kit", "Delete", "Upload");

						//Building SQL
						mySQL = "DELETE FROM SynchronizeDiveKit_tab WHERE Desktop=" + desktopId;
						Connection.RunStatement(mySQL);
					}
				}
			}
		}

		/// <summary>
		/// Every child of "kits" must carry all listed elements with parseable numbers and dates,
		/// or parsing throws. A kit whose handheld ID is already paired goes to the updated list;
		/// otherwise it goes to the new list.
		/// </summary>
		private void LoadPPCDiveKit(XmlNode xmlDiveLogNode)
		{
			XmlNode tempNode;
			XmlNode kitNode;
			XmlNodeList kitNodeList;
			XmlNode diveNode;

			// get max_kitid
			tempNode = xmlDiveLogNode["max_kitid"];
			MaxPPCKitId = Int32.Parse(tempNode.InnerText);

			//Get Kit Nodes List
			kitNode = xmlDiveLogNode["kits"];
			kitNodeList = kitNode.ChildNodes;
				
			for (int i = 0; i < kitNodeList.Count; i++ )
			{
				DiveKit dKit = new DiveKit();

				//Get a single Kit node
				diveNode = kitNodeList[i];

				//Kit Id
				tempNode = diveNode["KitId"];
				dKit.ID = Int32.Parse(tempNode.InnerText);

				//Diver Id
				tempNode = diveNode["DiverId"];
				dKit.DiverID = Int32.Parse(tempNode.InnerText);

				//Type
				tempNode = diveNode["Type"];
				dKit.type = tempNode.InnerText;

				//Brand
				tempNode = diveNode["Brand"];
				dKit.brand = tempNode.InnerText;

				//Model
				tempNode = diveNode["Model"];
				dKit.model = tempNode.InnerText;

				//SerialNo
				tempNode = diveNode["SerialNo"];
				dKit.serialNo = tempNode.InnerText;

				//Description
				tempNode = diveNode["Description"];
				dKit.description = tempNode.InnerText;

				//Service Date
				tempNode = diveNode["ServiceDate"];
				dKit.serviceDate = DateTime.Parse(tempNode.InnerText);

				//Purchase Date
				tempNode = diveNode["PurchaseDate"];
				dKit.purchaseDate = DateTime.Parse(tempNode.InnerText);

				//Last Updated
				tempNode = diveNode["LastUpdated"];
				dKit.LastUpdated = DateTime.Parse(tempNode.InnerText);

				//Check if this kit is already in the map
				if (CheckPPCExists(dKit.ID))
					ppcDiveKitUpdated.Add(dKit);
				else
					ppcDiveKitNew.Add(dKit);
			}
		}

		/// <summary>
		/// Linear scan that stops at the first pairing whose handheld side matches.
		/// </summary>
		private bool CheckPPCExists(int Id)
		{
			bool found = false;
			SynchronizeMap temp;
			for (int i = 0; !found && i < syncDiveKitList.Count; i++)
			{
				temp = (SynchronizeMap)syncDiveKitList[i];
				if (temp.PocketPC == Id)
					found = true;
			}
			return found;
		}

		/// <summary>
		/// Same scan as CheckPPCExists, matched on the desktop side.
		/// </summary>
		private bool CheckDesktopExists(int Id)
		{
			bool found = false;
			SynchronizeMap temp;
			for (int i = 0; !found && i < syncDiveKitList.Count; i++)
			{
				temp = (SynchronizeMap)syncDiveKitList[i];
				if (temp.Desktop == Id)
					found = true;
			}
			return found;
		}

		/// <summary>
		/// Only rows with LastUpdated strictly after syncDate are read. With syncDate 10:00, a kit
		/// last changed at exactly 10:00 is not picked up. A kit absent from desktopDiveKitUpdated
		/// therefore counts as unchanged on the desktop.
		/// </summary>
		private void LoadDesktopDiveKit(DateTime syncDate)
		{
			DiveKit dKit;
			OleDbConnection myConnection = new OleDbConnection(Connection.logConnection);
			OleDbDataReader myReader = null;
			try
			{
				//Open connection
				myConnection.Open();

				//Get Max DiveKit Id
				string mySQL = "SELECT MAX(Id) FROM DiveKit_tab";
				OleDbCommand myCommand = new OleDbCommand(mySQL, myConnection);
				myReader = myCommand.ExecuteReader();
				myReader.Read();	

				//set value
				MaxDesktopKitId = Connection.getInt(myReader, 0);
				myReader.Close();

				//Building SQL
				mySQL = "SELECT Id, DiverId, Type, Brand, ServiceDate, Model, " +
					"SerialNo, Description, PurchaseDate, LastUpdated " +
					"FROM DiveKit_tab WHERE LastUpdated > #" + Connection.DateString(syncDate) + "#";

				//Create Command Object
				myCommand = new OleDbCommand(mySQL, myConnection);
				myReader = myCommand.ExecuteReader();

				//Loop through database results
				while (myReader.Read())
				{
					dKit = new DiveKit(-1, -1);
					dKit.ID = myReader.GetInt32(0);
					dKit.DiverID = myReader.GetInt32(1);
					dKit.type = Connection.getString(myReader, 2);
					dKit.brand = Connection.getString(myReader, 3);
					dKit.serviceDate = Connection.getDate(myReader, 4);
					dKit.model = Connection.getString(myReader, 5);
					dKit.serialNo = Connection.getString(myReader, 6);
					dKit.description = Connection.getString(myReader, 7);
					dKit.purchaseDate = Connection.getDate(myReader, 8);
					dKit.LastUpdated = Connection.getDate(myReader, 9);

					//Check to see if this kit is in the map list
					if (CheckDesktopExists(dKit.ID))
						desktopDiveKitUpdated.Add(dKit);
					else
						desktopDiveKitNew.Add(dKit);
					dKit = null;
				}

				//Cleaning up
				myReader.Close();
				myConnection.Close();
			}
			catch(Exception err)
			{
				Log.LogEntry("Exception:" + err.Message, "SyncDiveKit", "LoadDesktopDiveKit");
				Console.WriteLine("Error: {0}", err.ToString() );
				throw;
			}
			finally
			{
				if (myReader != null)
					myReader.Close();
				myConnection.Close();
			}
		}

		/// <summary>
		/// Runs four passes in order: handheld-new kits go into the database, desktop-new kits go
		/// into "new", kits changed on the handheld are settled against desktop changes, then the
		/// remaining desktop changes go into "update". The third pass removes each compared desktop
		/// kit so the fourth pass sends only kits the handheld did not change.
		/// </summary>
		public void ProcessData(SyncDiver diverSync, XmlDocument xDoc, XmlNode xRoot, SyncResults results)
		{
			int i = 0;
			DiveKit dKit;
			DiveKit desktopKit;
			int ppcId;
			int desktopId;
			int tempId;
			int diverId;

			//////////////////////
			//Desktop New Records
			//loop through PPC New records
			for (i=0; i < ppcDiveKitNew.Count; i++)
			{
				//Get dKit to write
				dKit = (DiveKit)ppcDiveKitNew[i];

				//Increment New number
				MaxDesktopKitId++;

				//change Kit number
				ppcId = dKit.ID;
				// For example, with MaxDesktopKitId at 40, handheld kit 7 becomes desktop kit 41
				// and the pairing (7, 41) is recorded.
				dKit.ID = MaxDesktopKitId;

				//change diver ID
				diverId = dKit.DiverID;
				// The diver reference is translated through diverSync's own ID pairing before
				// saving.
				dKit.DiverID = diverSync.GetDesktopId(diverId);

				//Save 
				if (dKit.SaveToDatabase(true))
				{
					results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + dKit.ID, "Kit", "Insert", "Download");

					//Add sync entry
					AddSyncEntry(ppcId, MaxDesktopKitId);
				}
				else
					results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + dKit.ID, "Kit", "Insert", "Download");
			}

			////////////////////
			//Desktop XML Update
			XmlNode xDiveNode = xDoc.CreateNode(XmlNodeType.Element, "kits", null);
			// The "kits" element and its "new" and "update" children are always written, even when
			// every list is empty.
			xRoot.AppendChild(xDiveNode);

			////////////////////
			//Desktop XML New Kits
			XmlNode xNew = xDoc.CreateNode(XmlNodeType.Element, "new", null);
			xDiveNode.AppendChild(xNew);
			//for each record
			for (i = 0; i < desktopDiveKitNew.Count; i ++)
			{
				//increment max
				MaxPPCKitId++;

				//Get dKit to write
				dKit = (DiveKit)desktopDiveKitNew[i];

				//Save and save id number
				desktopId = dKit.ID;
				// The desktop IDs are kept so the pairing and result use them after dKit is
				// rewritten with handheld IDs.
				diverId = dKit.DiverID;

				//Change to PPC Id
				dKit.ID = MaxPPCKitId;
				dKit.DiverID = diverSync.GetPocketPCId(diverId);

				//Save to PPC
				if (dKit.SaveToXML(MaxPPCKitId, xDoc, xNew))
					results.AddResult(true, desktopId, "PPCID:" + MaxPPCKitId + " DesktopID:" + desktopId, "Kit", "Insert", "Upload");
				else
					results.AddResult(false, desktopId, "PPCID:" + MaxPPCKitId + " DesktopID:" + desktopId, "Kit", "Insert", "Upload");

				//Add sync entry
				AddSyncEntry(MaxPPCKitId, desktopId);
			}

			/////////////////////////
			//Desktop XML Updated Kit
			XmlNode xUpdate = xDoc.CreateNode(XmlNodeType.Element, "update", null);
			xDiveNode.AppendChild(xUpdate);
			for(i=0; i < ppcDiveKitUpdated.Count; i ++)
			{			
				//Get dKit to write
				dKit = (DiveKit)ppcDiveKitUpdated[i];

				// ppcId below receives the desktop diver ID from diverSync, not a kit ID.
				tempId = dKit.ID;
				diverId = dKit.DiverID;
				desktopId = GetDesktopId(tempId);
				ppcId = diverSync.GetDesktopId(diverId);;


				//Get updated desktop kit to compare
				desktopKit = FindUpdatedDesktop(desktopId);
				// No desktop change since syncDate means the handheld copy is saved over the
				// desktop row. When both sides changed, the handheld wins only if its LastUpdated
				// is strictly later; on equal times the desktop copy is sent to the handheld.
				if (desktopKit == null)
				{
					//Replace values
					dKit.ID = desktopId;
					dKit.DiverID = ppcId;

					//Save 
					if (dKit.SaveToDatabase(false))
						results.AddResult(true, tempId, "PPCID:" + tempId + " DesktopID:" + desktopId, "Kit", "Update", "Download");
					else
						results.AddResult(false, tempId, "PPCID:" + tempId + " DesktopID:" + desktopId, "Kit", "Update", "Download");

				}
				else if (dKit.LastUpdated > desktopKit.LastUpdated)
				{
					//Replace values
					dKit.ID = desktopId;
					dKit.DiverID = ppcId;

					//Save 
					if (dKit.SaveToDatabase(false))
						results.AddResult(true, tempId, "PPCID:" + tempId + " DesktopID:" + desktopId, "Kit", "Update", "Download");
					else
						results.AddResult(false, tempId, "PPCID:" + tempId + " DesktopID:" + desktopId, "Kit", "Update", "Download");

					//Remove compared kit from update list
					desktopDiveKitUpdated.Remove(desktopKit);
				}
				else
				{
					//Replace values
					desktopKit.DiverID = diverSync.GetPocketPCId(desktopKit.DiverID);

					//Save
					if (desktopKit.SaveToXML(tempId, xDoc, xUpdate))
						results.AddResult(true, desktopId, "PPCID:" + tempId + " DesktopID:" + desktopId, "Kit", "Update", "Upload");
					else
						results.AddResult(false, desktopId, "PPCID:" + tempId + " DesktopID:" + desktopId, "Kit", "Update", "Upload");

					//Remove compared kit from update list
					desktopDiveKitUpdated.Remove(desktopKit);
				}
			}

			// These are desktop changes with no competing handheld change, sent to the handheld
			// under the paired handheld kit ID. The result is recorded with direction "Upload".
			for(i=0; i < desktopDiveKitUpdated.Count; i ++)
			{			
				//Get dKit to write
				desktopKit = (DiveKit)desktopDiveKitUpdated[i];
				tempId = GetPocketPCId(desktopKit.ID);
				diverId = desktopKit.DiverID;
				ppcId = diverSync.GetPocketPCId(diverId);

				//Change Diver Id
				desktopKit.DiverID = ppcId;

				//Save
				if (desktopKit.SaveToXML(tempId, xDoc, xUpdate))
					results.AddResult(true, tempId, "PPCID:" + tempId + " DesktopID:" + desktopKit.ID, "Kit", "Update", "Upload");
				else
					results.AddResult(false, tempId, "PPCID:" + tempId + " DesktopID:" + desktopKit.ID, "Kit", "Update", "Upload");
			}
		}

		/// <summary>
		/// Returns the first desktop-changed kit with the given desktop ID, or null when the
		/// desktop row did not change.
		/// </summary>
		private DiveKit FindUpdatedDesktop(int DesktopId)
		{
			int i = 0;
			bool found = false;
			DiveKit temp;
			DiveKit returnDKit = null;

			while(!found && i < desktopDiveKitUpdated.Count )
			{
				temp = (DiveKit)desktopDiveKitUpdated[i];
				if (temp.ID == DesktopId)
				{
					returnDKit = temp;
					found = true;
				}
				i++;
			}

			return returnDKit;
		}

		/// <summary>
		/// Inserts the values in table column order (desktop ID, handheld ID, current time), the
		/// reverse of this method's parameter order.
		/// </summary>
		private void AddSyncEntry(int ppcId, int desktopId)
		{
			OleDbConnection myConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				//Add to list
				SynchronizeMap newMap = new SynchronizeMap(ppcId, desktopId);
				// The pairing joins the in-memory list before the insert, so it stays there even
				// if the insert fails.
				syncDiveKitList.Add(newMap);

				//Open connection
				myConnection.Open();
				
				//Building SQL
				string mySQL = "INSERT INTO SynchronizeDiveKit_tab VALUES(" + 
					desktopId + "," + ppcId + ", '" + Connection.DateString(DateTime.Now) + "')";

				//Create Command Object
				OleDbCommand myCommand = new OleDbCommand(mySQL, myConnection);

				//Execute
				myCommand.ExecuteNonQuery();

				//Cleaning up
				myConnection.Close();
			}
			catch(Exception err)
			{
				Log.LogEntry("Exception:" + err.Message, "SyncDiveKit", "AddSyncEntry");
				Console.WriteLine("Error: {0}", err.ToString() );
				throw;
			}
			finally
			{
				myConnection.Close();
			}
		}

		/// <summary>
		/// Returns the desktop ID from the first pairing that matches, or -1 when the handheld ID
		/// is unpaired.
		/// </summary>
		public int GetDesktopId(int PPCId)
		{
			int i = 0;
			SynchronizeMap temp;
			bool found = false;
			int returnedId = -1;
			for (i = 0; !found && i < syncDiveKitList.Count; i++)
			{
				temp = (SynchronizeMap)syncDiveKitList[i];
				if (temp.PocketPC == PPCId)
				{
					found = true;
					returnedId = temp.Desktop;
				}
			}
			return returnedId;
		}

		/// <summary>
		/// Mirror of GetDesktopId: returns the handheld ID for a desktop ID, or -1 when none is
		/// paired.
		/// </summary>
		public int GetPocketPCId(int DesktopId)
		{
			int i = 0;
			SynchronizeMap temp;
			bool found = false;
			int returnedId = -1;
			for (i = 0; !found && i < syncDiveKitList.Count; i++)
			{
				temp = (SynchronizeMap)syncDiveKitList[i];
				if (temp.Desktop == DesktopId)
				{
					found = true;
					returnedId = temp.PocketPC;
				}
			}
			return returnedId;
		}
	}
}
