/*
 * Holds one pairing of a handheld id with a desktop id. The parameterless constructor leaves both
 * at zero, and either side can be set afterwards.
 */
namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for SyncKitMap.
	/// </summary>
	public class SyncKitMap
	{
		private int mPocketPC;
		private int mDesktop;

		public SyncKitMap()
		{
		}

		public SyncKitMap(int PocketPC, int Desktop)
		{
			mPocketPC = PocketPC;
			mDesktop = Desktop;
		}

		public int PocketPC
		{
			get { return mPocketPC; }
			set { mPocketPC = value; }
		}

		public int Desktop
		{
			get { return mDesktop; }
			set { mDesktop = value; }
		}
	}
}
