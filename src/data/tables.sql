-- The dive tables (data/tables.mdb): an SQLite database read through the System.Data.OleDb
-- stand-in in stubs/OleDb. It ships empty; the XML import of the Dive Tables window fills it. Every
-- insert is positional, so column order matters. Numbers bound as text go into INTEGER or DOUBLE
-- columns, which turn them into numbers as Jet did; text is COLLATE NOCASE as in Jet. Lookups
-- without ORDER BY rely on rows coming back in the order they were inserted.

CREATE TABLE DiveTables_tab (
	tableId INTEGER PRIMARY KEY,
	Name TEXT COLLATE NOCASE,
	Unit TEXT COLLATE NOCASE,
	Version TEXT COLLATE NOCASE,
	Type TEXT COLLATE NOCASE,
	NoDeco BIT,
	SI BIT,
	Repetitive BIT,
	Deco BIT
);

-- Written for tables of type 'technical', never read.
CREATE TABLE Technical_tab (tableId INTEGER, Type TEXT COLLATE NOCASE, MixO2 TEXT, MixN2 TEXT, MixHe TEXT);

-- No-decompression limits: columns are depths, rows pressure groups.
CREATE TABLE noDecoColumn_tab (tableId INTEGER, pos INTEGER, value TEXT COLLATE NOCASE);
CREATE TABLE noDecoRow_tab (tableId INTEGER, pos INTEGER, value TEXT COLLATE NOCASE);
CREATE TABLE noDeco_tab (
	tableId INTEGER,
	row INTEGER,
	"column" INTEGER,
	depth DOUBLE,               -- compared with text (depth='12') and read as text
	pressure_group TEXT COLLATE NOCASE,
	time TEXT COLLATE NOCASE,   -- may be empty, which means 0
	"limit" BIT,
	safetyStop BIT,
	none BIT
);

-- Repetitive dives (residual nitrogen): rows are depths, columns pressure groups.
CREATE TABLE RDColumn_tab (tableId INTEGER, pos INTEGER, value TEXT COLLATE NOCASE);
CREATE TABLE RDRow_tab (tableId INTEGER, pos INTEGER, value INTEGER);
CREATE TABLE RD_tab (
	tableId INTEGER,
	row INTEGER,
	"column" INTEGER,
	depth DOUBLE,
	pressure_group TEXT COLLATE NOCASE,
	time INTEGER
);

-- Surface interval credit.
CREATE TABLE SIColumn_tab (tableId INTEGER, pos INTEGER, value TEXT COLLATE NOCASE);
CREATE TABLE SIRow_tab (tableId INTEGER, pos INTEGER, value TEXT COLLATE NOCASE);
CREATE TABLE SI_tab (
	tableId INTEGER,
	row INTEGER,
	"column" INTEGER,
	start_pg TEXT COLLATE NOCASE,
	end_pg TEXT COLLATE NOCASE,
	s_time_hrs INTEGER,
	s_time_mins INTEGER,
	e_time_hrs INTEGER,
	e_time_mins INTEGER
);

-- Decompression, one part per depth.
CREATE TABLE decoDepth_tab (tableId INTEGER, depth INTEGER);
CREATE TABLE decoColumn_tab (tableId INTEGER, depth INTEGER, pos INTEGER, value TEXT COLLATE NOCASE);
CREATE TABLE decoRow_tab (tableId INTEGER, depth INTEGER, pos INTEGER, value TEXT COLLATE NOCASE, rg TEXT COLLATE NOCASE);
CREATE TABLE deco_tab (
	tableId INTEGER,
	depth INTEGER,
	row INTEGER,
	"column" INTEGER,
	time INTEGER,
	stop INTEGER,
	stopTime INTEGER
);
