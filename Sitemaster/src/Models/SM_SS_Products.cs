/*
 * SQLite row for a product used in a coat, keyed by an Id the caller supplies rather than one
 * SQLite generates. SQLiteNetExtensions foreign keys link it to a main system coat, a minor system
 * coat and a master product.
 */
using System;
using SQLite;
using Sitemaster.Utility;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_SS_Products
    {
        public int? SNo { get; set; }
        public string ComponentCount { get; set; }
        public string Colour { get; set; }
        [PrimaryKey]
        public long Id { get; set; }
        /// <summary>
        /// Each of the three links is nullable, so a product row may carry any of them or none.
        /// </summary>
        [ForeignKey(typeof(SM_SS_MainSystemCoats))]
        public long? MainSystemCoatId { get; set; }
        [ForeignKey(typeof(SM_SS_MinorSystemCoats))]
        public long? MinorSystemCoatId { get; set; }
        [ForeignKey(typeof(SM_MD_Products))]
        public long? MasterProductId { get; set; }
        public string ProductOtherColor { get; set; }
        public decimal? VolumeSolit { get; set; }
        public long? Thinner { get; set; }
        public Boolean IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
