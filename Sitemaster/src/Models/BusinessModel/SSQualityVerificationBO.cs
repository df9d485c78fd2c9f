/*
 * Holds one quality verification row of a site spec's main coating system. Stored keys (free-text
 * ids, cascading id, note range) sit beside display values filled in separately: resolved text,
 * reference code objects, scheme data, notes and row state.
 */
using System;
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class SSQualityVerificationBO
    {
        public long Id { get; set; }
        public long SiteSpecId { get; set; }
        public long MainCoatingSystemId { get; set; }
        /// <summary>
        /// Requirement and recommendation free text are stored as nullable longs; their readable
        /// text goes in RequirementFreeTextValue and RecommendationFreetextValue, and the matching
        /// objects in FreeTextObj and RecFreeTextObj.
        /// </summary>
        public Nullable<long> RequirementFreetext { get; set; }
        public Nullable<long> RecommendationFreetext { get; set; }
        public int MainSeqNo { get; set; }
        /// <summary>
        /// The nullable cascading id pairs with QualityVerificationCascadingSchemeData, which holds
        /// the scheme data object for it.
        /// </summary>
        public Nullable<long> QualityVerificationCascading { get; set; }
        /// <summary>
        /// FromNotes and ToNotes are nullable decimals, so either end of the range can be left
        /// empty.
        /// </summary>
        public Nullable<decimal> FromNotes { get; set; }
        public Nullable<decimal> ToNotes { get; set; }
        public long CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<long> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public bool Isdeleted { get; set; }
        /// <summary>
        /// Method, reference standard and notes each come as a plain string and a pdf string.
        /// </summary>
        public string QMethod { get; set; }
        public string QRefstd { get; set; }
        public string QNotes { get; set; }
        public string QMethodpdf { get; set; }
        public string QRefstdpdf { get; set; }
        public string QNotespdf { get; set; }
        /// <summary>
        /// IsSelected and EditRow are plain bools that default to false.
        /// </summary>
        public bool IsSelected { get; set; }
        public string QualityRow { get; set; }
        public string sentenceType { get; set; }
        public string RequirementFreeTextValue { get; set; }
        public string RecommendationFreetextValue { get; set; }
        public ReferenceCodesBO FreeTextObj { get; set; }
        public ReferenceCodesBO RecFreeTextObj { get; set; }
        public bool EditRow { get; set; }
        public SDMSchemaBO QualityVerificationCascadingSchemeData { get; set; }
        /// <summary>
        /// Not initialised here, so Notes is null until a caller assigns a list.
        /// </summary>
        public List<SSReqRecNotesBO> Notes { get; set; }
        public string QualityVerifiactionText { get; set; }
    }
}
