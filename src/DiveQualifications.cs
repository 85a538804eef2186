/*
 * Lists the qualifications of one organisation. The constructor restricts the base list to rows of
 * DiveQualifications_tab whose org_id equals orgId, ordered by qualification_name. The class keeps
 * its own static id counter: LoadMaxId seeds it from Max(qualificationId) over the whole table,
 * and getNextId advances it by one, so ids stay unique across all organisations.
 */
namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for DiveQualifications.
	/// </summary>

	using System;
	using System.Data;
	using System.Data.OleDb;

	public class DiveQualifications : LoadableObjectList 
	{
		protected static int maxId = 0;
		public DiveQualifications(int orgId)
		{
			TableName = "DiveQualifications_tab";
			IdColumnName = "qualificationId";
			OrderByColumnName = "qualification_name";
			restricted = true;
			RestrictionColumnName = "org_id" ;
			RestrictionValue = orgId ;
		}

		/// <summary>
		/// Returns the stored maximum plus one; with an empty table LoadMaxId leaves 0 and the
		/// first id is 1.
		/// </summary>
		public static int getNextId() 
		{
			++maxId;
			return maxId;
		}
		/// <summary>
		/// Load the maximum Id from the database
		/// </summary>
		public static void LoadMaxId() 
		{
			string strSQL = "SELECT Max(qualificationId) FROM DiveQualifications_tab";
			OleDbConnection cn = null;
			OleDbDataReader sqlReader = null;

			try	
			{
				cn = new OleDbConnection(Connection.logConnection);
				cn.Open();
				OleDbCommand cmd = new OleDbCommand(strSQL, cn);
				sqlReader = cmd.ExecuteReader();
				sqlReader.Read();
				if (sqlReader.IsDBNull(0)== true)
					maxId = 0;
				else
					maxId = sqlReader.GetInt32(0);


				sqlReader.Close();
				cn.Close();
			}
			catch(Exception e) 
			{
				Log.LogEntry(e.ToString(),"DiveQualifications","LoadMaxId");
			}
			finally 
			{
				if (sqlReader != null)
					sqlReader.Close();
				if (cn != null)
					cn.Close();
			}
		}

		public DiveQualification getQualification(int i) 
		{
			EnsureLoaded();
			return (DiveQualification) ListContents[i];
		}


		protected override LoadableObject CreateNewObject(int anId)
		{
			return new DiveQualification(anId);
		}
		/// <summary>
		/// Compares the argument with the ID of each qualification in the loaded list and returns
		/// null when none matches.
		/// </summary>
		public DiveQualification getIdQualification(int orgId) 
		{
			EnsureLoaded();
			int i;
			DiveQualification t = null;
			for(i=0; i<Count; i++)
			{
				t = getQualification(i);
				if (t.ID == orgId)
					return t;
			}
			return null;
		}


	}
}
