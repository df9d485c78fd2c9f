/*
 * One entry of an incomplete sync log for a project, with error text, an optional conflict list
 * and support email fields. Its only logic derives ConflictText from IsConflict.
 */
using System;
using System.Collections.Generic;

namespace Sitemaster.Models
{
    public class IncompleteSyncLogBO
    {
        public long Id { get; set; }
        public long ProjectId { get; set; }
        public string ProjectName { get; set; }
        public DateTime DisplayDateTime { get; set; }
        public string ErrorType { get; set; }
        public string ErrorText { get; set; }
        public bool IsConflict { get; set; }
        public List<string> DataConflictList { get; set; }

        /// <summary>
        /// Read-only and recomputed on each read. It returns "DATA_CONFLICT_ERROR_MESSAGE" when
        /// IsConflict is true and an empty string otherwise, never null.
        /// </summary>
        public string ConflictText
        {
            get
            {
                return IsConflict ? "DATA_CONFLICT_ERROR_MESSAGE" : string.Empty;
            }
        }

        public string SupportEmailIdTo { get; set; }
        public string SupportEmailIdCC { get; set; }
        public string SupportEmailSubject { get; set; }
        public string SupportEmailBody { get; set; }
    }
}
