/*
 * Reconciles handheld and desktop dive signatures in two phases. ProcessSignature first loads the
 * stored desktop-to-handheld id pairs. It then splits the handheld's XML signatures, and the
 * desktop rows changed since the last sync, into new and updated lists by checking them against
 * those pairs. ProcessData must run afterwards: it inserts new handheld signatures into the
 * database, writes new and updated desktop signatures into a signatures element of the outgoing
 * XML, and settles records changed on both sides by keeping the later LastUpdated. Signature ids
 * are translated through the dive id maps of the SyncDives object, and each new pairing is added
 * to the signature map both in memory and in the database.
 */
using System;
using System.Xml;
using System.Collections;
using System.Data.OleDb;
namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Synchronization Process for DiveSignature
	/// </summary>
	public class SyncDiveSignature
	{
		#region Private Variables
		/// <summary>
		/// In-memory copy of the signature id map. LoadSignatureMap fills it and AddSyncEntry
		/// extends it, and the Check methods scan it to decide whether a record is new or an
		/// update.
		/// </summary>
		private ArrayList syncSignatureList; //list of SyncSignatures
		/// <summary>
		/// Handheld signatures from the incoming XML. Ids not yet in the map go here; ids already
		/// mapped go to ppcSignatureUpdated.
		/// </summary>
		private ArrayList ppcSignatureNew; //list of Signatures
		private ArrayList ppcSignatureUpdated; //list of Signatures
		/// <summary>
		/// Desktop signatures changed after the last sync date, split the same way by desktop id.
		/// ProcessData removes entries from desktopSignatureUpdated as it settles them against
		/// handheld updates.
		/// </summary>
		private ArrayList desktopSignatureNew; //list of Signatures
		private ArrayList desktopSignatureUpdated; //list of Signatures
		#endregion
		#region INIT
		/// <summary>
		/// Constructor
		/// </summary>
		public SyncDiveSignature(){
			syncSignatureList = new ArrayList();
			ppcSignatureNew = new ArrayList();
            ppcSignatureUpdated = new ArrayList();
            desktopSignatureNew = new ArrayList();
            desktopSignatureUpdated = new ArrayList();
		}
		#endregion
		#region Process Signature Change
		/// <summary>
		/// Master function to handle signature synchronization
		/// </summary>
		/// <param name="xmlDiveLogNode">Reference to xml node of dive log</param>
		/// <param name="syncDate">Last time the Divebook was synchronized</param>
		/// <param name="results">Synchronization Results</param>
		public void ProcessSignature( XmlNode xmlDiveLogNode, DateTime syncDate, SyncResults results ){
			// Order matters: both loaders classify against syncSignatureList, so the map must be
			// read first or every record would land in a New list.
			LoadSignatureMap();
			LoadPPCSignature(xmlDiveLogNode);
			LoadDesktopSignature(syncDate);
		}
        /// <summary>
        /// Retreives the list of all signatures from the SynchronizeDiveSignature_tab table
        /// </summary>
        private void LoadSignatureMap() {
            int ppc;
            int desk;
            SynchronizeMap sSynchronizeMap;
            string sSQL;

            //init
            OleDbConnection conn = new OleDbConnection(Connection.logConnection);
            // Any failure is logged and rethrown, so the sync does not go on with a partial map.
            try {
                //open connection
                conn.Open();

                //get the signature map
                sSQL = "SELECT Desktop, PocketPC FROM SynchronizeDiveSignature_tab";
                OleDbCommand cmd = new OleDbCommand(sSQL, conn);
                OleDbDataReader dr = cmd.ExecuteReader();
                // Rows are appended without clearing the list, so it holds one copy of the table
                // only when this runs once per instance, as ProcessSignature does.
                while( dr.Read() ) {
                    // The columns come back as Desktop then PocketPC, while SynchronizeMap takes
                    // the handheld id first, hence the swapped argument order below.
                    desk = dr.GetInt32( 0 );
                    ppc = dr.GetInt32(1);
                    sSynchronizeMap = new SynchronizeMap( ppc, desk );
                    syncSignatureList.Add( sSynchronizeMap );
                }
                dr.Close();
                dr = null;
                cmd = null;
                //close connection
                conn.Close();
            } catch(Exception e )  {
                Log.LogEntry( "Exception:" + e.Message, "SyncDiveSignature", "LoadSignatureMap" );
                Console.WriteLine("Error: {0}", e.ToString());
                throw;
            } finally {
                conn.Close();
            }
        }
        /// <summary>
        /// Reads list of signatured from the PPC dive log and compares them to a list of Desktop Signatures
        /// </summary>
        /// <param name="xmlDiveLogNode">node referecne to dive log</param>
        private void LoadPPCSignature( XmlNode xmlDiveLogNode ) {
            // Expects a signatures element whose children each carry id, signature and
            // lastupdated. Nothing here catches exceptions, so a missing element, or text that
            // int.Parse or DateTime.Parse rejects, throws out to the caller of ProcessSignature.
            XmlNode x = xmlDiveLogNode["signatures"];
            //get each signature
            XmlNodeList nodes = x.ChildNodes;
            for( int i = 0; i < nodes.Count; i++ ) {
                Signature sig = new Signature();
                XmlNode nodeSignature = nodes[i];
                XmlNode nodeId = nodeSignature["id"];
                sig.ID = int.Parse( nodeId.InnerText );
                nodeId = nodeSignature["signature"];
                sig.DiveSignature = nodeId.InnerText;
                nodeId = nodeSignature["lastupdated"];
                sig.LastUpdated = DateTime.Parse( nodeId.InnerText );
                // A handheld id already present in the map marks an update. For example, the pair
                // (desktop 7, handheld 3) puts handheld signature 3 into ppcSignatureUpdated.
                if( CheckPPCExists( sig.ID ) ) {
                    ppcSignatureUpdated.Add( sig );
                } else {
                    ppcSignatureNew.Add( sig );
                }
            }
        }
        /// <summary>
        /// Linear scan of the map by handheld id that stops at the first match; an empty map
        /// returns false.
        /// </summary>
        private bool CheckPPCExists( int Id ) {
            bool IDfound = false;
            for( int i = 0; ( !IDfound ) && ( i < syncSignatureList.Count ); i = ( i + 1 ) ) {
                SynchronizeMap syncSig = ( SynchronizeMap )syncSignatureList[i];
                if( syncSig.PocketPC == Id ) {
                    IDfound = true;
                }
            }
            return IDfound;
        }
        /// <summary>
        /// Same scan as CheckPPCExists, keyed on the desktop id.
        /// </summary>
        private bool CheckDesktopExists( int Id ) {
            bool IDfound = false;
            for( int i = 0; ( !IDfound ) && ( i < syncSignatureList.Count ); i = ( i + 1 ) ) {
                SynchronizeMap syncSig = ( SynchronizeMap )syncSignatureList[i];
                if( syncSig.Desktop == Id ) {
                    IDfound = true;
                }
            }
            return IDfound;
        }
        /// <summary>
        /// Reads only rows whose LastUpdated is strictly later than syncDate, written as a date
        /// literal between # signs. A row changed exactly at syncDate is not picked up.
        /// </summary>
        private void LoadDesktopSignature(DateTime syncDate) {
            Signature sig;
            //create the sql statement
            string sSQL = "SELECT Id, Signature, LastUpdated FROM DiveSignature_tab WHERE LastUpdated > #" + Connection.DateString( syncDate) + "#";
            //init connection
            OleDbConnection conn = new OleDbConnection( Connection.logConnection );
            try {
                //open connection
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(sSQL, conn);
                OleDbDataReader dr = cmd.ExecuteReader();
                while( dr.Read() ) {
                    //build a new in memory signature
                    sig = new Signature();
                    sig.ID = dr.GetInt32(0);
                    sig.DiveSignature = Connection.getString(dr, 1);
                    sig.LastUpdated = Connection.getDate( dr, 2);
                    //Either update or insert
                    if( CheckDesktopExists( sig.ID ) ) {
                        desktopSignatureUpdated.Add( sig );
                    } else {
                        desktopSignatureNew.Add( sig );
                    }
                    sig = null;
                } //end while
                dr.Close();
                //close connection
                conn.Close();
            } catch(Exception e ) {
                // As in LoadSignatureMap, errors are logged and rethrown.
                Log.LogEntry("Exception:" + e.Message, "SyncDiveSignature", "LoadDesktopSignature");
                Console.WriteLine("Error: {0}", e.ToString());
                throw;
            } finally {
                conn.Close();
            }
        }
		#endregion
		#region Process Data Package
        /// <summary>
        /// Execute the process to synchronize signatures
        /// </summary>
        /// <param name="diveSync">Reference to the Dive Sync Object, needed to get the correct signature id because the signature id is a foreign key in the dive table</param>
        /// <param name="xDoc"></param>
        /// <param name="xRoot"></param>
        /// <param name="results"></param>
        public void ProcessData(SyncDives diveSync, XmlDocument xDoc, XmlNode xRoot, SyncResults results){
            //for each new PPC signature, map to the desktop dive id
            for( int i = 0; i < ppcSignatureNew.Count; i++ ) {
                Signature sig = (Signature)ppcSignatureNew[i];
                int dId = sig.ID;
                // A handheld id of -1 is skipped entirely: nothing is saved, reported or mapped
                // for it.
                if( dId != -1 ) {
                    // The id is translated through the dive map, not syncSignatureList, because
                    // the signature is keyed by its dive's id. For example, handheld dive 3 mapped
                    // to desktop dive 7 gives this signature id 7 before the insert.
                    sig.ID = diveSync.GetDesktopId( dId );
                    //save the signature
                    if( sig.SaveToDatabase( true ) ) {
                        results.AddResult( true, dId , "PPCID:" + dId + " DesktopID:" + sig.ID , "Signature", "Insert", "Download" );
                        // The pair is recorded only when the save succeeded, so the next sync
                        // treats this signature as existing on both sides.
                        AddSyncEntry( dId, sig.ID );
                    } else {
                        results.AddResult( false, dId, "PPCID:" + dId + " DesktopID:" + sig.ID, "Signature", "Insert", "Download" );
                    }
                }
            }
            //Create the xml data package to be sent to the ppc
            XmlNode xDiveSignature = xDoc.CreateNode( XmlNodeType.Element, "signatures", null );
            xRoot.AppendChild( xDiveSignature );
            //add all the new signatures
            XmlNode xNew = xDoc.CreateNode( XmlNodeType.Element , "new", null);
            xDiveSignature.AppendChild( xNew );
            for( int i = 0; i < desktopSignatureNew.Count; i++ ) {
                Signature sig = (Signature)desktopSignatureNew[i];
                int dId = sig.ID;
                // For a desktop-only signature, the handheld id comes from the dive map. A result
                // of -1 skips the record, so it gets no XML, no result and no map row.
                int ppcId = diveSync.GetPocketPCId( sig.ID );
                sig.ID = ppcId;
                if( ppcId != -1 ) {
                    if (sig.SaveToXML(ppcId, xDoc, xNew)) {
                        results.AddResult( true, dId , "PPCID:" + ppcId + " DesktopID:" + dId , "Signature", "Insert", "Upload" );
                    } else {
                        results.AddResult( false, dId, "PPCID:" + ppcId + " DesktopID:" + dId, "Signature", "Insert", "Upload" );
                    }
                    AddSyncEntry( ppcId, dId );
                }
            }
            //Update the already exisiting PPC signatures
            XmlNode xUpdate = xDoc.CreateNode( XmlNodeType.Element, "update", null );
            xDiveSignature.AppendChild( xUpdate );
            for( int i = 0; i < ppcSignatureUpdated.Count; i++ ) {
                Signature ppcSignature = (Signature)ppcSignatureUpdated[i];
                int pId = ppcSignature.ID;
                int dId = diveSync.GetDesktopId( pId );
                // Looks for a desktop change to the same signature since the last sync; null means
                // only the handheld changed it.
                Signature deskSignature = FindUpdatedDesktop( dId );
                // When both sides changed, the strictly later LastUpdated wins and a tie goes to
                // the desktop. Handheld 10:05 against desktop 10:00 saves the handheld copy to the
                // database, while equal times send the desktop copy to the handheld under pId.
                if( deskSignature == null ) {
                    //save the changes to the desktop db
                    ppcSignature.ID = dId;
                    // SaveToDatabase(false) takes the update path, as opposed to true for new
                    // signatures. The id was switched to the desktop id just before this call.
                    if( ppcSignature.SaveToDatabase(false) ) {
                        results.AddResult( true, pId , "PPCID:" + pId  + " DesktopID:" + dId , "Signature", "Update", "Download" );
                    } else {
                        results.AddResult( false, pId, "PPCID:" + pId + " DesktopID:" + dId, "Signature", "Update", "Download" );
                    }
                } else {
                    //check which one is more recent
                    if( ppcSignature.LastUpdated > deskSignature.LastUpdated ) {
                        //ok using the PPC version, save changes to the Dekstop db
                        ppcSignature.ID = dId;
                        // In both conflict branches the desktop entry is then removed from
                        // desktopSignatureUpdated, so the left-over loop below does not send it a
                        // second time.
                        if( ppcSignature.SaveToDatabase(false) ) {
                            results.AddResult( true, pId , "PPCID:" + pId  + " DesktopID:" + dId, "Signature", "Update", "Download" );
                        } else {
                            results.AddResult( false, pId, "PPCID:" + pId  + " DesktopID:" + dId, "Signature", "Update", "Download" );
                        }
                        //remove the desktop update
                        desktopSignatureUpdated.Remove( deskSignature );
                    } else {
                        //check to see if the update was a success
                        if( deskSignature.SaveToXML( pId ,xDoc, xUpdate)  ) {
                            results.AddResult( true, dId , "PPCID:" + pId  + " DesktopID:" + dId, "Signature", "Update", "Upload" );
                        } else {
                            results.AddResult( false, dId, "PPCID:"  + pId + " DesktopID:" + dId, "Signature", "Update", "Upload" );
                        }
                        //remove the desktop update
                        desktopSignatureUpdated.Remove( deskSignature );
                    }
                }
            }//end for each updated
            //add the 'left over' desktop updates
            for( int i = 0; i < desktopSignatureUpdated.Count; i++ ) {
                // Anything left here was changed only on the desktop, so it is sent to the
                // handheld as an update under the handheld id from the dive map.
                Signature deskSignature = (Signature)desktopSignatureUpdated[i];
                int ppcId = diveSync.GetPocketPCId( deskSignature.ID );
                if( deskSignature.SaveToXML( ppcId ,xDoc, xUpdate)  ) {
                    results.AddResult( true, ppcId , "PPCID:" + ppcId  + " DesktopID:" + deskSignature.ID, "Signature", "Update", "Upload" );
                } else {
                    results.AddResult( false, ppcId , "PPCID:" + ppcId  + " DesktopID:" + deskSignature.ID, "Signature", "Update", "Upload" );
                }
            } //for each update
        }
        /// <summary>
        /// Search for the more update signature in the desktop list
        /// </summary>
        /// <param name="DesktopId">desktopId</param>
        /// <returns>Found Signature</returns>
        private Signature FindUpdatedDesktop( int DesktopId ) {
            // Returns the first entry in desktopSignatureUpdated with this desktop id, or null
            // when none matches.
            int i = 0;
            bool IdFound = false;
            Signature sig;
            Signature returnSig = null;
            while( ( !IdFound ) && ( i < desktopSignatureUpdated.Count ) ) {
                sig = (Signature)desktopSignatureUpdated[i];
                if( sig.ID == DesktopId ) {
                    returnSig = sig;
                    IdFound = true;
                }
                i = i + 1;
            }
            return returnSig;
        }
        /// <summary>
        /// Add the synch releationship entry in the database
        /// </summary>
        /// <param name="ppcId"></param>
        /// <param name="desktopId"></param>
        private void AddSyncEntry( int ppcId, int desktopId ) {
            //add the synch reference
            string sSQL;
            // The pair joins syncSignatureList before the connection opens, so the in-memory map
            // includes it even if the insert below throws.
            OleDbConnection conn = new OleDbConnection(Connection.logConnection);
            try{
                SynchronizeMap syncSig = new SynchronizeMap( ppcId, desktopId );
                syncSignatureList.Add( syncSig );
                //open connection
                conn.Open();
                //insert into the synchroneMap
                sSQL =  "INSERT INTO SynchronizeDiveSignature_tab VALUES(" + desktopId + "," + ppcId + ", '"+ Connection.DateString( System.DateTime.Now ) + "')";
                // The insert gives no column list, so the values follow table order: desktop id,
                // handheld id, then the current time formatted by Connection.DateString.
                OleDbCommand lCmd = new OleDbCommand(sSQL, conn);
                lCmd.ExecuteNonQuery();
                //close connection
                conn.Close();

            } catch(Exception e ) {
                // Failures are logged and swallowed, so callers carry on whether or not the map
                // row was stored.
                Log.LogEntry("Exception:" + e.Message, "SyncDiveSignature", "AddSyncEntry");
                Console.WriteLine("Error: {0}", e.ToString());
            } finally {
                conn.Close();
            }
        }
		#endregion

	} //end class
} //end namespace
