/*
 * A property bag for one revision of a site spec. Beside the ids, revision and sequence numbers
 * and expected operating values, it records workflow steps (PR submission, transfer, customer
 * approval, issue) as nullable dates with the users, and for some the roles, who acted. It has no
 * logic; all values are set by callers.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class SSSiteSpecBO
    {
        public long Id { get; set; }
        public long SiteSpecMainId { get; set; }
        public Nullable<long> JotSpecId { get; set; }
        /// <summary>
        /// Holds a nullable long even though its name reads like text.
        /// </summary>
        public Nullable<long> OtherCustomerRepName { get; set; }
        /// <summary>
        /// RevisionNo and SeqNo are plain ints and read as 0 when unset.
        /// </summary>
        public int RevisionNo { get; set; }
        public bool IsSailingSpec { get; set; }
        /// <summary>
        /// Expected speed, temperature, docking interval and AF life are nullable, so each can stay
        /// empty rather than be read as zero.
        /// </summary>
        public Nullable<decimal> ExpAvgSpeed { get; set; }
        public Nullable<decimal> ExpAvgTemp { get; set; }
        public Nullable<int> ExpDockingInt { get; set; }
        public Nullable<int> CalcAFLife { get; set; }
        /// <summary>
        /// Status is a free string with no set of allowed values here.
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// A nullable bool, so "not submitted" (false) differs from "not recorded" (null).
        /// </summary>
        public Nullable<bool> SubmittedForPR { get; set; }
        /// <summary>
        /// Each workflow step stores its date and acting user id as separate nullables; the roles
        /// for PR submission and transfer are in PRSubmittedByRole and TransferredByRole.
        /// </summary>
        public Nullable<System.DateTime> PRSubmissionDate { get; set; }
        public Nullable<long> PRSubmittedBy { get; set; }
        public Nullable<System.DateTime> IssuanceDeadLine { get; set; }
        public Nullable<System.DateTime> TransferredDate { get; set; }
        public Nullable<long> TransferredBy { get; set; }
        public Nullable<System.DateTime> CustomerApprovalDatetime { get; set; }
        public Nullable<System.DateTime> IssuedDate { get; set; }
        public Nullable<long> IssuedBy { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<long> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }

        /// <summary>
        /// LeadCA is an optional id and LeadCAOther a separate string for another lead.
        /// </summary>
        public Nullable<long> LeadCA { get; set; }
        public int SeqNo { get; set; }

        /// <summary>
        /// A value and a unit id stored as two separate nullables, so either can be set without the
        /// other.
        /// </summary>
        public Nullable<int> ExpAvgVoyageFactor { get; set; }
        public Nullable<long> ExpAvgVoyageFactorUnit { get; set; }
        public Nullable<long> TransferJustification { get; set; }
        public Nullable<long> CustomerApproval { get; set; }
        public Nullable<long> CustomerRepName { get; set; }
        public Nullable<long> IssuedByUserRole { get; set; }
        /// <summary>
        /// A nullable bool, so it has three states: true, false and null.
        /// </summary>
        public Nullable<Boolean> Signature { get; set; }
        public string Color { get; set; }
        public string Remarks { get; set; }
        public Nullable<long> PRSubmittedByRole { get; set; }
        public Nullable<long> TransferredByRole { get; set; }
        public string LeadCAOther { get; set; }
    }
}
