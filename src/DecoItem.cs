/*
 * Holds one cell of a decompression table as text: its depth, row and column, a time, a stop depth
 * and a stop time. All six values are strings stored and returned as given, with no conversion,
 * and a new instance leaves them all null.
 */
namespace Selmerix.DiveAssistant
{
	public class DecoItem
	{
		private string m_depth;
		private string m_row;
		private string m_col;
		private string m_time;
		private string m_stopdepth;
		private string m_stoptime;

		public DecoItem()
		{
		}

		public string Depth
		{
			get
			{
				return m_depth;
			}
		    set
			{
				m_depth = value;
			}
		}

		public string Row
		{
			get
			{
				return m_row;
			}
			set
			{
				m_row = value;
			}
		}
		
		public string Column
		{
			get
			{
				return m_col;
			}
			set
			{
				m_col = value;
			}
		}
		
		public string Time
		{
			get
			{
				return m_time;
			}
			set
			{
				m_time = value;
			}
		}

		public string StopDepth
		{
			get
			{
				return m_stopdepth;
			}
			set
			{
				m_stopdepth = value;
			}
		}
		
		public string StopTime
		{
			get
			{
				return m_stoptime;
			}
			set
			{
				m_stoptime = value;
			}
		}
	}
}
