/*
 * Holds a single depth of a decompression table as text.
 */
namespace Selmerix.DiveAssistant
{
	public class DecoDepth
	{
		private string m_depth;
		
		public DecoDepth()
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
	}
}
