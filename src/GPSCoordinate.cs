/*
 * Holds one GPS position recorded for a dive, stored as a row of GPS_tab keyed by the inherited
 * ID, and moves it between that row and an XML export. Property getters call EnsureLoaded before
 * returning a field, while setters only store the value and set isDirty. There are two ways to
 * save: doSave picks InsertGPS or UpdateGPS from isNewObject, and SaveToDatabase takes the choice
 * from its caller and reports whether the statement ran. SaveSyncNew always inserts, and SaveToXML
 * appends a gps element under a parent node that the caller supplies.
 */
using System;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant
{
	public class GPSCoordinate : LoadableObject
	{
    #region Properties

    protected string mLatitude;
		protected string mLongitude;
		protected DateTime mTime;
		protected string mComment;
    protected DateTime mLastUpdated;
    private Int32 mDiveId;

    public Int32 DiveId
    {
        get { EnsureLoaded(); return mDiveId; }
        set { isDirty = true; mDiveId = value; }
    }

    public string Latitude
    {
      get { EnsureLoaded(); return mLatitude; }
      set { isDirty = true; mLatitude = value; }
    }

    public string Longitude
    {
      get { EnsureLoaded(); return mLongitude; }
      set { isDirty = true; mLongitude = value; }
    }

    public string Comment
    {
        get { EnsureLoaded(); return mComment; }
        set { isDirty = true; mComment = value; }
    }

    public DateTime GPSTime
    {
        get { EnsureLoaded(); return mTime; }
        set { isDirty = true; mTime = value; }
    }
    public DateTime LastUpdated
    {
        get { EnsureLoaded(); return mLastUpdated; }
        set { isDirty = true; mLastUpdated = value; }
    }


    #endregion

    public GPSCoordinate() {}

    public GPSCoordinate(int coordinateId, int aDiveId)
    {
      mDiveId = aDiveId;
      Construct(coordinateId);
    }

    protected override void doLoad()
		{
			// Get the data for this GPS coordinate
			string sql = "SELECT DiveId, Latitude, Longitude, Comment, GPSTime, LastUpdated FROM GPS_tab WHERE Id=" + ID;
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);

			try
			{
				conn.Open();

				OleDbCommand myCommand = new OleDbCommand(sql,conn);
				OleDbDataReader reader = myCommand.ExecuteReader();
				// If no row has this Id, the fields keep their current values and no error is
				// raised.
				if (reader.Read())
				{
          mDiveId = Connection.getInt(reader,0);
          mLatitude = Connection.getString(reader,1);
          mLongitude = Connection.getString(reader,2);
          mComment = Connection.getString(reader,3);
					mTime = Connection.getDate(reader,4);
          mLastUpdated = Connection.getDate(reader, 5);

					reader.Close();
					conn.Close();
				}
			}
			catch (Exception ex)
			{
				// A failure is only logged and the caller gets no signal; any fields assigned
				// before the failure keep their new values.
				Log.LogEntry("ID:" + ID + " Exception:" + ex.Message, "GPSCoordinate", "doLoad");
			}
			finally
			{
				conn.Close();
			}

		}

    protected override void doSave()
    {
      // The results of InsertGPS and UpdateGPS are dropped here, so a failed save shows only in
      // the log and on the console.
      if (this.isNewObject) InsertGPS();
      else UpdateGPS();
    }


    private bool InsertGPS()
    {
      bool retValue = true;

        try
      {
        // The INSERT names no columns, so the values fill the table's columns in its own order:
        // Id, dive id, latitude, longitude, comment, GPS time, last updated. Text goes through
        // Connection.SQLFix and dates through Connection.DateString before being quoted.
        string sql = "INSERT INTO GPS_tab VALUES(" +
          ID + ", " + mDiveId + ", '" + Connection.SQLFix(mLatitude) + "', '" + Connection.SQLFix(mLongitude) + "', '" +
          Connection.SQLFix(mComment) + "', '" + Connection.DateString(mTime) + "', '" + Connection.DateString(mLastUpdated) + "')";
        Connection.RunStatement(sql);
      }
      catch (Exception ex)
      {
        retValue = false;

        Log.LogEntry("ID:" + ID + " Exception:" + ex.Message, "GPSCoordinate", "InsertGPS");
        Console.WriteLine("Error: {0}", ex.ToString());
      }

      return retValue;
    }

    private bool UpdateGPS()
    {
      bool retValue = true;
      // The dive id is not in the SET list, so an update keeps whatever dive link was stored at
      // insert time.
      String sql = "UPDATE GPS_tab SET ";
      sql += " Latitude='" + Connection.SQLFix(mLatitude) + "', ";
      sql += " Longitude='" + Connection.SQLFix(mLongitude) + "', ";
      sql += " Comment='" + Connection.SQLFix(mComment) + "', ";
      sql += " GPSTime='" + Connection.DateString(mTime) + "', ";
      sql += " LastUpdated='" + Connection.DateString(mLastUpdated) + "'";
      sql += " WHERE Id=" + ID;

      try
      {
        Connection.RunStatement(sql);
      }
      catch (Exception ex)
      {
        retValue = false;
        Log.LogEntry("ID:" + ID + " Exception:" + ex.Message, "GPSCoordinate", "UpdateGPS");
        Console.WriteLine("Error: {0}", ex.ToString());
      }
      return retValue;
    }

    /// <summary>
    /// Always inserts, whatever isNewObject says, and returns false if the statement threw.
    /// </summary>
    public bool SaveSyncNew()
    {
      return InsertGPS();
	  }


    /// <summary>
    /// Builds the same SQL as InsertGPS and UpdateGPS, but the caller chooses between them with
    /// isNew. It runs the statement on its own connection, logs the full SQL text first and returns
    /// false on any exception, so its SQL must be kept in step with those two methods.
    /// </summary>
    public bool SaveToDatabase(bool isNew)
    {
      string sql;
      OleDbConnection conn = new OleDbConnection(Connection.logConnection);

      try
      {
        conn.Open();

        if (isNew)
        {
          sql = "INSERT INTO GPS_tab VALUES(" + ID + ", " + mDiveId + ", '" + Connection.SQLFix(mLatitude) + "', '" + Connection.SQLFix(mLongitude) + "', '" + Connection.SQLFix(mComment) + "', '" +
            Connection.DateString(mTime) + "', '" + Connection.DateString(mLastUpdated) + "')";
        }
        else
        {
          sql = "UPDATE GPS_tab SET ";
          sql += " Latitude='" + Connection.SQLFix(mLatitude) + "', ";
          sql += " Longitude='" + Connection.SQLFix(mLongitude) + "', ";
          sql += " Comment='" + Connection.SQLFix(mComment) + "', ";
          sql += " GPSTime='" + Connection.DateString(mTime) + "', ";
          sql += " LastUpdated='" + Connection.DateString(mLastUpdated) + "'";
          sql += " WHERE Id=" + ID;
        }

        Log.LogEntry("SQL: " + sql, "GPSCoordinate", "SaveToDatabase");
        OleDbCommand myCommand = new OleDbCommand(sql, conn);
        myCommand.ExecuteNonQuery();
        conn.Close();
      }
      catch (Exception ex)
      {
        conn.Close();
        Log.LogEntry("ID:" + ID + " Exception:" + ex.Message, "GPSCoordinate", "SaveToDatabase");
        Console.WriteLine("Error: {0}", ex.ToString());
        return false;
      }

      return true;
    }


    /// <summary>
    /// An Id of -1 writes the object's own ID; any other value is written instead, so Id 12 gives
    /// &lt;id&gt;12&lt;/id&gt; whatever ID holds. The values come straight from the fields, not the
    /// properties, so EnsureLoaded is not called here.
    /// </summary>
    public bool SaveToXML(Int32 Id, XmlDocument xDoc, XmlNode xProfilesNode)
    {
      XmlNode xLogNode, xNode;

      try
      {
        // Create the base node
        xLogNode = xDoc.CreateNode(XmlNodeType.Element, "gps", null);
        // The element is attached before its children are built, so if a later step throws, the
        // method returns false and a partly filled gps element stays in the document.
        xProfilesNode.AppendChild(xLogNode);

        //Create the id node
        xNode = xDoc.CreateNode(XmlNodeType.Element, "id", null);
        if (Id == -1) xNode.InnerText = ID.ToString();
        else xNode.InnerText = Id.ToString();
        xLogNode.AppendChild(xNode);
        //Create the diveid node
        xNode = xDoc.CreateNode(XmlNodeType.Element, "diveid", null);
        xNode.InnerText = mDiveId.ToString();
        xLogNode.AppendChild(xNode);
        //Create Latitude node
        xNode = xDoc.CreateNode(XmlNodeType.Element, "latitude", null);
        xNode.InnerText = mLatitude.ToString();
        xLogNode.AppendChild(xNode);
        //Create longitude node
        xNode = xDoc.CreateNode(XmlNodeType.Element, "longitude", null);
        xNode.InnerText = mLongitude.ToString();
        xLogNode.AppendChild(xNode);
        //Create comment node
        xNode = xDoc.CreateNode(XmlNodeType.Element, "comment", null);
        xNode.InnerText = mComment.ToString();
        xLogNode.AppendChild(xNode);
        //Create gps time node
        xNode = xDoc.CreateNode(XmlNodeType.Element, "gpstime", null);
        // DateTime.ToString follows the current culture, so the gpstime and lastupdated text
        // depends on the machine's regional settings.
        xNode.InnerText = mTime.ToString();
        xLogNode.AppendChild(xNode);
        //Create lastupdated time node
        xNode = xDoc.CreateNode(XmlNodeType.Element, "lastupdated", null);
        xNode.InnerText = mLastUpdated.ToString();
        xLogNode.AppendChild(xNode);
      }
      catch (Exception ex)
      {
        Log.LogEntry("ID:" + ID + " Exception:" + ex.Message, "GPSCoordinate", "SaveToXml");
        return false;
      }
      xLogNode = null;
      xNode = null;
      return true;
    }
	}
}
