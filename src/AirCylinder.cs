/*
 * Holds one gas-mix record for a dive and writes it out in one of two ways. It can insert or
 * update a row of GasMixes_tab, with the caller's flag choosing which. It can also append a mix
 * element under an XML node the caller supplies. Values come in through the constructor or the
 * properties; nothing here reads from the database. Each database save opens its own connection,
 * logs the SQL it runs, and reports failure by returning false rather than throwing.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Xml;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Class that manages Gas mixes for each dive
	/// </summary>
	public class AirCylinder
	{
		int		m_Cylinder;
		int		diveId;
		string	m_tanksize;
		string	m_pressureStart;
		string	m_pressureEnd;
		string	m_O2;
		string	m_N2;
		string	m_He;
		int		m_diveId;
		DateTime m_LastUpdated;

		public AirCylinder()		
		{
		}

		/// <summary>
		/// Inside this constructor the name diveId means the parameter, not the field of the same
		/// name; the value is stored in m_diveId, which the property, the SQL and the XML all read.
		/// </summary>
		public AirCylinder(int CylinderId, int diveId, string tanksize, 
			string pressureStart, string pressureEnd, 
			string O2, string N2, string He, DateTime LastUpdated) 
		{
			m_Cylinder = CylinderId;
			m_diveId = diveId;
			m_tanksize = tanksize;
			m_pressureStart = pressureStart;
			m_pressureEnd = pressureEnd;
			m_O2 = O2;
			m_N2 = N2;
			m_He = He;
			m_LastUpdated = LastUpdated;
		}

		#region Properties
		public int Cylinder 
		{
			get { return m_Cylinder;  }
			set { m_Cylinder = value; }
		}

		public int DiveId 
		{
			get { return m_diveId; }
			set { m_diveId = value; }
		}

		public string TankSize 
		{
			get{  return m_tanksize; }
			set{  m_tanksize = value;}
		}

		public string PressureStart 
		{
			get{  return m_pressureStart; }
			set{  m_pressureStart = value;}
		}

		public string PressureEnd 
		{
			get{  return m_pressureEnd; }
			set{  m_pressureEnd = value;}
		}

		public string O2 
		{
			get{  return m_O2;     }
			set{   m_O2 = value;   }
		}

		public string N2 
		{
			get{  return m_N2;     }
			set{   m_N2 = value; }
		}

		public string He 
		{
			get{  return m_He;     }
			set{   m_He = value; }
		}

		public DateTime LastUpdated
		{
			get{  return m_LastUpdated;     }
			set{   m_LastUpdated = value;  }
		}
		#endregion

		#region Save data
		// SaveToDatabase()
		//
		// Save air cylinder data to the local database
		public bool SaveToDatabase(bool isNew)
		{
			string SQL;
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);
			try 
			{                 
				// Open the database
				conn.Open();
			
				OleDbCommand command;

				// If the cylinder is new then insert otherwise  update
				if(isNew)
				{
					// Cylinder, DiveId and LastUpdated are joined into the SQL text, while the six
					// text columns go through positional ? markers. OleDb binds those markers by
					// order, not by the names given below, so the AddWithValue calls must stay in
					// the same order as the markers in both statements.
					SQL = "INSERT INTO GasMixes_tab (Cylinder, DiveId, TankSize, PressureStart, PressureEnd, O2, N2, He, LastUpdated) " +
						"VALUES(" + m_Cylinder + ", " + m_diveId + ", ?, ?, ?, ?, ?, ?, '" + Connection.DateString(m_LastUpdated)+ "')";
				} 
				else
				{
					// The update matches on Cylinder alone and leaves DiveId as stored, so
					// changing DiveId on an existing mix does not reach the table.
					SQL = "UPDATE GasMixes_tab SET TankSize=?, PressureStart=?, PressureEnd=?, O2=?, N2=?, He=?"
						+ ", LastUpdated='" + Connection.DateString(m_LastUpdated)
						+ "' WHERE Cylinder=" + m_Cylinder;
				}

				// write log
				Log.LogEntry("SQL: "+SQL , "AirCylinders", "SaveCylinder");

				// Execute the command
				command = new OleDbCommand(SQL, conn);
				// Null text fields are sent as empty strings, so this method never writes NULL
				// into these six columns.
				command.Parameters.AddWithValue("@TankSize", m_tanksize ?? "");
				command.Parameters.AddWithValue("@PressureStart", m_pressureStart ?? "");
				command.Parameters.AddWithValue("@PressureEnd", m_pressureEnd ?? "");
				command.Parameters.AddWithValue("@O2", m_O2 ?? "");
				command.Parameters.AddWithValue("@N2", m_N2 ?? "");
				command.Parameters.AddWithValue("@He", m_He ?? "");
				command.ExecuteNonQuery();
		        
	 			// Close the database
				conn.Close();
			} 
			catch(Exception e) 
			{
				// Any failure, including opening the connection, is logged and turned into a false
				// return, so callers learn of errors only through the result.
				Log.LogEntry(e.Message, "AirCylinder", "SaveToDatabase");
				Console.WriteLine("Error: {0}", e.ToString());
				conn.Close();
                return false;
			}
			return true;
		}

		// SaveToXML()
		//
		// Save a gas mix to an XML document
		public bool SaveToXML(int Id, XmlDocument xDoc, XmlNode xGasMixesNode)
		{
			XmlNode	mixnode;
			XmlNode	datanode;

			try 
			{                
				// The mix element is attached to the parent before its children are built, so if a
				// later step throws, a partly filled mix stays in the document.
				mixnode = xDoc.CreateNode(System.Xml.XmlNodeType.Element, "mix", null);
				xGasMixesNode.AppendChild(mixnode);

				datanode = xDoc.CreateNode(XmlNodeType.Element, "id",null);
				// An Id of -1 means export the record's own Cylinder value; any other value
				// replaces it, e.g. Id 3 with Cylinder 7 writes 3.
				if(Id == -1)
				{
					datanode.InnerText = m_Cylinder.ToString();
				}
				else
				{
					datanode.InnerText = Id.ToString();
				}
				mixnode.AppendChild(datanode);

				datanode = xDoc.CreateNode(XmlNodeType.Element, "diveId",null);
				datanode.InnerText = m_diveId.ToString();
				mixnode.AppendChild(datanode);
				
				datanode = xDoc.CreateNode(XmlNodeType.Element, "tank_size",null);
				// ToString on a null text field throws NullReferenceException, which the catch
				// below turns into a false return.
				datanode.InnerText = m_tanksize.ToString();
				mixnode.AppendChild(datanode);
				
				datanode = xDoc.CreateNode(XmlNodeType.Element, "pressure_start",null);
				datanode.InnerText = m_pressureStart.ToString();
				mixnode.AppendChild(datanode);
				
				datanode = xDoc.CreateNode(XmlNodeType.Element, "pressure_end",null);
				datanode.InnerText = m_pressureEnd.ToString();
				mixnode.AppendChild(datanode);

				datanode = xDoc.CreateNode(XmlNodeType.Element, "o2",null);
				datanode.InnerText = m_O2.ToString();
				mixnode.AppendChild(datanode);
				
				datanode = xDoc.CreateNode(XmlNodeType.Element, "n2",null);
				datanode.InnerText = m_N2.ToString();
				mixnode.AppendChild(datanode);
				
				datanode = xDoc.CreateNode(XmlNodeType.Element, "he",null);
				datanode.InnerText = m_He.ToString();
				mixnode.AppendChild(datanode);
				
				datanode = xDoc.CreateNode(XmlNodeType.Element, "lastupdated",null);
				// The date uses Connection.DateString, the same formatting the SQL uses.
				datanode.InnerText = Connection.DateString(m_LastUpdated);
				mixnode.AppendChild(datanode);
			}
			catch(Exception e)
			{
				Log.LogEntry(e.Message, "AirCylinder", "SaveToXML");

				return false;
			}

			// clean up
			mixnode	= null;
			datanode = null;

			return true;
		}
		#endregion
	}
}
