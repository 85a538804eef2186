/*
 * Holds one schema change for DatabaseUpgrade: the SQL text to run, and the version tag that
 * decides whether UpdateDatabase runs it.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace Selmerix.DiveAssistant
{
	public class DatabaseUpgradeItem
	{
		private int m_Version;
		private string m_DBchange;

		public DatabaseUpgradeItem()
		{
		}

		public DatabaseUpgradeItem(int version, string change)
		{
			m_Version = version;
			m_DBchange = change;
		}

		public int Version
		{
			get
			{
				return m_Version;
			}
			set
			{
				m_Version = value;
			}
		}

		public string Change
		{
			get
			{
				return m_DBchange;
			}
			set
			{
				m_DBchange = value;
			}
		}

	}
}
