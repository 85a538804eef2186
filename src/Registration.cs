/*
 * Keeps the registration state of this installation in a LocalMachine registry subkey: a generated
 * unique id, a registered name and a registration code. Load must run before isRegistered, because
 * CheckRegCode parses m_uniqueId. Load creates and stores the unique id the first time and reads
 * the name and code. Register writes a new name and code to both the fields and the registry. A
 * code is accepted when it equals the unique id plus the number CalculateRegCode derives from the
 * name.
 */
namespace Selmerix.DiveAssistant
{
	using System;
	using Microsoft.Win32;

	public class Registration
	{
		private string m_uniqueId;
		private string m_regCode;
		private string m_regName;

		public Registration()
		{
		}
		public bool isRegistered()
		{
			return CheckRegCode(m_regCode, m_regName);
		}
		public string RegName
		{
			get 
			{
				return(m_regName);
			}
		}
		public string RegCode
		{
			get
			{
				return(m_regCode);
			}
		}

		public void Register(string userName, string regCode)
		{
			m_regName = userName;
			SetRegName(userName);

			m_regCode = regCode;
			SetRegCode (regCode);
		}

		public string UniqueId
		{
			get 
			{
				return (m_uniqueId);
			}
		}

		public void Load ()
		{
			// lets see if there is a unique number
			string number = getUniqueNumber();
			// GetValue returns null for a missing value, which is taken to mean no id has been
			// created yet; the result of storing it is not checked.
			if (number == null)
			{
				number = CreateUniqueNumber(100000);
				SetUniqueNumber(number);
			}
			m_uniqueId = number;
			// and load the user name and regcode
			m_regName = getRegName();
			m_regCode = getRegCode();
		}

		
		/// <summary>
		/// Returns false when the key cannot be opened for writing or the write fails; OpenSubKey
		/// returning null makes SetValue throw and lands in the catch.
		/// </summary>
		private bool SetRegName (string regName)
		{
			bool r = true;
			try
			{
				RegistryKey localMachine = Registry.LocalMachine;
				RegistryKey diveAssistant = localMachine.OpenSubKey("SOFTWARE\\Selmerix\\Dive Assistant", true);

				diveAssistant.SetValue("regName", regName);
			}
			catch (Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message , "Registration", "SetRegName");
				r = false;
			}
			return (r);
		}
		private bool SetRegCode(string regCode)
		{
			bool r = true;
			try
			{
				RegistryKey localMachine = Registry.LocalMachine;
				RegistryKey diveAssistant = localMachine.OpenSubKey("SOFTWARE\\Selmerix\\Dive Assistant", true);

				diveAssistant.SetValue("regCode", regCode);
			}
			catch
			{
				r = false;
			}
			return (r);
		}
		private bool SetUniqueNumber(string uid)
		{
			bool r = true;
			try
			{
				RegistryKey localMachine = Registry.LocalMachine;
				RegistryKey diveAssistant = localMachine.OpenSubKey("SOFTWARE\\Selmerix\\Dive Assistant", true);

				diveAssistant.SetValue("uniqueId", uid);

				diveAssistant.Close();
			}
			catch(Exception ex)
			{
				r= false;
				Log.LogEntry("Exception:" + ex.Message , "Registration", "SetUniqueNumber");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			return (r);
		}
		private string getUniqueNumber()
		{
			string temp;

			RegistryKey localMachine = Registry.LocalMachine;
			// If the subkey is missing, OpenSubKey returns null and the next line throws out of
			// Load; the getters below behave the same way.
			RegistryKey diveAssistant = localMachine.OpenSubKey ("SOFTWARE\\Selmerix\\Dive Assistant");

			temp = (string)diveAssistant.GetValue("uniqueId");
			
			return(temp);
		}

		private string getRegName()
		{
			string temp;

			RegistryKey localMachine = Registry.LocalMachine;
			RegistryKey diveAssistant = localMachine.OpenSubKey ("SOFTWARE\\Selmerix\\Dive Assistant");

			temp = (string)diveAssistant.GetValue("regName");
			
			return(temp);
		}

		private string getRegCode()
		{
			string temp;

			RegistryKey localMachine = Registry.LocalMachine;
			RegistryKey diveAssistant = localMachine.OpenSubKey ("SOFTWARE\\Selmerix\\Dive Assistant");

			temp = (string)diveAssistant.GetValue("regCode");

			return(temp);
		}
	
		private string CreateUniqueNumber(int max)
		{
			Random r = new Random();
			// Next excludes its upper bound, so the id is a five-digit number from 10000 to 99998.
			int randomNumber = r.Next(10000, 99999);
			
			return(randomNumber.ToString());
		}

		public bool CheckRegCode(string regCode, string regName)
		{
			try
			{
				// A null name or code means not registered; parse errors in the code, the name
				// number or the unique id are caught below and also give false.
				if (regName == null || regCode == null)
					return(false);

				int i, j, k;
				string regNum = CalculateRegCode(regName);
				int reg = int.Parse(regNum);
								
				k = int.Parse(m_uniqueId);

				i = int.Parse(regCode);
				
				// Example: name "AB" gives 669 from CalculateRegCode; with unique id 12345 the
				// only accepted code is 13014.
				j = k + reg;

				if (i == j)
					return (true);	
				return(false);
				
			}
			catch(Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message , "Registration", "CheckRegCode");
				return (false);
			}			
		}

		public static string CalculateRegCode(string name)
		{
			if (name == null)
				return (null);
			
			int total = 0;
			// Sums the UTF-16 code of each character; for "AB" that is 65 + 66 = 131, and 131 * 2
			// + 407 = 669. An empty name gives 407.
			for (int i = 0; i < name.Length; i = i+1)
				total = total + (int)name[i];

			// multiply by 2 and add 407
			total = total * 2 + 407;
			return ((total).ToString());
		}

	}
}
