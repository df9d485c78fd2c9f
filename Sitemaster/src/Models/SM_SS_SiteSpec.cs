/*
 * Stores one revision of a site spec for a project: voyage expectations, status, and submission,
 * transfer, customer approval and issue details, each stamped with who and when. SiteSpecMainId
 * links the revision to SM_SS_SiteSpecMain, while ProjectId, JotSpecId and the user and role ids
 * carry no relationship attributes. Id has no AutoIncrement, so the caller supplies it.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_SS_SiteSpec
    {
        [PrimaryKey]
        public long Id { get; set; }
        public long ProjectId { get; set; }
        [ForeignKey(typeof(SM_SS_SiteSpecMain))]
        public long SiteSpecMainId { get; set; }
        public long? JotSpecId { get; set; }
        /// <summary>
        /// Holds a nullable long, as does CustomerRepName below; the only string rep-name field is
        /// CustomerRepNameFreeText.
        /// </summary>
        public long? OtherCustomerRepName { get; set; }
        /// <summary>
        /// RevisionNo and SeqNo are separate ints, and nothing here ties one to the other.
        /// </summary>
        public int RevisionNo { get; set; }
        public bool IsSailingSpec { get; set; }
        public decimal? ExpAvgSpeed { get; set; }
        public decimal? ExpAvgTemp { get; set; }
        public int? ExpDockingInt { get; set; }
        public int? CalcAFLife { get; set; }
        public string Status { get; set; }
        public bool? SubmittedForPR { get; set; }
        public DateTime? PRSubmissionDate { get; set; }
        public long? PRSubmittedBy { get; set; }
        public DateTime? IssuanceDeadLine { get; set; }
        public DateTime? TransferredDate { get; set; }
        public long? TransferredBy { get; set; }
        public DateTime? CustomerApprovalDatetime { get; set; }
        /// <summary>
        /// Date and time of issue are two separate DateTime? columns, and neither is derived from
        /// the other here.
        /// </summary>
        public DateTime? IssuedDate { get; set; }
        public DateTime? IssuedTime { get; set; }
        public long? IssuedBy { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public long? LeadCA { get; set; }
        public int SeqNo { get; set; }
        public int? ExpAvgVoyageFactor { get; set; }
        public long? ExpAvgVoyageFactorUnit { get; set; }
        public long? TransferJustification { get; set; }
        public long? CustomerApproval { get; set; }
        public long? CustomerRepName { get; set; }
        public long? IssuedByUserRole { get; set; }
        public bool? Signature { get; set; }
        public string Color { get; set; }
        public string Remarks { get; set; }
        public long? PRSubmittedByRole { get; set; }
        public long? TransferredByRole { get; set; }
        public string LeadCAOther { get; set; }
        public bool? IssuedByMobile { get; set; }
        public string CustomerRepNameFreeText { get; set; }
        public bool IsParentSyncCompeted { get; set; }
    }
}
