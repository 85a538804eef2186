/*
 * Holds one entry of the handheld's buddy list, and can fill itself from a desktop Buddy record
 * before it is sent to the device.
 */
using System;

namespace Selmerix.DiveAssistant
{
	public class PPCBuddy
	{
		private string mUsername;
		private string mFirstName;
		private string mLastName;
		private string mType;
		private bool mBuddy;
		private string mOid;
	
		public PPCBuddy()
		{
		}

		public PPCBuddy(string username, string firstname, string lastname, string type, bool buddy, string oid)
		{
			mUsername = username;
			mFirstName = firstname;
			mLastName = lastname;
			mType = type;
			mBuddy = buddy;
			mOid = oid;
		}
		public string UserName
		{
			get
			{
				return mUsername;
			}
			set
			{
				mUsername = value;
			}
		}
		public string FirstName
		{
			get
			{
				return mFirstName;
			}
			set
			{
				mFirstName = value;
			}
		}
		public string LastName
		{
			get
			{
				return mLastName;
			}
			set
			{
				mLastName = value;
			}
		}
		public string Type
		{
			get
			{
				return mType;
			}
			set
			{
				mType = value;
			}
		}
		public bool Buddy
		{
			get
			{
				return mBuddy;
			}
			set
			{
				mBuddy = value;
			}
		}
		public string Oid
		{
			get
			{
				return mOid;
			}
			set
			{
				mOid = value;
			}
		}
		
		/// <summary>
		/// Marks the entry as a buddy and copies names, type and the numeric ID as text into Oid.
		/// The username is left as it was, so the caller must set it.
		/// </summary>
		public void ImportBuddy(Buddy aBuddy)
		{
			this.mBuddy = true;
			this.mFirstName = aBuddy.firstName;
			this.mLastName = aBuddy.lastName;
			this.Oid = aBuddy.ID.ToString();
			this.mType = aBuddy.Type;
		}
	}
}
