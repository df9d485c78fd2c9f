/*
 * Groups plain data types for surface preparation: a method record per inspection, a
 * code-and-value pair, a media label update record, and a surface preparation step of a site
 * specification that also inherits DBHelper. None of them raise change notifications or validate
 * their values. Their list properties start null until a caller assigns them.
 */
using Sitemaster.Utility;
using System;
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class SurfacePrepMethodBO
    {
        public long Id { get; set; }
        public long InspectionRecordId { get; set; }
        public long? MethodId { get; set; }
        public string MethodText { get; set; }
        public string OthersFreeText { get; set; }
        public bool? IsFreeTextVisible { get; set; }
        public bool? ObservedByValdalor { get; set; }
        public long? ExtentId { get; set; }
        public decimal? OtherExtent { get; set; }
        public string ExtentText { get; set; }
        public DateTime? InspectionDate { get; set; }
        /// <summary>
        /// The DDMMYYYY string is stored on its own, and setting InspectionDate does not refresh
        /// it, so callers must set both together.
        /// </summary>
        public string InspectionDateDDMMYYYY { get; set; }
        public bool IsDeleted { get; set; }
        public long? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
    public class SurfacePrepFinalBO
    {
        public long ReferencecodeId { get; set; }
        public string Value { get; set; }
    }
    public class MediaUpdateBO
    {
        public long ImageId { get; set; }
        public long? UpdateId { get; set; }
        public string MediaType { get; set; }
        public string LinkLabel { get; set; }
        public string EditableLabel { get; set; }
        public bool? IsReprPhoto { get; set; }
        public bool? IsVisible { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }

    /// <summary>
    /// Ids sit alongside their display text, as with MethodId and Method or ExtentId and Extent,
    /// and nothing here keeps each pair in step.
    /// </summary>
    public class SurfacePreparationBO : Sitemaster.DataBase.DBHelper
    {
        public long SurfacePrepStepId { get; set; }
        public long SiteSpecId { get; set; }
        public long ProjectID { get; set; }
        public long SystemPositionsId { get; set; }
        public long MainCoatingSystemId { get; set; }
        public int MainSeqNo { get; set; }
        public long MethodId { get; set; }
        public long? ExtentId { get; set; }
        public decimal? OtherExtent { get; set; }
        public long ActualQualityId { get; set; }
        public long StandardQualityId { get; set; }
        public long? ActualExtent { get; set; }
        public long NotesId { get; set; }
        public string Method { get; set; }
        public string Extent { get; set; }
        public string ActualQuality { get; set; }
        public string StandardQuality { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// The id lists and text lists are separate, and nothing here checks that
        /// OptionalRequirementsId and OptionalRequirements, or the free-text pair, have equal
        /// counts or matching order.
        /// </summary>
        public List<long> OptionalRequirementsId { get; set; }
        public List<long> OptionalFreeTextId { get; set; }
        public List<string> OptionalRequirements { get; set; }
        public List<string> OptionalFreeText { get; set; }
        public List<string> RecomFreeText { get; set; }
    }
}
