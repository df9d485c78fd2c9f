/*
 * SQLite row for one note in a cascading scheme, keyed by a caller-supplied Id. It has flags for
 * requirement or recommendation, fixed or optional, from-to and fixed note, plus audit fields.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;


namespace Sitemaster.Models
{
    public class SM_SYS_ReqRecNotes
    {
        #region Property

        [PrimaryKey]
        public long Id { get; set; }
        public long CascadingSchemeId { get; set; }
        public long? sentenceType { get; set; }
        public bool IsFWC { get; set; }
        /// <summary>
        /// Notes is a 64-bit number, not text.
        /// </summary>
        public Int64 Notes { get; set; }
        public Boolean ReqRec { get; set; }
        public Boolean FixedOptional { get; set; }
        public Boolean FromTo { get; set; }
        public Boolean FixedNote { get; set; }  
        public long CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }

        #endregion
    }
}
