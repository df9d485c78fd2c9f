/*
 * One batch line as plain properties; the nullable ids and flags may be absent, so readers must
 * keep null apart from zero or false.
 */
namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// One batch line of the batch summary report.
    /// </summary>
    public class BSRTableItem
    {
        public string MfgNation { get; set; }
        public string BatchNo { get; set; }
        public long? productID { get; set; }
        /// <summary>
        /// Null is neither true nor false; a test such as == true counts null as false.
        /// </summary>
        public bool? UsedInIR { get; set; }
        public bool? isDefault { get; set; }
        public long BatchId { get; set; }
        public long ProjectId { get; set; }
        public bool? UsedInBSR { get; set; }
        public bool? IsDeleted { get; set; }
        public long? SiteId { get; set; }
        public long? CompNo { get; set; }
        public string Colour { get; set; }
    }
}
