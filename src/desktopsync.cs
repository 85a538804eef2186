/*
 * Runs both directions of the handheld synchronization. SyncData writes desktop changes, starting
 * with pending deletes, to sync\desktop.xml. ProcessPocketPC applies a file from the device, using
 * the last sync time kept in the registry. Entity handlers run in a fixed order, and most of them
 * receive the handler they depend on, such as the dive handler for deco stops. Every step adds to
 * one shared SyncResults until ResetResults replaces it.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Xml;
using Microsoft.Win32;

namespace Selmerix.DiveAssistant
{
	public class DesktopSync
	{
		// desktop sync objects

		private SyncDiver diverSync;
		private SyncEmergency emergencySync;
		private SyncBuddies buddySync;
		private SyncDecoStops decostopSync;
		private SyncDiveKit divekitSync;
		private SyncDiveKitServiceHistory serviceHistorySync;
		private SyncDiveOrganisations organisationsSync;
		private SyncDiveProfile diveprofileSync;
		private SyncDiveQualifications diveQualificationsSync;
		private SyncDiverQualifications diverQualificationsSync;
		private SyncDives diveSync;
		private SyncDiveSignature signatureSync;
		private SyncGasMixes gasmixSync;
		private SyncLocations locationsSync;
		private SyncDiveSites divesitesSync;
		private SyncWeight weightSync;
		private SyncGPS gpsSync;
		
		/// <summary>
		/// Collects the outcome of every step of both directions until ResetResults is called.
		/// </summary>
		protected SyncResults sync;
		
		public SyncResults Results
		{
			get { return sync; }
		}
		
		public void ResetResults()
		{
			sync = new SyncResults();
		}


		public DesktopSync()
		{
			sync = new SyncResults();

			diverSync = new SyncDiver();
			emergencySync = new SyncEmergency();
			buddySync = new SyncBuddies();
			decostopSync = new SyncDecoStops();
			divekitSync = new SyncDiveKit();
			serviceHistorySync = new SyncDiveKitServiceHistory();
			organisationsSync = new SyncDiveOrganisations();
			diveprofileSync = new SyncDiveProfile();
			diveQualificationsSync = new SyncDiveQualifications();
			diverQualificationsSync = new SyncDiverQualifications();
			diveSync = new SyncDives();
			signatureSync = new SyncDiveSignature();
			gasmixSync = new SyncGasMixes();
			locationsSync = new SyncLocations();
			divesitesSync = new SyncDiveSites();
			weightSync = new SyncWeight();
			gpsSync = new SyncGPS();
		}
		
		
	   		
    	private DateTime getLastSynced()
    	{
			DateTime dt;
    		try
    		{
	    		object obj;

				RegistryKey rkLocal = Registry.LocalMachine;
				// Reads the LastSynchronized registry value. If the key or value is missing, or
				// the text cannot be parsed, the catch below returns its default.
				RegistryKey rkDA = rkLocal.OpenSubKey("SOFTWARE\\Selmerix\\Dive Assistant", false);

				obj = rkDA.GetValue("LastSynchronized");
				rkDA.Close();
				// DateTime.Parse uses the current culture, so the stored text has to match that
				// format.
				dt = DateTime.Parse(obj.ToString());
    		}
    		catch (Exception)
    		// If an exception occurs, it probably won't find the key, so we will
    		// initialize it to the global 2000.
    		{
    			dt = new DateTime(2000, 1, 1, 0, 0, 0);
    		}
    		
    		return dt;
      	}
      	
      	

   		/// <summary>
   		/// The output file is always desktop.xml under the application directory. Delete entries
   		/// come first, and each handler runs after the handler it is given, for example locations
   		/// before dive sites and dives before deco stops.
   		/// </summary>
   		public void SyncData(string filename)
   		{
   			string fn = formMain.ApplicationDirectory + "\\sync\\desktop.xml";

    		XmlDocument xRoot = new XmlDocument();
            XmlNode xDivelog = xRoot.CreateNode(XmlNodeType.Element,"divelog",null);	// add divelog root node
            xRoot.AppendChild(xDivelog);

			loadDeleteXML(xRoot, xDivelog, sync);
   			diverSync.ProcessData(xRoot, xDivelog, sync);
   			emergencySync.ProcessData(diverSync, xRoot, xDivelog, sync);
   			buddySync.ProcessData(diverSync, xRoot, xDivelog, sync);
   			locationsSync.ProcessData(diverSync, xRoot, xDivelog, sync);
   			divesitesSync.ProcessData(locationsSync, xRoot, xDivelog, sync);
   			diverQualificationsSync.ProcessData(diverSync, xRoot, xDivelog, sync);
    		divekitSync.ProcessData(diverSync, xRoot, xDivelog, sync);
    		serviceHistorySync.ProcessData(divekitSync, xRoot, xDivelog, sync);
    		diveSync.ProcessData(diverSync, xRoot, xDivelog, sync);
    		decostopSync.ProcessData(diveSync, xRoot, xDivelog, sync);
     		signatureSync.ProcessData(diveSync, xRoot, xDivelog, sync);
     		diveprofileSync.ProcessData(diveSync, xRoot, xDivelog, sync);
     		gasmixSync.ProcessData(diveSync, xRoot, xDivelog, sync);
     		weightSync.ProcessData(diverSync, xRoot, xDivelog, sync);
    		gpsSync.ProcessData(diveSync, xRoot, xDivelog, sync);

			// The document is written only after every handler has added its nodes, with UTF-8
			// encoding.
			XmlTextWriter xText = new XmlTextWriter(fn, Encoding.UTF8);			
			xRoot.Save(xText);
			xText.Close();
			xRoot = null;

		}
		
		
		///////////////////////////////////////////////////////////////////
		// loadDeleteXML(XmlDocument xDoc, XmlNode xDivelog, SyncResults results)
		//	This function stores all the entries from the Delete_tab - which are
		//	objects which should have been remove at the pocketpc, and what should
		//	be removed.
		//////////////////////////////////////////////////////////////////
		private bool loadDeleteXML(XmlDocument xDoc, XmlNode xDivelog, SyncResults results)
		{
			bool retVal = true;
			
			string statement;
			
			int tableItemID;
			string tableName;
			
			XmlNode tableNode, deleteNode, iNode;
			
			OleDbConnection conn = null;
			OleDbCommand cmd;

			OleDbDataReader reader = null;
	
			// load desktop changes into xml
			statement = "SELECT Type, ID FROM Delete_tab";				
            // The deletes element is appended before the query runs, so it is present even when
            // reading Delete_tab fails.
            tableNode = xDoc.CreateNode(XmlNodeType.Element,"deletes",null);
            xDivelog.AppendChild(tableNode);

			try
			{
				conn = new OleDbConnection(Connection.logConnection);
				conn.Open();
	
	         	cmd = new OleDbCommand(statement, conn);
	     	   	reader = cmd.ExecuteReader();

				while (reader.Read())
				{
					deleteNode = xDoc.CreateNode(XmlNodeType.Element,"delete",null);
		      		tableNode.AppendChild(deleteNode);

					tableName = Connection.getString(reader,0);
		 	 		iNode = xDoc.CreateNode(XmlNodeType.Element,"type",null);
		 	 		iNode.InnerText = tableName.ToString();
		 			deleteNode.AppendChild(iNode);

		 	 		tableItemID = Connection.getInt(reader,1);;
		 	 		iNode = xDoc.CreateNode(XmlNodeType.Element,"id",null);
		 	 		iNode.InnerText = tableItemID.ToString();
		 			deleteNode.AppendChild(iNode);
	
					// Each queued delete is also recorded as an upload in the results, under the
					// type name read from the row.
					results.AddResult (true, tableItemID, tableName + "ID: " + tableItemID, tableName, "Delete", "Upload");
				}			
			}
			catch (Exception e)
			{
				Log.LogEntry("Exception:" + e.Message, "DesktopSync", "loadDeleteXML");
				retVal = false;
			}
			finally
			{
				// The finally block closes the reader and the connection on success and on
				// failure.
				if (reader != null) reader.Close();
				if (conn != null) conn.Close();		
			}
			
			return retVal;
		}

		
		///////////////////////////////////////////////////////////////////
		// clearDelete()
		//	This function is used to remove all object deletes to be done
		//	on a pocketpc. (Restore all databases from the D->PC - and
		//	there is no need to propogate delete.
		////////////////////////////////////////////////////////////////////
		public void ClearDelete()
		{
			// Empties Delete_tab without exporting it, so any queued deletes are discarded.
			string statement = "DELETE FROM Delete_tab";
			Connection.RunStatement(statement);
		}
				
		public void ProcessPocketPC(string filename)
		{

			XmlDocument xPocketPCDoc = new XmlDocument();
			XmlNode xPocketPCDivelog;
			
			DateTime lastSync;
			
			// load our last synced table:
			lastSync = getLastSynced();
	  		
			xPocketPCDoc.Load(filename);
	  		
			// The XmlNode indexer returns the first child element named divelog, or null if there
			// is none. That value is passed to every handler below.
			xPocketPCDivelog = xPocketPCDoc["divelog"];
	  		
			
			// Handlers run in the same dependency order as SyncData, so divers come before dives
			// and dives come before the records that belong to them.
			diverSync.ProcessDivers(xPocketPCDivelog, lastSync, sync);
			emergencySync.ProcessEmergency(xPocketPCDivelog, lastSync, sync);
			buddySync.ProcessBuddies(xPocketPCDivelog, lastSync, sync);
			locationsSync.ProcessLocations(xPocketPCDivelog, lastSync, sync);
			divesitesSync.ProcessDiveSites(xPocketPCDivelog, lastSync, sync);
			diverQualificationsSync.ProcessQualifications(xPocketPCDivelog, lastSync, sync);
			divekitSync.ProcessDiveKit(xPocketPCDivelog, lastSync, sync);
			serviceHistorySync.ProcessDiveKitHistory(xPocketPCDivelog, lastSync, sync);
			diveSync.ProcessDives(xPocketPCDivelog, lastSync, sync);
			decostopSync.ProcessDecoStops(xPocketPCDivelog, lastSync, sync);
			signatureSync.ProcessSignature(xPocketPCDivelog, lastSync, sync);
			diveprofileSync.ProcessProfile(xPocketPCDivelog, lastSync, sync);
			gasmixSync.ProcessGaxMixes(xPocketPCDivelog, lastSync, sync);
			weightSync.ProcessWeights(xPocketPCDivelog, lastSync, sync);			
			gpsSync.ProcessGPS(xPocketPCDivelog, lastSync, sync);
			
		}
	}
}
