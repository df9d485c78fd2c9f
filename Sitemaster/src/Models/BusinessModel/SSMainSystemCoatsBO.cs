/*
 * A property bag with no logic for one coat entry: ids tying it to a site spec and a main coating
 * system, an ordinal MainSeqNo, optional numeric coat values and created/updated audit fields.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class SSMainSystemCoatsBO
    {

        public long Id { get; set; }
        public long SiteSpecId { get; set; }
        /// <summary>
        /// These two ids are nullable while MainCoatingSystemId is required, so a coat can exist
        /// without either link.
        /// </summary>
        public long? IRCoatsId { get; set; }
        public long? JotSpecSystemId { get; set; }
        public long MainCoatingSystemId { get; set; }
        public int MainSeqNo { get; set; }
        public long Type { get; set; }
        public long Extent { get; set; }
        /// <summary>
        /// Declared as a long, so it carries a numeric key and not text; SystemPositionsBO resolves
        /// its free-text longs through GetFreeText.
        /// </summary>
        public long? ExtentFreeText { get; set; }
        /// <summary>
        /// Film thickness, loss, volume and thinner values are nullable, so null stands for "not
        /// entered" and is kept apart from an entered zero.
        /// </summary>
        public decimal? DFT { get; set; }
        public decimal? WFT { get; set; }
        public decimal? Loss { get; set; }
        public decimal? EstVol { get; set; }
        public decimal? ThinnerPercentage { get; set; }
        public bool IsFinalCoat { get; set; }
        public long? CoatGroupId { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<long> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }

    }
}
