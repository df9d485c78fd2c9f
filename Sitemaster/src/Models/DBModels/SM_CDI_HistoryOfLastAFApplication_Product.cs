/*
 * A product row of the last AF application, tied to its history row by HistoryAF_Id; six nullable
 * flags mark the first AF and final coats of flat bottom, side bottom and boot top it belongs to,
 * and nothing in the type keeps more than one flag from being true.
 */
using System;

namespace Sitemaster.Models.DBModels
{
    /// <summary>
    /// Product of the last antifouling application, one per coat position flag
    /// (CDIHistoryOfLastAFApplicatioProductBO). HistoryAF_Id is the parent history row.
    /// </summary>
    public class SM_CDI_HistoryOfLastAFApplication_Product
    {
        /// <summary>
        /// The key of this row, not auto-incremented, so every insert needs an id of its own.
        /// </summary>
        [SQLite.PrimaryKey]
        public long ProductId { get; set; }

        public long HistoryAF_Id { get; set; }

        public long? Default_ProductId { get; set; }

        public long? Comp_ProductId { get; set; }

        public long? Valdalor_ProductId { get; set; }

        /// <summary>
        /// A null flag is neither set nor cleared; a test with == true counts it as not this coat.
        /// </summary>
        public bool? IsFlatBottomFirstAfCoat { get; set; }

        public bool? IsFlatBottomFinalCoat { get; set; }

        public bool? IsSideBottomFirstAfCoat { get; set; }

        public bool? IsSideBottomFinalCoat { get; set; }

        public bool? IsBoottopFirstAfCoat { get; set; }

        public bool? IsBoottopFinalCaot { get; set; }

        public long? CreateId { get; set; }

        public DateTime? CreateDate { get; set; }

        public long? UpdateId { get; set; }

        public DateTime? UpdateDate { get; set; }

        public bool? IsDeleted { get; set; }

        public DateTime? MobileUpdatedDate { get; set; }

        public bool isWebSync { get; set; }
    }
}
