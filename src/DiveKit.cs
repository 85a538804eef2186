/*
 * Holds one piece of a diver's equipment as a lazily loaded record. Each getter calls EnsureLoaded
 * before returning its field, each setter sets isDirty, and doLoad fills the fields from the
 * single DiveKit_tab row chosen by ID. Writes go through one of two paths: doSave picks INSERT or
 * UPDATE by isNewObject, while SaveToDatabase takes that choice from its argument and stamps
 * LastUpdated with the current time. SaveToXML appends the same fields as child elements of a kit
 * node for export. Strings pass through Connection.SQLFix and dates through Connection.DateString
 * before they are placed in SQL text.
 */
using System;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for DiveKit.
	/// </summary>
	public class DiveKit : LoadableObject
	{
		protected string  mType;
		protected string  mBrand;
		protected DateTime  mServiceDate;
		protected string  mModel;
		protected string  mSerialNo;
		protected string  mDescription;
		protected string  mLocation;
		protected DateTime  mPurchaseDate;
		protected DateTime  mLastUpdated;
		protected int diverId;
		/// <summary>
		/// Service history for this kit. It is built in CompleteConstruction from the kit's ID, not
		/// read in doLoad.
		/// </summary>
		protected KitServiceHistories  KitHistories;

		public DiveKit()
		{
			InitVariables();
		}

		/// <summary>
		/// KitId selects the DiveKit_tab row that doLoad reads. aDiverID is stored here directly
		/// because doLoad's SELECT does not read the diver column.
		/// </summary>
		public DiveKit( int KitId, int aDiverID)
		{
			diverId = aDiverID;
			Construct (KitId);
			InitVariables();
		}

		/// <summary>
		/// Gives every string an empty value and every date the current time. This way SaveToXML's
		/// ToString calls and the SQL builders get non-null input even for a kit whose row was
		/// never read.
		/// </summary>
		private void InitVariables()
		{
			mType = "";
			mBrand = "";
			mServiceDate = DateTime.Now;
			mModel = "";
			mSerialNo = "";
			mDescription = "";
			mLocation = "";
			mPurchaseDate = DateTime.Now;
			mLastUpdated = DateTime.Now;
		}

		public int DiverID 
		{
			get 
			{
				EnsureLoaded();
				return diverId;
			}
			set 
			{
				isDirty = true;
				diverId = value;
			}
		}

		public string type 
		{
			get 
			{
				EnsureLoaded();
				return mType;
			}
			set 
			{
				isDirty = true;
				mType = value;
			}
		}

		public string brand 
		{
			get 
			{
				EnsureLoaded();
				return mBrand;
			}
			set 
			{
				isDirty = true;
				mBrand = value;
			}
		}

		public DateTime serviceDate 
		{
			get 
			{
				EnsureLoaded();
				return mServiceDate;
			}
			set 
			{
				isDirty = true;
				mServiceDate = value;
			}
		}

		public string model 
		{
			get 
			{
				EnsureLoaded();
				return mModel;
			}
			set 
			{
				isDirty = true;
				mModel = value;
			}
		}

		public string serialNo 
		{
			get 
			{
				EnsureLoaded();
				return mSerialNo;
			}
			set 
			{
				isDirty = true;
				mSerialNo = value;
			}
		}

		public string description 
		{
			get 
			{
				EnsureLoaded();
				return mDescription;
			}
			set 
			{
				isDirty = true;
				mDescription = value;
			}
		}

		public DateTime purchaseDate 
		{
			get 
			{
				EnsureLoaded();
				return mPurchaseDate;
			}
			set 
			{
				isDirty = true;
				mPurchaseDate = value;
			}
		}

		public DateTime LastUpdated
		{
			get 
			{
				EnsureLoaded();
				return mLastUpdated;
			}
			set 
			{
				isDirty = true;
				mLastUpdated = value;
			}
		}

        /// <summary>
        /// The base work runs first, then KitHistories is built from the current ID, so the
        /// histories follow whatever ID the object holds at that point.
        /// </summary>
        protected override void CompleteConstruction()
		{
			base.CompleteConstruction ();
			KitHistories = new KitServiceHistories(ID);
		}

		protected override void doLoad() 
		{
			OleDbConnection myConnection = null;
			try
			{
				string sql;
				OleDbCommand	myCommand;
				OleDbDataReader myReader;
				
				// The column order in this SELECT fixes the reader indexes 0 to 7 used below.
				// Adding or reordering a column means renumbering every getString and getDate
				// call.
				sql = "SELECT Type, Brand, ServiceDate, Model, SerialNo, Description, PurchaseDate, LastUpdated";
				sql = sql + " FROM DiveKit_tab WHERE Id=" + ID;
				myConnection = new OleDbConnection(Connection.logConnection);
				myConnection.Open();
				myCommand = new OleDbCommand(sql, myConnection);
				myReader = myCommand.ExecuteReader();
				
				// Only the first matching row is read. If none matches, the fields keep the values
				// from InitVariables or from earlier setters.
				if(myReader.Read()) 
				{
					mType = Connection.getString(myReader, 0);
					mBrand = Connection.getString(myReader, 1);
					mServiceDate = Connection.getDate(myReader, 2);
					mModel = Connection.getString(myReader, 3);
					mSerialNo = Connection.getString(myReader, 4);
					mDescription = Connection.getString(myReader, 5);
					mPurchaseDate = Connection.getDate(myReader, 6);
					mLastUpdated = Connection.getDate(myReader, 7);
				}

				myReader.Close();
				myConnection.Close();
			}
			catch(Exception ex)
			{
                Log.LogEntry( ex.Message, "DiveKit", "doLoad");
			}
			finally
			{
				if (myConnection != null)
					myConnection.Close();
			}
		
		}

		/// <summary>
		/// Returns the list built in CompleteConstruction; it is null if that method has not run.
		/// </summary>
		public KitServiceHistories KitServiceHistories()
		{
			return KitHistories;
		}

		protected override void doSave() 
		{
			// The base save runs first. The branch below then depends on isNewObject, so a kit
			// that is not flagged new takes the UPDATE path, and that UPDATE matches no row if the
			// ID was never inserted.
			base.doSave();
			if (isNewObject)
				InsertDiveKit();
			else
				UpdateDiveKit();
		}

		private void InsertDiveKit() 
		{
			OleDbConnection myConnection = null;
			try
			{
				string sql;
				OleDbCommand myCommand;
				
				// VALUES is positional, so this order is assumed to match the table: Id, diver,
				// Type, Brand, ServiceDate, Model, SerialNo, Description, PurchaseDate,
				// LastUpdated.
				sql = "INSERT INTO DiveKit_tab VALUES(" + ID + ", " + diverId + ", '" + 
					Connection.SQLFix(mType) + 
					"', '" + Connection.SQLFix(mBrand) + 
					"', ' " + Connection.DateString(mServiceDate) + 
					"', '" + Connection.SQLFix(mModel) + 
					"', '" + Connection.SQLFix(mSerialNo) + 
					"', '" + Connection.SQLFix(mDescription) + 
					"', '" + Connection.DateString(mPurchaseDate) + 
					"', '" + Connection.DateString(LastUpdated) + "')";
					
				myConnection = new OleDbConnection(Connection.logConnection);
				myConnection.Open();
				myCommand = new OleDbCommand(sql, myConnection);
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch(Exception ex)
			{
                // The log records only the two ids; the full exception text goes to the console.
                Log.LogEntry( "ID:" + ID + " DiverId:" + diverId, "DiveKit", "InsertDiveKit");
				Console.WriteLine("Error: {0}", ex.ToString());
				throw;
			}
			finally
			{
				if (myConnection != null)
					myConnection.Close();
			}
		}

		private void UpdateDiveKit() 
		{
			string sql;
			// Reads the backing fields directly, so it writes whatever is in memory without
			// triggering a load. Only LastUpdated goes through its property, which calls
			// EnsureLoaded.
			sql = "UPDATE DiveKit_tab SET Type='" + Connection.SQLFix(mType) + "', ";
			sql = sql + " Brand='" + Connection.SQLFix(mBrand) + "', ";
			sql = sql + " ServiceDate='" + Connection.DateString(mServiceDate) + "', ";
			sql = sql + " Model='" + Connection.SQLFix(mModel) + "', ";
			sql = sql + " SerialNo='" + Connection.SQLFix(mSerialNo) + "', ";
			sql = sql + " Description='" + Connection.SQLFix(mDescription) + "', ";
			sql = sql + " LastUpdated='" + Connection.DateString(LastUpdated) + "' ";
			sql = sql + "WHERE Id=" + ID;

			OleDbConnection myConnection = null;
			try
			{
				OleDbCommand myCommand;
				
				myConnection = new OleDbConnection(Connection.logConnection);
				myConnection.Open();
				myCommand = new OleDbCommand(sql, myConnection);
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch(Exception ex)
			{
                Log.LogEntry( "ID:" + ID + " DiverId:" + diverId, "DiveKit", "UpdateDiveKit");
				Console.WriteLine("Error: {0}", ex.ToString());
				throw;
			}
			finally
			{
				if (myConnection != null)
					myConnection.Close();
			}
		}

		/// <summary>
		/// The caller chooses INSERT or UPDATE through isNew instead of isNewObject. Both
		/// statements write DateTime.Now as LastUpdated, while mLastUpdated in memory stays
		/// unchanged. Returns false on any exception and true otherwise.
		/// </summary>
		public bool SaveToDatabase(bool isNew)
		{
			string sql;
			OleDbConnection myConnection;
			myConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				OleDbCommand myCommand;
				myConnection.Open();

				if(isNew)
				{
					sql = "INSERT INTO DiveKit_tab VALUES(" + 
						ID + ", " + diverId + ", '" + 
						Connection.SQLFix(mType) + "', '" + 
						Connection.SQLFix(mBrand) + "', '" + Connection.DateString(mServiceDate) + "', '" + 
						Connection.SQLFix(mModel) + "', '" + Connection.SQLFix(mSerialNo) + "', '" + 
						Connection.SQLFix(mDescription) + "', '" + Connection.DateString(purchaseDate) + "', '" + 
						Connection.DateString( DateTime.Now) + "')";
				}
				else
				{
					sql = "UPDATE DiveKit_tab SET Type='" + Connection.SQLFix(mType) + "', Brand='" + Connection.SQLFix(mBrand) + 
						"', ServiceDate='" + Connection.DateString(mServiceDate) + "', Model='" + Connection.SQLFix(mModel) + 
						"', SerialNo='" + Connection.SQLFix(mSerialNo) + 
						"', Description='" + Connection.SQLFix(mDescription) + 
						"', PurchaseDate='" + Connection.DateString(mPurchaseDate) +  
						"', LastUpdated='" + Connection.DateString( DateTime.Now) + 
						"' WHERE Id=" + ID;
				}
				
				// The complete SQL text is written to the log before it runs.
				Log.LogEntry ( "SQL: " + sql, "Kit", "SaveToDatabase");

				myCommand = new OleDbCommand(sql, myConnection);
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch(Exception ex)
			{
                Log.LogEntry( "ID:" + ID + " DiverId:" + diverId, "DiveKit", "SaveToDatabase");
				Console.WriteLine("Error: {0}", ex.ToString());
				myConnection.Close();
				return false;
			}
			
			return true; 
		}

		/// <summary>
		/// An Id of -1 exports the kit's own ID as KitId; any other value replaces it, so
		/// SaveToXML(12, ...) writes 12 whatever ID is. EnsureLoaded runs first so the fields hold
		/// stored values rather than defaults.
		/// </summary>
		public bool SaveToXML(int Id, XmlDocument xDoc, XmlNode xKitTypesNode)
		{
			try
			{
				EnsureLoaded();
				XmlNode rootNode, mainNode;
				rootNode = xDoc.CreateNode(XmlNodeType.Element, "kit", null);
				// The kit element is attached to the parent before its children are built. An
				// exception partway through therefore leaves a partly filled kit element in xDoc.
				xKitTypesNode.AppendChild(rootNode);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "KitId", null);
				if( Id == -1)
					mainNode.InnerText = ID.ToString();
				else
					mainNode.InnerText = Id.ToString();

				rootNode.AppendChild(mainNode);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "DiverId", null);
				mainNode.InnerText = diverId.ToString();
				rootNode.AppendChild(mainNode);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "Type", null);
				mainNode.InnerText = mType.ToString();
				rootNode.AppendChild(mainNode);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "Brand", null);
				mainNode.InnerText = mBrand.ToString();
				rootNode.AppendChild(mainNode);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "ServiceDate", null);
				// Dates use the same Connection.DateString format as the SQL statements.
				mainNode.InnerText = Connection.DateString(mServiceDate);
				rootNode.AppendChild(mainNode);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "Model", null);
				mainNode.InnerText = mModel.ToString();
				rootNode.AppendChild(mainNode);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "SerialNo", null);
				mainNode.InnerText = mSerialNo.ToString();
				rootNode.AppendChild(mainNode);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "Description", null);
				mainNode.InnerText = mDescription.ToString();
				rootNode.AppendChild(mainNode);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "PurchaseDate", null);
				mainNode.InnerText = Connection.DateString(mPurchaseDate);
				rootNode.AppendChild(mainNode);

				mainNode = xDoc.CreateNode(XmlNodeType.Element, "LastUpdated", null);
				mainNode.InnerText = Connection.DateString(mLastUpdated);
				rootNode.AppendChild(mainNode);
			}
			catch(Exception ex)
			{
                // Logs the ID, the diver id and the full exception, then reports failure through
                // the false result.
                Log.LogEntry( "ID:" + ID + " DiverID:" + DiverID + " " + ex.ToString(), "DiveKit", "SaveToXML");
				string exceptionMessage;
				exceptionMessage = ex.ToString();
				return false;
			}
            return true; 
		}
	}
}
