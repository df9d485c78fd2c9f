/*
 * Bundles inspection records with LastSyncDate, which reads DateTime.MinValue when never set.
 */
using System;
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class InspectionRecordWebSyncBO
    {
        public List<InspectionRecordBO> InspectionRecords { get; set; }
        public DateTime LastSyncDate { get; set; }        
    }
}
