/*
 * Stores a quality-verification entry of a main coating system, with its sequence number, a
 * cascading choice and a from/to range. The caller supplies Id.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_SS_QualityVerification
    {
        [PrimaryKey]
        public long Id { get; set; }
        [ForeignKey(typeof(SM_SS_SiteSpec))]
        public long SiteSpecId { get; set; }
        [ForeignKey(typeof(SM_SS_MainCoatingSystems))]
        public long MainCoatingSystemId { get; set; }
        /// <summary>
        /// Both free-text fields hold nullable longs.
        /// </summary>
        public long? RequirementFreetext { get; set; }
        public long? RecommendationFreetext { get; set; }
        public int MainSeqNo { get; set; }
        public long? QualityVerificationCascading { get; set; }
        public decimal? FromNotes { get; set; }
        public decimal? ToNotes { get; set; }
        public long CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        /// <summary>
        /// Spelled Isdeleted, so LINQ queries must use this spelling rather than IsDeleted.
        /// </summary>
        public bool Isdeleted { get; set; }
    }
}
