/*
 * SQLite row for one reference code: category, sub-category, code, value and description, with a
 * sort order and an optional parent.
 */
using SQLite;
using System;

namespace Sitemaster.Models
{
    public class SM_SYS_ReferenceCodes
    {
        public int? TaskSequence { get; set; }
        public string BreadCrumbs1 { get; set; }
        /// <summary>
        /// No AutoIncrement, so ids come from the data being saved.
        /// </summary>
        [PrimaryKey]
        public Int64 ReferenceCodeId { get; set; }
        public string ReferenceCategory { get; set; }
        public string ReferenceSubCategory { get; set; }
        public string ReferenceCode { get; set; }
        public string Value { get; set; }
        public string Description { get; set; }
        public Int16 ReferenceSortOrder { get; set; }
        /// <summary>
        /// ParentId can point at another code row, which lets codes nest.
        /// </summary>
        public Int64? ParentId { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// CreateId and UpdateId are strings here, unlike the numeric ids in other tables.
        /// </summary>
        public string CreateId { get; set; }
        public DateTime CreateDate { get; set; }
        public string UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool IsDeleted { get; set; }
    }
}
