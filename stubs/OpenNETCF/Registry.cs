/*
 * Stand-in for the device registry access of the OpenNETCF.Desktop.Communication library (its
 * Registry and RegistryKey classes, which read and write the registry of a connected Windows CE
 * device; replaces that library, which no package registry serves). Written from the program's
 * calls in formMain.cs and formSync.cs only.
 *
 * The simulated device (see RAPI.cs, environment variable DEVICE_FOLDER) keeps its registry in the
 * text file "registry.txt" in the device folder, one value a line:
 *
 *     <key path under HKEY_LOCAL_MACHINE>|<value name>=<value>
 *     e.g.  SOFTWARE\Company\App|App Path=\Program Files\App\
 *
 * Key paths and names compare without regard to case; other lines are kept as they are. Every
 * GetValue reads the file afresh, so edits by a person or a test (playing the handheld) are seen at
 * once; every SetValue rewrites the file. Keys need no writable flag. OpenSubKey returns null when
 * there is no device; otherwise it opens the key, and a key that has no "Desktop Status" yet gets
 * "Desktop Status=0", the idle state the handheld's side starts from.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace OpenNETCF.Desktop.Communication
{
	public static class Registry
	{
		/// <summary>
		/// The device's HKEY_LOCAL_MACHINE.
		/// </summary>
		public static RegistryKey LocalMachine
		{
			get { return new RegistryKey(""); }
		}
	}

	public class RegistryKey
	{
		private const string Separator = "|";
		private readonly string path;

		internal RegistryKey(string path)
		{
			this.path = path;
		}

		private static string FilePath
		{
			get { return Path.Combine(RAPI.DeviceFolder, "registry.txt"); }
		}

		/// <summary>
		/// Opens the key name (levels joined by "\") below this one; null when there is no device.
		/// </summary>
		public RegistryKey OpenSubKey(string name)
		{
			if (RAPI.DeviceFolder == null)
				return null;
			RegistryKey key = new RegistryKey(path.Length == 0 ? name : path + "\\" + name);
			if (key.GetValue("Desktop Status") == null)
				key.SetValue("Desktop Status", "0");
			return key;
		}

		/// <summary>
		/// The value's text as the file holds it now, or null when the key has no such value.
		/// </summary>
		public object GetValue(string name)
		{
			if (!File.Exists(FilePath))
				return null;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string value;
				if (Matches(line, name, out value))
					return value;
			}
			return null;
		}

		/// <summary>
		/// Writes the value's text, replacing the line that holds it or adding one.
		/// </summary>
		public void SetValue(string name, object value)
		{
			List<string> lines = new List<string>();
			if (File.Exists(FilePath))
				lines.AddRange(File.ReadAllLines(FilePath));
			string entry = path + Separator + name + "=" + value;
			string old;
			int index = lines.FindIndex(line => Matches(line, name, out old));
			if (index < 0)
				lines.Add(entry);
			else
				lines[index] = entry;
			File.WriteAllLines(FilePath, lines.ToArray());
		}

		/// <summary>
		/// Releases the key; the file is opened afresh by each read and write, so nothing is held.
		/// </summary>
		public void Close()
		{
		}

		/// <summary>
		/// True when line holds the value name of this key; value receives its text.
		/// </summary>
		private bool Matches(string line, string name, out string value)
		{
			value = null;
			int bar = line.IndexOf(Separator, StringComparison.Ordinal);
			int equals = bar < 0 ? -1 : line.IndexOf('=', bar);
			if (equals < 0
				|| !string.Equals(line.Substring(0, bar).Trim(), path, StringComparison.OrdinalIgnoreCase)
				|| !string.Equals(line.Substring(bar + 1, equals - bar - 1).Trim(), name, StringComparison.OrdinalIgnoreCase))
				return false;
			value = line.Substring(equals + 1);
			return true;
		}
	}
}
