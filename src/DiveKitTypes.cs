/*
 * Lists every equipment category from KitTypes_tab, ordered by kitType with no per-diver
 * restriction, and creates DiveKitType items by id. A static counter, separate from the kit
 * counter, supplies new category ids once LoadMaxId has seeded it from Max(id).
 */
using System;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for DiveKitTypes.
	/// </summary>
	public class DiveKitTypes : LoadableObjectList
	{
		protected static int maxId = 0;
		public static int getNextId()
		{
			maxId ++;
			return maxId;
		}
		public static void LoadMaxId()
		{
			string sql;
			sql = "SELECT Max(id) FROM KitTypes_tab";
			
			OleDbConnection myConnection = null;
			OleDbCommand myCommand;
			OleDbDataReader myReader = null;
			try
			{
				myConnection = new OleDbConnection(Connection.logConnection);
				myConnection.Open();
				myCommand = new OleDbCommand(sql, myConnection);
				myReader = myCommand.ExecuteReader();
				myReader.Read();

				// An empty table gives NULL and restarts numbering at 1. A failed query is logged
				// and leaves maxId at its previous value.
				if(myReader.IsDBNull(0))
				{
					maxId = 0;
				}
				else
					maxId = myReader.GetInt32(0);
				myReader.Close();
				myConnection.Close();
			}
			catch(Exception ex)
			{
                Log.LogEntry( ex.ToString(), "DiveKitTypes", "LoadMaxId");
			}
			finally
			{
				if(myReader != null) myReader.Close();
				if(myConnection != null) myConnection.Close();
			}
		}
		public DiveKitTypes()
		{
			TableName = "KitTypes_tab";
			IdColumnName = "id";
			OrderByColumnName = "kitType";
		}

		public DiveKitType getKitType( int i)
		{
			EnsureLoaded();
			return (DiveKitType)ListContents[i];
		}

		protected override LoadableObject CreateNewObject (int anId) 
		{
			return new DiveKitType(anId);
		}

		/// <summary>
		/// Compares the argument with each type's ID in list order; returns null when none matches.
		/// </summary>
		public DiveKitType getIdKitType(int orgId)
		{
			EnsureLoaded();
			System.Int32 i; 
            DiveKitType d = null;
			for(i = 0; i < Count; i ++)
			{
				d = getKitType(i);
				if (d.ID == orgId)
				{
					//--- Found it - return it
					return d;
				}
			}
			return null;
		}
	}
}
