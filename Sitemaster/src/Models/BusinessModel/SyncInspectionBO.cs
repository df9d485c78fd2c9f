/*
 * Wraps the inspection records for a sync request, with a retry flag and a request file name.
 */
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class SyncInspectionBO
    {
        public List<InspectionRecordBO> InspectionRecords { get; set; }

        public bool IsRetry { get; set; }

        public string RequestFileName { get; set; }
    }
}
