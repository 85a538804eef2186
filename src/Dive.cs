/*
 * Models one logged dive as a record in the Dives_tab table of the log database, together with
 * static lookups against dive-table data reached through Connection.getTableConnection. Each
 * property getter calls EnsureLoaded before returning its field, and doLoad fills the private
 * fields from the row matching ID. Each setter only stores the value and sets isDirty. doSave
 * chooses between InsertDive and UpdateDive by isNewObject and then saves the signature;
 * SaveToDatabase and SaveToXML write the same fields for the sync and export paths. Child objects
 * for stops, tanks, profile, signature, photos and GPS are created in CompleteConstruction and
 * given new keys in IdChanged, while the static methods match table rows by depth, time and
 * pressure group.
 */
using System;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Most dive values are kept as strings, exactly as they were entered or read. Numeric uses
	/// parse them when needed and fall back to 0 or -1 when parsing fails.
	/// </summary>
	public class Dive : LoadableObject
	{
		// variables
		protected int mDiveNo = -1;
		/// <summary>
		/// Owner of the dive. It is set by the constructor and by the DiverId setter; doLoad
		/// neither selects it nor reads it back from the row.
		/// </summary>
		private int m_DiverId = -1;

		// database only variables
		private int m_DiveNo = -1;
		/// <summary>
		/// Defaults to the moment the object was built. A dive saved without DiveDate being set
		/// therefore records its construction time.
		/// </summary>
		private System.DateTime m_DiveDate = System.DateTime.Now;
		private string m_Site = "";
		private string m_Location = "";
		private string m_Depth = "";
		private string m_SurfaceIntervalHours = "";
		private string m_SurfaceIntervalMinutes = "";
		private string m_PressureGroupIn = "";
		private string m_PressureGroupOut = "";
		private bool m_SafetyStop = false;
		private string m_TimeBottomHours = "";
		private string m_TimeBottomMinutes = "";
		private string m_TimeInHours = "";
		private string m_TimeInMinutes = "";
		private string m_TimeOutHours = "";
		private string m_TimeOutMinutes = "";
		private string m_Comment = "";
		private string m_DiveRating = "";
		private bool m_ExposureSwimSuit = false;
		private bool m_ExposureShorty = false;
		private bool m_ExposureWetsuit = false;
		private bool m_ExposureSemiDrysuit = false;
		private bool m_ExposureDrysuit = false;
		private bool m_ExposureGloves = false;
		private bool m_ExposureBoots = false;
		private bool m_ExposureHood = false;
		private bool m_ConditionsFresh = false;
		private bool m_ConditionsSalt = false;
		private bool m_ConditionsShore = false;
		private bool m_ConditionsBoat = false;
		private bool m_ConditionsWaves = false;
		private bool m_ConditionsCurrent = false;
		private bool m_ConditionsSurf = false;
		private bool m_ConditionsSurge = false;
		private string m_Weight = "";
		private string m_TemperatureAir = "";
		private string m_TemperatureSurface = "";
		private string m_TemperatureBottom = "";
		private string m_PressureStart = "";
		private string m_PressureEnd = "";
		private string m_TankSize = "";
		private string m_Visibility = "";
		private string m_Operator = "";
		private string m_OperatorRating = "";
		private bool m_VerifierBuddy = false;
		private bool m_VerifierDiveMaster = false;
		private bool m_VerifierInstructor = false;
		private string m_DiveBuddy = "";
		private string m_RNT = ""; // residual nitrogen time minutes
		private string m_ABT = ""; // actual bottom time minutes (ie ratchet)
		private string m_TBT = ""; // theoretical bottom time minutes
		private string m_Weather = "";
		/// <summary>
		/// Carried by load, both save paths and XML export like the other fields. Duplicate always
		/// clears it on the copy.
		/// </summary>
		private bool mLocked = false;
		private string mDiveType = "";
		/// <summary>
		/// Names the unit system the stored numbers were entered in. The Diver* methods compare it
		/// with the "imperial" or "metric" string they are given, and an empty value means the
		/// numbers are returned unconverted.
		/// </summary>
		private string mUnit = "";
		/// <summary>
		/// Set to the current time on construction and by SyncUpdate and ImportDive. doLoad also
		/// falls back to the current time when the column is null.
		/// </summary>
		private DateTime m_LastUpdate = DateTime.Now;
		
		// additional variables
		protected DecoStops pDecoStops = null;
		/// <summary>
		/// The child objects declared here stay null until CompleteConstruction creates them, each
		/// keyed by this dive's ID. IdChanged later hands every one of them any new ID.
		/// </summary>
		protected Tanks pTanks = null;
		protected Photos pPhotos = null;
		protected Profile pProfile = null;
		protected Signature pSignature = null;
		protected GPS pGPS = null;

		/// <summary>
		/// m_DiverId is assigned before Construct, so it is already in place for everything
		/// Construct runs with DiveId. Duplicate passes -1 as DiveId and supplies a real key
		/// afterwards through ProvideNewID.
		/// </summary>
		public Dive(int DiveId, int aDiverID)
		{
			m_DiverId = aDiverID;
			Construct(DiveId); // base
		}
		///<summary>Performs initialisation of the object after the constructor code has run and an Id has been provided</summary>
		///<remarks> Remember: Do not use virtual methods within constructors </remarks>
		protected override void CompleteConstruction()
		{
			// Base initialisation runs before the children are created, and each child is then
			// constructed with the current ID.
			base.CompleteConstruction(); // base class stuff
			pDecoStops = new DecoStops(this.ID);
			pTanks = new Tanks(this.ID);
			pProfile = new Profile(this.ID);
			pSignature = new Signature(this.ID);
			pPhotos = new Photos(this.ID);
			pGPS = new GPS(this.ID);
		}
		///<summary>IdChanged: derived classes that need to act when the Id changes should override this method</summary>
		///<remarks> Remember: Do not use virtual methods within constructors </remarks>
		protected override void IdChanged()
		{
			// Every child created in CompleteConstruction receives the new ID together with
			// isNewObject, so its own loads and saves follow the dive's key. A child added there
			// also needs a line here.
			pSignature.ProvideID(this.ID, this.isNewObject);
			pTanks.ProvideID(this.ID, this.isNewObject);
			pDecoStops.ProvideID(this.ID, this.isNewObject);
			pProfile.ProvideID(this.ID, this.isNewObject);
			pPhotos.ProvideID(this.ID, this.isNewObject);
			pGPS.ProvideID(this.ID, this.isNewObject);
		}

		/// <summary>
		/// Reads the Dives_tab row for ID into the private fields. Column positions in the SELECT
		/// must match the ordinals passed to the getters below. Column 0, DiveId, is selected but
		/// not read, and DiverId is not selected at all.
		/// </summary>
		protected override void doLoad()
		{ // database code here
			string sql;

			// setup the connection
			OleDbConnection dbDive = new OleDbConnection(Selmerix.DiveAssistant.Connection.logConnection);
			// Any failure while opening, querying or reading is logged with the exception message
			// and then swallowed. Fields not yet assigned keep their previous values.
			try
			{
				dbDive.Open();
				sql = "SELECT " + 
					"DiveId, " +
					"DiveNo, " + 
					"DiveDate, " + 
					"Site, " + 
					"Location, " + 
					"Depth, " +
                    "SurfaceIntervalHours, " + 
					"SurfaceIntervalMinutes, " + 
					"PressureGroupIn, " +
					"PressureGroupOut, " + 
					"SafetyStop, " + 
					"TimeBottomHours, " +
					"TimeBottomMinutes, " + 
					"TimeInHours, " + 
					"TimeInMinutes, " +
					"TimeOutHours, " + 
					"TimeOutMinutes, " + 
					"Comment, " + 
					"DiveRating, " + 
					"ExposureSwimSuit, " + 
					"ExposureShorty, " + 
					"ExposureWetsuit, " +
					"ExposureSemiDrysuit, " + 
					"ExposureDrysuit, " + 
					"ExposureGloves, " + 
					"ExposureBoots, " + 
					"ExposureHood, " +
					"ConditionsFresh, " + 
					"ConditionsSalt, " + 
					"ConditionsShore, " +
					"ConditionsBoat, " +
					"ConditionsWaves, " + 
					"ConditionsCurrent, " +
					"ConditionsSurf, " +
					"ConditionsSurge, " +
					"Weight, " +
					"TemperatureAir, " + 
					"TemperatureSurface, " +
					"TemperatureBottom, " +
					"PressureStart, " + 
					"PressureEnd, " + 
					"TankSize, " +
					"Visibility, " + 
					"Operator, " + 
					"OperatorRating, " + 
					"VerifierBuddy, " + 
					"VerifierDiveMaster, " + 
					"VerifierInstructor, " + 
					"DiveBuddy, " +
					"RNT, " +
					"ABT, " +
					"TBT, " +
					"Weather, " +
					"Locked, " +
					"DiveType, " +
					"Unit, " +
					"LastUpdated " +
					"FROM Dives_tab WHERE DiveId = " + ID;
			
				OleDbCommand cmdDive = new OleDbCommand(sql, dbDive);
				OleDbDataReader dr = cmdDive.ExecuteReader();
                
				// If no row matches, the loop never runs and every field keeps its default. If
				// several rows matched, the last one read would win.
				while (dr.Read())
				{
					// The Connection helpers take the reader and a column ordinal, and ordinals 1
					// to 55 follow the SELECT order exactly. Adding a column means inserting it in
					// the list and renumbering every later ordinal, including the 56 used for
					// LastUpdated.
					m_DiveNo = Selmerix.DiveAssistant.Connection.getInt(dr, 1);
					m_DiveDate = Selmerix.DiveAssistant.Connection.getDate(dr, 2);
					m_Site = Selmerix.DiveAssistant.Connection.getString(dr, 3);
					m_Location = Selmerix.DiveAssistant.Connection.getString(dr, 4);
					m_Depth = Selmerix.DiveAssistant.Connection.getString(dr, 5);
					m_SurfaceIntervalHours = Selmerix.DiveAssistant.Connection.getString(dr, 6);
					m_SurfaceIntervalMinutes = Selmerix.DiveAssistant.Connection.getString(dr, 7);
					m_PressureGroupIn = Selmerix.DiveAssistant.Connection.getString(dr, 8);
					m_PressureGroupOut = Selmerix.DiveAssistant.Connection.getString(dr, 9);
					m_SafetyStop = Selmerix.DiveAssistant.Connection.getBool(dr, 10);
					m_TimeBottomHours = Selmerix.DiveAssistant.Connection.getString(dr, 11);
					m_TimeBottomMinutes = Selmerix.DiveAssistant.Connection.getString(dr, 12);
					m_TimeInHours = Selmerix.DiveAssistant.Connection.getString(dr, 13);
					m_TimeInMinutes = Selmerix.DiveAssistant.Connection.getString(dr, 14);
					m_TimeOutHours = Selmerix.DiveAssistant.Connection.getString(dr, 15);
					m_TimeOutMinutes = Selmerix.DiveAssistant.Connection.getString(dr, 16);
					m_Comment = Selmerix.DiveAssistant.Connection.getString(dr, 17);
					m_DiveRating = Selmerix.DiveAssistant.Connection.getString(dr, 18);
					m_ExposureSwimSuit = Selmerix.DiveAssistant.Connection.getBool(dr, 19);
					m_ExposureShorty = Selmerix.DiveAssistant.Connection.getBool(dr, 20);
					m_ExposureWetsuit = Selmerix.DiveAssistant.Connection.getBool(dr, 21);
					m_ExposureSemiDrysuit = Selmerix.DiveAssistant.Connection.getBool(dr, 22);
					m_ExposureDrysuit = Selmerix.DiveAssistant.Connection.getBool(dr, 23);
					m_ExposureGloves = Selmerix.DiveAssistant.Connection.getBool(dr, 24);
					m_ExposureBoots = Selmerix.DiveAssistant.Connection.getBool(dr, 25);
					m_ExposureHood = Selmerix.DiveAssistant.Connection.getBool(dr, 26);
					m_ConditionsFresh = Selmerix.DiveAssistant.Connection.getBool(dr, 27);
					m_ConditionsSalt = Selmerix.DiveAssistant.Connection.getBool(dr, 28);
					m_ConditionsShore = Selmerix.DiveAssistant.Connection.getBool(dr, 29);
					m_ConditionsBoat = Selmerix.DiveAssistant.Connection.getBool(dr, 30);
					m_ConditionsWaves = Selmerix.DiveAssistant.Connection.getBool(dr, 31);
					m_ConditionsCurrent = Selmerix.DiveAssistant.Connection.getBool(dr, 32);
					m_ConditionsSurf = Selmerix.DiveAssistant.Connection.getBool(dr, 33);
					m_ConditionsSurge = Selmerix.DiveAssistant.Connection.getBool(dr, 34);
					m_Weight = Selmerix.DiveAssistant.Connection.getString(dr, 35);
					m_TemperatureAir = Selmerix.DiveAssistant.Connection.getString(dr, 36);
					m_TemperatureSurface = Selmerix.DiveAssistant.Connection.getString(dr, 37);
					m_TemperatureBottom = Selmerix.DiveAssistant.Connection.getString(dr, 38);
					m_PressureStart = Selmerix.DiveAssistant.Connection.getString(dr, 39);
					m_PressureEnd = Selmerix.DiveAssistant.Connection.getString(dr, 40);
					m_TankSize = Selmerix.DiveAssistant.Connection.getString(dr, 41);
					m_Visibility = Selmerix.DiveAssistant.Connection.getString(dr, 42);
					m_Operator = Selmerix.DiveAssistant.Connection.getString(dr, 43);
					m_OperatorRating = Selmerix.DiveAssistant.Connection.getString(dr, 44);
					m_VerifierBuddy = Selmerix.DiveAssistant.Connection.getBool(dr, 45);
					m_VerifierDiveMaster = Selmerix.DiveAssistant.Connection.getBool(dr, 46);
					m_VerifierInstructor = Selmerix.DiveAssistant.Connection.getBool(dr, 47);
					m_DiveBuddy = Selmerix.DiveAssistant.Connection.getString(dr, 48);
					m_RNT = Selmerix.DiveAssistant.Connection.getString(dr, 49);
					m_ABT = Selmerix.DiveAssistant.Connection.getString(dr, 50);
					m_TBT = Selmerix.DiveAssistant.Connection.getString(dr, 51);
					m_Weather = Selmerix.DiveAssistant.Connection.getString(dr, 52);
					mLocked = Selmerix.DiveAssistant.Connection.getBool(dr, 53);
					mDiveType = Selmerix.DiveAssistant.Connection.getString(dr, 54);
					mUnit = Selmerix.DiveAssistant.Connection.getString(dr, 55);
					// LastUpdated is read directly rather than through a helper. A null value
					// becomes the current time, so an older row without a stamp gets a fresh one
					// in memory.
					if (dr.IsDBNull(56))
						m_LastUpdate = System.DateTime.Now;
					else
						m_LastUpdate = dr.GetDateTime(56);
				}
				dr.Close(); dr = null;
				dbDive.Close();
			}
			catch( Exception exc)
			{
				// The log entry names the method as getDAValue, so load failures appear in the log
				// under that name.
				Selmerix.DiveAssistant.Log.LogEntry( exc.Message, "Dive", "getDAValue" );
				string msg = exc.ToString(); // trap the error, if any   
			}            
			finally
			{
				// Runs on both paths, although the try block has already closed the connection on
				// success. Closing an OleDbConnection that is already closed is allowed.
				dbDive.Close();
			}
		}
		///<summary>Handles saving of all the data to the database, derived classes should not implement this function</summary>
		protected override void doSave()
		{
			// isNewObject selects the statement. A new object is inserted with ID as its key, and
			// an existing one is updated in the row whose DiveId equals ID.
			if (this.isNewObject)
				InsertDive();
			else
				UpdateDive();
			// Of the six child objects, only the signature is saved here. Tanks, stops, profile,
			// photos and GPS are not saved by doSave.
			pSignature.Save();
		}

		///<summary>Creates a new record in the database and sets this object's primary key (the id field)</summary>
		public void InsertDive()
		{
			// Builds one INSERT whose values follow the same order as the column list. Text values
			// pass through SQLFix and are wrapped in quotes, dates go through DateString, and bool
			// values are concatenated the way C# writes them, as True or False.
			string sql;
			OleDbConnection dbConn = new OleDbConnection(Selmerix.DiveAssistant.Connection.logConnection);
			try
			{
				dbConn.Open();
				// start construting our string
				sql = "INSERT INTO Dives_tab (DiveId, DiverId, DiveNo, DiveDate, Site, Location, Depth, SurfaceIntervalHours, SurfaceIntervalMinutes, PressureGroupIn, PressureGroupOut, SafetyStop, TimeBottomHours, TimeBottomMinutes, TimeInHours, TimeInMinutes, TimeOutHours, TimeOutMinutes, Comment, DiveRating, ExposureSwimSuit, ExposureShorty, ExposureWetsuit, ExposureSemiDrysuit, ExposureDrysuit, ExposureGloves, ExposureBoots, ExposureHood, ConditionsFresh, ConditionsSalt, ConditionsShore, ConditionsBoat, ConditionsWaves, ConditionsCurrent, ConditionsSurf, ConditionsSurge, Weight, TemperatureAir, TemperatureSurface, TemperatureBottom, PressureStart, PressureEnd, TankSize, Visibility, Operator, OperatorRating, VerifierBuddy, VerifierDiveMaster, VerifierInstructor, DiveBuddy, RNT, ABT, TBT, Weather, Locked, DiveType, Unit, LastUpdated)";

				// DiveId is taken from ID, so a key must be provided first; Duplicate does this
				// with ProvideNewID before calling Save. Locked, DiveType and Unit are read from
				// the fields, while the other values go through the properties, which call
				// EnsureLoaded.
				sql += "VALUES(" + ID + ", " + DiverId + ", " + DiveNo + ", '" + Selmerix.DiveAssistant.Connection.DateString(DiveDate) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(Site) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(Location) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(Depth) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(SurfaceIntervalHours) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(SurfaceIntervalMinutes) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(PressureGroupIn) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(PressureGroupOut) + "', " + SafetyStop + ", '" + Selmerix.DiveAssistant.Connection.SQLFix(TimeBottomHours) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TimeBottomMinutes) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TimeInHours) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TimeInMinutes) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TimeOutHours) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TimeOutMinutes) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(Comment) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(DiveRating) + "', " + ExposureSwimSuit + ", " + ExposureShorty + ", " + ExposureWetsuit + ", " + ExposureSemiDrysuit + ", " + ExposureDrysuit + ", " + ExposureGloves + ", " + ExposureBoots + ", " + ExposureHood + ", " + ConditionsFresh + ", " + ConditionsSalt + ", " + ConditionsShore + ", " + ConditionsBoat + ", " + ConditionsWaves + ", " + ConditionsCurrent + ", " + ConditionsSurf + ", " + ConditionsSurge + ", '" + Selmerix.DiveAssistant.Connection.SQLFix(Weight) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TemperatureAir) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TemperatureSurface) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TemperatureBottom) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(PressureStart) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(PressureEnd) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TankSize) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(Visibility) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(Operator) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(OperatorRating) + "', " + VerifierBuddy + ", " + VerifierDiveMaster + ", " + VerifierInstructor + ", '" + Selmerix.DiveAssistant.Connection.SQLFix(DiveBuddy) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(RNT) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(ABT) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TBT) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(Weather) + "', " + mLocked + ", '" + Selmerix.DiveAssistant.Connection.SQLFix(mDiveType) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(mUnit) + "', '" + Selmerix.DiveAssistant.Connection.DateString(LastUpdated) + "')";

				OleDbCommand dbCommand = new OleDbCommand(sql, dbConn);
				dbCommand.ExecuteNonQuery();
				// Setting dbConn to null after closing lets the finally block skip a second Close
				// on success.
				dbConn.Close();
				dbConn = null;

			}  //database exception
			catch(Exception exc)
			{
				// Only the ID and the diver id go to the log, and the exception text goes to the
				// console. The caller gets no sign that the insert failed.
				Selmerix.DiveAssistant.Log.LogEntry("ID:" + ID + " DiverID:" + m_DiverId, "Dive", "SaveDive");
				Console.WriteLine("Error: {0}", exc.ToString());
			}   
			finally
			{
				if (dbConn != null)
					dbConn.Close();
			}
		}

		///<summary>Updates an existing record in the database</summary>
		private void UpdateDive()
		{
			// Writes every column except DiveId back to the row whose DiveId equals ID, using the
			// same formatting as InsertDive. LastUpdated is written from the property, so the
			// column keeps whatever value the object holds.
			string sql;

			// open the database
			OleDbConnection dbConn = new OleDbConnection(Selmerix.DiveAssistant.Connection.logConnection);
			try
			{
				dbConn.Open();
				
				// create the sql
				sql = "UPDATE Dives_tab SET ";
				
				sql += "DiveNo=" + DiveNo + ", ";
				sql += "DiveDate='" + Selmerix.DiveAssistant.Connection.DateString(DiveDate) + "', ";
				sql += "Site='" + Selmerix.DiveAssistant.Connection.SQLFix(Site) + "', ";
				sql += "Location='" + Selmerix.DiveAssistant.Connection.SQLFix(Location) + "', ";
				sql += "Depth='" + Selmerix.DiveAssistant.Connection.SQLFix(Depth) + "', ";
				// DiverId is written as a quoted literal in this statement, while InsertDive
				// writes it unquoted.
				sql += "DiverId='" + DiverId + "', ";
				sql += "SurfaceIntervalHours='" + Selmerix.DiveAssistant.Connection.SQLFix(SurfaceIntervalHours) + "', ";
				sql += "SurfaceIntervalMinutes='" + Selmerix.DiveAssistant.Connection.SQLFix(SurfaceIntervalMinutes) + "', ";
				sql += "PressureGroupIn='" + Selmerix.DiveAssistant.Connection.SQLFix(PressureGroupIn) + "', ";
				sql += "PressureGroupOut='" + Selmerix.DiveAssistant.Connection.SQLFix(PressureGroupOut) + "', ";
				sql += "SafetyStop=" + SafetyStop + ", ";
				sql += "TimeBottomHours='" + Selmerix.DiveAssistant.Connection.SQLFix(TimeBottomHours) + "', ";
				sql += "TimeBottomMinutes='" + Selmerix.DiveAssistant.Connection.SQLFix(TimeBottomMinutes) + "', ";
				sql += "TimeInHours='" + Selmerix.DiveAssistant.Connection.SQLFix(TimeInHours) + "', ";
				sql += "TimeInMinutes='" + Selmerix.DiveAssistant.Connection.SQLFix(TimeInMinutes) + "', ";
				sql += "TimeOutHours='" + Selmerix.DiveAssistant.Connection.SQLFix(TimeOutHours) + "', ";
				sql += "TimeOutMinutes='" + Selmerix.DiveAssistant.Connection.SQLFix(TimeOutMinutes) + "', ";
				sql += "Comment='" + Selmerix.DiveAssistant.Connection.SQLFix(Comment) + "', ";
				sql += "DiveRating='" + Selmerix.DiveAssistant.Connection.SQLFix(DiveRating) + "', ";
				sql += "ExposureSwimSuit=" + ExposureSwimSuit + ", ";
				sql += "ExposureShorty=" + ExposureShorty + ", ";
				sql += "ExposureWetsuit=" + ExposureWetsuit + ", ";
				sql += "ExposureSemiDrysuit=" + ExposureSemiDrysuit + ", ";
				sql += "ExposureDrysuit=" + ExposureDrysuit + ", ";
				sql += "ExposureGloves=" + ExposureGloves + ", ";
				sql += "ExposureBoots=" + ExposureBoots + ", ";
				sql += "ExposureHood=" + ExposureHood + ", ";
				sql += "ConditionsFresh=" + ConditionsFresh + ", ";
				sql += "ConditionsSalt=" + ConditionsSalt + ", ";
				sql += "ConditionsShore=" + ConditionsShore + ", ";
				sql += "ConditionsBoat=" + ConditionsBoat + ", ";
				sql += "ConditionsWaves=" + ConditionsWaves + ", ";
				sql += "ConditionsCurrent=" + ConditionsCurrent + ", ";
				sql += "ConditionsSurf=" + ConditionsSurf + ", ";
				sql += "ConditionsSurge=" + ConditionsSurge + ", ";
				sql += "Weight='" + Selmerix.DiveAssistant.Connection.SQLFix(Weight) + "', ";
				sql += "TemperatureAir='" + Selmerix.DiveAssistant.Connection.SQLFix(TemperatureAir) + "', ";
				sql += "TemperatureSurface='" + Selmerix.DiveAssistant.Connection.SQLFix(TemperatureSurface) + "', ";
				sql += "TemperatureBottom='" + Selmerix.DiveAssistant.Connection.SQLFix(TemperatureBottom) + "', ";
				sql += "PressureStart='" + Selmerix.DiveAssistant.Connection.SQLFix(PressureStart) + "', ";
				sql += "PressureEnd='" + Selmerix.DiveAssistant.Connection.SQLFix(PressureEnd) + "', ";
				sql += "TankSize='" + Selmerix.DiveAssistant.Connection.SQLFix(TankSize) + "', ";
				sql += "Visibility='" + Selmerix.DiveAssistant.Connection.SQLFix(Visibility) + "', ";
				sql += "Operator='" + Selmerix.DiveAssistant.Connection.SQLFix(Operator) + "', ";
				sql += "OperatorRating='" + Selmerix.DiveAssistant.Connection.SQLFix(OperatorRating) + "', ";
				sql += "VerifierBuddy=" + VerifierBuddy + ", ";
				sql += "VerifierDiveMaster=" + VerifierDiveMaster + ", ";
				sql += "VerifierInstructor=" + VerifierInstructor + ", ";
				sql += "DiveBuddy='" + Selmerix.DiveAssistant.Connection.SQLFix(DiveBuddy) + "', ";
				sql += "RNT='" + Selmerix.DiveAssistant.Connection.SQLFix(RNT) + "', ";
				sql += "ABT='" + Selmerix.DiveAssistant.Connection.SQLFix(ABT) + "', ";
				sql += "TBT='" + Selmerix.DiveAssistant.Connection.SQLFix(TBT) + "', ";
				sql += "Weather='" + Selmerix.DiveAssistant.Connection.SQLFix(Weather) + "', ";
				sql += "Locked=" + mLocked + ", ";
				sql += "DiveType='" + Selmerix.DiveAssistant.Connection.SQLFix(DiveType) + "', ";
				sql += "Unit='" + Selmerix.DiveAssistant.Connection.SQLFix(Unit) + "', ";
				sql += "LastUpdated='" + Selmerix.DiveAssistant.Connection.DateString(LastUpdated) + "'";

				// The WHERE clause limits the change to this dive's row. If no row has this ID,
				// the statement changes nothing and no error is raised.
				sql += " WHERE DiveId=" + ID;
		
				OleDbCommand dbCommand = new OleDbCommand(sql, dbConn);
				dbCommand.ExecuteNonQuery();
				dbConn.Close();

			} //database exception
			catch(Exception exc)        
			{
				// As in InsertDive, failures are logged only by ID and diver id and are not
				// reported to the caller.
				Selmerix.DiveAssistant.Log.LogEntry("ID:" + ID + " DiverId:" + DiverId, "Dive", "UpdateDive");
				Console.WriteLine("Error: {0}", exc.ToString());
			}            
			finally
			{
				dbConn.Close();
			}
		}

		/// <summary>
		/// Creates and saves a copy of this dive under the next id from Dives.getNextId, with
		/// DiveNo replaced by the argument. The copy is saved before its signature, tanks, stops,
		/// profile and GPS are duplicated from this dive's, so the new key exists first. Photos are
		/// not copied.
		/// </summary>
		public Dive Duplicate(int DiveNo)
		{
			// make a duplicate
			Dive dive = new Dive(-1, m_DiverId);
			// The fresh key becomes the copy's ID before any field is set and before the copy is
			// saved.
			dive.ProvideNewID(Selmerix.DiveAssistant.Dives.getNextId());

			// variables

			dive.DiveNo = DiveNo;
			dive.Comment = m_Comment;
			dive.ConditionsBoat = m_ConditionsBoat;
			dive.ConditionsCurrent = m_ConditionsCurrent;
			dive.ConditionsFresh = m_ConditionsFresh;
			dive.ConditionsSalt = m_ConditionsSalt;
			dive.ConditionsShore = m_ConditionsShore;
			dive.ConditionsSurf = m_ConditionsSurf;
			dive.ConditionsSurge = m_ConditionsSurge;
			dive.ConditionsWaves = m_ConditionsWaves;
			dive.Depth = m_Depth;
			dive.DiveBuddy = m_DiveBuddy;
			// Only the date part is copied. A dive logged at 14:30 therefore yields a copy dated
			// at midnight of the same day.
			dive.DiveDate = m_DiveDate.Date;
			dive.DiveRating = m_DiveRating;
			dive.ExposureBoots = m_ExposureBoots;
			dive.ExposureDrysuit = m_ExposureDrysuit;
			dive.ExposureGloves = m_ExposureGloves;
			dive.ExposureHood = m_ExposureHood;
			dive.ExposureSemiDrysuit = m_ExposureSemiDrysuit;
			dive.ExposureShorty = m_ExposureShorty;
			dive.ExposureSwimSuit = m_ExposureSwimSuit;
			dive.ExposureWetsuit = m_ExposureWetsuit;
			dive.Location = m_Location;
			dive.Operator = m_Operator;
			dive.OperatorRating = m_OperatorRating;
			dive.PressureEnd = m_PressureEnd;
			dive.PressureGroupIn = m_PressureGroupIn;
			dive.PressureGroupOut = m_PressureGroupOut;
			dive.PressureStart = m_PressureStart;
			dive.SafetyStop = m_SafetyStop;
			dive.Site = m_Site;
			dive.SurfaceIntervalHours = m_SurfaceIntervalHours;
			dive.SurfaceIntervalMinutes = m_SurfaceIntervalMinutes;
			dive.TankSize = m_TankSize;
			dive.TemperatureAir = m_TemperatureAir;
			dive.TemperatureBottom = m_TemperatureBottom;
			dive.TemperatureSurface = m_TemperatureSurface;
			dive.TimeBottomHours = m_TimeBottomHours;
			dive.TimeBottomMinutes = m_TimeBottomMinutes;
			dive.TimeInHours = m_TimeInHours;
			dive.TimeInMinutes = m_TimeInMinutes;
			dive.TimeOutHours = m_TimeOutHours;
			dive.TimeOutMinutes = m_TimeOutMinutes;
			dive.VerifierBuddy = m_VerifierBuddy;
			dive.VerifierDiveMaster = m_VerifierDiveMaster;
			dive.VerifierInstructor = m_VerifierInstructor;
			dive.Weight = m_Weight;
			dive.RNT = m_RNT;
			dive.ABT = m_ABT;
			dive.TBT = m_TBT;
			dive.Weather = m_Weather;
			// The copy always starts unlocked, whatever this dive's Locked value is.
			dive.Locked = false;
			dive.DiveType = mDiveType;
			dive.Unit = mUnit;
			dive.LastUpdated = m_LastUpdate;

			// save it
			dive.Save();

			// signature, tanks, decostops, profile, gps
			dive.signature.Duplicate(this.signature);
			// Each child copies from the matching child of this dive. The getters on both sides
			// call EnsureLoaded before returning the child.
			dive.tanks.Duplicate(this.tanks);
			dive.decostops.Duplicate(this.decostops);
			dive.profile.Duplicate(this.profile);
			dive.gps.Duplicate(this.gps);

			return dive;
		}

		// properties
		public int DiverId
		{
			// Every property below follows this pattern: the getter calls EnsureLoaded before
			// returning the field, and the setter only sets isDirty and stores the value, without
			// loading.
			get { EnsureLoaded(); return m_DiverId; }
			set { isDirty = true; m_DiverId = value; }

		}
		public int DiveNo
		{
			get { EnsureLoaded(); return m_DiveNo; }
			// Set by Duplicate from its argument and by SyncUpdate and ImportDive from the PPC
			// dive. ToString shows it first.
			set { isDirty = true; m_DiveNo = value; }
		}
		public System.DateTime DiveDate
		{
			// Duplicate strips the time of day from this value before setting it on the copy.
			get { EnsureLoaded(); return m_DiveDate; }
			set { isDirty = true; m_DiveDate = value; }
		}
		public string Site
		{
			get { EnsureLoaded(); return m_Site; }
			set { isDirty = true; m_Site = value; }
		}
		public string Location
		{
			get { EnsureLoaded(); return m_Location; }
			set { isDirty = true; m_Location = value; }
		}
		public string Depth
		{
			get { EnsureLoaded(); return m_Depth; }
			set { isDirty = true; m_Depth = value; }
		}
		public string SurfaceIntervalHours
		{
			// Surface interval, bottom time, time in and time out are each split into separate
			// hour and minute strings. Only the time in and time out pairs are parsed, by
			// DiveTime.
			get { EnsureLoaded(); return m_SurfaceIntervalHours; }
			set { isDirty = true; m_SurfaceIntervalHours = value; }
		}
		public string SurfaceIntervalMinutes
		{
			get { EnsureLoaded(); return m_SurfaceIntervalMinutes; }
			set { isDirty = true; m_SurfaceIntervalMinutes = value; }
		}
		public string PressureGroupIn
		{
			get { EnsureLoaded(); return m_PressureGroupIn; }
			set { isDirty = true; m_PressureGroupIn = value; }
		}
		public string PressureGroupOut
		{
			get { EnsureLoaded(); return m_PressureGroupOut; }
			set { isDirty = true; m_PressureGroupOut = value; }
		}
		public bool SafetyStop
		{
			get { EnsureLoaded(); return m_SafetyStop; }
			set { isDirty = true; m_SafetyStop = value; }
		}
		public string TimeBottomHours
		{
			get { EnsureLoaded(); return m_TimeBottomHours; }
			set { isDirty = true; m_TimeBottomHours = value; }
		}
		public string TimeBottomMinutes
		{
			get { EnsureLoaded(); return m_TimeBottomMinutes; }
			set { isDirty = true; m_TimeBottomMinutes = value; }
		}
		public string TimeInHours
		{
			get { EnsureLoaded(); return m_TimeInHours; }
			set { isDirty = true; m_TimeInHours = value; }
		}
		public string TimeInMinutes
		{
			get { EnsureLoaded(); return m_TimeInMinutes; }
			set { isDirty = true; m_TimeInMinutes = value; }
		}
		public string TimeOutHours
		{
			get { EnsureLoaded(); return m_TimeOutHours; }
			set { isDirty = true; m_TimeOutHours = value; }
		}
		public string TimeOutMinutes
		{
			get { EnsureLoaded(); return m_TimeOutMinutes; }
			set { isDirty = true; m_TimeOutMinutes = value; }
		}
		public string Comment
		{
			get { EnsureLoaded(); return m_Comment; }
			set { isDirty = true; m_Comment = value; }
		}
		public string DiveRating
		{
			get { EnsureLoaded(); return m_DiveRating; }
			set { isDirty = true; m_DiveRating = value; }
		}
		public bool ExposureSwimSuit
		{
			// The exposure and conditions flags are independent booleans, and nothing in this
			// class keeps them mutually exclusive.
			get { EnsureLoaded(); return m_ExposureSwimSuit; }
			set { isDirty = true; m_ExposureSwimSuit = value; }
		}
		public bool ExposureShorty
		{
			get { EnsureLoaded(); return m_ExposureShorty; }
			set { isDirty = true; m_ExposureShorty = value; }
		}
		public bool ExposureWetsuit
		{
			get { EnsureLoaded(); return m_ExposureWetsuit; }
			set { isDirty = true; m_ExposureWetsuit = value; }
		}
		public bool ExposureSemiDrysuit
		{
			get { EnsureLoaded(); return m_ExposureSemiDrysuit; }
			set { isDirty = true; m_ExposureSemiDrysuit = value; }
		}
		public bool ExposureDrysuit
		{
			get { EnsureLoaded(); return m_ExposureDrysuit; }
			set { isDirty = true; m_ExposureDrysuit = value; }
		}
		public bool ExposureGloves
		{
			get { EnsureLoaded(); return m_ExposureGloves; }
			set { isDirty = true; m_ExposureGloves = value; }
		}
		public bool ExposureBoots
		{
			get { EnsureLoaded(); return m_ExposureBoots; }
			set { isDirty = true; m_ExposureBoots = value; }
		}
		public bool ExposureHood
		{
			get { EnsureLoaded(); return m_ExposureHood; }
			set { isDirty = true; m_ExposureHood = value; }
		}
		public bool ConditionsFresh
		{
			get { EnsureLoaded(); return m_ConditionsFresh; }
			set { isDirty = true; m_ConditionsFresh = value; }
		}
		public bool ConditionsSalt
		{
			get { EnsureLoaded(); return m_ConditionsSalt; }
			set { isDirty = true; m_ConditionsSalt = value; }
		}
		public bool ConditionsShore
		{
			get { EnsureLoaded(); return m_ConditionsShore; }
			set { isDirty = true; m_ConditionsShore = value; }
		}
		public bool ConditionsBoat
		{
			get { EnsureLoaded(); return m_ConditionsBoat; }
			set { isDirty = true; m_ConditionsBoat = value; }
		}
		public bool ConditionsWaves
		{
			get { EnsureLoaded(); return m_ConditionsWaves; }
			set { isDirty = true; m_ConditionsWaves = value; }
		}
		public bool ConditionsCurrent
		{
			get { EnsureLoaded(); return m_ConditionsCurrent; }
			set { isDirty = true; m_ConditionsCurrent = value; }
		}
		public bool ConditionsSurf
		{
			get { EnsureLoaded(); return m_ConditionsSurf; }
			set { isDirty = true; m_ConditionsSurf = value; }
		}
		public bool ConditionsSurge
		{
			get { EnsureLoaded(); return m_ConditionsSurge; }
			set { isDirty = true; m_ConditionsSurge = value; }
		}
		public string Weight
		{
			get { EnsureLoaded(); return m_Weight; }
			set { isDirty = true; m_Weight = value; }
		}
		public string TemperatureAir
		{
			get { EnsureLoaded(); return m_TemperatureAir; }
			set { isDirty = true; m_TemperatureAir = value; }
		}
		public string TemperatureSurface
		{
			get { EnsureLoaded(); return m_TemperatureSurface; }
			set { isDirty = true; m_TemperatureSurface = value; }
		}
		public string TemperatureBottom
		{
			get { EnsureLoaded(); return m_TemperatureBottom; }
			set { isDirty = true; m_TemperatureBottom = value; }
		}
		public string PressureStart
		{
			// Pressures, tank size and depth are stored as text. They are read as numbers only by
			// the Diver* methods, which return 0 when the text does not parse.
			get { EnsureLoaded(); return m_PressureStart; }
			set { isDirty = true; m_PressureStart = value; }
		}
		public string PressureEnd
		{
			get { EnsureLoaded(); return m_PressureEnd; }
			set { isDirty = true; m_PressureEnd = value; }
		}
		public string TankSize
		{
			get { EnsureLoaded(); return m_TankSize; }
			set { isDirty = true; m_TankSize = value; }
		}
		public string Visibility
		{
			get { EnsureLoaded(); return m_Visibility; }
			set { isDirty = true; m_Visibility = value; }
		}
		public string Operator
		{
			get { EnsureLoaded(); return m_Operator; }
			set { isDirty = true; m_Operator = value; }
		}
		public string OperatorRating
		{
			get { EnsureLoaded(); return m_OperatorRating; }
			set { isDirty = true; m_OperatorRating = value; }
		}
		public bool VerifierBuddy
		{
			get { EnsureLoaded(); return m_VerifierBuddy; }
			set { isDirty = true; m_VerifierBuddy = value; }
		}
		public bool VerifierDiveMaster
		{
			get { EnsureLoaded(); return m_VerifierDiveMaster; }
			set { isDirty = true; m_VerifierDiveMaster = value; }
		}
		public bool VerifierInstructor
		{
			get { EnsureLoaded(); return m_VerifierInstructor; }
			set { isDirty = true; m_VerifierInstructor = value; }
		}
		public string DiveBuddy
		{
			get { EnsureLoaded(); return m_DiveBuddy; }
			set { isDirty = true; m_DiveBuddy = value; }
		}
		public string RNT
		{
			// RNT, ABT and TBT are loaded, saved, duplicated and exported to XML, but neither
			// SyncUpdate nor ImportDive sets them.
			get { EnsureLoaded(); return m_RNT; }
			set { isDirty = true; m_RNT = value; }
		}
		public string ABT
		{
			get { EnsureLoaded(); return m_ABT; }
			set { isDirty = true; m_ABT = value; }
		}
		public string TBT
		{
			get { EnsureLoaded(); return m_TBT; }
			set { isDirty = true; m_TBT = value; }
		}
		public string Weather
		{
			get { EnsureLoaded(); return m_Weather; }
			set { isDirty = true; m_Weather = value; }
		}
		public bool Locked
		{
			get { EnsureLoaded(); return mLocked; }
			set { isDirty = true; mLocked = value; }
		}
		public string DiveType
		{
			get { EnsureLoaded(); return mDiveType; }
			set { isDirty = true; mDiveType = value; }
		}
		public string Unit
		{
			// Changing Unit does not convert the stored numbers; it only changes how the Diver*
			// methods interpret them.
			get { EnsureLoaded(); return mUnit; }
			set { isDirty = true; mUnit = value; }
		}
		public DateTime LastUpdated
		{
			// SaveToDatabase writes the current time instead of this value, while InsertDive and
			// UpdateDive write this value.
			get { EnsureLoaded(); return m_LastUpdate; }
			set { isDirty = true; m_LastUpdate = value; }
		}
		public DecoStops decostops
		{
			// Read-only. The collection is created only in CompleteConstruction.
			get { EnsureLoaded(); return pDecoStops; }
		}

		#region New Procedures for comparison of database against ppc information
		/// <summary>
		/// Parses the stored depth and converts it when the requested unit differs from the dive's
		/// own. Only a request for "imperial" on a "metric" dive divides by 0.3048; every other
		/// mismatch, including an unrecognised unit string, multiplies. Example: "30" stored as
		/// metric and asked for as imperial gives 30 / 0.3048 ≈ 98.43, and "100" stored as imperial
		/// and asked for as metric gives 30.48.
		/// </summary>
		public double DiverDepth(string unit)
		{
			try
			{
				// Reads the field rather than the property, so this call does not trigger
				// EnsureLoaded. Empty or unparsable text lands in the catch and gives 0.
				double d = double.Parse(m_Depth);
				// An empty unit on the dive returns the number as stored, whatever unit is asked
				// for.
				if ((unit == mUnit) || (mUnit == ""))
					return d;
				else
				{
					if ((unit == "imperial") && (mUnit == "metric"))
						return d / 0.3048;
					else
						return d * 0.3048;
				}
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Applies the same unit rule with a factor of 0.0353146667 and truncates the result to a
		/// whole number. Example: "12" metric asked for as imperial gives 0.42, returned as 0; "80"
		/// imperial asked for as metric gives about 2265.4, returned as 2265. int.Parse also
		/// rejects decimal text such as "11.1", which returns 0.
		/// </summary>
		public int DiverTankSize(string unit)
		{
			try
			{
				int tankSize = int.Parse(m_TankSize);
				if ((unit == mUnit) || (mUnit == ""))
					return tankSize;
				else
				{
					if ((unit == "imperial") && (mUnit == "metric"))
						return (int) ((double)tankSize * 0.0353146667);
					else
						return (int) ((double)tankSize / 0.0353146667);
				}
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Scales by 14.508 between units and truncates the result. Example: "200" metric asked for
		/// as imperial gives 2901.6, returned as 2901; "3000" imperial asked for as metric gives
		/// about 206.8, returned as 206. Text that is not a whole number returns 0.
		/// </summary>
		public int DiverPressureStart(string unit)
		{
			try
			{
				int ps = int.Parse(m_PressureStart);
				if ((unit == mUnit) || (mUnit == ""))
					return ps;
				else
				{
					if ((unit == "imperial") && (mUnit == "metric"))
						return (int) ((double)ps * 14.508);
					else
						return (int) ((double)ps / 14.508);
				}
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Applies the same parsing and conversion as DiverPressureStart to the end pressure.
		/// Consumption uses the difference of the two values, so both must be requested in the same
		/// unit.
		/// </summary>
		public int DiverPressureEnd(string unit)
		{
			try
			{
				int pe = int.Parse(m_PressureEnd);
				if ((unit == mUnit) || (mUnit == ""))
					return pe;
				else
				{
					if ((unit == "imperial") && (mUnit == "metric"))
						return (int) ((double)pe * 14.508);
					else
						return (int) ((double)pe / 14.508);
				}
			}
			catch
			{
				return 0;
			}
		}
        public Profile profile
        {
            get { EnsureLoaded(); return pProfile; }
        }
        public Signature signature
        {
            get { EnsureLoaded(); return pSignature; }
            // Replacing the signature or the tank object sets isDirty, but doSave saves only the
            // signature.
            set { isDirty = true; pSignature = value; }
        }

        public Tanks tanks
        {
            get { EnsureLoaded(); return pTanks; }
            set { isDirty = true; pTanks = value; }
        }
        public Photos photos
        {
            get { EnsureLoaded(); return pPhotos; }
        }
        public GPS gps
        {
            get { EnsureLoaded(); return pGPS; }
        }

        ///<summary>Gets dive time of divelog
        ///</summary>
		public int DiveTime
		{
			get 
			{
				EnsureLoaded();
				// Returns whole minutes from time in to time out. The result is 0 when any of the
				// four parts is empty or not a whole number, because the catch leaves the initial
				// value.
				int diveTime=0;
				try
				{
					int timeInHours = int.Parse(this.TimeInHours);
					int timeInMinutes = int.Parse(this.TimeInMinutes);
					int timeOutHours = int.Parse(this.TimeOutHours);
					int timeOutMinutes = int.Parse(this.TimeOutMinutes);
					// A time out earlier than the time in is taken as falling on the next day.
					// Example: in at 23:50 and out at 00:20 makes out hours 24, so 24*60+20 −
					// (23*60+50) = 1460 − 1430 = 30 minutes. Equal times give 0, which the
					// consumption methods treat as having no rate.
					if ((timeOutHours < timeInHours) ||
						((timeOutHours == timeInHours) && (timeOutMinutes < timeInMinutes)))
						timeOutHours += 24;
					int totTimeOut = (timeOutHours * 60) + timeOutMinutes;
					int totTimeIn = (timeInHours*60) + timeInMinutes;
					int totTimeDive = totTimeOut - totTimeIn;
					diveTime = totTimeDive;
				}
				catch
				{
				}
				return diveTime;
			}
		}
		/// <summary>
		/// Works in the imperial unit whatever the dive's own unit. Gas used is the pressure drop
		/// times the tank size divided by 3000, and the per-minute rate is then divided by depth/33
		/// + 1. Returns -1 when DiveTime is 0 or when an exception is thrown.
		/// </summary>
		public double ImperialSurfaceAirConsumption()
		{
			double sac = 0;
			try
			{
				int diverTankSize = this.DiverTankSize("imperial");
				int ps = this.DiverPressureStart("imperial");
				int pe = this.DiverPressureEnd("imperial");
				int useInPsi = ps - pe;
				// Both factors are int, so the division by 3000 is whole-number division before
				// the result becomes double. Example: start 3000, end 500 and tank 80 give 2500 *
				// 80 / 3000 = 66, not 66.67.
				double useInCuFt = (useInPsi * diverTankSize) / 3000;
				double diverDepthInFt = this.DiverDepth("imperial");
				// Continuing the example: 66 feet gives 66 / 33 + 1 = 3, and over 44 minutes the
				// result is 66 / 44 / 3 = 0.5.
				double diverDepth = (diverDepthInFt / 33) + 1;
				double divingTime = this.DiveTime;
				if (divingTime != 0)
				{
					double sacLong = useInCuFt / divingTime;
					sac = sacLong / diverDepth;
				}
				else
					sac = -1;
			}
			catch(Exception exc)
			{
				string msg = exc.ToString(); // trap the error, if any     
				sac = -1;
			}
			return sac;
		}
		/// <summary>
		/// Divides MetricAirConsumption by depth/10 + 1. A negative consumption, which signals no
		/// dive time or a failure, is passed on as -1. Example: 40 from MetricAirConsumption at 20
		/// metres gives 40 / 3 ≈ 13.33.
		/// </summary>
		public double MetricSurfaceAirConsumption()
		{
			double sac;
			try
			{
				double amac = this.MetricAirConsumption();
				if (amac < 0)
					sac = -1;
				else
				{
					double diverDepthInM = this.DiverDepth("metric");
					sac = amac / ((diverDepthInM / 10) + 1);
				}
			}
			catch(Exception exc)
			{
				Log.LogEntry(exc.Message, "Dive", "MetricSurfaceAirConsumption");
				sac = -1;
			}
			return sac;
		}
		/// <summary>
		/// Computes the pressure drop times the tank size per minute, all in the metric unit.
		/// Example: start 200, end 50 and tank 12 over 45 minutes give 150 * 12 / 45 = 40.
		/// Unparsable values come back from the Diver* methods as 0, so they yield 0 rather than
		/// -1.
		/// </summary>
		public double MetricAirConsumption()
		{
			double amac = 0;
			try
			{
				int diverTankSize = this.DiverTankSize("metric");
				int ps = this.DiverPressureStart("metric");
				int pe = this.DiverPressureEnd("metric");
				amac = ps - pe;
				amac = amac * diverTankSize;
				// No time out gives no dive time and, as in the imperial version, no rate.
				amac = this.DiveTime == 0 ? -1 : amac / this.DiveTime;
			}
			catch(Exception exc)
			{
				string msg = exc.ToString(); // trap the error, if any     
				amac = -1;
			}
			return amac;
		}
		#endregion

		/// <summary>
		/// Rows are taken in whatever order the reader returns them. The result is -1 when no row
		/// qualifies or the query fails. Example: rows 10, 12 and 15 with a depth of 13 give 15,
		/// while a depth of 18 gives -1.
		/// </summary>
		public static double findNoDecoDepth(double depth, int tableId)
		{
			// find the first depth in the table that is equal to or deeper than the given depth

			string sql;
			bool found_flag = false;
			double rtnDepth = -1;

			try
			{   
				double currRow;
                // The table connection comes from Connection.getTableConnection and is neither
                // opened nor closed here, unlike the log connection used by the instance methods.
                OleDbConnection dbTable = Selmerix.DiveAssistant.Connection.getTableConnection();
				sql = "SELECT * FROM noDecoColumn_tab WHERE tableId=" + tableId;
				OleDbCommand cmd = new OleDbCommand(sql, dbTable);            
				OleDbDataReader dr = cmd.ExecuteReader();
                
				while (dr.Read())
				{   
					// read in our depth... applies to both metric and imperial... 
					currRow = double.Parse(dr.GetString(2));

					// now make the comparison (only once!)
					if (!found_flag)
					{
						// Once a row is found, the flag stops further comparisons, but the loop
						// still reads the remaining rows.
						if (currRow == depth)
						{
							found_flag = true;
							rtnDepth = currRow;
						}
						else if (currRow > depth)
						{
							rtnDepth = currRow;
							found_flag = true;
						}
						else
							rtnDepth = -1; // in case we reach the last row
					}
				}
				dr.Close();
				dr = null;
			}
			catch (Exception exc)    
			{
				Selmerix.DiveAssistant.Log.LogEntry(exc.Message, "Dive", "findNoDecoDepth");
				Console.WriteLine("Error: {0}", exc.ToString());
			}
			return rtnDepth;
		}
		/// <summary>
		/// The residual time is looked up with the raw inDepth, while the no-deco time uses the
		/// table depth from findNoDecoDepth. Example: times 10, 20 and 35 at the table depth with a
		/// residual of 12 give 35 − 12 = 23. With no matching rows, the result is 0 − 12 = −12.
		/// </summary>
		public static int CalcMaxTime(int TableId, double inDepth, string pg)
		{
			// return the greatest no deco time for the table depth, less any residual nitrogen

			string sql;
			string readTime;
			int newTime;
			int rnTime;
			int maxTime;

			// When no table depth qualifies, findDepth is -1, and that value still goes into the
			// query below as text.
			double findDepth = findNoDecoDepth(inDepth, TableId); 

			// lets just make sure we subtract any residual nitrogen from the time first
			if (pg == "")
				rnTime = 0;
			else
				rnTime = calcResidualNitrogen(TableId, inDepth, pg);

			// Starting at 0 means that a depth with only empty or zero times yields 0 before the
			// residual time is subtracted.
			maxTime = 0;

			try
			{
				// set up our database, first to get our basic query
				OleDbConnection dbTable = Selmerix.DiveAssistant.Connection.getTableConnection();
				// Depth is compared as a quoted string here, so the double is turned into text by
				// the current culture's number formatting; 12 becomes '12'.
				sql = "SELECT time FROM NoDeco_tab WHERE tableId=" + TableId + " AND depth='" + findDepth + "'";

				OleDbCommand cmd = new OleDbCommand(sql, dbTable);            
				OleDbDataReader dr = cmd.ExecuteReader();
            
				// Direct hit request :: this is the greatest time in the 
				// in the column that matches the depth, if not time at that
				// depth exists, it will report back as negative
				while (dr.Read())
				{
					if (!dr.IsDBNull(0))
					{
						// Time is stored as text. Empty text is skipped, and text that does not
						// parse throws, which ends the scan and returns the maximum found so far
						// minus the residual time.
						readTime = dr.GetString(0);
						if (readTime != "")
						{
							newTime = int.Parse(readTime);
							if (newTime > maxTime)
								maxTime = newTime;
						}
					}
				}

				dr.Close();
				dr = null;
			}
			catch (Exception exc)
			{
				Selmerix.DiveAssistant.Log.LogEntry(exc.Message, "Dive", "CalcMaxTime");
				Console.WriteLine("Error: {0}", exc.ToString());
			}
			return maxTime - rnTime;
		}
		/// <summary>
		/// Reads the Deco flag from the table's DiveTables_tab row. With no row, Read returns false
		/// and GetBoolean throws, so the error is logged and false is returned. With several rows,
		/// only the first is used.
		/// </summary>
		public static bool CheckDeco(int tableId)
		{
			string sql;
			bool rtnFlag = false;

			try
			{
				OleDbConnection dbTable = Selmerix.DiveAssistant.Connection.getTableConnection();
				sql = "SELECT Deco FROM DiveTables_tab WHERE tableId=" + tableId;
			
				OleDbCommand cmd = new OleDbCommand(sql, dbTable);            
				OleDbDataReader dr = cmd.ExecuteReader();

				dr.Read();
				if (!dr.GetBoolean(0))
					rtnFlag = false;
				else
					rtnFlag = true;
			
				dr.Close();

			} 
			catch(Exception exc)    
			{
				Selmerix.DiveAssistant.Log.LogEntry(exc.Message, "Dive", "CheckDeco");
				Console.WriteLine("Error: {0}", exc.ToString());
			}
			return rtnFlag;
		}
		/// <summary>
		/// Returns the rg value of the first decoRow_tab row, in reader order, whose time is at
		/// least bottomTime at the table depth from findNoDecoDepth. Example: rows A=10, B=20 and
		/// C=30 with a bottom time of 15 give B. An empty value counts as 0. The result is empty
		/// when no depth or row qualifies, or when an error occurs.
		/// </summary>
		public static string FindDecoPG(int tableId, int bottomTime, double depth)
		{
			string sql;
			bool pg_found_flag;
			double noDecoDepth;
			string rtnPG;
			int time;
			rtnPG = "";

			try
			{
				noDecoDepth = findNoDecoDepth(depth, tableId);

				if (noDecoDepth != -1)
				{
					// set up our database, first to get our basic query
                    OleDbConnection dbTable = Selmerix.DiveAssistant.Connection.getTableConnection();
					// Depth is compared here as an unquoted number, unlike the NoDeco_tab queries.
					sql = "SELECT rg, value FROM decoRow_tab WHERE tableId=" + tableId + " AND depth=" + noDecoDepth;

					OleDbCommand cmd = new OleDbCommand(sql, dbTable);            
					OleDbDataReader dr = cmd.ExecuteReader();

					pg_found_flag = false;

					string rstVal;

					while (dr.Read())
					{
						rstVal = dr.GetString(1);
						if (!pg_found_flag)
						{
							if (rstVal == "")
								time = 0;
							else
								time = int.Parse(rstVal);

							// The first row that meets the time wins, even if a later row is
							// closer, so the reader order decides the result.
							if (time >= bottomTime)
							{
								rtnPG = dr.GetString(0);
								pg_found_flag = true;
							}
						}
					}
				 
					dr.Close();
					dr = null; // garbage collect
				}
			}
			catch (Exception exc)    
			{
				Selmerix.DiveAssistant.Log.LogEntry(exc.Message, "Dive", "findDecoPG");
				Console.WriteLine("Error: {0}", exc.ToString());	
			}
			return rtnPG;
		}
		/// <summary>
		/// Performs the same search as FindDecoPG over NoDeco_tab, but the rows are ordered by row,
		/// so the match is the lowest row whose time covers bottomTime. Example: rows A=10, B=19
		/// and C=25 with a bottom time of 19 give B, because the comparison is greater-or-equal.
		/// </summary>
		public static string FindPG(int tableId, int bottomTime, double depth)
		{
			// Since the pressure group in this case is similiar to the depth in the calcmaxtime,
			// we can use it to help us out here, to find out what pressure group our depth/time
			// fits us into. Ignore the SI Index to properly chose our pg

			string sql;
			bool pg_found_flag;
			double noDecoDepth;
			string rtnPG = "";
			int time;

			try
			{

				noDecoDepth = findNoDecoDepth(depth, tableId);

				if (noDecoDepth != -1)
				{
					// set up our database, first to get our basic query
                    OleDbConnection dbTable = Selmerix.DiveAssistant.Connection.getTableConnection();
					sql = "SELECT pressure_group, time, row FROM NoDeco_tab WHERE tableId=" + tableId + " AND depth='" + noDecoDepth + "' ORDER BY row";

					OleDbCommand cmd = new OleDbCommand(sql, dbTable);            
					OleDbDataReader dr = cmd.ExecuteReader();
            
					pg_found_flag = false;
					string rstVal;

					while (dr.Read())
					{
						rstVal = dr.GetString(1); // query order is important here		
						if (!pg_found_flag)
						{
							if (rstVal == "")
								time = 0;
							else
								time = int.Parse(rstVal);
							// Empty time text counts as 0, so such a row matches only a bottom
							// time of 0 or less.
							if (time >= bottomTime)
							{
								rtnPG = dr.GetString(0);
								pg_found_flag = true;
							}
						}
					}
					dr.Close();
					dr = null;
				}
			}
			catch (Exception exc)    
			{
				Selmerix.DiveAssistant.Log.LogEntry(exc.Message, "Dive", "findPG");
				Console.WriteLine("Error: {0}", exc.ToString());
			}
			return rtnPG;
		}
		/// <summary>
		/// Mirrors CalcMaxTime over deco_tab, where depth is compared as a number and time is read
		/// as an Int32. With no rows, the result is the residual time negated.
		/// </summary>
		public static int CalcMaxTimeDeco(int TableId, double inDepth, string pg)
		{
			// find the highest deco time that exists for this depth, if none, it == 0

			string sql;
			double noDecoDepth;
			int newTime, maxTime, rnTime;

			// find our highest deco time (the squeal column)
			noDecoDepth = findNoDecoDepth(inDepth, TableId); 

			// lets just make sure we subtract any residual nitrogen from the time first
			if (pg == "")
				rnTime = 0;
			else
				rnTime = calcResidualNitrogen(TableId, inDepth, pg);

			maxTime = 0;

			try
			{
				// set up our database, first to get our basic query
				OleDbConnection dbTable = Selmerix.DiveAssistant.Connection.getTableConnection();
				sql = "SELECT time FROM deco_tab WHERE tableId=" + TableId + " AND depth=" + noDecoDepth;

				OleDbCommand cmd = new OleDbCommand(sql, dbTable);            
				OleDbDataReader dr = cmd.ExecuteReader();
            
				while (dr.Read())
				{
					if (!dr.IsDBNull(0))
					{
						newTime = dr.GetInt32(0);
						if (newTime > maxTime)
							maxTime = newTime;
					}
				}
			
 				dr.Close();
				dr = null;
			}
			catch (Exception exc)
			{
				Selmerix.DiveAssistant.Log.LogEntry(exc.Message, "Dive", "CalcMaxTimeDeco");
				Console.WriteLine("Error: {0}", exc.ToString());
			}
		
		    return maxTime - rnTime;
		}
		/// <summary>
		/// Picks a depth row from RDRow_tab for the given depth, then reads the time for startPG at
		/// that depth from RD_tab. Returns 0 when no depth row is chosen, when RD_tab has no match,
		/// or on error, and returns -1 when tableId is -1.
		/// </summary>
		public static int calcResidualNitrogen(int tableId, double depth, string startPG)
		{
			// first we need to find the residual nitrogen index depth,
			// then using that index we look up the corresponding time.

			string sql;
			int rtn = 0;

			double currDepth;
			double lastDepth;
			double rnDepth = 0;
			bool flag = false;

			// Diver information
			int currDiver;
			Diver diver;

			bool metric_std = true;

			// get our current diver information (table standard == important)
			currDiver = Selmerix.DiveAssistant.formMain.DiverList.getCurrentDiver();
			diver = Selmerix.DiveAssistant.formMain.DiverList.getIdDiver(currDiver);

			try
			{
				// A default table name containing IANTD switches to rounding down. If the diver or
				// its table name is missing, the exception is swallowed and rounding up stays in
				// effect.
				if (diver.DefaultTable.IndexOf("IANTD") >= 0)
					metric_std = false;
			}
			catch
			{
			}

			// This check comes after the diver lookup, so that lookup runs even when tableId is
			// -1.
			if (tableId == -1)
				return -1;
			
			// look for the RN point
			try
			{
				OleDbConnection dbTable = Selmerix.DiveAssistant.Connection.getTableConnection();
				sql = "SELECT value FROM RDRow_tab WHERE tableId=" + tableId + " ORDER BY value";
			
				OleDbCommand cmd = new OleDbCommand(sql, dbTable);            
				OleDbDataReader dr = cmd.ExecuteReader();

				lastDepth = 0;

				// Rows arrive in ascending depth order. An exact match is taken as it is.
				// Otherwise the default rule takes the first deeper row, and the IANTD rule takes
				// the last shallower row, or the first deeper row when none is shallower. Example:
				// rows 10, 12 and 15 with a depth of 13 give 15 by default and 12 for IANTD; a
				// depth of 8 gives 10 either way. A depth beyond every row leaves flag false.
				while (dr.Read())
				{
					// Depth values are read as Int32 and compared with the double argument, so a
					// depth of 12.5 never matches exactly and falls to the rounding branches.
					currDepth = dr.GetInt32(0);
					if (!flag)
					{
						if (currDepth == depth)
						{
							rnDepth = currDepth;
							flag = true;
						}
						else if (currDepth < depth)
							lastDepth = currDepth;
						else
						{
							if (metric_std)
								rnDepth = currDepth;
							else if (lastDepth == 0)
								rnDepth = currDepth;
							else
								rnDepth = lastDepth;

							flag = true;
						}
					}
				}
				dr.Close(); dr = null;
			}
			catch (Exception exc)
			{
				Selmerix.DiveAssistant.Log.LogEntry(exc.Message, "Dive", "calcResidualNitrogen");
				Console.WriteLine("Error: {0}", exc.ToString());
			}

			// now grab the time for the selected depth
			if (flag)
			{
				try
				{
					OleDbConnection dbTable2 = Selmerix.DiveAssistant.Connection.getTableConnection();
					sql = "SELECT time FROM RD_tab WHERE tableId=" + tableId + " AND pressure_group='" + Selmerix.DiveAssistant.Connection.SQLFix(startPG) + "' AND depth=" + rnDepth;

					OleDbCommand cmd = new OleDbCommand(sql, dbTable2);            
					OleDbDataReader dr = cmd.ExecuteReader();

					// Only the first matching row is read; when there is no match, rtn stays 0.
					if (dr.Read())
					{
						rtn = dr.GetInt32(0);
					}
			    
					dr.Close();
					dr = null;
				}
				catch (Exception exc)
				{
					Selmerix.DiveAssistant.Log.LogEntry(exc.Message, "Dive", "calcResidualNitrogen");
					Console.WriteLine("Error: {0}", exc.ToString());
				}
			}
			return rtn;
		}

        #region New PPC/Database Syncronization methods

        /// <summary>
        /// Overwrites the backing fields from the PPC dive directly, so no property setter runs:
        /// isDirty is not set and EnsureLoaded is not called. RNT, ABT, TBT, Weather and Locked are
        /// not taken from pDive, and the last-update stamp becomes the current time. Nothing is
        /// written to the database here; SaveToDatabase(false) can persist the result.
        /// </summary>
        public void SyncUpdate(PPCDive pDive, Dives dDives)
        {
            // update a windows database with updated dive information from a PPC file
            // the items in the PPC file should always have precedence (ie no special rules needed - thats the tricky
            // part of this algorithm)
            m_Comment = pDive.Comment;
            m_ConditionsBoat = pDive.ConditionsBoat;
            m_ConditionsCurrent = pDive.ConditionsCurrent;
            m_ConditionsFresh = pDive.ConditionsFresh;
            m_ConditionsSalt = pDive.ConditionsSalt;
            m_ConditionsShore = pDive.ConditionsShore;
            m_ConditionsSurf = pDive.ConditionsSurf;
            m_ConditionsSurge = pDive.ConditionsSurge;
            m_ConditionsWaves = pDive.ConditionsWaves;
            m_Depth = pDive.Depth;
            m_DiveBuddy = pDive.DiveBuddy;
            m_DiveDate = pDive.DiveDate;
            m_DiveNo = pDive.DiveNo;
            m_DiveRating = pDive.DiveRating;
            m_ExposureBoots = pDive.ExposureBoots;
            m_ExposureDrysuit = pDive.ExposureDrysuit;
            m_ExposureGloves = pDive.ExposureGloves;
            m_ExposureHood = pDive.ExposureHood;
            m_ExposureSemiDrysuit = pDive.ExposureSemiDrysuit;
            m_ExposureShorty = pDive.ExposureShorty;
            m_ExposureSwimSuit = pDive.ExposureSwimSuit;
            m_ExposureWetsuit = pDive.ExposureWetsuit;
            m_Location = pDive.Location;
            m_Operator = pDive.Operator;
            m_OperatorRating = pDive.OperatorRating;
            m_PressureEnd = pDive.PressureEnd;
            m_PressureGroupIn = pDive.PressureGroupIn;
            m_PressureGroupOut = pDive.PressureGroupOut;
            m_PressureStart = pDive.PressureStart;
            m_SafetyStop = pDive.SafetyStop;
            m_Site = pDive.Site;
            m_SurfaceIntervalHours = pDive.SurfaceIntervalHours;
            m_SurfaceIntervalMinutes = pDive.SurfaceIntervalMinutes;
            m_TankSize = pDive.TankSize;
            m_TemperatureAir = pDive.TemperatureAir;
            m_TemperatureBottom = pDive.TemperatureBottom;
            m_TemperatureSurface = pDive.TemperatureSurface;
            m_TimeBottomHours = pDive.TimeBottomHours;
            m_TimeBottomMinutes = pDive.TimeBottomMinutes;
            m_TimeInHours = pDive.TimeInHours;
            m_TimeInMinutes = pDive.TimeInMinutes;
            m_TimeOutHours = pDive.TimeOutHours;
            m_TimeOutMinutes = pDive.TimeOutMinutes;
            m_VerifierBuddy = pDive.VerifierBuddy;
            m_VerifierDiveMaster = pDive.VerifierDiveMaster;
            m_VerifierInstructor = pDive.VerifierInstructor;
            m_Visibility = pDive.Visibility;
            m_Weight = pDive.Weight;
            mDiveType = pDive.DiveType;
            mUnit = pDive.Unit;
            m_LastUpdate = System.DateTime.Now;
        }

        /// <summary>
        /// Assigns ID first and then copies each value through the property setters, so every
        /// assignment sets isDirty, while the setters do not call EnsureLoaded. RNT, ABT and TBT
        /// are not copied, but Weather and Locked are. Nothing is written to the database here;
        /// SaveToDatabase(true) inserts a row under the given DiveId.
        /// </summary>
        public void ImportDive(PPCDive aDive, int DiveId, Dives dDives)
        {
            // needed to create a new dive
            this.ID = DiveId;
            this.Comment = aDive.Comment;
            this.ConditionsBoat = aDive.ConditionsBoat;
            this.ConditionsCurrent = aDive.ConditionsCurrent;
            this.ConditionsFresh = aDive.ConditionsFresh;
            this.ConditionsSalt = aDive.ConditionsSalt;
            this.ConditionsShore = aDive.ConditionsShore;
            this.ConditionsSurf = aDive.ConditionsSurf;
            this.ConditionsSurge = aDive.ConditionsSurge;
            this.ConditionsWaves = aDive.ConditionsWaves;
            this.Depth = aDive.Depth;
            this.DiveBuddy = aDive.DiveBuddy;
            this.DiveDate = aDive.DiveDate;
            this.DiveNo = aDive.DiveNo;
            this.DiveRating = aDive.DiveRating;
            this.ExposureBoots = aDive.ExposureBoots;
            this.ExposureDrysuit = aDive.ExposureDrysuit;
            this.ExposureGloves = aDive.ExposureGloves;
            this.ExposureHood = aDive.ExposureHood;
            this.ExposureSemiDrysuit = aDive.ExposureSemiDrysuit;
            this.ExposureShorty = aDive.ExposureShorty;
            this.ExposureSwimSuit = aDive.ExposureSwimSuit;
            this.ExposureWetsuit = aDive.ExposureWetsuit;
            this.Location = aDive.Location;
            this.Operator = aDive.Operator;
            this.OperatorRating = aDive.OperatorRating;
            this.PressureEnd = aDive.PressureEnd;
            this.PressureGroupIn = aDive.PressureGroupIn;
            this.PressureGroupOut = aDive.PressureGroupOut;
            this.PressureStart = aDive.PressureStart;
            this.SafetyStop = aDive.SafetyStop;
            this.Site = aDive.Site;
            this.SurfaceIntervalHours = aDive.SurfaceIntervalHours;
            this.SurfaceIntervalMinutes = aDive.SurfaceIntervalMinutes;
            this.TankSize = aDive.TankSize;
            this.TemperatureAir = aDive.TemperatureAir;
            this.TemperatureBottom = aDive.TemperatureBottom;
            this.TemperatureSurface = aDive.TemperatureSurface;
            this.TimeBottomHours = aDive.TimeBottomHours;
            this.TimeBottomMinutes = aDive.TimeBottomMinutes;
            this.TimeInHours = aDive.TimeInHours;
            this.TimeInMinutes = aDive.TimeInMinutes;
            this.TimeOutHours = aDive.TimeOutHours;
            this.TimeOutMinutes = aDive.TimeOutMinutes;
            this.VerifierBuddy = aDive.VerifierBuddy;
            this.VerifierDiveMaster = aDive.VerifierDiveMaster;
            this.VerifierInstructor = aDive.VerifierInstructor;
            this.Visibility = aDive.Visibility;
            this.Weight = aDive.Weight;
            this.Weather = aDive.Weather;
            this.Locked = aDive.Locked;
            this.DiveType = aDive.DiveType;
            this.Unit = aDive.Unit;
            // Set through the field, so the stamp is the time of the import.
            this.m_LastUpdate = System.DateTime.Now;
        }

        /// <summary>
        /// Unlike doSave, the caller chooses between insert and update, no child object is saved,
        /// and the outcome is reported: true after the statement runs, false when any step throws.
        /// Both statements write LastUpdated as the current time rather than from the property.
        /// </summary>
        public bool SaveToDatabase(bool isNew)
        {
            // saves the current dive to the database... if saving a new dive set isNew to true, false if dive
            // already exists in the database
            string sql;
            OleDbConnection dbConn = new OleDbConnection(Selmerix.DiveAssistant.Connection.logConnection);
            try
            {
                dbConn.Open();
                // create the insert sql or update
                if (isNew)
                {
                    // The column list and the order of values match InsertDive; keep all three
                    // statements in step when adding a column.
                    sql = "INSERT INTO Dives_tab (DiveId, DiverId, DiveNo, DiveDate, Site, Location, Depth, SurfaceIntervalHours, SurfaceIntervalMinutes, PressureGroupIn, PressureGroupOut, SafetyStop, TimeBottomHours, TimeBottomMinutes, TimeInHours, TimeInMinutes, TimeOutHours, TimeOutMinutes, Comment, DiveRating, ExposureSwimSuit, ExposureShorty, ExposureWetsuit, ExposureSemiDrysuit, ExposureDrysuit, ExposureGloves, ExposureBoots, ExposureHood, ConditionsFresh, ConditionsSalt, ConditionsShore, ConditionsBoat, ConditionsWaves, ConditionsCurrent, ConditionsSurf, ConditionsSurge, Weight, TemperatureAir, TemperatureSurface, TemperatureBottom, PressureStart, PressureEnd, TankSize, Visibility, Operator, OperatorRating, VerifierBuddy, VerifierDiveMaster, VerifierInstructor, DiveBuddy, RNT, ABT, TBT, Weather, Locked, DiveType, Unit, LastUpdated)";
                    sql += "VALUES(" + ID + ", '" + DiverId + "', " + DiveNo + ", '" + Selmerix.DiveAssistant.Connection.DateString(DiveDate) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(Site) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(Location) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(Depth) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(SurfaceIntervalHours) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(SurfaceIntervalMinutes) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(PressureGroupIn) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(PressureGroupOut) + "', " + SafetyStop + ", '" + Selmerix.DiveAssistant.Connection.SQLFix(TimeBottomHours) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TimeBottomMinutes) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TimeInHours) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TimeInMinutes) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TimeOutHours) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TimeOutMinutes) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(Comment) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(DiveRating) + "', " + ExposureSwimSuit + ", " + ExposureShorty + ", " + ExposureWetsuit + ", " + ExposureSemiDrysuit + ", " + ExposureDrysuit + ", " + ExposureGloves + ", " + ExposureBoots + ", " + ExposureHood + ", " + ConditionsFresh + ", " + ConditionsSalt + ", " + ConditionsShore + ", " + ConditionsBoat + ", " + ConditionsWaves + ", " + ConditionsCurrent + ", " + ConditionsSurf + ", " + ConditionsSurge + ", '" + Selmerix.DiveAssistant.Connection.SQLFix(Weight) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TemperatureAir) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TemperatureSurface) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TemperatureBottom) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(PressureStart) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(PressureEnd) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TankSize) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(Visibility) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(Operator) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(OperatorRating) + "', " + VerifierBuddy + ", " + VerifierDiveMaster + ", " + VerifierInstructor + ", '" + Selmerix.DiveAssistant.Connection.SQLFix(DiveBuddy) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(RNT) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(ABT) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(TBT) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(Weather) + "', " + Locked + ", '" + Selmerix.DiveAssistant.Connection.SQLFix(DiveType) + "', '" + Selmerix.DiveAssistant.Connection.SQLFix(Unit) + "', '" + Selmerix.DiveAssistant.Connection.DateString(System.DateTime.Now) + "')";
                }
                else
                {
                    sql = "UPDATE Dives_tab SET ";
                    sql += "DiveNo=" + DiveNo + ", ";
                    sql += "DiveDate='" + Selmerix.DiveAssistant.Connection.DateString(DiveDate) + "', ";
                    sql += "Site='" + Selmerix.DiveAssistant.Connection.SQLFix(Site) + "', ";
                    sql += "Location='" + Selmerix.DiveAssistant.Connection.SQLFix(Location) + "', ";
                    sql += "Depth='" + Selmerix.DiveAssistant.Connection.SQLFix(Depth) + "', ";
                    sql += "DiverId='" + DiverId + "', ";
                    sql += "SurfaceIntervalHours='" + Selmerix.DiveAssistant.Connection.SQLFix(SurfaceIntervalHours) + "', ";
                    sql += "SurfaceIntervalMinutes='" + Selmerix.DiveAssistant.Connection.SQLFix(SurfaceIntervalMinutes) + "', ";
                    sql += "PressureGroupIn='" + Selmerix.DiveAssistant.Connection.SQLFix(PressureGroupIn) + "', ";
                    sql += "PressureGroupOut='" + Selmerix.DiveAssistant.Connection.SQLFix(PressureGroupOut) + "', ";
                    sql += "SafetyStop=" + SafetyStop + ", ";
                    sql += "TimeBottomHours='" + Selmerix.DiveAssistant.Connection.SQLFix(TimeBottomHours) + "', ";
                    sql += "TimeBottomMinutes='" + Selmerix.DiveAssistant.Connection.SQLFix(TimeBottomMinutes) + "', ";
                    sql += "TimeInHours='" + Selmerix.DiveAssistant.Connection.SQLFix(TimeInHours) + "', ";
                    sql += "TimeInMinutes='" + Selmerix.DiveAssistant.Connection.SQLFix(TimeInMinutes) + "', ";
                    sql += "TimeOutHours='" + Selmerix.DiveAssistant.Connection.SQLFix(TimeOutHours) + "', ";
                    sql += "TimeOutMinutes='" + Selmerix.DiveAssistant.Connection.SQLFix(TimeOutMinutes) + "', ";
                    sql += "Comment='" + Selmerix.DiveAssistant.Connection.SQLFix(Comment) + "', ";
                    sql += "DiveRating='" + Selmerix.DiveAssistant.Connection.SQLFix(DiveRating) + "', ";
                    sql += "ExposureSwimSuit=" + ExposureSwimSuit + ", ";
                    sql += "ExposureShorty=" + ExposureShorty + ", ";
                    sql += "ExposureWetsuit=" + ExposureWetsuit + ", ";
                    sql += "ExposureSemiDrysuit=" + ExposureSemiDrysuit + ", ";
                    sql += "ExposureDrysuit=" + ExposureDrysuit + ", ";
                    sql += "ExposureGloves=" + ExposureGloves + ", ";
                    sql += "ExposureBoots=" + ExposureBoots + ", ";
                    sql += "ExposureHood=" + ExposureHood + ", ";
                    sql += "ConditionsFresh=" + ConditionsFresh + ", ";
                    sql += "ConditionsSalt=" + ConditionsSalt + ", ";
                    sql += "ConditionsShore=" + ConditionsShore + ", ";
                    sql += "ConditionsBoat=" + ConditionsBoat + ", ";
                    sql += "ConditionsWaves=" + ConditionsWaves + ", ";
                    sql += "ConditionsCurrent=" + ConditionsCurrent + ", ";
                    sql += "ConditionsSurf=" + ConditionsSurf + ", ";
                    sql += "ConditionsSurge=" + ConditionsSurge + ", ";
                    sql += "Weight='" + Selmerix.DiveAssistant.Connection.SQLFix(Weight) + "', ";
                    sql += "TemperatureAir='" + Selmerix.DiveAssistant.Connection.SQLFix(TemperatureAir) + "', ";
                    sql += "TemperatureSurface='" + Selmerix.DiveAssistant.Connection.SQLFix(TemperatureSurface) + "', ";
                    sql += "TemperatureBottom='" + Selmerix.DiveAssistant.Connection.SQLFix(TemperatureBottom) + "', ";
                    sql += "PressureStart='" + Selmerix.DiveAssistant.Connection.SQLFix(PressureStart) + "', ";
                    sql += "PressureEnd='" + Selmerix.DiveAssistant.Connection.SQLFix(PressureEnd) + "', ";
                    sql += "TankSize='" + Selmerix.DiveAssistant.Connection.SQLFix(TankSize) + "', ";
                    sql += "Visibility='" + Selmerix.DiveAssistant.Connection.SQLFix(Visibility) + "', ";
                    sql += "Operator='" + Selmerix.DiveAssistant.Connection.SQLFix(Operator) + "', ";
                    sql += "OperatorRating='" + Selmerix.DiveAssistant.Connection.SQLFix(OperatorRating) + "', ";
                    sql += "VerifierBuddy=" + VerifierBuddy + ", ";
                    sql += "VerifierDiveMaster=" + VerifierDiveMaster + ", ";
                    sql += "VerifierInstructor=" + VerifierInstructor + ", ";
                    sql += "DiveBuddy='" + Selmerix.DiveAssistant.Connection.SQLFix(DiveBuddy) + "', ";
                    sql += "RNT='" + Selmerix.DiveAssistant.Connection.SQLFix(RNT) + "', ";
                    sql += "ABT='" + Selmerix.DiveAssistant.Connection.SQLFix(ABT) + "', ";
                    sql += "TBT='" + Selmerix.DiveAssistant.Connection.SQLFix(TBT) + "', ";
                    sql += "Weather='" + Selmerix.DiveAssistant.Connection.SQLFix(Weather) + "', ";
                    sql += "Locked=" + Locked + ", ";
                    sql += "DiveType='" + Selmerix.DiveAssistant.Connection.SQLFix(DiveType) + "', ";
                    sql += "Unit='" + Selmerix.DiveAssistant.Connection.SQLFix(Unit) + "', ";
                    sql += "LastUpdated='" + Selmerix.DiveAssistant.Connection.DateString(System.DateTime.Now) + "'";
                    sql += " WHERE DiveId=" + ID + "";
                }
                // The full SQL text is written to the log before it runs, under the label Kit
                // rather than Dive.
                Log.LogEntry("SQL: " + sql, "Kit", "SaveToDatabase");
                OleDbCommand dbCommand = new OleDbCommand(sql, dbConn);
                dbCommand.ExecuteNonQuery();
                dbConn.Close();

            } //database exception
            catch (Exception exc)
            {
                Log.LogEntry("ID:" + ID + " DiverID:" + DiverId, "Dive", "SaveToDatabase");
                Console.WriteLine("Error: {0}", exc.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Calls EnsureLoaded, then appends one dive element to xDivesNode with a child element for
        /// each field. The Id argument replaces the written diveId unless it is -1. Returns false
        /// if anything throws; because the dive element is appended before its children, a failure
        /// part way through leaves a partly filled element in the document.
        /// </summary>
        public bool SaveToXML(int Id, XmlDocument xDoc, XmlNode xDivesNode)
        {
            XmlNode xDive, xTmp;
            try
            {
                // ensure we are loaded
                EnsureLoaded();

                // save info:
                xDive = xDoc.CreateNode(XmlNodeType.Element, "dive", null);
                xDivesNode.AppendChild(xDive); // belongs to one and bone alone

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "diveId", null);
				// Example: SaveToXML(-1, ...) writes this.ID, while SaveToXML(7, ...) writes 7
				// without changing this.ID.
				if (Id == -1)
					xTmp.InnerText = this.ID.ToString();
				else
					xTmp.InnerText = Id.ToString();
				xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "diverId", null);
                xTmp.InnerText = m_DiverId.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "diveNo", null);
                xTmp.InnerText = m_DiveNo.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "diveDate", null);
                // The dive date goes through Connection.DateString, the same form used in SQL,
                // while LastUpdated at the end is written with DateTime.ToString.
                xTmp.InnerText = Selmerix.DiveAssistant.Connection.DateString(m_DiveDate);
                xDive.AppendChild(xTmp);

                // Element names are short forms that differ from the property names, such as
                // divesite, pg_in and bottomtime_hours. Any reader of this XML must use these
                // exact names.
                xTmp = xDoc.CreateNode(XmlNodeType.Element, "divesite", null);
                xTmp.InnerText = m_Site.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "divelocation", null);
                xTmp.InnerText = m_Location.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "depth", null);
                xTmp.InnerText = m_Depth.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "depth", null);
                xTmp.InnerText = m_Depth.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "sihours", null);
                xTmp.InnerText = m_SurfaceIntervalHours.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "siminutes", null);
                xTmp.InnerText = m_SurfaceIntervalMinutes.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "pg_in", null);
                xTmp.InnerText = m_PressureGroupIn.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "pg_out", null);
                xTmp.InnerText = m_PressureGroupOut.ToString();
                xDive.AppendChild(xTmp);

                // Bool values are written as True or False by bool.ToString.
                xTmp = xDoc.CreateNode(XmlNodeType.Element, "safetystop", null);
                xTmp.InnerText = m_SafetyStop.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "bottomtime_hours", null);
                xTmp.InnerText = m_TimeBottomHours.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "bottomtime_minutes", null);
                xTmp.InnerText = m_TimeBottomMinutes.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "timein_hours", null);
                xTmp.InnerText = m_TimeInHours.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "timein_minutes", null);
                xTmp.InnerText = m_TimeInMinutes.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "timeout_hours", null);
                xTmp.InnerText = m_TimeOutHours.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "timeout_minutes", null);
                xTmp.InnerText = m_TimeOutMinutes.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "comments", null);
                xTmp.InnerText = m_Comment.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "rating", null);
                xTmp.InnerText = m_DiveRating.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "exposure_swimsuit", null);
                xTmp.InnerText = m_ExposureSwimSuit.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "exposure_shorty", null);
                xTmp.InnerText = m_ExposureShorty.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "exposure_wetsuit", null);
                xTmp.InnerText = m_ExposureWetsuit.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "exposure_semidry", null);
                xTmp.InnerText = m_ExposureSemiDrysuit.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "exposure_drysuit", null);
                xTmp.InnerText = m_ExposureDrysuit.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "exposure_gloves", null);
                xTmp.InnerText = m_ExposureGloves.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "exposure_boots", null);
                xTmp.InnerText = m_ExposureBoots.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "exposure_hood", null);
                xTmp.InnerText = m_ExposureHood.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "conditions_fresh", null);
                xTmp.InnerText = m_ConditionsFresh.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "conditions_salt", null);
                xTmp.InnerText = m_ConditionsSalt.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "conditions_shore", null);
                xTmp.InnerText = m_ConditionsShore.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "conditions_boat", null);
                xTmp.InnerText = m_ConditionsBoat.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "conditions_waves", null);
                xTmp.InnerText = m_ConditionsWaves.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "conditions_current", null);
                xTmp.InnerText = m_ConditionsCurrent.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "conditions_surf", null);
                xTmp.InnerText = m_ConditionsSurf.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "conditions_surge", null);
                xTmp.InnerText = m_ConditionsSurge.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "weight", null);
                xTmp.InnerText = m_Weight.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "temperature_air", null);
                xTmp.InnerText = m_TemperatureAir.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "temperature_surface", null);
                xTmp.InnerText = m_TemperatureSurface.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "temperature_bottom", null);
                xTmp.InnerText = m_TemperatureBottom.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "pressure_start", null);
                xTmp.InnerText = m_PressureStart.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "pressure_end", null);
                xTmp.InnerText = m_PressureEnd.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "tank_size", null);
                xTmp.InnerText = m_TankSize.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "visibility", null);
                xTmp.InnerText = m_Visibility.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "operator", null);
                xTmp.InnerText = m_Operator.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "operator_rating", null);
                xTmp.InnerText = m_OperatorRating.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "verifier_buddy", null);
                xTmp.InnerText = m_VerifierBuddy.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "verifier_master", null);
                xTmp.InnerText = m_VerifierDiveMaster.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "verifier_instructor", null);
                xTmp.InnerText = m_VerifierInstructor.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "divebuddy", null);
                xTmp.InnerText = m_DiveBuddy.ToString();
                xDive.AppendChild(xTmp);

                // RNT, ABT and TBT are checked for null and written as empty text, and the field
                // itself is left as it is.
                xTmp = xDoc.CreateNode(XmlNodeType.Element, "rnt", null);
                if (m_RNT != null)
                    xTmp.InnerText = m_RNT.ToString();
                else
                    xTmp.InnerText = "";
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "abt", null);
                if (m_ABT != null)
                    xTmp.InnerText = m_ABT.ToString();
                else
                    xTmp.InnerText = "";
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "tbt", null);
                if (m_TBT != null)
                    xTmp.InnerText = m_TBT.ToString();
                else
                    xTmp.InnerText = "";
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "weather", null);
                // Weather, DiveType and Unit are handled differently: a null field is set to empty
                // text in the object itself before it is written.
                if (m_Weather == null)
                    m_Weather = "";
                xTmp.InnerText = m_Weather.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "locked", null);
                xTmp.InnerText = mLocked.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "divetype", null);
                if (mDiveType == null)
                    mDiveType = "";
                xTmp.InnerText = mDiveType.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "unit", null);
                if (mUnit == null)
                    mUnit = "";
                xTmp.InnerText = mUnit.ToString();
                xDive.AppendChild(xTmp);

                xTmp = xDoc.CreateNode(XmlNodeType.Element, "LastUpdated", null);
                // DateTime.ToString uses the current culture's format, so the text of this element
                // depends on the machine's settings.
                xTmp.InnerText = m_LastUpdate.ToString();
                xDive.AppendChild(xTmp);

             }
            catch (Exception exc)
            {
                Selmerix.DiveAssistant.Log.LogEntry("ID:" + this.ID + exc.Message, "Dive", "SaveToXML");
                string msg = exc.ToString(); // trap the error, if any     
                return false;
            }
            xTmp = null; 
            xDive = null; // destroy these nodes, if they haven't already been destroyed or used
            return true;
        }

        /// <summary>
        /// Finds the pressure group after a surface interval. Among the SI_tab rows for startPG, it
        /// takes the first one, in reader order, whose start-to-end range in minutes contains the
        /// interval, with both ends inclusive. Example: 1 h 30 m is 90 minutes, which matches a row
        /// from 1:00 to 1:59, that is 60 to 119.
        /// </summary>
        public static string FindSIPG(int tableId, string startPG, SurfaceInterval si)
        {
            // Based on the prior tables and the time durations for each end pg based upon the surface interval
            // we can choose our new starting pg

            // Get the connection to the table
            OleDbConnection dt = Selmerix.DiveAssistant.Connection.getTableConnection();
            string endPG, sql;
            string fnd_PG = "";
            int s_hrs, s_mins, e_hrs, e_mins;
            int totalSI_mins, totalSIs_mins, totalSIe_mins;
            bool found_flag;

            // The connection has already been fetched when this early return runs, and an interval
            // with any whole days never reaches the query.
            if (si.Days > 0)
                return "";

            totalSI_mins = (si.Hours * 60) + si.Minutes;

            try
            {
                // set up our database, first to get our basic query
                sql = "SELECT end_pg, s_time_hrs, s_time_mins, e_time_hrs, e_time_mins FROM SI_tab WHERE start_pg='" + Selmerix.DiveAssistant.Connection.SQLFix(startPG) + "' AND tableId=" + tableId;

                OleDbCommand cmd = new OleDbCommand(sql, dt);            
                OleDbDataReader dr = cmd.ExecuteReader();

                found_flag = false;

                while (dr.Read())
                {
                    if (!found_flag)
                    {
                        endPG = dr.GetString(0);
                        s_hrs = dr.GetInt32(1);
                        s_mins = dr.GetInt32(2);
                        e_hrs = dr.GetInt32(3);
                        e_mins = dr.GetInt32(4);

                        // set up the total times

                        totalSIs_mins = (s_hrs * 60) + s_mins;
                        totalSIe_mins = (e_hrs * 60) + e_mins;

                        // do the comparison
                        if (totalSI_mins >= totalSIs_mins)
                        {
                            // Where one row ends on the same minute the next begins, an interval
                            // of exactly that minute matches whichever row is read first.
                            if (totalSI_mins <= totalSIe_mins)
                            {
                                fnd_PG = endPG;
                                found_flag = true;
                            }
                        }
                    }
                }
                dr.Close();
                dr = null;
            }
            catch (Exception exc)
            {
                // Errors are logged but not printed to the console. A group already found before
                // the error is still returned.
                Selmerix.DiveAssistant.Log.LogEntry(exc.Message, "Dive", "FindSIPG");
            }
            return fnd_PG;
        }

        #endregion

        public override string ToString()
        {
            // Reads through the properties, so calling ToString loads the dive if it is not
            // already loaded. Example: dive 12 gives "12 - " followed by the location, " - " and
            // the site.
            return DiveNo + " - " + this.Location + " - " + Site;
        }
	}
}
