/*
 * Describes one history entry for a product: optional default, comp and Valdalor product ids,
 * nullable flags for first and final coats on flat bottom, side bottom and boot top, and audit
 * fields.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class CDIHistoryOfLastAFApplicatioProductBO
    {
        public long ProductId { get; set; }
        public long? Default_ProductId { get; set; }
        public long? Comp_ProductId { get; set; }
        public long? Valdalor_ProductId { get; set; }
        /// <summary>
        /// Each coat flag is nullable, so null means no value was recorded, which is distinct from
        /// false.
        /// </summary>
        public bool? IsFlatBottomFirstAfCoat { get; set; }
        public bool? IsFlatBottomFinalCoat { get; set; }
        public bool? IsSideBottomFirstAfCoat { get; set; }
        public bool? IsSideBottomFinalCoat { get; set; }
        public bool? IsBoottopFirstAfCoat { get; set; }
        public bool? IsBoottopFinalCaot { get; set; }
        public long HistoryAF_Id { get; set; }
        public long? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        public long? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool? IsDeleted { get; set; }
        public DateTime? MobileUpdatedDate { get; set; }
    }

}
