/*
 * Stand-in for the desktop side of the handheld link of the OpenNETCF.Desktop.Communication library
 * (its RAPI class, which talks to a connected Windows CE device; replaces that library, which no
 * package registry serves). Written from the program's calls in formMain.cs and formSync.cs only.
 *
 * The handheld is simulated by a folder on this machine, named by the environment variable
 * DEVICE_FOLDER, which stands for the device's file system: the device path
 * "\Program Files\X\sync\pocketpc.xml" is the file "Program Files/X/sync/pocketpc.xml" in that
 * folder. When DEVICE_FOLDER is unset or names no existing folder there is no device:
 * DevicePresent and Connected are false and Connect throws. Connect never waits. The device's
 * registry is the text file "registry.txt" in that folder (see Registry.cs), so a person or a test
 * plays the handheld's part by editing that file and the files under the folder.
 */
using System;
using System.IO;

namespace OpenNETCF.Desktop.Communication
{
	public class RAPI
	{
		private bool connected;

		/// <summary>
		/// The folder that stands for the device, or null when DEVICE_FOLDER names none.
		/// </summary>
		internal static string DeviceFolder
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("DEVICE_FOLDER");
				return string.IsNullOrEmpty(folder) || !Directory.Exists(folder) ? null : folder;
			}
		}

		public bool DevicePresent
		{
			get { return DeviceFolder != null; }
		}

		/// <summary>
		/// True after a successful Connect for as long as the device stays present.
		/// </summary>
		public bool Connected
		{
			get { return connected && DevicePresent; }
		}

		/// <summary>
		/// Connects at once when the device is present and throws when it is not; it never waits,
		/// whatever waitForConnection says.
		/// </summary>
		public void Connect(bool waitForConnection)
		{
			if (!DevicePresent)
				throw new IOException("No device connected: DEVICE_FOLDER is not set or is not an existing folder.");
			connected = true;
		}

		/// <summary>
		/// Copies the device file remoteFileName to the local file localFileName, the local path used
		/// exactly as given.
		/// </summary>
		public void CopyFileFromDevice(string localFileName, string remoteFileName, bool overwrite)
		{
			File.Copy(DevicePath(remoteFileName), localFileName, overwrite);
		}

		/// <summary>
		/// Copies the local file localFileName to the device file remoteFileName.
		/// </summary>
		public void CopyFileToDevice(string localFileName, string remoteFileName, bool overwrite)
		{
			File.Copy(localFileName, DevicePath(remoteFileName), overwrite);
		}

		/// <summary>
		/// Maps a device path (backslashes, rooted at "\") into the device folder.
		/// </summary>
		private string DevicePath(string remoteFileName)
		{
			if (!Connected)
				throw new IOException("No device connected.");
			string[] parts = remoteFileName.TrimStart('\\').Split('\\');
			return Path.Combine(DeviceFolder, string.Join(Path.DirectorySeparatorChar.ToString(), parts));
		}
	}
}
