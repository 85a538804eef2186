/*
 * Keeps the in-memory list of divers loaded from Divers_tab and tracks which diver is current,
 * storing that choice in the desktop registry under CurrentDiver. New diver IDs come from a static
 * counter that LoadMaxId seeds from the table's highest DiverId, so LoadMaxId must run before
 * getNextId is first called. Deleting a diver first removes the diver's dives, gear,
 * certifications, locations and buddies, then the diver's own rows. When a handheld holds a
 * synchronized copy, it also writes entries to Delete_tab so the handheld can mirror the deletion.
 */
using System;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{	
	public class Divers : LoadableObjectList
	{
		protected int currentDiver;
		/// <summary>
		/// Shared by all instances and holds the last ID handed out. For example, after LoadMaxId
		/// on a table whose highest DiverId is 41, it holds 41 and the next getNextId returns 42.
		/// </summary>
		protected static int maxId = 0;

		public Divers()
		{
		}

		public Diver getDiver(int i)
		{
			EnsureLoaded();
			return (Diver)ListContents[i];
		}

		/// <summary>
		/// Linear search by ID; returns null when no loaded diver matches.
		/// </summary>
		public Diver getIdDiver(int DiverId)
		{			
			EnsureLoaded();

			int i;
			Diver aDiver = null;

			for (i=0;i<this.Count;i++)
			{
				aDiver = getDiver(i);
				if (aDiver.ID == DiverId)	return aDiver;
			}

			return null;
		}

		

		
		public static int getNextId()
		{
			maxId++;
			return (maxId);
		}

		public static void LoadMaxId()
		{
			string query = "SELECT Max(diverId) FROM Divers_tab";
			OleDbDataReader reader = Connection.RunQuery(query);
		   
			try
			{
				reader.Read();
				// MAX over an empty table is NULL, which resets the counter to 0 so the first new
				// diver gets ID 1.
				if (reader.IsDBNull(0))
					maxId = 0;
				else		
					maxId = reader.GetInt32(0);
			}
			catch (Exception err)
			{
				Log.LogEntry(err.ToString(), "Divers", "LoadMaxId");
			}
			finally
			{
				reader.Close();
			}
		}

		public Divers(int diverID)
		{
			TableName = "Divers_tab";
			IdColumnName = "DiverId";
			OrderByColumnName = "DiverName";

			string sCurrentDiver = DesktopRegistry.getDAValue("CurrentDiver");
			// -1 marks that no current diver has been stored yet; a stored value that is not an
			// integer makes int.Parse throw here.
			if (sCurrentDiver == null)
				currentDiver = -1;
			else
			{
				int aValue = int.Parse(sCurrentDiver);
				this.currentDiver = aValue;
			}
		}
		
		protected override LoadableObject CreateNewObject(int anId)
		{
			return new Diver(anId);
		}

		/// <summary>
		/// Stops at the first diver whose name matches exactly, with case counting. If that diver's
		/// password differs, the result is false even when a later diver has the same name.
		/// </summary>
		public bool Login(string Divername, string password)
		{
			int i=0;
			Diver diversitem = null;

			bool found = false;
			bool bLoggedIn = false;

			while ((!found) && (i < this.Count))
			{
				diversitem = getDiver(i);
				if (diversitem.DiverName == Divername) 
				{
					// Diver found.
					if (diversitem.password == password)
						bLoggedIn = true;
					found = true;
				}
				i++;
			}
			return bLoggedIn;
		}				

		public int getCurrentDiver()
		{
			EnsureLoaded();
			return this.currentDiver;
		}

		/// <summary>
		/// Writes the ID to the registry so the constructor reads it back as the current diver next
		/// time.
		/// </summary>
		public void setCurrentDiver(int CurrentDiverId)
		{
			EnsureLoaded();

			this.currentDiver = CurrentDiverId;
			DesktopRegistry.setDAValue("CurrentDiver", currentDiver.ToString());
		}

		public void deleteDiver(int DiverId)
		{
			EnsureLoaded();
			int i;
			string sql;
			Diver aDiver = null;

			bool found = false;
			// The loop ends at the first match, and the deletions inside it run only for a diver
			// that is present in the loaded list.
			for (i=0;(!found) && i<this.Count;i++)
			{
				aDiver = getDiver(i);
				if (aDiver.ID == DiverId)
				{
					aDiver = getDiver(i);

					// First remove the diver's dives.
					Dives diveList = new Dives(aDiver.ID);
					int i2;                   
					Dive dive;
					// Counting down keeps the remaining indices valid while each delete removes
					// its item from its list, as Dives.DeleteDive does.
					for (i2 = diveList.Count - 1; i2 >= 0; i2--)
					{
						dive = diveList.getDive(i2);
						diveList.DeleteDive(dive.ID);
					}
					
					// Remove the diver's Gear list
					DiveKits diveKits = new DiveKits(aDiver.ID);
					int counter;                   					
					DiveKit diveKit;
					for (counter = diveKits.Count - 1; counter >= 0; counter--)
					{
						diveKit = diveKits.getDiveKit(counter);
						diveKits.DeleteDiveKit(diveKit.ID);
					}

					// Remove the diver's certifications
					Qualifications certifications = new Qualifications(aDiver.ID);
					int counter2;                   					
					Qualification certification;
					for (counter2 = certifications.Count - 1; counter2 >= 0; counter2--)
					{
						certification = certifications.getQualification(counter2);
						certifications.DeleteQualification(certification.ID);
					}

					// Remove the diver's Locations
					Locations locations = new Locations(aDiver.ID);
					int counter3;                   					
					Location location;
					for (counter3 = locations.Count - 1; counter3 >= 0; counter3--)
					{
						location = locations.getLocation(counter3);
						locations.DeleteLocation(location.ID);
					}
					
					// Remove the diver's buddies
					Buddies buddies = new Buddies(aDiver.ID);
					for (int counter4 = buddies.Count - 1; counter4 >= 0; counter4--)
					{
						Buddy budder= buddies.getBuddy(counter4);
						buddies.DeleteBuddy(budder.ID);
					}

					base.Remove(aDiver);
					aDiver = null;
					found = true;
				}			
			}
			// The current diver must not stay on a deleted id: the first remaining diver takes over.
			if (found && this.currentDiver == DiverId)
				setCurrentDiver(this.Count > 0 ? getDiver(0).ID : -1);

			// Second remove the Diver.
			try
			{
				// These deletes run whether or not the diver was found in the list. An exception
				// logs the diver ID and skips every statement after the one that failed.
				sql = "DELETE FROM Divers_tab WHERE DiverId=" + DiverId;

				Connection.RunStatement(sql);
				   
				sql = "DELETE FROM Emergency_tab WHERE  DiverId=" + DiverId;

				Connection.RunStatement(sql);

				sql = "DELETE FROM DiveAlert_tab WHERE DiverId=" + DiverId;

				Connection.RunStatement(sql);
		   
				{ // delete synchronize
					sql = "SELECT COUNT(PocketPC) FROM SynchronizeDivers_tab WHERE Desktop=" + DiverId;
					OleDbDataReader reader;
					int total;
					 
					reader = Connection.RunQuery(sql);
					reader.Read();
					total = Connection.getInt(reader, 0);
					reader.Close();
					
					// A mapping row exists only for a diver that has been synchronized with the
					// handheld; without one, nothing is written to Delete_tab.
					if (total > 0)
					{
						// Remember the ID if found
						sql = "SELECT PocketPC FROM SynchronizeDivers_tab WHERE Desktop=" + DiverId;
						reader = Connection.RunQuery(sql);
						reader.Read();
						// The handheld's ID must be read before the mapping row is deleted,
						// because that row is its only source. The Delete_tab entries below are
						// keyed by that handheld ID, not by the desktop DiverId.
						int pocketpcId = Connection.getInt(reader, 0);
						reader.Close();

						// Delete
						sql = "DELETE FROM SynchronizeDivers_tab WHERE Desktop=" + DiverId;

						Connection.RunStatement(sql);

						// Mark the Diver as a deleted
						sql = "INSERT INTO Delete_tab VALUES('Diver', " + pocketpcId + ")";

						Connection.RunStatement(sql);

						// Mark the Emergency Gear a deleted
						sql = "INSERT INTO Delete_tab VALUES('Emergency', " + pocketpcId + ")";
						Connection.RunStatement(sql);

					}
				}
				
			}
			catch (Exception err)
			{
				Log.LogEntry("DiverID:" + DiverId + " " + err.ToString(), "Divers", "deleteDiver");
				Console.WriteLine("Error: {0}", err.ToString());
			}
		}

		public bool DiverExists(string Divername)
		{
			EnsureLoaded();
			int i;
			bool found;
			Diver diversitem = null;

			found = false;
			i = 0; 

			// Null or empty names never match. The comparison ignores case through ToUpper, so
			// 'reef' and 'REEF' count as the same name, and divers with a null name are skipped.
			if (Divername != null && Divername != "")
			{
				while ((!found) && (i < this.Count))
				{
					diversitem = getDiver(i);
					if (diversitem.DiverName != null)
					{
						if (diversitem.DiverName.ToUpper() == Divername.ToUpper()) 
						{
							diversitem = getDiver(i);
							diversitem = null;
							found = true;
						}
					}
					i++;
				}
			}

			return found;
		}

		public void addDiver(Diver aDiver)
		{
			// The first diver added to an empty list becomes the current diver, and the registry
			// is updated before the diver joins the list.
			if (this.Count == 0)
				setCurrentDiver(aDiver.ID);

			base.Add(aDiver);
		}
	}
}
