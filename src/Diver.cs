/*
 * Represents one diver row of Divers_tab together with the diver's settings, emergency details and
 * qualifications. Getters call EnsureLoaded, which leads to doLoad: LoadBasics reads the row, then
 * the Emergency and Qualifications children are loaded. Setters only store the value and raise
 * isDirty. The children are created in CompleteConstruction, kept on the diver's id through
 * IdChanged, and saved after the diver row in doSave. SaveToDatabase is a second save path where
 * the caller picks insert or update, and SaveToXML exports the settings under a node the caller
 * supplies.
 */
namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for Diver.
	/// </summary>

	using System;
	using System.Data.OleDb;
	using System.Xml;

	public class Diver : LoadableObject
	{

		protected string m_DiverName;
		protected bool b_usePassword;
		protected string m_password;
		protected string m_Unit;
		protected string m_DefaultTable;
		protected bool b_autoCalc;
		protected bool b_deco;
		protected bool b_gas;
		protected int m_alert;
		protected string m_alertDays;
		protected bool b_alertDaily;
		protected bool mSupportLock;
		protected string mDiveTime;
		protected string mDives;

		protected DateTime m_LastUpdated ;

		/// <summary>
		/// Child objects keyed by the diver ID. They exist only after CompleteConstruction, and
		/// IdChanged and LoadDetails dereference them without a check.
		/// </summary>
		protected Qualifications pQualifications ;
		protected Emergency pEmergency ;
		public Diver()
		{
		}

		public Diver(int anID)
		{
			Construct(anID);
		}
		/// <summary>
		/// Builds both children with the current ID after the base step, so they start on the same
		/// id as the diver.
		/// </summary>
		protected override void CompleteConstruction()
		{
			base.CompleteConstruction();
			pEmergency = new Emergency(ID);
			pQualifications = new Qualifications(ID);

		}
		/// <summary>
		/// Forwards the changed ID and isNewObject to both children, which requires
		/// CompleteConstruction to have created them.
		/// </summary>
		protected override void IdChanged()
		{
			pEmergency.ProvideID(ID,isNewObject);
			pQualifications.ProvideID(ID,isNewObject);
		}

		/// <summary>
		/// Fills every field straight from the arguments rather than through the properties, so
		/// these assignments do not raise isDirty.
		/// </summary>
		public Diver(int diverId,
			string diverName,
			bool usePassword,
			string password,
			string unit,
			string defaultTable,
			bool autoCalc,
			bool deco,
			bool gas,
			int alert,
			string alertDays,
			bool alertDaily,
			bool supportLock,
			string diveTime,
			string dives,
			DateTime LastUpdated
			)
		{
			ID = diverId;
			m_DiverName = diverName;
			b_usePassword = usePassword;
			m_password = password;
			m_Unit = unit;
			m_DefaultTable = defaultTable;
			b_autoCalc = autoCalc;
			b_deco = deco;
			b_gas =gas;
			m_alert = alert;
			m_alertDays = alertDays;
			b_alertDaily = alertDaily;
			mDiveTime = diveTime;
			mSupportLock = supportLock;
			mDives = dives;
			m_LastUpdated = LastUpdated;

		}
		/// <summary>
		/// Every getter calls EnsureLoaded before returning its field; every setter sets isDirty
		/// without loading.
		/// </summary>
		public string DiverName
		{
			get
			{
				EnsureLoaded();
				return m_DiverName;
			}
			set
			{
				isDirty = true;
				m_DiverName = value;
			}
		}
		public bool usePassword
		{
			get
			{
				EnsureLoaded();
				return b_usePassword ;
			}
			set
			{
				isDirty = true ;
				b_usePassword = value;
			}
		}
		public string password
		{
			get
			{
				EnsureLoaded();
				return m_password ;
			}
			set
			{
				isDirty = true;
				m_password = value ;
			}
		}

		public string Unit
		{
			get
			{
				EnsureLoaded();
				return m_Unit ;
			}
			set
			{
				isDirty = true;
				m_Unit = value ;
			}
		}
		public string DefaultTable
		{
			get
			{
				EnsureLoaded();
				return m_DefaultTable ;
			}
			set
			{
				isDirty = true;
				m_DefaultTable = value ;
			}
		}
		public bool AutoCalc
		{
			get
			{
				EnsureLoaded();
				return b_autoCalc;
			}
			set
			{
				isDirty = true ;
				b_autoCalc = value ;
			}
		}
		public bool Deco
		{
			get
			{
				EnsureLoaded();
				return b_deco;
			}
			set
			{
				isDirty = true ;
				b_deco = value ;
			}
		}
		public bool Gas
		{
			get
			{
				EnsureLoaded();
				return b_gas;
			}
			set
			{
				isDirty = true ;
				b_gas = value ;
			}
		}
		public int Alert
		{
			get
			{
				EnsureLoaded();
				return m_alert ;
			}
			set
			{
				isDirty = true;
				m_alert = value ;
			}
		}
		public string AlertDays
		{
			get
			{
				EnsureLoaded();
				return m_alertDays ;
			}
			set
			{
				isDirty = true;
				m_alertDays = value ;
			}
		}
		public bool AlertDaily
		{
			get
			{
				EnsureLoaded();
				return  b_alertDaily ;
			}
			set
			{
				isDirty = true;
				b_alertDaily = value ;
			}
		}
			
		public bool SupportLock
		{
			get
			{
				EnsureLoaded();
				return  mSupportLock ;
			}
			set
			{
				isDirty = true;
				mSupportLock = value ;
			}
		}

		public string DiveTime
		{
			get
			{
				EnsureLoaded();
				return mDiveTime ;
			}
			set
			{
				isDirty = true;
				mDiveTime = value ;
			}
		}

		public string Dives
		{
			get
			{
				EnsureLoaded();
				return mDives ;
			}
			set
			{
				isDirty = true;
				mDives = value ;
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
		/// Reads the single row whose DiverId equals ID and maps columns by position, from index 0
		/// for DiverName to index 14 for LastUpdated, in SELECT-list order.
		/// </summary>
		private void LoadBasics() 
		{
			OleDbConnection cn = null;
			OleDbDataReader reader = null;
			string sql = "SELECT DiverName, UsePassword, DiverPassword, Unit, DefaultTable, AutoCalc, Deco, Gas, Alert, AlertDays, AlertDaily, SupportLock, DiveTime, Dives, LastUpdated FROM Divers_tab WHERE DiverId=" + ID;					
				
			try
			{
				cn = new OleDbConnection( Connection.logConnection); 
				cn.Open();
				OleDbCommand cmd = new OleDbCommand(sql,cn);
				reader = cmd.ExecuteReader();
				if (reader.Read())
				{
					// Values go through the property setters, and each of those sets isDirty.
					DiverName = Connection.getString(reader,0);
					usePassword  = Connection.getBool(reader,1);
					password = Connection.getString(reader,2);
					Unit = Connection.getString(reader,3);
					DefaultTable = Connection.getString(reader,4);
					AutoCalc = Connection.getBool(reader,5);
					Deco = Connection.getBool(reader,6);
					Gas  = Connection.getBool(reader,7);
					Alert = Connection.getInt(reader,8);
					AlertDays = Connection.getString(reader,9);
					AlertDaily = Connection.getBool(reader,10);
					SupportLock  = Connection.getBool(reader,11);
					DiveTime = Connection.getString(reader,12);
					Dives = Connection.getString(reader,13);
					LastUpdated  = Connection.getDate(reader,14);

				}
				cn.Close();
			}
			catch(Exception e) 
			{
				// Logs the id with the exception text. Fields assigned before the failure keep
				// their new values.
				Log.LogEntry(
					"DiverID: "+ID+" "+e.ToString()
					,"Diver"
					,"Diver"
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
		/// <summary>
		/// Loads the children after the diver row, each through its own EnsureLoaded.
		/// </summary>
		private void LoadDetails() 
		{
			pEmergency.EnsureLoaded() ;
			pQualifications.EnsureLoaded() ;
		} 
			
		public Emergency EmergencyDetails { get {return pEmergency ; }}
		public Qualifications DiverQualifications 
		{ get { return pQualifications ; } }

		/// <summary>
		/// Writes the diver row first, then saves emergency details and qualifications. InsertDiver
		/// and UpdateDiver log and rethrow their errors, so the children are not saved when the
		/// diver write failed.
		/// </summary>
		protected override void doSave()
		{
			if(isNewObject)
				InsertDiver() ;
			else
				UpdateDiver() ;
			pEmergency.Save() ;
			pQualifications.Save() ;
		}

		private void InsertDiver()
		{
			string sql;
			// Positional INSERT of all seventeen columns. Only id, name, password flag, password
			// and LastUpdated come from the object; the other columns receive fixed literals
			// whatever the fields hold. usePassword, password and LastUpdated are read through
			// their properties, so EnsureLoaded runs before the statement is built.
			sql = "INSERT INTO Divers_tab VALUES(" + ID +", '" + Connection.SQLFix(m_DiverName) + "', "
				+ Connection.Bool2Int(usePassword) + ", '"+Connection.SQLFix(password) +"', "
				+"'metric', '', 0, 1, 0, 0, 0, 7, 1,'"
				+Connection.DateString(LastUpdated) +
				"', 0, '0', '0')";
			OleDbConnection cn = new OleDbConnection( Connection.logConnection); 
			try 
			{
				cn.Open();
				OleDbCommand cmd = new OleDbCommand(sql, cn);
				cmd.ExecuteNonQuery();

				cn.Close();
			}
			catch(Exception e) 
			{
				// Two log entries, first the id and name, then the exception text; the exception
				// is then passed on to the caller.
				Log.LogEntry(
					"ID: "+ID+" Name:"+m_DiverName 
					,"Diver"
					,"InsertDiver"
					);
				Log.LogEntry(e.ToString() ,"Diver","InsertDiver");
				Console.WriteLine ("Error: {0}", e.ToString());
				throw;
			}
			finally
			{
				cn.Close();
			}
		}

		private void UpdateDiver()
		{
			string sql;
			// Rewrites every setting and LastUpdated by DiverId and leaves UsePassword and
			// DiverPassword as stored. Booleans become integers through Bool2Int.
			sql = "UPDATE Divers_tab SET DiverName='" + Connection.SQLFix( m_DiverName) + "', "
				+ "Unit='" + Connection.SQLFix(m_Unit) + "', "
				+ "DefaultTable='" + Connection.SQLFix(m_DefaultTable) + "', "
				+ "AutoCalc=" + Connection.Bool2Int(b_autoCalc ) + ", "
				+ "Deco=" + Connection.Bool2Int(b_deco ) + ", "
				+ "Gas=" + Connection.Bool2Int(b_gas ) + ", "
				+ "Alert=" + m_alert + ", "
				+ "AlertDays='" + Connection.SQLFix(m_alertDays) + "', "
				+ "AlertDaily=" + Connection.Bool2Int(b_alertDaily) + ", "
				+ "SupportLock=" + Connection.Bool2Int(mSupportLock) + ", "
				+ "DiveTime='" + Connection.SQLFix(mDiveTime) + "', "
				+ "Dives='" + Connection.SQLFix(mDives) + "', "
				+ "LastUpdated='"+Connection.DateString(LastUpdated) +"' "
				+ "WHERE DiverId=" + ID;
			
			OleDbConnection cn = new OleDbConnection( Connection.logConnection); 
			try 
			{
				cn.Open();
				OleDbCommand cmd = new OleDbCommand(sql, cn);
				cmd.ExecuteNonQuery();

				cn.Close();
			}
			catch(Exception e) 
			{
				Log.LogEntry(
					"ID: "+ID+" Name:"+m_DiverName 
					,"Diver"
					,"UpdateDiver"
					);
				Log.LogEntry(e.ToString() ,"Diver","UpdateDiver");
				Console.WriteLine ("Error: {0}", e.ToString());
				throw;
			}
			finally
			{
				cn.Close();
			}
		}
		/// <summary>
		/// Ignores isNewObject and the children and writes only the diver row, chosen by isNew.
		/// Returns false if anything throws, true otherwise.
		/// </summary>
		public bool SaveToDatabase(bool isNew)
		{

			string sql = null;
			OleDbConnection cn = new OleDbConnection( Connection.logConnection); 
			try	
			{
				cn.Open();

				if (isNew == true)
				{
					// This INSERT appends booleans with C# bool formatting, which gives True or
					// False instead of a Bool2Int integer. The seventh value is the literal false,
					// and the timestamp is DateTime.Now, not LastUpdated. A null AlertDays throws
					// on ToString, which ends in the catch and a false result.
					sql = "INSERT INTO Divers_tab VALUES(" + ID
						+ ", '" + Connection.SQLFix(m_DiverName) 
						+ "', " + b_usePassword 
						+ ", '" + Connection.SQLFix(m_password) +"', '"
						+ Connection.SQLFix(Unit) + "', '"
						+ Connection.SQLFix(DefaultTable) + "', false, " 
						+ AutoCalc + ", " 
						+ b_deco.ToString()+", "
						+ b_gas.ToString()+", "
						+ Alert+ ", '" 
						+ Connection.SQLFix(AlertDays.ToString()) + "', "
						+ AlertDaily.ToString()+",'" 
						+ Connection.DateString(System.DateTime.Now)
						+ "', " + SupportLock + ", '" 
						+ Connection.SQLFix(DiveTime) + "', '"
						+ Connection.SQLFix (Dives) + "')";
				}
				else
				{
					// Same statement as UpdateDiver, so the password columns stay unchanged on
					// this path too.
					sql = "UPDATE Divers_tab SET DiverName='" + Connection.SQLFix( m_DiverName) + "', "
						+ "Unit='" + Connection.SQLFix(m_Unit) + "', "
						+ "DefaultTable='" + Connection.SQLFix(m_DefaultTable) + "', "
						+ "AutoCalc=" + Connection.Bool2Int(b_autoCalc ) + ", "
						+ "Deco=" + Connection.Bool2Int(b_deco ) + ", "
						+ "Gas=" + Connection.Bool2Int(b_gas ) + ", "
						+ "Alert=" + m_alert + ", "
						+ "AlertDays='" + Connection.SQLFix(m_alertDays) + "', "
						+ "AlertDaily=" + Connection.Bool2Int(b_alertDaily) + ", "
						+ "SupportLock=" + Connection.Bool2Int(mSupportLock) + ", "
						+ "DiveTime='" + Connection.SQLFix(mDiveTime) + "', "
						+ "Dives='" + Connection.SQLFix(mDives) + "', "
						+ "LastUpdated='"+Connection.DateString(LastUpdated) +"' "
						+ "WHERE DiverId=" + ID;
				}
				// For inserts only the fixed text is logged, so the password value never reaches
				// the log. Updates log the full statement, which has no password column.
				Log.LogEntry("SQL: "+ (isNew ? "INSERT INTO Divers_tab" : sql), "Diver", "SaveToDatabase");
				OleDbCommand cmd = new OleDbCommand(sql, cn);
				cmd.ExecuteNonQuery();
				//Close the connection to the database.
				cn.Close();
			}
			catch(Exception e) 
			{
				Log.LogEntry(e.ToString() ,"Diver","SaveToDatabase");
				Log.LogEntry("SQL: "+ (isNew ? "INSERT INTO Divers_tab" : sql), "Diver", "SaveToDatabase");
				Console.WriteLine ("Error: {0}", e.ToString());
				return false ;
			}
			finally
			{
				cn.Close();
			}
			return true ;
		}

		/// <summary>
		/// Goes through the DiverName property, so calling ToString can trigger loading.
		/// </summary>
		public override string ToString()
		{
			return DiverName;
		}

		/// <summary>
		/// Base loading first, then the diver row, then the children; LoadDetails needs the
		/// children that CompleteConstruction created.
		/// </summary>
		protected override void doLoad ()
		{
			base.doLoad();
			LoadBasics() ;
			LoadDetails() ;
		}

		/// <summary>
		/// Exports the in-memory fields without calling EnsureLoaded, so the diver must already be
		/// loaded; the password and its flag are not written. A diverId of -1 keeps the object's
		/// own ID in the id element, and any other value replaces it.
		/// </summary>
		public bool SaveToXML( int diverId, 
			XmlDocument xDoc, 
			XmlNode xDiversNode)
		{
			XmlNode newElement;
			XmlNode newText;

			try 
			{
				newElement = xDoc.CreateNode(XmlNodeType.Element,"diver",null); 
				// The diver element is appended after its children, so on an exception no
				// partial element remains. A null string field such as m_Unit throws on ToString;
				// the exception is logged and the method returns false.

				newText = xDoc.CreateNode(XmlNodeType.Element,"id",null); 
				if (diverId == -1)
					newText.InnerText = ID.ToString(); 
				else
					newText.InnerText = diverId.ToString();
				newElement.AppendChild(newText); 

				newText = xDoc.CreateNode(XmlNodeType.Element,"name",null); 
				newText.InnerText = m_DiverName.ToString(); 
				newElement.AppendChild(newText); 

				newText = xDoc.CreateNode(XmlNodeType.Element,"unit",null); 
				newText.InnerText = m_Unit.ToString(); 
				newElement.AppendChild(newText); 

				newText = xDoc.CreateNode(XmlNodeType.Element,"table",null); 
				newText.InnerText = m_DefaultTable.ToString(); 
				newElement.AppendChild(newText); 

				newText = xDoc.CreateNode(XmlNodeType.Element,"autocalc",null); 
				// bool.ToString writes True or False, so a set flag gives an autocalc element
				// containing True.
				newText.InnerText = b_autoCalc.ToString(); 
				newElement.AppendChild(newText); 

				newText = xDoc.CreateNode(XmlNodeType.Element,"deco",null); 
				newText.InnerText = b_deco.ToString(); 
				newElement.AppendChild(newText); 

				newText = xDoc.CreateNode(XmlNodeType.Element,"gas",null); 
				newText.InnerText = b_gas.ToString(); 
				newElement.AppendChild(newText); 

				newText = xDoc.CreateNode(XmlNodeType.Element,"alert",null); 
				newText.InnerText = m_alert.ToString(); 
				newElement.AppendChild(newText); 
				
				newText = xDoc.CreateNode(XmlNodeType.Element,"alertdays",null); 
				newText.InnerText = m_alertDays.ToString(); 
				newElement.AppendChild(newText); 

				newText = xDoc.CreateNode(XmlNodeType.Element,"alertdaily",null); 
				newText.InnerText = b_alertDaily.ToString(); 
				newElement.AppendChild(newText); 

				newText = xDoc.CreateNode(XmlNodeType.Element,"supportlock",null); 
				newText.InnerText = mSupportLock.ToString(); 
				newElement.AppendChild(newText); 

				newText = xDoc.CreateNode(XmlNodeType.Element,"divetime",null); 
				newText.InnerText = mDiveTime.ToString(); 
				newElement.AppendChild(newText); 

				newText = xDoc.CreateNode(XmlNodeType.Element,"dives",null); 
				newText.InnerText = mDives.ToString(); 
				newElement.AppendChild(newText); 

				// Dates are formatted with Connection.DateString, the same helper the SQL
				// statements use.
				newText = xDoc.CreateNode(XmlNodeType.Element,"lastupdated",null); 
				newText.InnerText = Connection.DateString(m_LastUpdated); 
				newElement.AppendChild(newText); 

				xDiversNode.AppendChild(newElement);

			}
			catch (System.Exception ex) 
			{
				Log.LogEntry(ex.ToString(),"Diver","SaveToXML");
				string s = ex.ToString() ;
				return false ;
			}
			newElement = null;
			newText = null;
			return true ;
		}
	}
}
