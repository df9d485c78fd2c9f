/*
 * Holds a note configuration tied to a cascading scheme, with boolean switches for ReqRec,
 * FixedOptional and FromTo plus audit fields. The smaller class carries just the note and two of
 * those flags.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class SSReqRecNotesBO
    {
        public long Id { get; set; }
        public long CascadingSchemeId { get; set; }
        public bool IsFWC { get; set; }
        /// <summary>
        /// A long, so it holds an identifier rather than note text.
        /// </summary>
        public long Notes { get; set; }
        public bool ReqRec { get; set; }
        public bool FixedOptional { get; set; }
        public bool FromTo { get; set; }
        public long? sentenceType { get; set; }
        public bool? FixedNote { get; set; }
        public long CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }

    public class ReqRecFixedOptionalFlagBO
    {
        public long Notes { get; set; }
        public bool ReqRec { get; set; }
        public bool FixedOptional { get; set; }
    }
}
