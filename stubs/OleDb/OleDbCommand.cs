/*
 * Stand-in for System.Data.OleDb.OleDbCommand and its parameter collection, over SQLite through
 * Mono.Data.Sqlite (see OleDbConnection). Values added with Parameters.AddWithValue fill the ?
 * placeholders in the order they were added; their names are ignored, as Jet ignored them.
 * ExecuteReader reads every row into memory and finishes the SQLite statement at once, so a reader
 * that is never closed holds no lock. Before it runs, the Jet SQL is turned into SQLite SQL by
 * JetSql.ToSqlite.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbCommand
	{
		public string CommandText { get; set; }
		public OleDbConnection Connection { get; set; }
		public OleDbTransaction Transaction { get; set; }
		public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

		public OleDbCommand()
		{
		}

		public OleDbCommand(string cmdText, OleDbConnection connection)
		{
			CommandText = cmdText;
			Connection = connection;
		}

		public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction)
			: this(cmdText, connection)
		{
			Transaction = transaction;
		}

		public int ExecuteNonQuery()
		{
			using (SqliteCommand cmd = ToSqlite())
				return cmd.ExecuteNonQuery();
		}

		public OleDbDataReader ExecuteReader()
		{
			List<object[]> rows = new List<object[]>();
			using (SqliteCommand cmd = ToSqlite())
			using (SqliteDataReader reader = cmd.ExecuteReader())
				while (reader.Read())
				{
					object[] row = new object[reader.FieldCount];
					for (int i = 0; i < row.Length; i++)
					{
						// The provider converts by the declared column type and fails on a date
						// text it cannot parse; such a value is kept as text.
						try { row[i] = reader.GetValue(i); }
						catch (FormatException) { row[i] = reader.GetString(i); }
						// A column declared REAL comes back as float; SQLite holds a double, as Jet
						// hands back a Double.
						if (row[i] is float) row[i] = reader.GetDouble(i);
					}
					rows.Add(row);
				}
			return new OleDbDataReader(rows);
		}

		private SqliteCommand ToSqlite()
		{
			if (Connection == null || Connection.Sqlite == null)
				throw new InvalidOperationException("The connection is not open.");
			SqliteCommand cmd = new SqliteCommand(JetSql.ToSqlite(CommandText), Connection.Sqlite);
			if (Transaction != null)
				cmd.Transaction = Transaction.Sqlite;
			foreach (object value in Parameters.Values)
				cmd.Parameters.Add(new SqliteParameter { Value = value ?? DBNull.Value });
			return cmd;
		}
	}

	public class OleDbParameterCollection
	{
		internal List<object> Values = new List<object>();

		public void AddWithValue(string parameterName, object value)
		{
			Values.Add(value);
		}

		public void Clear()
		{
			Values.Clear();
		}
	}
}
