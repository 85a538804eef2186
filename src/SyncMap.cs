/*
 * Holds one id pairing between a record on the handheld and the same record on the desktop, plus a
 * free-text label for the kind of record. With the default constructor, both ids are 0 and Type is
 * null until set. No check ties the two ids or the label together.
 */
using System;

namespace Selmerix.DiveAssistant
{

	/// <summary>
	/// Summary description for SyncMap.
	/// </summary>
	public class SyncMap
	{
		//Class variables
		private int mPocketPC;
		private int mDesktop;
		/// <summary>
		/// Label string such as the record kind; it is stored as given and not checked against a
		/// list.
		/// </summary>
		private string mType;

		/// <summary>
		/// Default Empty Constructor
		/// </summary>
		public SyncMap()
		{
		}

		/// <summary>
		/// Constructor that initialises the class
		/// </summary>
		/// <param name="PocketPC">Id for record on PocketPC</param>
		/// <param name="Desktop">Id for record on Desktop</param>
		/// <param name="Type">Type of mapping</param>
		public SyncMap(int PocketPC, int Desktop, string Type)
		{
			mPocketPC = PocketPC;
			mDesktop = Desktop;
			mType = Type;
		}

		/// <summary>
		/// Id of record on PocketPC
		/// </summary>
		public int PocketPC
		{
			get { return mPocketPC; }
			set { mPocketPC = value; }
		}

		/// <summary>
		/// Id of recrd on Desktop
		/// </summary>
		public int Desktop
		{
			get { return mDesktop; }
			set { mDesktop = value; }
		}

		/// <summary>
		/// Type of maping, Alarm, Diver, etc...
		/// </summary>
		public string Type
		{
			get { return mType; }
			set { mType = value; }
		}
	}
}
