/*
 * Stores each decompression stop of a dive as a row in DecoStops_tab and manages the list of stops
 * for one dive. DecoStop getters call EnsureLoaded before returning a field, and setters mark the
 * object dirty. doLoad reads the row by ID, and doSave either inserts or updates it. DecoStops
 * limits its rows to one DiveId and builds each entry through CreateNewObject. New ids come from a
 * static counter that LoadMaxId has to seed from the table first. Deleting a stop that has been
 * synchronized queues its handheld id in Delete_tab, so the next export can tell the device to
 * drop it.
 */
using System;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant
{
	///////////////////////////////////////////////////////////////////
	// DecoStop
	//	DecoStop is dissociated from the General Software DiveLog and is 
	//	all handled by Selmerix software.  This keeps track of 
	//	decompression stops occurring in dives.
	//
	//	It records the depth, time and the date of the last update.
	///////////////////////////////////////////////////////////////////
	public class DecoStop : LoadableObject
	{
		/// <summary>
		/// doLoad never reads this column, so the dive id is known only if the constructor or the
		/// setter supplies it.
		/// </summary>
		private int m_diveId;
		public int DiveId 
		{ 
			get 
			{ 
				EnsureLoaded();
				return m_diveId; 
			} 
			set 
			{ 
				isDirty = true; 
				m_diveId = value; 
			} 
		}
		
		private float m_Depth;		
		public float Depth 
		{ 
			get 
			{ 
				EnsureLoaded();
				return m_Depth; 
			} 
			set 
			{ 
				isDirty = true; 
				m_Depth = value; 
			} 
		}

		private int m_Time;		
		public int Time 
		{ 
			get 
			{ 
				EnsureLoaded();
				return m_Time; 
			} 
			set 
			{ 
				isDirty = true; 
				m_Time = value; 
			} 
		}

		private DateTime m_LastUpdated;		
		public DateTime LastUpdated 
		{ 
			get 
			{ 
				EnsureLoaded();
				return m_LastUpdated; 
			} 
			set 
			{ 
				isDirty = true; 
				m_LastUpdated = value; 
			} 
		}
					
		/// <summary>
		/// Leaves every field at its default value and never calls Construct.
		/// </summary>
		public DecoStop() {}

		/// <summary>
		/// The dive id is written straight to the field before Construct, so it does not mark the
		/// object dirty and is already set before any load.
		/// </summary>
		public DecoStop(int stopId, int aDiveId)
		{
			m_diveId = aDiveId;
			Construct(stopId);
		}	
	
    	//////////////////////
    	
        protected override void doLoad()
        {
        	OleDbConnection conn = new OleDbConnection(Connection.logConnection);
        	OleDbDataReader reader = null;
			try
			{
             	conn.Open();
             	// Only Depth, Time and LastUpdated are read; DiveId keeps the value given to the
             	// constructor.
             	string statement = "SELECT Depth, Time, LastUpdated FROM DecoStops_tab WHERE Id=" + this.ID;
             	OleDbCommand cmd = new OleDbCommand(statement, conn);
             	reader = cmd.ExecuteReader();
             
             	// If no row has this Id, the fields keep their earlier values, which are the
             	// defaults for a new object.
             	if (reader.Read()) 
             	{
				    // The stored value is read as a double and narrowed to float; for example, 4.5
				    // stays 4.5.
				    this.m_Depth = (float)Connection.getDouble(reader, 0);
				    this.m_Time = Connection.getInt(reader, 1);
				    this.m_LastUpdated = Connection.getDate(reader, 2);
             	}
             	reader.Close();
             	conn.Close();
       		}
       		catch (Exception e)
       		{
           		// A failed load is only logged, so the caller still gets an object with default
           		// fields.
           		if (reader != null) reader.Close();
           		conn.Close();
           		Log.LogEntry(e.Message, "DecoStop", "doLoad");
       		}
       	}

        protected override void doSave()
        {       
			// isNewObject decides between an INSERT and an UPDATE, so a stop that already has a
			// row is never inserted a second time.
			if (isNewObject) InsertDecoStop();
			else UpdateDecoStop();
       	}
		
		
		private void InsertDecoStop()
		{
			string statement;
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);
			
			try
			{
				conn.Open();

		        // VALUES has no column list, so the order Id, DiveId, Depth, Time, LastUpdated
		        // must match the table's column order.
		        statement = "INSERT INTO DecoStops_tab VALUES("
		         				  + ID
		      					  + ", " + this.DiveId
		      					  + ", " + this.m_Depth.ToString(System.Globalization.CultureInfo.InvariantCulture)
		      					  + ", " + this.m_Time
		      					  + ", '" + Connection.DateString(this.LastUpdated)
		      					  + "')";
		
				OleDbCommand cmd = new OleDbCommand(statement, conn);

		        cmd.ExecuteNonQuery();
		

				conn.Close();
				conn = null;
			}
			catch (Exception e)
			{	
				if (conn != null) conn.Close();
				Log.LogEntry(e.Message, "DecoStop", "InsertDecoStop");
				Console.WriteLine("Error: {0}",e);
			}
		}
		
				
		private void UpdateDecoStop()
		{			
			// Depth, Time and LastUpdated are rewritten, but DiveId is not, so changing DiveId on
			// a saved stop does not move it to another dive.
			string statement = "UPDATE DecoStops_tab dt SET " ;
	       	statement = statement + " dt.Depth=" + this.m_Depth.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", ";
			statement = statement + " dt.Time=" + this.m_Time + ", ";
			statement = statement + " dt.LastUpdated='" + Connection.DateString(this.LastUpdated) + "'" ;		
		    statement = statement + " WHERE dt.Id=" + this.ID;
			
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);
			try
			{
				conn.Open();

				OleDbCommand cmd = new OleDbCommand(statement, conn);

				cmd.ExecuteNonQuery();

				conn.Close();
				conn = null;
			}
			catch (Exception e)
			{	
				if (conn != null) conn.Close();
				Log.LogEntry(e.Message,"DecoStop","UpdateDecoStop");
				Console.WriteLine("Error: {0}",e);
			}
		}		

		
		/// <summary>
		/// Unlike doSave, this stamps LastUpdated in the database with the current time instead of
		/// the field value, and m_LastUpdated is not changed. It returns false only when an
		/// exception is caught.
		/// </summary>
		public bool SaveToDatabase(bool isNew)
		{
			string statement;
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);
			
			try
			{
				conn.Open();

				if (isNew)
		        	statement = "INSERT INTO DecoStops_tab VALUES("
		         				  + ID
		      					  + ", " + m_diveId
		      					  + ", " + m_Depth.ToString(System.Globalization.CultureInfo.InvariantCulture)
		      					  + ", " + m_Time
		      					  + ", '" + Connection.DateString(DateTime.Now)
		      					  + "')";
		      	else
		      		statement = "UPDATE DecoStops_tab SET "
		      						+ "Depth=" + m_Depth.ToString(System.Globalization.CultureInfo.InvariantCulture)
		      						+ ", DecoStops_tab.Time=" + m_Time
		      						+ ", LastUpdated='" + Connection.DateString(DateTime.Now)
		      						+ "' WHERE Id=" + ID;
				
				// Every statement is logged before it runs, including the ones that later fail.
				Log.LogEntry("SQL: " + statement, "DecoStops", "SaveDecoStop");
		      	
				OleDbCommand cmd = new OleDbCommand(statement, conn);

		        cmd.ExecuteNonQuery();

				conn.Close();
			}
			catch (Exception e)
			{	
				conn.Close();
				Log.LogEntry(e.Message, "DecoStop", "SaveToDatabase");
				Console.WriteLine("Error: {0}",e);
				return false;
			}
			
			return true;
		}
		
		
		/// <summary>
		/// Writes the in-memory fields without calling EnsureLoaded. Id -1 keeps this stop's own
		/// ID; any other value replaces it, so passing 57 writes StopId 57.
		/// </summary>
		public bool SaveToXML(int Id, XmlDocument xDoc, XmlNode xDecoStopsNode)
		{
			XmlNode cNode;
			XmlNode iNode;
			
			try
			{
         		cNode = xDoc.CreateNode(XmlNodeType.Element,"decostop",null);	// add header node
         		// The decostop element is attached before its children are built, so an exception
         		// part way through leaves a partial element in the document.
         		xDecoStopsNode.AppendChild(cNode);
	 	 		iNode = xDoc.CreateNode(XmlNodeType.Element,"StopId",null);
	 	 		if (Id == -1) iNode.InnerText = ID.ToString();
	 	 		else iNode.InnerText = Id.ToString();
	 			cNode.AppendChild(iNode);
	 			
      			iNode = xDoc.CreateNode(XmlNodeType.Element,"DiveId",null);
      			iNode.InnerText = m_diveId.ToString();
	 			cNode.AppendChild(iNode);

      			iNode = xDoc.CreateNode(XmlNodeType.Element,"depth",null);
      			iNode.InnerText = m_Depth.ToString();
	 			cNode.AppendChild(iNode);

      			iNode = xDoc.CreateNode(XmlNodeType.Element,"time",null);
      			iNode.InnerText = m_Time.ToString();
	 			cNode.AppendChild(iNode);
	 			
      			iNode = xDoc.CreateNode(XmlNodeType.Element,"LastUpdated",null);
      			// LastUpdated is written through Connection.DateString, the same formatter the SQL
      			// statements use.
      			iNode.InnerText = Connection.DateString(m_LastUpdated);
	 			cNode.AppendChild(iNode);

			}
			catch(Exception e)
			{
				Log.LogEntry(e.Message,"DecoStop","SaveToXML");
				return false;
			}
			
			cNode = null;
			iNode = null;
			
			return true;				
		}
	}

	///////////////////////////////////////////////////////////////////
	// DecoStops
	//	DecoStops is an array of DecoStop.
	//	
	//	Please see DecoStop class for further information.
	///////////////////////////////////////////////////////////////////
    public class DecoStops : LoadableObjectList
    {
    	/// <summary>
    	/// Static, so one counter is shared by every DecoStops list in the process.
    	/// </summary>
    	protected static int maxId = 0;
    	
        public DecoStops()  {}
        
        /// <summary>
        /// Limits the list to DecoStops_tab rows whose DiveId equals diveId, in ascending Id order.
        /// </summary>
        public DecoStops(int diveId) 
        {
            this.TableName = "DecoStops_tab";
            this.IdColumnName = "Id";
            this.OrderByColumnName = "Id";
            this.restricted = true;
            this.RestrictionColumnName = "DiveId";
            this.RestrictionValue = diveId;

            Construct(diveId);
        }

		/// <summary>
		/// Increments first and then returns, so after LoadMaxId finds a highest Id of 41 the next
		/// id is 42. Without LoadMaxId the ids start at 1.
		/// </summary>
		public static int getNextId()
		{
			maxId++;
			return maxId;
		}
		
		public static void LoadMaxId()
		{
            string statement = "SELECT Max(id) FROM DecoStops_tab";
			
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);
			OleDbDataReader reader = null;
			try
			{
				{
					conn.Open();
	       	    	OleDbCommand cmd = new OleDbCommand(statement, conn);
	           		reader = cmd.ExecuteReader();
                    reader.Read();
                    // Max returns NULL on an empty table, so the counter starts at 0 and the first
                    // id handed out is 1.
                    if (reader.IsDBNull(0)) maxId = 0;
                    else maxId = reader.GetInt32(0);
	
	           		reader.Close();
	           		conn.Close();
				}
            }
            catch (Exception e)
			{
				if (reader != null) reader.Close();
				conn.Close();
				Log.LogEntry(e.Message, "DecoStops", "LoadMaxId");
			}
		}

		
		// instantiate deco stop
    	protected override LoadableObject CreateNewObject(int anId)
    	{
    		// Every stop the list creates gets this list's ID as its dive id.
    		return new DecoStop(anId, ID);
    	}
		
		
		/// <summary>
		/// Deletes the stop's row, removes the stop from memory, and, if the stop was mapped to a
		/// handheld record, replaces that mapping with a pending delete.
		/// </summary>
		public void DeleteDecoStop(int stopId)
		{

			DecoStop aDecoStop = null;
			bool isFinished = false;

			// then we have to check for synchronizeation table
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);
			OleDbDataReader reader = null;

			try
			{
				conn.Open();
				
				string statement = "DELETE FROM DecoStops_tab WHERE Id=" + stopId;
				OleDbCommand cmd = new OleDbCommand(statement, conn);
				cmd.ExecuteNonQuery();

				// then we have to remove it from the array; the loop ends at the first match, so
				// removing an element never shifts an index that is still to be visited.
				for (int i=0;!isFinished && i<Count;i++)
				{
					aDecoStop = getDecoStop(i);
					if (aDecoStop.ID == stopId) 
					{
						Remove(aDecoStop);
						aDecoStop = null;
						isFinished = true;
					}
				}

				// see if it is synchronized
				statement = "SELECT COUNT(PocketPC) FROM SynchronizeDecoStops_tab WHERE Desktop=" + stopId;
		  		cmd = new OleDbCommand(statement, conn);
		       	reader = cmd.ExecuteReader();
				reader.Read();
				int records = Connection.getInt(reader,0);
				reader.Close();
				
				if (records > 0)
				{
	  	     	    statement = "SELECT PocketPC FROM SynchronizeDecoStops_tab WHERE Desktop=" + stopId;
			  		cmd = new OleDbCommand(statement, conn);
			       	reader = cmd.ExecuteReader();

					reader.Read();

					// Only the first mapped handheld id is read, even if several mapping rows
					// exist.
					int pid = Connection.getInt(reader,0);
					reader.Close();
					
					statement = "DELETE FROM SynchronizeDecoStops_tab WHERE Desktop=" + stopId;
					Connection.RunStatement(statement);
					
					// For example, desktop stop 12 mapped to handheld record 7 adds the row
					// ('DecoStop', 7), which loadDeleteXML later exports.
					statement = "INSERT INTO Delete_tab VALUES('DecoStop', " + pid + ")";
					Connection.RunStatement(statement);
				}
                conn.Close();
			}
			catch (Exception e)
			{
				if (reader != null) reader.Close();
				conn.Close();
				Log.LogEntry(e.Message, "DecoStops", "DeleteDecoStop");
				Console.WriteLine("Error: {0}",e);
			}

		}
		
		public DecoStop getDecoStop(int i)
		{
			EnsureLoaded();

			// An empty list returns null for any index.
			if (ListContents.Count > 0)
				return (DecoStop)ListContents[i];
			else 
				return null;
		}

		/// <summary>
		/// Linear scan that returns the first stop with a matching ID, or null if none matches.
		/// </summary>
		public DecoStop getIDDecoStop(int id)
		{
			EnsureLoaded();

			int i;
			DecoStop decostop = null;
			
			for(i=0; i<Count; i++)
			{
				decostop = getDecoStop(i);
				if (decostop.ID == id) return decostop;
			}
			
			return null;		
		}
		
		/// <summary>
		/// Copies only Depth and Time into new stops owned by this list's ID, so LastUpdated and
		/// the dive id are not copied. Ids come from getNextId, which has to have been seeded by
		/// LoadMaxId first.
		/// </summary>
		public void Duplicate(DecoStops origStops)
		{
			for (int i=0;i<origStops.Count;i++)
			{
				
				// load object
				DecoStop origStop = origStops.getDecoStop(i);
			
				// save new object
				DecoStop newStop = new DecoStop(-1, this.ID);
				// The constructor receives -1 only as a placeholder; the real id is given here
				// before the values are set and saved.
				newStop.ProvideNewID(DecoStops.getNextId());
				newStop.Depth = origStop.Depth;
				newStop.Time = origStop.Time;
				newStop.Save();
					
				// add to arraylist
				Add(newStop);
			}
		
		}
	} // end of DecoStops Class definition.
}
