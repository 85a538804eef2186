/*
 * Gives the program access to two Jet databases, the dive log and the tables, through one lazily
 * opened connection each. It also supplies helpers that read typed columns with defaults for nulls
 * and that build SQL text by concatenation. RunStatement and RunQuery both go through the shared
 * log connection, so commands and readers from anywhere in the program use one connection whose
 * state carries over between calls.
 */
using System;
using System.Text;
using System.Data;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
	public class Connection
	{
		public static string data;
		
		// Connections //
		public static string tableConnection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + formMain.appPath + "\\data\\tables.mdb;User ID=Admin;Password=";
		/// <summary>
		/// These strings are built once, when the class is first used, so formMain.appPath must
		/// already hold its final value by then.
		/// </summary>
		public static string logConnection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + formMain.appPath + "\\data\\data.mdb;User ID=Admin;Password=";
		public static string ppcConnection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + formMain.appPath + "\\PocketPC\\data.mdb;User ID=Admin;Password=";
		
		/// <summary>
		/// The shared connections live for the whole process; the getters below open them on
		/// demand, and nothing here closes them.
		/// </summary>
		private static OleDbConnection sconnLog = new OleDbConnection(logConnection);
		private static OleDbConnection sconnTable = new OleDbConnection(tableConnection);

		public static OleDbConnection getLogConnection()
		{
			// Check if the connection is already open.
			if (sconnLog.State != ConnectionState.Open)
				sconnLog.Open();
			return sconnLog;
		}
		public static OleDbConnection getTableConnection()
		{
			// Check if the connection is already open.
			if (sconnTable.State != ConnectionState.Open)
				sconnTable.Open();
			return sconnTable;
		}
		/// <summary>
		/// Each reader helper below returns a default in place of a database null: an empty string,
		/// zero or false.
		/// </summary>
		public static string getString(OleDbDataReader aReader, int pos)
		{
			if (!aReader.IsDBNull(pos))
				return aReader.GetString(pos);
			else
				return "";
		}
		public static long getInt64(OleDbDataReader aReader, int pos)
		{
			if (!aReader.IsDBNull(pos))
				return aReader.GetInt64(pos);
			else
				return 0;
		}
		public static int getInt(OleDbDataReader aReader, int pos)
		{
			if (!aReader.IsDBNull(pos))
				return aReader.GetInt32(pos);
			else
				return 0;
		}		
		public static int getInt16(OleDbDataReader aReader, int pos)
		{
			if (!aReader.IsDBNull(pos))
				return aReader.GetInt16(pos);
			else
				return 0;
		}		
		public static float getFloat(OleDbDataReader aReader, int pos)
		{
			if (!aReader.IsDBNull(pos))
				return aReader.GetFloat(pos);
			else
				return 0;
		}
		public static double getDouble(OleDbDataReader aReader, int pos)
		{
			if (!aReader.IsDBNull(pos))
				return aReader.GetDouble(pos);
			else
				return 0;
		}

		/// <summary>
		/// A null date becomes the current time rather than a fixed value, so two reads of the same
		/// null field give different results.
		/// </summary>
		public static DateTime getDate(OleDbDataReader aReader, int pos)
		{
			if (!aReader.IsDBNull(pos))
				return aReader.GetDateTime(pos);
			else
				return DateTime.Now;
		}

		public static bool getBool(OleDbDataReader aReader, int pos)
		{
			if (!aReader.IsDBNull(pos))
				return aReader.GetBoolean(pos);
			else
				return false;
		}

		/// <summary>
		/// Doubles each single quote so the text can sit inside a quoted SQL literal, e.g. Cote
		/// d'ivoire becomes Cote d''ivoire; null becomes an empty string.
		/// </summary>
		public static string SQLFix(string inString)
		{
			return inString == null ? "" : inString.Replace("'", "''");
		}
		
		public Connection()
		{
			
		}

		/// <summary>
		/// Fields are not zero-padded, so a time five minutes past the hour is written with minute
		/// 5, not 05.
		/// </summary>
		public static string DateString(DateTime aDate)
		{
			return aDate.Year + "-" + aDate.Month + "-" + aDate.Day + " " + aDate.Hour + ":" + aDate.Minute + ":" + aDate.Second;
		}
		/// <summary>
		/// Failures are logged and swallowed, so callers get no sign that a statement did not run.
		/// </summary>
		public static void RunStatement(string strSQL)
		{
			try
			{
				// get the shared connection //
				OleDbConnection conn = Connection.getLogConnection();

				// open command and set //
				OleDbCommand sqlComm = new OleDbCommand(strSQL, conn);
				sqlComm.CommandText = strSQL;
				sqlComm.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				Log.LogEntry(e.Message, "Connection", "RunStatement");
			}
		}
		/// <summary>
		/// Returns null on failure, so callers must check it; the reader sits on the shared log
		/// connection and should be closed before the next command.
		/// </summary>
		public static OleDbDataReader RunQuery(string strSQL)
		{
			try
			{
				// Get the shared connection //
				OleDbConnection conn = Connection.getLogConnection();

				// open command and set //
				OleDbCommand sqlComm = new OleDbCommand(strSQL, conn);
				OleDbDataReader myDataReader = sqlComm.ExecuteReader();
				return myDataReader;
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message, "Connection", "RunQuery");
				Console.WriteLine("Error: {0}", ex.ToString());
				return null;
			}
		}
		/// <summary>
		/// Maps true to 1 and false to 0 for writing into SQL text.
		/// </summary>
		public static int Bool2Int(bool val)
		{
			if (val)
				return 1;
			else
				return 0;
		}
	}
}
