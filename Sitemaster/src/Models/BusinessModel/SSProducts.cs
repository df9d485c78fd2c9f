/*
 * A property bag for one product used in a coat, linked to a main system coat, optionally to a
 * minor system coat, and to a master product.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class SSProducts
    {
        public long Id { get; set; }
        public long MainSystemCoatId { get; set; }
        /// <summary>
        /// Only this coat link is nullable; MainSystemCoatId is a plain long and reads as 0 when
        /// unset.
        /// </summary>
        public Nullable<long> MinorSystemCoatId { get; set; }
        public long MasterProductId { get; set; }
        public string ProductOtherColor { get; set; }
        public Nullable<decimal> VolumeSolit { get; set; }
        /// <summary>
        /// Thinner is a long and VolumeSolit a nullable decimal, so either can be left empty.
        /// </summary>
        public Nullable<long> Thinner { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public Nullable<DateTime> CreatedDate { get; set; }
        public Nullable<long> UpdatedBy { get; set; }
        public Nullable<DateTime> UpdatedDate { get; set; }
    }
}
