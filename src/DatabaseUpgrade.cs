/*
 * Brings the dive log database schema up to AppVersion by running a fixed list of SQL changes,
 * each tagged with the schema version it belongs to. The constructor fills that list in order.
 * UpdateDatabase reads the highest version recorded in Database_tab through GetCurrentVersion,
 * then runs every change whose tag falls in range, in list order, on its own connection. After the
 * first change that succeeds, it records AppVersion in Database_tab, once per run.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections;

namespace Selmerix.DiveAssistant
{
	public class DatabaseUpgrade
	{
		/// <summary>
		/// Changes are tagged 1 to 4; a change tagged 5 or higher would never run while this stays
		/// 5.
		/// </summary>
		public static int AppVersion = 5;
		private ArrayList ListContents = new ArrayList();
		
		public DatabaseUpgrade()
		{
			ListContents = new ArrayList();
			DatabaseUpgradeItem item;

			// Each ALTER that adds a column is followed by an UPDATE that fills it, so list order
			// matters: the UPDATE fails if it runs before its ALTER.
			item = new DatabaseUpgradeItem(1, "ALTER TABLE dives_tab ADD COLUMN Weather VARCHAR(20)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(1, "UPDATE dives_tab SET Weather = ''");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(1, "CREATE TABLE Delete_tab(Type VARCHAR(20), ID INT)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(1, "CREATE TABLE Weight_tab(ID INT, DiverId INT, Type VARCHAR(20), Condition VARCHAR(255), Weight VARCHAR(20), LastUpdated DATETIME)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(1, "CREATE TABLE SynchronizeWeight_tab(Desktop INT, PocketPC INT, LastUpdated DATETIME)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(2, "ALTER TABLE divers_tab ADD COLUMN SupportLock BIT");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(2, "UPDATE divers_tab SET SupportLock = 0");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(2, "ALTER TABLE divers_tab ADD COLUMN DiveTime VARCHAR(6)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(2, "UPDATE divers_tab SET DiveTime = '0'");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(2, "ALTER TABLE divers_tab ADD COLUMN Dives VARCHAR(6)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(2, "UPDATE divers_tab SET Dives = '0'");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(2, "ALTER TABLE dives_tab ADD COLUMN Locked BIT");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(2, "UPDATE dives_tab SET Locked = 0");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(2, "ALTER TABLE dives_tab ADD COLUMN DiveType VARCHAR(20)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(2, "UPDATE dives_tab SET DiveType = ''");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(2, "ALTER TABLE dives_tab ADD COLUMN Unit VARCHAR(10)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(2, "UPDATE dives_tab SET Unit = ''");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(3, "CREATE TABLE GPS_tab(ID INT, DiveId INT, Latitude VARCHAR(30), Longitude VARCHAR(30), Comment TEXT, GPSTime DATETIME, LastUpdated DATETIME)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(3, "CREATE TABLE SynchronizeGPS_tab(Desktop INT, PocketPC INT, LastUpdated DATETIME)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(4, "CREATE TABLE DiveSites_tab(DiveSiteID INT, LocationID INT, Name VARCHAR(50), Description VARCHAR(255), LastUpdated DATETIME)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(4, "CREATE TABLE SynchronizeDiveSites_tab(Desktop INT, PocketPC INT, LastUpdated DATETIME)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(4, "ALTER TABLE BuddyList_tab ADD COLUMN Organisation VARCHAR(50)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(4, "ALTER TABLE BuddyList_tab ADD COLUMN Qualification VARCHAR(50)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(4, "ALTER TABLE BuddyList_tab ADD COLUMN MembershipNumber VARCHAR(50)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(4, "UPDATE BuddyList_tab SET Organisation='', Qualification='', MembershipNumber=''");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(4, "ALTER TABLE Locations_tab ADD COLUMN Country VARCHAR(50)");
			ListContents.Add(item);

			item = new DatabaseUpgradeItem(4, "ALTER TABLE Locations_tab ADD COLUMN State VARCHAR(50)");
			ListContents.Add(item);
		}

		public void UpdateDatabase()
		{
			string strSQL;
			bool NeedUpgrade = false;
			// make a new connection
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);
			conn.Open();

			int currentVersion;

			// Get the current version of the database
			currentVersion = GetCurrentVersion();
			
			// Now go through the changes executing those which are needed //
			for (int i = 0; i < ListContents.Count; i++)
			{
				DatabaseUpgradeItem item = (DatabaseUpgradeItem) ListContents[i];
				
				// Runs items tagged from the current version up to AppVersion - 1; for example, a
				// database at version 3 runs the tag 3 and tag 4 changes, and one at 0 runs them
				// all. Items with the database's own tag are included, and any that throw, such as
				// adding a column that already exists, are logged and skipped.
				if (currentVersion <= item.Version && item.Version < AppVersion)
				{
					try
					{
						OleDbCommand acom = new OleDbCommand(item.Change, conn);
						acom.ExecuteNonQuery();
						// The version row is written only after a change succeeds, and only once,
						// so a run where every change fails records nothing.
						if (!NeedUpgrade)
						{
							// Written through the shared log connection in RunStatement, not
							// through conn.
							strSQL = "INSERT INTO Database_tab VALUES (" + AppVersion + ", '" + Connection.DateString(DateTime.Now) + "')";
							Connection.RunStatement(strSQL);
							NeedUpgrade = true;
						}
					}
					catch (Exception e)
					{
						Log.LogEntry(e.Message, "DatabaseUpgrade", "UpdateDatabase");
					}
				}
			}
			conn.Close();
		}
		private int GetCurrentVersion()
		{
			string strSQL;
			// Stays 0 when Database_tab is empty, as MAX returns null, which makes UpdateDatabase
			// run every change. A read that fails gives AppVersion, so no change runs again over
			// the user's data; the next start reads the version afresh.
			int version = 0;

			// Initialise the connection //
			OleDbConnection aConnection = new OleDbConnection(Connection.logConnection);
			OleDbDataReader aReader = null;
			
			try
			{
				aConnection.Open();
				strSQL = "SELECT MAX(Version) FROM Database_tab";
				OleDbCommand aCommand = new OleDbCommand(strSQL, aConnection);
				aReader = aCommand.ExecuteReader();
			
				while (aReader.Read())
				{
					version = Connection.getInt(aReader, 0);
				}
			
				aReader.Close();
				aConnection.Close();
			}
			catch (Exception)
			{
				version = AppVersion;
			}
			finally
			{
				if (aReader != null)
					aReader.Close();
				aConnection.Close();
			}
			return version;
		}
	}
}
