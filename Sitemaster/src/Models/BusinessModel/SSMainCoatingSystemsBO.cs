/*
 * Carries one main coating system of a site specification: system number, estimated total area,
 * optional substrate and existing-coating codes, notes, a soft-delete flag and audit fields. All
 * are plain properties with no change notification or validation, and EstTotalArea defaults to 0.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
   public class SSMainCoatingSystemsBO
    {
        public long Id { get; set; }
        public long SiteSpecId { get; set; }
        public int SystemNo { get; set; }
        public long? JotSpecSystemId { get; set; }
        public decimal EstTotalArea { get; set; }
        public long? SubStrate { get; set; }
        public long? SubStrateFreeText { get; set; }
        public long? ExistingCoatingOvercoated { get; set; }
        public long? ExistingCoatFreetext { get; set; }
        public string Notes { get; set; }

       public bool IsDeleted { get; set; }
       public long CreatedBy { get; set; }
       public DateTime? CreatedDate { get; set; }
       public long? UpdatedBy { get; set; }
       public DateTime? UpdatedDate { get; set; }
    }
}
