/*
 * Gathers every per-item result in order and keeps a running summary per record type that is
 * updated as each result is added. Callers read the items by index, check HasError, or take
 * Summary to get the per-type counts for upload and download success and failure.
 */
using System;
using System.Collections;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for SyncResults.
	/// </summary>
	public class SyncResults
	{
		private ArrayList resultList = new ArrayList();
		private Hashtable resultSummary = new Hashtable();
		public SyncResults()
		{
			resultList = new ArrayList();
			resultSummary = new Hashtable();
		}

		public ArrayList Summary
		{
			// Returns a new list each call, so callers can change it without touching the
			// summaries; the order follows the Hashtable and is not fixed.
			get { return new ArrayList(resultSummary.Values); }
		}

		public void AddResult(bool success, int ID, string Description, string Type, string Action, string Direction)
		{
			SyncResult res = new SyncResult();
			res.Success = success;
			res.ID = ID;
			res.Description = Description;
			res.Type = Type;
			res.Action = Action;
			res.Direction = Direction;
			resultList.Add(res);

			SyncResultSummary sum;
			// Summaries are keyed by the exact Type string, so "Location" and "location" would be
			// counted apart.
			if (resultSummary.Contains(res.Type))
				sum = (SyncResultSummary)resultSummary[res.Type];
			else {
				sum = new SyncResultSummary();
				sum.Type = res.Type;
				resultSummary.Add(sum.Type, sum);
			}

			// Any direction other than exactly "Upload" is counted as a download.
			if (res.Direction == "Upload")
				if (res.Success)
					sum.IncrementUploadSuccess();
				else
					sum.IncrementUploadFail();
			else
				if (res.Success)
					sum.IncrementDownloadSuccess();
				else
					sum.IncrementDownloadFail();
		}

		/// <summary>
		/// Scans every result and reports true if at least one failed; it is false when no results
		/// were added.
		/// </summary>
		public bool HasError
		{
			get
			{
				bool hasError = false;
				foreach (SyncResult result in resultList)
					if (result.Success == false)
						hasError = true;
				
				return hasError;
			}
		}

		public SyncResult this[int idx]
		{
			get { return (SyncResult)resultList[idx]; }
		}

		public int Count
		{
			get { return resultList.Count; }
		}
	}
}
