/*
 * Holds one buddy row from BuddyList_tab and reads it only when a property getter first needs it,
 * through EnsureLoaded and doLoad. Setters mark the object dirty, and the base Save then calls
 * doSave, which inserts a new buddy and updates an existing one. SaveToDatabase is a separate path
 * where the caller picks insert or update and gets a success flag; it does not touch the dirty or
 * new flags. SaveToXML appends a buddy element, and ImportBuddy copies names and an id from a
 * handheld buddy.
 */
using System;
using System.Xml;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
	//	Buddy
	//
	//	Buddy object manages the data for a single bvuddy
	public class Buddy : LoadableObject
	{
		#region Variables
		/// <summary>
		/// Set only by the constructor or the DiverId setter; doLoad does not read the DiverId
		/// column, so the value given at construction is kept.
		/// </summary>
		protected int			mDiverId;

		protected string		mFirstName;
		protected string		mLastName;
		protected string		mDives;
		protected string		mType;
		protected string		mOrganisation;
		protected string		mQualification;
		protected string		mMembershipNumber;
		protected DateTime		mLastUpdated;
		#endregion

		public Buddy(int buddyId, int aDiverID)
		{
			mDiverId = aDiverID;
			// A buddyId below zero makes this a new buddy, so getters never query the database for
			// it and the first Save inserts it.
			Construct(buddyId);
		}
		
		#region Get data
		
		// Load the buddy data from the database
		protected override void doLoad()
		{					
			OleDbConnection conn = null;
			OleDbCommand command;
			OleDbDataReader reader;

			// read the buddy data from the database
			string SQL = "SELECT FirstName, LastName, Organisation, Qualification, MembershipNumber, LastUpdated" + " FROM BuddyList_tab WHERE id=" + ID;
			
			// Type is not selected, so mType stays null unless set through the Type property.
			try 
			{
				conn = new OleDbConnection(Connection.logConnection);
				conn.Open(); // open the database
		
				command = new OleDbCommand(SQL, conn);
				// When no row has this id, the fields keep their current values and no error is
				// raised.
				reader = command.ExecuteReader();

				// read the buddy from the database into this object
				if(reader.Read()) 
				{
					mFirstName = Connection.getString(reader, 0);
					mLastName = Connection.getString(reader, 1);
					mOrganisation = Connection.getString(reader, 2);
					mQualification = Connection.getString(reader, 3);
					mMembershipNumber = Connection.getString(reader, 4);
					mLastUpdated = Connection.getDate(reader, 5);
				}

				// clean up
				reader.Close();
				conn.Close();

			} 
			catch(Exception e) 
			{
				// Errors are only logged; EnsureLoaded still marks the object loaded afterwards,
				// so the query is not retried.
				Log.LogEntry(e.Message, "Buddy", "doLoad");
			}
			finally
			{
				if(conn != null) conn.Close();
			}
		}
		#endregion

		#region SaveData
		protected override void doSave()
		{
			// isNewObject is true for an id below zero until a Save completes, or as set through
			// ProvideID.
			if( this.isNewObject ) InsertBuddy();
			else UpdateBuddy();
		}

		private void InsertBuddy()
		{
			OleDbConnection conn = null;
			try 
			{				
				// Type, Buddy and oid are always written as 'USER', 1 and 'U'. Text values pass
				// through Connection.SQLFix before being placed between quotes, and the id written
				// is the object's current ID.
				string SQL = "INSERT INTO BuddyList_tab (id, DiverId, FirstName, LastName, Type, Buddy, oid, Organisation, Qualification, MembershipNumber, LastUpdated) " + 
					"VALUES(" + this.ID + ", " + this.mDiverId + ", '" + 
					Connection.SQLFix(this.mFirstName) + "', '" + Connection.SQLFix(this.mLastName) + "', 'USER', 1, 'U', '" +
					Connection.SQLFix(this.mOrganisation) + "', '" + Connection.SQLFix(this.mQualification) + "', '" + Connection.SQLFix(this.mMembershipNumber) + "', '" + Connection.DateString(this.LastUpdated) + "')";
			
				// Open the database
				conn = new OleDbConnection(Connection.logConnection);
				conn.Open();
			
				// Execute the com,mand
				OleDbCommand command = new OleDbCommand(SQL, conn);
				command.ExecuteNonQuery();
			
			
				// Close the database
				conn.Close();
			} 
			catch(Exception e) 
			{
				// Rethrown, so Save keeps the buddy new and the next Save inserts it again.
				Log.LogEntry(e.Message, "Buddy", "InsertBuddy");
				Console.WriteLine("Error: {0}", e.ToString());
				throw;
			}
			finally
			{
				if(conn != null) conn.Close();
			}
		}

		private void UpdateBuddy()
		{
			OleDbConnection conn = null;
			try 
			{				
				// The update matches on Id only and leaves DiverId and Type unchanged.
				string SQL = "UPDATE BuddyList_tab SET FirstName='" + Connection.SQLFix(this.mFirstName)  + "', LastName='" + Connection.SQLFix(this.mLastName)  +
					"', Organisation='" + Connection.SQLFix(this.mOrganisation) + "', Qualification='" + Connection.SQLFix(this.mQualification) + "', MembershipNumber='" + Connection.SQLFix(this.mMembershipNumber) +
					"', LastUpdated='" + Connection.DateString(this.LastUpdated) +
					"' WHERE Id=" + this.ID;
			
				// Open the database
				conn = new OleDbConnection(Connection.logConnection);
				conn.Open();
			
				// Execute the com,mand
				OleDbCommand command = new OleDbCommand(SQL, conn);
				command.ExecuteNonQuery();
			
			
				// Close the database
				conn.Close();
			} 
			catch(Exception e) 
			{
				Log.LogEntry(e.Message, "Buddy", "UpdateBuddy");
				Console.WriteLine("Error: {0}", e.ToString());
			}
			finally
			{
				if(conn != null) conn.Close();
			}
		}

		// SaveToDatabase()
		//
		//	Save buddy to the database
		public bool SaveToDatabase(bool isNew)
		{
			string SQL;
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);
			try 
			{                 
				// Open the database
				conn.Open();
			
				OleDbCommand command;
				// If the buddy is new then insert otherwise  update
				if(isNew)
				{
					// Unlike InsertBuddy, this insert stamps LastUpdated with the current time
					// instead of the object's LastUpdated value.
					SQL = "INSERT INTO BuddyList_tab (id, DiverId, FirstName, LastName, Type, Buddy, oid, Organisation, Qualification, MembershipNumber, LastUpdated) " + 
						"VALUES(" + this.ID + ", " + this.mDiverId + ", '" + 
						Connection.SQLFix(this.mFirstName) + "', '" + Connection.SQLFix(this.mLastName) + "', 'USER', 1, 'U', '" +
						Connection.SQLFix(this.mOrganisation) + "', '" + Connection.SQLFix(this.mQualification) + "', '" + Connection.SQLFix(this.mMembershipNumber) +
						"', '" + Connection.DateString(System.DateTime.Now) + "')";
				} 
				else
				{
					// The update writes the object's LastUpdated as it stands, so the stored time
					// moves only if the property was set before saving.
					SQL = "UPDATE BuddyList_tab SET FirstName='" + Connection.SQLFix(this.mFirstName)  + "', LastName='" + Connection.SQLFix(this.mLastName)  +
						"', Organisation='" + Connection.SQLFix(this.mOrganisation) + "', Qualification='" + Connection.SQLFix(this.mQualification) + "', MembershipNumber='" + Connection.SQLFix(this.mMembershipNumber) +
						"', LastUpdated='" + Connection.DateString(this.LastUpdated) +
						"' WHERE Id=" + this.ID;
				}

				// write log
				Log.LogEntry("SQL: "+SQL , "Buddies", "SaveBuddy");

				// Execute the com,mand
				command = new OleDbCommand(SQL, conn);
				command.ExecuteNonQuery();
		        
	 			// Close the database
				conn.Close();
			} 
			catch(Exception e) 
			{
				Log.LogEntry(e.Message, "Buddy", "SaveToDatabase");
				Console.WriteLine("Error: {0}", e.ToString());
                return false;
			}
			finally
			{
				conn.Close();
			}
			return true;
		}
		
		// SaveToXML()
		//
		// Save this buddy to an XML document
		public bool SaveToXML(int Id, XmlDocument xDoc, XmlNode xDiversNode)
		{
			XmlNode	buddynode;
			XmlNode	datanode;

			try 
			{                
				buddynode = xDoc.CreateNode(System.Xml.XmlNodeType.Element, "buddy", null);
				xDiversNode.AppendChild(buddynode);

				datanode = xDoc.CreateNode(XmlNodeType.Element, "buddy_id",null);
				// -1 means write this buddy's own ID; any other value, such as 5, is written as
				// buddy_id instead.
				if(Id == -1)
				{
					datanode.InnerText = this.ID.ToString();
				}
				else
				{
					datanode.InnerText = Id.ToString();
				}
				buddynode.AppendChild(datanode);

				datanode = xDoc.CreateNode(XmlNodeType.Element, "diver_id",null);
				// Reading DiverId and the name properties calls EnsureLoaded, so exporting an
				// unloaded buddy queries the database first.
				datanode.InnerText = this.DiverId.ToString();
				buddynode.AppendChild(datanode);

				datanode = xDoc.CreateNode(XmlNodeType.Element, "first_name",null);
				// firstName and lastName use ToString, which throws on null, so the method returns
				// false and leaves a partly filled buddy element. The three fields below fall back
				// to an empty string instead.
				datanode.InnerText = firstName.ToString();
				buddynode.AppendChild(datanode);
				
				datanode = xDoc.CreateNode(XmlNodeType.Element, "last_name",null);
				datanode.InnerText = lastName.ToString();
				buddynode.AppendChild(datanode);

				datanode = xDoc.CreateNode(XmlNodeType.Element, "organisation",null);
				datanode.InnerText = Organisation ?? "";
				buddynode.AppendChild(datanode);

				datanode = xDoc.CreateNode(XmlNodeType.Element, "qualification",null);
				datanode.InnerText = Qualification ?? "";
				buddynode.AppendChild(datanode);

				datanode = xDoc.CreateNode(XmlNodeType.Element, "membershipnumber",null);
				datanode.InnerText = MembershipNumber ?? "";
				buddynode.AppendChild(datanode);
				
				datanode = xDoc.CreateNode(XmlNodeType.Element, "lastupdated",null);
				// LastUpdated is written with DateTime.ToString in the current culture's format,
				// not with Connection.DateString.
				datanode.InnerText = LastUpdated.ToString();
				buddynode.AppendChild(datanode);
			}
			catch(Exception e)
			{
				Log.LogEntry(e.Message, "Buddy", "SaveToXml");

				return false;
			}

			// clean up
			buddynode	= null;
			datanode = null;

			return true;
		}
		#endregion


		#region Accessors
		public int DiverId 
		{
			// Getters load the row on first use; setters only store the value and mark the object
			// dirty, without loading.
			get{    EnsureLoaded(); return mDiverId; }
			set{  isDirty = true;  mDiverId = value;}
		}

		// Property - First Name
		public string firstName 
		{
			get { EnsureLoaded();  return mFirstName;     }
			set { isDirty = true; mFirstName = value;   }
		}

		// Property - Last Name
		public string lastName
		{
			get { EnsureLoaded();  return mLastName;     }
			set { isDirty = true; mLastName = value;   }
		}

		public string Organisation
		{
			get { EnsureLoaded();  return mOrganisation;     }
			set { isDirty = true; mOrganisation = value;   }
		}
				
		public string Qualification
		{
			get { EnsureLoaded();  return mQualification;     }
			set { isDirty = true; mQualification = value;   }
		}

		public string MembershipNumber
		{
			get { EnsureLoaded();  return mMembershipNumber;     }
			set { isDirty = true; mMembershipNumber = value;   }
		}

		public string Type
		{
			get { EnsureLoaded();  return mType;     }
			set { isDirty = true; mType = value;   }
		}

		public DateTime LastUpdated
		{
			get { EnsureLoaded();  return mLastUpdated;     }
			set { isDirty = true; mLastUpdated = value;   }
		}

		// Copy the names and id from a Pocket PC buddy
		public void ImportBuddy(PPCBuddy aBuddy, int id)
		{
			// Fields and ID are assigned directly, so the object is not marked dirty, IdChanged is
			// not called, and its new flag is unchanged.
			mFirstName = aBuddy.FirstName;
			mLastName = aBuddy.LastName;
			ID = id;
		}
		#endregion
	}
}
