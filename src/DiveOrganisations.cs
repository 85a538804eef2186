/*
 * Keeps the list of diving organisations from DiveOrganisations_tab, ordered by short_name, and
 * hands out new org_id values from a static counter. LoadMaxId seeds the counter from the table
 * and must run before getNextId, or ids restart at 1. Lookups go through the lazily loaded base
 * list. DeleteOrganisation deletes an organisation's row and every qualification row with the
 * same org_id, then removes the organisation from that list.
 */
namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for DiveOrganisations.
	/// </summary>
	using System;
	using System.Data;
	using System.Data.OleDb;

	public class DiveOrganisations : LoadableObjectList 
	{
		
		/// <summary>
		/// Highest org_id known so far, shared by all instances; only LoadMaxId and getNextId
		/// change it.
		/// </summary>
		protected static int maxId = 0;
		public DiveOrganisations(int orgId)
		{
			TableName = "DiveOrganisations_tab";
			IdColumnName = "org_id";
			OrderByColumnName = "short_name";
		}

		/// <summary>
		/// Pre-increments, so after LoadMaxId finds a maximum of 12 the calls return 13, then 14.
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
			string strSQL = "SELECT Max(org_id) FROM DiveOrganisations_tab";
			OleDbConnection cn = null;
			OleDbDataReader sqlReader = null;

			try	
			{
				cn = new OleDbConnection(Connection.logConnection);
				cn.Open();
				OleDbCommand cmd = new OleDbCommand(strSQL, cn);
				sqlReader = cmd.ExecuteReader();
				sqlReader.Read();
				// An empty table gives a NULL maximum, so the counter starts at 0 and the first id
				// handed out is 1.
				if (sqlReader.IsDBNull(0)== true)
					maxId = 0;
				else
					maxId = sqlReader.GetInt32(0);


				sqlReader.Close();
				cn.Close();
			}
			catch(Exception e) 
			{
				Log.LogEntry(e.ToString(),"DiveOrganisations","LoadMaxId");
			}
			finally 
			{
				if (sqlReader != null)
					sqlReader.Close();
				if (cn != null)
					cn.Close();
			}
		}

		public DiveOrganisation getOrganisation(int i) 
		{
			EnsureLoaded();
			return (DiveOrganisation) ListContents[i];
		}

		protected override LoadableObject CreateNewObject(int anId)
		{
			return new DiveOrganisation(anId);
		}


		/// <summary>
		/// Scans the loaded list by ID and returns null when no organisation matches.
		/// </summary>
		public DiveOrganisation getIdOrganisation(int orgId) 
		{
			EnsureLoaded();
			int i;
			DiveOrganisation t = null;
			for(i=0; i<Count; i++)
			{
				t = getOrganisation(i);
				if (t.ID == orgId)
					return t;
			}
			return null;
		}

		public void DeleteOrganisation(int OrgId)
		{
			int i;

			DiveOrganisation org = null;
			bool found = false;
			// Stops after the first match, so at most one list entry is removed.
			for(i=0; found == false && i < Count; i++)
			{
				org = getOrganisation(i);
				if (org.ID == OrgId)
				{
					found = true;
				}
			}
			OleDbConnection cn = null;
			OleDbTransaction tx = null;
			// Delete the organisation and its dive qualification entries.
			try 
			{
				cn = new OleDbConnection(Connection.logConnection);
				cn.Open();
				tx = cn.BeginTransaction();

				string sql = 
					"DELETE FROM DiveOrganisations_tab WHERE org_id=" + OrgId;

				OleDbCommand cmd = new OleDbCommand(sql, cn, tx);

				cmd.ExecuteNonQuery();


				// Runs on the same open connection as the first delete, whether or not the
				// organisation was found in the list.
				sql = "DELETE FROM DiveQualifications_tab WHERE org_id=" + OrgId;

				cmd = new OleDbCommand(sql, cn, tx);

				cmd.ExecuteNonQuery();

				tx.Commit();
				tx = null;
				cn.Close();
				if (found)
					Remove(org);

			}
			catch(Exception e) 
			{
				if (tx != null)
				{
					try { tx.Rollback(); }
					catch (Exception) { }
				}
				Log.LogEntry(
					"OrganisationID:"+OrgId+" "+e.ToString()
					,"DiveOrganisations"
					,"DeleteOrganisation"
					);
				Console.WriteLine ("Error: {0}", e.ToString());
			}
			finally
			{
				if (cn != null)
					cn.Close();
			}
		}


	}
}
