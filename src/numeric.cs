/*
 * Turns text into a double or int without ever throwing. Any parse failure, null included, returns
 * 0, so bad input looks the same as "0".
 */
using System;

namespace Selmerix.DiveAssistant {
	/// <summary>
	/// Summary description for Numeric.
	/// </summary>
	public class Numeric
	{
		public Numeric() {}
		public static double toDouble( string dString ) {
			double ret=0.0;
            try {
                // Parses with the current culture's number format.
                ret = Double.Parse(dString);
            }
            catch (Exception) { 
            // ignore the errors
            }
			return ret;
		}

		public static int toInt( string dString ) {
			int ret=0;
			try {
				ret = Int32.Parse(dString);
			}
            catch (Exception) { 
            // ignore the errors
            }
			return ret;
		}
	} // class Numeric
}
