/*
 * Defines SynchronizeMap, the handheld and desktop id pair that the sync classes keep in memory
 * and look up in both directions.
 */
using System;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for SyncMap.
	/// </summary>
	public class SynchronizeMap
	{
		private int mPocketPC;
		private int mDesktop;
		/// <summary>
		/// Keeps the default DateTime value when the two-argument constructor is used, which is how
		/// the GPS and kit type loaders build every entry.
		/// </summary>
		private DateTime mLastUpdated;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="PocketPC">PocketPC ID #.</param>
		/// <param name="Desktop">Desktop ID #.</param>
		public SynchronizeMap(int PocketPC, int Desktop)
		{
			// The handheld id comes first here, although the mapping tables store the desktop
			// column first.
			mPocketPC = PocketPC;
			mDesktop = Desktop;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="PocketPC">PocketPC ID #.</param>
		/// <param name="Desktop">Desktop ID #.</param>
		/// <param name="LastUpdated">When this entry was last updated.</param>
		public SynchronizeMap(int PocketPC, int Desktop, DateTime LastUpdated)
		{
			mPocketPC = PocketPC;
			mDesktop = Desktop;
			mLastUpdated = LastUpdated;
		}

		/// <summary>
		/// PocketPC ID #.
		/// </summary>
		public int PocketPC
		{
			get { return mPocketPC; }
			set { mPocketPC = value; }
		}

		/// <summary>
		/// Desktop ID #.
		/// </summary>
		public int Desktop
		{
			get { return mDesktop; }
			set { mDesktop = value; }
		}

		/// <summary>
		/// Last Updated date.
		/// </summary>
		public DateTime LastUpdated
		{
			get { return mLastUpdated; }
			set { mLastUpdated = value; }
		}
	}
}
