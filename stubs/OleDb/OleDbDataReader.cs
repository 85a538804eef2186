/*
 * Stand-in for System.Data.OleDb.OleDbDataReader over rows that OleDbCommand.ExecuteReader has
 * already read from SQLite. Like the Jet provider, the typed getters convert the stored value
 * (a MAX or COUNT read as Int32, 0/1 as Boolean, date text as DateTime, a number read as text the
 * way .NET prints it, 18 and not 18.0), and they throw when there is no current row (before Read,
 * or after Read returned false) and, all but IsDBNull, when the value is NULL.
 */
using System.Collections.Generic;

namespace System.Data.OleDb
{
	public class OleDbDataReader
	{
		private List<object[]> rows;
		private int current = -1;

		internal OleDbDataReader(List<object[]> rows)
		{
			this.rows = rows;
		}

		public bool Read()
		{
			if (current < rows.Count)
				current++;
			return current < rows.Count;
		}

		public void Close()
		{
			current = rows.Count;
		}

		private object Value(int i)
		{
			if (current < 0 || current >= rows.Count)
				throw new InvalidOperationException("No data exists for the row/column.");
			return rows[current][i];
		}

		private object NotNull(int i)
		{
			object value = Value(i);
			if (value is DBNull)
				throw new InvalidCastException("The value of column " + i + " is NULL.");
			return value;
		}

		public bool IsDBNull(int i) { return Value(i) is DBNull; }
		public string GetString(int i) { return Convert.ToString(NotNull(i)); }
		public int GetInt32(int i) { return Convert.ToInt32(NotNull(i)); }
		public short GetInt16(int i) { return Convert.ToInt16(NotNull(i)); }
		public long GetInt64(int i) { return Convert.ToInt64(NotNull(i)); }
		public byte GetByte(int i) { return Convert.ToByte(NotNull(i)); }
		public float GetFloat(int i) { return Convert.ToSingle(NotNull(i)); }
		public double GetDouble(int i) { return Convert.ToDouble(NotNull(i)); }
		public bool GetBoolean(int i) { return Convert.ToBoolean(NotNull(i)); }
		public DateTime GetDateTime(int i) { return Convert.ToDateTime(NotNull(i)); }
		public object GetValue(int i) { return Value(i); }
	}
}
