/*
 * Stores one surface preparation step of a main coating system, with its sequence number, a
 * cascading choice and an IsFWC flag. The caller supplies Id; IRSurfacePrepId has no relationship
 * attribute.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_SS_SurfacePrepSteps
    {
        [PrimaryKey]
        public long Id { get; set; }
        [ForeignKey(typeof(SM_SS_SiteSpec))]
        public long SiteSpecId { get; set; }
        public long? IRSurfacePrepId { get; set; }
        [ForeignKey(typeof(SM_SS_MainCoatingSystems))]
        public long MainCoatingSystemId { get; set; }
        public int MainSeqNo { get; set; }
        /// <summary>
        /// Holds a nullable long.
        /// </summary>
        public long? ExtentFreeText { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public long? FixedReqSurfacePrepStepCascading { get; set; }
        public bool IsFWC { get; set; }
    }
}
