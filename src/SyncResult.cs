/*
 * A single log entry from a sync run: whether one item succeeded, its id, a text description, the
 * record type, the action and the direction. SyncResults creates these and counts them by Type and
 * Direction.
 */
using System;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for SyncResult
	/// </summary>
	public class SyncResult
	{
		private bool mSuccess;
		private int mID;
		private string mDescription;
		private string mType;
		private string mAction;
		private string mDirection;

		public SyncResult()
		{
		}

		public bool Success
		{
			get { return mSuccess; }
			set { mSuccess = value; }
		}
		public int ID
		{
			get { return mID; }
			set { mID = value; }
		}
		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; }
		}
		public string Type
		{
			get { return mType; }
			set { mType = value; }
		}
		public string Action
		{
			get { return mAction; }
			set { mAction = value; }
		}
		public string Direction
		{
			get { return mDirection; }
			set { mDirection = value; }
		}
	}
}
