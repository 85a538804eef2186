/*
 * Plain holder pairing an integer position with a group string; it has no behaviour beyond its two
 * properties.
 */
namespace Selmerix.DiveAssistant
{
	public class RepetitiveGroup
	{
		private int m_position;
		private string m_group;

		public RepetitiveGroup()
		{
			// empty constructor
		}
		public int Position
		{
			get { return(m_position);}
			set	{ m_position = value;}
		}
		public string Group
		{
			get { return(m_group);}
			set	{ m_group = value;}
		}
	}
}
