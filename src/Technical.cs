/*
 * Plain holder for a technical gas entry, with O2, N2 and He mix values, a type and a last-updated
 * time; it has no database access and no checks on its values.
 */
using System;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant {
	/// <summary>
	/// A Technical Gas page
	/// </summary>
	public class Technical {
		private string m_mixO2;
		private string m_mixN2;
		private string m_mixHe;
		private string m_type;
		private DateTime m_LastUpdated;

		public Technical() {
		}

		public string MixO2 {
			get { return m_mixO2; }
			set { m_mixO2 = value; }
		}

		public string MixN2 {
			get { return m_mixN2; }
			set { m_mixN2 = value; }
		}

		public string MixHe {
			get { return m_mixHe; }
			set { m_mixHe = value; }
		}

		public string Type {
			get { return m_type; }
			set { m_type = value; }
		}

		public DateTime LastUpdated {
			get { return m_LastUpdated; }
			set { m_LastUpdated = value; }
		}
	}
}
