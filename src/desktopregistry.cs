/*
 * Reads and writes string settings under one fixed subkey of HKEY_LOCAL_MACHINE. getDAValue
 * returns null and logs when the key or value is missing. setDAValue creates the key if needed and
 * returns false on failure without logging it.
 */
using System;
using Microsoft.Win32;

namespace Selmerix.DiveAssistant
{
	public class DesktopRegistry
	{
		public DesktopRegistry()
		{
		}

		public static string getDAValue(string key)
		{
			RegistryKey rkDADB = null;
			try
			{
		        RegistryKey rkLocal = Registry.LocalMachine;
				// OpenSubKey returns null when the key is absent, so the next line throws, and the
				// catch returns null.
				rkDADB = rkLocal.OpenSubKey("SOFTWARE\\Selmerix\\Dive Assistant");

				return rkDADB.GetValue(key).ToString();
			}
			catch (Exception e)
			{
				Log.LogEntry(e.Message, "DesktopRegistry", "getDAValue");
				return null;
			}
			finally
			{
				if (rkDADB != null)
					rkDADB.Close();
			}
		}

		public static bool setDAValue(string key, string val)
		{
			bool retVal = true;
			RegistryKey rkDADB = null;

			try
			{		
		        RegistryKey rkLocal = Registry.LocalMachine;	
				rkDADB = rkLocal.CreateSubKey("SOFTWARE\\Selmerix\\Dive Assistant");

			
				rkDADB.SetValue(key,val);
				
				return true;
			}
			catch (Exception)
			{
				retVal = false;
			}
			finally
			{
				if (rkDADB != null)
					rkDADB.Close();
			}
			return retVal;
		}
		
		public static void CreateSelmerixRegistry()
		{
	        RegistryKey rkLocal = Registry.LocalMachine;	
			RegistryKey kSelmerix = rkLocal.CreateSubKey("SOFTWARE\\Selmerix\\Dive Assistant");

			kSelmerix.Close();
		}
	}
}
