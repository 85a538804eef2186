/*
 * Represents one row of DivePhotos_tab, a photo path and description attached to a dive, on top of
 * LoadableObject. The Path and Description getters call EnsureLoaded, and their setters set
 * isDirty. doLoad fills the fields from the row, and doSave inserts or updates it depending on
 * isNewObject; both writes stamp the current time.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant {
	/// <summary>
	/// Summary description for Photo.
	/// </summary>
	public class Photo : LoadableObject { 
		private int m_diveId;
		private string m_path; 
		private string m_Description;
        private DateTime m_LastUpdated;

		/// <summary>
		/// Does not call Construct, and DiveId stays 0.
		/// </summary>
		public Photo() {}
		public Photo( int photoId, int aDiveId ) { 
			this.m_diveId = aDiveId;
			Construct(photoId); 
		}
		/// <summary>
		/// DiveId and LastUpdated neither call EnsureLoaded nor set isDirty, so changing only these
		/// does not mark the photo dirty.
		/// </summary>
		public int DiveId {
			get { return m_diveId; }
			set { m_diveId = value; }
		}

		public string Path {
			get { this.EnsureLoaded(); return m_path; }
			set { this.isDirty = true; this.m_path = value; }
		}

		public string Description {
			get { this.EnsureLoaded(); return m_Description; }
			set { this.isDirty = true; this.m_Description = value; }
		}

        public DateTime LastUpdated
        {
            get { return this.m_LastUpdated; }
            set { this.m_LastUpdated = value; }
        }

		protected override void doLoad() {
            OleDbConnection rConn = new OleDbConnection(Connection.logConnection);
			try {
				// create a connection to the db
				rConn.Open();
				// create a SQL query to retrieve the path, description and last update of the photo
				string sqlCommand = "SELECT Path, Description, LastUpdated FROM DivePhotos_tab WHERE ID=" 
					+ this.ID;
				OleDbCommand myCommand = new OleDbCommand(sqlCommand, rConn);
				OleDbDataReader rr = myCommand.ExecuteReader();
				// Assigns through the property setters, so loading sets isDirty. If several rows
				// matched, the last one wins. GetString throws on a NULL Path or Description; the
				// exception is logged, and the later fields stay unread.
				while ( rr.Read() ) {
					this.Path = rr.GetString(0);
					this.Description = rr.GetString(1);
                    this.LastUpdated = Connection.getDate(rr, 2);
				}
				rr.Close();
				rConn.Close();
			} catch(Exception ex) {
				string errMsg = "PhotoID:" + this.ID + " Exception:" + ex.Message;
				Log.LogEntry( errMsg, "Photo", "doLoad" );
				string err= ex.ToString();
			} finally {
				rConn.Close();
			}
		}

		protected override void doSave() {
			if ( this.isNewObject == true ) this.InsertPhoto();
			else this.UpdatePhoto();
		}


		private void InsertPhoto() {
            OleDbConnection rConn = new OleDbConnection(Connection.logConnection);

			try {
				rConn.Open();
				// There is no column list, so the values must follow the table's column order: ID,
				// dive id, path, description, time. The stored time is always DateTime.Now, never
				// the LastUpdated property.
				string sqlQuery = "INSERT INTO DivePhotos_tab VALUES(" + this.ID + ", " 
					+ this.DiveId + ", '" + Connection.SQLFix(this.Path) + "', '" + Connection.SQLFix(this.Description) + "','" 
                    + Connection.DateString(System.DateTime.Now) + "')";
				OleDbCommand myCommand = new OleDbCommand(sqlQuery, rConn);
				myCommand.ExecuteNonQuery();
				rConn.Close(); 
				rConn = null;

			} catch (Exception ex) {
				string errMsg = "PhotoID:" + this.ID + " Exception:" + ex.Message;
				Log.LogEntry( errMsg, "Photo", "InsertPhoto" );
				Console.WriteLine("Error: {0}",
					ex.ToString());
				throw;
			} finally {
				if ( rConn != null ) rConn.Close();
			}
		}


		private void UpdatePhoto() {
			// The dive id is not written, so a changed DiveId is not saved by this statement.
			string sqlUpdate = "UPDATE DivePhotos_tab SET "
				+ "Path = '" + Connection.SQLFix(this.Path) + "', "
				+ "Description = '" + Connection.SQLFix(this.Description) + "', "
                + "LastUpdated = '" + Connection.DateString(System.DateTime.Now) + "'"
				+ " WHERE id = " 
					+ this.ID;

            OleDbConnection rConn = new OleDbConnection(Connection.logConnection);
			try {
				rConn.Open();
				OleDbCommand myCommand = new OleDbCommand(sqlUpdate, rConn);
				myCommand.ExecuteNonQuery();
				rConn.Close(); 
				rConn = null;
			}
			catch (Exception ex)
			{
				string errMsg = "PhotoID:" + this.ID + " Exception:" + ex.Message;
				Log.LogEntry( errMsg, "Photo", "UpdatePhoto" );
				Console.WriteLine("Error: {0}",
					ex.ToString());
			} finally {
				if ( rConn != null ) rConn.Close();
			}
		}
	}
}
