/*
 * Loads the handheld database's dives into an in-memory list, then attaches each dive's
 * decompression stops and gas mixes to it by dive id. It also deletes a dive together with those
 * child rows. LoadDives must run first: it fills the list and the two id counters that
 * getNextDiveId and getNextGasMixId hand out, and it calls the two child loaders only after every
 * dive row loaded without error. Every database method opens its own connection to
 * Connection.ppcConnection. Errors are logged and swallowed, so callers get a partial or empty
 * list instead of an exception.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
    /// <summary>
    /// Holds PPCDive objects in load order; the index passed to getDive is a position in that list,
    /// not a dive id.
    /// </summary>
    public class PPCDives
    {
        private ArrayList DiveList;
        /// <summary>
        /// After LoadDives both hold the next free number, one past the highest stored; before that
        /// they are 0.
        /// </summary>
        private int maxId, maxGasMixId;

        #region Constructor
        public PPCDives()
        {
            DiveList = new ArrayList();

        }
        #endregion // Constructor

        #region Accessors
        public int Count { get { return DiveList.Count; } }

        public PPCDive getDive(int idx)
        {
            return (PPCDive)DiveList[idx];
        }
        /// <summary>
        /// Returns the current counter and then advances it, so each call during one load gets a
        /// different id. Example: with MAX(id) = 41, LoadDives sets maxId to 42, the first call
        /// returns 42 and the second 43. Nothing here stores the counter, and the next LoadDives
        /// recomputes it from the table.
        /// </summary>
        public int getNextDiveId()
        {
            int i = maxId;
            maxId++;
            return i;
        }
        /// <summary>
        /// Adds to the in-memory list only; nothing is written to the database.
        /// </summary>
        public void addDive(PPCDive aDive)
        {
            DiveList.Add(aDive);
        }

        public void LoadDives()
        {
            // Clearing first makes a reload replace the list instead of appending duplicates; if
            // the load then fails, the list holds only the rows read before the error.
            DiveList.Clear();
            PPCDive t;

            OleDbConnection cn = new OleDbConnection(Connection.ppcConnection);

            try
            {
                cn.Open();

                //get max id
                string sql = @"SELECT MAX(id) FROM Dives_tab";
                OleDbCommand cmd = new OleDbCommand(sql, cn);
                OleDbDataReader dr = cmd.ExecuteReader();
                dr.Read();
                // MAX over an empty table is NULL, giving 0; otherwise one is added so the counter
                // starts past the highest id, e.g. 41 becomes 42.
                if (dr.IsDBNull(0)) maxId = 0;
                else maxId = dr.GetInt32(0) + 1;
                dr.Close();
                dr = null;
                cmd = null;

                //get max gas mix id
                sql = "SELECT MAX(Cylinder) FROM GasMixes_tab";
                cmd = new OleDbCommand(sql, cn);
                dr = cmd.ExecuteReader();
                dr.Read();
                // Same rule for gas mixes: the counter starts one past the largest Cylinder in the
                // whole table, not per dive.
                if (dr.IsDBNull(0)) maxGasMixId = 0;
                else maxGasMixId = dr.GetInt32(0) + 1;
                dr.Close();
                dr = null;
                cmd = null;

                //load dives
                sql = "SELECT id, DiveNo, DiveDate, Site, Location, Depth, SurfaceIntervalHours, SurfaceIntervalMinutes, ";
                sql = sql + "PressureGroupIn, PressureGroupOut, SafetyStop, TimeBottomHours, TimeBottomMinutes, ";
                sql = sql + "TimeInHours, TimeInMinutes, TimeOutHours, TimeOutMinutes, Comment, DiveRating, ";
                sql = sql + "ExposureSwimSuit, ExposureShorty, ExposureWetsuit, ExposureSemiDrysuit, ExposureDrysuit, ";
                sql = sql + "ExposureGloves, ExposureBoots, ExposureHood, ConditionsFresh, ConditionsSalt, ";
                sql = sql + "ConditionsShore, ConditionsBoat, ConditionsWaves, ConditionsCurrent, ConditionsSurf, ";
                sql = sql + "ConditionsSurge, Weight, TemperatureAir, TemperatureSurface, TemperatureBottom, ";
                sql = sql + "PressureStart, PressureEnd, TankSize, Visibility, Operator, OperatorRating, ";
                sql = sql + "VerifierBuddy, VerifierDiveMaster, VerifierInstructor, DiveBuddy, Username ";
                // ORDER BY DiveNo makes list position follow dive number rather than id.
                sql = sql + "FROM Dives_tab ORDER BY DiveNo";

                cmd = new OleDbCommand(sql, cn);
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // Each field is read by its column position in the SELECT above, so adding or
                    // moving a column there means renumbering every later index here.
                    t = new PPCDive();
                    t.DiveId = Connection.getInt(dr, 0);
                    t.DiveNo = Connection.getInt(dr, 1);
                    t.DiveDate = Connection.getDate(dr, 2);
                    t.Site = Connection.getString(dr, 3);
                    t.Location = Connection.getString(dr, 4);
                    t.Depth = Connection.getString(dr, 5);
                    t.SurfaceIntervalHours = Connection.getString(dr, 6);
                    t.SurfaceIntervalMinutes = Connection.getString(dr, 7);
                    t.PressureGroupIn = Connection.getString(dr, 8);
                    t.PressureGroupOut = Connection.getString(dr, 9);
                    t.SafetyStop = Connection.getBool(dr, 10);
                    t.TimeBottomHours = Connection.getString(dr, 11);
                    t.TimeBottomMinutes = Connection.getString(dr, 12);
                    t.TimeInHours = Connection.getString(dr, 13);
                    t.TimeInMinutes = Connection.getString(dr, 14);
                    t.TimeOutHours = Connection.getString(dr, 15);
                    t.TimeOutMinutes = Connection.getString(dr, 16);
                    t.Comment = Connection.getString(dr, 17);
                    t.DiveRating = Connection.getString(dr, 18);
                    t.ExposureSwimSuit = Connection.getBool(dr, 19);
                    t.ExposureShorty = Connection.getBool(dr, 20);
                    t.ExposureWetsuit = Connection.getBool(dr, 21);
                    t.ExposureSemiDrysuit = Connection.getBool(dr, 22);
                    t.ExposureDrysuit = Connection.getBool(dr, 23);
                    t.ExposureGloves = Connection.getBool(dr, 24);
                    t.ExposureBoots = Connection.getBool(dr, 25);
                    t.ExposureHood = Connection.getBool(dr, 26);
                    t.ConditionsFresh = Connection.getBool(dr, 27);
                    t.ConditionsSalt = Connection.getBool(dr, 28);
                    t.ConditionsShore = Connection.getBool(dr, 29);
                    t.ConditionsBoat = Connection.getBool(dr, 30);
                    t.ConditionsWaves = Connection.getBool(dr, 31);
                    t.ConditionsCurrent = Connection.getBool(dr, 32);
                    t.ConditionsSurf = Connection.getBool(dr, 33);
                    t.ConditionsSurge = Connection.getBool(dr, 34);
                    t.Weight = Connection.getString(dr, 35);
                    t.TemperatureAir = Connection.getString(dr, 36);
                    t.TemperatureSurface = Connection.getString(dr, 37);
                    t.TemperatureBottom = Connection.getString(dr, 38);
                    t.PressureStart = Connection.getString(dr, 39);
                    t.PressureEnd = Connection.getString(dr, 40);
                    t.TankSize = Connection.getString(dr, 41);
                    t.Visibility = Connection.getString(dr, 42);
                    t.Operator = Connection.getString(dr, 43);
                    t.OperatorRating = Connection.getString(dr, 44);
                    t.VerifierBuddy = Connection.getBool(dr, 45);
                    t.VerifierDiveMaster = Connection.getBool(dr, 46);
                    t.VerifierInstructor = Connection.getBool(dr, 47);
                    t.DiveBuddy = Connection.getString(dr, 48);
                    t.UserName = Connection.getString(dr, 49);

                    DiveList.Add(t);
                    t = null;
                }

                dr.Close();
                // The connection is closed before the child loaders run because each opens its
                // own; they are reached only when every dive row loaded, since an exception jumps
                // past them to the catch.
                cn.Close();

                LoadDecoStops();
                LoadGasMixes();
            }
            catch (Exception ex)
            {
                // Errors are logged and written to the console but not rethrown, so callers see
                // only whatever was loaded before the failure.
                Log.LogEntry(("Exception:" + ex.Message), "PPCDives", "LoadDives");
                Console.WriteLine("Error: {0}", ex.ToString());
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Works like getNextDiveId: returns the counter, then increments it.
        /// </summary>
        public int getNextGasMixId()
        {
            int i = maxGasMixId;
            maxGasMixId++;
            return i;
        }

        /// <summary>
        /// Attaches each DecoStops_tab row to the loaded dive whose DiveId matches. Rows arrive
        /// sorted by DiveId then Depth, so each dive's stops reach AddDecoStop in rising depth
        /// order. A stop whose dive is not in the list is read and dropped.
        /// </summary>
        private void LoadDecoStops()
        {
            int i;

            OleDbConnection cn = new OleDbConnection(Connection.ppcConnection);
            try
            {
                cn.Open();

                //load decostops
                string sql = "SELECT Depth, Time, DiveId FROM DecoStops_tab ORDER BY DiveId, Depth";
                OleDbCommand cmd = new OleDbCommand(sql, cn);
                OleDbDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    PPCDecoStop dt = new PPCDecoStop();
                    // GetInt32 throws on a NULL column, and the catch then ends loading of all
                    // remaining stops.
                    dt.Depth = dr.GetInt32(0);
                    dt.Time = dr.GetInt32(1);
                    int divenum = dr.GetInt32(2);
                    dt.DiveId = divenum;

                    //find and add to right dive
                    PPCDive p;
                    bool found = false;
                    // Linear search for each row; the !found test stops at the first dive with
                    // that id.
                    for (i = 0; i < DiveList.Count && !found; i++)
                    {
                        p = (PPCDive)DiveList[i];
                        if (p.DiveId == divenum)
                        {
                            found = true;
                            p.AddDecoStop(dt);
                        }
                    }
                }
                dr.Close();
                cn.Close();
            }
            catch (Exception ex)
            {
                Log.LogEntry(("Exception:" + ex.Message), "PPCDives", "LoadDecoStops");
                Console.WriteLine("Error: {0}", ex.ToString());
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Same matching as LoadDecoStops, for gas mixes ordered by DiveId and then Cylinder
        /// number.
        /// </summary>
        private void LoadGasMixes()
        {
            int i;
            PPCAirCylinder ps;

            OleDbConnection cn = new OleDbConnection(Connection.ppcConnection);

            try
            {
                cn.Open();

                //load Cylinders
                string sql = "SELECT Cylinder, TankSize, PressureStart, PressureEnd, O2, N2, He, DiveId ";
                sql = sql + "FROM GasMixes_tab ORDER BY DiveId, Cylinder";
                OleDbCommand cmd = new OleDbCommand(sql, cn);
                OleDbDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    ps = new PPCAirCylinder();
                    ps.Cylinder = dr.GetInt32(0);
                    // Values are read straight from the reader; a NULL in any of these columns
                    // throws and ends loading of all later mixes.
                    ps.TankSize = dr.GetString(1);
                    ps.PressureStart = dr.GetString(2);
                    ps.PressureEnd = dr.GetString(3);
                    ps.O2 = dr.GetString(4);
                    ps.N2 = dr.GetString(5);
                    ps.He = dr.GetString(6);

                    int divenum = dr.GetInt32(7);
                    ps.DiveId = divenum;

                    //find and add to right dive
                    PPCDive p;
                    bool found = false;
                    for (i = 0; i < DiveList.Count && !found; i++)
                    {
                        p = (PPCDive)DiveList[i];
                        if (p.DiveId == divenum)
                        {
                            found = true;
                            p.AddCylinder(ps);
                        }
                    }
                }
                dr.Close();
                cn.Close();
            }
            catch (Exception ex)
            {
                Log.LogEntry(("Exception:" + ex.Message), "PPCDives", "LoadGasMixes");
                Console.WriteLine("Error: {0}", ex.ToString());
            }
            finally
            {
                cn.Close();
            }
        }
        #endregion // Accessors

        #region Delete Methods
        /// <summary>
        /// Removes the first list entry with the same DiveId, which need not be the same object. It
        /// then deletes the dive row, its deco stops and its gas mixes from the handheld database.
        /// The database deletes run even when no list entry matched.
        /// </summary>
        public void DeleteDive(PPCDive aDive)
        {
            int i;
            bool found;

            found = false;
            for (i = 0; !found && i < DiveList.Count; i++)
            {
                PPCDive d = (PPCDive)DiveList[i];
                if (d.DiveId == aDive.DiveId)
                {
                    DiveList.Remove(d);
                    found = true;
                }
            }

            OleDbConnection cn = new OleDbConnection(Connection.ppcConnection);

            try
            {
                cn.Open();

                // Each delete commits on its own; if one throws, the catch logs it and the later
                // deletes do not run, while the earlier ones stay done.
                string sql = "DELETE FROM Dives_tab WHERE id=" + aDive.DiveId;
                OleDbCommand cmd = new OleDbCommand(sql, cn);
                cmd.ExecuteNonQuery();   

                sql = "DELETE FROM DecoStops_tab WHERE DiveId=" + aDive.DiveId;
                cmd = new OleDbCommand(sql, cn);
                cmd.ExecuteNonQuery();

                sql = "DELETE FROM GasMixes_tab WHERE DiveId=" + aDive.DiveId;
                cmd = new OleDbCommand(sql, cn);
                cmd.ExecuteNonQuery();

                cn.Close();
                cn = null;
            }
            catch (Exception ex)
            {
                Log.LogEntry(("Dive:" + aDive.DiveId + " Exception:" + ex.Message), "PPCDives", "DeleteDive");
                Console.WriteLine("Error: {0}", ex.ToString());
            }
            finally
            {
                if (cn != null) cn.Close();
            }
        }
        #endregion // Delete Methods
    }
}
