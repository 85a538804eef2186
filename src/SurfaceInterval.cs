/*
 * Holds a surface interval as separate days, hours and minutes, all starting at zero. Nothing here
 * normalizes them, so 90 minutes stays 90 rather than becoming 1 hour 30.
 */
namespace Selmerix.DiveAssistant
{
    public class SurfaceInterval
    {
        private int days;
        private int hours;
        private int minutes;

        public SurfaceInterval()
        {
            days = 0;
            hours = 0;
            minutes = 0;
        }

        public int Days
        {
            get { return days; }
            set { days = value; }
        }

        public int Hours
        {
            get { return hours; }
            set { hours = value; }
        }

        public int Minutes
        {
            get { return minutes; }
            set { minutes = value; }
        }
    }
}
