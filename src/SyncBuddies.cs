/*
 * Runs a two-way sync of buddy records between the handheld's XML dive log and the desktop OleDb
 * database, using SynchronizeBuddies_tab to pair handheld IDs with desktop IDs. ProcessBuddies
 * must run before ProcessData. It applies handheld deletions, loads the ID pairings into
 * syncBuddiesList, and sorts handheld and desktop buddies into new or updated lists by whether the
 * pairing table already knows their ID. ProcessData then inserts new handheld buddies with fresh
 * desktop IDs and writes new desktop buddies into a "new" XML element with fresh handheld IDs. It
 * settles buddies changed on both sides by LastUpdated and writes the remaining desktop changes
 * into an "update" element. Every new pairing goes into both the in-memory list and the table, and
 * each outcome is recorded in SyncResults. SyncBuddyMap is a plain holder for a username and two
 * names.
 */
namespace Selmerix.DiveAssistant
{
	using System;
    using System.Xml;
    using System.Data;
    using System.Data.OleDb;
    using System.Collections;
    using Origami.Win32;
	
	/// <summary>
	/// Holds all sync state between the two public phases; apart from syncBuddiesList, the buddy
	/// lists are only appended to, never cleared.
	/// </summary>
	public class SyncBuddies
	{
		/// <summary>
		/// In-memory copy of the pairing table as SynchronizeMap entries; every ID lookup in this
		/// class scans it from the start and stops at the first match.
		/// </summary>
		ArrayList	syncBuddiesList;
		ArrayList	ppcBuddiesNew;
		ArrayList	ppcBuddiesUpdated;
		ArrayList	desktopBuddiesNew;
		ArrayList	desktopBuddiesUpdated;
        /// <summary>
        /// Highest buddy ID on each side; both are incremented before each new record is created,
        /// so the new record takes the next free ID.
        /// </summary>
        int         ppcMaxBuddyId;
        int         desktopMaxBuddyId;

		public SyncBuddies() 
		{
            ppcMaxBuddyId = 0;
            desktopMaxBuddyId = 0;
			syncBuddiesList = new ArrayList();
			ppcBuddiesNew = new ArrayList();
			ppcBuddiesUpdated = new ArrayList();
			desktopBuddiesNew = new ArrayList();
			desktopBuddiesUpdated = new ArrayList();
		}

		/// <summary>
		/// The map is loaded twice because ProcessPPCDelete needs it to translate handheld IDs and
		/// then deletes pairing rows from the table. The reload drops those pairings so the
		/// new/updated split below no longer sees them.
		/// </summary>
		public void ProcessBuddies(XmlNode xmlDiveLogNode, DateTime syncDate, SyncResults results)
		{
            LoadBuddiesMap();
            ProcessPPCDelete(xmlDiveLogNode, results);
			LoadBuddiesMap();
			LoadPPCBuddies(xmlDiveLogNode);
			LoadDesktopBuddies(syncDate);
		}

        /// <summary>
        /// Expects a "deletes" element holding "delete" children, each with "type" and "id". Only
        /// entries whose type text is exactly "Buddy" are acted on.
        /// </summary>
        private void ProcessPPCDelete(XmlNode xmlDiveLogNode, SyncResults results)
        {
            XmlNode deletesNode = xmlDiveLogNode.SelectSingleNode("deletes");
            XmlNodeList deleteList = deletesNode.SelectNodes("delete");
            XmlNode typeNode, aNode;
            int ppcId, desktopId;
            string sqlStmt;

            foreach(XmlNode dNode in deleteList)
            {
                typeNode = dNode.SelectSingleNode("type");
                if(typeNode.InnerText == "Buddy") //Its a delete buddy node
                {
                    aNode = dNode.SelectSingleNode("id");
                    ppcId = Int32.Parse(aNode.InnerText);

                    // Look up desktop id number
                    desktopId = GetDesktopId(ppcId);

                    // Do we have an entry where the user hasnt uploaded that they created the data yet
                    if(desktopId != -1)
                    {
                        // Delete the entry from the database
                        sqlStmt = "DELETE FROM BuddyList_tab WHERE id=" + desktopId;
                        // The desktop buddy row is removed first and the success result is
                        // recorded under the handheld ID; RunStatement's outcome isn't checked, so
                        // the result is always true.
                        Connection.RunStatement(sqlStmt);

                        // Add the delete results
                        results.AddResult(true, ppcId, "BuddyID:" + ppcId + " DesktopID:" + desktopId, "Buddy", "Delete", "Upload");

                        // Now delete the map entry
                        sqlStmt = "DELETE FROM SynchronizeBuddies_tab WHERE Desktop=" + desktopId;
                        // Removing the pairing row means the reload in ProcessBuddies won't treat
                        // this handheld ID as known, so a reused handheld ID would be classed as
                        // new.
                        Connection.RunStatement(sqlStmt);
                    }
                    

                }
            }
        }

		/// <summary>
		/// Clears the list first so the second call replaces the first load rather than adding
		/// duplicates. Column 0 is the desktop ID and column 1 is the handheld ID. On an exception
		/// the error is logged and passed on to the caller.
		/// </summary>
		private void LoadBuddiesMap()
		{
			syncBuddiesList.Clear();

            int ppcId, desktopId;
            SynchronizeMap sMap;

            OleDbConnection conn = new OleDbConnection(Connection.logConnection);
            try
            {
                conn.Open();

                string sqlStmt = "SELECT Desktop, PocketPC FROM SynchronizeBuddies_tab";
                OleDbCommand cmd = new OleDbCommand(sqlStmt, conn);
                OleDbDataReader reader = cmd.ExecuteReader();
                while(reader.Read())
                {
                    desktopId = reader.GetInt32(0);
                    ppcId = reader.GetInt32(1);
                    sMap = new SynchronizeMap(ppcId, desktopId);
                    syncBuddiesList.Add(sMap);
                }

                reader.Close();
                reader = null;
                cmd = null;
                conn.Close();
            }
            catch (Exception ex)
            {
                
                Log.LogEntry("Exception:" + ex.Message, "SyncBuddies", "LoadBUddiesMap");
                
                Console.WriteLine("Error: {0}", ex.ToString());
                throw;
            }
            finally
            {
                conn.Close();
            }
        }
        
        
        /// <summary>
        /// Reads max_buddyid and then every child of "buddies". Each child must carry all eight
        /// elements, because a missing element or unparsable number throws, and nothing here
        /// catches it, so the exception leaves ProcessBuddies.
        /// </summary>
        private void LoadPPCBuddies(XmlNode xmlDiveLogNode)
		{
            // Get the xml node for the max_buddyid
            XmlNode buddyMaxNode = xmlDiveLogNode["max_buddyid"];
            ppcMaxBuddyId = Int32.Parse(buddyMaxNode.InnerText);

			//collect the buddies from the PPC
			XmlNode buddiesNode = xmlDiveLogNode["buddies"];
			XmlNodeList buddyNodeList = buddiesNode.ChildNodes;
			for (int i=0; i<buddyNodeList.Count; i++) 
			{
				Buddy ppcBuddy = new Buddy(-1, -1);
				XmlNode buddyNode = buddyNodeList[i];

                //load a temp buddy from the xml doc			
                buddyMaxNode = buddyNode["buddy_id"];
                ppcBuddy.ID = Int32.Parse(buddyMaxNode.InnerText);

                buddyMaxNode = buddyNode["diver_id"];
                ppcBuddy.DiverId = Int32.Parse(buddyMaxNode.InnerText);

                buddyMaxNode = buddyNode["first_name"];
                ppcBuddy.firstName = buddyMaxNode.InnerText;
                    
                buddyMaxNode = buddyNode["last_name"];
                ppcBuddy.lastName = buddyMaxNode.InnerText;

                buddyMaxNode = buddyNode["organisation"];
                ppcBuddy.Organisation = buddyMaxNode.InnerText;

                buddyMaxNode = buddyNode["qualification"];
                ppcBuddy.Qualification = buddyMaxNode.InnerText;

                buddyMaxNode = buddyNode["membershipnumber"];
                ppcBuddy.MembershipNumber = buddyMaxNode.InnerText;

                buddyMaxNode = buddyNode["lastupdated"];
                ppcBuddy.LastUpdated = DateTime.Parse(buddyMaxNode.InnerText);
					
				//  check to see if its a new buddy
				if(CheckPPCExists(ppcBuddy.ID)) ppcBuddiesUpdated.Add(ppcBuddy);
				else ppcBuddiesNew.Add(ppcBuddy);
			}
		}

		/// <summary>
		/// Returns true as soon as any pairing has this handheld ID; an empty list gives false.
		/// </summary>
		private bool CheckPPCExists(int Id)
		{
			bool OK = false;

			for(int i=0; !OK && i<syncBuddiesList.Count; i++)
			{
				SynchronizeMap sMap = (SynchronizeMap) syncBuddiesList[i];
				if(sMap.PocketPC == Id) OK = true;
			}

			return OK;
		}

		/// <summary>
		/// Same scan as CheckPPCExists, but matches on the desktop side of each pairing.
		/// </summary>
		private bool CheckDesktopExists(int Id)
		{
			bool OK = false;
			
			for(int i=0; !OK && i<syncBuddiesList.Count; i++)
			{
				SynchronizeMap sMap = (SynchronizeMap) syncBuddiesList[i];
				if(sMap.Desktop == Id) OK = true;
			}

			return OK;
		}

		/// <summary>
		/// Only rows changed after syncDate are loaded. Type is read from the desktop row only,
		/// since the handheld XML carries no type element.
		/// </summary>
		private void LoadDesktopBuddies(DateTime syncDate)
		{            
            // Buddy Id Data
            Buddy desktopBuddy;

			// Connect to database
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);

            // Error Trap
			try
			{
				// get the database connection
				conn.Open();

                // Que: Get the maximum id we have
                string sqlString = "SELECT MAX(Id) FROM BuddyList_tab";
                OleDbCommand o = new OleDbCommand(sqlString, conn);
                OleDbDataReader r = o.ExecuteReader();
                r.Read();
                // The current highest desktop ID is the base for numbering buddies inserted from
                // the handheld in ProcessData.
                desktopMaxBuddyId = Connection.getInt(r, 0);
                r.Close();

                // Que: Extract Buddy Data.
				sqlString = "SELECT Id, DiverId, FirstName, LastName, Type, Organisation, Qualification, MembershipNumber, LastUpdated " +
                            "FROM BuddyList_tab WHERE LastUpdated > #" + Connection.DateString(syncDate) + "#";
				OleDbCommand cmd = new OleDbCommand(sqlString, conn);
				OleDbDataReader reader = cmd.ExecuteReader();
				
				//process the buddies
                while (reader.Read())
				{
					desktopBuddy = new Buddy(-1, -1);
					desktopBuddy.ID = reader.GetInt32(0);
                    desktopBuddy.DiverId = reader.GetInt32(1);
					desktopBuddy.firstName = Connection.getString(reader, 2);
                    desktopBuddy.lastName = Connection.getString(reader, 3);
                    desktopBuddy.Type = Connection.getString(reader, 4);
                    desktopBuddy.Organisation = Connection.getString(reader, 5);
                    desktopBuddy.Qualification = Connection.getString(reader, 6);
                    desktopBuddy.MembershipNumber = Connection.getString(reader, 7);
					desktopBuddy.LastUpdated = Connection.getDate(reader, 8);
					
					// check if we have a sync entry for the buddy
					if(CheckDesktopExists(desktopBuddy.ID)) desktopBuddiesUpdated.Add(desktopBuddy);
					else desktopBuddiesNew.Add(desktopBuddy);
				
					desktopBuddy = null;
				}

				reader.Close();
				conn.Close();
			}
			catch (Exception ex)
			{
				
                Log.LogEntry("Exception:" + ex.Message, "SyncBuddies", "LoadDesktopBuddies");
				
				Console.WriteLine("Error: {0}", ex.ToString());
				throw;
			}
			finally
			{
				conn.Close();
			}
		}
			
		/// <summary>
		/// The phases run in order. Handheld inserts come first, then desktop inserts, then
		/// handheld edits, and last the desktop edits still left. Phase three removes every desktop
		/// buddy it reconciles from desktopBuddiesUpdated, so phase four only uploads desktop edits
		/// with no competing handheld edit.
		/// </summary>
		public void ProcessData(SyncDiver diverSync, XmlDocument xDoc, XmlNode xRoot, SyncResults results)
		{            
			//download new buddies from pocketpc 
			for(int i=0; i<ppcBuddiesNew.Count; i++)
			{
                //process all the ppc new buddies first
                Buddy ppcBuddy;
				ppcBuddy = (Buddy) ppcBuddiesNew[i];

                //new id for desktop
                desktopMaxBuddyId++;

                // keep the old vars
                int oldID = ppcBuddy.ID;
                int oldDiverId = ppcBuddy.DiverId;

                //set the new desktop ids
                ppcBuddy.ID = desktopMaxBuddyId;
                // The diver ID is translated through diverSync, which must already hold the
                // pairing for the handheld diver ID.
                ppcBuddy.DiverId = diverSync.GetDesktopId(oldDiverId);

                //save the buddy to the database
                if(ppcBuddy.SaveToDatabase(true))
                {
                    results.AddResult(true, oldID, "PPCID:" + oldID + " DesktopID:" + ppcBuddy.ID, "Buddy", "Insert", "Download");

                    //add new sync map entry
                    AddSyncEntry(oldID, desktopMaxBuddyId);
                }
                else
                {
                    results.AddResult(false, oldID, "PPCID:" + oldID + " DesktopID:" + ppcBuddy.ID, "Buddy", "Insert", "Download");
                }
			}


            // Que: Create the sync node with the new xml doc
            XmlNode buddiesNode = xDoc.CreateNode(XmlNodeType.Element, "buddies", null);
            xRoot.AppendChild(buddiesNode);

            // Que: Create the new node for the new buddies
            XmlNode newNode = xDoc.CreateNode(XmlNodeType.Element, "new", null);
            buddiesNode.AppendChild(newNode);

			//upload buddies to the pocketpc
			for(int i=0; i<desktopBuddiesNew.Count; i++)
			{
                // Increment the max buddy id
                ppcMaxBuddyId++;
				
                //process all the desktop new buddies
				Buddy desktopBuddy = (Buddy) desktopBuddiesNew[i];
			
				//keep the desktop ids
                int oldID = desktopBuddy.ID;
				int oldDiverID = desktopBuddy.DiverId;
                
                // set the buddy data with the ppc params
				desktopBuddy.ID = ppcMaxBuddyId;
				desktopBuddy.DiverId = diverSync.GetPocketPCId(oldDiverID);

                // add the new xml node to the new buddy node
				if(desktopBuddy.SaveToXML(ppcMaxBuddyId, xDoc, newNode))
				{
					results.AddResult(true, oldID, "PPCID:" + ppcMaxBuddyId + " DesktopID:" + oldID, "Buddy", "Insert", "Upload");
				}
				else
				{
					results.AddResult(false, oldID, "PPCID:" + ppcMaxBuddyId + " DesktopID:" + oldID, "Buddy", "Insert", "Upload");
				}

                //create the synchronize map entry for the new buddy
                AddSyncEntry(ppcMaxBuddyId, oldID);
				
			}

            // Create teh update node
			XmlNode updateNode = xDoc.CreateNode(XmlNodeType.Element, "update", null);
			buddiesNode.AppendChild(updateNode);


			// process updated existing buddies
			for(int i=0; i<ppcBuddiesUpdated.Count; i++)
			{
                // load the existing buddy from the ppc
                Buddy ppcBuddy = (Buddy) ppcBuddiesUpdated[i];

                // backup vars from ppc update
				int ppcId = ppcBuddy.ID;
				int ppcDiverId = ppcBuddy.DiverId;

				// get the matching desktop variables
				int desktopId = GetDesktopId(ppcId);
				int desktopDiverId = diverSync.GetDesktopId(ppcDiverId);

                // Find the existing matching desktop buddy
				Buddy desktopBuddy = FindUpdatedDesktop(desktopId);

				// Did not find a matching updated entry, so its just a straight update with the ppc
				if(desktopBuddy == null)
				{
                    // Update with readings of ppc
                    ppcBuddy.ID = desktopId;
					ppcBuddy.DiverId = desktopDiverId;

                    // save to database and check response
                    if(ppcBuddy.SaveToDatabase(false))
                    {
                        results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "Buddy", "Update", "Download");
                    }
                    else
                    {
                        results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "Buddy", "Update", "Download");
                    }
				}
				// has it been updated locally
				else
				{
                    // check which one was updated last
                    if(ppcBuddy.LastUpdated > desktopBuddy.LastUpdated)
					{
                        // save the ppc to the database over the table buddies
                        ppcBuddy.ID = desktopId;
                        ppcBuddy.DiverId = desktopDiverId;

                        if(ppcBuddy.SaveToDatabase(false))
                        {
                            results.AddResult(true, ppcId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "Buddy", "Update", "Download");
                        }
                        else
                        {
                            results.AddResult(false, ppcId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "Buddy", "Update", "Download");
                        }
                    
                        // remove the updated buddies entry
						desktopBuddiesUpdated.Remove(desktopBuddy);

					}
					else
					{
                        // save to xml the desktop buddy entry
						desktopBuddy.DiverId = diverSync.GetPocketPCId(desktopBuddy.DiverId);

                        if(desktopBuddy.SaveToXML(ppcId, xDoc, updateNode))
                        {
                            results.AddResult(true, desktopId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "Buddy", "Update", "Upload");
                        }
                        else
                        {
                            results.AddResult(false, desktopId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "Buddy", "Update", "Upload");
                        }

                        // remove the updated buddies entry
						desktopBuddiesUpdated.Remove(desktopBuddy);
					}
				}
			}

			// process existing remaining desktop buddies
			for(int i=0; i<desktopBuddiesUpdated.Count; i++)
			{
                // get the existing buddy
                Buddy desktopBuddy;
				desktopBuddy = (Buddy) desktopBuddiesUpdated[i];

                // save the sync details
                int desktopId = desktopBuddy.ID;
				int desktopDiverId = desktopBuddy.DiverId;

                // Gives -1 if no pairing exists for this desktop ID.
                int ppcId = GetPocketPCId(desktopId);
                int ppcDiverId = diverSync.GetPocketPCId(desktopDiverId);

                // update the diver id
                desktopBuddy.DiverId = ppcDiverId;

                // save to xml with the ppc id
				if(desktopBuddy.SaveToXML(ppcId, xDoc, updateNode))
					results.AddResult(true, desktopId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "Buddy", "Update", "Upload");
				else
					results.AddResult(false, desktopId, "PPCID:" + ppcId + " DesktopID:" + desktopId, "Buddy", "Update", "Upload");
			}
		}

		/// <summary>
		/// Returns the first desktop-updated buddy whose ID matches, or null if there is none.
		/// </summary>
		private Buddy FindUpdatedDesktop(int DesktopId)
		{			
			int i = 0;
			bool found = false;
			Buddy desktopUpdatedBuddy;
			Buddy returnBuddy = null;

			while(!found && i < desktopBuddiesUpdated.Count)
			{
				desktopUpdatedBuddy = (Buddy) desktopBuddiesUpdated[i];

				if(desktopUpdatedBuddy.ID == DesktopId)
				{
					returnBuddy = desktopUpdatedBuddy;
					found = true;
				}

				i = i + 1;
			}
			return returnBuddy;
		}

		/// <summary>
		/// The pairing is added to the in-memory list before the database insert, so later lookups
		/// in this run see it even if the insert throws. The row stores the desktop ID, the
		/// handheld ID and the current time.
		/// </summary>
		private void AddSyncEntry(int ppcId, int desktopId)
		{
			// Connect to database
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);

			try
			{
				// create a new sync entry
				SynchronizeMap sMap = new SynchronizeMap(ppcId, desktopId);
				syncBuddiesList.Add(sMap);

				// open database to insert entry
				conn.Open();
				string sqlStmt = "INSERT INTO SynchronizeBuddies_tab VALUES(" + desktopId.ToString() + "," + ppcId.ToString() + ", '" + Connection.DateString(DateTime.Now) + "')";
				OleDbCommand cmd = new OleDbCommand(sqlStmt, conn);
				cmd.ExecuteNonQuery();
				conn.Close();
			}
			catch (Exception ex)
			{
				
				Log.LogEntry("Exception:" + ex.Message, "SyncBuddies", "AddSyncEntry");
				
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Returns the desktop ID from the first pairing that holds this handheld ID, or -1 if none
		/// does.
		/// </summary>
		public int GetDesktopId(int PPCId)
		{
			int i = 0;
			SynchronizeMap sMap;
			bool found = false;
			int dId = -1;

			while(!found && i<syncBuddiesList.Count)
			{
				sMap = (SynchronizeMap) syncBuddiesList[i];

				if(sMap.PocketPC == PPCId) {found = true; dId = sMap.Desktop;}

				i++;
			}

			return dId;
		}

		/// <summary>
		/// Mirror of GetDesktopId: returns the paired handheld ID or -1.
		/// </summary>
		public int GetPocketPCId(int DesktopId)
		{
			int i = 0;
			SynchronizeMap sMap;
			bool found = false;
			int ppcId = -1;

			while(!found && i<syncBuddiesList.Count)
			{
				sMap = (SynchronizeMap) syncBuddiesList[i];

				if(sMap.Desktop == DesktopId) {found = true; ppcId = sMap.PocketPC;}

				i++;
			}

			return ppcId;
		}
	}

    /// <summary>
    /// Plain data holder; the parameterless constructor leaves all three strings null.
    /// </summary>
    public class SyncBuddyMap
    {
        private string mUsername;
        private string mFirstname;
        private string mLastname;

        public SyncBuddyMap(){}
        public SyncBuddyMap(string username, string firstname, string lastname)
        {
            mUsername = username;
            mFirstname = firstname;
            mLastname = lastname;
        }
        public string Username
        {
            get{return mUsername;}
            set{mUsername = value;}
        }

        public string Firstname
        {
            get{return mFirstname;}
            set{mFirstname = value;}
        }

        public string Lastname
        {
            get{return mLastname;}
            set{mLastname = value;}
        }
    }

}
