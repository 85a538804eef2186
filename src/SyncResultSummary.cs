/*
 * Keeps per-type counts of successful and failed uploads and downloads. The counts start at zero
 * and only go up through the increment methods, since the properties are read-only. SyncResults
 * sets Type once, when it creates the summary for a new type.
 */
using System;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for SyncResultSummary.
	/// </summary>
	public class SyncResultSummary
	{
		protected string mType;
		protected int mUploadSuccess;
		protected int mUploadFail;
		protected int mDownloadSuccess;
		protected int mDownloadFail;

		public SyncResultSummary()
		{
			mUploadSuccess = 0;
			mUploadFail = 0;
			mDownloadSuccess = 0;
			mDownloadFail = 0;
		}

		public string Type
		{
			get { return mType; }
			set { mType = value; }
		}

		public int UploadSuccess
		{
			get { return mUploadSuccess; }
		}

		public int DownloadSuccess
		{
			get { return mDownloadSuccess; }
		}

		public int UploadFail
		{
			get { return mUploadFail; }
		}

		public int DownloadFail
		{
			get { return mDownloadFail; }
		}
		public void IncrementUploadSuccess()
		{ mUploadSuccess++; }

		public void IncrementDownloadSuccess()
		{ mDownloadSuccess++; }

		public void IncrementUploadFail()
		{ mUploadFail++; }

		public void IncrementDownloadFail()
		{ mDownloadFail++; }
	}
}
