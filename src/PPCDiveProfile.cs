/*
 * Manages the depth-over-time points of one dive in the logbook database's DiveProfile_tab:
 * Profile is the per-dive list and ProfilePoint one stored row. Points load lazily through the
 * base classes, and setters mark a point dirty. Profile hands out new point ids from a static
 * counter that LoadMaxId must prime from the table before Duplicate or any other getNextId caller
 * runs. Deleting a point also moves any handheld sync mapping for it into Delete_tab. Points can
 * be copied between dives, moved in by import, or written out as XML.
 */
using System;
using System.Data.OleDb;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace Selmerix.DiveAssistant
{

    public class Profile : LoadableObjectList
    {
        /// <summary>
        /// Shared by all Profile instances; holds the highest point id handed out so far.
        /// </summary>
        protected static int maxId = 0;
        private int mDiveID;

        #region Construction
        /// <summary>
        /// Increments first, then returns, so with MAX(Id) = 99 after LoadMaxId the first call
        /// returns 100. If LoadMaxId has not run, the counter starts from 0 and returns 1, 2 and so
        /// on.
        /// </summary>
        public static int getNextId()
        {
            maxId++;
            return maxId;
        }

        public static void LoadMaxId()
        {
            string sql = "SELECT Max(Id) FROM DiveProfile_tab";
            OleDbConnection cn = null;
            OleDbDataReader dr = null;
            try
            {
                cn = new OleDbConnection(Connection.logConnection);
                cn.Open();
                OleDbCommand cmd = new OleDbCommand(sql, cn);
                dr = cmd.ExecuteReader();
                dr.Read();
                // Stores the maximum itself, not one past it, because getNextId increments before
                // returning; an empty table gives 0.
                if (dr.IsDBNull(0)) maxId = 0;
                else maxId = dr.GetInt32(0);
                dr.Close();
                cn.Close();
            }
            catch (Exception ex)
            {
                Log.LogEntry(("Exception:" + ex.Message), "Profile", "LoadMaxId");
            }
            finally
            {
                if (dr != null) dr.Close();
                if (cn != null) cn.Close();
            }
        }

        #endregion

        #region Mutators

        int mInterval = 0;

        /// <summary>
        /// Points the base list at DiveProfile_tab rows whose DiveId equals diveId, ordered by Id;
        /// these settings are assigned before Construct(diveId) is called.
        /// </summary>
        public Profile(int diveId)
        {
            TableName = "DiveProfile_tab";
            IdColumnName = "Id";
            OrderByColumnName = "Id";
            restricted = true;
            RestrictionColumnName = "DiveId";
            RestrictionValue = diveId;
            mDiveID = diveId;
            Construct(diveId);
        }

        public int Interval
        {
            get { return mInterval; }
            set { mInterval = value; }
        }

        /// <summary>
        /// New points get the list's ID as their dive id.
        /// </summary>
        protected override LoadableObject CreateNewObject(int anId)
        {
            return new ProfilePoint(anId, this.ID);
        }

        public ProfilePoint getProfilePoint(int i) 
        {
            EnsureLoaded();
            return (ProfilePoint)ListContents[i];
        }

        /// <summary>
        /// Linear search by point id rather than position; returns null when no point has that id.
        /// </summary>
        public ProfilePoint getIDProfilePoint(int id)
        {
            EnsureLoaded();
            int i;
            ProfilePoint stop = null;
            for (i = 0; i < this.Count; i++)
            {
                stop = (ProfilePoint)ListContents[i];
                if (stop.ID == id) return stop;
            }
            return null;
        }

        /// <summary>
        /// Deletes every stored point of this dive; the in-memory list is left as it is.
        /// </summary>
        public void ClearProfile()
        {
            OleDbConnection cn = null;
            try
            {
                string sql = "DELETE FROM DiveProfile_tab WHERE DiveId=" + mDiveID;
                cn = new OleDbConnection(Connection.logConnection);
                cn.Open();

                OleDbCommand cmd = new OleDbCommand(sql, cn);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.LogEntry(("ID:" + ID + " Exception:" + ex.Message), "Profile", "DeleteProfile");
            }
            finally
            {
                if (cn != null) cn.Close();
            }
        }

        /// <summary>
        /// Deletes the point's row, removes the first point with this id from the list, then handles
        /// sync bookkeeping. The row delete runs even when the point was not in the list.
        /// </summary>
        public void DeleteDiveProfile(int stopId)
        {
            int i;
            string sql;

            ProfilePoint profile = null;
            bool found = false;
            OleDbConnection cn = null;
            try
            {
                sql = "DELETE FROM DiveProfile_tab WHERE Id=" + stopId;
                cn = new OleDbConnection(Connection.logConnection);
                cn.Open();

                OleDbCommand cmd = new OleDbCommand(sql, cn);
                cmd.ExecuteNonQuery();

                for (i = 0; !found && i < this.Count; i++)
                {
                    profile = getProfilePoint(i);
                    if (profile.ID == stopId)
                    {
                        Remove(profile);
                        profile = null;
                        found = true;
                    }
                }

                //check if have synced with pocket pc
                sql = "SELECT COUNT(PocketPC) FROM SynchronizeDiveProfile_tab WHERE Desktop=" + stopId;
                // A desktop point that was already synced has a row mapping it to its handheld id.
                // If one exists, the mapping is removed and the handheld id is written to
                // Delete_tab under 'DiveProfile'. Example: deleting point 42 mapped to handheld
                // point 7 inserts ('DiveProfile', 7). Only the first mapping row is read.
                OleDbDataReader dr = Connection.RunQuery(sql);
                dr.Read();
                int count = Connection.getInt(dr, 0);
                dr.Close();
                if (count > 0)
                {
                    sql = "SELECT PocketPC FROM SynchronizeDiveProfile_tab WHERE Desktop=" + stopId;
                    cmd = new OleDbCommand(sql, cn);
                    dr = cmd.ExecuteReader();
                    dr.Read();
                    int ppc = Connection.getInt(dr, 0);
                    dr.Close();

                    sql = "DELETE FROM SynchronizeDiveProfile_tab WHERE Desktop=" + stopId;
                    Connection.RunStatement(sql);

                    sql = "INSERT INTO Delete_tab VALUES('DiveProfile', " + ppc + ")";
                    Connection.RunStatement(sql);
                }

                cn.Close();
            }
            catch (Exception ex)
            {
                Log.LogEntry(("ID:" + ID + " Exception:" + ex.Message), "Profile", "DeleteDiveProfile");
                Console.WriteLine("Error: {0}", ex.ToString());
            }
            finally
            {
                if (cn != null) cn.Close();
            }
        }

        /// <summary>
        /// Copies each point's depth and time from origProfile into a new point of this dive with a
        /// fresh id from getNextId, saving each one before adding it. LastUpdated is not copied,
        /// and origProfile is left unchanged.
        /// </summary>
        public void Duplicate(Profile origProfile)
        {
            ProfilePoint o, p;
            for (int i = 0; i < origProfile.Count; i++)
            {
                o = origProfile.getProfilePoint(i);

                // Created with -1 and then given its real id through ProvideNewID.
                p = new ProfilePoint(-1, this.ID);
                p.ProvideNewID(getNextId());
                p.Depth = o.Depth;
                p.Time = o.Time;

                p.Save();
                this.Add(p);
            }
        }

        /// <summary>
        /// Each point chooses insert or update itself through its own doSave.
        /// </summary>
        protected override void doSave()
        {
            foreach (ProfilePoint p in ListContents)
                p.Save();
        }

        /// <summary>
        /// Deletes this dive's stored points, then takes the points of profile and sets their
        /// DiveId to this dive. Each is stamped with the current time in LastUpdated, saved and
        /// added here. The same objects are moved, not copied, and the source list is cleared at
        /// the end.
        /// </summary>
        public void ImportProfile(Profile profile)
        {
            this.ClearProfile();
            this.Clear();

            for (int i = 0; i < profile.Count; i++)
            {
                ProfilePoint p = profile.getProfilePoint(i);
                p.DiveId = mDiveID;
                p.LastUpdated = System.DateTime.Now;
                p.Save();
                this.Add(p);
            }

            profile.Clear();
        }
        #endregion // Mutators

    }

    #region Profile Class
    /// <summary>
    /// Getters call EnsureLoaded before returning a field and setters set isDirty, so reading a
    /// property may query the database while writing one marks the point for saving.
    /// </summary>
    public class ProfilePoint : LoadableObject
    {
        #region Members

        protected int diveId;
        public int DiveId
        {
            get
            {
                EnsureLoaded();
                return diveId;
            }
            set
            {
                isDirty = true;
                diveId = value;
            }
        }

        protected float m_Depth;
        public float Depth
        {
            get
            {
                EnsureLoaded();
                return m_Depth;
            }
            set
            {
                isDirty = true;
                m_Depth = value;
            }
        }

        protected int m_Time;
        public int Time
        {
            get
            {
                EnsureLoaded();
                return m_Time;
            }
            set
            {
                isDirty = true;
                m_Time = value;
            }
        }

        protected DateTime m_LastUpdated;
        public DateTime LastUpdated
        {
            get
            {
                EnsureLoaded();
                return m_LastUpdated;
            }
            set
            {
                isDirty = true;
                m_LastUpdated = value;
            }
        }
        #endregion // Members

        #region Construction

        public ProfilePoint()
        {
        }

        /// <summary>
        /// diveId is assigned before Construct, and doLoad never reads it from the table.
        /// </summary>
        public ProfilePoint(int pointId, int aDiveId)
        {
            diveId = aDiveId;
            Construct(pointId);
        }

        #endregion // Construction

        #region Database Access

        #region Selects
        protected override void doLoad()
        {
            OleDbConnection cn = null;
            OleDbCommand cmd;
            OleDbDataReader dr = null;

            string sql = "SELECT Depth, Time, LastUpdated FROM DiveProfile_tab WHERE Id=" + ID;

            try
            {
                cn = new OleDbConnection(Connection.logConnection);

                cn.Open();
                cmd = new OleDbCommand(sql, cn);
                dr = cmd.ExecuteReader();
                // If no row has this Id, the fields keep their current values.
                if (dr.Read())
                {
                    // Depth is read as a double and narrowed to float.
                    m_Depth = (float)Connection.getDouble(dr, 0);
                    m_Time = Connection.getInt(dr, 1);
                    m_LastUpdated = Connection.getDate(dr, 2);
                }
                dr.Close();
                cn.Close();
            }
            catch (Exception ex)
            {
                Log.LogEntry(("ID:" + ID + " Exception:" + ex.Message), "ProfilePoint", "doLoad");
            }
            finally
            {
                if (dr != null) dr.Close();
                if (cn != null) cn.Close();
            }
        }
        #endregion // Selects

        #region Inserts/Updates
        #region Database
        /// <summary>
        /// isNewObject chooses INSERT for a point not yet stored and UPDATE otherwise.
        /// </summary>
        protected override void doSave()
        {
            if (isNewObject)
                InsertProfilePoint();
            else
                UpdateProfilePoint();
        }

        private void InsertProfilePoint()
        {
            OleDbConnection cn = new OleDbConnection(Connection.logConnection);
            try
            {
                // VALUES names no columns, so values go in by position: Id, DiveId, Depth, Time,
                // LastUpdated. LastUpdated is read through its property, which calls EnsureLoaded.
                string sql = "INSERT INTO DiveProfile_tab VALUES(" + ID + ", " + diveId + ", " + m_Depth.ToString(CultureInfo.InvariantCulture) + ", "
                    + m_Time + ", '" + Connection.DateString(this.LastUpdated) + "')";
                cn.Open();
                OleDbCommand cmd = new OleDbCommand(sql, cn);
                cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception ex)
            {
                Log.LogEntry(("ID:" + ID + " Exception:" + ex.Message), "ProfilePoint", "InsertProfilePoint");
                Console.WriteLine("Error: {0}", ex.ToString());
            }
            finally
            {
                cn.Close();
            }
        }

        private void UpdateProfilePoint()
        {
            // Sets dive id, depth, time and LastUpdated on the row with this Id.
            string sql = "UPDATE DiveProfile_tab SET ";
            sql = sql + " DiveProfile_tab.Depth=" + m_Depth.ToString(CultureInfo.InvariantCulture);
            sql = sql + ", DiveProfile_tab.DiveId=" + diveId;
            sql = sql + ", DiveProfile_tab.Time=" + m_Time;
            sql = sql + ", DiveProfile_tab.LastUpdated='" + Connection.DateString(LastUpdated) + "'";
            sql = sql + " WHERE Id=" + ID;

            OleDbConnection cn = new OleDbConnection(Connection.logConnection);
            try
            {
                cn.Open();
                OleDbCommand cmd = new OleDbCommand(sql, cn);
                cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception ex)
            {
                Log.LogEntry(("ID:" + ID + " Exception:" + ex.Message), "ProfilePoint", "UpdateProfilePoint");
                Console.WriteLine("Error: {0}", ex.ToString());
                throw;
            }
            finally
            {
                cn.Close();
            }
        }

        #endregion // Database


        /// <summary>
        /// Writes the point using the insert-or-update choice passed in rather than isNewObject,
        /// and logs the SQL it runs. It returns false if anything throws. An insert stamps the
        /// current time instead of LastUpdated; an update writes LastUpdated.
        /// </summary>
        public bool SaveToDatabase(bool isNew)
        {
            string sql;

            OleDbConnection cn = new OleDbConnection(Connection.logConnection);
    
            try
            {
                cn.Open();
                if (isNew)
                    sql = "INSERT INTO DiveProfile_tab VALUES(" + ID + ", " + diveId + ", "
                        + m_Depth.ToString(CultureInfo.InvariantCulture) + ", " + this.m_Time + ", '" + Connection.DateString(DateTime.Now) 
                        + "')";
                else
                    sql = "UPDATE DiveProfile_tab dp SET dp.Depth=" + this.m_Depth.ToString(CultureInfo.InvariantCulture)
                        + ", dp.Time=" + this.m_Time + ", dp.LastUpdated='"
                        + Connection.DateString(LastUpdated)
                        + "' WHERE Id=" + this.ID;

                Log.LogEntry("SQL: " + sql, "Profile", "SaveProfile");
                OleDbCommand cmd = new OleDbCommand(sql, cn);
                cmd.ExecuteNonQuery();

                cn.Close();
            }
            catch (Exception ex)
            {
                Log.LogEntry(("ID:" + ID + " Exception:" + ex.Message), "ProfilePoint", "SaveToDatabase");
                Console.WriteLine("Error: {0}", ex.ToString());
                return false;
            }
            finally
            {
                cn.Close();
            }
            return true;
        }

        #endregion // Inserts/Updates

        #region XML
        /// <summary>
        /// Appends a profile element with id, diveId, depth, time and LastUpdated children under
        /// xProfilesNode. An Id of -1 writes the point's own ID, and any other value replaces it:
        /// with ID 15, Id -1 writes 15 and Id 3 writes 3. Fields are read directly, so nothing is
        /// loaded first. On an exception it returns false, and the elements added so far stay in
        /// the document.
        /// </summary>
        public bool SaveToXML(int Id, XmlDocument xDoc, XmlNode xProfilesNode)
        {
            XmlNode node, p;

            try
            {
                node = xDoc.CreateNode(XmlNodeType.Element, "profile", null);
                xProfilesNode.AppendChild(node);

                p = xDoc.CreateNode(XmlNodeType.Element, "id", null);
                if (Id == -1) p.InnerText = this.ID.ToString();
                else p.InnerText = Id.ToString();
                node.AppendChild(p);

                p = xDoc.CreateNode(XmlNodeType.Element, "diveId", null);
                p.InnerText = diveId.ToString();
                node.AppendChild(p);

                p = xDoc.CreateNode(XmlNodeType.Element, "depth", null);
                p.InnerText = m_Depth.ToString();
                node.AppendChild(p);

                p = xDoc.CreateNode(XmlNodeType.Element, "time", null);
                p.InnerText = m_Time.ToString();
                node.AppendChild(p);

                p = xDoc.CreateNode(XmlNodeType.Element, "LastUpdated", null);
                p.InnerText = Connection.DateString(m_LastUpdated);
                node.AppendChild(p);
            }
            catch (Exception ex)
            {
                Log.LogEntry(("ID:" + ID + " Exception:" + ex.Message), "ProfilePoint", "SaveToXml");
                return false;
            }
            node = null;
            p = null;

            return true;
        }

        #endregion // XML
        #endregion // Database Access

    }

    #endregion // Profile Class


}
