/*
 * Plain data holder for one product record: identity, brand and colour text, pack and
 * manufacturing details, spread and solids figures, and audit fields.
 */
using System;
namespace Sitemaster.Models.BusinessModel
{
    public class MDProductBO
    {
        /// <summary>
        /// Apart from ProductId, every numeric, date and flag property is nullable, so a record may
        /// leave it null; ProductId defaults to 0.
        /// </summary>
        public Int64 ProductId { get; set; }
        public String BasicProductType { get; set; }
        public String BrandFamily { get; set; }
        public String BrandFamilyDetail { get; set; }
        public String Colour { get; set; }
        public String Thinner { get; set; }
        public Int64? GenericType { get; set; }
        public Decimal? VolumeSolids { get; set; }
        public String PartNo { get; set; }
        public String Segment { get; set; }
        public String ManufacturingSite { get; set; }
        public String ManufacturingSiteCode { get; set; }
        public String PackSize { get; set; }
        public String Component { get; set; }
        public String ProductSkuName { get; set; }
        public Decimal? TheorSpreadRate { get; set; }
        public Int64? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        public Int64? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public Boolean? IsDeleted { get; set; }
    }
}
