/*
 * Stores one coat of a minor coating system, linked to SM_SS_MinorSystems by MinorCoatingSystemId
 * and to the spec by SiteSpecId; the caller supplies Id.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_SS_MinorSystemCoats
    {
        [PrimaryKey]
        public long Id { get; set; }
        [ForeignKey(typeof(SM_SS_SiteSpec))]
        public long SiteSpecId { get; set; }
        [ForeignKey(typeof(SM_SS_MinorSystems))]
        public long MinorCoatingSystemId { get; set; }
        public int MainSeqNo { get; set; }
        public decimal? EstVolume { get; set; }
        /// <summary>
        /// Non-nullable here, unlike ThinnerPercentage on SM_SS_MainSystemCoats, so an unset value
        /// is 0.
        /// </summary>
        public decimal ThinnerPercentage { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
