using SQLite;
using System;

namespace Sitemaster.Models
{
    /// <summary>
    /// Error log written by DBHelper.TraceErrorLog and uploaded by SyncErrorLogs. ErrorRefId is set
    /// only for sync errors.
    /// </summary>
    public class SM_Mobile_ErrorLogs
    {
        [PrimaryKey, AutoIncrement]
        public long Error_Id { get; set; }

        public long ProjectId { get; set; }

        public long UserId { get; set; }

        public string ApiName { get; set; }

        public string Error_Message { get; set; }

        public string StackTrace { get; set; }

        public string InnerException { get; set; }

        public IncompleteSyncStatus status { get; set; }

        public int? ErrorRefId { get; set; }

        public DateTime TimeStamp { get; set; }

        public bool IsActive { get; set; }

        public bool IsDeleted { get; set; }
    }
}
