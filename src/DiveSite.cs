/*
 * Represents one row of DiveSites_tab, loaded on demand: each getter calls EnsureLoaded, which
 * reaches doLoad and fills the fields from the row with this ID. Setters mark the object dirty
 * without loading it. doSave writes the object back as an INSERT or an UPDATE depending on whether
 * it is new. SaveToDatabase builds the same statements but lets the caller choose between them and
 * reports whether the statement ran. SaveToXML writes the site as a divesite element with each
 * field as a child element.
 */
using System;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant
{
	public class DiveSite : LoadableObject
	{
		protected int mLocationId;
		protected string mName;
		protected string mDescription;
		protected DateTime mLastUpdated;

		public DiveSite()
		{
		}

		public DiveSite(int anID)
		{
			Construct(anID);
		}

		public int LocationId
		{
			get
			{
				EnsureLoaded();
				return mLocationId;
			}
			set
			{
				isDirty = true;
				mLocationId = value;
			}
		}

		public string Name
		{
			get
			{
				EnsureLoaded();
				return mName;
			}
			set
			{
				isDirty = true;
				mName = value;
			}
		}

		public string Description
		{
			get
			{
				EnsureLoaded();
				return mDescription;
			}
			set
			{
				isDirty = true;
				mDescription = value;
			}
		}

		public DateTime LastUpdated
		{
			get
			{
				EnsureLoaded();
				return mLastUpdated;
			}
			set
			{
				isDirty = true;
				mLastUpdated = value;
			}
		}

		protected override void doLoad()
		{
			base.doLoad ();
			LoadDiveSite();
		}

		private void LoadDiveSite()
		{
            OleDbConnection logConn = null;
            OleDbCommand cmd;
            OleDbDataReader reader = null;

            // Selects the columns by name in the order the getInt, getString and getDate calls
            // below read them by index.
            string query = "SELECT locationId, name, description, lastupdated FROM DiveSites_tab WHERE DiveSiteID=" + ID;

            try
            {
                logConn = new OleDbConnection(Connection.logConnection);
                logConn.Open();
                cmd = new OleDbCommand(query, logConn);
                reader = cmd.ExecuteReader();

                // When no row has this ID, the fields keep their defaults, such as a null name.
                if (reader.Read())
                {
                    mLocationId = Connection.getInt(reader, 0);
                    mName = Connection.getString(reader, 1);
                    mDescription = Connection.getString(reader, 2);
                    mLastUpdated = Connection.getDate(reader, 3);
                }

                logConn.Close();
            }
            catch (Exception e)
            {
                // Only the ID is logged; the exception text goes to the console.
                Log.LogEntry("ID:" + ID, "DiveSite", "LoadDiveSite");
                Console.WriteLine("Error: {0}", e.ToString());
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                if (logConn != null)
                    logConn.Close();
            }
		}

		protected override void doSave()
		{
			// isNewObject picks INSERT for a site not yet stored and UPDATE otherwise.
			if (isNewObject)
				InsertDiveSite();
			else
				UpdateDiveSite();
		}

		private void InsertDiveSite()
		{
			string query;

            OleDbConnection logConn = null;
            OleDbCommand cmd;

            // VALUES is positional, so the table's columns must run ID, location, name,
            // description, last updated. SQLFix is applied to the two free-text fields before they
            // are quoted.
            query = "INSERT INTO DiveSites_tab VALUES(" +
                ID + ", " +
                mLocationId + ", '" +
                Connection.SQLFix(mName) + "', '" +
                Connection.SQLFix(mDescription) + "', '" +
                Connection.DateString(LastUpdated) + "')";

            try
            {
                logConn = new OleDbConnection(Connection.logConnection);
                logConn.Open();
                cmd = new OleDbCommand(query, logConn);

                cmd.ExecuteNonQuery();
                logConn.Close();
            }
            catch (Exception e)
            {
                // Errors reach only the console, so the caller is not told when the insert fails.
                Console.WriteLine("Error: {0}", e.ToString());
            }
            finally
            {
                if (logConn != null)
                    logConn.Close();
            }
		}

		 private void UpdateDiveSite()
		{
			string query;

            OleDbConnection logConn = null;
            OleDbCommand cmd;

            // Writes every field back, keyed on DiveSiteId, whether or not the field changed.
            query = "UPDATE DiveSites_tab SET LocationID=" +
                mLocationId +
                ", Name='" +
                Connection.SQLFix(mName) +
                "', Description='" +
                Connection.SQLFix(mDescription) +
                "', LastUpdated='" +
                Connection.DateString(mLastUpdated) +
                "' WHERE DiveSiteId=" +
                ID;

            try
            {
                logConn = new OleDbConnection(Connection.logConnection);
                logConn.Open();
                cmd = new OleDbCommand(query, logConn);

                cmd.ExecuteNonQuery();
                logConn.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: {0}", e.ToString());
            }
            finally
            {
                if (logConn != null)
                    logConn.Close();
            }
		}
		/// <summary>
		/// Loads first, then returns the site name, which is null when the row had no name.
		/// </summary>
		public override string ToString()
		{
			EnsureLoaded();
			return mName;
		}

		/// <summary>
		/// Unlike doSave, the caller decides between INSERT and UPDATE. The result is true only
		/// when the statement ran without an exception.
		/// </summary>
		public bool SaveToDatabase(bool isNew)
		{            
            OleDbConnection logConn;
			string sqlStatement;
			
            logConn = new OleDbConnection(Connection.logConnection);

			
			try 
			{
				logConn.Open();


				if (isNew)
				{
					sqlStatement = "INSERT INTO DiveSites_tab VALUES(" + 
                        ID.ToString() + ", " + 
                        mLocationId + ", '" + 
                        Connection.SQLFix(mName) + "', '" + 
                        Connection.SQLFix(mDescription) +"', '" + 
                        Connection.DateString(LastUpdated) + "')";

				}
				else 
				{
					sqlStatement = "UPDATE DiveSites_tab SET LocationID=" + mLocationId + ", Name='" + 
						Connection.SQLFix(mName) + "', Description='" + 
						Connection.SQLFix(mDescription)+ "', LastUpdated='" + 
						Connection.DateString(mLastUpdated)+ "'" +
						" WHERE DiveSiteId=" + ID.ToString();
				}

				// The full statement is written to the log before it runs.
				Log.LogEntry("SQL: " + sqlStatement, "DiveSite", "SaveToDatabase");
				
                // -------------------------
                //  Run the Query
                // -------------------------

                OleDbCommand cmd = new OleDbCommand(sqlStatement, logConn);
				cmd.ExecuteNonQuery();			

				logConn.Close();

			}
			catch (Exception e)
			{
				Console.WriteLine("Error: {0}", e.ToString());
				logConn.Close();
				return false;
			}
			return true;
		}

		public bool SaveToXML(int Id, XmlDocument xDoc, XmlNode xDiveSitesNode)
		{
			XmlNode xDiveSiteNode;
			XmlNode xDiveSiteSubnode;

			try
			{

				EnsureLoaded();
				xDiveSiteNode = xDoc.CreateNode(XmlNodeType.Element,"divesite",null);
				xDiveSitesNode.AppendChild(xDiveSiteNode);

				// Node - Dive Site ID
				xDiveSiteSubnode = xDoc.CreateNode(XmlNodeType.Element,"divesite_id",null);
                // -1 exports the site under its own ID; any other value is written to divesite_id
                // in its place.
                if (Id == -1)
                    xDiveSiteSubnode.InnerText = ID.ToString();
                else
                    xDiveSiteSubnode.InnerText = Id.ToString();
				xDiveSiteNode.AppendChild(xDiveSiteSubnode);

				// Node - Location ID
				xDiveSiteSubnode = xDoc.CreateNode(XmlNodeType.Element,"location_id",null);
				xDiveSiteSubnode.InnerText = mLocationId.ToString();
				xDiveSiteNode.AppendChild(xDiveSiteSubnode);

				// Node - Name
				xDiveSiteSubnode = xDoc.CreateNode(XmlNodeType.Element,"divesite_name",null);
				// A null name or description throws here. The method then returns false, with the
				// divesite element already appended and only some of its children present.
				xDiveSiteSubnode.InnerText = mName.ToString();
				xDiveSiteNode.AppendChild(xDiveSiteSubnode);

				// Node - Description
				xDiveSiteSubnode = xDoc.CreateNode(XmlNodeType.Element,"divesite_description",null);
				xDiveSiteSubnode.InnerText = mDescription.ToString();
				xDiveSiteNode.AppendChild(xDiveSiteSubnode);

				// Node - Last Updated
				xDiveSiteSubnode = xDoc.CreateNode(XmlNodeType.Element,"lastupdated",null);
				// Last updated is written in the same string form the SQL statements use.
				xDiveSiteSubnode.InnerText = Connection.DateString(mLastUpdated);
				xDiveSiteNode.AppendChild(xDiveSiteSubnode);
			}
			catch (Exception err)
			{
				string s;
				s = err.ToString();
				return false;
			}
			
			xDiveSiteNode = null;
			xDiveSiteSubnode = null;

			return true;
		}
	}
}
