/*
 * Holds one row of a decompression table as text: its position, value, depth and repetitive group.
 * Values are stored as given with no checks, and all start null.
 */
namespace Selmerix.DiveAssistant
{
	public class DecoRow
	{
		private string m_pos;
		private string m_value;
		private string m_depth;
		private string m_rg;
		
		public DecoRow()
		{
		}

		public string Pos
		{
			get
			{
				return m_pos;
			}
			set
			{
				m_pos = value;
			}
		}

		public string RepetitiveGroup
		{
			get
			{
				return m_rg;
			}
			set
			{
				m_rg = value;
			}
		}

		public string Value
		{
			get
			{
				return m_value;
			}
			set
			{
				m_value = value;
			}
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
	}
}
