using System;

namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// One sync error log of the device as it is sent to the server.
    /// </summary>
    public class SM_MobileErrorLogData
    {
        public long Error_Id { get; set; }
        public long ProjectId { get; set; }
        public long UserId { get; set; }
        public string ApiName { get; set; }
        public string Error_Message { get; set; }
        public string StackTrace { get; set; }
        public string InnerException { get; set; }
        public DateTime TimeStamp { get; set; }
        public IncompleteSyncStatus status { get; set; }
        public int? ErrorRefId { get; set; }
    }
}
