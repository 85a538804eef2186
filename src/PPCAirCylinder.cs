/*
 * Carries one cylinder's record for a dive, exchanged with the handheld device: owner, cylinder
 * id, tank size, start and end pressure, and the O2, N2 and He shares. Every measured value is
 * kept as the text it arrived as, so nothing here checks or converts units.
 */
using System;

namespace Selmerix.DiveAssistant
{
	public class PPCAirCylinder
	{
		private string m_username;
		private int m_Cylinder;
		private int diveId;
		private string m_tanksize;
		private string m_pressureStart;
		private string m_pressureEnd;
		private string m_O2;
		private string m_N2;
		private string m_He;
		private int m_diveId;
		private DateTime m_LastUpdated;
		
		public PPCAirCylinder()
		{
		}
		/// <summary>
		/// Stores each argument as given; the diveId argument is what the DiveId property later
		/// returns.
		/// </summary>
		public PPCAirCylinder(string username, int CylinderId, int diveId, string tanksize, string pressureStart, string pressureEnd, string O2, string N2, string He)
		{
			m_username = username;
			m_Cylinder = CylinderId;
			m_diveId = diveId;
			m_tanksize = tanksize;
			m_pressureStart = pressureStart;
			m_pressureEnd = pressureEnd;
			m_O2 = O2;
			m_N2 = N2;
			m_He = He;
		}
		public int Cylinder
		{
			get
			{
				return m_Cylinder;
			}
			set
			{
				m_Cylinder = value;
			}
		}
		public int DiveId
		{
			get
			{
				return m_diveId;
			}
			set
			{
				m_diveId = value;
			}
		}
		public string Username
		{
			get
			{
				return m_username;
			}
			set
			{
				m_username = value;
			}
		}
		public string TankSize
		{
			get
			{
				return m_tanksize;
			}
			set
			{
				m_tanksize = value;
			}
		}
		public string PressureStart
		{
			get
			{
				return m_pressureStart;
			}
			set
			{
				m_pressureStart = value;
			}
		}
		public string PressureEnd
		{
			get
			{
				return m_pressureEnd;
			}
			set
			{
				m_pressureEnd = value;
			}
		}
		public string O2
		{
			get
			{
				return m_O2;
			}
			set
			{
				m_O2 = value;
			}
		}
		public string N2
		{
			get
			{
				return m_N2;
			}
			set
			{
				m_N2 = value;
			}
		}
		public string He
		{
			get
			{
				return m_He;
			}
			set
			{
				m_He = value;
			}
		}
	}
}
