/*
 * Part of the System.Data.OleDb stand-in (see OleDbConnection): turns the Jet SQL the program
 * writes into SQLite SQL. Outside quoted text it
 *  - writes a #date# literal as a quoted date in the one stored form 'yyyy-MM-dd HH:mm:ss';
 *  - writes a quoted literal that holds nothing but a date (Connection.DateString's y-M-d H:m:s,
 *    a date in the current culture's general pattern, or d-MMM-yyyy such as 1-jan-2002) in that
 *    same form, so that comparing and sorting stored dates as text puts them in date order;
 *  - drops the alias of UPDATE t alias SET alias.c=... and the t. or alias. before column names;
 *  - quotes the column name limit, a keyword in SQLite.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
	internal static class JetSql
	{
		private static readonly Regex Token = new Regex(@"'(?:[^']|'')*'|#[^#']*#|\b\w+\.(?=[A-Za-z_])|\blimit\b", RegexOptions.IgnoreCase);
		private static readonly Regex Update = new Regex(@"^\s*UPDATE\s+(\w+)(?:\s+(?!SET\b)(\w+))?\s+SET\b", RegexOptions.IgnoreCase);

		public static string ToSqlite(string sql)
		{
			Match update = Update.Match(sql);
			string table = update.Groups[1].Value + ".", alias = update.Groups[2].Value + ".";
			if (update.Groups[2].Success)
				sql = "UPDATE " + update.Groups[1].Value + " SET" + sql.Substring(update.Length);
			return Token.Replace(sql, delegate(Match m)
			{
				string t = m.Value;
				DateTime date;
				if (t[0] == '\'' || t[0] == '#')
					return ParseDate(t.Substring(1, t.Length - 2).Replace("''", "'"), out date)
						? "'" + date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'"
						: t[0] == '#' ? "'" + t.Substring(1, t.Length - 2) + "'" : t;
				if (t.EndsWith("."))
					return update.Success && (t.Equals(table, StringComparison.OrdinalIgnoreCase) || t.Equals(alias, StringComparison.OrdinalIgnoreCase)) ? "" : t;
				return "[" + t + "]";
			});
		}

		private static bool ParseDate(string text, out DateTime date)
		{
			text = text.Trim();
			// A one- or two-digit year is read as Jet read it: 1-1-1 (DateTime.MinValue) is 2001.
			return DateTime.TryParseExact(text, new string[] { "yyyy-M-d H:m:s", "y-M-d H:m:s", "d-MMM-yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
				|| DateTime.TryParseExact(text, CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('G'), CultureInfo.CurrentCulture, DateTimeStyles.None, out date);
		}
	}
}
