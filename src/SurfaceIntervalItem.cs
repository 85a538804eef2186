/*
 * Holds one cell of a surface-interval table: its row and column indices, the start and end
 * pressure groups, and the start and end times as separate hours and minutes. importItems fills it
 * from an <entry> element, and SaveItems writes it as one SI_tab row.
 */
namespace Selmerix.DiveAssistant
{
    public class SurfaceIntervalItem
    {
        /// <summary>
        /// Row and column are integers parsed from the entry, while the row and column header
        /// classes keep their Pos as text.
        /// </summary>
        private int row;
        private int col;
        private string start_pg;
        private string end_pg;
        private int start_minutes;
        private int start_hours;
        private int end_minutes;
        private int end_hours;

        public SurfaceIntervalItem()
        {
        }

        /// <summary>
        /// Minutes come before hours for both start and end, unlike the XML and SI_tab order, which
        /// put hours first; swapping the arguments raises no error.
        /// </summary>
        public SurfaceIntervalItem(int row, int col, string start_pg, string end_pg, int start_minutes, int start_hours, int end_minutes, int end_hours)
        {
            this.row = row;
            this.col = col;
            this.start_pg = start_pg;
            this.end_pg = end_pg;
            this.start_hours = start_hours;
            this.start_minutes = start_minutes;
            this.end_hours = end_hours;
            this.end_minutes = end_minutes;
        }

        public int Row
        {
            get { return row; }
            set { row = value; }
        }

        public int Column
        {
            get { return col; }
            set { col = value; }
        }

        public string StartPressureGroup
        {
            get { return start_pg; }
            set { start_pg = value; }
        }

        public string EndPressureGroup
        {
            get { return end_pg; }
            set { end_pg = value; }
        }

        public int StartHours
        {
            get { return start_hours; }
            set { start_hours = value; }
        }

        public int StartMinutes
        {
            get { return start_minutes; }
            set { start_minutes = value; }
        }

        public int EndMinutes
        {
            get { return end_minutes; }
            set { end_minutes = value; }
        }

        public int EndHours
        {
            get { return end_hours; }
            set { end_hours = value; }
        }
    }
}
