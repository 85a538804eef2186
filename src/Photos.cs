/*
 * Holds the photos attached to one dive and keeps them in step with the DivePhotos_tab table. The
 * list is filled lazily by its base class: every accessor calls EnsureLoaded first. New photo ids
 * come from a counter shared by all instances, which LoadMaxId must seed from the table before
 * getNextId is used.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb; 

namespace Selmerix.DiveAssistant
{
	public class Photos : LoadableObjectList
	{
		public Photos()
		{
		}

		/// <summary>
		/// Limits the base list to rows whose DiveId equals this dive, ordered by Id.
		/// </summary>
		public Photos(int diveId)
		{
			TableName = "DivePhotos_tab";
			IdColumnName = "Id";
			OrderByColumnName = "Id";
			restricted = true;
			RestrictionColumnName = "DiveId";
			RestrictionValue = diveId;
			Construct(diveId);			
		}

		/// <summary>
		/// Shared by every Photos instance, so ids handed out stay unique across dives within one
		/// run.
		/// </summary>
		protected static int maxId = 0;
		/// <summary>
		/// Assumes LoadMaxId ran first: if the table's largest Id is 7, the next call returns 8.
		/// </summary>
		public static int getNextId()
		{
			maxId++;
			return maxId;
		}

		/// <summary>
		/// An empty table makes Max return NULL, so the counter starts at 0 and the first id is 1.
		/// On any failure the counter keeps its previous value and the error is only logged.
		/// </summary>
		public static void LoadMaxId()
		{
			string sqlString = "SELECT Max(id) FROM DivePhotos_tab";
			OleDbConnection conn = null;
			OleDbDataReader reader = null;
			try
			{
				conn = new OleDbConnection(Connection.logConnection);
				conn.Open();
				OleDbCommand cmd = new OleDbCommand(sqlString, conn);
				reader = cmd.ExecuteReader();
				reader.Read();
				if (reader.IsDBNull(0))
					maxId = 0;
				else
					maxId = reader.GetInt32(0);
				reader.Close();
				conn.Close();
			}
			catch (Exception ex)
			{
				Log.LogEntry("Exception:"+ex.Message, "Photos", "LoadMaxId");
			}
			finally
			{
				if (reader != null)
					reader.Close();
				if (conn != null)
					conn.Close();
			}
		}

		/// <summary>
		/// Builds each photo from its row Id, passing this list's ID as the second argument.
		/// </summary>
		protected override LoadableObject CreateNewObject(int anId)
		{
			return new Photo(anId, this.ID);
		}
		
		/// <summary>
		/// Delete a picture from the list and from the Db
		/// </summary>
		public void DeletePhoto(int photoId)
		{			
			// The found flag ends the loop right after the removal, so the shift in indexes caused
			// by Remove never skips an item. The database row is deleted even when the photo was
			// not in the list.
			int i;
			string sqlString;
			Photo aPhoto = null;
			bool found = false;
			//remove from the database first
			OleDbConnection myconn = new OleDbConnection(Connection.logConnection);
			try
			{
				myconn.Open();

				sqlString = "DELETE FROM DivePhotos_tab WHERE Id=" + photoId;
				OleDbCommand fileDelete = new OleDbCommand(sqlString, myconn);
				fileDelete.ExecuteNonQuery();				
				myconn.Close();
			}
			catch (Exception e)
			{
				Log.LogEntry("PhototID:" + photoId + " Exception:" + e.Message, "Photos", "DeletePhoto");
				Console.WriteLine("Error: {0}", e.ToString());
				return;
			}
			finally
			{
				myconn.Close();
			}
			//then remove from the picture list
			for(i=0; ((!found) && (i < Count)); i++)
			{
				aPhoto = getPhoto(i);
				if (aPhoto.ID==photoId)
				{					
					Remove(aPhoto);
					aPhoto = null;
					found = true;
				}
			}
		}

		/// <summary>
		/// Return a single picture from the set by index
		/// </summary>
		public Photo getPhoto(int i) 
		{ 
			// Returns null when the list is empty; any other index out of range is left to the
			// list to reject.
			EnsureLoaded();
			if ( ListContents.Count > 0 )
				return (Photo)ListContents[i];
			else
				return null; 
		}
		/// <summary>
		/// Linear search by Id that returns the first match, or null when none matches.
		/// </summary>
		public Photo getIDPhoto(int id) 
		{ 
			EnsureLoaded();
			int i;
			Photo aPhoto=null;
			for(i=0; i < Count ; i++)
			{
				aPhoto = (Photo)ListContents[i];
				if(aPhoto.ID == id)
					return aPhoto; 
			}
			return null;			
		}
	}
}
