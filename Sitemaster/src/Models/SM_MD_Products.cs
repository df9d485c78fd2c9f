/*
 * sqlite-net row for a product, keyed by ProductId, with brand, colour, thinner, type, solids,
 * part number, segment, site, pack size, component, SKU name, spread rate, audit fields and flags.
 */
using System;
using SQLite;


namespace Sitemaster.Models
{
    public class SM_MD_Products
    {
        /// <summary>
        /// Supplied by the caller, not generated.
        /// </summary>
        [PrimaryKey]
        public long ProductId { get; set; }
        public string BasicProductType { get; set; }
        public string BrandFamily { get; set; }
        public string BrandFamilyDetail { get; set; }
        public string Colour { get; set; }
        public string Thinner { get; set; }
        public long? GenericType { get; set; }
        public decimal? VolumeSolids { get; set; }
        public string PartNo { get; set; }
        public string Segment { get; set; }
        public string ManufacturingSite { get; set; }
        public string ManufacturingSiteCode { get; set; }
        /// <summary>
        /// A string, unlike the decimal? PackSize of SM_MD_ProductPackSize.
        /// </summary>
        public string PackSize { get; set; }
        public string Component { get; set; }
        public string ProductSkuName { get; set; }
        public decimal? TheorSpreadRate { get; set; }
        public long? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        public long? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        /// <summary>
        /// Nullable bools, so null is a third state beside true and false.
        /// </summary>
        public bool? IsDeleted { get; set; }
        public bool? IsSinglePackProduct { get; set; }
    }
}
