using System;

namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// CreateId and UpdateId are strings here, not numbers as in other models, so compare them with
    /// numeric ids only after conversion. CreateDate is not nullable: a record without one reads as
    /// DateTime.MinValue. ReferenceSortOrder is a short, so sort values must stay within -32768 to
    /// 32767.
    /// </summary>
    public class ReferenceCodeFreeTextBO
    {
        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// Gets or sets the Reference Code Id
        /// </summary>
        public long ReferenceCodeId { get; set; }
        /// <summary>
        /// Gets or sets the Reference Category
        /// </summary>
        public string ReferenceCategory { get; set; }
        /// <summary>
        /// Gets or sets the Reference SubCategory
        /// </summary>
        public string ReferenceSubCategory { get; set; }
        /// <summary>
        /// Gets or sets the Reference Code
        /// </summary>
        public string ReferenceCode { get; set; }
        /// <summary>
        /// Gets or sets the Value
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Gets or sets the Reference SortOrder
        /// </summary>
        public short ReferenceSortOrder { get; set; }
        /// <summary>
        /// Gets or sets the ParentId
        /// </summary>
        public long? ParentId { get; set; }
        /// <summary>
        /// Gets or sets the Remarks
        /// </summary>
        public string Remarks { get; set; }
        /// <summary>
        /// Gets or sets the Create Id
        /// </summary>
        public string CreateId { get; set; }
        /// <summary>
        /// Gets or sets the Create Date
        /// </summary>
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Gets or sets the Update Id
        /// </summary>
        public string UpdateId { get; set; }
        /// <summary>
        /// Gets or sets the Update Date
        /// </summary>
        public DateTime? UpdateDate { get; set; }
        /// <summary>
        /// Gets or sets the Is Deleted
        /// </summary>
        public bool IsDeleted { get; set; }
        public String Description { get; set; }
    }
}
