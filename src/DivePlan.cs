/*
 * Holds the inputs of one planned dive as plain properties, with no loading, saving or checking.
 * Every value except DiveDate is a string, so times, depth, StartPG and EndPG are stored exactly
 * as given and no parsing takes place here.
 */
using System;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for DivePlan.
	/// </summary>
	public class DivePlan
	{
		/// <summary>
		/// Leaves every string null and DiveDate at DateTime.MinValue until they are set.
		/// </summary>
		public DivePlan()
		{
		}
		private string m_startPG;
		public string StartPG 
		{
			get {return m_startPG;}
			set {m_startPG = value;}
		}
		private string m_endPG;
		public string EndPG
		{
			get {return m_endPG;}
			set {m_endPG = value;}
		}
		private string m_bottomTimeMinutes;
		public string BottomTimeMinutes
		{
			get { return m_bottomTimeMinutes;}
			set { m_bottomTimeMinutes = value; }
		}

		private string m_bottomTimeHours;
		public string BottomTimeHours
		{
			get { return m_bottomTimeHours;}
			set { m_bottomTimeHours = value; }
		}


		/// <summary>
		/// SI is held as separate hour and minute strings, the same split used for bottom time,
		/// time in and time out.
		/// </summary>
		private string m_SI_hours;

		public string SIHours
		{
			get { return m_SI_hours;}
			set { m_SI_hours = value; }
		}

		private string m_SI_minutes;


		public string SIMinutes
		{
			get { return m_SI_minutes;}
			set { m_SI_minutes = value; }
		}


		private System.DateTime m_diveDate;
		public DateTime DiveDate
		{
			get { return m_diveDate;}
			set { m_diveDate = value; }
		}

		private string m_timeInHours;
		public string TimeInHours
		{
			get { return m_timeInHours;}
			set { m_timeInHours = value; }
		}

		private string m_timeInMinutes;
		public string TimeInMinutes
		{
			get { return m_timeInMinutes;}
			set { m_timeInMinutes = value; }
		}

		private string m_timeOutHours;
		public string TimeOutHours
		{
			get { return m_timeOutHours;}
			set { m_timeOutHours = value; }
		}

		private string m_timeOutMinutes;
		public string TimeOutMinutes
		{
			get { return m_timeOutMinutes;}
			set { m_timeOutMinutes = value; }
		}


		private string m_depth;
		public string Depth
		{
			get { return m_depth;}
			set { m_depth = value; }
		}


	}
}
