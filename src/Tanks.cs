/*
 * Holds the tanks of one dive and hands out new tank ids. The constructor points the base list at
 * GasMixes_tab rows whose DiveId equals the given dive, ordered by Cylinder, and each loaded id
 * becomes a Tank. A static counter shared by every instance supplies new Cylinder ids, and
 * LoadMaxId seeds it from the table. DeleteTank drops a tank from both the list and the table, and
 * adds a Delete_tab row when the tank had a sync pair.
 */
using System;
using System.Data.OleDb;
using System.Data;

namespace Selmerix.DiveAssistant {
	public class Tanks : LoadableObjectList {
		public Tanks( int diveId ) {
			this.TableName = "GasMixes_tab";
			this.IdColumnName = "Cylinder";
			this.OrderByColumnName = "Cylinder";
			this.restricted = true;
			this.RestrictionColumnName = "DiveId";
			this.RestrictionValue = diveId;
			Construct( diveId );
		}

		protected override LoadableObject CreateNewObject( int anId ) {
			return new Tank( anId, ID );
		}

		/// <summary>
		/// Shared by all Tanks instances. LoadMaxId must run before getNextId, or numbering starts
		/// again from 1. For example, a highest Cylinder of 57 makes the next ids 58 and 59.
		/// </summary>
		protected static int maxId = 0;

		public static int getNextId() {
			maxId++;
			return maxId;
		}

		/// <summary>
		/// An empty table gives NULL, which sets the counter to 0, so the first new id is 1.
		/// Exceptions are not caught here and reach the caller.
		/// </summary>
		public static void LoadMaxId() {
			string sqlstatement = "SELECT Max(Cylinder) " +
				"FROM GasMixes_tab";

			OleDbConnection conn = new OleDbConnection( Connection.logConnection );
			try {
				conn.Open();
				OleDbCommand sqlcmd = new OleDbCommand( sqlstatement, conn );
				OleDbDataReader reader = sqlcmd.ExecuteReader();

				reader.Read();
				if ( reader.IsDBNull( 0 ) )
					maxId = 0;
				else
					maxId = reader.GetInt32( 0 );

				reader.Close();
				conn.Close();
			} finally {
				conn.Close();
			}
		}

		/// <summary>
		/// Returns null only when the list is empty; otherwise i is used as an index exactly as
		/// given.
		/// </summary>
		public Tank getTank( int i ) {
			EnsureLoaded();
			if ( ListContents.Count > 0 )
				return (Tank)ListContents[i];
			return null;
		}

		public Tank getIDTank( int id ) {
			EnsureLoaded();
			int i;
			Tank t = null;
			for ( i = 0; i < Count; i++ ) {
				t = (Tank)ListContents[i];
				if ( t.ID == id )
					return t;
			}
			return null;
		}

		/// <summary>
		/// Removes only the first matching list entry, and the table delete runs even when no entry
		/// matched. The COUNT query comes first so that the PocketPC read and the Delete_tab insert
		/// happen only when a pair exists.
		/// </summary>
		public void DeleteTank( int tankId ) {
			int i;
			Tank tempTank = null;

			//Get the actual object, remove it from the list and delete it.
			for ( i = 0; i < this.Count; i++ ) {
				tempTank = getTank( i );
				if ( tempTank.ID == tankId ) {
					Remove( tempTank );
					tempTank = null;
					break;
				}
			}
			OleDbConnection conn = new OleDbConnection( Connection.logConnection );
			try {
				string sqlstatement;

				//Open the database connection.
				conn.Open();

				//Create the delete statement.
				sqlstatement = "DELETE FROM GasMixes_tab WHERE Cylinder=" + tankId;
				Connection.RunStatement( sqlstatement );

				//Get the count of the matching tank in the synchronize table.
				sqlstatement = "SELECT COUNT(PocketPC) FROM SynchronizeGasMixes_tab WHERE Desktop=" + tankId;
				OleDbDataReader sqlreader = Connection.RunQuery( sqlstatement );
				sqlreader.Read();
				int count = Connection.getInt( sqlreader, 0 );
				sqlreader.Close();

				if ( count > 0 ) {
					//Get the pocket pc id to be sent to the pocket pc for synchronization.
					sqlstatement = "SELECT PocketPC FROM SynchronizeGasMixes_tab WHERE Desktop=" + tankId;
					OleDbCommand sqlcmd = new OleDbCommand( sqlstatement, conn );
					sqlreader = sqlcmd.ExecuteReader();
					sqlreader.Read();
					int ppcId = Connection.getInt( sqlreader, 0 );
					sqlreader.Close();

					//Delete the synchronize record.
					sqlstatement = "DELETE FROM SynchronizeGasMixes_tab WHERE Desktop=" + tankId;
					Connection.RunStatement( sqlstatement );

					//Add the delete record.
					sqlstatement = "INSERT INTO Delete_tab VALUES('Air', " + ppcId + ")";
					Connection.RunStatement( sqlstatement );
				}
				conn.Close();
			} catch ( Exception e ) {
				Console.WriteLine( "Error: {0}", e.ToString() );
			} finally {
				conn.Close();
			}
		}

		// Duplicate from another tanks.
		public void Duplicate( Tanks origTanks ) {
			for ( int ii = 0; ii < origTanks.Count; ii++ ) {
				Tank origTank = origTanks.getTank( ii );
				Tank newTank = new Tank( -1, ID );
				newTank.ProvideNewID( Tanks.getNextId() );
				// Copy the mix And data.
				newTank.N2 = origTank.N2;
				newTank.O2 = origTank.O2;
				newTank.He = origTank.He;
				newTank.PressureEnd = origTank.PressureEnd;
				newTank.PressureStart = origTank.PressureStart;
				newTank.Size = origTank.Size;
				newTank.Save();
				Add( newTank );
			}
		}
	}
}
