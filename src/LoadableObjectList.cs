/*
 * Loads a list of child objects on first use. Count or EnsureLoaded runs LoadList, which selects
 * the ID column of TableName, optionally filtered on one integer column and sorted, and asks
 * CreateNewObject to build an object for each ID. Subclasses must set the table and column fields
 * before the first load. Saving the list saves every child in list order.
 */
using System;
using System.Collections;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// This class manages loading a list of object from the database e.g. all of a diver's dives
	/// </summary>
	public class LoadableObjectList : LoadableObject
	{
		protected ArrayList ListContents;
		protected string TableName;
		protected string IdColumnName;
		protected string OrderByColumnName;
		protected string RestrictionColumnName;
		protected int RestrictionValue;
		protected bool restricted = false;
		
		public LoadableObjectList() 
		{
			ListContents = new ArrayList();
		}

		protected override void Construct(int anID)
		{
			base.Construct(anID);
			// The base constructor calls Construct(-1) virtually, so this override already runs
			// there. A list is never new, so Load always reaches doLoad whatever the ID.
			isNewObject = false;
		}

		/// <summary>
		/// A list restricted to its owner's id follows the owner's new id, so a later load reads
		/// the rows saved under it.
		/// </summary>
		protected override void IdChanged()
		{
			if (restricted)
				RestrictionValue = ID;
		}
	
		public void Add(LoadableObject anObject)
		{
			ListContents.Add(anObject);
		}

		public void Remove(LoadableObject anObject)
		{
			ListContents.Remove(anObject);
		}

		public void Clear()
		{
			ListContents.Clear();
		}

		public int Count
		{
			get
			{
				EnsureLoaded();
				return ListContents.Count;
			}
		}

		protected override void doLoad()
		{
			LoadList();
		}

		protected override void doSave()
		{
			base.doSave();
			// Count calls EnsureLoaded, so saving a list that was never read loads it from the
			// database first.
			for(int i = 0; i < Count; i++)
			{
				((LoadableObject)ListContents[i]).Save();				
			}
		}

		protected virtual LoadableObject CreateNewObject(int anId)
		{
			return null;
		}

		protected void LoadList()
		{
			Clear();

			// Database objects
			OleDbConnection conn = null;
			OleDbCommand command;
			OleDbDataReader reader = null;

			// get the ids
			string SQL = "SELECT " + IdColumnName + " FROM " + TableName;

			// filter?
			if(restricted)
			{
				// For example, restricted on diverId with value 5 and sorted on LastName gives
				// SELECT Id FROM BuddyList_tab WHERE diverId=5 ORDER BY LastName.
				SQL = SQL + " WHERE " + RestrictionColumnName + "=" + RestrictionValue;
			}

			// sort?
			if(OrderByColumnName.Length > 0)
			{
				SQL = SQL + " ORDER BY " + OrderByColumnName;
			}

			// If there has been an error then return blank list
			try 
			{
				conn = new OleDbConnection(Connection.logConnection);
				conn.Open(); // open the database
		
				command = new OleDbCommand(SQL, conn);
				reader = command.ExecuteReader();

				// for each row create an object for the id
				while(reader.Read()) 
				{
					int itemId = Connection.getInt(reader, 0);
					// The base CreateNewObject returns null, so a subclass that does not override
					// it fills the list with null entries.
					Add(CreateNewObject(itemId));
				}

				// clean up
				reader.Close();
 			}
			catch(Exception e)
			{
				// On error the list keeps whatever rows were added before the failure, since it
				// was cleared at the start.
				Log.LogEntry(e.Message, "LoadableObjectList", "LoadList");
			}
			finally
			{
				if(reader != null) reader.Close();
				if(conn != null) conn.Close();
			}
		}
	}
}
