/*
 * Holds one service record in memory: an Id, who performed the service and when; nothing here
 * reads or writes a database.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
    public class PPCServiceHistory
    {
        #region Constructors

        public PPCServiceHistory()
        {
        }

        /// <summary>
        /// Sets Id, Servicer and ServiceDate; ServiceId has no setter and neither constructor
        /// assigns it, so it reads 0.
        /// </summary>
        public PPCServiceHistory(int aId, string aServicer, DateTime aServiceDate)
        {
            mId = aId;
            mServiceDate = aServiceDate;
            mServicer = aServicer;
        }

        #endregion // Constructors

        #region Members

        private int mServiceId;
        public int ServiceId
        {
            get { return mServiceId; }
        }

        private int mId;
        public int Id
        {
            get { return mId; }
            set { mId = value; }
        }

        private string mServicer;
        public string Servicer
        {
            get { return mServicer; }
            set { mServicer = value; }
        }

        private DateTime mServiceDate;
        public DateTime ServiceDate
        {
            get { return mServiceDate; }
            set { mServiceDate = value; }
        }

        #endregion // Members
    }
}
