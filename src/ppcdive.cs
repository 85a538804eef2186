/*
 * Holds one logged dive for the handheld's database and writes it there through OLE DB. A dive is
 * filled either by the long constructor or by copying from a desktop Dive object (ImportDive,
 * SyncUpdate). Decompression stops and gas cylinders are collected in memory first with
 * AddDecoStop and AddCylinder. SaveDive inserts the dive row and then writes the child rows.
 * UpdateDive rewrites the dive row, deletes the child rows by DiveId and writes them again. Each
 * database method opens its own connection from Connection.ppcConnection, and it logs any
 * exception instead of passing it on to the caller.
 */
using System;
using System.Data.OleDb;
using System.Collections;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Handles movement of the PPCDives between the desktop environment
	/// and the Pocket PC environment
	/// </summary>

	public class PPCDive
	{

		// members
		private int m_DiveId;
		private string m_UserName;
		private int m_DiveNo;
		private DateTime m_DiveDate;
		private string m_Site;
		private string m_Location;
		/// <summary>
		/// Depth, times, temperatures, pressures and similar values are kept as strings and are
		/// never parsed here. Whatever text the user entered goes to the database unchanged, with
		/// null turned into an empty string by Text.
		/// </summary>
		private string m_Depth;
		/// <summary>
		/// Durations are kept as separate hour and minute strings, for example "1" and "05". No
		/// step here adds the two together or checks that minutes stay below 60.
		/// </summary>
		private string m_SurfaceIntervalHours;
		private string m_SurfaceIntervalMinutes;
		private string m_PressureGroupIn;
		private string m_PressureGroupOut;
		private bool m_SafetyStop;
		private string m_TimeBottomHours;
		private string m_TimeBottomMinutes;
		private string m_TimeInHours;
		private string m_TimeInMinutes;
		private string m_TimeOutHours;
		private string m_TimeOutMinutes;
		private string m_Comment;
		private string m_DiveRating;

		/// <summary>
		/// The exposure flags are independent booleans, so any number of them can be true at once.
		/// Each flag is written to its own column.
		/// </summary>
		private bool m_ExposureSwimSuit;
		private bool m_ExposureShorty;
		private bool m_ExposureWetsuit;
		private bool m_ExposureSemiDrysuit;
		private bool m_ExposureDrysuit;
		private bool m_ExposureGloves;
		private bool m_ExposureBoots;
		private bool m_ExposureHood;

		/// <summary>
		/// The condition flags work the same way, so a dive can be both Salt and Boat. Nothing here
		/// makes Fresh and Salt exclude each other.
		/// </summary>
		private bool m_ConditionsFresh;
		private bool m_ConditionsSalt;
		private bool m_ConditionsShore;
		private bool m_ConditionsBoat;
		private bool m_ConditionsWaves;
		private bool m_ConditionsCurrent;
		private bool m_ConditionsSurf;
		private bool m_ConditionsSurge;

		private string m_Weight;
		private string m_TemperatureAir;
		private string m_TemperatureSurface;
		private string m_TemperatureBottom;
		private string m_PressureStart;
		private string m_PressureEnd;
		private string m_TankSize;
		private string m_Visibility;
		private string m_Operator;
		private string m_OperatorRating;
		private bool m_VerifierBuddy;
		private bool m_VerifierDiveMaster;
		private bool m_VerifierInstructor;
		private string m_DiveBuddy;
		/// <summary>
		/// Stored in the Locked column. The INSERT and UPDATE place this column at different
		/// positions in their parameter lists.
		/// </summary>
		private bool mLocked;
		private string m_Weather;
		private string mDiveType;
		private string mUnit;

		/// <summary>
		/// Holds PPCDecoStop objects added by AddDecoStop. SaveDecoStops writes them out, and
		/// DecoStopCount and getDecoStop read them back.
		/// </summary>
		ArrayList decoStops;
		/// <summary>
		/// Holds the entries added by AddCylinder. SaveGasMixes walks this list, and CylinderCount
		/// and getCylinder read it.
		/// </summary>
		ArrayList airCylinders;
		/// <summary>
		/// Set by DeleteDecoCylinder when both deletes completed.
		/// </summary>
		private bool m_ChildRowsDeleted;

		/// <summary>
		/// Leaves every field at its default: DiveId 0, string fields null, DiveDate
		/// DateTime.MinValue and flags false. Both lists are created so that Add and Count never
		/// meet a null list.
		/// </summary>
		public PPCDive()
		{
			decoStops = new ArrayList();
			airCylinders = new ArrayList();
		}

		/// <summary>
		/// Copies each argument into its field and starts with empty stop and cylinder lists.
		/// Nothing is written to the database until SaveDive or UpdateDive runs.
		/// </summary>
		public PPCDive(int DiveId, string UserName, int DiveNo, DateTime DiveDate,
			string Site, string Location, string Depth, string SurfaceIntervalHours,
			string SurfaceIntervalMinutes, string PressureGroupIn, string PressureGroupOut,
			bool SafetyStop, string TimeBottomHours, string TimeBottomMinutes,
			string TimeInHours, string TimeInMinutes, string TimeOutHours, string TimeOutMinutes,
			string Comment, string DiveRating, bool ExposureSwimSuit, bool ExposureShorty,
			bool ExposureWetsuit, bool ExposureSemiDrysuit, bool ExposureDrysuit,
			bool ExposureGloves, bool ExposureBoots, bool ExposureHood,
			bool ConditionsFresh, bool ConditionsSalt, bool ConditionsShore,
			bool ConditionsBoat, bool ConditionsWaves, bool ConditionsCurrent,
			bool ConditionsSurf, bool ConditionsSurge, string Weight,
			string TemperatureAir, string TemperatureSurface, string TemperatureBottom,
			string PressureStart, string PressureEnd, string TankSize,
			string Visibility, string Operator, string OperatorRating,
			bool VerifierBuddy, bool VerifierDiveMaster, bool VerifierInstructor,
			string DiveBuddy, string RNT, string ABT, string TBT, string Weather,
			bool Locked, String DiveType, String Unit)
		{
			m_DiveId = DiveId;
			m_UserName = UserName;
			m_DiveNo = DiveNo;
			m_DiveDate = DiveDate;
			m_Site = Site;
			m_Location = Location;
			m_Depth = Depth;
			m_SurfaceIntervalHours = SurfaceIntervalHours;
			m_SurfaceIntervalMinutes = SurfaceIntervalMinutes;
			m_PressureGroupIn = PressureGroupIn;
			m_PressureGroupOut = PressureGroupOut;
			m_SafetyStop = SafetyStop;
			m_TimeBottomHours = TimeBottomHours;
			m_TimeBottomMinutes = TimeBottomMinutes;
			m_TimeInHours = TimeInHours;
			m_TimeInMinutes = TimeInMinutes;
			m_TimeOutHours = TimeOutHours;
			m_TimeOutMinutes = TimeOutMinutes;
			m_Comment = Comment;
			m_DiveRating = DiveRating;
			m_ExposureSwimSuit = ExposureSwimSuit;
			m_ExposureShorty = ExposureShorty;
			m_ExposureWetsuit = ExposureWetsuit;
			m_ExposureSemiDrysuit = ExposureSemiDrysuit;
			m_ExposureDrysuit = ExposureDrysuit;
			m_ExposureGloves = ExposureGloves;
			m_ExposureBoots = ExposureBoots;
			m_ExposureHood = ExposureHood;
			m_ConditionsFresh = ConditionsFresh;
			m_ConditionsSalt = ConditionsSalt;
			m_ConditionsShore = ConditionsShore;
			m_ConditionsBoat = ConditionsBoat;
			m_ConditionsWaves = ConditionsWaves;
			m_ConditionsCurrent = ConditionsCurrent;
			m_ConditionsSurf = ConditionsSurf;
			m_ConditionsSurge = ConditionsSurge;
			m_Weight = Weight;
			m_TemperatureAir = TemperatureAir;
			m_TemperatureSurface = TemperatureSurface;
			m_TemperatureBottom = TemperatureBottom;
			m_PressureStart = PressureStart;
			m_PressureEnd = PressureEnd;
			m_TankSize = TankSize;
			m_Visibility = Visibility;
			m_Operator = Operator;
			m_OperatorRating = OperatorRating;
			m_VerifierBuddy = VerifierBuddy;
			m_VerifierDiveMaster = VerifierDiveMaster;
			m_VerifierInstructor = VerifierInstructor;
			m_DiveBuddy = DiveBuddy;
			m_Weather = Weather;
			mLocked = Locked;
			mDiveType = DiveType;
			mUnit = Unit;
			// Stops and cylinders are not constructor arguments, so they always start empty here.
			// They are filled afterwards through AddDecoStop and AddCylinder.
			decoStops = new ArrayList();
			airCylinders = new ArrayList();

		}

		#region Private Variable Getter and Setters
		/// <summary>
		/// The properties in this region are plain pass-through accessors with no validation.
		/// SaveDive and UpdateDive read the values through them, so a value set here is exactly
		/// what gets stored.
		/// </summary>
		public int DiveId
		{
			get{ return m_DiveId; }
			set{ m_DiveId = value; }
		}

		public string UserName
		{
			get{ return m_UserName; }
			set{ m_UserName = value; }
		}

		public int DiveNo
		{
			get{ return m_DiveNo; }
			set{ m_DiveNo = value; }
		}

		public DateTime DiveDate
		{
			get{ return m_DiveDate; }
			set{ m_DiveDate = value; }
		}

		public string Site
		{
			get{ return m_Site; }
			set{ m_Site = value; }
		}

		public string Location
		{
			get{ return m_Location; }
			set{ m_Location = value; }
		}

		public string Depth
		{
			get{ return m_Depth; }
			set{ m_Depth = value; }
		}

		public string SurfaceIntervalHours
		{
			get{ return m_SurfaceIntervalHours; }
			set{ m_SurfaceIntervalHours = value; }
		}

		public string SurfaceIntervalMinutes
		{
			get{ return m_SurfaceIntervalMinutes; }
			set{ m_SurfaceIntervalMinutes = value; }
		}

		public string PressureGroupIn
		{
			get{ return m_PressureGroupIn; }
			set{ m_PressureGroupIn = value; }
		}

		public string PressureGroupOut
		{
			get{ return m_PressureGroupOut; }
			set{ m_PressureGroupOut = value; }
		}

		public bool SafetyStop
		{
			get{ return m_SafetyStop; }
			set{ m_SafetyStop = value; }
		}

		public string TimeBottomHours
		{
			get{ return m_TimeBottomHours; }
			set{ m_TimeBottomHours = value; }
		}

		public string TimeBottomMinutes
		{
			get{ return m_TimeBottomMinutes; }
			set{ m_TimeBottomMinutes = value; }
		}

		public string TimeInHours
		{
			get{ return m_TimeInHours; }
			set{ m_TimeInHours = value; }
		}

		public string TimeInMinutes
		{
			get{ return m_TimeInMinutes; }
			set{ m_TimeInMinutes = value; }
		}

		public string TimeOutHours
		{
			get{ return m_TimeOutHours; }
			set{ m_TimeOutHours = value; }
		}

		public string TimeOutMinutes
		{
			get{ return m_TimeOutMinutes; }
			set{ m_TimeOutMinutes = value; }
		}

		public string Comment
		{
			get{ return m_Comment; }
			set{ m_Comment = value; }
		}

		public string DiveRating
		{
			get{ return m_DiveRating; }
			set{ m_DiveRating = value; }
		}

		public bool ExposureSwimSuit
		{
			get{ return m_ExposureSwimSuit; }
			set{ m_ExposureSwimSuit = value; }
		}

		public bool ExposureShorty
		{
			get{ return m_ExposureShorty; }
			set{ m_ExposureShorty = value; }
		}

		public bool ExposureWetsuit
		{
			get{ return m_ExposureWetsuit; }
			set{ m_ExposureWetsuit = value; }
		}

		public bool ExposureSemiDrysuit
		{
			get{ return m_ExposureSemiDrysuit; }
			set{ m_ExposureSemiDrysuit = value; }
		}

		public bool ExposureDrysuit
		{
			get{ return m_ExposureDrysuit; }
			set{ m_ExposureDrysuit = value; }
		}

		/// <summary>
		/// Removes every DecoStops_tab and GasMixes_tab row whose DiveId equals this dive's DiveId,
		/// whatever the in-memory lists hold. UpdateDive calls it before writing the lists again,
		/// so that the tables end up holding the lists rather than the old rows plus the lists.
		/// </summary>
		public void DeleteDecoCylinder()
		{
			// delete deco stops from database
			string sql;
			m_ChildRowsDeleted = false;
			OleDbConnection myConn = new OleDbConnection(Connection.ppcConnection);
			try
			{
				myConn.Open();

				// cleanup deco stops
				sql = "DELETE FROM DecoStops_tab WHERE DiveId=?";
				OleDbCommand myCommand = new OleDbCommand(sql, myConn);
				// OLE DB binds "?" placeholders by position and ignores the parameter name. The
				// single parameter therefore fills the single placeholder.
				myCommand.Parameters.AddWithValue("?", DiveId);
				myCommand.ExecuteNonQuery();

				// cleanup gases
				sql = "DELETE FROM GasMixes_tab WHERE DiveId=?";
				// Runs a second command on the same open connection, so both deletes share one
				// Open call.
				myCommand = new OleDbCommand(sql, myConn);
				myCommand.Parameters.AddWithValue("?", DiveId);
				myCommand.ExecuteNonQuery();
				m_ChildRowsDeleted = true;

				myConn.Close();
				myConn = null;
			}
			catch (Exception e)
			{
				// The error is logged with the DiveId and then swallowed. The caller cannot tell
				// that the delete failed, but UpdateDive skips the inserts when it did.
				Log.LogEntry("DiveID:" + DiveId + " Exception:" + e.Message, "PPCDive", "DeleteDecoCylinder");
				Console.WriteLine("Error: {0}", e.ToString());
			}
			finally
			{
				if (myConn != null)
					myConn.Close();
			}
		}

		/// <summary>
		/// Inserts this dive as a new Dives_tab row, using DiveId as the id column. On success it
		/// saves the gas mixes and then the decompression stops. A dive that already has a row is
		/// meant to go through UpdateDive instead.
		/// </summary>
		public void SaveDive()
		{
			// Save the Dive
			string sql;
			OleDbConnection myConn = new OleDbConnection(Connection.ppcConnection);
			try
			{
				myConn.Open();

				// The column list has 54 names, and the VALUES clause has 54 placeholders. Adding
				// a column means adding a name, a placeholder and a parameter at the same position
				// in all three.
				sql = "INSERT INTO Dives_tab (id, UserName, DiveNo, DiveDate, Site, Location, ";
				sql += "Depth, SurfaceIntervalHours, SurfaceIntervalMinutes, PressureGroupIn, ";
				sql += "PressureGroupOut, SafetyStop, TimeBottomHours, TimeBottomMinutes, ";
				sql += "TimeInHours, TimeInMinutes, TimeOutHours, TimeOutMinutes, Comment, ";
				sql += "DiveRating, ExposureSwimSuit, ExposureShorty, ExposureWetsuit, ";
				sql += "ExposureSemiDrysuit, ExposureDrysuit, ExposureGloves, ExposureBoots, ExposureHood, ";
				sql += "ConditionsFresh, ConditionsSalt, ConditionsShore, ConditionsBoat, ";
				sql += "ConditionsWaves, ConditionsCurrent, ConditionsSurf, ConditionsSurge, ";
				sql += "Weight, TemperatureAir, TemperatureSurface, TemperatureBottom, ";
				sql += "PressureStart, PressureEnd, TankSize, Visibility, Operator, ";
				sql += "OperatorRating, VerifierBuddy, VerifierDiveMaster, VerifierInstructor, ";
				sql += "DiveBuddy, Locked, Weather, DiveType, Unit)";
				sql += "VALUES(?, ?, ?, ?, ?, ?, ";
				sql += "?, ?, ?, ?, ";
				sql += "?, ?, ?, ?, ";
				sql += "?, ?, ?, ?, ?, ";
				sql += "?, ?, ?, ?, ";
				sql += "?, ?, ?, ?, ?, ";
				sql += "?, ?, ?, ?, ";
				sql += "?, ?, ?, ?, ";
				sql += "?, ?, ?, ?, ";
				sql += "?, ?, ?, ?, ?, ";
				sql += "?, ?, ?, ?, ";
				sql += "?, ?, ?, ?, ?)";

				OleDbCommand myCommand = new OleDbCommand(sql, myConn);
				// The parameters must follow the column list exactly, because binding is by
				// position. Two swapped lines would store each value in the other's column with no
				// error, whenever the types are compatible.
				myCommand.Parameters.AddWithValue("?", DiveId);
				myCommand.Parameters.AddWithValue("?", Text(UserName));
				myCommand.Parameters.AddWithValue("?", DiveNo);
				// The date is stored as text produced by DateTime.ToString(), so its format
				// follows the current culture of the desktop machine.
				myCommand.Parameters.AddWithValue("?", DiveDate.ToString());
				myCommand.Parameters.AddWithValue("?", Text(Site));
				myCommand.Parameters.AddWithValue("?", Text(Location));
				myCommand.Parameters.AddWithValue("?", Text(Depth));
				myCommand.Parameters.AddWithValue("?", Text(SurfaceIntervalHours));
				myCommand.Parameters.AddWithValue("?", Text(SurfaceIntervalMinutes));
				myCommand.Parameters.AddWithValue("?", Text(PressureGroupIn));
				myCommand.Parameters.AddWithValue("?", Text(PressureGroupOut));
				myCommand.Parameters.AddWithValue("?", SafetyStop);
				myCommand.Parameters.AddWithValue("?", Text(TimeBottomHours));
				myCommand.Parameters.AddWithValue("?", Text(TimeBottomMinutes));
				myCommand.Parameters.AddWithValue("?", Text(TimeInHours));
				myCommand.Parameters.AddWithValue("?", Text(TimeInMinutes));
				myCommand.Parameters.AddWithValue("?", Text(TimeOutHours));
				myCommand.Parameters.AddWithValue("?", Text(TimeOutMinutes));
				myCommand.Parameters.AddWithValue("?", Text(Comment));
				myCommand.Parameters.AddWithValue("?", Text(DiveRating));
				myCommand.Parameters.AddWithValue("?", ExposureSwimSuit);
				myCommand.Parameters.AddWithValue("?", ExposureShorty);
				myCommand.Parameters.AddWithValue("?", ExposureWetsuit);
				myCommand.Parameters.AddWithValue("?", ExposureSemiDrysuit);
				myCommand.Parameters.AddWithValue("?", ExposureDrysuit);
				myCommand.Parameters.AddWithValue("?", ExposureGloves);
				myCommand.Parameters.AddWithValue("?", ExposureBoots);
				myCommand.Parameters.AddWithValue("?", ExposureHood);
				myCommand.Parameters.AddWithValue("?", ConditionsFresh);
				myCommand.Parameters.AddWithValue("?", ConditionsSalt);
				myCommand.Parameters.AddWithValue("?", ConditionsShore);
				myCommand.Parameters.AddWithValue("?", ConditionsBoat);
				myCommand.Parameters.AddWithValue("?", ConditionsWaves);
				myCommand.Parameters.AddWithValue("?", ConditionsCurrent);
				myCommand.Parameters.AddWithValue("?", ConditionsSurf);
				myCommand.Parameters.AddWithValue("?", ConditionsSurge);
				myCommand.Parameters.AddWithValue("?", Text(Weight));
				myCommand.Parameters.AddWithValue("?", Text(TemperatureAir));
				myCommand.Parameters.AddWithValue("?", Text(TemperatureSurface));
				myCommand.Parameters.AddWithValue("?", Text(TemperatureBottom));
				myCommand.Parameters.AddWithValue("?", Text(PressureStart));
				myCommand.Parameters.AddWithValue("?", Text(PressureEnd));
				myCommand.Parameters.AddWithValue("?", Text(TankSize));
				myCommand.Parameters.AddWithValue("?", Text(Visibility));
				myCommand.Parameters.AddWithValue("?", Text(Operator));
				myCommand.Parameters.AddWithValue("?", Text(OperatorRating));
				myCommand.Parameters.AddWithValue("?", VerifierBuddy);
				myCommand.Parameters.AddWithValue("?", VerifierDiveMaster);
				myCommand.Parameters.AddWithValue("?", VerifierInstructor);
				myCommand.Parameters.AddWithValue("?", Text(DiveBuddy));
				// In the INSERT, Locked comes before Weather, which matches the column list on the
				// line that names DiveBuddy, Locked, Weather. UpdateDive uses the opposite order.
				myCommand.Parameters.AddWithValue("?", Locked);
				myCommand.Parameters.AddWithValue("?", Text(Weather));
				myCommand.Parameters.AddWithValue("?", Text(this.DiveType));
				myCommand.Parameters.AddWithValue("?", Text(Unit));
				myCommand.ExecuteNonQuery();

				// The connection is closed before the child saves run, because SaveGasMixes and
				// SaveDecoStops each open their own connection.
				myConn.Close();
				myConn = null;

				// save gas mixes and deco stops
				SaveGasMixes();
				SaveDecoStops();
			}
			catch (Exception e)
			{
				Log.LogEntry("DiveID:" + DiveId + " Exception:" + e.Message, "PPCDive", "SaveDive");
				Console.WriteLine("Error: {0}", e.ToString());
			}
			finally
			{
				if (myConn != null)
					myConn.Close();
			}
		}

		/// <summary>
		/// Maps null to an empty string so that every text parameter carries a string value. For
		/// example, a null Site is written as "" and "Reef" is written as "Reef". Because of this,
		/// no text column in these commands receives null.
		/// </summary>
		private static object Text(string value)
		{
			return value ?? string.Empty;
		}

		/// <summary>
		/// Opens a connection and runs one command for each entry in airCylinders. If the list is
		/// empty, it only opens and closes the connection. Like the other writers, it logs and
		/// swallows any exception.
		/// </summary>
		private void SaveGasMixes()
		{
			int ii;
			string sql;

			OleDbConnection myConn = new OleDbConnection(Connection.ppcConnection);
			try
			{
				myConn.Open();

				for(ii=0; ii < airCylinders.Count; ii++)
				{
					PPCAirCylinder air = (PPCAirCylinder)airCylinders[ii];
					sql = "INSERT INTO GasMixes_tab (Cylinder, DiveId, UserName, TankSize, PressureStart, PressureEnd, O2, N2, He) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?)";
	
					OleDbCommand myCommand = new OleDbCommand(sql, myConn);
					myCommand.Parameters.AddWithValue("?", air.Cylinder);
					myCommand.Parameters.AddWithValue("?", air.DiveId);
					myCommand.Parameters.AddWithValue("?", Text(air.Username));
					myCommand.Parameters.AddWithValue("?", Text(air.TankSize));
					myCommand.Parameters.AddWithValue("?", Text(air.PressureStart));
					myCommand.Parameters.AddWithValue("?", Text(air.PressureEnd));
					myCommand.Parameters.AddWithValue("?", Text(air.O2));
					myCommand.Parameters.AddWithValue("?", Text(air.N2));
					myCommand.Parameters.AddWithValue("?", Text(air.He));
					myCommand.ExecuteNonQuery();
				}
				myConn.Close();
				myConn = null;
			}
			catch (Exception e)
			{
				Log.LogEntry("DiveID:" + DiveId + " Exception:" + e.Message, "PPCDive", "SaveGasMixes");
				Console.WriteLine("Error: {0}", e.ToString());
			}
			finally
			{
				if (myConn != null)
					myConn.Close();
			}
		}

		/// <summary>
		/// Inserts one DecoStops_tab row for each PPCDecoStop, in list order, on a single
		/// connection. An empty list writes nothing.
		/// </summary>
		private void SaveDecoStops()
		{
			int ii;
			string sql;

			OleDbConnection myConn = new OleDbConnection(Connection.ppcConnection);
			try
			{
				myConn.Open();

				for(ii=0; ii < decoStops.Count; ii++)
				{
					PPCDecoStop ds = (PPCDecoStop)decoStops[ii];
					// There is no column list, so the three values bind to the table's columns in
					// the table's own order. The three parameters below must follow that order.
					sql = "INSERT INTO DecoStops_tab VALUES(?, ?, ?)";

					OleDbCommand myCommand = new OleDbCommand(sql, myConn);
					// The row takes its DiveId from the stop object, not from this dive. Stops
					// should therefore carry this dive's id, or DeleteDecoCylinder will not find
					// their rows later.
					myCommand.Parameters.AddWithValue("?", ds.DiveId);
					myCommand.Parameters.AddWithValue("?", ds.Depth);
					myCommand.Parameters.AddWithValue("?", ds.Time);
					myCommand.ExecuteNonQuery();
				}
				myConn.Close();
				myConn = null;
			}
			catch (Exception e)
			{
				Log.LogEntry("DiveID:" + DiveId + " Exception:" + e.Message, "PPCDive", "SaveDecoStops");
				Console.WriteLine("Error: {0}", e.ToString());
			}
			finally
			{
				if (myConn != null)
					myConn.Close();
			}
		}

		/// <summary>
		/// Exposure and condition flags continue here. They are plain pass-through properties like
		/// the ones above.
		/// </summary>
		public bool ExposureGloves
		{
			get{ return m_ExposureGloves; }
			set{ m_ExposureGloves = value; }
		}

		public bool ExposureBoots
		{
			get{ return m_ExposureBoots; }
			set{ m_ExposureBoots = value; }
		}

		public bool ExposureHood
		{
			get{ return m_ExposureHood; }
			set{ m_ExposureHood = value; }
		}

		public bool ConditionsFresh
		{
			get{ return m_ConditionsFresh; }
			set{ m_ConditionsFresh = value; }
		}

		public bool ConditionsSalt
		{
			get{ return m_ConditionsSalt; }
			set{ m_ConditionsSalt = value; }
		}

		public bool ConditionsShore
		{
			get{ return m_ConditionsShore; }
			set{ m_ConditionsShore = value; }
		}

		public bool ConditionsBoat
		{
			get{ return m_ConditionsBoat; }
			set{ m_ConditionsBoat = value; }
		}

		public bool ConditionsWaves
		{
			get{ return m_ConditionsWaves; }
			set{ m_ConditionsWaves = value; }
		}

		public bool ConditionsCurrent
		{
			get{ return m_ConditionsCurrent; }
			set{ m_ConditionsCurrent = value; }
		}

		public bool ConditionsSurf
		{
			get{ return m_ConditionsSurf; }
			set{ m_ConditionsSurf = value; }
		}

		public bool ConditionsSurge
		{
			get{ return m_ConditionsSurge; }
			set{ m_ConditionsSurge = value; }
		}

		public string Weight
		{
			get{ return m_Weight; }
			set{ m_Weight = value; }
		}

		public string TemperatureAir
		{
			get{ return m_TemperatureAir; }
			set{ m_TemperatureAir = value; }
		}

		public string TemperatureSurface
		{
			get{ return m_TemperatureSurface; }
			set{ m_TemperatureSurface = value; }
		}

		public string TemperatureBottom
		{
			get{ return m_TemperatureBottom; }
			set{ m_TemperatureBottom = value; }
		}

		public string PressureStart
		{
			get{ return m_PressureStart; }
			set{ m_PressureStart = value; }
		}

		public string PressureEnd
		{
			get{ return m_PressureEnd; }
			set{ m_PressureEnd = value; }
		}

		public string TankSize
		{
			get{ return m_TankSize; }
			set{ m_TankSize = value; }
		}

		public string Visibility
		{
			get{ return m_Visibility; }
			set{ m_Visibility = value; }
		}

		public string Operator
		{
			get{ return m_Operator; }
			set{ m_Operator = value; }
		}

		public string OperatorRating
		{
			get{ return m_OperatorRating; }
			set{ m_OperatorRating = value; }
		}

		public bool VerifierBuddy
		{
			get{ return m_VerifierBuddy; }
			set{ m_VerifierBuddy = value; }
		}

		public bool VerifierDiveMaster
		{
			get{ return m_VerifierDiveMaster; }
			set{ m_VerifierDiveMaster = value; }
		}

		public bool VerifierInstructor
		{
			get{ return m_VerifierInstructor; }
			set{ m_VerifierInstructor = value; }
		}

		public string DiveBuddy
		{
			get{ return m_DiveBuddy; }
			set{ m_DiveBuddy = value; }
		}

		/// <summary>
		/// Weather, Locked, DiveType and Unit are written by both SaveDive and UpdateDive, and
		/// ImportDive and SyncUpdate copy them from the desktop Dive.
		/// </summary>
		public string Weather
		{
			get{ return m_Weather; }
			set{ m_Weather = value; }
		}

		public bool Locked
		{
			get{ return mLocked; }
			set{ mLocked = value; }
		}

		public string DiveType
		{
			get{ return mDiveType; }
			set{ mDiveType = value; }
		}

		public string Unit
		{
			get{ return mUnit; }
			set{ mUnit = value; }
		}
		#endregion

		/// <summary>
		/// Adds the stop to the in-memory list only. It reaches the database on the next SaveDive
		/// or UpdateDive. There is no duplicate check, so adding the same stop twice produces two
		/// rows.
		/// </summary>
		public void AddDecoStop(PPCDecoStop aDeco)
		{
			decoStops.Add(aDeco);
		}

		/// <summary>
		/// Adds the cylinder to the in-memory list only. SaveGasMixes reads it on the next save.
		/// </summary>
		public void AddCylinder(PPCAirCylinder aAir)
		{
			airCylinders.Add(aAir);
		}

		/// <summary>
		/// Copies every logged field from the desktop Dive into this object, then writes the result
		/// with UpdateDive. DiveId and UserName are not copied, so the UPDATE matches the row by
		/// this object's own DiveId and keeps its current user name.
		/// </summary>
		public void SyncUpdate(Dive dDive, PPCDives pDives)
		{
			m_Comment = dDive.Comment;
			m_ConditionsBoat = dDive.ConditionsBoat;
			m_ConditionsCurrent = dDive.ConditionsCurrent;
			m_ConditionsFresh = dDive.ConditionsFresh;
			m_ConditionsSalt = dDive.ConditionsSalt;
			m_ConditionsShore = dDive.ConditionsShore;
			m_ConditionsSurf = dDive.ConditionsSurf;
			m_ConditionsSurge = dDive.ConditionsSurge;
			m_ConditionsWaves = dDive.ConditionsWaves;
			m_Depth = dDive.Depth;
			m_DiveBuddy = dDive.DiveBuddy;
			m_DiveDate = dDive.DiveDate;
			m_DiveNo = dDive.DiveNo;
			m_DiveRating = dDive.DiveRating;
			m_ExposureBoots = dDive.ExposureBoots;
			m_ExposureDrysuit = dDive.ExposureDrysuit;
			m_ExposureGloves = dDive.ExposureGloves;
			m_ExposureHood = dDive.ExposureHood;
			m_ExposureSemiDrysuit = dDive.ExposureSemiDrysuit;
			m_ExposureShorty = dDive.ExposureShorty;
			m_ExposureSwimSuit = dDive.ExposureSwimSuit;
			m_ExposureWetsuit = dDive.ExposureWetsuit;
			m_Location = dDive.Location;
			m_Operator = dDive.Operator;
			m_OperatorRating = dDive.OperatorRating;
			m_PressureEnd = dDive.PressureEnd;
			m_PressureGroupIn = dDive.PressureGroupIn;
			m_PressureGroupOut = dDive.PressureGroupOut;
			m_PressureStart = dDive.PressureStart;
			m_SafetyStop = dDive.SafetyStop;
			m_Site = dDive.Site;
			m_SurfaceIntervalHours = dDive.SurfaceIntervalHours;
			m_SurfaceIntervalMinutes = dDive.SurfaceIntervalMinutes;
			m_TankSize = dDive.TankSize;
			m_TemperatureAir = dDive.TemperatureAir;
			m_TemperatureBottom = dDive.TemperatureBottom;
			m_TemperatureSurface = dDive.TemperatureSurface;
			m_TimeBottomHours = dDive.TimeBottomHours;
			m_TimeBottomMinutes = dDive.TimeBottomMinutes;
			m_TimeInHours = dDive.TimeInHours;
			m_TimeInMinutes = dDive.TimeInMinutes;
			m_TimeOutHours = dDive.TimeOutHours;
			m_TimeOutMinutes = dDive.TimeOutMinutes;
			m_VerifierBuddy = dDive.VerifierBuddy;
			m_VerifierDiveMaster = dDive.VerifierDiveMaster;
			m_VerifierInstructor = dDive.VerifierInstructor;
			m_Visibility = dDive.Visibility;
			m_Weight = dDive.Weight;
			m_Weather = dDive.Weather;
			mLocked = dDive.Locked;
			// These two go through the property setters instead of the fields. The effect is the
			// same, because the setters only assign the field.
			this.DiveType = dDive.DiveType;
			Unit = dDive.Unit;
			// The stop and cylinder lists are not touched by SyncUpdate. UpdateDive therefore
			// rewrites the child tables from whatever this object already held.
			UpdateDive();
		}

		/// <summary>
		/// Overwrites the Dives_tab row whose id equals DiveId, then rebuilds the child rows. If no
		/// row has that id, the UPDATE affects zero rows without raising an error, and the child
		/// tables are still rewritten.
		/// </summary>
		public void UpdateDive()
		{
			string sql;
			OleDbConnection myConn = new OleDbConnection(Connection.ppcConnection);

			try
			{
				myConn.Open();

				sql = "UPDATE Dives_tab SET ";
				sql += "DiveNo=?, ";
				sql += "DiveDate=?, ";
				sql += "Site=?, ";
				sql += "Location=?, ";
				sql += "Depth=?, ";
				sql += "SurfaceIntervalHours=?, ";
				sql += "SurfaceIntervalMinutes=?, ";
				sql += "PressureGroupIn=?, ";
				sql += "PressureGroupOut=?, ";
				sql += "SafetyStop=?, ";
				sql += "TimeBottomHours=?, ";
				sql += "TimeBottomMinutes=?, ";
				sql += "TimeInHours=?, ";
				sql += "TimeInMinutes=?, ";
				sql += "TimeOutHours=?, ";
				sql += "TimeOutMinutes=?, ";
				sql += "Comment=?, ";
				sql += "DiveRating=?, ";
				sql += "ExposureSwimSuit=?, ";
				sql += "ExposureShorty=?, ";
				sql += "ExposureWetsuit=?, ";
				sql += "ExposureSemiDrysuit=?, ";
				sql += "ExposureDrysuit=?, ";
				sql += "ExposureGloves=?, ";
				sql += "ExposureBoots=?, ";
				sql += "ExposureHood=?, ";
				sql += "ConditionsFresh=?, ";
				sql += "ConditionsSalt=?, ";
				sql += "ConditionsShore=?, ";
				sql += "ConditionsBoat=?, ";
				sql += "ConditionsWaves=?, ";
				sql += "ConditionsCurrent=?, ";
				sql += "ConditionsSurf=?, ";
				sql += "ConditionsSurge=?, ";
				sql += "Weight=?, ";
				sql += "TemperatureAir=?, ";
				sql += "TemperatureSurface=?, ";
				sql += "TemperatureBottom=?, ";
				sql += "PressureStart=?, ";
				sql += "PressureEnd=?, ";
				sql += "TankSize=?, ";
				sql += "Visibility=?, ";
				sql += "Operator=?, ";
				sql += "OperatorRating=?, ";
				sql += "VerifierBuddy=?, ";
				sql += "VerifierDiveMaster=?, ";
				sql += "VerifierInstructor=?, ";
				sql += "DiveBuddy=?, ";
				sql += "Username=?, ";
				sql += "Weather=?, ";
				sql += "Locked=?, ";
				sql += "DiveType=?, ";
				sql += "Unit=? ";
				// There are 53 SET placeholders followed by the WHERE placeholder, making 54 in
				// all. That is why DiveId is the last parameter added below.
				sql += "WHERE id=?";
				OleDbCommand myCommand = new OleDbCommand(sql, myConn);
				myCommand.Parameters.AddWithValue("?", DiveNo);
				// Uses the same culture-dependent text form of the date as SaveDive, so rows
				// written by either method match.
				myCommand.Parameters.AddWithValue("?", DiveDate.ToString());
				myCommand.Parameters.AddWithValue("?", Text(Site));
				myCommand.Parameters.AddWithValue("?", Text(Location));
				myCommand.Parameters.AddWithValue("?", Text(Depth));
				myCommand.Parameters.AddWithValue("?", Text(SurfaceIntervalHours));
				myCommand.Parameters.AddWithValue("?", Text(SurfaceIntervalMinutes));
				myCommand.Parameters.AddWithValue("?", Text(PressureGroupIn));
				myCommand.Parameters.AddWithValue("?", Text(PressureGroupOut));
				myCommand.Parameters.AddWithValue("?", SafetyStop);
				myCommand.Parameters.AddWithValue("?", Text(TimeBottomHours));
				myCommand.Parameters.AddWithValue("?", Text(TimeBottomMinutes));
				myCommand.Parameters.AddWithValue("?", Text(TimeInHours));
				myCommand.Parameters.AddWithValue("?", Text(TimeInMinutes));
				myCommand.Parameters.AddWithValue("?", Text(TimeOutHours));
				myCommand.Parameters.AddWithValue("?", Text(TimeOutMinutes));
				myCommand.Parameters.AddWithValue("?", Text(Comment));
				myCommand.Parameters.AddWithValue("?", Text(DiveRating));
				myCommand.Parameters.AddWithValue("?", ExposureSwimSuit);
				myCommand.Parameters.AddWithValue("?", ExposureShorty);
				myCommand.Parameters.AddWithValue("?", ExposureWetsuit);
				myCommand.Parameters.AddWithValue("?", ExposureSemiDrysuit);
				myCommand.Parameters.AddWithValue("?", ExposureDrysuit);
				myCommand.Parameters.AddWithValue("?", ExposureGloves);
				myCommand.Parameters.AddWithValue("?", ExposureBoots);
				myCommand.Parameters.AddWithValue("?", ExposureHood);
				myCommand.Parameters.AddWithValue("?", ConditionsFresh);
				myCommand.Parameters.AddWithValue("?", ConditionsSalt);
				myCommand.Parameters.AddWithValue("?", ConditionsShore);
				myCommand.Parameters.AddWithValue("?", ConditionsBoat);
				myCommand.Parameters.AddWithValue("?", ConditionsWaves);
				myCommand.Parameters.AddWithValue("?", ConditionsCurrent);
				myCommand.Parameters.AddWithValue("?", ConditionsSurf);
				myCommand.Parameters.AddWithValue("?", ConditionsSurge);
				myCommand.Parameters.AddWithValue("?", Text(Weight));
				myCommand.Parameters.AddWithValue("?", Text(TemperatureAir));
				myCommand.Parameters.AddWithValue("?", Text(TemperatureSurface));
				myCommand.Parameters.AddWithValue("?", Text(TemperatureBottom));
				myCommand.Parameters.AddWithValue("?", Text(PressureStart));
				myCommand.Parameters.AddWithValue("?", Text(PressureEnd));
				myCommand.Parameters.AddWithValue("?", Text(TankSize));
				myCommand.Parameters.AddWithValue("?", Text(Visibility));
				myCommand.Parameters.AddWithValue("?", Text(Operator));
				myCommand.Parameters.AddWithValue("?", Text(OperatorRating));
				myCommand.Parameters.AddWithValue("?", VerifierBuddy);
				myCommand.Parameters.AddWithValue("?", VerifierDiveMaster);
				myCommand.Parameters.AddWithValue("?", VerifierInstructor);
				myCommand.Parameters.AddWithValue("?", Text(DiveBuddy));
				// Fills the Username column, which comes after DiveBuddy in the SET list.
				myCommand.Parameters.AddWithValue("?", Text(UserName));
				myCommand.Parameters.AddWithValue("?", Text(Weather));
				// Weather comes before Locked here, which matches the SET list. That is the
				// reverse of the order in SaveDive.
				myCommand.Parameters.AddWithValue("?", Locked);
				myCommand.Parameters.AddWithValue("?", Text(this.DiveType));
				myCommand.Parameters.AddWithValue("?", Text(this.Unit));
				myCommand.Parameters.AddWithValue("?", DiveId);
				myCommand.ExecuteNonQuery();

				myConn.Close();
				myConn = null;

				// The delete must run first. Without it, a dive whose table already held 2 stops
				// and whose list holds the same 2 would end up with 4 rows after this update.
				DeleteDecoCylinder();
				if (m_ChildRowsDeleted)
				{
					SaveDecoStops();
					SaveGasMixes();
				}
			}
			catch (Exception e)
			{
				Log.LogEntry("DiveID:" + DiveId + " Exception:" + e.Message, "PPCDive", "UpdateDive");
				Console.WriteLine("Error: {0}", e.ToString());
			}
			finally
			{
				if (myConn != null)
					myConn.Close();
			}
		}

		/// <summary>
		/// Copies the desktop Dive into this object through the property setters and assigns the
		/// given DiveId. It performs no database write, so the data is stored only when SaveDive or
		/// UpdateDive is called afterwards. UserName is not set here, and on a new object SaveDive
		/// writes it as an empty string.
		/// </summary>
		public void ImportDive(Dive aDive, int DiveId, PPCDives pDives)
		{
			this.DiveId = DiveId;
			Comment = aDive.Comment;
			ConditionsBoat = aDive.ConditionsBoat;
			ConditionsCurrent = aDive.ConditionsCurrent;
			ConditionsFresh = aDive.ConditionsFresh;
			ConditionsSalt = aDive.ConditionsSalt;
			ConditionsShore = aDive.ConditionsShore;
			ConditionsSurf = aDive.ConditionsSurf;
			ConditionsSurge = aDive.ConditionsSurge;
			ConditionsWaves = aDive.ConditionsWaves;
			Depth = aDive.Depth;
			DiveBuddy = aDive.DiveBuddy;
			DiveDate = aDive.DiveDate;
			DiveNo = aDive.DiveNo;
			DiveRating = aDive.DiveRating;
			ExposureBoots = aDive.ExposureBoots;
			ExposureDrysuit = aDive.ExposureDrysuit;
			ExposureGloves = aDive.ExposureGloves;
			ExposureHood = aDive.ExposureHood;
			ExposureSemiDrysuit = aDive.ExposureSemiDrysuit;
			ExposureShorty = aDive.ExposureShorty;
			ExposureSwimSuit = aDive.ExposureSwimSuit;
			ExposureWetsuit = aDive.ExposureWetsuit;
			Location = aDive.Location;
			Operator = aDive.Operator;
			OperatorRating = aDive.OperatorRating;
			PressureEnd = aDive.PressureEnd;
			PressureGroupIn = aDive.PressureGroupIn;
			PressureGroupOut = aDive.PressureGroupOut;
			PressureStart = aDive.PressureStart;
			SafetyStop = aDive.SafetyStop;
			Site = aDive.Site;
			SurfaceIntervalHours = aDive.SurfaceIntervalHours;
			SurfaceIntervalMinutes = aDive.SurfaceIntervalMinutes;
			TankSize = aDive.TankSize;
			TemperatureAir = aDive.TemperatureAir;
			TemperatureBottom = aDive.TemperatureBottom;
			TemperatureSurface = aDive.TemperatureSurface;
			TimeBottomHours = aDive.TimeBottomHours;
			TimeBottomMinutes = aDive.TimeBottomMinutes;
			TimeInHours = aDive.TimeInHours;
			TimeInMinutes = aDive.TimeInMinutes;
			TimeOutHours = aDive.TimeOutHours;
			TimeOutMinutes = aDive.TimeOutMinutes;
			VerifierBuddy = aDive.VerifierBuddy;
			VerifierDiveMaster = aDive.VerifierDiveMaster;
			VerifierInstructor = aDive.VerifierInstructor;
			Visibility = aDive.Visibility;
			Weight = aDive.Weight;
			Weather = aDive.Weather;
			Locked = aDive.Locked;
			this.DiveType = aDive.DiveType;
			Unit = aDive.Unit;
		}

		/// <summary>
		/// Counts the entries added by AddCylinder, which are the cylinders that SaveGasMixes
		/// walks.
		/// </summary>
		public int CylinderCount()
		{
			return airCylinders.Count;
		}

		/// <summary>
		/// Valid indexes run from 0 to CylinderCount() - 1. The ArrayList indexer throws
		/// ArgumentOutOfRangeException outside that range.
		/// </summary>
		public PPCAirCylinder getCylinder(int i)
		{
			return (PPCAirCylinder)airCylinders[i];
		}

		public int DecoStopCount()
		{
			return decoStops.Count;
		}

		/// <summary>
		/// Valid indexes run from 0 to DecoStopCount() - 1. Stops come back in the order they were
		/// added, which is also the order SaveDecoStops writes them.
		/// </summary>
		public PPCDecoStop getDecoStop(int i)
		{
			return (PPCDecoStop)decoStops[i];
		}
	}
}
