/*
 * Reconciles equipment type names between the handheld's XML dive log and the desktop KitTypes_tab
 * table, pairing ids through SynchronizeKitTypes_tab. ProcessKitType loads the pairing, then sorts
 * handheld types and desktop types into new and updated lists according to whether they are
 * paired. ProcessData, called afterwards, inserts or updates desktop rows, writes kit_types/new
 * and kit_types/update XML, and pairs every newly created type. Unlike the GPS sync, there is no
 * delete step and no timestamp comparison, and no outcomes are reported.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for SyncKitType.
	/// </summary>
	public class SyncKitType
	{
		/// <summary>
		/// Holds the id pairings read from the table plus those added during ProcessData.
		/// </summary>
		private ArrayList syncKitTypeList;
		private ArrayList ppcKitTypeNew;
		private ArrayList ppcKitTypeUpdated;
		private ArrayList desktopKitTypeNew;
		private ArrayList desktopKitTypeUpdated;
		/// <summary>
		/// Highest desktop type id. Each new handheld type takes the next value.
		/// </summary>
		private int MaxDesktopTypeId;
		/// <summary>
		/// Highest handheld type id, read from max_kittypeid. Each desktop type sent as new takes
		/// the next value.
		/// </summary>
		private int MaxPPCTypeId;

		public SyncKitType()
		{
			syncKitTypeList = new ArrayList();
			ppcKitTypeNew = new ArrayList();
			ppcKitTypeUpdated = new ArrayList();
			desktopKitTypeNew = new ArrayList();
			desktopKitTypeUpdated = new ArrayList();
			MaxDesktopTypeId = 0;
			MaxPPCTypeId = 0;
		}

		public void ProcessKitType(System.Xml.XmlNode xmlDiveLogNode, DateTime syncDate)
		{
			LoadKitTypeMap();
			LoadPPCKitType(xmlDiveLogNode);
			LoadDesktopKitType(syncDate);
		}

		// Loads a list of kit types that have already been synced to the PPC
		private void LoadKitTypeMap()
		{
			// The list is not cleared first, so the rows read are appended to whatever it already
			// holds.
			int PPCId;
			int DeskId;
			string sqlRequest;
			OleDbConnection myOleDbConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				myOleDbConnection.Open();
				SynchronizeMap mapping;

				sqlRequest = "SELECT Desktop, PocketPC FROM SynchronizeKitTypes_tab";
				OleDbCommand myOleDbCommand = new OleDbCommand(sqlRequest,myOleDbConnection);				
				OleDbDataReader myOleDbDataReader = myOleDbCommand.ExecuteReader();
				
				while (myOleDbDataReader.Read()) 
				{
					DeskId = myOleDbDataReader.GetInt32(0);
					PPCId = myOleDbDataReader.GetInt32(1);

					// The desktop column is read first, but the constructor takes the handheld id
					// first.
					mapping = new SynchronizeMap(PPCId, DeskId);
					syncKitTypeList.Add(mapping);
				}

				myOleDbDataReader.Close();
				myOleDbDataReader = null;
				myOleDbCommand = null;
				myOleDbConnection.Close();

			}
			catch(Exception oError)
			{
				Log.LogEntry("Exception:" + oError.Message,"SyncKitType","LoadKitTypeMap");
				Console.WriteLine("Error: {0}",oError.ToString());
				throw;
			}
			finally
			{
				myOleDbConnection.Close();
			}
		}

		private void LoadPPCKitType(XmlNode xmlDiveLogNode)
		{
			XmlNode xmlKitTypesNode;
			XmlNode xmlKitTypeNode;
			XmlNodeList xmlKitTypesList;
			XmlNode xmlData;
			DiveKitType myPPCKitType;

			XmlNode max_kitTypeId = xmlDiveLogNode["max_kittypeid"];
			// A missing or non-numeric max_kittypeid throws, since no handler is set up here.
			MaxPPCTypeId = int.Parse(max_kitTypeId.InnerText);
			xmlKitTypesNode = xmlDiveLogNode["kit_types"];
			xmlKitTypesList = xmlKitTypesNode.ChildNodes;

			for (int i = 0; i < xmlKitTypesList.Count; i++)
			{
				myPPCKitType = new DiveKitType();
				xmlKitTypeNode = xmlKitTypesList[i];

				// Each kit type entry needs both type_id and type_name children, or reading
				// InnerText throws.
				xmlData = xmlKitTypeNode["type_id"];
				myPPCKitType.ID = int.Parse(xmlData.InnerText);

				xmlData = xmlKitTypeNode["type_name"];
				myPPCKitType.Type = xmlData.InnerText;

				// Paired handheld ids are treated as edits, unpaired ones as new types.
				if(CheckPPCExists((int)myPPCKitType.ID))
				{
					ppcKitTypeUpdated.Add(myPPCKitType);
				}
				else ppcKitTypeNew.Add(myPPCKitType);
			}
		}

		private bool CheckPPCExists(int Id)
		{
			bool exists = false;
			for (int i = 0; i < syncKitTypeList.Count; i++)
			{
				SynchronizeMap mapping = (SynchronizeMap)syncKitTypeList[i];
				if(mapping.PocketPC == Id) exists = true;
			}
			return exists;
		}

		private bool CheckDesktopExists(int Id)
		{
			bool exists = false;
			for (int i = 0; i < syncKitTypeList.Count; i++)
			{
				SynchronizeMap mapping = (SynchronizeMap)syncKitTypeList[i];
				if(mapping.Desktop == Id) exists = true;
			}
			return exists;
		}

		private void LoadDesktopKitType(DateTime syncDate)
		{						
			DiveKitType myDeskKitType;

			string sqlRequest;
			OleDbConnection myOleDbConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				myOleDbConnection.Open();

				sqlRequest = "SELECT MAX(id) FROM KitTypes_tab";
				OleDbCommand myOleDbCommand = new OleDbCommand(sqlRequest,myOleDbConnection);
				OleDbDataReader myOleDbDataReader = myOleDbCommand.ExecuteReader();
				myOleDbDataReader.Read();
				// The current maximum is where desktop ids for new handheld types start.
				MaxDesktopTypeId = Connection.getInt(myOleDbDataReader,0);
				myOleDbDataReader.Close();
				
				// Reads every row, not only recent ones, so each paired desktop type lands in the
				// updated list on every run.
				sqlRequest = "SELECT id, kitType FROM KitTypes_tab";
				myOleDbCommand = new OleDbCommand(sqlRequest,myOleDbConnection);				
				myOleDbDataReader = myOleDbCommand.ExecuteReader();
				
				while (myOleDbDataReader.Read()) 
				{
					myDeskKitType = new DiveKitType();
					myDeskKitType.ID = myOleDbDataReader.GetInt32(0);
					myDeskKitType.Type = myOleDbDataReader.GetString(1);

					// Paired desktop types go to the updated list; unpaired ones are new to the
					// handheld.
					if(CheckDesktopExists(myDeskKitType.ID))
					{
						desktopKitTypeUpdated.Add(myDeskKitType);
					}
					else desktopKitTypeNew.Add(myDeskKitType);

					myDeskKitType = null;
				}
				myOleDbDataReader.Close();
				myOleDbConnection.Close();

			}
			catch(Exception oError)
			{
				Log.LogEntry("Exception:" + oError.Message,"SyncKitType","LoadDesktopKitType");
				Console.WriteLine("Error: {0}",oError.ToString());
				throw;
			}
			finally
			{
				myOleDbConnection.Close();
			}
		}

		/// <summary>
		/// Must follow ProcessKitType, which fills the lists and maximum ids used here. A pairing
		/// is added for each new type that was stored.
		/// </summary>
		public void ProcessData(XmlDocument xDoc, XmlNode xRoot)
		{		
			for (int i=0; i < ppcKitTypeNew.Count; i++)
			{
				// Example: with MAX(id) 12, the first new handheld type becomes desktop id 13.
				MaxDesktopTypeId++;
				DiveKitType PPCKitType = (DiveKitType)ppcKitTypeNew[i];
				int PPCId = PPCKitType.ID;
				PPCKitType.ID = MaxDesktopTypeId;
				
				// A type whose insert failed stays unpaired, so the next sync offers it as new again.
				if (PPCKitType.SaveToDatabase(true))
					AddSyncEntry(PPCId, PPCKitType.ID);
			}

			XmlNode xKitTypes = xDoc.CreateNode(XmlNodeType.Element,"kit_types",null);
			xRoot.AppendChild(xKitTypes);

			XmlNode xNewKits = xDoc.CreateNode(XmlNodeType.Element,"new",null);
			xKitTypes.AppendChild(xNewKits);

			for (int i=0; i < desktopKitTypeNew.Count; i++)
			{
				// Example: with max_kittypeid 5, the first desktop type sent as new gets handheld
				// id 6. DeskKitType.ID stays the desktop id, for the pairing.
				MaxPPCTypeId++;
				DiveKitType DeskKitType = (DiveKitType)desktopKitTypeNew[i];
				DeskKitType.SaveToXML(MaxPPCTypeId, xDoc, xNewKits);

				AddSyncEntry(MaxPPCTypeId, DeskKitType.ID);
			}

			// Updates
			XmlNode xUpdateKitTypes = xDoc.CreateNode(XmlNodeType.Element,"update",null);
			xKitTypes.AppendChild(xUpdateKitTypes);

			// Updates from PPC
			for (int i=0; i < ppcKitTypeUpdated.Count; i++)
			{
				DiveKitType PPCKitType = (DiveKitType)ppcKitTypeUpdated[i];
				int PPCId = PPCKitType.ID;
				int DeskId = GetDesktopId(PPCId);
				DiveKitType deskKitTypeUpdate = this.FindUpdatedDesktop(DeskId);

				// A handheld edit with no desktop entry in the list is saved to the paired desktop
				// row.
				if(deskKitTypeUpdate == null)
				{
					PPCKitType.ID = DeskId;
					PPCKitType.SaveToDatabase(false);
				}
				else
				{
					// When both sides hold the type, the desktop name is sent to the handheld and
					// the handheld edit is not saved. Removing the entry keeps it out of the final
					// loop.
					deskKitTypeUpdate.SaveToXML(PPCId, xDoc, xUpdateKitTypes);
					desktopKitTypeUpdated.Remove(deskKitTypeUpdate);
				}
			}

			// Remaining Desktop Updates to PPC
			for (int i=0; i < desktopKitTypeUpdated.Count; i++)
			{
				// The remaining paired desktop types are each sent as updates under their handheld
				// ids.
				DiveKitType DeskKitType = (DiveKitType)desktopKitTypeUpdated[i];
				int PPCId = this.GetPocketPCId(DeskKitType.ID);
				DeskKitType.SaveToXML(PPCId, xDoc, xUpdateKitTypes);
			}
		}

		/// <summary>
		/// Returns the first updated desktop type with that id, or null.
		/// </summary>
		private DiveKitType FindUpdatedDesktop(int DesktopId)
		{
			int i=0;
			bool found = false;
			DiveKitType KitType;
			DiveKitType foundKitType = null;
			while(!found && i < desktopKitTypeUpdated.Count)
			{
				KitType = (DiveKitType)desktopKitTypeUpdated[i];
				if(KitType.ID == DesktopId)
				{
					foundKitType = KitType;
					found = true;
				}
				i++;
			}
			return foundKitType;
		}

		/// <summary>
		/// Returns the desktop id paired with a handheld id (first match), or -1 when there is
		/// none.
		/// </summary>
		public int GetDesktopId(int PPCId)
		{
			int i=0;
			SynchronizeMap map;
			bool found = false;
			int deskId = -1;
			while(!found && i < syncKitTypeList.Count)
			{
				map = (SynchronizeMap)syncKitTypeList[i];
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
		/// Returns the handheld id paired with a desktop id (first match), or -1 when there is
		/// none.
		/// </summary>
		public int GetPocketPCId(int DesktopId)
		{
			int i=0;
			SynchronizeMap map;
			bool found = false;
			int ppcId = -1;
			while(!found && i < syncKitTypeList.Count)
			{
				map = (SynchronizeMap)syncKitTypeList[i];
				if(map.Desktop == DesktopId)
				{
					found = true;
					ppcId = map.PocketPC;
				}
				i++;
			}
			return ppcId;
		}

		private void AddSyncEntry(int ppcId, int desktopId)
		{
			string sqlRequest;

			OleDbConnection myOleDbConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				// The in-memory pair is added before the insert, so later lookups in this run see
				// it even if the write fails.
				SynchronizeMap map = new SynchronizeMap(ppcId, desktopId);
				syncKitTypeList.Add(map);

				myOleDbConnection.Open();
				// Values follow the table's column order: desktop id, handheld id, then the
				// current time.
				sqlRequest = "INSERT INTO SynchronizeKitTypes_tab VALUES(" + desktopId + "," + ppcId + ", '" + Connection.DateString(DateTime.Now) + "')";
				OleDbCommand myOleDbCommand = new OleDbCommand(sqlRequest,myOleDbConnection);
				myOleDbCommand.ExecuteNonQuery();
				myOleDbConnection.Close();
			}
			catch(Exception oError)
			{
				Log.LogEntry("Exception:" + oError.Message,"SyncKitType","AddSyncEntry");
				Console.WriteLine("Error: {0}",oError.ToString());
				throw;
			}
			finally
			{
				myOleDbConnection.Close();
			}
		}
	}
}
