/*
 * Stores one main coating system of a site spec, tied to SM_SS_SiteSpec by SiteSpecId. Id has no
 * AutoIncrement, so the caller supplies it; two inserts left at 0 collide on the primary key.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_SS_MainCoatingSystems
    {
        [PrimaryKey]
        public long Id { get; set; }
        [ForeignKey(typeof(SM_SS_SiteSpec))]
        public long SiteSpecId { get; set; }
        public int SystemNo { get; set; }
        public long? JotSpecSystemId { get; set; }
        public decimal EstTotalArea { get; set; }
        public long? SubStrate { get; set; }
        /// <summary>
        /// Both free-text fields hold nullable longs.
        /// </summary>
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
