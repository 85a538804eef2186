/*
 * Mirrors the handheld's Locations_tab as a list of user-name and location pairs. loadLocation
 * replaces the list from the table, while AddLocation and deleteLocation change the list first and
 * then the table. A pair has no other identity, so the two fields together select the rows to
 * delete.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
 #region PPC Locations
    
    /// <summary>
    /// Plain pair of user name and dive location; it does not override Equals, so list lookups
    /// compare references.
    /// </summary>
    public class PPCLocation
    {
        public PPCLocation() { }
        public PPCLocation(string username, string location)
        {
            mUsername = username;
            mLocation = location;
        }

        private string mUsername;
        public string UserName { get { return mUsername; } set { mUsername = value; } }

        private string mLocation;
        public string DiveLocation { get { return mLocation; } set { mLocation = value; } }
    }
    #endregion // PPC Locations

    #region PPC Locations List

    public class PPCLocations
    {
        private ArrayList LocationList;

        #region Constructor
        public PPCLocations()
        {
            LocationList = new ArrayList();
        }
        #endregion

        #region Mutators

        public int count()
        {
            return LocationList.Count;
        }

        public PPCLocation getLocation(int i)
        {
            return (PPCLocation)LocationList[i];
        }

        #region Database
        public void loadLocation()
        {
            LocationList.Clear();
            PPCLocation l;

            OleDbConnection cn = new OleDbConnection(Connection.ppcConnection);

            try
            {
                cn.Open();
                string sql = "SELECT Location, UserName FROM Locations_tab";
                OleDbCommand cmd = new OleDbCommand(sql, cn);
                OleDbDataReader dr = cmd.ExecuteReader();

                String location, username;

                while (dr.Read())
                {
                    // NULL columns become null fields instead of throwing, so every row yields an
                    // entry.
                    if (!dr.IsDBNull(0)) location = dr.GetString(0);
                    else location = null;

                    if (!dr.IsDBNull(1)) username = dr.GetString(1);
                    else username = null;

                    l = new PPCLocation(username, location);

                    LocationList.Add(l);
                    l = null;
                }

                dr.Close();
                cn.Close();
            }
            catch (Exception ex)
            {
                Log.LogEntry(("Exception:" + ex.Message), "PPCLocations", "loadLocation");
                Console.WriteLine("Error: {0}", ex.ToString());
            }
            finally
            {
                if (cn != null) cn.Close();
            }
        }

        #endregion // Database

        #region Delete Methods

        /// <summary>
        /// Removes this exact instance from the list, so pass an object obtained from getLocation;
        /// a separate object with equal fields leaves the list unchanged, though the table delete
        /// still matches by value. Every row with the same user name and location is deleted.
        /// </summary>
        public void deleteLocation(PPCLocation pLocation)
        {
            string sql;

            string user = pLocation.UserName;
            string loca = pLocation.DiveLocation;
            
            LocationList.Remove(pLocation);
            OleDbConnection cn = new OleDbConnection(Connection.ppcConnection);

            try
            {
                cn.Open();
                // OleDb binds ? placeholders by position, not by name, so the parameters must be
                // added user name first, then location. Null fields are sent as empty strings.
                sql = "DELETE FROM Locations_tab WHERE username=? AND location=?";
                OleDbCommand cmd = new OleDbCommand(sql, cn);
                cmd.Parameters.AddWithValue("username", user ?? "");
                cmd.Parameters.AddWithValue("location", loca ?? "");
                cmd.ExecuteNonQuery();
                cn.Close();
                cn = null;
            }
            catch (Exception ex)
            {
                Log.LogEntry(("Location:" + pLocation.DiveLocation + " Exception:" + ex.Message), "PPCLocations", "deleteLocation");
                Console.WriteLine("Error: {0}", ex.ToString());
            }
            finally
            {
                if (cn != null) cn.Close();
            }
        }
        #endregion // Delete Methods

        #region Add Methods

        /// <summary>
        /// The entry is added to the list before the insert and stays there even if the insert
        /// fails.
        /// </summary>
        public void AddLocation(PPCLocation aLocation)
        {
            LocationList.Add(aLocation);
            string sql;

            OleDbConnection cn = new OleDbConnection(Connection.ppcConnection);
            try
            {
                cn.Open();
                // VALUES names no columns, so the table's first two columns receive the user name
                // and the location in that order; each value passes through Connection.SQLFix
                // before being quoted.
                sql = "INSERT INTO Locations_tab VALUES('" + Connection.SQLFix(aLocation.UserName) + "', '" + Connection.SQLFix(aLocation.DiveLocation) + "')";
                OleDbCommand cmd = new OleDbCommand(sql, cn);
                cmd.ExecuteNonQuery();
                cn.Close();
                cn = null;
            }
            catch (Exception ex)
            {
                Log.LogEntry(("Location:" + aLocation.DiveLocation + " Exception:" + ex.Message), "PPCLocations", "AddLocation");
                Console.WriteLine("Error: {0}", ex.ToString());
            }
            finally
            {
                if (cn != null) cn.Close();
            }
        }
        #endregion // Add Methods

        #region Edit methods
        public void editLocation(Location aLocation)
        {
            string sql = "";
            OleDbConnection cn = null;

            try
            {
                cn = new OleDbConnection(Connection.logConnection);
                cn.Open();
                OleDbCommand cmd = new OleDbCommand(sql, cn);
                cmd.ExecuteNonQuery();
                cn.Close();
                cn = null;
            }
            catch (Exception ex)
            {
                Log.LogEntry(("Location:" + aLocation.ID + " Exception:" + ex.Message), "PPCLocations", "editLocation");
                Console.WriteLine("Error: {0}", ex.ToString());
            }
            finally
            {
                if (cn != null) cn.Close();
            }
        }
        #endregion    
        #endregion // Mutators

    }
  #endregion // PPC Locations List
}
