/*
 * Represents a diving training organisation: one DiveOrganisations_tab row keyed by org_id,
 * holding short and full names and a last-updated date, plus its DiveQualifications list. Getters
 * call EnsureLoaded and setters set isDirty; doLoad runs the base load and then LoadOrganisation.
 * Qualifications are added and removed through this object. A deletion goes to
 * DiveQualifications_tab first and to the in-memory list second. Saving uses doSave, chosen by
 * isNewObject, or SaveToDatabase, chosen by its argument, and SaveToXML exports an organisation
 * element.
 */
using System;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant
{

	/// <summary>
	/// Summary description for DiveOrganisation.
	/// </summary>
	public class DiveOrganisation : LoadableObject
	{
		protected string m_ShortName;
		protected string m_FullName;
		protected DateTime m_LastUpdated;
		/// <summary>
		/// Created only by the int constructor. An object from the parameterless constructor has
		/// null here, so the qualification methods throw NullReferenceException on it.
		/// </summary>
		protected DiveQualifications m_Qualifications;

		public DiveOrganisation()
		{
		}

        public DiveOrganisation(int anID)
        {
            Construct(anID);
			m_Qualifications = new DiveQualifications(anID);
        }

		public string ShortName 
		{
			get 
			{
				EnsureLoaded();
				return m_ShortName;
			}
			set 
			{
				isDirty = true;
				m_ShortName = value;
			}
		}

		public string FullName 
		{
			get 
			{
				EnsureLoaded();
				return m_FullName;
			}
			set 
			{
				isDirty = true;
				m_FullName = value;
			}
		}

		public DateTime LastUpdated 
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
		/// Adds to the in-memory list only; no database row is written here.
		/// </summary>
		public void AddQualification( DiveQualification dq)
		{
			//--- Add the Qualification to the list ...
			m_Qualifications.Add(dq);
		}

        /// <summary>
        /// The lookup happens before the DELETE. The list entry is removed only after the DELETE
        /// has succeeded, so memory and database stay in step.
        /// </summary>
        public void DeleteQualification( int id)
        {
            DiveQualification dq = m_Qualifications.getIdQualification( id);
            // Delete from database first ...
            string sql;
			
            OleDbConnection myConnection;
            myConnection = new OleDbConnection(Connection.logConnection);

            sql = "DELETE FROM DiveQualifications_tab " +
                        "WHERE qualificationId=" + id;
			try 
			{
                myConnection.Open();
                OleDbCommand myCommand;
                myCommand = new OleDbCommand(sql, myConnection);
                myCommand.ExecuteNonQuery();
                myConnection.Close();
                m_Qualifications.Remove( dq);
			}
			catch(Exception ex)
			{
                Log.LogEntry( "ID:" + ID, "DiveOrganisation", "DeleteQualification");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				myConnection.Close();
			}
        }

        protected override void doLoad() 
		{
			base.doLoad ();
			
			LoadOrganisation();
		}

		private void LoadOrganisation() 
		{
			OleDbConnection myConnection = null;
			OleDbCommand	myCommand;
			OleDbDataReader myReader;
			
			// The reader indexes below follow this column order: 0 short_name, 1 full_name, 2
			// lastupdated.
			string sql = "SELECT short_name, full_name, lastupdated FROM DiveOrganisations_tab " +
				"WHERE " + "org_id" + "=" + ID;;

			try
			{
                myConnection = new OleDbConnection(Connection.logConnection);
                myConnection.Open();
				myCommand = new OleDbCommand(sql, myConnection);
				myReader = myCommand.ExecuteReader();
				
				if(myReader.Read()) 
				{
					m_ShortName = Connection.getString(myReader, 0);
					m_FullName = Connection.getString(myReader, 1);
					// Assigns through the property rather than the field, so isDirty becomes true
					// every time a row is loaded.
					LastUpdated = Connection.getDate(myReader, 2);
				}
				myConnection.Close();
			}
			catch (Exception ex)
			{
                Log.LogEntry( "ID:" + ID, "DiveOrganisation", "LoadOrganisation");
                Console.WriteLine("Error: {0}",ex.ToString());
			}
			finally
			{
				if (myConnection != null)
					myConnection.Close();
			}
		}

		/// <summary>
		/// Neither accessor calls EnsureLoaded; both read the separately built qualification list.
		/// </summary>
		public int getDiveQualificationCount() 
		{
			return m_Qualifications.Count;
		}

		public DiveQualification getDiveQualification( int i) 
		{
			return m_Qualifications.getQualification(i);
		}

		protected override void doSave() 
		{
			if (isNewObject) 
			{
				InsertOrganisation();
			} 
			else 
			{
				UpdateOrganisation();
			}
		}

        private void InsertOrganisation() 
		{
			string sql;
			
			OleDbConnection myConnection;
			OleDbCommand myCommand;
			
			myConnection = new OleDbConnection(Connection.logConnection);
			// The positional VALUES assume the table order org_id, short_name, full_name,
			// lastupdated. LastUpdated is read through the property, which calls EnsureLoaded.
			sql = "INSERT INTO DiveOrganisations_tab VALUES(" + ID + ", '" + 
				Connection.SQLFix(m_ShortName) + "', '" + Connection.SQLFix(m_FullName) + "', '" + 
				Connection.DateString(LastUpdated) + "')";
			try 
			{
				myConnection.Open();
				myCommand = new OleDbCommand(sql, myConnection);
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch(Exception ex)
			{
                Log.LogEntry( "ID:" + ID + " Shortname:" + m_ShortName, "DiveOrganisation", "InsertOrganisation");
				Console.WriteLine("Error: {0}", ex.ToString());
				throw;
			}
			finally
			{
				myConnection.Close();
			}
		}

        private void UpdateOrganisation() 
		{
			string sql;
			
			OleDbConnection myConnection;
			OleDbCommand myCommand;
			
			myConnection = new OleDbConnection(Connection.logConnection);
			// Matches the row on org_id and writes the stored LastUpdated value, not the current
			// time.
			sql = "UPDATE DiveOrganisations_tab SET short_name='" + 
				Connection.SQLFix(m_ShortName) + "', full_name='" + Connection.SQLFix(m_FullName) + "', LastUpdated='" +
				Connection.DateString(LastUpdated ) + 
				"' WHERE org_id=" + ID;
			
			try 
			{
				myConnection.Open();
				myCommand = new OleDbCommand(sql, myConnection);
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch(Exception ex)
			{
                Log.LogEntry( "ID:" + ID + " Name:" + m_ShortName, "DiveOrganisation", "UpdateOrganisation");
                Console.WriteLine("Error: {0}", ex.ToString());
				throw;
			}
			finally
			{
				myConnection.Close();
			}
		}

		/// <summary>
		/// Loads first, so the stored short name is returned even if no property has been read yet.
		/// </summary>
		public override string ToString()
		{
			EnsureLoaded();
			return m_ShortName;
		}

		/// <summary>
		/// The caller picks INSERT or UPDATE. Both statements write DateTime.Now as the
		/// last-updated value, while m_LastUpdated in memory is left as it was. Failures are logged
		/// with the ID and short name, printed to the console and returned as false.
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
					sql = "INSERT INTO DiveOrganisations_tab VALUES(" + ID.ToString() +
						", '" + Connection.SQLFix(m_ShortName) + "', '" + Connection.SQLFix(m_FullName) + "', '" + 
						Connection.DateString( DateTime.Now) + "')";
				}
				else
					{
						sql = "UPDATE DiveOrganisations_tab SET short_name='" + Connection.SQLFix(m_ShortName) + 
							"', full_name='" + Connection.SQLFix(m_FullName) + "', LastUpdated='" + 
							Connection.DateString( DateTime.Now ) +
							"' WHERE org_id=" + ID.ToString();
					}
			
				Log.LogEntry ( "SQL: " + sql, "Dive Organisations", "SaveToDatabase");

				myCommand = new OleDbCommand(sql, myConnection);
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				return true;
			}
			catch(Exception ex)
			{
                Log.LogEntry( "ID:" + ID + " Name:" + m_ShortName, "DiveOrganisation", "SaveToDatabase");
				Console.WriteLine("Error: {0}", ex.ToString());
				return false;
			}
			finally
			{
				myConnection.Close();
			}
		}

		/// <summary>
		/// An Id of -1 exports the object's own ID as org_id; any other value replaces it. The
		/// fields are loaded first through EnsureLoaded; a name still null then throws in ToString,
		/// and the catch leaves a partly filled organisation element in xDoc.
		/// </summary>
		public void SaveToXML(int Id, XmlDocument xDoc, XmlNode xOrganisationsNode)
		{
			try
			{
				EnsureLoaded();
				XmlNode rootNode, mainNode;
				rootNode = xDoc.CreateNode(XmlNodeType.Element, "organisation", null);
				xOrganisationsNode.AppendChild(rootNode);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "org_id", null);
				if( Id == -1)
					mainNode.InnerText = ID.ToString();
				else
					mainNode.InnerText = Id.ToString();

				rootNode.AppendChild(mainNode);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "short_name", null);
				mainNode.InnerText = m_ShortName.ToString();
				rootNode.AppendChild(mainNode);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "full_name", null);
				mainNode.InnerText = m_FullName.ToString();
				rootNode.AppendChild(mainNode);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "lastupdated", null);
				mainNode.InnerText = Connection.DateString(m_LastUpdated);
				rootNode.AppendChild(mainNode);
			}
			catch(Exception ex)
			{
                Log.LogEntry( "ID:" + ID + " Name:" + m_ShortName, "DiveOrganisation", "SaveToXML");
				string exceptionMessage;
				exceptionMessage = ex.ToString();
			}
		}
	}
}
