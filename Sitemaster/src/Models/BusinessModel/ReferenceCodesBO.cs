/*
 * Holds one reference code entry with category, code, value, sort order, optional parent and audit
 * fields.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class ReferenceCodesBO
    {
        public long ReferenceCodeId { get; set; }
        public string ReferenceCategory { get; set; }
        public string ReferenceSubCategory { get; set; }
        public string ReferenceCode { get; set; }
        public string Value { get; set; }
        public string Description { get; set; }
        public Int16 ReferenceSortOrder { get; set; }
        public long? ParentId { get; set; }
        public string Remarks { get; set; }
        public string CreateId { get; set; }
        /// <summary>
        /// Non-nullable, so an unset CreateDate reads as DateTime.MinValue, while UpdateDate can be
        /// null.
        /// </summary>
        public DateTime CreateDate { get; set; }
        public string UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool IsDeleted { get; set; }

        /// <summary>
        /// The internal setter lets only code in the same assembly assign Version.
        /// </summary>
        public int Version { get; internal set; }
    }
}
