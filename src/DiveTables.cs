/*
 * Reads diving reference tables from an XML file into memory and writes them to the table
 * database, reads their header rows back by id, and lists, finds and deletes them. It also loads,
 * saves and exports dive types kept in the log database. Property getters go through EnsureLoaded,
 * and each doLoad override runs the SELECT for its ID. An imported DiveTable needs Import, then
 * Save, which inserts the header row and passes ID to each sub-table found; Cleanup belongs after
 * that. New ids come from static counters that LoadMaxId seeds from the current maximum in each
 * table.
 */
using System;
using System.Data.OleDb;
using System.Xml;
using System.Collections;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// This class is used to represent a single Dive Table.
	/// </summary>
	public class DiveTable : LoadableObject
	{
		#region members
		private string m_name;
		private string m_unit;
		private string m_version;
		private string m_type;
		/// <summary>
		/// These four flags say which sub-tables exist. importDetails sets a flag when it builds
		/// the matching object, and InsertTable saves a sub-table only when its flag is set.
		/// </summary>
		private bool m_noDeco;
		private bool m_si;
		private bool m_repetitive;
		private bool m_deco;
		/// <summary>
		/// Filled only when the type is "technical", and InsertTable reads it only in that case.
		/// </summary>
		private Technical m_technical;
		private NoDecoTable m_noDecoTable;
		private SurfaceIntervalTable m_SurfaceIntervalTable;
		private RepetitiveDiveTable m_RepetitiveDiveTable;
		private DecoTable m_DecoTable;
		#endregion

		public DiveTable()
		{
		}

		/// <summary>
		/// Binds the object to an existing tableId through Construct; doLoad later reads its row.
		/// </summary>
		public DiveTable(int anID)
		{
			Construct(anID);
		}

		#region Public Methods
		public string Name
		{
			// Every getter in this region goes through EnsureLoaded before returning its field,
			// and every setter marks the object dirty.
			get{ EnsureLoaded();return m_name;}
			set{isDirty=true;m_name=value;}
		}
		public string Unit
		{
			get{ EnsureLoaded();return m_unit;}
			set{isDirty=true;m_unit=value;}
		}
		public string Version
		{
			get{ EnsureLoaded();return m_version;}
			set{isDirty=true;m_version=value;}
		}
		public string Type
		{
			get{ EnsureLoaded();return m_type;}
			set{isDirty=true;m_type=value;}
		}
		public bool NoDeco
		{
			get{ EnsureLoaded();return m_noDeco;}
			set{isDirty=true;m_noDeco=value;}
		}
		public bool SI
		{
			get{ EnsureLoaded();return m_si;}
			set{isDirty=true;m_si=value;}
		}
		public bool Repetitive
		{
			get{ EnsureLoaded();return m_repetitive;}
			set{isDirty=true;m_repetitive=value;}
		}
		public bool Deco
		{
			get{ EnsureLoaded();return m_deco;}
			set{isDirty=true;m_deco=value;}
		}
		#endregion
		#region Database Methods

		protected override void doLoad()
		{
			base.doLoad();
			LoadTable();
		}

		private void LoadTable()
		{
			string SELECT;
			// The column order here is the index order the reads below use, and it matches the
			// positional VALUES in InsertTable. For ID 3 the query ends in WHERE tableId=3.
			SELECT = "SELECT Name, Unit, Version, Type, NoDeco, SI, Repetitive, Deco FROM DiveTables_tab WHERE tableId="
				+ ID;
			OleDbConnection myConnection = null;
			try
			{
				myConnection = new OleDbConnection(Connection.tableConnection);
				myConnection.Open();
				OleDbCommand myCommand = new OleDbCommand(SELECT, myConnection);
				OleDbDataReader myReader = myCommand.ExecuteReader();
				// When no row has this ID the fields keep their previous values. Errors are logged
				// and printed, not thrown.
				if(myReader.Read())
				{
					m_name = Connection.getString(myReader, 0);
					m_unit = Connection.getString(myReader, 1);
					m_version = Connection.getString(myReader, 2);
					m_type = Connection.getString(myReader, 3);
					m_noDeco = Connection.getBool(myReader, 4);
					m_si = Connection.getBool(myReader, 5);
					m_repetitive = Connection.getBool(myReader, 6);
					m_deco = Connection.getBool(myReader, 7);
				}
				myReader.Close();
			}
			catch(Exception e)
			{
				Log.LogEntry(e.Message, "DiveTable","LoadTable");
				Console.WriteLine("Error: {0}",e.ToString());
			}
			finally
			{
				if (myConnection != null)
					myConnection.Close();
			}
		}	

		#endregion

		/// <summary>
		/// Writes only for a new object; for a table read from the database, Save does nothing
		/// here.
		/// </summary>
		protected override void doSave()
		{
			if(isNewObject)
			{
				InsertTable();
			}
		}
		#region Import

		public bool Import(string filename)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs and entities referenced by the file are not fetched.
			doc.XmlResolver = null;
			//Get the file information
			doc.Load(filename);
			//get the dive_table_set node
			XmlNode xmlTableSetNode = doc["dive_table_set"];
			//import the Table
			importDetails(xmlTableSetNode);
			// Always true. A file that cannot be read or parsed throws from Load, and a missing
			// dive_table_set root makes importDetails throw on its first child lookup.
			return true;
		}
		#endregion

		private void InsertTable()
		{
			string sql;
			OleDbConnection Conn1 = null;
			try
			{
				Conn1 = new OleDbConnection(Connection.tableConnection);
				Conn1.Open();
				OleDbCommand myCmd;
				// Values are positional: ID, then the four strings through SQLFix, then the four
				// flags through Bool2Int. This is the same order LoadTable selects them in.
				sql = "INSERT INTO DiveTables_tab VALUES("
					+ ID + ", '"
					+ Connection.SQLFix(m_name) + "', '"
					+ Connection.SQLFix(m_unit) + "', '"
					+ Connection.SQLFix(m_version) + "', '"
					+ Connection.SQLFix(m_type) + "', "
					+ Connection.Bool2Int(m_noDeco) + ", "
					+ Connection.Bool2Int(m_si) + ", "
					+ Connection.Bool2Int(m_repetitive) + ", "
					+ Connection.Bool2Int(m_deco) 
					+ ")";
				myCmd = new OleDbCommand(sql, Conn1);
				myCmd.ExecuteNonQuery();
				// Only technical tables get a Technical_tab row, so m_technical must have been
				// created by importDetails.
				if(m_type == "technical")
				{
					sql="INSERT INTO Technical_tab VALUES("
						+ ID + ", '"
						+ Connection.SQLFix(m_technical.Type) + "', '"
						+ Connection.SQLFix(m_technical.MixO2) + "', '"
						+ Connection.SQLFix(m_technical.MixN2) + "', '"
						+ Connection.SQLFix(m_technical.MixHe) + "')";
					myCmd = new OleDbCommand(sql, Conn1);
					myCmd.ExecuteNonQuery();
				}
			}
			catch(Exception e)
			{
				Log.LogEntry(e.Message, "DiveTable", "InsertTable");
				Console.WriteLine("Error: {0}",e.ToString());
			}
			finally
			{
				if (Conn1 != null)
					Conn1.Close();
			}
			// These calls sit outside the try, so each present sub-table receives ID even if the
			// inserts above failed.
			if(m_noDeco)
			{
				m_noDecoTable.saveTable(ID);
			}
			if(m_si)
			{
				m_SurfaceIntervalTable.saveTable(ID);
			}
			if(m_repetitive)
			{
				m_RepetitiveDiveTable.saveTable(ID);
			}
			if(m_deco)
			{
				m_DecoTable.saveTable(ID);
			}
		}

		public override string ToString()
		{
			// Reads m_name directly rather than through Name, so it does not go through
			// EnsureLoaded.
			return m_name;
		}

		/// <summary>
		/// Expects a type child and a mix child holding oxygen and nitrogen, and a missing element
		/// makes InnerText throw on null. m_technical must already exist, which importDetails
		/// arranges just before the call.
		/// </summary>
		private void loadTechnical(XmlNode xmlTechnicalNode)
		{
		   	//hold the the xmlNode in a temp class xmlNodeTemp
		    XmlNode xmlDecoNodeTemp;		
			//get the child type and assign it to the appropriate string
			xmlDecoNodeTemp = xmlTechnicalNode["type"];
			m_technical.Type = xmlDecoNodeTemp.InnerText;
			//get the child mix node
			XmlNode xmlMixNodeTemp;		
			xmlMixNodeTemp = xmlTechnicalNode["mix"];
			xmlDecoNodeTemp = xmlMixNodeTemp["oxygen"];
			m_technical.MixO2 = xmlDecoNodeTemp.InnerText;
			xmlDecoNodeTemp = xmlMixNodeTemp["nitrogen"];
			m_technical.MixN2 = xmlDecoNodeTemp.InnerText;
		}

		private void importDetails(XmlNode xmlTableSetNode)
		{
			m_noDeco = false;
			m_si = false;
			m_repetitive = false;
			m_deco = false;
		   	//reset the temp strings
			m_name = "";
			m_unit = "";
			m_version = "";
			m_type = "";
			//hold the the xmlNode in a temp class xmlNodeTemp
		    XmlNode xmlDecoNodeTemp;		
			//get the child type and assign it to the appropriate string
			xmlDecoNodeTemp = xmlTableSetNode["name"];
			m_name = xmlDecoNodeTemp.InnerText;
			xmlDecoNodeTemp = null;
			xmlDecoNodeTemp = xmlTableSetNode["type"];
			m_type = xmlDecoNodeTemp.InnerText;
			xmlDecoNodeTemp = null;
			xmlDecoNodeTemp = xmlTableSetNode["unit"];
			m_unit = xmlDecoNodeTemp.InnerText;
			xmlDecoNodeTemp = null;
			xmlDecoNodeTemp = xmlTableSetNode["version"];
			m_version = xmlDecoNodeTemp.InnerText;
			xmlDecoNodeTemp = null;
			//if the type is technical import the technical details
			if(m_type == "technical")
			{
				m_technical = new Technical();
				loadTechnical(xmlTableSetNode["technical"]);
			}
			//import all of the tables tha are child nodes of the table_set
			XmlNodeList xmlDecoNodeListTemp;
			xmlDecoNodeListTemp = xmlTableSetNode.ChildNodes;
			XmlNode childNodeTemp;
			// Only direct children named table are read, and each must have a name child whose
			// text picks the sub-table. Names that match none of the four cases are skipped, and a
			// repeated name replaces the earlier sub-table with the later one.
			foreach (XmlNode childNode in xmlDecoNodeListTemp) 
			{
				if(childNode.Name == "table")
				{
					childNodeTemp = childNode["name"];
					switch (childNodeTemp.InnerText)
					{
						case "No decompression limits":
							m_noDecoTable = new NoDecoTable();
							m_noDecoTable.importNoDeco(childNode);
							m_noDeco=true;
							break;
						case "Surface Interval Credit Table":
							m_SurfaceIntervalTable = new SurfaceIntervalTable();
							m_SurfaceIntervalTable.importSurfaceInterval(childNode);
							m_si = true;
							break;
						case "Repetitive Dive Table":
							m_RepetitiveDiveTable = new RepetitiveDiveTable();
							m_RepetitiveDiveTable.importRepetitiveDiveTable(childNode);
							m_repetitive = true;
							break;
						case "Decompression table":
							m_DecoTable = new DecoTable();
							m_DecoTable.importDecoTable(childNode);
							m_deco=true;
							break;
					}
				}
			}
			xmlDecoNodeTemp = null;
		    xmlDecoNodeListTemp = null;
			childNodeTemp = null;
		}


		/// <summary>
		/// Calls Cleanup on each sub-table that exists and drops the reference, so a second call
		/// does nothing more. Call it only after Save, because InsertTable calls saveTable on every
		/// sub-table whose flag is set.
		/// </summary>
		public void Cleanup()
		{
			if(m_noDecoTable != null)
				m_noDecoTable.Cleanup();
			m_noDecoTable = null;

			if(m_SurfaceIntervalTable != null)
				m_SurfaceIntervalTable.Cleanup();
			m_SurfaceIntervalTable = null;

			if(m_RepetitiveDiveTable != null)
				m_RepetitiveDiveTable.Cleanup();
			m_RepetitiveDiveTable = null;

			if(m_DecoTable != null)
				m_DecoTable.Cleanup();
			m_DecoTable = null;
		}

	}
	#region TablesLoadableObjectList
	/// <summary>
	/// A generic list of LoadableObject rows. LoadList selects the ids from TableName and turns
	/// each one into an object through CreateNewObject. Subclasses set the table and column names
	/// in their constructors.
	/// </summary>
	public class TablesLoadableObjectList : LoadableObject
	{
		protected ArrayList ListContents;
		protected string TableName;
		protected string IdColumnName;
		protected string OrderByColumnName;
		protected string RestrictionColumnName;
		protected int RestrictionValue;

		/// <summary>
		/// When true, LoadList adds WHERE RestrictionColumnName=RestrictionValue.
		/// </summary>
		protected bool restricted = false;

		public TablesLoadableObjectList()
		{
			ListContents = new ArrayList();
		}

		protected override void Construct(int anID)
		{
			base.Construct (anID);
			// A list built through Construct is treated as existing, not new.
			isNewObject = false;
		}

		public void Add(LoadableObject anObject)
		{
			ListContents.Add(anObject);
		}

		public void Remove(LoadableObject anObject)
		{
			ListContents.Remove(anObject);
		}

		public void Clear()
		{
			ListContents.Clear();
		}

		public int Count
		{
			get
			{ 
				// Because Count loads the list first, doSave's loop and the subclass lookups
				// trigger LoadList on first use.
				EnsureLoaded();
				return ListContents.Count;
			}
		}

		protected override void doLoad()
		{
			LoadList();
		}

		protected override void doSave()
		{
			// Saves the list itself, then each element in index order.
			base.doSave();
			for (int loop=0; loop<Count; loop++)
			{
				((LoadableObject)ListContents[loop]).Save();
			}
		}

		/// <summary>
		/// Subclasses return the object for an id. This base version returns null, which LoadList
		/// would add as a null entry.
		/// </summary>
		protected virtual LoadableObject CreateNewObject(int anId)
		{
			// need to override this method
			return null;
		}
		#region Database Methods

		protected void  LoadList()
		{
			// Clearing first keeps a reload from duplicating entries.
			Clear();

			// For DiveTables this builds SELECT tableId FROM DiveTables_tab ORDER BY Name.
			// OrderByColumnName must not be null, since its Length is read.
			string mySelectStatement = "SELECT " + IdColumnName + " FROM " + TableName;

			if (restricted == true)
				mySelectStatement += " WHERE " + RestrictionColumnName + "=" + RestrictionValue;
			if (OrderByColumnName.Length > 0)
				mySelectStatement += " ORDER BY " + OrderByColumnName;

			OleDbConnection myConnection = null;
			try
			{
				myConnection = new OleDbConnection(Connection.tableConnection);
				OleDbCommand myCommand = new OleDbCommand(mySelectStatement, myConnection);
				myConnection.Open();
				OleDbDataReader myReader;
				myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					// Only ids are read here; each object reads its own row later through its
					// doLoad.
					int newID = Connection.getInt(myReader, 0);
					Add(CreateNewObject(newID));
				}
				myReader.Close();
				myConnection.Close();
			}
			catch(Exception e)
			{
				// A failure is logged, and the list keeps the entries read before it.
				Log.LogEntry("Exception:" + e.Message, "TablesLoadableObjectList","LoadList");
			}
			finally
			{
				if (myConnection != null)
					myConnection.Close();
			}
		}
		#endregion
	}
	#endregion

	#region DiveTables
	public class DiveTables : TablesLoadableObjectList
	{
		/// <summary>
		/// Shared by all DiveTables instances. LoadMaxId must run before getNextId, otherwise
		/// numbering starts at 1 and can repeat ids already in DiveTables_tab.
		/// </summary>
		protected  static int maxId = 0;
		/// <summary>
		/// Increments the counter and returns it: after LoadMaxId reads 7, calls return 8, then 9.
		/// Nothing is written to the database, so an id handed out but never saved is simply
		/// skipped.
		/// </summary>
		public static int getNextId()
		{
			maxId++;
			return maxId;
		}
		
		public static void LoadMaxId()
		{
			string mySelectStatement = "SELECT Max(tableId) FROM DiveTables_tab";

			OleDbConnection myConnection = null;
			try
			{
				myConnection = new OleDbConnection(Connection.tableConnection);
				myConnection.Open();
				OleDbCommand myCommand = new OleDbCommand(mySelectStatement, myConnection);
				OleDbDataReader myReader;
				myReader = myCommand.ExecuteReader();
				myReader.Read();
				// Max over an empty table is NULL, which sets the counter to 0 so the first id is
				// 1.
				if (!myReader.IsDBNull(0))
					maxId = myReader.GetInt32(0);
				else
					maxId = 0;
				myReader.Close();
				myConnection.Close();
			}
			catch (Exception e)
			{
				Log.LogEntry(e.Message,"DiveTables","LoadMaxId");
			}
			finally
			{
				if (myConnection != null)
					myConnection.Close();
			}
		}
		
		public DiveTables() 
		{
			TableName = "DiveTables_tab";
			IdColumnName = "tableId";
			OrderByColumnName = "Name";
		}
		
		protected override LoadableObject CreateNewObject(int anId)
		{
			// Each id read by LoadList becomes a DiveTable bound to that id.
			return new DiveTable(anId);
		}
		public DiveTable getTable(int i)
		{
			EnsureLoaded();
			// i is a list position, not a tableId; an out-of-range position throws from ArrayList.
			return (DiveTable) ListContents[i];
		}
		/// <summary>
		/// Linear search by ID that returns null when no table has tableId.
		/// </summary>
		public DiveTable getIdTable(int tableId)
		{
			EnsureLoaded();
			int i;
			DiveTable table=null;
			for (i=0;i<Count;i++)
			{
				table =getTable(i);
				if(table.ID == tableId)
				{	return table;}
			}	
			//no table was found return null
			return null;
		}
		/// <summary>
		/// Two tables count as the same when Name and Unit match exactly, case included. Count
		/// loads the list first, so a list not yet read is checked against the stored tables.
		/// </summary>
		public bool TableExists(DiveTable bTable)
		{
			for (int i=0;i<Count;i++)
			{
				DiveTable table =(DiveTable) ListContents[i] ;
				if( table.Name == bTable.Name && table.Unit == bTable.Unit )
					return true;
			}
			return false;
		}
		#region Database Methods
		// delete from the row in the following tables
		//DiveTables_tab,Technical_tab,noDecoColumn_tab,noDecoRow_tab,noDeco_tab,RDColumn_tab, 
		//RDRow_tab,RD_tab,SIColumn_tab,SIRow_tab,SI_tab,decoColumn_tab,decoRow_tab,decoDepth_tab,deco_tab
		public void DeleteTable(int tableId)
		{
			int i;
			string DELETE;
			OleDbConnection myConnection = null;
			DiveTable osTable=null;
			bool found = false;
			// The loop stops after the first match, which is removed from the in-memory list. The
			// database deletes below run whether or not a match was found.
			for (i=0;(found==false && i<Count);i++)
			{
				osTable =getTable(i);
				if(osTable.ID == tableId)
				{
					Remove(osTable);
					osTable=null;
					found=true;
				}
			}	
			
			try
			{
				// All fifteen deletes share one connection and run in sequence with no
				// transaction. A failure is logged and printed and skips the remaining statements,
				// while rows already deleted stay deleted.
				myConnection = new OleDbConnection(Connection.tableConnection);
				myConnection.Open();
				DELETE = "DELETE FROM DiveTables_tab WHERE tableId=" + tableId;
				OleDbCommand cmdUpdate = new OleDbCommand(DELETE,myConnection);
				cmdUpdate.ExecuteNonQuery();
				DELETE = "DELETE FROM Technical_tab WHERE tableId=" + tableId;
				cmdUpdate = new OleDbCommand(DELETE,myConnection);
				cmdUpdate.ExecuteNonQuery();
				DELETE = "DELETE FROM noDecoColumn_tab WHERE tableId=" + tableId;
				cmdUpdate = new OleDbCommand(DELETE,myConnection);
				cmdUpdate.ExecuteNonQuery();
				DELETE = "DELETE FROM noDecoRow_tab WHERE tableId=" + tableId;
				cmdUpdate = new OleDbCommand(DELETE,myConnection);
				cmdUpdate.ExecuteNonQuery();
				DELETE = "DELETE FROM noDeco_tab WHERE tableId=" + tableId;
				cmdUpdate = new OleDbCommand(DELETE,myConnection);
				cmdUpdate.ExecuteNonQuery();
				DELETE = "DELETE FROM RDColumn_tab WHERE tableId=" + tableId;
				cmdUpdate = new OleDbCommand(DELETE,myConnection);
				cmdUpdate.ExecuteNonQuery();
				DELETE = "DELETE FROM RDRow_tab WHERE tableId=" + tableId;
				cmdUpdate = new OleDbCommand(DELETE,myConnection);
				cmdUpdate.ExecuteNonQuery();
				DELETE = "DELETE FROM RD_tab WHERE tableId=" + tableId;
				cmdUpdate = new OleDbCommand(DELETE,myConnection);
				cmdUpdate.ExecuteNonQuery();
				DELETE = "DELETE FROM SIColumn_tab WHERE tableId=" + tableId;
				cmdUpdate = new OleDbCommand(DELETE,myConnection);
				cmdUpdate.ExecuteNonQuery();
				DELETE = "DELETE FROM SIRow_tab WHERE tableId=" + tableId;
				cmdUpdate = new OleDbCommand(DELETE,myConnection);
				cmdUpdate.ExecuteNonQuery();
				DELETE = "DELETE FROM SI_tab WHERE tableId=" + tableId;
				cmdUpdate = new OleDbCommand(DELETE,myConnection);
				cmdUpdate.ExecuteNonQuery();
				DELETE = "DELETE FROM decoColumn_tab WHERE tableId=" + tableId;
				cmdUpdate = new OleDbCommand(DELETE,myConnection);
				cmdUpdate.ExecuteNonQuery();
				DELETE = "DELETE FROM decoRow_tab WHERE tableId=" + tableId;
				cmdUpdate = new OleDbCommand(DELETE,myConnection);
				cmdUpdate.ExecuteNonQuery();
				DELETE = "DELETE FROM decoDepth_tab WHERE tableId=" + tableId;
				cmdUpdate = new OleDbCommand(DELETE,myConnection);
				cmdUpdate.ExecuteNonQuery();
				DELETE = "DELETE FROM deco_tab WHERE tableId=" + tableId;
				cmdUpdate = new OleDbCommand(DELETE,myConnection);
				cmdUpdate.ExecuteNonQuery();
				myConnection.Close();
			}
			catch(Exception e)
			{
				Log.LogEntry(
					"Table:" + tableId + " Exception:" + 
					e.Message, "DiveTables","DeleteTable");
				Console.WriteLine("Error: {0}",e.ToString());
			}
			finally
			{
				if (myConnection != null)
					myConnection.Close();
			}
		}
		//cycle through all of the tables looking for the matching
		//name and unit if not found return -1
		public int getTableId(string DefaultTable,string Unit)
		{
			// Name and Unit must both match exactly; the first match wins, and -1 means none.
			EnsureLoaded();
			for (int i=0;i<ListContents.Count;i++)
			{
				DiveTable table = getTable(i);
				if(table.Name == DefaultTable && table.Unit == Unit)
				{return table.ID;}
			}	
			return -1;
		}

		#endregion
	}
	#endregion

	/// <summary>
	/// 10/18/07 - Added Load on demand to DiveTypes.
	/// </summary>
	#region DiveType
	public class DiveType : LoadableObject
	{
		#region members
		protected string m_Type;
		protected int m_Id;
		#endregion

		public DiveType()
		{
		}

		/// <summary>
		/// Binds the object to an existing DiveTypes_tab id through Construct; doLoad later reads
		/// its row.
		/// </summary>
		public DiveType(int anID)
		{
			Construct(anID);
		}

		#region Public Methods
		
		public string Type
		{
			get{ EnsureLoaded();return m_Type;}
			set{isDirty=true;m_Type=value;}
		}

		#endregion

		#region Database Methods
		protected override void doLoad()
		{
			base.doLoad();
			LoadType();
		}
		
		
		private void LoadType()
		{
			OleDbConnection myConnection = null;
			// Dive types are read through logConnection, not the tableConnection the dive tables
			// use.
			string SELECT = "SELECT DiveType FROM DiveTypes_tab WHERE id=" + ID;
			try
			{
				myConnection = new OleDbConnection(Connection.logConnection);
				myConnection.Open();
				OleDbCommand myCommand = new OleDbCommand(SELECT, myConnection);
				OleDbDataReader myReader = myCommand.ExecuteReader();
				// If no row has this id, m_Type keeps its previous value.
				if(myReader.Read())
				{
					m_Type = Connection.getString(myReader, 0);
				}
				myReader.Close();
				myConnection.Close();
			}
			catch(Exception e)
			{
				Log.LogEntry(e.Message, "DiveKitType","LoadType");
				Console.WriteLine("Error: {0}",e.ToString());
			}
			finally
			{
				if (myConnection != null)
					myConnection.Close();
			}
		}
		
		
		/// <summary>
		/// Inserts a new dive type; otherwise updates the DiveType column of row ID.
		/// </summary>
		protected override void doSave()
		{
			if(isNewObject)
			{
				InsertDiveType();
			}
			else
			{
				UpdateDiveType();
			}
		}
		private void InsertDiveType()
		{
			string newD;
			OleDbConnection myConnection = null;
			try
			{
				// Values are positional: the id, then the type text through SQLFix.
				newD = "INSERT INTO DiveTypes_tab VALUES("
					+ ID + ", '"
					+ Connection.SQLFix(m_Type) + "')";
				myConnection = new OleDbConnection(Connection.logConnection);
				myConnection.Open();
				OleDbCommand cmdUpdate;
				cmdUpdate = new OleDbCommand(newD, myConnection);
				cmdUpdate.ExecuteNonQuery();
				myConnection.Close();
			}
			catch(Exception e)
			{
				Log.LogEntry("ID:" + ID + " Exception:" + e.Message,"DiveType","InsertType");
				Console.WriteLine("Error: {0}",e.ToString());
			}
			finally
			{
				if (myConnection != null)
					myConnection.Close();
			}
		}
		private void UpdateDiveType()
		{
			string UPDATE;
			OleDbConnection myConnection = null;
			try
			{
				UPDATE =  "UPDATE DiveTypes_tab " +
					"SET DiveType='" + Connection.SQLFix(m_Type) + "' " +
					"WHERE id=" + ID;
				myConnection = new OleDbConnection(Connection.logConnection);
				myConnection.Open();
				OleDbCommand cmdUpdate;
				cmdUpdate = new OleDbCommand(UPDATE, myConnection);
				cmdUpdate.ExecuteNonQuery();
				myConnection.Close();
			}
			catch(Exception e)
			{
				Log.LogEntry("ID:" + ID + " Exception:" + e.Message, "DiveType","UpdateType");
				Console.WriteLine("Error: {0}",e.ToString());
			}
			finally
			{
				if (myConnection != null)
					myConnection.Close();
			}
		}
		#endregion

		public override string ToString()
		{
			return m_Type;
		}
		/// <summary>
		/// Runs the same SQL as InsertDiveType and UpdateDiveType, but the caller chooses insert or
		/// update instead of isNewObject. The statement is logged before it runs, and errors are
		/// only printed to the console.
		/// </summary>
		public void SaveToDatabase(bool isNew)
		{
			string sql;
			OleDbConnection Conn1 = new OleDbConnection(Connection.logConnection);
			try
			{
				Conn1.Open();
				OleDbCommand myCmd;
				if(isNew)
				{
					sql = "INSERT INTO DiveTypes_tab VALUES("
						+ ID + ", '"
						+ Connection.SQLFix(m_Type) + "')";
				}
				else
				{
					sql =	"UPDATE DiveTypes_tab " +
						"SET DiveType='" + Connection.SQLFix(m_Type) + "' " +
						"WHERE id=" + ID;
				}
				// put it in the log file
				Log.LogEntry("SQL: " + sql, "Dive Type","SaveToDatabase");
				myCmd = new OleDbCommand(sql, Conn1);
				myCmd.ExecuteNonQuery();
				Conn1.Close();
			}
			catch(Exception e)
			{
				Console.WriteLine("Error: {0}",e.ToString());
			}
			finally
			{
				Conn1.Close();
			}
		}
		/// <summary>
		/// Appends a dive_type element with type_id and type_name children under xDiveTypesNode. An
		/// Id of -1 keeps the object's own ID; any other value is written instead, so Id 5 on a
		/// type with ID 12 writes 5.
		/// </summary>
		public void SaveToXML(int Id, XmlDocument xDoc, XmlNode xDiveTypesNode)
		{
			XmlNode xDiveTypeNode, xTempNode;
			try
			{
				xDiveTypeNode = xDoc.CreateNode(XmlNodeType.Element, "dive_type", null);
				xDiveTypesNode.AppendChild(xDiveTypeNode);
				xTempNode = xDoc.CreateNode(XmlNodeType.Element, "type_id", null);
				if (Id == -1)
					xTempNode.InnerText = ID.ToString();
				else
					xTempNode.InnerText = Id.ToString();
				xDiveTypeNode.AppendChild(xTempNode);
				xTempNode = xDoc.CreateNode(XmlNodeType.Element, "type_name", null);
				// Reads m_Type directly, not through Type. If it is null, the exception is caught
				// and logged, and the dive_type element already appended keeps only its type_id.
				xTempNode.InnerText = m_Type.ToString();
				xDiveTypeNode.AppendChild(xTempNode);
			}
			catch
			{
				Log.LogEntry("ID:" + ID,"DiveKitType","SaveToXML");    
			}
			xDiveTypeNode = null;
			xTempNode = null;
		}
	}
	#endregion
	
	
	#region DiveTypes
	public class DiveTypes : LoadableObjectList
	{
		/// <summary>
		/// This static counter is separate from DiveTables.maxId, so dive type ids and table ids
		/// are numbered independently.
		/// </summary>
		protected  static int maxId = 0;
		public static int getNextId()
		{
			maxId++;
			return maxId;
		}

		public static void LoadMaxId()
		{
			string mySelectStatement = "SELECT Max(id) FROM DiveTypes_tab";

			OleDbConnection myConnection = null;
			try
			{
				myConnection = new OleDbConnection(Connection.logConnection);
				myConnection.Open();
				OleDbCommand myCommand = new OleDbCommand(mySelectStatement, myConnection);
				OleDbDataReader myReader;
				myReader = myCommand.ExecuteReader();
				myReader.Read();
				// An empty table yields NULL and resets the counter to 0, so the first id is 1.
				if (myReader.IsDBNull(0))
					maxId = 0;
				else maxId= myReader.GetInt32(0);
				myReader.Close();
				myConnection.Close();
			}
			catch (Exception e)
			{
				Log.LogEntry(e.ToString(),"DiveKitTypes","LoadMaxId");
			}
			finally
			{
				if (myConnection != null)
					myConnection.Close();
			}
		}
		


		public DiveTypes() 
		{
			// Names DiveTypes_tab, its id column and the DiveType ordering column for the base
			// list.
			TableName = "DiveTypes_tab";
			IdColumnName = "id";
			OrderByColumnName = "DiveType";
		}

		/// <summary>
		/// i is a position in the list, not an id.
		/// </summary>
		public DiveType getDiveType(int i)
		{
			EnsureLoaded();
			return (DiveType) ListContents[i];
		}

		protected override LoadableObject CreateNewObject(int anId)
		{
			return new DiveType(anId);
		}
		
		/// <summary>
		/// Linear search by ID that returns null when no dive type has orgId.
		/// </summary>
		public DiveType getIdDiveType(int orgId)
		{
			EnsureLoaded();
			int i;
			DiveType DTemp = null;
			for (i=0;i<Count;i++)
			{
				DTemp =getDiveType(i);
				if(DTemp.ID == orgId)
				{	return DTemp;}
			}	
			return null;
		}
	}
	#endregion

}
