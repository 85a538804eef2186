/*
 * Stand-in for System.Data.OleDb.OleDbConnection, compiled into the program in place of the
 * Microsoft Jet OLE DB provider, which does not exist on Linux. It takes the program's Jet
 * connection strings and opens the SQLite file named by their Data Source (backslashes turned
 * into slashes) through Mono.Data.Sqlite; Provider, User ID and Password are ignored. As with Jet,
 * a missing file fails on Open. Readers are read to the end when a command runs (OleDbCommand), so
 * connections and readers that are left open hold no lock on the file. BeginTransaction hands out
 * a SQLite transaction, which the commands given it run in.
 */
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		private string source = "";
		internal SqliteConnection Sqlite;

		public OleDbConnection(string connectionString)
		{
			foreach (string part in connectionString.Split(';'))
				if (part.Trim().StartsWith("Data Source", StringComparison.OrdinalIgnoreCase))
					source = part.Substring(part.IndexOf('=') + 1).Trim().Replace('\\', '/');
		}

		public ConnectionState State
		{
			get { return Sqlite == null ? ConnectionState.Closed : ConnectionState.Open; }
		}

		public void Open()
		{
			if (Sqlite != null)
				throw new InvalidOperationException("The connection is already open.");
			SqliteConnection conn = new SqliteConnection("Data Source=" + source + ";FailIfMissing=True;Default Timeout=30");
			conn.Open();
			Sqlite = conn;
		}

		public OleDbTransaction BeginTransaction()
		{
			return new OleDbTransaction(Sqlite.BeginTransaction());
		}

		public void Close()
		{
			if (Sqlite != null)
				Sqlite.Close();
			Sqlite = null;
		}
	}

	public class OleDbTransaction
	{
		internal SqliteTransaction Sqlite;

		internal OleDbTransaction(SqliteTransaction transaction)
		{
			Sqlite = transaction;
		}

		public void Commit() { Sqlite.Commit(); }
		public void Rollback() { Sqlite.Rollback(); }
	}
}
