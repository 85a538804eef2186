/*
 * Pairs a username with a location string. The parameterless constructor leaves both null, and
 * each value can be set later through its property.
 */
namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for SyncLocationMap.
	/// </summary>
	public class SyncLocationMap
	{
		private string mUsername;
		private string mLocation;

		public SyncLocationMap()
		{
		}

		public SyncLocationMap(string username, string location)
		{
			mLocation = location;
			mUsername = username;
		}

		public string Location
		{
			get { return mLocation; }
			set { mLocation = value; }
		}

		public string Username
		{
			get { return mUsername; }
			set { mUsername = value; }
		}
	}
}
