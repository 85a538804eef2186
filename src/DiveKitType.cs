/*
 * Represents one equipment category, a KitTypes_tab row holding an id and a KitType name. The Type
 * getter calls EnsureLoaded, and doLoad runs the base load and then LoadType, which fetches the
 * name by ID. doSave inserts or updates depending on isNewObject. SaveToDatabase makes the same
 * choice from its argument and logs the SQL first. SaveToXML writes a kit_type element holding
 * type_id and type_name.
 */
using System;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant
{

	/// <summary>
	/// Summary description for DiveKitType.
	/// </summary>
	public class DiveKitType : LoadableObject
	{
		protected string m_Type;
		protected int m_Id;

		public DiveKitType()
		{
		}

		/// <summary>
		/// The ID selects the KitTypes_tab row that LoadType reads.
		/// </summary>
		public DiveKitType( int anID) 
		{
			Construct( anID);
		}

		public string Type 
		{
			get 
			{
				EnsureLoaded();
				return m_Type;
			}
			set 
			{
				isDirty = true;
				m_Type = value;
			}
		}

		protected override void doLoad() 
		{
			base.doLoad ();
			
			LoadType();
		}

		/// <summary>
		/// If no row matches, m_Type keeps its prior value, which is null for a fresh object.
		/// Failures are logged with the message and printed to the console.
		/// </summary>
		private void LoadType() 
		{
			OleDbConnection myConnection = null;
			OleDbCommand	myCommand;
			OleDbDataReader myReader;
			
			string sql = "SELECT KitType FROM KitTypes_tab " +
				"WHERE " + "id" + "=" + ID;;

			try
			{
                myConnection = new OleDbConnection(Connection.logConnection);
                myConnection.Open();
				myCommand = new OleDbCommand(sql, myConnection);
				myReader = myCommand.ExecuteReader();
				
				if(myReader.Read()) 
				{
					m_Type = Connection.getString(myReader, 0);
				}
				myReader.Close();
				myConnection.Close();
			}
			catch (Exception ex)
			{
                Log.LogEntry( ex.Message, "DiveKitType", "LoadType");
                Console.WriteLine("Error: {0}",ex.ToString());
			}
			finally
			{
				if (myConnection != null)
					myConnection.Close();
			}
		}

		protected override void doSave() 
		{
			if (isNewObject) 
			{
				InsertKitType();
			} 
			else 
			{
				UpdateKitType();
			}
		}

		private void InsertKitType() 
		{
			try
			{
				string sql;
			
				OleDbConnection myConnection;
				OleDbCommand myCommand;
			
				// Two positional values, id then name, in the column order this statement assumes
				// for KitTypes_tab.
				sql = "INSERT INTO KitTypes_tab VALUES(" + ID + ", '" + 
					Connection.SQLFix(m_Type) + "')"; 

				myConnection = new OleDbConnection(Connection.logConnection);
				try
				{
					myConnection.Open();
					myCommand = new OleDbCommand(sql, myConnection);
					myCommand.ExecuteNonQuery();
				}
				finally
				{
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
                Log.LogEntry( "ID:" + ID, "DiveKitType", "InsertKitType");
                Console.WriteLine("Error: {0}",ex.ToString());
			}
		}

		private void UpdateKitType() 
		{
			try
			{
				string sql;
			
				OleDbConnection myConnection;
				OleDbCommand myCommand;
			
				sql = "UPDATE KitTypes_tab SET KitTYpe='" + Connection.SQLFix(m_Type) + 
					"' WHERE " + "id" + "=" + ID; 

				myConnection = new OleDbConnection(Connection.logConnection);
				try
				{
					myConnection.Open();
					myCommand = new OleDbCommand(sql, myConnection);
					myCommand.ExecuteNonQuery();
				}
				finally
				{
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
                Log.LogEntry( "ID:" + ID, "DiveKitType", "UpdateKitType");
                Console.WriteLine("Error: {0}",ex.ToString());
			}
		}

		/// <summary>
		/// Returns m_Type without calling EnsureLoaded. It gives the name only after something has
		/// loaded it, read Type or set it; before that it returns null.
		/// </summary>
		public override string ToString()
		{
			return m_Type;
		}

		/// <summary>
		/// Exceptions go only to the console here, not to the log. Returns false when the write
		/// failed, otherwise true.
		/// </summary>
		public bool SaveToDatabase(bool isNew)
		{
			string sql;
			OleDbConnection myConnection;
			myConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				
				OleDbCommand myCommand;
				myConnection.Open(); 
				
				if(isNew)
				{
					sql = "INSERT INTO KitTypes_tab VALUES(" + ID + ", '" + 
						Connection.SQLFix(m_Type) + "')";
				}
				else
					{
						sql = "UPDATE KitTypes_tab SET KitType='" + 
							Connection.SQLFix(m_Type) + "' WHERE id=" + 
							ID;
					}
			
				Log.LogEntry ( "SQL: " + sql, "Kit Type", "SaveToDatabase");

				myCommand = new OleDbCommand(sql, myConnection);
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				return true;
			}
			catch (Exception ex)
			{
				Console.WriteLine("Error: {0}",ex.ToString());
				return false;
			}
			finally
			{
				myConnection.Close();
			}
		}

		/// <summary>
		/// An Id of -1 writes the object's own ID as type_id; any other value replaces it. The name
		/// is read through Type, so it is loaded first. The kit_type element is appended only once
		/// complete; on failure the catch logs the ID and nothing is added.
		/// </summary>
		public void SaveToXML(int Id, XmlDocument xDoc, XmlNode xKitTypesNode)
		{
			try
			{
				XmlNode rootNode, mainNode;
				rootNode = xDoc.CreateNode(XmlNodeType.Element, "kit_type", null);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "type_id", null);
				if( Id == -1)
					mainNode.InnerText = ID.ToString();
				else
					mainNode.InnerText = Id.ToString();

				rootNode.AppendChild(mainNode);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "type_name", null);
				mainNode.InnerText = Type;
				rootNode.AppendChild(mainNode);
				xKitTypesNode.AppendChild(rootNode);
			}
			catch
			{
				Log.LogEntry( "ID:" + ID, "DiveKitType", "SaveToXML");
			}
		}

	}
}
