/*
 * Keeps a diver's buddies in memory as lazily loaded Buddy objects, built from the Id column of
 * BuddyList_tab and sorted by LastName. Unless the caller turns the filter off, the list holds
 * only that diver's buddies. New buddy ids come from a static counter shared by all instances:
 * LoadMaxId seeds it from the table, and getNextId hands out the next value. DeleteBuddy removes a
 * buddy from the list and the table, and when the buddy has a handheld mapping it replaces that
 * mapping with a row in Delete_tab. SaveToXML writes every buddy under one buddies element.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Xml;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Container class that manages a list of buddies in memory
	/// </summary>
	public class Buddies  : LoadableObjectList
	{
		/// <summary>
		/// Without a prior LoadMaxId the counter starts at 0, and getNextId returns 1, 2 and so on.
		/// </summary>
		protected static int maxId = 0;

		// Constructor
		public Buddies(int diverID) : base()
		{
			this.TableName = "BuddyList_tab";
			this.IdColumnName = "Id";
			this.OrderByColumnName = "LastName";
			this.restricted = true;
			this.RestrictionColumnName = "diverId";
			this.RestrictionValue = diverID;
			// The diver id also becomes the list's ID, which CreateNewObject hands to each Buddy
			// as its diver id.
			this.Construct(diverID);
		}

		public Buddies(int diverID, bool Restricted) : base()
		{
			this.TableName = "BuddyList_tab";
			this.IdColumnName = "Id";
			this.OrderByColumnName = "LastName";
			// With Restricted false the query has no WHERE clause, so buddies of every diver are
			// loaded, yet each still gets this diver id.
			this.restricted = Restricted;
			this.RestrictionColumnName = "diverId";
			this.RestrictionValue = diverID;
			this.Construct(diverID);
		}

		#region Buddy Access
		public Buddy getBuddy(int i)
		{
			EnsureLoaded();
			// i is a position in LastName order, not a buddy id.
			return (Buddy) ListContents[i];
		}

		public Buddy getIDBuddy(int id)
		{
			EnsureLoaded();
			int	i;
			Buddy	buddy = null;

			for(i=0;i<Count;i++)
			{
				buddy = (Buddy) ListContents[i];
				if(buddy.ID == id)
				{
					return buddy;
				}
			}
			return null;
		}

		public static int getNextId()
		{
			// Example: LoadMaxId reads 12, so the next two calls return 13 and 14.
			maxId++;
			return maxId;
		}

		#endregion
		
		#region Buddy List Functions
		// LoadMaxId()
		// 
		//	Get the maximum id id of all the buddys in the database.
		public static void LoadMaxId()
		{
			// SQL string to run
			string mySQLSelect = "SELECT Max(Id) FROM BuddyList_tab";
			OleDbConnection conn = null;
			OleDbDataReader reader = null;

			try 
			{

				// Open the database
				conn = new OleDbConnection(Connection.logConnection);
				conn.Open();
			
				// Command object
				OleDbCommand command = new OleDbCommand(mySQLSelect, conn);

				// Reader object
				reader = command.ExecuteReader();

				// read the highest id
				reader.Read();
				// Max over an empty table yields NULL, which resets the counter to 0 so the first
				// id handed out is 1.
				if(reader.IsDBNull(0))
				{
					maxId = 0;
				}
				else
				{
					maxId = reader.GetInt32(0);
				}

				// clean up
				reader.Close();
				conn.Close();
 			}
			catch(Exception e)
			{
				Log.LogEntry(e.Message, "Buddies", "LoadMaxId");
			}
			finally
			{
				if(reader != null)
					reader.Close();
				if(conn != null)
					conn.Close();
			}
		}
		
		// Make Buddy object on load list
		protected override LoadableObject CreateNewObject(int anId)
		{
			return new Buddy(anId, ID);
		}

		// Delete a buddy from the buddy list in memory and the database
		// and post results to delete table
		public void DeleteBuddy(int BuddyId)
		{
			int i;
		
			// find the buddy with the id and delete it from the list in memeory
			Buddy SearchBuddy = null;
			bool found = false;
			// The loop stops at the first match, so only one list entry with that id is removed.
			for(i=0; ((!found) && (i < Count)) ;i++)
			{
				SearchBuddy = (Buddy) getBuddy(i);
				if(SearchBuddy.ID==BuddyId)
				{
					SearchBuddy = (Buddy) getBuddy(i);
					Remove(SearchBuddy);
					SearchBuddy = null;
					found = true;
				}
			}

			// delete the buddy from the database
			OleDbConnection conn = null;
			try
			{
				conn = new OleDbConnection(Connection.logConnection);
				conn.Open();

				// The table delete runs whether or not the buddy was found in memory.
				string SQL = "DELETE FROM BuddyList_tab WHERE Id=" + BuddyId;
                OleDbCommand command = new OleDbCommand(SQL, conn);
                command.ExecuteNonQuery();

				// if the buddy has been synchronised then post the delete operation to the
				// server and pocket pc

					// has it been synchronized?

					SQL = "SELECT COUNT(PocketPC) FROM SynchronizeBuddies_tab WHERE Desktop="+BuddyId;
					command = new OleDbCommand(SQL, conn);
					OleDbDataReader reader = command.ExecuteReader();

					reader.Read();

					// This is the count of mapping rows; above zero means the buddy is linked to a
					// handheld id in SynchronizeBuddies_tab.
					int ppcBuddyID = Connection.getInt(reader, 0);

					reader.Close();
					
					// Example: buddy 12 mapped to handheld id 40 loses its mapping row, and the
					// row ('Buddy', 40) is added to Delete_tab.
					if( ppcBuddyID > 0) // yes then insert into transaction table
					{
						// get the pocket Pc id
						
						SQL = "SELECT PocketPC FROM SynchronizeBuddies_tab WHERE Desktop="+BuddyId;
						command = new OleDbCommand(SQL, conn);
						reader = command.ExecuteReader();

						reader.Read();

						int PocketPCId = Connection.getInt(reader, 0);

						reader.Close();

						// delete it from the synchronize buddy table
						SQL = "DELETE FROM SynchronizeBuddies_tab WHERE Desktop="+BuddyId;
						command = new OleDbCommand(SQL, conn);
						command.ExecuteNonQuery();

						// insert it into the deletes_tab
						SQL = "INSERT INTO Delete_tab VALUES('Buddy', " + PocketPCId + ")";
						command = new OleDbCommand(SQL, conn);
						command.ExecuteNonQuery();
					}
				// close the database
				conn.Close();
			} 
			catch(Exception e) 
			{
				// Each statement runs on its own with no transaction, so a failure partway leaves
				// earlier deletes in place; the error is only logged.
				Log.LogEntry(e.Message, "Buddies", "DeleteBuddy");
				Console.WriteLine("Error: {0}", e.ToString());
			}
			finally
			{
				if(conn != null)
					conn.Close();
			}
		}
		#endregion

		#region Save data
		// SaveToXML()
		//
		// Save all buddy data to an xml document
		public void SaveToXML(XmlDocument xDoc, XmlNode xDiversNode)
		{
			EnsureLoaded();

			XmlNode	xBuddiesNode;

			xBuddiesNode = xDoc.CreateNode(System.Xml.XmlNodeType.Element, "buddies", null);
			xDiversNode.AppendChild(xBuddiesNode);

			foreach (Buddy b in ListContents)
			{
				// Passing -1 makes each buddy write its own ID.
				b.SaveToXML(-1, xDoc, xBuddiesNode);
			}
		}
		#endregion
	}
}
