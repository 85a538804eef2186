/*
 * Appends one line of class, method and message to logs\error.log under formMain.appPath, opening
 * and closing the file on each call.
 */
using System;
using System.IO;

namespace Selmerix.DiveAssistant {
	/// <summary>
	/// Summary description for Log.
	/// </summary>
	public class Log {
		public Log() {
		}

		public static void LogEntry( String msg, String cls, String method ) {
			StreamWriter sw = new StreamWriter( formMain.appPath + "\\logs\\error.log", true );
			sw.WriteLine( cls + " " + method + " " + msg);
			sw.Flush();
			sw.Close();
		}
	}
}
