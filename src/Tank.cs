/*
 * Represents one tank and gas-mix row of GasMixes_tab, keyed by its Cylinder id and tied to one
 * dive. Property getters call EnsureLoaded before reading a field, while setters only store the
 * value and set isDirty, so assigning a value does not read the row. doLoad fills the fields from
 * the row, and doSave picks an insert or an update from isNewObject. Database failures are logged
 * and the methods return without throwing.
 */
using System;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant {
	public class Tank : LoadableObject {
		/// <summary>
		/// Dive this tank belongs to; only InsertTank writes it.
		/// </summary>
		private int diveId;
		protected string m_Size;
		protected string m_PressureStart;
		protected string m_PressureEnd;
		protected string m_O2;
		protected string m_N2;
		protected string m_He;
		protected DateTime m_LastUpdated;

		public Tank( int tankId, int aDiveId ) {
			diveId = aDiveId;
			Construct( tankId );
		}

		public string Size {
			get {
				EnsureLoaded();
				return m_Size;
			}
			set {
				isDirty  = true;
				m_Size = value;
			}
		}

		public string PressureStart {
			get {
				EnsureLoaded();
				return m_PressureStart;
			}
			set {
				isDirty  = true;
				m_PressureStart = value;
			}
		}

		public string PressureEnd {
			get {
				EnsureLoaded();
				return m_PressureEnd;
			}
			set {
				isDirty  = true;
				m_PressureEnd = value;
			}
		}

		public string O2 {
			get {
				EnsureLoaded();
				return m_O2;
			}
			set {
				isDirty  = true;
				m_O2 = value;
			}
		}

		public string N2 {
			get {
				EnsureLoaded();
				return m_N2;
			}
			set {
				isDirty  = true;
				m_N2 = value;
			}
		}

		public string He {
			get {
				EnsureLoaded();
				return m_He;
			}
			set {
				isDirty  = true;
				m_He = value;
			}
		}

		public DateTime LastUpdated {
			get {
				EnsureLoaded();
				return m_LastUpdated;
			}
			set {
				isDirty  = true;
				m_LastUpdated = value;
			}
		}

		/// <summary>
		/// Selects by Cylinder=ID. When no row matches, the fields keep their current values.
		/// Columns are read by position 0 to 6, in the order of the SELECT list.
		/// </summary>
		protected override void doLoad() {
			string sqlstatement;
			OleDbConnection conn = new OleDbConnection( Connection.logConnection );
			try {
				conn.Open();
				// Load the tank
				sqlstatement = "SELECT TankSize, PressureStart, PressureEnd, O2, N2, He, LastUpdated "
					+ "FROM GasMixes_tab WHERE Cylinder="
					+ ID;
				OleDbCommand sqlcmd = new OleDbCommand( sqlstatement, conn );
				OleDbDataReader reader = sqlcmd.ExecuteReader();
				if ( reader.Read() ) {
					m_Size = Connection.getString( reader, 0 );
					m_PressureStart = Connection.getString( reader, 1 );
					m_PressureEnd = Connection.getString( reader, 2 );
					m_O2 = Connection.getString( reader, 3 );
					m_N2 = Connection.getString( reader, 4 );
					m_He = Connection.getString( reader, 5 );
					m_LastUpdated = Connection.getDate( reader, 6 );
				}
				reader.Close();

				conn.Close();
			} catch ( Exception e ) {
				Log.LogEntry( "Exception:" + e.Message, "Tank", "doLoad" );
			} finally {
				conn.Close();
			}
		}

		/// <summary>
		/// isNewObject decides between InsertTank and UpdateTank; both write the current field
		/// values.
		/// </summary>
		protected override void doSave() {
			if ( isNewObject )
				InsertTank();
			else
				UpdateTank();
		}

		private void InsertTank() {
			string sqlstatement;
			OleDbConnection conn = new OleDbConnection( Connection.logConnection );
			try {
				conn.Open();
				// VALUES is positional, so this order must match the table's column order:
				// Cylinder, dive id, size, start and end pressure, O2, N2, He, last updated. Text
				// values go through Connection.SQLFix, and the date comes through the LastUpdated
				// getter.
				sqlstatement = 
					"INSERT INTO GasMixes_tab VALUES("
					+ ID + ", "
					+ diveId + ", '"
					+ Connection.SQLFix( m_Size ) + "', '"
					+ Connection.SQLFix( m_PressureStart ) + "', '"
					+ Connection.SQLFix( m_PressureEnd ) + "', '"
					+ Connection.SQLFix( m_O2 ) + "', '"
					+ Connection.SQLFix( m_N2 ) + "', '"
					+ Connection.SQLFix( m_He ) + "', '"
					+ Connection.DateString( LastUpdated ) + "')";
				OleDbCommand sqlcmd = new OleDbCommand( sqlstatement, conn );
				sqlcmd.ExecuteNonQuery();
				conn.Close();
				conn = null;
			} catch ( Exception e ) {
				Log.LogEntry( "Exception:" + e.Message, "Tank", "InsertTank" );
				Console.WriteLine( "Error: {0}", e.ToString() );
			} finally {
				if ( conn != null )
					conn.Close();
			}
		}

		private void UpdateTank() {
			// Overwrites every size, pressure and mix column of the row with this Cylinder id. The
			// dive id is left as stored.
			string sqlstatement = "UPDATE GasMixes_tab SET ";
			sqlstatement += " TankSize='" + Connection.SQLFix( m_Size ) + "',";
			sqlstatement += " PressureStart='" + Connection.SQLFix( m_PressureStart ) + "',";
			sqlstatement += " PressureEnd='" + Connection.SQLFix( m_PressureEnd ) + "',";
			sqlstatement += " O2='" + Connection.SQLFix( m_O2 ) + "',";
			sqlstatement += " N2='" + Connection.SQLFix( m_N2 ) + "',";
			sqlstatement += " He='" + Connection.SQLFix( m_He ) + "',";
			sqlstatement += " LastUpdated='" + Connection.DateString( LastUpdated ) + "'";
			sqlstatement += " WHERE Cylinder=" + ID;
			OleDbConnection conn = new OleDbConnection( Connection.logConnection );
			try {
				conn.Open();
				OleDbCommand sqlcmd = new OleDbCommand( sqlstatement, conn );
				sqlcmd.ExecuteNonQuery();
				conn.Close();
				conn = null;
			} catch ( Exception e ) {
				Log.LogEntry( "Exception:" + e.Message, "Tank", "UpdateTank" );
				Console.WriteLine( "Error: {0}", e.ToString() );
			} finally {
				if ( conn != null )
					conn.Close();
			}
		}
	}
}
