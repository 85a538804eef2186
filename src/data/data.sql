-- The dive log (data/data.mdb): an SQLite database read through the System.Data.OleDb stand-in
-- in stubs/OleDb. Column order matters wherever the code inserts VALUES(...) without a column
-- list: keep it. Columns the upgrade list (DatabaseUpgrade.cs) adds with ALTER TABLE come last,
-- where ALTER put them. Types: INTEGER for Jet Long, BIT for Yes/No, DATETIME for dates (stored
-- as 'yyyy-MM-dd HH:mm:ss'), DOUBLE for Double, text COLLATE NOCASE because Jet compared and
-- sorted text without regard to case. Ids come from MAX(id)+1 in the code, never from SQLite.

-- Schema version: 5 is DatabaseUpgrade.AppVersion, so its changes (all in this file) do not run.
CREATE TABLE Database_tab (Version INTEGER, UpgradeDate DATETIME);
INSERT INTO Database_tab VALUES (5, '2000-01-01 00:00:00');

CREATE TABLE Divers_tab (
	DiverId INTEGER PRIMARY KEY,
	DiverName TEXT COLLATE NOCASE,
	UsePassword BIT,
	DiverPassword TEXT COLLATE NOCASE,
	Unit TEXT COLLATE NOCASE,
	DefaultTable TEXT COLLATE NOCASE,
	Unused BIT,                 -- never named or read; always written 0 / false
	AutoCalc BIT,
	Deco BIT,
	Gas BIT,
	Alert INTEGER,
	AlertDays TEXT COLLATE NOCASE,
	AlertDaily BIT,
	LastUpdated DATETIME,
	SupportLock BIT,
	DiveTime VARCHAR(6) COLLATE NOCASE,
	Dives VARCHAR(6) COLLATE NOCASE
);

CREATE TABLE Emergency_tab (
	DiverId INTEGER PRIMARY KEY,
	Medical_BloodType TEXT COLLATE NOCASE,
	Medical_Allergies TEXT COLLATE NOCASE,
	Medical_Condition TEXT COLLATE NOCASE,
	Contact_Name TEXT COLLATE NOCASE,
	Contact_Phone TEXT COLLATE NOCASE,
	Insurance_Company TEXT COLLATE NOCASE,
	Insurance_Policy TEXT COLLATE NOCASE,
	Insurance_Phone TEXT COLLATE NOCASE,
	InsuranceContact TEXT COLLATE NOCASE,
	InsuranceAddress TEXT COLLATE NOCASE,
	InsuranceEmail TEXT COLLATE NOCASE,
	InsuranceStart DATETIME,
	InsuranceEnd DATETIME,
	LastUpdated DATETIME
);

CREATE TABLE DiveAlert_tab (DiverId INTEGER PRIMARY KEY, LastAlert DATETIME);

CREATE TABLE Dives_tab (
	DiveId INTEGER PRIMARY KEY,
	DiverId INTEGER,
	DiveNo INTEGER,
	DiveDate DATETIME,
	Site TEXT COLLATE NOCASE,
	Location TEXT COLLATE NOCASE,
	Depth TEXT COLLATE NOCASE,
	SurfaceIntervalHours TEXT COLLATE NOCASE,
	SurfaceIntervalMinutes TEXT COLLATE NOCASE,
	PressureGroupIn TEXT COLLATE NOCASE,
	PressureGroupOut TEXT COLLATE NOCASE,
	SafetyStop BIT,
	TimeBottomHours TEXT COLLATE NOCASE,
	TimeBottomMinutes TEXT COLLATE NOCASE,
	TimeInHours TEXT COLLATE NOCASE,
	TimeInMinutes TEXT COLLATE NOCASE,
	TimeOutHours TEXT COLLATE NOCASE,
	TimeOutMinutes TEXT COLLATE NOCASE,
	Comment TEXT COLLATE NOCASE,
	DiveRating TEXT COLLATE NOCASE,
	ExposureSwimSuit BIT,
	ExposureShorty BIT,
	ExposureWetsuit BIT,
	ExposureSemiDrysuit BIT,
	ExposureDrysuit BIT,
	ExposureGloves BIT,
	ExposureBoots BIT,
	ExposureHood BIT,
	ConditionsFresh BIT,
	ConditionsSalt BIT,
	ConditionsShore BIT,
	ConditionsBoat BIT,
	ConditionsWaves BIT,
	ConditionsCurrent BIT,
	ConditionsSurf BIT,
	ConditionsSurge BIT,
	Weight TEXT COLLATE NOCASE,
	TemperatureAir TEXT COLLATE NOCASE,
	TemperatureSurface TEXT COLLATE NOCASE,
	TemperatureBottom TEXT COLLATE NOCASE,
	PressureStart TEXT COLLATE NOCASE,
	PressureEnd TEXT COLLATE NOCASE,
	TankSize TEXT COLLATE NOCASE,
	Visibility TEXT COLLATE NOCASE,
	Operator TEXT COLLATE NOCASE,
	OperatorRating TEXT COLLATE NOCASE,
	VerifierBuddy BIT,
	VerifierDiveMaster BIT,
	VerifierInstructor BIT,
	DiveBuddy TEXT COLLATE NOCASE,
	RNT TEXT COLLATE NOCASE,
	ABT TEXT COLLATE NOCASE,
	TBT TEXT COLLATE NOCASE,
	LastUpdated DATETIME,
	Weather VARCHAR(20) COLLATE NOCASE,
	Locked BIT,
	DiveType VARCHAR(20) COLLATE NOCASE,
	Unit VARCHAR(10) COLLATE NOCASE
);

CREATE TABLE DiveSignature_tab (Id INTEGER PRIMARY KEY, Signature TEXT, LastUpdated DATETIME);

CREATE TABLE DivePhotos_tab (
	Id INTEGER PRIMARY KEY,
	DiveId INTEGER,
	Path TEXT COLLATE NOCASE,
	Description TEXT COLLATE NOCASE,
	LastUpdated DATETIME
);

CREATE TABLE GasMixes_tab (
	Cylinder INTEGER PRIMARY KEY,
	DiveId INTEGER,
	TankSize TEXT COLLATE NOCASE,
	PressureStart TEXT COLLATE NOCASE,
	PressureEnd TEXT COLLATE NOCASE,
	O2 TEXT COLLATE NOCASE,
	N2 TEXT COLLATE NOCASE,
	He TEXT COLLATE NOCASE,
	LastUpdated DATETIME
);

CREATE TABLE DecoStops_tab (Id INTEGER PRIMARY KEY, DiveId INTEGER, Depth DOUBLE, Time INTEGER, LastUpdated DATETIME);
CREATE TABLE DiveProfile_tab (Id INTEGER PRIMARY KEY, DiveId INTEGER, Depth DOUBLE, Time INTEGER, LastUpdated DATETIME);

CREATE TABLE GPS_tab (
	ID INTEGER PRIMARY KEY,
	DiveId INTEGER,
	Latitude VARCHAR(30) COLLATE NOCASE,
	Longitude VARCHAR(30) COLLATE NOCASE,
	Comment TEXT COLLATE NOCASE,
	GPSTime DATETIME,
	LastUpdated DATETIME
);

CREATE TABLE BuddyList_tab (
	Id INTEGER PRIMARY KEY,
	DiverId INTEGER,
	FirstName TEXT COLLATE NOCASE,
	LastName TEXT COLLATE NOCASE,
	Type TEXT COLLATE NOCASE,
	Buddy BIT,
	oid TEXT COLLATE NOCASE,
	LastUpdated DATETIME,
	Organisation VARCHAR(50) COLLATE NOCASE,
	Qualification VARCHAR(50) COLLATE NOCASE,
	MembershipNumber VARCHAR(50) COLLATE NOCASE
);

CREATE TABLE Locations_tab (
	Id INTEGER PRIMARY KEY,
	DiverId INTEGER,
	Location TEXT COLLATE NOCASE,
	LastUpdated DATETIME,
	Country VARCHAR(50) COLLATE NOCASE,
	State VARCHAR(50) COLLATE NOCASE
);

CREATE TABLE DiveSites_tab (
	DiveSiteID INTEGER PRIMARY KEY,
	LocationID INTEGER,
	Name VARCHAR(50) COLLATE NOCASE,
	Description VARCHAR(255) COLLATE NOCASE,
	LastUpdated DATETIME
);

CREATE TABLE Weight_tab (
	ID INTEGER PRIMARY KEY,
	DiverId INTEGER,
	Type VARCHAR(20) COLLATE NOCASE,
	Condition VARCHAR(255) COLLATE NOCASE,
	Weight VARCHAR(20) COLLATE NOCASE,
	LastUpdated DATETIME
);

CREATE TABLE KitTypes_tab (id INTEGER PRIMARY KEY, KitType TEXT COLLATE NOCASE);

CREATE TABLE DiveKit_tab (
	Id INTEGER PRIMARY KEY,
	DiverId INTEGER,
	Type TEXT COLLATE NOCASE,
	Brand TEXT COLLATE NOCASE,
	ServiceDate DATETIME,
	Model TEXT COLLATE NOCASE,
	SerialNo TEXT COLLATE NOCASE,
	Description TEXT COLLATE NOCASE,
	PurchaseDate DATETIME,
	LastUpdated DATETIME
);

CREATE TABLE DiveKitServiceHistory_tab (
	ServiceId INTEGER PRIMARY KEY,
	KitId INTEGER,
	ServiceDate DATETIME,
	Servicer TEXT COLLATE NOCASE,
	ServiceDetails TEXT COLLATE NOCASE,
	LastUpdated DATETIME
);

CREATE TABLE DiveOrganisations_tab (
	org_id INTEGER PRIMARY KEY,
	short_name TEXT COLLATE NOCASE,
	full_name TEXT COLLATE NOCASE,
	LastUpdated DATETIME
);

CREATE TABLE DiveQualifications_tab (
	qualificationId INTEGER PRIMARY KEY,
	org_id INTEGER,
	qualification_level INTEGER,
	qualification_name TEXT COLLATE NOCASE,
	LastUpdated DATETIME
);

CREATE TABLE DiverQualification_tab (
	QualificationId INTEGER PRIMARY KEY,
	DiverId INTEGER,
	Organisation TEXT COLLATE NOCASE,
	Qualification TEXT COLLATE NOCASE,
	QualifyingDate DATETIME,
	QualificationNo TEXT COLLATE NOCASE,
	Instructor TEXT COLLATE NOCASE,
	DiveCentre TEXT COLLATE NOCASE,
	Comments TEXT COLLATE NOCASE,
	Expires BIT,
	ExpiryDate DATETIME,
	LastUpdated DATETIME
);

CREATE TABLE DiveTypes_tab (id INTEGER PRIMARY KEY, DiveType TEXT COLLATE NOCASE);

-- Deletions waiting to be sent to the handheld, by type and handheld id.
CREATE TABLE Delete_tab (Type VARCHAR(20) COLLATE NOCASE, ID INTEGER);

-- Desktop id to handheld id, one table per kind of record.
CREATE TABLE SynchronizeDivers_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeEmergency_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeBuddies_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeLocations_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeDiveSites_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeDiverQualifications_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeDiveQualifications_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeOrganisations_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeDiveKit_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeDiveKitHistory_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeKitTypes_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeDives_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeDecoStops_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeDiveSignature_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeDiveProfile_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeGasMixes_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeWeight_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
CREATE TABLE SynchronizeGPS_tab (Desktop INTEGER, PocketPC INTEGER, LastUpdated DATETIME);
