/*
 * Stores one coat within a main coating system: film thickness, loss, estimated volume and thinner
 * share, its sequence number, and whether it is the final coat. The caller supplies Id. SiteSpecId
 * and MainCoatingSystemId tie the coat to its spec and its SM_SS_MainCoatingSystems row, while
 * IRCoatsId and CoatGroupId carry no relationship attributes.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_SS_MainSystemCoats
    {
        public int? StageApplied { get; set; }
        [PrimaryKey]
        public long Id { get; set; }
        [ForeignKey(typeof(SM_SS_SiteSpec))]
        public long SiteSpecId { get; set; }
        public long? IRCoatsId { get; set; }
        public long? JotSpecSystemId { get; set; }
        [ForeignKey(typeof(SM_SS_MainCoatingSystems))]
        public long MainCoatingSystemId { get; set; }
        public int MainSeqNo { get; set; }
        public long Type { get; set; }
        /// <summary>
        /// A non-null long, so an unset extent reads back as 0.
        /// </summary>
        public long Extent { get; set; }
        public long? ExtentFreeText { get; set; }
        public decimal? DFT { get; set; }
        public decimal? WFT { get; set; }
        public decimal? Loss { get; set; }
        public decimal? EstVol { get; set; }
        public decimal? ThinnerPercentage { get; set; }
        public bool IsFinalCoat { get; set; }
        public long? CoatGroupId { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
