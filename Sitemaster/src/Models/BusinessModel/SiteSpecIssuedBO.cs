/*
 * Records one issue of a site spec for a project: who issued it and when, customer representative
 * and approval, status, revision and flags.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class SiteSpecIssuedBO
    {
        public long Id { get; set; }
        public long ProjectId { get; set; }
        /// <summary>
        /// issueTime and issueDate are separate DateTime values; nothing here combines them with
        /// IssuedDateTimeUTC.
        /// </summary>
        public DateTime issueTime { get; set; }
        public DateTime issueDate { get; set; }
        public DateTime ClientCurrentDateTimeUTC { get; set; }
        public long? IssuedByUserRole { get; set; }
        public long? IssuedBy { get; set; }
        public long? CustomerRepName { get; set; }
        public long? CustomerApproval { get; set; }
        public long? UpdatedBy { get; set; }
        /// <summary>
        /// CustomerRepNameFreeText is stored next to the CustomerRepName id; either can be filled.
        /// </summary>
        public string CustomerRepNameFreeText { get; set; }
        public bool IssuedByMobile { get; set; }
        public string AbsoluteUrl { get; set; }
        public bool? SignatureFlag { get; set; }
        public DateTime LastUpdatedDate { get; set; }

        public long? Revision { get; set; }
        public string Status { get; set; }
        public bool? CustomerCompleteFlag { get; set; }
        public string CustomerEmailAddress { get; set; }
        public bool? DeletedFlag { get; set; }
        public DateTime? IssuedDateTimeUTC { get; set; }
        public long? NextProcessGroupID { get; set; }
        public long? StatusId { get; set; }
        /// <summary>
        /// Nullable, so an issue may carry no GUID.
        /// </summary>
        public Guid? SiteSpecGuid { get; set; }
    }
}
