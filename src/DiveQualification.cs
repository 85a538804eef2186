/*
 * Represents one row of DiveQualifications_tab and moves it between the database and XML. Property
 * getters call EnsureLoaded, so the row is read on first access through doLoad and
 * LoadQualification; setters only store the value and raise isDirty. Saving goes through doSave,
 * which picks INSERT or UPDATE from isNewObject, or through SaveToDatabase, where the caller
 * chooses. SaveToXML appends the fields as child elements under a node the caller supplies.
 */
namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for DiveQualification.
	/// </summary>
	using System;
	using System.Data.OleDb;
	using System.Xml;

	public class DiveQualification : LoadableObject
	{
		/// <summary>
		/// The SQL builders and SaveToXML read these fields directly. The exception is LastUpdated
		/// in the SQL, which is read through its property and so through EnsureLoaded.
		/// </summary>
		protected int m_OrgId;
		protected string m_QualificationName;
		protected int m_QualificationLevel;
		protected System.DateTime m_LastUpdated;

		public DiveQualification() 
		{
		}

		public DiveQualification(int anID)
		{
			Construct(anID);
		}
		public int OrganisationId
		{
			get
			{
				EnsureLoaded();
				return m_OrgId;
			}
			set
			{
				isDirty = true;
				m_OrgId = value;
			}
		}
		public int QualificationLevel
		{
			get
			{
				EnsureLoaded();
				return m_QualificationLevel;
			}
			set
			{
				isDirty = true;
				m_QualificationLevel = value;
			}
		}
		public string QualificationName
		{
			get
			{
				EnsureLoaded();
				return m_QualificationName;
			}
			set
			{
				isDirty = true;
				m_QualificationName = value;
			}
		}
		public System.DateTime LastUpdated
		{
			get
			{
				EnsureLoaded();
				return m_LastUpdated;
			}
			set
			{
				isDirty = true;
				m_LastUpdated = value;
			}
		}
		/// <summary>
		/// Runs base loading first, then fills the fields from the row whose qualificationId equals
		/// ID.
		/// </summary>
		protected override void doLoad ()
		{
			base.doLoad();
			LoadQualification();
		}

		private void LoadQualification()
		{
			OleDbConnection cn = null;
			OleDbDataReader reader = null;
			string sql = "SELECT org_id, qualification_level, qualification_name, lastupdated " +
				"FROM DiveQualifications_tab " +
				"WHERE qualificationId=" + ID;					


			try
			{
				cn = new OleDbConnection( Connection.logConnection); 
				cn.Open();
				OleDbCommand cmd = new OleDbCommand(sql,cn);
				reader = cmd.ExecuteReader();
				// If no row matches, the fields keep their current values and nothing is reported.
				if (reader.Read())
				{
					m_OrgId = Connection.getInt(reader,0);
					m_QualificationLevel = Connection.getInt(reader,1);
					m_QualificationName = Connection.getString(reader,2);
					m_LastUpdated = Connection.getDate(reader,3);

				}
				//Close the connection to the database.
				cn.Close();
			}
			catch(Exception e) 
			{
				// Only the ID is logged and the exception text goes to the console; fields already
				// read keep their values.
				Log.LogEntry(
					"ID:"+ID
					,"DiveQualification"
					,"LoadQualification"
					);
				Console.WriteLine ("Error: {0}", e.ToString());
			}
			finally
			{
				if (reader != null)
					reader.Close();
				if (cn != null)
					cn.Close();
			}
		}
		protected override void doSave()
		{
			if(isNewObject)
				InsertQualification();
			else
				UpdateQualification();
		}
		private void InsertQualification()
		{
			string sql;
			OleDbConnection cn = new OleDbConnection( Connection.logConnection); 
			// VALUES has no column list, so the order must match the table: id, org_id, level,
			// name, lastupdated. The name goes through SQLFix and is quoted.
			sql = "INSERT INTO DiveQualifications_tab VALUES(" 
				+ ID 			+ ", " 
				+ m_OrgId 				+ ", "
				+ m_QualificationLevel	+ ", '"
				+ Connection.SQLFix(m_QualificationName)+ "', '"
				+ Connection.DateString(LastUpdated) +"')";
			try 
			{
				cn.Open();
				OleDbCommand cmd = new OleDbCommand(sql, cn);
				cmd.ExecuteNonQuery();

				cn.Close();
			}
			catch(Exception e) 
			{
				Console.WriteLine ("Error: {0}", e.ToString());
				throw;
			}
			finally
			{
				cn.Close();
			}
		}
		private void UpdateQualification()
		{
			string sql;
			OleDbConnection cn = new OleDbConnection( Connection.logConnection); 
			// Rewrites every column except the id, org_id included, so this path can move a
			// qualification to another organisation.
			sql = "UPDATE DiveQualifications_tab SET org_id="

				+ m_OrgId
				+ ", qualification_level="
				+ m_QualificationLevel
				+ ", qualification_name='"
				+ Connection.SQLFix(m_QualificationName)+"', "
				+ "LastUpdated='"+Connection.DateString(LastUpdated)
				+"' WHERE qualificationId="
				+ ID;
			try 
			{
				cn.Open();
				OleDbCommand cmd = new OleDbCommand(sql, cn);
				cmd.ExecuteNonQuery();

				cn.Close();
			}
			catch(Exception e) 
			{
				Console.WriteLine ("Error: {0}", e.ToString());
				throw;
			}
			finally
			{
				cn.Close();
			}
		}


		public override string ToString()
		{
			return QualificationName;
		}


		/// <summary>
		/// Ignores isNewObject: isNew chooses INSERT or UPDATE. Unlike UpdateQualification, its
		/// UPDATE leaves org_id as stored. Returns false when the statement failed.
		/// </summary>
		public bool SaveToDatabase(bool isNew)
		{
			string sql;
			OleDbConnection cn = new OleDbConnection( Connection.logConnection); 
			try	
			{
				cn.Open();

				if (isNew == true)
				{
					sql = "INSERT INTO DiveQualifications_tab VALUES(" 
						+ ID	+ ", " 
						+ m_OrgId 				+ ", "
						+ m_QualificationLevel	+ ", '"
						+ Connection.SQLFix(m_QualificationName)+ "', '"
						+ Connection.DateString(LastUpdated) +"')";
				}
				else
				{
					sql = "UPDATE DiveQualifications_tab SET qualification_level="
						+ m_QualificationLevel
						+ ", qualification_name='"
						+ Connection.SQLFix(m_QualificationName)+"', "
						+ "LastUpdated='"+Connection.DateString(LastUpdated)
						+"' WHERE qualificationid=" + ID;

				}
				// The full statement is logged before it runs, in both cases.
				Log.LogEntry("SQL: "+ sql, "Dive Qualifications", "SaveToDatabase");
				OleDbCommand cmd = new OleDbCommand(sql, cn);
				cmd.ExecuteNonQuery();
				//Close the connection to the database.
				cn.Close();
				return true;
			}
			catch(Exception e) 
			{
				Console.WriteLine ("Error: {0}", e.ToString());
				return false;
			}
			finally
			{
				cn.Close();
			}
		}

	
		/// <summary>
		/// An Id of -1 exports the object's own ID; any other value replaces it. For example, Id 5
		/// gives a qualification_id element containing 5, whatever ID holds.
		/// </summary>
		public void SaveToXML(int Id, XmlDocument xDoc, XmlNode xQualificationsNode)
		{
			XmlNode newElement;
			XmlNode newText;

			try
			{
				newElement = xDoc.CreateNode(XmlNodeType.Element,"qualification",null); 
				// The qualification element is attached before its children, so if a later step
				// throws, the partial element stays in the document.
				xQualificationsNode.AppendChild(newElement);

				newText = xDoc.CreateNode(XmlNodeType.Element,"qualification_id",null); 
				if (Id == -1)
					newText.InnerText = ID.ToString(); 
				else
					newText.InnerText = Id.ToString();
				newElement.AppendChild(newText); 
				
				newText = xDoc.CreateNode(XmlNodeType.Element,"org_id",null); 
				newText.InnerText = m_OrgId.ToString(); 
				newElement.AppendChild(newText); 

				newText = xDoc.CreateNode(XmlNodeType.Element,"qualification_level",null); 
				newText.InnerText = m_QualificationLevel.ToString(); 
				newElement.AppendChild(newText); 

				newText = xDoc.CreateNode(XmlNodeType.Element,"qualification_name",null); 
				// A null name makes ToString throw; the catch swallows the exception and the
				// element is left incomplete.
				newText.InnerText = m_QualificationName.ToString(); 
				newElement.AppendChild(newText); 

				newText = xDoc.CreateNode(XmlNodeType.Element,"lastupdated",null); 
				newText.InnerText = Connection.DateString(m_LastUpdated); 
				newElement.AppendChild(newText); 

			}
			catch (System.Exception ex) 
			{
				string s = ex.ToString() ;
			}
			newElement = null;
			newText = null;
		}


	}
}
