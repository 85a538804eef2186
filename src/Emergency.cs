/*
 * Holds one diver's medical, next-of-kin and insurance details and moves them between the
 * Emergency_tab table, the LoadableObject base and an XML export. Property getters call
 * EnsureLoaded before returning a field, and setters only store the value and set isDirty. doLoad
 * fills the fields through loadEmergency, which also sets isNewObject when the diver has no row,
 * and doSave then picks insertEmergency or updateEmergency from that flag. SaveToDatabase is a
 * separate path where the caller picks insert or update and gets a bool back instead of an
 * exception. SaveToXML appends the fields as child elements of a node the caller supplies.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
	public class Emergency : LoadableObject
	{

		/// <summary>
		/// Set from this.ID by loadEmergency whether or not a row exists. updateEmergency and the
		/// update branch of SaveToDatabase use it in their WHERE clause, so changing it through the
		/// DiverId setter changes which row an update writes.
		/// </summary>
		protected int	   mDiverId;		// Diver Id of medical record
		protected string   mBloodType;		// Users Blood Type
		protected string   mAllergies;		// Allergies
		protected string   mCondition;		// Medical Conditions
        protected string   mContactName;	// Next of kin
		protected string   mContactPhone;	// Next of kin
		protected string   mInsuranceCompany; // Insurance Company
		protected string   mInsurancePolicy;  // Insurance Company Policy
		protected string   mInsurancePhone;	// Insurance Company Phone number
		protected string   mInsuranceContact; // Insurance Company Contact
		protected string   mInsuranceAddress; // Insurance Company Address
		protected DateTime mInsuranceStart;   // Insurance Policy Start date
		protected DateTime mInsuranceEnd;	// Insurance Policy End date
		protected string   mInsuranceEmail;	// Insurance Company email
		/// <summary>
		/// updateEmergency and insertEmergency write this value through the LastUpdated property,
		/// but SaveToDatabase writes the current time to the column instead and leaves this field
		/// unchanged.
		/// </summary>
		protected DateTime mLastUpdated;		// last updated

		// Constructors
		public Emergency() {}
		/// <summary>
		/// The id goes to Construct in the base class. An object built with the parameterless
		/// constructor keeps null strings and DateTime.MinValue dates until they are set or loaded,
		/// and SaveToXML returns false on such an object because it calls ToString on each string
		/// field.
		/// </summary>
		public Emergency(int aDiverID) { Construct(aDiverID); }

		// public properties
		public int DiverId
		{
			// Every property here follows one pattern: the getter calls EnsureLoaded before
			// reading the field, while the setter writes the field and sets isDirty without
			// loading first.
			get { EnsureLoaded();return mDiverId; }
			set { isDirty = true; mDiverId = value; }
		}

		public string BloodType
		{
			get { EnsureLoaded();return mBloodType; }
			set { isDirty = true; mBloodType = value; }
		}

		public string Allergies
		{
			get { EnsureLoaded();return mAllergies; }
			set { isDirty = true; mAllergies = value; }
		}

		public string Condition
		{
			get { EnsureLoaded();return mCondition; }
			set { isDirty = true; mCondition = value; }
		}

		public string ContactName
		{
			get { EnsureLoaded();return mContactName; }
			set { isDirty = true; mContactName = value; }
		}

		public string ContactPhone
		{
			get { EnsureLoaded();return mContactPhone; }
			set { isDirty = true; mContactPhone = value; }
		}
		
		public string InsuranceCompany
		{
			get { EnsureLoaded();return mInsuranceCompany; }
			set { isDirty = true; mInsuranceCompany = value; }
		}

		public string InsurancePolicy
		{
			get { EnsureLoaded();return mInsurancePolicy; }
			set { isDirty = true; mInsurancePolicy = value; }
		}

		public string InsurancePhone
		{
			get { EnsureLoaded();return mInsurancePhone; }
			set { isDirty = true; mInsurancePhone = value; }
		}

		public string InsuranceContact
		{
			get { EnsureLoaded();return mInsuranceContact; }
			set { isDirty = true; mInsuranceContact = value; }
		}

		public string InsuranceAddress
		{
			get { EnsureLoaded();return mInsuranceAddress; }
			set { isDirty = true; mInsuranceAddress = value; }
		}

		public DateTime InsuranceStart
		{
			get { EnsureLoaded();return mInsuranceStart; }
			set { isDirty = true; mInsuranceStart = value; }
		}

		public DateTime InsuranceEnd
		{
			get { EnsureLoaded();return mInsuranceEnd; }
			set { isDirty = true; mInsuranceEnd = value; }
		}
		
		public string InsuranceEmail
		{
			get { EnsureLoaded();return mInsuranceEmail; }
			set { isDirty = true; mInsuranceEmail = value; }
		}

		public DateTime LastUpdated
		{
			get { EnsureLoaded();return mLastUpdated; }
			set { isDirty = true; mLastUpdated = value; }
		}

		// private methods
		protected override void doLoad()
		{
			loadEmergency();
		}

		protected override void doSave()
		{
			// The choice depends on the state left by the last load. insertEmergency writes
			// this.ID as the key, while updateEmergency matches on mDiverId.
			if (this.isNewObject)
				insertEmergency();
			else
				updateEmergency();
		}

		private void updateEmergency()
		{
			// Every text field passes through Connection.SQLFix before being placed between single
			// quotes, and every date passes through Connection.DateString. LastUpdated is read
			// through its property, so EnsureLoaded runs while the statement is being built.
			string sqlString = "UPDATE Emergency_tab SET Medical_BloodType='" + Connection.SQLFix(mBloodType) + "', " +
							   "Medical_Allergies='" + Connection.SQLFix(mAllergies) + "', " +
							   "Medical_Condition='" + Connection.SQLFix(mCondition) + "', " +
							   "Contact_Name='" + Connection.SQLFix(mContactName) + "', " +
							   "Contact_Phone='" + Connection.SQLFix(mContactPhone) + "', " +
							   "Insurance_Company='" + Connection.SQLFix(mInsuranceCompany) + "', " +
							   "Insurance_Policy='" + Connection.SQLFix(mInsurancePolicy) + "', " +
							   "Insurance_Phone='" + Connection.SQLFix(mInsurancePhone) + "', " +
							   "InsuranceContact='" + Connection.SQLFix(mInsuranceContact) + "', " +
							   "InsuranceAddress='" + Connection.SQLFix(mInsuranceAddress) + "', " +
							   "InsuranceEmail='" + Connection.SQLFix(mInsuranceEmail) + "', " +
							   "InsuranceStart='" + Connection.DateString(mInsuranceStart) + "', " +
							   "InsuranceEnd='" + Connection.DateString(mInsuranceEnd) + "', " +
							   "LastUpdated='" + Connection.DateString(this.LastUpdated) + "' " +
							   "WHERE DiverId=" + mDiverId;

			// create the db connection
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);
			
			// Errors are written to the console and rethrown, so a failed update reaches the
			// caller of doSave. The finally block closes the connection when an exception skipped
			// the close inside try, and Close on an already closed OleDbConnection does nothing.
			try
			{
				conn.Open();
				OleDbCommand command = new OleDbCommand(sqlString, conn);
				command.ExecuteNonQuery();
				conn.Close();
			}
			catch(Exception ex)
			{
				System.Console.WriteLine("Error: {0}", ex.ToString());
				throw;
			}
			finally
			{
				conn.Close();
			}
		}

		private void insertEmergency()
		{
			// VALUES has no column list, so the fifteen values must stay in the table's column
			// order: the id first, then the eleven text fields, then the two insurance dates and
			// LastUpdated.
			string sqlString = "INSERT INTO Emergency_tab VALUES('" + this.ID + "', '" + 
							   Connection.SQLFix(mBloodType) + "', '" + 
							   Connection.SQLFix(mAllergies) + "', '" +
							   Connection.SQLFix(mCondition) + "', '" +
							   Connection.SQLFix(mContactName) + "', '" +
							   Connection.SQLFix(mContactPhone) + "', '" +
							   Connection.SQLFix(mInsuranceCompany) + "', '" +
							   Connection.SQLFix(mInsurancePolicy) + "', '" +
							   Connection.SQLFix(mInsurancePhone) + "', '" +
							   Connection.SQLFix(mInsuranceContact) + "', '" +
							   Connection.SQLFix(mInsuranceAddress) + "', '" +
							   Connection.SQLFix(mInsuranceEmail) + "', '" +
							   Connection.DateString(mInsuranceStart) + "', '" +
							   Connection.DateString(mInsuranceEnd) + "', '" +
							   Connection.DateString(this.LastUpdated) + "')";

			
			// create the db connection
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);
			
			try
			{
				conn.Open();
				OleDbCommand command = new OleDbCommand(sqlString, conn);
				command.ExecuteNonQuery();
				conn.Close();
			}
			catch(Exception ex)
			{
				// Unlike updateEmergency, the failure is also written through Log.LogEntry with
				// the object's ID before it is rethrown.
				Log.LogEntry("ID:" + this.ID + " Exception:" + ex.Message, "Emergency", "insertEmergency");
				System.Console.WriteLine("Error: {0}", ex.ToString());
				throw;
			}
			finally
			{
				conn.Close();
			}
		}

		private void loadEmergency()
		{
			// The column order in this SELECT fixes the ordinals 0 to 13 read below, so adding or
			// moving a column means renumbering every getString and getDate call.
			string sqlString = "SELECT Medical_BloodType, Medical_Allergies, Medical_Condition, Contact_Name, " +
							   "Contact_Phone, Insurance_Company, Insurance_Policy, Insurance_Phone, " +
							   "InsuranceContact, InsuranceAddress, InsuranceEmail, InsuranceStart, " +
							   "InsuranceEnd, LastUpdated " +
							   "FROM Emergency_tab WHERE DiverId=" + this.ID;
			OleDbDataReader rdr = null;

			// create the db connection
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);
			
			try
			{
				conn.Open();
				OleDbCommand command = new OleDbCommand(sqlString, conn);
				rdr = command.ExecuteReader();
			
				// mDiverId is taken from this.ID before checking for a row, so it matches the id
				// even when no row exists and the other fields keep their previous values.
				mDiverId = this.ID;
				// Only the first matching row is read; any further rows with the same DiverId are
				// ignored.
				if (rdr.Read())
				{
				mBloodType = Connection.getString(rdr, 0);
				mAllergies = Connection.getString(rdr, 1);
				mCondition = Connection.getString(rdr, 2);
				mContactName = Connection.getString(rdr, 3);
				mContactPhone= Connection.getString(rdr, 4);
				mInsuranceCompany = Connection.getString(rdr, 5);
				mInsurancePolicy = Connection.getString(rdr, 6);
				mInsurancePhone = Connection.getString(rdr, 7);
				mInsuranceContact = Connection.getString(rdr, 8);
				mInsuranceAddress = Connection.getString(rdr, 9);
				mInsuranceEmail = Connection.getString(rdr, 10);
				mInsuranceStart = Connection.getDate(rdr, 11);
				mInsuranceEnd = Connection.getDate(rdr, 12);
				mLastUpdated = Connection.getDate(rdr, 13);
				}
				// A diver without a row, such as one the handheld sent without emergency details,
				// gets one inserted by the next Save.
				else
					isNewObject = true;
				
				rdr.Close();
				conn.Close();
			}
			catch(Exception ex)
			{
				// Load errors are logged and not rethrown, so the caller gets back an object whose
				// fields keep whatever they held before. On this path the method does not set
				// isNewObject.
				Log.LogEntry("ID:" + this.ID + " Exception:" + ex.Message, "Emergency", "loadEmergency");
				System.Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				// rdr stays null if Open or ExecuteReader threw, hence the check; closing a reader
				// that the try block already closed is allowed.
				if (rdr != null)
					rdr.Close();
				conn.Close();
			}
		}

		/// <summary>
		/// Writes the current fields directly, with isNew from the caller choosing INSERT or UPDATE
		/// in place of isNewObject. It stamps LastUpdated with DateTime.Now inside the statement,
		/// and after logging any error it returns false rather than throwing, so callers must check
		/// the result.
		/// </summary>
		public bool SaveToDatabase(bool isNew)
		{
			string sqlString;

			// create the db connection
			OleDbConnection conn = new OleDbConnection(Connection.logConnection);
			
			try
			{
				conn.Open();

				if (isNew)
				{
					// The insert takes its key from the DiverId property, which calls
					// EnsureLoaded, and writes it without quotes; the update branch below matches
					// on mDiverId directly.
					sqlString = "INSERT INTO Emergency_tab VALUES(" +
						DiverId + ",'" +
						Connection.SQLFix(mBloodType) + "', '" + 
						Connection.SQLFix(mAllergies) + "', '" +
						Connection.SQLFix(mCondition) + "', '" +
						Connection.SQLFix(mContactName) + "', '" +
						Connection.SQLFix(mContactPhone) + "', '" +
						Connection.SQLFix(mInsuranceCompany) + "', '" +
						Connection.SQLFix(mInsurancePolicy) + "', '" +
						Connection.SQLFix(mInsurancePhone) + "', '" +
						Connection.SQLFix(mInsuranceContact) + "', '" +
						Connection.SQLFix(mInsuranceAddress) + "', '" +
						Connection.SQLFix(mInsuranceEmail) + "', '" +
						Connection.DateString(mInsuranceStart) + "', '" +
						Connection.DateString(mInsuranceEnd) + "', '" +
						Connection.DateString(System.DateTime.Now) + "')";
				}
				else
				{
					sqlString = "UPDATE Emergency_tab SET Medical_BloodType='" + Connection.SQLFix(mBloodType) + "', " +
						        "Medical_Allergies='" + Connection.SQLFix(mAllergies) + "', " +
						        "Medical_Condition='" + Connection.SQLFix(mCondition) + "', " +
						        "Contact_Name='" + Connection.SQLFix(mContactName) + "', " +
						        "Contact_Phone='" + Connection.SQLFix(mContactPhone) + "', " +
						        "Insurance_Company='" + Connection.SQLFix(mInsuranceCompany) + "', " +
						        "Insurance_Policy='" + Connection.SQLFix(mInsurancePolicy) + "', " +
						        "Insurance_Phone='" + Connection.SQLFix(mInsurancePhone) + "', " +
						        "InsuranceContact='" + Connection.SQLFix(mInsuranceContact) + "', " +
						        "InsuranceAddress='" + Connection.SQLFix(mInsuranceAddress) + "', " +
						        "InsuranceEmail='" + Connection.SQLFix(mInsuranceEmail) + "', " +
						        "InsuranceStart='" + Connection.DateString(mInsuranceStart) + "', " +
						        "InsuranceEnd='" + Connection.DateString(mInsuranceEnd) + "', " +
						        "LastUpdated='" + Connection.DateString(System.DateTime.Now) + "' " +
						        "WHERE DiverId=" + mDiverId;
				}

				// The complete SQL text is logged before it runs, so a failing statement can be
				// found in the log next to its exception entry.
				Log.LogEntry("SQL: " + sqlString, "Users", "LoadUsers");

				OleDbCommand command = new OleDbCommand(sqlString, conn);
				command.ExecuteNonQuery();
				conn.Close();
			}
			catch(Exception ex)
			{
				Log.LogEntry("ID:" + this.ID + " Exception:" + ex.Message, "Emergency", "loadEmergency");
				System.Console.WriteLine("Error: {0}", ex.ToString());

				return false;
			}
			finally
			{
				conn.Close();
			}

			// Return success
			return true;
		}

		/// <summary>
		/// Builds one emergency element with fifteen child elements and appends it to
		/// xEmergenciesNode. The id element takes the diverId argument, not mDiverId. Fields are
		/// read directly without EnsureLoaded, so the object must already be loaded. A null text
		/// field makes ToString throw, which is logged and returns false.
		/// </summary>
		public bool SaveToXML(int diverId, XmlDocument xDoc, XmlNode xEmergenciesNode)
		{
			XmlElement xEmergency;
			XmlElement xEmergencyEntry;

			try
			{
				// Create element for individual emergency
				xEmergency = xDoc.CreateElement("emergency");

				// Create new nodes
				xEmergencyEntry = xDoc.CreateElement("id");
				xEmergencyEntry.InnerText = diverId.ToString();
				xEmergency.AppendChild(xEmergencyEntry);

				xEmergencyEntry = xDoc.CreateElement("blood_type");
				xEmergencyEntry.InnerText = mBloodType.ToString();
				xEmergency.AppendChild(xEmergencyEntry);

				xEmergencyEntry = xDoc.CreateElement("allergies");
				xEmergencyEntry.InnerText = mAllergies.ToString();
				xEmergency.AppendChild(xEmergencyEntry);

				xEmergencyEntry = xDoc.CreateElement("condition");
				xEmergencyEntry.InnerText = mCondition.ToString();
				xEmergency.AppendChild(xEmergencyEntry);

				xEmergencyEntry = xDoc.CreateElement("contact_name");
				xEmergencyEntry.InnerText = mContactName.ToString();
				xEmergency.AppendChild(xEmergencyEntry);

				xEmergencyEntry = xDoc.CreateElement("contact_phone");
				xEmergencyEntry.InnerText = mContactPhone.ToString();
				xEmergency.AppendChild(xEmergencyEntry);

				xEmergencyEntry = xDoc.CreateElement("insurance_company");
				xEmergencyEntry.InnerText = mInsuranceCompany.ToString();
				xEmergency.AppendChild(xEmergencyEntry);

				xEmergencyEntry = xDoc.CreateElement("insurance_policy");
				xEmergencyEntry.InnerText = mInsurancePolicy.ToString();
				xEmergency.AppendChild(xEmergencyEntry);

				xEmergencyEntry = xDoc.CreateElement("insurance_phone");
				xEmergencyEntry.InnerText = mInsurancePhone.ToString();
				xEmergency.AppendChild(xEmergencyEntry);

				xEmergencyEntry = xDoc.CreateElement("insurance_contact");
				xEmergencyEntry.InnerText = mInsuranceContact.ToString();
				xEmergency.AppendChild(xEmergencyEntry);

				xEmergencyEntry = xDoc.CreateElement("insurance_address");
				xEmergencyEntry.InnerText = mInsuranceAddress.ToString();
				xEmergency.AppendChild(xEmergencyEntry);

				xEmergencyEntry = xDoc.CreateElement("insurance_email");
				xEmergencyEntry.InnerText = mInsuranceEmail.ToString();
				xEmergency.AppendChild(xEmergencyEntry);

				xEmergencyEntry = xDoc.CreateElement("insurance_start");
				// Dates use Connection.DateString, the same conversion the SQL statements use, so
				// the XML and the database statements carry dates in one format.
				xEmergencyEntry.InnerText = Connection.DateString(mInsuranceStart);
				xEmergency.AppendChild(xEmergencyEntry);

				xEmergencyEntry = xDoc.CreateElement("insurance_end");
				xEmergencyEntry.InnerText = Connection.DateString(mInsuranceEnd);
				xEmergency.AppendChild(xEmergencyEntry);

				xEmergencyEntry = xDoc.CreateElement("lastupdated");
				xEmergencyEntry.InnerText = Connection.DateString(mLastUpdated);
				xEmergency.AppendChild(xEmergencyEntry);

				// Appended only once complete, so a failure leaves no partial element.
				xEmergenciesNode.AppendChild(xEmergency);
			}
			catch(Exception ex)
			{
				Log.LogEntry("ID:" + this.ID + " Exception:" + ex.Message, "Emergency", "SaveToXML");
				return false;
			}

			// Set all the varaibles to null
			xEmergency = null;
			xEmergencyEntry = null;

			// Return success
			return true;
		}

	}
}
