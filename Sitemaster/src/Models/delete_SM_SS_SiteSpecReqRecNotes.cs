/*
 * SQLite row with the same column names as SM_SYS_ReqRecNotes, keyed by a caller-supplied Id. The
 * one difference is that FixedNote is nullable here, so it can hold null where SM_SYS_ReqRecNotes
 * holds a plain Boolean.
 */
using System;
using SQLite;

namespace Sitemaster.Models
{
    public class delete_SM_SS_SiteSpecReqRecNotes
    {
        #region Property

        [PrimaryKey]
        public long Id { get; set; }
        public long CascadingSchemeId { get; set; }
        public bool IsFWC { get; set; }
        public Int64 Notes { get; set; }
        public Boolean ReqRec { get; set; }
        public Boolean FixedOptional { get; set; }
        public Boolean FromTo { get; set; }
        public long? sentenceType { get; set; }
        public Boolean? FixedNote { get; set; }
        public long CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }

        #endregion
    }
}
