/*
 * SQLite row for a reference code, with category, sub category, value, description, sort order,
 * optional parent and audit fields. Id is assigned by SQLite on insert and is separate from
 * ReferenceCodeId.
 */
using System;
using SQLite;

namespace Sitemaster.Models
{
    public class SM_SYS_FreeTextCntrl
    {
        #region Property

        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
        public long ReferenceCodeId { get; set; }
        public string ReferenceCategory { get; set; }
        public string ReferenceSubCategory { get; set; }
        public string ReferenceCode { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// A short, so the sort order must stay within -32768 to 32767.
        /// </summary>
        public short ReferenceSortOrder { get; set; }
        public long? ParentId { get; set; }
        public string Remarks { get; set; }
        public string CreateId { get; set; }
        public DateTime CreateDate { get; set; }

        public string UpdateId { get; set; }

        public DateTime? UpdateDate { get; set; }

        public bool IsDeleted { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
