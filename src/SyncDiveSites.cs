/*
 * Reconciles dive sites between the handheld and the desktop database, applying handheld deletes
 * first. ProcessDiveSites loads the desktop-to-handheld id map, removes desktop rows for sites the
 * handheld reported deleted, and reloads the map. It then splits handheld sites from the XML, and
 * desktop rows changed since the last sync, into new and updated lists. ProcessData must run
 * afterwards: new handheld sites get fresh desktop ids and are inserted, new desktop sites get
 * fresh handheld ids and go into a divesites element of the outgoing XML, and sites changed on
 * both sides keep the later LastUpdated. Location ids are translated through the SyncLocations
 * maps, and each new pairing is stored in the map in memory and in the database.
 */
using System;
using System.Xml;
using System.Collections;
using System.Data.OleDb;
namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Synchronization Process for DiveSites
	/// </summary>
	public class SyncDiveSites
	{
		#region Private Variables
        /// <summary>
        /// In-memory copy of SynchronizeDiveSites_tab. LoadDiveSitesMap rebuilds it, AddSyncEntry
        /// extends it, and the Check and Get id methods search it.
        /// </summary>
        private ArrayList syncDiveSitesList;        //list of SynchronizeMap
        private ArrayList ppcDiveSitesNew;          //list of DiveSites
        private ArrayList ppcDiveSitesUpdated;      //list of DiveSites
        private ArrayList desktopDiveSitesNew;      //list of DiveSites
        private ArrayList desktopDiveSitesUpdated;  //list of DiveSites
        /// <summary>
        /// Seeded from the handheld's max_divesiteid and incremented once per desktop-only site, so
        /// those sites get handheld ids above every existing one. A maximum of 12 and two new
        /// desktop sites yield ids 13 and 14.
        /// </summary>
        private int MaxPPCDiveSiteId;               //the current maximum ppc id, must generate new ppc ids
        /// <summary>
        /// Seeded from MAX(DiveSiteID) and incremented once per new handheld site. A maximum of 40
        /// and two new handheld sites yield desktop ids 41 and 42.
        /// </summary>
        private int MaxDesktopDiveSiteId;           //the current maximum desktop id, must generate new desktop ids to avoid key collisions
		#endregion
		#region INIT
		/// <summary>
		/// Constructor
		/// </summary>
		public SyncDiveSites(){
			syncDiveSitesList = new ArrayList();
            ppcDiveSitesNew = new ArrayList();
            ppcDiveSitesUpdated = new ArrayList();
            desktopDiveSitesNew = new ArrayList();
            desktopDiveSitesUpdated = new ArrayList();
			// Both maxima stay 0 until the loaders run, so ProcessData depends on ProcessDiveSites
			// having been called first.
			MaxPPCDiveSiteId = 0;
			MaxDesktopDiveSiteId = 0;
		}
		#endregion
		#region Process Unit Change
        /// <summary>
        /// Order matters here. The map is needed to translate deleted handheld ids, and it is
        /// loaded again afterwards because ProcessPPCDelete removes map rows only from the
        /// database; without the reload, a deleted handheld id would still look mapped. The loaders
        /// then classify against the fresh map, and ProcessData consumes the lists and maxima
        /// filled here.
        /// </summary>
        public void ProcessDiveSites( XmlNode xmlDiveLogNode, DateTime syncDate, SyncResults results ) {
            //load the synchro map
            LoadDiveSitesMap();
            //Removde deleted dive sites
            ProcessPPCDelete( xmlDiveLogNode, results );
            //reload the map
            LoadDiveSitesMap();
            //Load PPC
            LoadPPCDiveSites( xmlDiveLogNode );
            //load dekstop
            LoadDesktopDiveSites( syncDate );
        }
        /// <summary>
        /// Loads Sync Map
        /// </summary>
        private void LoadDiveSitesMap() {
            // Cleared first because ProcessDiveSites loads the map twice; without this, every pair
            // would appear twice after the reload.
            syncDiveSitesList.Clear();
            int ppc;
            int desk;
            SynchronizeMap sSynchronizeMap;
            string sSQL;
            //init
            OleDbConnection conn = new OleDbConnection(Connection.logConnection);
            // Failures are logged and passed on to the caller.
            try {
                //open connection
                conn.Open();
                //get the dive site map
                sSQL = "SELECT Desktop, PocketPC FROM SynchronizeDiveSites_tab";
                OleDbCommand cmd = new OleDbCommand(sSQL, conn);
                OleDbDataReader dr = cmd.ExecuteReader();
                while( dr.Read() ) {
                    desk = dr.GetInt32( 0 );
                    ppc = dr.GetInt32(1);
                    // Columns come back as Desktop then PocketPC, while SynchronizeMap takes the
                    // handheld id first, hence the swapped order.
                    sSynchronizeMap = new SynchronizeMap( ppc, desk );
                    syncDiveSitesList.Add( sSynchronizeMap );
                }
                dr.Close();
                dr = null;
                cmd = null;
                //close connection
                conn.Close();
            } catch(Exception e )  {
                Log.LogEntry( "Exception:" + e.Message, "SyncDiveSites", "LoadDiveSitesMap" );
                Console.WriteLine("Error: {0}", e.ToString());
                throw;
            } finally {
                conn.Close();
            }
        }
        /// <summary>
        /// Process Deleted Data from PPC
        /// </summary>
        /// <param name="xmlDiveLogNode"></param>
        /// <param name="results"></param>
        private void ProcessPPCDelete( XmlNode xmlDiveLogNode, SyncResults results ) {
            // Expects a deletes element holding delete children, each with type and id. Nothing
            // here catches exceptions, so a missing element throws out of ProcessDiveSites.
            XmlNode x = xmlDiveLogNode.SelectSingleNode("deletes");
            XmlNodeList xDeletes = x.SelectNodes("delete");
            foreach( XmlNode xDelete in xDeletes ) {
                x = xDelete.SelectSingleNode( "type" );
                // Only entries typed DiveSite are acted on; this method ignores all other types.
                if( x.InnerText == "DiveSite" ) {
                    x = xDelete.SelectSingleNode( "id" );
                    int ppcId = int.Parse(x.InnerText);
                    // A handheld id with no map entry returns -1 and is skipped, so nothing is
                    // deleted or reported for it.
                    int deskId = GetDesktopId( ppcId );
                    if( deskId != -1 ) {
                        // The site row is deleted first, then its map row, both by desktop id. The
                        // result is added once the site delete has been run.
                        string sSQL = "DELETE FROM DiveSites_tab WHERE DiveSiteID=" + deskId;
                        Connection.RunStatement( sSQL );
                        results.AddResult( true, ppcId, "DiveSiteID:" + ppcId + " DesktopID:" + deskId , "DiveSite", "Delete", "Upload" );
                        sSQL = "DELETE FROM SynchronizeDiveSites_tab WHERE Desktop=" + deskId;
                        Connection.RunStatement( sSQL );
                    }
                }
            }
        }
        /// <summary>
        /// Load PPC Dive Sites
        /// </summary>
        /// <param name="xmlDiveLogNode"></param>
        private void LoadPPCDiveSites( XmlNode xmlDiveLogNode ) {
            // Reads the handheld's highest dive site id before the sites themselves; it seeds
            // MaxPPCDiveSiteId for the ids ProcessData hands out.
            XmlNode x = xmlDiveLogNode["max_divesiteid"];
            MaxPPCDiveSiteId = int.Parse( x.InnerText );
            x = xmlDiveLogNode["divesites"];
            //get each dive site
            XmlNodeList nodes = x.ChildNodes;
            for( int i = 0; i < nodes.Count; i++ ) {
                // Each divesites child must carry divesite_id, location_id, divesite_name,
                // divesite_description and lastupdated. The ids and the date go through int.Parse
                // and DateTime.Parse, which throw on bad text.
                DiveSite site = new DiveSite(-1);
                XmlNode nodeDiveSite = nodes[i];
                XmlNode nodePart = nodeDiveSite["divesite_id"];
                site.ID = int.Parse( nodePart.InnerText );
                nodePart = nodeDiveSite["location_id"];
                // The location id stays in handheld numbering here; ProcessData translates it
                // through SyncLocations.
                site.LocationId = int.Parse(nodePart.InnerText);
                nodePart = nodeDiveSite["divesite_name"];
                site.Name  = nodePart.InnerText;
                nodePart = nodeDiveSite["divesite_description"];
                site.Description = nodePart.InnerText;
                nodePart = nodeDiveSite["lastupdated"];
                site.LastUpdated = DateTime.Parse(nodePart.InnerText);
                // A handheld id already in the map marks an update and anything else is new. For
                // example, with the pair (desktop 20, handheld 5), site 5 is an update and site 6
                // is new.
                if( CheckPPCExists( site.ID ) ) {
                    ppcDiveSitesUpdated.Add( site );
                } else {
                    ppcDiveSitesNew.Add( site );
                }
            }
        }
        /// <summary>
        /// Linear scan by handheld id that stops at the first match; an empty map returns false.
        /// </summary>
        private bool CheckPPCExists( int Id ) {
            bool IDfound = false;
            for( int i = 0; ( !IDfound ) && ( i < syncDiveSitesList.Count ); i = ( i + 1 ) ) {
                SynchronizeMap syncUnit = ( SynchronizeMap )syncDiveSitesList[i];
                if( syncUnit.PocketPC == Id ) {
                    IDfound = true;
                }
            }
            return IDfound;
        }
        /// <summary>
        /// Same scan, keyed on the desktop id.
        /// </summary>
        private bool CheckDesktopExists( int Id ) {
            bool IDfound = false;
            for( int i = 0; ( !IDfound ) && ( i < syncDiveSitesList.Count ); i = ( i + 1 ) ) {
                SynchronizeMap syncUnit = ( SynchronizeMap )syncDiveSitesList[i];
                if( syncUnit.Desktop == Id ) {
                    IDfound = true;
                }
            }
            return IDfound;
        }
        /// <summary>
        /// Loads and compares a list of desktop dive site updates
        /// </summary>
        /// <param name="syncDate"></param>
        private void LoadDesktopDiveSites( DateTime syncDate ) {
            //init
            OleDbConnection conn = new OleDbConnection(Connection.logConnection);
            try {
                DiveSite site;
                string sSQL;
                //open connection
                conn.Open();
                // The current highest desktop id is read before any insert, so ProcessData can
                // number new handheld sites above it.
                sSQL = "SELECT MAX(DiveSiteID) FROM DiveSites_tab";
                OleDbCommand cmd = new OleDbCommand( sSQL, conn );
                OleDbDataReader dr = cmd.ExecuteReader();
                dr.Read();
                MaxDesktopDiveSiteId = Connection.getInt( dr, 0 );
                dr.Close();
                //create the sql statement
                sSQL = "SELECT DiveSiteID, LocationID, Name, Description, LastUpdated FROM DiveSites_tab WHERE LastUpdated > #" + Connection.DateString(syncDate) + "#";
                // Only rows with LastUpdated strictly after syncDate are read, with the date
                // written between # signs.
                cmd = new OleDbCommand(sSQL, conn);
                dr = cmd.ExecuteReader();
                while( dr.Read() ) {
                    //build a new in memory dive site
                    site = new DiveSite(-1);
                    site.ID = dr.GetInt32(0);
                    site.LocationId = dr.GetInt32(1);
                    site.Name = dr.GetString(2);
                    // GetString throws on a null Name or Description, which ends the whole read
                    // through the catch below.
                    site.Description = dr.GetString(3);
                    site.LastUpdated = Connection.getDate( dr, 4);
                    //Either update or insert
                    if( CheckDesktopExists( site.ID ) ) {
                        desktopDiveSitesUpdated.Add( site );
                    } else {
                        desktopDiveSitesNew.Add( site );
                    }
                    site = null;
                } //end while
                dr.Close();
                //close connection
                conn.Close();
            } catch(Exception e ) {
                // Errors are logged and passed on, so sync does not go on with partial lists.
                Log.LogEntry("Exception:" + e.Message, "SyncDiveSites", "LoadDesktopDiveSites");
                Console.WriteLine("Error: {0}", e.ToString());
                throw;
            } finally {
                conn.Close();
            }
        }
		#endregion
        #region Process Data Package
        /// <summary>
        /// Consumes the lists built by ProcessDiveSites. locationSync must already hold its
        /// location maps so that location ids can be translated in both directions.
        /// </summary>
        public void ProcessData(SyncLocations locationSync, XmlDocument xDoc, XmlNode xRoot, SyncResults results){
            //save each new PPC divesite to the desktop
            for( int i = 0; i < ppcDiveSitesNew.Count; i++ ) {
                DiveSite site = (DiveSite)ppcDiveSitesNew[i];
                //generate a new desktop id
                MaxDesktopDiveSiteId = MaxDesktopDiveSiteId + 1;
                // Each new handheld site is renumbered with the next desktop id (41 when the
                // maximum was 40), and its location is switched from handheld to desktop numbering
                // before the insert.
                int pId = site.ID;
                site.ID = MaxDesktopDiveSiteId;
                int oldLocId = site.LocationId;
                site.LocationId = locationSync.GetDesktopId( oldLocId );
                //save the divesite
                if( site.SaveToDatabase( true ) ) {
                    results.AddResult( true, pId , "PPCID:" + pId + " DesktopID:" + site.ID , "DiveSite", "Insert", "Download" );
                    // The pair is stored only when SaveToDatabase succeeded, so on the next sync
                    // this handheld id is treated as an update.
                    AddSyncEntry( pId, MaxDesktopDiveSiteId );
                } else {
                    results.AddResult( false, pId, "PPCID:" + pId + " DesktopID:" + site.ID, "DiveSite", "Insert", "Download" );
                }
            }
            //Create the xml data package to be send to the ppc
            XmlNode xDiveSites = xDoc.CreateNode( XmlNodeType.Element, "divesites", null );
            xRoot.AppendChild( xDiveSites );
            //add all the new dive sites
            XmlNode xNew = xDoc.CreateNode( XmlNodeType.Element , "new", null);
            xDiveSites.AppendChild( xNew );
            for( int i = 0; i < desktopDiveSitesNew.Count; i++ ) {
                // Desktop-only sites get the next handheld id (13 after a maximum of 12), and
                // their location is mapped to handheld numbering. The pair is then stored so the
                // new handheld id resolves on later syncs.
                MaxPPCDiveSiteId = MaxPPCDiveSiteId + 1;
                DiveSite site = (DiveSite)desktopDiveSitesNew[i];
                int dId = site.ID;
                int deskLocId = site.LocationId;
                site.ID = MaxPPCDiveSiteId;
                site.LocationId = locationSync.GetPocketPCId( deskLocId );
                //save the divesite
                if( site.SaveToXML( MaxPPCDiveSiteId, xDoc, xNew ) ) {
                    results.AddResult( true, dId , "PPCID:" + MaxPPCDiveSiteId + " DesktopID:" + dId , "DiveSite", "Insert", "Upload" );
                } else {
                    results.AddResult( false, dId, "PPCID:" + MaxPPCDiveSiteId + " DesktopID:" + dId, "DiveSite", "Insert", "Upload" );
                }
                AddSyncEntry( MaxPPCDiveSiteId, dId );
            }
            //Update the already exisiting PPC dive sites
            XmlNode xUpdate = xDoc.CreateNode( XmlNodeType.Element, "update", null );
            xDiveSites.AppendChild( xUpdate );
            for( int i = 0; i < ppcDiveSitesUpdated.Count; i++ ) {
                // For each handheld update, both the site id and its location id are translated to
                // desktop numbering before any save.
                DiveSite ppcDiveSite = (DiveSite)ppcDiveSitesUpdated[i];
                //Dive Site Id in the PPC
                int pId = ppcDiveSite.ID;
                //Location Id in the PPC
                int ppcLocId = ppcDiveSite.LocationId;
                //Dive Site Id in the database
                int dId = GetDesktopId( pId );
                //Location Id in the database
                int deskLocId = locationSync.GetDesktopId( ppcLocId );

                //search if there's a more recent update already present in the
                //desktop update list
                DiveSite deskDiveSite = FindUpdatedDesktop( dId );
                // Null means only the handheld changed the site. Otherwise the strictly later
                // LastUpdated wins and a tie goes to the desktop: handheld 10:05 against desktop
                // 10:00 saves the handheld copy, while equal times send the desktop copy under the
                // handheld id pId.
                if( deskDiveSite == null ) {
                    //save the changes to the desktop db
                    ppcDiveSite.ID = dId;
                    ppcDiveSite.LocationId = deskLocId;
                    // SaveToDatabase(false) takes the update path, as opposed to true for inserts;
                    // the id and location were just switched to desktop numbering.
                    if( ppcDiveSite.SaveToDatabase( false ) ) {
                        results.AddResult( true, pId , "PPCID:" + pId  + " DesktopID:" + dId , "DiveSite", "Update", "Download" );
                    } else {
                        results.AddResult( false, pId, "PPCID:" + pId + " DesktopID:" + dId, "DiveSite", "Update", "Download" );
                    }
                } else {
                    //check which one is more recent
                    if( ppcDiveSite.LastUpdated > deskDiveSite.LastUpdated ) {
                        //ok using the PPC version, save changes to the Dekstop db
                        ppcDiveSite.ID = dId;
                        ppcDiveSite.LocationId = deskLocId;
                        // In both conflict branches the desktop entry is removed from
                        // desktopDiveSitesUpdated, so the left-over loop does not send it again.
                        if( ppcDiveSite.SaveToDatabase( false ) ) {
                            results.AddResult( true, pId , "PPCID:" + pId  + " DesktopID:" + dId, "DiveSite", "Update", "Download" );
                        } else {
                            results.AddResult( false, pId, "PPCID:" + pId  + " DesktopID:" + dId, "DiveSite", "Update", "Download" );
                        }
                        //remove the desktop update
                        desktopDiveSitesUpdated.Remove( deskDiveSite );
                    } else {
                        //update the Location Id to be sent with the PPC update
                        deskDiveSite.LocationId = locationSync.GetPocketPCId( deskDiveSite.LocationId );
                        //check to see if the update was a success
                        if( deskDiveSite.SaveToXML( pId ,xDoc, xUpdate)  ) {
                            // The desktop copy goes out carrying its own location id translated
                            // to handheld numbering.
                            results.AddResult( true, pId , "PPCID:" + pId  + " DesktopID:" + dId, "DiveSite", "Update", "Download" );
                        } else {
                            results.AddResult( false, pId, "PPCID:"  + pId + " DesktopID:" + dId, "DiveSite", "Update", "Download" );
                        }
                        //remove the desktop update
                        desktopDiveSitesUpdated.Remove( deskDiveSite );
                    }
                }
            }//end for each updated
            //add the 'left over' desktop updates
            for( int i = 0; i < desktopDiveSitesUpdated.Count; i++ ) {
                // What is left was changed only on the desktop. Each site is sent as an update
                // under the handheld id from the map, with its location mapped to handheld
                // numbering; GetPocketPCId returns -1 for an unmapped desktop id.
                DiveSite deskDiveSite = (DiveSite)desktopDiveSitesUpdated[i];
                //Pocket PC Id
                int ppcId = GetPocketPCId( deskDiveSite.ID );
                //Location Id in the database
                int deskStationId = deskDiveSite.LocationId;
                //get the related PPC location id
                int ppcStationId = locationSync.GetPocketPCId( deskStationId );
                //update the Location Id to be sent with the PPC update
                deskDiveSite.LocationId = ppcStationId;
                if( deskDiveSite.SaveToXML( ppcId ,xDoc, xUpdate)  ) {
                    results.AddResult( true, deskDiveSite.ID , "PPCID:" + ppcId  + " DesktopID:" + deskDiveSite.ID, "DiveSite", "Update", "Upload" );
                } else {
                    results.AddResult( false, deskDiveSite.ID , "PPCID:" + ppcId  + " DesktopID:" + deskDiveSite.ID, "DiveSite", "Update", "Upload" );
                }
            } //for each update
        }
        /// <summary>
        /// Search for the more update Dive Site in the desktop list
        /// </summary>
        /// <param name="DesktopId">Desktop Id</param>
        /// <returns>Found Dive Site</returns>
        private DiveSite FindUpdatedDesktop( int DesktopId ) {
            // Returns the first desktop update with this desktop id, or null when none matches.
            int i = 0;
            bool IdFound = false;
            DiveSite site;
            DiveSite returnSite = null;
            while( ( !IdFound ) && ( i < desktopDiveSitesUpdated.Count ) ) {
                site = (DiveSite)desktopDiveSitesUpdated[i];
                if( site.ID == DesktopId ) {
                    returnSite = site;
                    IdFound = true;
                }
                i = i + 1;
            }
            return returnSite;
        }
        /// <summary>
        /// Add the synch releationship entry in the database
        /// </summary>
        /// <param name="ppcId"></param>
        /// <param name="desktopId"></param>
        private void AddSyncEntry( int ppcId, int desktopId ) {
            //add the synch reference
            string sSQL;
            OleDbConnection conn = new OleDbConnection(Connection.logConnection);
            try{
                OleDbCommand lCmd;
                // The pair joins syncDiveSitesList before the connection opens, so GetDesktopId
                // and GetPocketPCId see it even if the insert throws.
                SynchronizeMap syncSite = new SynchronizeMap( ppcId, desktopId );
                syncDiveSitesList.Add( syncSite );
                //open connection
                conn.Open();
                //insert into the synchroneMap
                sSQL =  "INSERT INTO SynchronizeDiveSites_tab VALUES(" + desktopId + "," + ppcId + ", '"+ Connection.DateString( System.DateTime.Now ) + "')";
                // The insert gives no column list, so the values follow table order: desktop id,
                // handheld id, then the current time from Connection.DateString.
                lCmd = new OleDbCommand(sSQL, conn);
                lCmd.ExecuteNonQuery();
                //close connection
                conn.Close();

            } catch(Exception e ) {
                // Failures are logged and swallowed, so ProcessData carries on whether or not the
                // map row was stored.
                Log.LogEntry("Exception:" + e.Message, "SyncDiveSites", "AddSyncEntry");
                Console.WriteLine("Error: {0}", e.ToString());
            } finally {
                conn.Close();
            }
        }
        /// <summary>
        /// Find the desktop Id of a dive site given a PPC Id
        /// </summary>
        /// <param name="PPCId"></param>
        /// <returns></returns>
        public int GetDesktopId( int PPCId ) {
            // Returns the desktop id of the first pair with this handheld id, or -1 when there is
            // none; ProcessPPCDelete skips a site when it gets -1.
            int i = 0;
            SynchronizeMap syncSite;
            bool SyncFound = false;
            int retVal = -1;
            while( ( !SyncFound  ) && ( i < syncDiveSitesList.Count ) ) {
                syncSite = (SynchronizeMap)syncDiveSitesList[i];
                if( syncSite.PocketPC == PPCId ) {
                    SyncFound = true;
                    retVal = syncSite.Desktop;
                }
                i = i + 1;
            }
            return retVal;
        }
        /// <summary>
        /// Find the PPC Id of a dive site from a desktop ID
        /// </summary>
        /// <param name="DesktopId"></param>
        /// <returns></returns>
        public int GetPocketPCId( int DesktopId ) {
            // Reverse lookup: returns the handheld id of the first pair with this desktop id, or
            // -1 when the desktop id is unmapped.
            int i = 0;
            SynchronizeMap syncSite;
            bool SyncFound = false;
            int retVal = -1;
            while( ( !SyncFound  ) && ( i < syncDiveSitesList.Count ) ) {
                syncSite = (SynchronizeMap)syncDiveSitesList[i];
                if( syncSite.Desktop == DesktopId ) {
                    SyncFound = true;
                    retVal = syncSite.PocketPC;
                }
                i = i + 1;
            }
            return retVal;
        }
		#endregion
	} //end class
} //end namespace
