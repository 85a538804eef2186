/*
 * Holds one column header of a surface-interval table, with position and value kept as the raw
 * text of a <column> element's pos and value children.
 */
namespace Selmerix.DiveAssistant
{
    public class SurfaceIntervalColumn
    {
        private string m_pos;
        private string m_value;

        public SurfaceIntervalColumn()
        {
        }

        public string Pos
        {
            get { return m_pos; }
            set { m_pos = value; }
        }

        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
