/*
 * Holds one diver qualification row from DiverQualification_tab and moves it between the database,
 * the object and XML. The LoadableObject base drives reads through doLoad and writes through
 * doSave, where isNewObject picks InsertQualification or UpdateQualification. Every property
 * getter calls EnsureLoaded before returning its field, and every setter sets isDirty.
 * SaveToDatabase is a second write path: the caller picks insert or update, and it returns false
 * on error instead of rethrowing. SaveToXML appends one diver_qualification element under a
 * qualifications node the caller supplies.
 */
namespace Selmerix.DiveAssistant
{
	using System;
	using System.Xml;
	using System.Data.OleDb;

	/// <summary>
	/// Summary description for Qualification.
	/// </summary>
	public class Qualification : LoadableObject
	{
		/// <summary>
		/// The owning diver comes only from the constructors or the setter; the SELECT in doLoad
		/// does not read diverId, so loading leaves it as it was passed.
		/// </summary>
		protected int m_DiverId;
		/// <summary>
		/// doLoad copies ID into this field, but every SQL statement and the XML default use ID, so
		/// changing it through the setter does not change which row is written.
		/// </summary>
		protected int mQualificationId;
		protected string mOrganisation;
		protected string mQualification;
		/// <summary>
		/// Filled from QualifyingDate, the column that Qualifications uses to order a diver's list.
		/// </summary>
		protected DateTime dQualificationDate;
		protected string mQualificationNo;
		protected string mInstructor;
		protected string m_DiveCentre;
		protected string m_Comments;
		/// <summary>
		/// Stored and written whether or not m_Expires is set, so it keeps a value even when the
		/// qualification does not expire.
		/// </summary>
		protected DateTime m_ExpiryDate;
		protected bool m_Expires;
		/// <summary>
		/// InsertQualification and UpdateQualification write DateTime.Now to the column without
		/// touching this field, so it holds the loaded value until the next load; SaveToDatabase
		/// instead writes this field's value.
		/// </summary>
		protected DateTime mLastUpdated;

		public Qualification()
		{
		}
		/* Used when we are creating a new object */
		public Qualification(int aDiverID)
		{
			m_DiverId = aDiverID;
			// Passing -1 to Construct marks a record that does not exist in the table yet, as
			// opposed to the loading constructor below, which passes a real id.
			Construct(-1);
		}
		/* Used when we are loading an already existing object */
		public Qualification(int QualificationId, int aDiverID)
		{
			m_DiverId = aDiverID;
			Construct(QualificationId);
		}
		// Used by LoadableObject to get from the database
		protected override void doLoad()
		{
			// ID is a number, so it is concatenated directly; only the one matching row is read.
			string	cmd	= "SELECT Organisation, Qualification, QualifyingDate, QualificationNo, Instructor, DiveCentre, Comments, Expires, ExpiryDate, LastUpdated FROM DiverQualification_tab WHERE QualificationId="+ this.ID + " ORDER BY QualifyingDate";
			// Set before the query runs, so it holds ID even if the query then fails.
			mQualificationId = this.ID;

			OleDbConnection oCn = new OleDbConnection(Connection.logConnection);
			try
			{
				oCn.Open();
				OleDbCommand oCmd = new OleDbCommand(cmd, oCn);
				OleDbDataReader r = oCmd.ExecuteReader();

				// When no row matches, every field keeps its default value (null strings,
				// DateTime.MinValue, false) and no error is raised.
				if (r.Read())
				{
					mOrganisation = Connection.getString(r, 0);
					mQualification = Connection.getString(r, 1);
					dQualificationDate = Connection.getDate(r, 2);
					mQualificationNo = Connection.getString(r, 3);
					mInstructor = Connection.getString(r, 4);
					m_DiveCentre = Connection.getString(r, 5);
					m_Comments = Connection.getString(r, 6);
					m_Expires = Connection.getBool(r, 7);
					m_ExpiryDate = Connection.getDate(r, 8);
					mLastUpdated = Connection.getDate(r, 9);
				}

				// The reader is closed before its connection; the finally block closes the
				// connection again, which covers the error path as well.
				r.Close();
				oCn.Close();
			}
			catch(Exception ex)
			{
				// Load errors are logged and swallowed, so a failed load looks the same to callers
				// as a missing row.
				Log.LogEntry("ID:" + ID + " Exception:" + ex.Message , "Qualification", "doLoad");
			}
			finally
			{
				oCn.Close();
			}
		}
		protected override void doSave()
		{
			// The base step runs first, and the new-or-existing decision is then made on
			// isNewObject.
			base.doSave ();
			if (isNewObject)
				InsertQualification();
			else
				UpdateQualification();
		}

		private void InsertQualification()
		{
			// VALUES is positional, so the table's column order must be: id, diver id,
			// organisation, qualification, date, number, instructor, centre, comments, expires as
			// an int, expiry date, last updated. String fields pass through SQLFix and dates
			// through DateString before being quoted.
			string cmd	= "INSERT INTO DiverQualification_tab VALUES("+ ID + ", " + m_DiverId + ", '" + Connection.SQLFix(mOrganisation) +
				"', '" + Connection.SQLFix(mQualification) + "', '" + Connection.DateString(dQualificationDate) + 
				"', '" + Connection.SQLFix(mQualificationNo) + "', '" + Connection.SQLFix(mInstructor) + 
				"', '" + Connection.SQLFix(m_DiveCentre) + "', '" + Connection.SQLFix(m_Comments) +
				"', " + Connection.Bool2Int(m_Expires) + ", '" + Connection.DateString(ExpiryDate) + 
				"', '" + Connection.DateString(DateTime.Now) + "')";

			OleDbConnection oCn = new OleDbConnection(Connection.logConnection);
			try
			{
				oCn.Open();
				OleDbCommand oCmd = new OleDbCommand(cmd, oCn);
				oCmd.ExecuteNonQuery();

				oCn.Close();
			}
			catch(Exception e)
			{
				Log.LogEntry("ID:" + ID + " Exception:" + e.Message , "Qualification", "InsertQualification");
				Console.WriteLine("Error: {0}", e.ToString());
				// Rethrown after logging, so a failed insert reaches whoever called the save.
				throw;
			}
			finally
			{
				oCn.Close();
			}

		}

		private void UpdateQualification()
		{
			// The WHERE uses ID and there is no diverId in the SET list, so moving an existing
			// qualification to another diver is not stored by this path.
			string cmd	= "UPDATE DiverQualification_tab SET Organisation='" + Connection.SQLFix(mOrganisation) +
				"', Qualification='" + Connection.SQLFix(mQualification) + "', QualifyingDate='" + Connection.DateString(dQualificationDate) + 
				"', QualificationNo='" + Connection.SQLFix(mQualificationNo) + "', Instructor='" + Connection.SQLFix(mInstructor) + 
				"', DiveCentre='" + Connection.SQLFix(m_DiveCentre) + "', Comments='" + Connection.SQLFix(m_Comments) +
				"', Expires=" + Connection.Bool2Int(Expires) + ", ExpiryDate='" + Connection.DateString(m_ExpiryDate) + 
				"', LastUpdated='" + Connection.DateString(DateTime.Now) +
				"' WHERE qualificationId=" + ID;

			OleDbConnection oCn = new OleDbConnection(Connection.logConnection);
			try
			{
				oCn.Open();
				OleDbCommand oCmd = new OleDbCommand(cmd, oCn);
				oCmd.ExecuteNonQuery();

				oCn.Close();
			}
			catch(Exception e)
			{
				Log.LogEntry("ID:" + ID + " Exception:" + e.Message , "Qualification", "UpdateQualification");
				Console.WriteLine("Error: {0}", e.ToString());
				// As with insert, the failure is logged and then passed on to the caller.
				throw;
			}
			finally
			{
				oCn.Close();
			}
		}

		/// <summary>
		/// All the properties below follow one pattern: the getter ensures the record is loaded,
		/// and the setter stores the value and marks the object dirty so that a later save writes
		/// it.
		/// </summary>
		public int DiverId
		{
			get
			{
				EnsureLoaded();
				return m_DiverId;
			}
			set
			{
				isDirty = true;
				m_DiverId = value;
			}
		}
		public int QualificationId
		{
			get
			{
				EnsureLoaded();
				return mQualificationId;
			}
			set
			{
				isDirty = true;
				mQualificationId = value;
			}
		}
		public string Organisation
		{
			get
			{
				EnsureLoaded();
				return mOrganisation;
			}
			set
			{
				isDirty = true;
				mOrganisation = value;
			}
		}
		public string QualificationName
		{
			get
			{
				EnsureLoaded();
				return mQualification;
			}
			set
			{
				isDirty = true;
				mQualification = value;
			}
		}
		public DateTime QualificationDate
		{
			get
			{
				EnsureLoaded();
				return dQualificationDate;
			}
			set
			{
				isDirty = true;
				dQualificationDate = value;
			}
		}
		public string QualificationNo
		{
			get
			{
				EnsureLoaded();
				return mQualificationNo;
			}
			set
			{
				isDirty = true;
				mQualificationNo = value;
			}
		}

		public string Instructor
		{
			get
			{
				EnsureLoaded();
				return mInstructor;
			}
			set
			{
				isDirty = true;
				mInstructor = value;
			}
		}

		public DateTime ExpiryDate
		{
			get
			{
				EnsureLoaded();
				return m_ExpiryDate;
			}
			set
			{
				isDirty = true;
				m_ExpiryDate = value;
			}
		}
		public bool Expires
		{
			get
			{
				EnsureLoaded();
				return m_Expires;
			}
			set
			{
				isDirty = true;
				m_Expires = value;
			}
		}
		public string Comments
		{
			get
			{
				EnsureLoaded();
				return m_Comments;
			}
			set
			{
				isDirty = true;
				m_Comments = value;
			}
		}
		public string DiveCentre
		{
			get
			{
				EnsureLoaded();
				return m_DiveCentre;
			}
			set
			{
				isDirty = true;
				m_DiveCentre = value;
			}
		}

		public DateTime LastUpdated
		{
			get {
				EnsureLoaded();
				return mLastUpdated;
				}
			set {
				isDirty = true;
				mLastUpdated = value;
				}
		}
	
		/// <summary>
		/// isNew selects the INSERT or the UPDATE; unlike doSave, this ignores isNewObject and
		/// returns false on any error instead of throwing.
		/// </summary>
		public bool SaveToDatabase(bool isNew)			
		{
			// get database and save it.
			OleDbConnection oCn = new OleDbConnection(Connection.logConnection);

			try
			{
				oCn.Open();

				string cmd;

				if (isNew == true)
				{
					// Same column order as InsertQualification, but Expires is written as the
					// bool's ToString text and LastUpdated comes from the property instead of the
					// current time.
					cmd	= "INSERT INTO DiverQualification_tab VALUES("+ ID + ", " + m_DiverId + ", '" + Connection.SQLFix(mOrganisation) +
						"', '" + Connection.SQLFix(mQualification) + "', '" + Connection.DateString(dQualificationDate) + 
						"', '" + Connection.SQLFix(mQualificationNo) + "', '" + Connection.SQLFix(mInstructor) + 
						"', '" + Connection.SQLFix(m_DiveCentre) + "', '" + Connection.SQLFix(m_Comments) +
						"', " + m_Expires.ToString() + ", '" + Connection.DateString(m_ExpiryDate) + 
						"', '" + Connection.DateString(LastUpdated) + "')";
				}
				else
				{
					cmd	= "UPDATE DiverQualification_tab SET Organisation='" + Connection.SQLFix(mOrganisation) +
						"', Qualification='" + Connection.SQLFix(mQualification) + "', QualifyingDate='" + Connection.DateString(dQualificationDate) + 
						"', QualificationNo='" + Connection.SQLFix(mQualificationNo) + "', Instructor='" + Connection.SQLFix(mInstructor) + 
						"', DiveCentre='" + Connection.SQLFix(m_DiveCentre) + "', Comments='" + Connection.SQLFix(m_Comments) +
						"', Expires=" + m_Expires.ToString() + ", ExpiryDate='" + Connection.DateString(m_ExpiryDate) + 
						"', LastUpdated='" + Connection.DateString(LastUpdated) +
						"' WHERE qualificationId=" + ID;
				}


				// The full SQL text is written to the log before it runs.
				Log.LogEntry("SQL: " + cmd , "Locations", "SaveLocation");

				OleDbCommand oCmd = new OleDbCommand(cmd, oCn);
				oCmd.ExecuteNonQuery();

				oCn.Close();
			}
			catch(Exception e)
			{
				Log.LogEntry("ID:" + ID + " Exception:" + e.Message , "Qualification", "SaveToDatabase");
				Console.WriteLine("Error: {0}", e.ToString());
				return (false);
			}
			finally
			{
				oCn.Close();
			}

			return (true);
		}

		// we are expecting an XML object which has been pre-loaded with the
		// <qualifications> tag appended.
		public bool SaveToXML(int Id, XmlDocument xDoc, XmlNode xQualificationsNode)
		{
			// Loads the fields first so the XML reflects the stored row.
			EnsureLoaded();
			XmlNode xNode, xChildNode;

			try
			{
				xNode = xDoc.CreateNode(XmlNodeType.Element, "diver_qualification", null);
			
				xChildNode = xDoc.CreateNode(XmlNodeType.Element, "qualificationId", null);
				if (Id == -1)
					xChildNode.InnerText = ID.ToString();
				else
					xChildNode.InnerText = Id.ToString();

				xNode.AppendChild(xChildNode);

				xChildNode = xDoc.CreateNode(XmlNodeType.Element, "diverid", null);
				xChildNode.InnerText = m_DiverId.ToString();

				xNode.AppendChild(xChildNode);

				xChildNode = xDoc.CreateNode(XmlNodeType.Element, "organisation", null);
				// ToString on a null string field throws; the catch then returns false, and
				// nothing reaches the parent node because the append happens last.
				xChildNode.InnerText = mOrganisation.ToString();

				xNode.AppendChild(xChildNode);

				xChildNode = xDoc.CreateNode(XmlNodeType.Element, "qualification", null);
				xChildNode.InnerText = mQualification.ToString();

				xNode.AppendChild(xChildNode);

				xChildNode = xDoc.CreateNode(XmlNodeType.Element, "qualification_date", null);
				xChildNode.InnerText = Connection.DateString(dQualificationDate);

				xNode.AppendChild(xChildNode);

				xChildNode = xDoc.CreateNode(XmlNodeType.Element, "qualificationNo", null);
				xChildNode.InnerText = mQualificationNo.ToString();

				xNode.AppendChild(xChildNode);

				xChildNode = xDoc.CreateNode(XmlNodeType.Element, "instructor", null);
				xChildNode.InnerText = mInstructor.ToString();

				xNode.AppendChild(xChildNode);

				xChildNode = xDoc.CreateNode(XmlNodeType.Element, "divecentre", null);
				xChildNode.InnerText = m_DiveCentre.ToString();

				xNode.AppendChild(xChildNode);

				xChildNode = xDoc.CreateNode(XmlNodeType.Element, "comments", null);
				xChildNode.InnerText = m_Comments.ToString();

				xNode.AppendChild(xChildNode);

				xChildNode = xDoc.CreateNode(XmlNodeType.Element, "expires", null);
				xChildNode.InnerText = m_Expires.ToString();

				xNode.AppendChild(xChildNode);

				xChildNode = xDoc.CreateNode(XmlNodeType.Element, "ExpiryDate", null);
				xChildNode.InnerText = Connection.DateString(m_ExpiryDate);

				xNode.AppendChild(xChildNode);

				xChildNode = xDoc.CreateNode(XmlNodeType.Element, "LastUpdated", null);
				xChildNode.InnerText = Connection.DateString(mLastUpdated);

				xNode.AppendChild(xChildNode);

				// The element is attached only after all of its children are built, so a failure
				// partway through leaves the parent node unchanged.
				xQualificationsNode.AppendChild(xNode);
			}
			catch(Exception e)
			{
				Log.LogEntry("ID:" + ID + " Exception:" + e.Message , "Qualification", "SaveToXML");
				return (false);
			}
			xNode = null;
			xChildNode = null;
		
			return (true);
		}
	}
}
