/*
 * A property bag for one coat row of a minor coating system, keyed to a site spec and ordered by
 * MainSeqNo, with audit fields.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class SSMinorSystemCoatsBO
    {
        public long Id { get; set; }
        public long SiteSpecId { get; set; }
        public long MinorCoatingSystemId { get; set; }
        public int MainSeqNo { get; set; }
        public Nullable<decimal> EstVolume { get; set; }
        /// <summary>
        /// Not nullable here, unlike in SSMainSystemCoatsBO, so an unset value reads as 0 and
        /// cannot be told apart from an entered zero.
        /// </summary>
        public decimal ThinnerPercentage { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.Int64> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }


    }
}
