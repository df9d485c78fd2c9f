using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_SS_MinorSystems
    {
        [PrimaryKey]
        public long Id { get; set; }
        [ForeignKey(typeof(SM_SS_SiteSpec))]
        public long SiteSpecId { get; set; }
        public int SystemNo { get; set; }
        /// <summary>
        /// This is int?, while SM_SS_MainCoatingSystems uses long? JotSpecSystemId. Values moving
        /// between them need a cast.
        /// </summary>
        public int? JotSpecSystemNo { get; set; }
        public string Notes { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
