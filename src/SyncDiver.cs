/*
 * Reconciles diver records between the PocketPC XML upload and the desktop OleDb database.
 * ProcessDivers must run before ProcessData. It loads the persisted ID map, applies the PDA's
 * diver deletions, reloads the map, then sorts PDA divers and desktop divers changed since the
 * last sync into "new" and "updated" lists. ProcessData reads those lists and the two maximum IDs.
 * It inserts PDA-new divers on the desktop, writes desktop-new divers into the exchange XML and
 * settles each edit by its LastUpdated time. Every new pairing is recorded by AddSyncEntry, both
 * in syncDiverList and in SynchronizeDivers_tab.
 */
namespace Selmerix.DiveAssistant
{
	using System;
	using System.Collections;
	using System.Xml;
	using System.Data;
	using System.Data.OleDb;

	/// <summary>
	/// Contains all processing for all Diver include upload download and update.
	/// </summary>
	public class SyncDiver
	{
		/// <summary>
		/// Holds SynchronizeMap pairs of PocketPC and desktop IDs; every lookup scans it linearly
		/// and takes the first matching pair.
		/// </summary>
		private ArrayList	syncDiverList;							// To maintain a mapping of Desktop to PocketPC Diver ID's
		/// <summary>
		/// Filled by LoadPPCDivers; ProcessData overwrites each diver's ID with a newly allocated
		/// desktop ID.
		/// </summary>
		private ArrayList	ppcDiversNew;							// Divers added on PPC need to be added to Desktop
		private ArrayList	ppcDiversUpdated;						// Divers updated on PPC need to be syncronized
		private ArrayList	desktopDiversNew;						// Divers added on Desktop need to be added to Pocket
		/// <summary>
		/// ProcessData removes each entry whose conflict it settles against a PDA edit, so only
		/// desktop-only edits remain for the final upload loop.
		/// </summary>
		private ArrayList	desktopDiversUpdated;					// Divers updated on Desktop need to be sync
		/// <summary>
		/// Read from the PDA's max_diverid element; ProcessData increments it before each use to
		/// allocate PocketPC IDs.
		/// </summary>
		private int			ppcMaxDiverId;							// Highest ID in the PocketPC database
		/// <summary>
		/// Set from MAX(DiverId) in Divers_tab; ProcessData increments it before each use to
		/// allocate desktop IDs.
		/// </summary>
		private int			desktopMaxDiverId;						// Highest ID in the Desktop database

		// <summary>
		// Constructor for object Diver, sets up the object and clears out the 
		// list of Divers for the new DiverSlate
		// </summary>
		public SyncDiver()
		{
			// Both stay zero until ProcessDivers loads the real maximums.
			ppcMaxDiverId			= 0;
			desktopMaxDiverId		= 0;

			syncDiverList		= new ArrayList();
			ppcDiversNew		= new ArrayList();
			ppcDiversUpdated	= new ArrayList();
			desktopDiversNew	= new ArrayList();
			desktopDiversUpdated= new ArrayList();
		}

		// <summary>
		// Processes all the changes to the Desktop Database from an update from the PocketPC PDA.
		// </summary>
		// <param name="xDoc">Document root to add new dives to</param>
		// <param name="xRoot">Root of the document to add new dives to</param>
		// <param name="results">Results of the transactions are stored here</param>
		// <call>formMain.syncFromWireless</call>
		public void ProcessData(XmlDocument xDoc,XmlNode xRoot,SyncResults results)
		{
			int				diverCnt,ppcId,DesktopId;
			Diver			aDiver;
			XmlNode			xNode,xNodeAdd;
			Diver			oldDiver,newDiver;

			// Process New Divers.  These Divers are added to the
			// Desktop with New IDs and the mapping of PPC to Desktop IDs is stored.
			for(diverCnt=0; diverCnt < ppcDiversNew.Count; diverCnt++)
			{
				// The increment comes before the assignment, so IDs start one above the current
				// maximum. With a maximum of 7, two new PDA divers become 8 and 9. The original
				// PDA ID is kept in ppcId for the result entry and the mapping.
				desktopMaxDiverId++;
				aDiver = (Diver)ppcDiversNew[diverCnt];
				ppcId = aDiver.ID;
				aDiver.ID = desktopMaxDiverId;
				// The true argument is used on this insert path and false on the update paths
				// below.
				if(aDiver.SaveToDatabase(true))
				{
					results.AddResult(true,ppcId,"DiverID:" + ppcId + " DesktopID:" + desktopMaxDiverId,"Diver","Insert","Download");
					// Records the pairing, so the next sync finds this PDA diver in the map and
					// treats it as existing.
					AddSyncEntry(ppcId,aDiver.ID);
				}
				else
					results.AddResult(false,ppcId,"DiverID:" + ppcId + " DesktopID:" + desktopMaxDiverId,"Diver","Insert","Download");
			}

			// Create Divers Element
			xNode = xDoc.CreateNode(XmlNodeType.Element,"divers",null);
			// The output takes the shape divers/new and divers/update under xRoot.
			xRoot.AppendChild(xNode);
			// Create Divers-New Element
			xNodeAdd = xDoc.CreateNode(XmlNodeType.Element,"new",null);
			xNode.AppendChild(xNodeAdd);
			for(diverCnt=0; diverCnt < desktopDiversNew.Count; diverCnt++)
			{
				// Uses the same pre-increment scheme on the PocketPC side: with a PDA maximum of
				// 5, the first desktop-new diver is written as 6.
				ppcMaxDiverId++;
				aDiver	= (Diver)desktopDiversNew[diverCnt];
				if(aDiver.SaveToXML(ppcMaxDiverId,xDoc,xNodeAdd))
					results.AddResult(true,aDiver.ID,"DiverID:" + aDiver.ID + " PPCID:" + ppcMaxDiverId,"Diver","Insert","Upload");
				else
					results.AddResult(false,aDiver.ID,"DiverID:" + aDiver.ID + " PPCID:" + ppcMaxDiverId,"Diver","Insert","Upload");
				// The mapping lets later syncs classify this desktop diver as updated rather than
				// new.
				AddSyncEntry(ppcMaxDiverId,aDiver.ID);
			}
			// Create Divers-Update Element
			xNodeAdd = xDoc.CreateNode(XmlNodeType.Element,"update",null);
			xNode.AppendChild(xNodeAdd);
			for(diverCnt=0; diverCnt < ppcDiversUpdated.Count; diverCnt++)
			{
				newDiver = (Diver)ppcDiversUpdated[diverCnt];
				ppcId = newDiver.ID;
				// Every diver in ppcDiversUpdated was put there because a mapping existed or
				// LoadPPCDivers had just added one, so this lookup finds it.
				DesktopId = GetDesktopId(ppcId);
				// A null result means the desktop did not edit this diver since the last sync, so
				// the PDA version is saved without any comparison.
				oldDiver = FindUpdatedDesktop(DesktopId);
				if(oldDiver == null)
				{
					newDiver.ID = DesktopId;
					if(newDiver.SaveToDatabase(false))
						results.AddResult(true,ppcId,"PPCID:" + ppcId + " DesktopID:" + DesktopId,"Diver","Update","Download");
					else
						results.AddResult(false,ppcId,"PPCID:" + ppcId + " DesktopID:" + DesktopId,"Diver","Update","Download");
				}
				// If the last updated time for the PDA is greater than the Desktop, the PDA version is saved to the Desktop database.
				else if(newDiver.LastUpdated > oldDiver.LastUpdated)
				{
					newDiver.ID = DesktopId;
					if(newDiver.SaveToDatabase(false))
						results.AddResult(true,ppcId,"PPCID:" + ppcId + " DesktopID:" + DesktopId,"Diver","Update","Download");
					else
						results.AddResult(false,ppcId,"PPCID:" + ppcId + " DesktopID:" + DesktopId,"Diver","Update","Download");
					// Removing the desktop copy keeps the final loop from uploading a version that
					// has just been overwritten.
					desktopDiversUpdated.Remove(oldDiver);
				}
				// The Desktop has the more recent update.
				else
				{
					// This branch is also reached when both timestamps are equal, because the test
					// above is strict; the desktop copy is sent under the PDA's ID into the update
					// node.
					if(oldDiver.SaveToXML(ppcId,xDoc,xNodeAdd))
						results.AddResult(true,DesktopId,"DiverID:" + DesktopId + " PPCID:" + ppcId,"Diver","Update","Upload");
					else
						results.AddResult(false,DesktopId,"DiverID:" + DesktopId + " PPCID:" + ppcId,"Diver","Update","Upload");

					desktopDiversUpdated.Remove(oldDiver);
				}
			}
			// All Diver's left in desktopDiversUpdated need to be uploaded
			for(diverCnt=0; diverCnt < desktopDiversUpdated.Count; diverCnt++)
			{
				oldDiver = (Diver)desktopDiversUpdated[diverCnt];
				// These divers were classified as updated because a desktop mapping exists, so the
				// matching PocketPC ID is found here.
				ppcId = GetPocketPCId(oldDiver.ID);
				if(oldDiver.SaveToXML(ppcId,xDoc,xNodeAdd))
					results.AddResult(true,oldDiver.ID,"DiverID:" + oldDiver.ID + " PPCID:" + ppcId,"Diver","Update","Upload");
				else
					results.AddResult(false,oldDiver.ID,"DiverID:" + oldDiver.ID + " PPCID:" + ppcId,"Diver","Update","Upload");
			}
		}

		// <summary>
		// Input is the Desktop DiverID for a match in the divers already updated.
		// </summary>
		private Diver FindUpdatedDesktop(int DesktopId)
		{
			int					diverCnt;
			bool				match = false;
			Diver				aDiver,nothing = null;

			// The match flag ends the scan at the first diver with this desktop ID; the method
			// returns null when there is none.
			for(diverCnt=0; match == false && diverCnt < desktopDiversUpdated.Count; diverCnt++)
			{
				aDiver = (Diver)desktopDiversUpdated[diverCnt];
				if(aDiver.ID == DesktopId)
				{
					nothing = aDiver;
					match = true;
				}
			}
			return nothing;
		}

		// <summary>
		// Will return the DesktopID matching a PocketPCID.  Returns -1 if not found in the list.
		// </summary>
		// <param name="PPCId">PocketPC ID to find the match with the Desktop Database ID's</param>
		// <returns>An integer with the matching DesktopID</returns>
		public int GetDesktopId(int PPCId)
		{
			int			diverCnt;
			bool		match;
			SynchronizeMap	aMap;
			int			returnValue;

			diverCnt = 0;
			match	= false;
			returnValue = -1;
			// Scans until the first match. With the map {(PPC 3, desktop 10)}, an argument of 3
			// returns 10 and an argument of 4 returns -1.
			while(match == false && diverCnt < syncDiverList.Count)
			{
				aMap = (SynchronizeMap)syncDiverList[diverCnt];
				if(aMap.PocketPC == PPCId)
				{
					match = true;
					returnValue = aMap.Desktop;
				}
				diverCnt++;
			}
			return returnValue;
		}

		// <summary>
		// Will return the PocketPCID matching a DesktopID.  Returns -1 if not found in the list.
		// </summary>
		// <param name="DesktopID">Desktop ID to find the match with the PocketPC Database ID's</param>
		// <returns>An integer with the matching PocketPCID</returns>
		public int GetPocketPCId(int DesktopId)
		{
			int			diverCnt;
			bool		match;
			SynchronizeMap	aMap;
			int			returnValue;

			diverCnt = 0;
			match	= false;
			returnValue = -1;
			// This is the mirror of GetDesktopId: it compares the Desktop field and returns the
			// PocketPC field, or -1.
			while(match == false && diverCnt < syncDiverList.Count)
			{
				aMap = (SynchronizeMap)syncDiverList[diverCnt];
				if(aMap.Desktop == DesktopId)
				{
					match = true;
					returnValue = aMap.PocketPC;
				}
				diverCnt++;
			}
			return returnValue;
		}

		// <summary>
		// Adds a mapping of PocketPC and Desktop Diver ID's to the list and stores it in the database.
		// </summary>
		// <param name="ppcId">Diver ID on the PocketPC Side</param>
		// <param name="desktopId">Diver ID on the Desktop Side.</param>
		private void AddSyncEntry(int ppcId,int desktopId)
		{
			string					sqlString;
			SynchronizeMap			aMap;
			OleDbConnection			conn = new OleDbConnection(Connection.logConnection);

			try
			{
				// The in-memory pair is added before the database is opened, so it still serves
				// this run if the insert throws. Any exception is logged and not rethrown.
				aMap = new SynchronizeMap(ppcId,desktopId);
				syncDiverList.Add(aMap);

				// Create and open the database
				conn.Open();

				// The values are positional: desktop ID, then PocketPC ID, then the current time.
				// SynchronizeMap's constructor takes the two IDs in the opposite order.
				sqlString = "INSERT INTO SynchronizeDivers_tab VALUES("
					+ desktopId.ToString() + "," 
					+ ppcId.ToString() + ", '" 
					+ Connection.DateString(DateTime.Now) + "')";

				OleDbCommand myAccessCommand = new OleDbCommand(sqlString,conn);
				myAccessCommand.ExecuteNonQuery();

				conn.Close();
			}
			catch(Exception aSqlExcept)
			{
				Log.LogEntry("Exception:" + aSqlExcept.Message,"SyncDiver","AddSyncEntry");
				Console.WriteLine("Error: {0}", aSqlExcept.ToString());
			}
			finally
			{
				conn.Close();
			}
		}

		// <summary>
		// Read both the Desktop and PocketPC and compare updates
		// </summary>
		// <param name="xmlDiveLogNode">This is the node of the XML document containing information for the dive logs</param>
		// <param name="syncDate">Date of the last syncronize</param> 
		// <param name="results">Results stored here for display on the DesktopSyncronize Form</param>
		public void ProcessDivers(XmlNode xmlDiveLogNode,DateTime syncDate,SyncResults results)
		{

			// Load the divers mapping of Desktop to PPC.  This data is persistent.
			LoadDiversMap();

			// The deletes are resolved through the map as it stood before this sync.
			ProcessDelete(xmlDiveLogNode,results);
			// ProcessDelete removed rows from SynchronizeDivers_tab but not from syncDiverList.
			// Reloading drops those pairs, so a deleted ID is no longer treated as mapped.
			LoadDiversMap();
			// This must run before LoadDesktopDivers. Name matches found here add mappings, which
			// then make the matching desktop diver count as updated instead of new.
			LoadPPCDivers(xmlDiveLogNode);
			LoadDesktopDivers(syncDate);
		}

		// <summary>
		// Loads the map of Desktop and PocketPC from the persistent storage into 
		// syncDiverList
		// </summary>
		private void LoadDiversMap()
		{
			int						desktop,ppc;
			SynchronizeMap			aMap;
			string					selectCommand;
			OleDbConnection			conn = new OleDbConnection(Connection.logConnection);

			// Clearing first means the second call in ProcessDivers replaces the list rather than
			// duplicating entries.
			syncDiverList.Clear();
			try
			{
				conn.Open();
				selectCommand = "SELECT Desktop, PocketPC FROM SynchronizeDivers_tab";
				OleDbCommand myAccessCommand = new OleDbCommand((String) selectCommand, conn);
				OleDbDataReader myAccessReader = myAccessCommand.ExecuteReader();

				while (myAccessReader.Read()) 
				{
					desktop		= myAccessReader.GetInt32(0);
					ppc			= myAccessReader.GetInt32(1);
					// Column 0 is the desktop ID, but the constructor takes the PocketPC ID first.
					aMap		= new SynchronizeMap(ppc,desktop);
					syncDiverList.Add(aMap);
				}
				myAccessReader.Close();
				myAccessReader	= null;
				myAccessCommand	= null;

				conn.Close();
			}
			catch(Exception aSqlExcept)
			{
				Log.LogEntry("Exception:" + aSqlExcept.Message,"SyncDiver","LoadDiversMap");
				Console.WriteLine("Error: {0}", aSqlExcept.ToString());
				throw;
			}
			finally
			{
				conn.Close();
			}
		}

		// <summary>
		// Processes the changes from delete list from the PocketPC.  PocketPC doesn't
		// track deletes.  Any problems here will cause some errors in the syncronization.
		// </summary>
		// <param name="xmlDiveLogNode">Need this to find the delete list</param>
		// <param name="results">Used to display the errors</param>
		private void ProcessDelete(XmlNode xmlDiveLogNode,SyncResults results)
		{
			string				typeString,sqlString;
			int					PPCId;
			int					desktopId;
			// The upload must contain a deletes element, and each delete child needs type and id
			// elements.
			XmlNode				deleteList = xmlDiveLogNode.SelectSingleNode("deletes");
			XmlNode				xNode;
			XmlNodeList			xDeleteList = deleteList.SelectNodes("delete");

			foreach(System.Xml.XmlNode aNode in xDeleteList)
			{
				xNode		= aNode.SelectSingleNode("type");
				typeString	= xNode.InnerText;
				// Only entries typed Diver are handled here.
				if(typeString == "Diver")
				{
					xNode	 = aNode.SelectSingleNode("id");
					PPCId	 = Int32.Parse(xNode.InnerText);
					desktopId= GetDesktopId(PPCId);
					// Didn't return match
					if(desktopId != -1)
					{
						// Delete from the Divers table
						sqlString = "DELETE FROM Divers_tab WHERE DiverID=" + desktopId;
						// Rows are removed in this order: the diver, its map row, its alerts, its
						// emergency contacts and their map rows. All are keyed by the desktop ID.
						Connection.RunStatement(sqlString);
						results.AddResult(true,PPCId,"DiverID:" + PPCId + " DesktopID:" + desktopId,"Diver","Delete","Upload");
						// Delete from the SynchronizeDivers_tab table
						sqlString = "DELETE FROM SynchronizeDivers_tab WHERE Desktop=" + desktopId;
						Connection.RunStatement(sqlString);
						// Delete any alarms the deleted diver set up
						sqlString = "DELETE FROM DiveAlert_tab WHERE DiverId=" + desktopId;
						Connection.RunStatement(sqlString);
						// Delete any emergency contacts
						sqlString = "DELETE FROM Emergency_tab WHERE DiverId=" + desktopId;
						Connection.RunStatement(sqlString);
						// The emergency result is recorded under the PDA diver ID.
						results.AddResult(true,PPCId,"EmergencyID:" + PPCId + " DesktopID:" + desktopId,"Emergency","Delete","Upload");
						sqlString = "DELETE FROM SynchronizeEmergency_tab WHERE Desktop=" + desktopId;
						Connection.RunStatement(sqlString);
					}
				}
			}
		}

		/// <summary>
		/// Loads all the Divers changes from the PDA XML file
		/// </summary>
		/// <param name="xmlDiveLogNode">Primary node in the diverlog XML document</param>
		private void LoadPPCDivers(XmlNode xmlDiveLogNode)
		{
			XmlNode			aNode,aDiversNode;
			XmlNodeList		xDivers;

			// Get the Maximum Divers from the PDA
			XmlNode	xChild		= xmlDiveLogNode["max_diverid"];
			// This value becomes the base from which ProcessData allocates PocketPC IDs for
			// desktop-new divers.
			ppcMaxDiverId	= Int32.Parse(xChild.InnerText);

			// Find valid divers
			aDiversNode		= xmlDiveLogNode["divers"];
			xDivers			= aDiversNode.ChildNodes;
			bool			exists;

			// A missing child element or an unparsable value throws out of this method, since
			// nothing here catches it.
			for(int diverCnt=0; diverCnt < xDivers.Count; diverCnt++)
			{
				exists			= false;
				Diver			aDiver	= new Diver();
				aNode			= xDivers[diverCnt];
				xChild			= aNode["id"];
				aDiver.ID		= Int32.Parse(xChild.InnerText);
				xChild			= aNode["name"];
				aDiver.DiverName	= xChild.InnerText;

				xChild			= aNode["unit"];
				aDiver.Unit		= xChild.InnerText;
				xChild			= aNode["table"];
				aDiver.DefaultTable = xChild.InnerText;
				xChild			= aNode["autocalc"];
				aDiver.AutoCalc	= Boolean.Parse(xChild.InnerText);
				xChild			= aNode["deco"];
				aDiver.Deco		= Boolean.Parse(xChild.InnerText);
				xChild			= aNode["gas"];
				aDiver.Gas		= Boolean.Parse(xChild.InnerText);
				xChild			= aNode["alert"];
				aDiver.Alert	= Int32.Parse(xChild.InnerText);
				xChild			= aNode["alertdays"];
				aDiver.AlertDays= xChild.InnerText;
				xChild			= aNode["alertdaily"];
				aDiver.AlertDaily = Boolean.Parse(xChild.InnerText);
				xChild			= aNode["supportlock"];
				aDiver.SupportLock = Boolean.Parse(xChild.InnerText);
				xChild			= aNode["divetime"];
				aDiver.DiveTime	= xChild.InnerText;
				xChild			= aNode["dives"];
				aDiver.Dives	= xChild.InnerText;
				xChild			= aNode["lastupdated"];
				// This timestamp is compared against the desktop's LastUpdated in ProcessData to
				// pick the winning version.
				aDiver.LastUpdated	= DateTime.Parse(xChild.InnerText);

				// Check to see if this already exists in mapping
				if(CheckPPCDiverExists(aDiver) == true)
					ppcDiversUpdated.Add(aDiver);
				else
				{
					// Need to check to see if it was already added.
					for(int loop=0; loop < formMain.DiverList.Count; loop++)
					{
						Diver		temp = formMain.DiverList.getDiver(loop);
						if(temp.DiverName == aDiver.DiverName)
						{
							AddSyncEntry(aDiver.ID,temp.ID);
							exists	= true;
						}
					}
					if(exists != true)
						ppcDiversNew.Add(aDiver);
					else
						ppcDiversUpdated.Add(aDiver);
				}
			}
		}

		// <summary>
		// Checks to see if the Diver exists already by searching for the PPCIndex
		// </summary>
		// <param name="aDiver">Dive object</param>
		// <returns>Boolean whether the object was found in the list</returns>
		private bool CheckPPCDiverExists(Diver aDiver)
		{
			bool					match;
			int						diverCnt;
			SynchronizeMap			aMap;

			match = false;
			// The flag stops the scan at the first pair with this PocketPC ID.
			for(diverCnt=0; match == false && diverCnt < syncDiverList.Count; diverCnt++)
			{
				aMap = (SynchronizeMap)syncDiverList[diverCnt];
				if(aMap.PocketPC == aDiver.ID)
					match = true;
			}
			return match;
		}

		// <summary>
		// Checks to see if the Diver exists already by searching for the Desktop index
		// </summary>
		// <param name="aDiver">Dive object</param>
		// <returns>Boolean whether the object was found in the list</returns>
		private bool CheckDesktopDiverExists(Diver aDiver)
		{
			bool					match;
			int						diverCnt;
			SynchronizeMap			aMap;

			match = false;
			// The scan matches on the Desktop field of each pair, the counterpart of
			// CheckPPCDiverExists.
			for(diverCnt=0; match == false && diverCnt < syncDiverList.Count; diverCnt++)
			{
				aMap = (SynchronizeMap)syncDiverList[diverCnt];
				if(aMap.Desktop == aDiver.ID)
					match = true;
			}
			return match;
		}

		/// <summary>
		/// Loads all the Divers changed since the last syncronize from the Desktop database
		/// </summary>
		/// <param name="syncDate">Date of the last syncronize from the PDA XML file</param>
		private void LoadDesktopDivers(DateTime syncDate)
		{
			string				selectCommand;
			Diver				aDiver;

			int					diverID;
			string				diverName;

			bool				usePassword;
			string				Password;

			string				unit;
			string				defaultTable;
			bool				autoCalc,deco,gas;
			int					alert;
			string				alertDays;
			bool				alertDaily,supportLock;
			string				diveTime,dives;
			DateTime			lastUpdated;

			OleDbConnection		conn = new OleDbConnection(Connection.logConnection);
			try
			{

				// Create and open the database
				conn.Open();

				// The maximum is read over the whole table, not just over the changed rows, so new
				// desktop IDs never collide.
				selectCommand = "SELECT MAX(DiverId) FROM Divers_tab";
				OleDbCommand myAccessCommand = new OleDbCommand((String) selectCommand, conn);
				OleDbDataReader myAccessReader = myAccessCommand.ExecuteReader();
				myAccessReader.Read();
				desktopMaxDiverId = Connection.getInt(myAccessReader, 0);
				myAccessReader.Close();

				selectCommand	="SELECT DiverId, DiverName, UsePassword, DiverPassword, Unit, DefaultTable, AutoCalc, Deco, Gas, Alert, AlertDays, AlertDaily, SupportLock, DiveTime, Dives, LastUpdated ";
				// Only rows edited after the last sync are loaded; the # marks delimit a date
				// literal in the provider's SQL.
				selectCommand	+="FROM Divers_tab WHERE LastUpdated > #" + Connection.DateString(syncDate) + "#";
				myAccessCommand = new OleDbCommand((String) selectCommand, conn);
				myAccessReader = myAccessCommand.ExecuteReader();

				while(myAccessReader.Read()) 
				{
					diverID			= Connection.getInt(myAccessReader,0);
					diverName		= Connection.getString(myAccessReader,1);

					usePassword		= Connection.getBool(myAccessReader,2);
					Password		= Connection.getString(myAccessReader,3);
					
					unit			= Connection.getString(myAccessReader,4);
					defaultTable	= Connection.getString(myAccessReader,5);
					autoCalc		= Connection.getBool(myAccessReader,6);
					deco			= Connection.getBool(myAccessReader,7);
					gas				= Connection.getBool(myAccessReader,8);
					alert			= Connection.getInt(myAccessReader,9);
					alertDays		= Connection.getString(myAccessReader,10);
					alertDaily		= Connection.getBool(myAccessReader,11);
					supportLock		= Connection.getBool(myAccessReader,12);
					diveTime		= Connection.getString(myAccessReader,13);
					dives			= Connection.getString(myAccessReader,14);
					lastUpdated		= Connection.getDate(myAccessReader,15);

					aDiver			= new Diver(diverID,diverName,usePassword,Password,unit,defaultTable,autoCalc,deco,gas,
												alert,alertDays,alertDaily,supportLock,diveTime,dives,lastUpdated);

					// Need to determine if it's already in the new list as well as already downloaded.
					if(CheckDesktopDiverExists(aDiver) == true)
						desktopDiversUpdated.Add(aDiver);
					else
						desktopDiversNew.Add(aDiver);
					aDiver		= null;
				}
				myAccessReader.Close();

				conn.Close();
			}
			catch(Exception aSqlExcept)
			{
				Log.LogEntry("Exception:" + aSqlExcept.Message,"SyncDiver","LoadDesktopDivers");
				Console.WriteLine("Error: {0}", aSqlExcept.ToString());
				throw;
			}
			finally
			{
				conn.Close();
			}
		}
	}
}
