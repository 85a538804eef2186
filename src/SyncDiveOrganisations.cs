/*
 * Reconciles dive training organisations between the handheld's XML and DiveOrganisations_tab,
 * using SynchronizeOrganisations_tab to pair handheld and desktop org numbers.
 * ProcessOrganisations must run first. It loads the map, the handheld organisations, and the
 * desktop organisations changed after syncDate, splitting each side into new and updated lists.
 * ProcessData then inserts and updates on either side. Conflicting edits go to the copy with the
 * later LastUpdated, and the desktop wins ties. There is no deletion step and no per-record result
 * reporting.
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
	public class SyncDiveOrganisations
	{
		/// <summary>
		/// Pairs of handheld and desktop org numbers. LoadOrganisationsMap fills it without
		/// clearing it first, and AddSyncEntry extends it.
		/// </summary>
		private ArrayList syncOrganisationsList;
		private ArrayList ppcOrganisationsNew;
		private ArrayList ppcOrganisationsUpdated;
		private ArrayList desktopOrganisationsNew;
		private ArrayList desktopOrganisationsUpdated;
		/// <summary>
		/// Highest handheld org number, from max_orgid; new desktop organisations are numbered from
		/// one above it.
		/// </summary>
		private int MaxPPCOrgId;
		/// <summary>
		/// Highest desktop org_id; handheld inserts are numbered from one above it.
		/// </summary>
		private int MaxDesktopOrgId;
		public SyncDiveOrganisations()
		{
			syncOrganisationsList = new ArrayList();
			ppcOrganisationsNew = new ArrayList();
			ppcOrganisationsUpdated = new ArrayList();
			desktopOrganisationsNew = new ArrayList();
			desktopOrganisationsUpdated = new ArrayList();
			MaxPPCOrgId = 0;
			MaxDesktopOrgId =0;
		}
		/// <summary>
		/// Call once per instance before ProcessData. No list is cleared here, so a second call
		/// would add every pair and record again.
		/// </summary>
		public void ProcessOrganisations(XmlNode xmlDiveLogNode,DateTime syncDate)
		{
			// load syncOrganisationsList
			LoadOrganisationsMap();
			
			// load new ppc organisations
			LoadPPCOrganisations(xmlDiveLogNode);
			
			// load desktop modified and new organisations
			LoadDesktopOrganisations(syncDate);
		}

		private void LoadOrganisationsMap()
		{
			int Desktop;
			int PocketPC;
			SynchronizeMap aMap;
			string SQLString;
			
			OleDbConnection aConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				aConnection.Open();

				SQLString = "SELECT Desktop, PocketPC FROM SynchronizeOrganisations_tab";
				OleDbCommand aCommand = new OleDbCommand(SQLString,aConnection);
				OleDbDataReader aReader;
				aReader = aCommand.ExecuteReader();
				while(aReader.Read())
				{
					Desktop = aReader.GetInt32(0);
					PocketPC = aReader.GetInt32(1);
					aMap = new SynchronizeMap(PocketPC, Desktop);
					syncOrganisationsList.Add(aMap);
				}
				aReader.Close();
				aReader = null;
				aCommand = null;

				aConnection.Close();
			}
			catch(Exception anError)
			{
				Log.LogEntry("Exception:" + anError.Message, "SyncDiveOrganisations","LoadOrganisationsMap");
				Console.WriteLine("Error: {0}", anError.ToString());
				throw;
			}
			finally
			{
				aConnection.Close();
			}
		}

		/// <summary>
		/// Reads each organisations child's org_id, short_name, full_name and lastupdated. Mapped
		/// numbers go to the updated list and others to the new list, all still carrying handheld
		/// numbers.
		/// </summary>
		private void LoadPPCOrganisations(XmlNode xmlDiveLogNode)
		{
			XmlNode max_orgidNode;
			XmlNode orgNode;
			XmlNode orgList;
			XmlNodeList orgListChilds;
			XmlNode  aNode;
			XmlNode  innerNode;
			Boolean isNew;
			DiveOrganisation anOrg;

			max_orgidNode = xmlDiveLogNode["max_orgid"];
			MaxPPCOrgId = int.Parse(max_orgidNode.InnerText);

			orgNode = xmlDiveLogNode["organisations"];
			orgListChilds = orgNode.ChildNodes;
			for (int i=0;i<orgListChilds.Count;i++)
			{
				isNew = true;
				anOrg = new DiveOrganisation();
				aNode = orgListChilds[i];
				innerNode = aNode["org_id"];
				anOrg.ID = int.Parse(innerNode.InnerText);
				
				innerNode = aNode["short_name"];
				anOrg.ShortName = innerNode.InnerText;
				
				innerNode = aNode["full_name"];
				anOrg.FullName = innerNode.InnerText;
				
				innerNode = aNode["lastupdated"];
				anOrg.LastUpdated = DateTime.Parse(innerNode.InnerText);

				if (CheckPPCExists(anOrg.ID) == true)
				{
					ppcOrganisationsUpdated.Add(anOrg);
				}
				else
				{
					ppcOrganisationsNew.Add(anOrg);
				}
			}
		}

		/// <summary>
		/// True if any pair has this handheld number; the full list is scanned.
		/// </summary>
		private Boolean CheckPPCExists(int Id)
		{
			Boolean idExists;
			SynchronizeMap aMap;

			idExists = false;
			for (int i=0;i<syncOrganisationsList.Count;i++)
			{
				aMap = (SynchronizeMap)syncOrganisationsList[i];
				if (aMap.PocketPC == Id)
					idExists = true;
			}
			return idExists;
		}

		/// <summary>
		/// True if any pair has this desktop number; the full list is scanned.
		/// </summary>
		private Boolean CheckDesktopExists(int Id)
		{
			Boolean idExists;
			SynchronizeMap aMap;

			idExists = false;
			for (int i=0;i<syncOrganisationsList.Count;i++)
			{
				aMap = (SynchronizeMap)syncOrganisationsList[i];
				if (aMap.Desktop == Id)
					idExists = true;
			}
			return idExists;
		}


		/// <summary>
		/// Reads MAX(org_id), then organisations with LastUpdated strictly after syncDate,
		/// splitting them by whether their desktop number is mapped. Failures are logged and
		/// rethrown.
		/// </summary>
		private void LoadDesktopOrganisations(DateTime syncDate)
		{
			OleDbConnection aConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				DiveOrganisation Organisation;
				string SQLString;
			
				aConnection.Open();

				SQLString = "SELECT MAX(org_id) FROM DiveOrganisations_tab";
				OleDbCommand aCommand = new OleDbCommand(SQLString,aConnection);
				OleDbDataReader aReader;
				aReader = aCommand.ExecuteReader();
				aReader.Read();
				MaxDesktopOrgId = Connection.getInt(aReader,0);
				aReader.Close();

				SQLString = "SELECT org_id, short_name, full_name, LastUpdated "
					+ "FROM DiveOrganisations_tab "
					+ "WHERE LastUpdated > #" + Connection.DateString(syncDate) + "#" ;
				aCommand = new OleDbCommand(SQLString,aConnection);
				aReader = aCommand.ExecuteReader();
				while(aReader.Read())
				{
					Organisation = new DiveOrganisation();
					Organisation.ID = aReader.GetInt32(0);
					Organisation.ShortName = aReader.GetString(1);
					Organisation.FullName = aReader.GetString(2);
					Organisation.LastUpdated = Connection.getDate(aReader,3);
					if (CheckDesktopExists(Organisation.ID) == true)
					{
						desktopOrganisationsUpdated.Add(Organisation);
					}
					else
					{
						desktopOrganisationsNew.Add(Organisation);
					}
					Organisation = null;
				}
				aReader.Close();
				aConnection.Close();
			}
			catch(Exception anError)
			{
				Log.LogEntry("Exception:" + anError.Message,"SyncDiveOrganisations","LoadDesktopOrganisations");
				Console.WriteLine("Error: {0}", anError.ToString());
				throw;
			}
			finally
			{
				aConnection.Close();
			}

		}
		/// <summary>
		/// Saves handheld inserts to the database, appends an organisations element with new and
		/// update children to xRoot, then settles edits. The return values of the save calls are
		/// not used.
		/// </summary>
		public void ProcessData(XmlDocument xDoc, XmlNode xRoot)
		{
			int i=0;

			DiveOrganisation Org;
			// handle desktop new organisations
			for (i=0;i<ppcOrganisationsNew.Count;i++)
			{
				// With MaxDesktopOrgId at 7, the first handheld organisation is saved as 8 and
				// mapped to its old handheld number.
				MaxDesktopOrgId ++;
				Org = (DiveOrganisation) ppcOrganisationsNew[i];
				int newPPCId = Org.ID;
				Org.ID = MaxDesktopOrgId;
				// One whose insert failed stays unpaired, so the next sync offers it as new again.
				if (Org.SaveToDatabase(true))
					AddSyncEntry(newPPCId,Org.ID);
			}
			// generate an xml file with the new ppc organisation details
			XmlNode rootNode;
			XmlNode detailNode;
			rootNode = xDoc.CreateNode(XmlNodeType.Element, "organisations", null);
			xRoot.AppendChild(rootNode); 
			detailNode = xDoc.CreateNode(XmlNodeType.Element, "new", null);
			rootNode.AppendChild(detailNode); 

			for (i=0;i<desktopOrganisationsNew.Count;i++)
			{
				// With max_orgid at 3, the first desktop organisation goes out as handheld 4.
				// Org.ID keeps its desktop number for the map entry.
				MaxPPCOrgId ++;
				Org = (DiveOrganisation) desktopOrganisationsNew[i];
				Org.SaveToXML(MaxPPCOrgId,xDoc,detailNode);
				AddSyncEntry(MaxPPCOrgId,Org.ID);
			}


			// handle updated records
			detailNode = xDoc.CreateNode(XmlNodeType.Element, "update", null);
			rootNode.AppendChild(detailNode); 
			
			// Each mapped handheld edit is compared with the desktop edit of the same pair, if
			// there is one. Compared desktop entries are removed, so the last loop sends only
			// unmatched desktop edits.
			for (i=0;i<ppcOrganisationsUpdated.Count;i++)
			{
				DiveOrganisation ppcOrg = (DiveOrganisation)ppcOrganisationsUpdated[i];
				int PPCID = ppcOrg.ID;
				int DesktopID = GetDesktopId(PPCID);
				DiveOrganisation updatedDesktopOrg = FindUpdatedDesktop(DesktopID);

				if (updatedDesktopOrg == null)
				{
					// organisation not updated in database, save the ppc changes
					ppcOrg.ID = DesktopID;
					ppcOrg.SaveToDatabase(false);
				}
				else if (ppcOrg.LastUpdated > updatedDesktopOrg.LastUpdated)
				{
					// ppc organisation date is latest, save to database
					ppcOrg.ID = DesktopID;
					ppcOrg.SaveToDatabase(false);
					// Removed so the final loop does not overwrite the handheld's newer copy.
					desktopOrganisationsUpdated.Remove(updatedDesktopOrg);
				}
				else
				{
					// desktop organisation date is latest, send to ppc
					updatedDesktopOrg.SaveToXML(PPCID,xDoc,detailNode);
					// Ties also land here. Removing the entry stops the final loop sending it a
					// second time.
					desktopOrganisationsUpdated.Remove(updatedDesktopOrg);
				}
			}
			// handle desktop changes
			for (i=0;i<desktopOrganisationsUpdated.Count;i++)
			{
				DiveOrganisation desktopOrg = (DiveOrganisation)desktopOrganisationsUpdated[i];
				int DesktopID = desktopOrg.ID;
				// -1 if the desktop number has no pair, though this list holds only numbers that
				// were mapped when loaded.
				int PPCID = GetPocketPCId(DesktopID);
				desktopOrg.SaveToXML(PPCID,xDoc,detailNode);
			}
		}


		/// <summary>
		/// First desktop updated entry with this desktop number, or null.
		/// </summary>
		private DiveOrganisation FindUpdatedDesktop(int DesktopId)
		{
			int i=0;
			DiveOrganisation returnOrg;
			DiveOrganisation desktopOrg;
			Boolean notFound;

			notFound = false;
			returnOrg = null;
			while (notFound == false && i < desktopOrganisationsUpdated.Count) 
			{
				desktopOrg = (DiveOrganisation)desktopOrganisationsUpdated[i];
				if (desktopOrg.ID == DesktopId)
				{
					returnOrg = desktopOrg;
					notFound = true;
				}
				i++;
			}
			return returnOrg;
		}

		/// <summary>
		/// First pair with this handheld number, or -1 if none.
		/// </summary>
		public int GetDesktopId(int PPCId)
		{
			int i=0;
			SynchronizeMap aMap;
			Boolean IdExists = false;
			int DesktopId = -1;
			while (IdExists == false && i < syncOrganisationsList.Count) 
			{
				aMap = (SynchronizeMap) syncOrganisationsList[i];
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
		/// First pair with this desktop number, or -1 if none.
		/// </summary>
		public int GetPocketPCId(int DesktopId)
		{
			int i=0;
			SynchronizeMap aMap;
			Boolean IdExists = false;
			int PPCId = -1;
			while (IdExists == false && i < syncOrganisationsList.Count) 
			{
				aMap = (SynchronizeMap) syncOrganisationsList[i];
				if (aMap.Desktop == DesktopId)
				{
					IdExists = true;
					PPCId = aMap.PocketPC;
				}
				i++;
			}
			return PPCId;
		}

		/// <summary>
		/// Records the pair in memory, then inserts desktop number, handheld number and the current
		/// time into the map table. The memory entry stays if the insert fails.
		/// </summary>
		private void AddSyncEntry(int ppcId,int desktopId)
		{
			string SQLString;
			
			OleDbConnection aConnection = new OleDbConnection(Connection.logConnection);
			try
			{

				SynchronizeMap aMap = new SynchronizeMap(ppcId, desktopId);
				syncOrganisationsList.Add(aMap);

				aConnection.Open();

				SQLString = "INSERT INTO SynchronizeOrganisations_tab VALUES(" 
					+ desktopId.ToString() + ","
					+ ppcId.ToString() + ", '"
					+ Connection.DateString(DateTime.Now) + "')";
				OleDbCommand aCommand = new OleDbCommand(SQLString,aConnection);

				aCommand.ExecuteNonQuery();

				aConnection.Close();
			}
			catch(Exception anError)
			{
				Log.LogEntry("Exception:" + anError.Message,"SyncDiveOrganisations","AddSyncEntry");
				Console.WriteLine("Error: {0}", anError.ToString());
			}
			finally
			{
				aConnection.Close();
			}
		}

		/// <summary>
		/// Reads SynchronizeDivers_tab pairs into the same list the organisation lookups scan.
		/// </summary>
		private void LoadDiversMap()
		{
			int Desktop;
			int PocketPC;
			SynchronizeMap aMap;
			string SQLString;
			
			OleDbConnection aConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				aConnection.Open();

				SQLString = "SELECT Desktop, PocketPC FROM SynchronizeDivers_tab";
				OleDbCommand aCommand = new OleDbCommand(SQLString,aConnection);
				OleDbDataReader aReader;
				aReader = aCommand.ExecuteReader();
				while(aReader.Read())
				{
					Desktop = aReader.GetInt32(0);
					PocketPC = aReader.GetInt32(1);
					aMap = new SynchronizeMap(PocketPC, Desktop);
					syncOrganisationsList.Add(aMap);
				}
				aReader.Close();
				aReader = null;
				aCommand = null;

				aConnection.Close();
			}
			catch(Exception anError)
			{
				Log.LogEntry("Exception:" + anError.Message, "SyncDiveOrganisations","LoadDiversMap");
				Console.WriteLine("Error: {0}", anError.ToString());
			}
			finally
			{
				aConnection.Close();
			}
		}

		/// <summary>
		/// Tests the diver's ID against the handheld side of every pair in syncOrganisationsList.
		/// </summary>
		private Boolean CheckPPCDiverExists(Diver aDiver)
		{
			Boolean idExists;
			SynchronizeMap aMap;

			idExists = false;
			for (int i=0;i<syncOrganisationsList.Count;i++)
			{
				aMap = (SynchronizeMap)syncOrganisationsList[i];
				if (aMap.PocketPC == aDiver.ID)
					idExists = true;
			}
			return idExists;
		}

		/// <summary>
		/// Tests the diver's ID against the desktop side of every pair in syncOrganisationsList.
		/// </summary>
		private Boolean CheckDesktopDiverExists(Diver aDiver)
		{
			Boolean idExists;
			SynchronizeMap aMap;

			idExists = false;
			for (int i=0;i<syncOrganisationsList.Count;i++)
			{
				aMap = (SynchronizeMap)syncOrganisationsList[i];
				if (aMap.Desktop == aDiver.ID)
					idExists = true;
			}
			return idExists;
		}
	}
}
