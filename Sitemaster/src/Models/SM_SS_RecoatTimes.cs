/*
 * Stores the minimum immersion time of one main-system coat as a from/to pair, each kept as a
 * long, a string value and a nullable unit id, with ShowMinImmersion and MinImmersionType beside
 * them. The caller supplies Id, and MainCoatsId links the row to SM_SS_MainSystemCoats.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_SS_RecoatTimes
    {
        [PrimaryKey]
        public long Id { get; set; }
        [ForeignKey(typeof(SM_SS_SiteSpec))]
        public long SiteSpecId { get; set; }
        [ForeignKey(typeof(SM_SS_MainSystemCoats))]
        public long MainCoatsId { get; set; }
        public long MinImmersionTimeFrom { get; set; }
        public string MinImmersionTimeFromValue { get; set; }
        public long? MinImmersionTimeFromValueUnit { get; set; }
        public long MinImmersionTimeTo { get; set; }
        public string MinImmersionTimeToValue { get; set; }
        /// <summary>
        /// Int64? is the same type as long?.
        /// </summary>
        public Int64? MinImmersionTimeToValueUnit { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public Boolean? ShowMinImmersion { get; set; }
        public long? MinImmersionType { get; set; }
    }
}
