/*
 * Holds the qualifications of one diver as a LoadableObjectList limited to rows whose diverId
 * matches and ordered by QualifyingDate. The base list calls CreateNewObject for each row id to
 * build Qualification objects, which can be fetched by position or by id. A static counter hands
 * out new qualification ids: LoadMaxId seeds it from the table maximum, and getNextId increments
 * and returns it. DeleteQualification removes the row and the list entry, then clears any sync
 * mapping and queues a Delete_tab record.
 */
namespace Selmerix.DiveAssistant
{
	using System;

	using System.Xml;
	using System.Data.OleDb;

	/// <summary>
	/// Summary description for Qualifications.
	/// </summary>
	public class Qualifications : LoadableObjectList
	{
		protected int maxQualificationId;

		public Qualifications()
		{
		}
		/// <summary>
		/// The index is passed straight to ListContents, so an index outside 0..Count-1 throws.
		/// </summary>
		public Qualification getQualification(int i)
		{
			EnsureLoaded();
			return((Qualification)ListContents[i]);
		}

		/// <summary>
		/// A linear scan by ID that returns the first match, or null when no qualification has that
		/// id.
		/// </summary>
		public Qualification getIdQualification(int id)
		{
			EnsureLoaded();
			int i = 0;
			Qualification q = null;	
			for (i = 0; i < this.Count; i++)
			{
				q = getQualification(i);
				if (q.ID == id)
					return (q);
			}
			return(null);
		}
		/// <summary>
		/// Shared by all lists. Unless LoadMaxId runs first, ids start from 1 whatever the table
		/// already holds.
		/// </summary>
		protected static int maxId = 0;
		public static int getNextId()
		{
			// Example: after LoadMaxId reads 41, the next two calls return 42 and then 43.
			maxId = maxId + 1;
			return (maxId);
		}
		public static void LoadMaxId()
		{
			string Sql;
			OleDbDataReader reader;
			
			Sql = "SELECT Max(qualificationId) FROM DiverQualification_tab";
			reader = Connection.RunQuery(Sql);
			try
			{
				reader.Read();
				// An empty table gives NULL for Max, which is treated as 0, so the first id issued
				// is 1.
				if (reader.IsDBNull(0))
					maxId = 0;
				else
					maxId = reader.GetInt32(0);
			}
			catch(Exception e)
			{
				// On error the counter keeps its previous value.
				Log.LogEntry("Exception:" + e.Message , "Qualifications", "LoadMaxId");
			}
			finally
			{
				reader.Close();
			}
		}
		/* Construct a qualification list for a specific diver */
		public Qualifications(int diverID)
		{
			TableName = "DiverQualification_tab";
			IdColumnName = "qualificationId";
			OrderByColumnName = "QualifyingDate";

			restricted = true;
			RestrictionColumnName = "diverId";
			RestrictionValue = diverID;

			Construct (diverID);
		}
		/// <summary>
		/// Each row id becomes a Qualification built with the loading constructor, and the list's
		/// own ID is passed as the diver id.
		/// </summary>
		protected override LoadableObject CreateNewObject(int anId)
		{
			return new Qualification(anId, ID);
		}
		public void DeleteQualification(int qualificationId)
		{
			int i;
			string cmd;
			Qualification q= null;
			Qualification found = null;
			bool OK = false;

			// first find the item
			for (i = 0; OK == false && i < this.Count; i++)
			{
				q = this.getQualification(i);
				if (q.ID == qualificationId)
				{
					q = this.getQualification(i);
					found = q;
					q = null;
					OK = true;
				}
			}			
			// then delete it...
			try
			{
				// The table row is deleted even when the id is not in this list; only the
				// in-memory removal depends on found.
				cmd	= "DELETE FROM DiverQualification_tab WHERE qualificationId=" + qualificationId;
				new OleDbCommand(cmd, Connection.getLogConnection()).ExecuteNonQuery();
				if (found != null)
					this.Remove(found);

				// check for Pocket PC items
				cmd	= "SELECT COUNT(PocketPC) FROM SynchronizeDiverQualifications_tab WHERE Desktop=" + qualificationId;
				OleDbDataReader myReader = Connection.RunQuery(cmd);
				myReader.Read();
				// The count decides whether a sync mapping exists; only the first PocketPC value
				// read below is used.
				int i1 = Connection.getInt(myReader, 0);
				myReader.Close();

				if (i1 > 0)
				{
					cmd	= "SELECT PocketPC FROM SynchronizeDiverQualifications_tab WHERE Desktop=" + qualificationId;
					myReader = Connection.RunQuery(cmd);
					myReader.Read();
					int i2 = Connection.getInt(myReader, 0);
					myReader.Close();

					// delete the sync item
					cmd	= "DELETE FROM SynchronizeDiverQualifications_tab WHERE Desktop=" + qualificationId;
					Connection.RunStatement(cmd);

					// and put a delete item in the delete folder
					cmd	= "INSERT INTO Delete_tab VALUES('Qualification', " + i2 + ")";
					// The PocketPC-side id, not the desktop id, is queued under the type name
					// 'Qualification'.
					Connection.RunStatement(cmd);

				}

			}
			catch(Exception e)
			{
				// Errors are logged and not rethrown, so steps that already ran stay done while
				// later ones are skipped.
				Log.LogEntry("ID:" + qualificationId + " Exception:" + e.Message , "Qualifications", "DeleteQualification");
				Console.WriteLine("Error: {0}", e.ToString());
			}
		}
		public void SaveToXML(XmlDocument xDoc, XmlNode xDiversNode)
		{
			EnsureLoaded();
			XmlNode qualificationsNode;
		
			qualificationsNode = xDoc.CreateNode(XmlNodeType.Element, "qualifications", null);

			// The qualifications element is attached before it is filled. Passing -1 keeps each
			// qualification's own ID, and the per-item result is ignored, so a failed item is
			// skipped without error.
			xDiversNode.AppendChild(qualificationsNode);

			foreach (Qualification q in ListContents)
				q.SaveToXML(-1, xDoc, qualificationsNode);
		}
	}
}
