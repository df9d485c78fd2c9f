/*
 * Carries one inspection record in the shape exchanged as JSON through Newtonsoft.Json. Opt-in
 * serialization means only members marked with JsonProperty are written or read, so a few unmarked
 * properties exist only in memory. Value-typed members fall back to their defaults when the JSON
 * omits them, while nullable ones stay null. ClientInspectionSignedOffDate is the only property
 * whose setter transforms its input.
 */
using System;
using System.Collections.Generic;
using Sitemaster.Models.BusinessModel;
using Newtonsoft.Json;

namespace Sitemaster.Models
{
    /// <summary>
    /// Opt-in: Newtonsoft.Json reads and writes only members that carry JsonProperty, so unmarked
    /// properties are neither sent nor filled from JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class FIIR
    {
        /// <summary>
        /// Non-nullable ids such as this one read as 0 when the JSON omits them, whereas the
        /// nullable dates and flags stay null.
        /// </summary>
        [JsonProperty(PropertyName = "InspectionRecordsId")]
        public long InspectionRecordsId { get; set; }
        [JsonProperty(PropertyName = "ParticipatedDate")]
        public DateTime? ParticipatedDate { get; set; }
        [JsonProperty(PropertyName = "SSISystemPositionId")]
        public long SSISystemPositionId { get; set; }
        [JsonProperty(PropertyName = "AreaInspected")]
        public decimal? AreaInspected { get; set; }
        [JsonProperty(PropertyName = "PermissionId")]
        public long PermissionId { get; set; }
        [JsonProperty(PropertyName = "StatusId")]
        public long StatusId { get; set; }
        [JsonProperty(PropertyName = "ConsentGiven")]
        public bool ConsentGiven { get; set; }
        [JsonProperty(PropertyName = "ObservationComments")]
        public string ObservationComments { get; set; }
        [JsonProperty(PropertyName = "ActionAgreed")]
        public string ActionAgreed { get; set; }
        [JsonProperty(PropertyName = "InspectorHullResponsible")]
        public string InspectorHullResponsible { get; set; }
        [JsonProperty(PropertyName = "InspectionSignedOffby")]
        public string InspectionSignedOffby { get; set; }
        [JsonProperty(PropertyName = "InspectionSignedOffDate")]
        public DateTime? InspectionSignedOffDate { get; set; }
        [JsonProperty(PropertyName = "InspectorTechId")]
        public long InspectorTechId { get; set; }
        [JsonProperty(PropertyName = "LeadInspectorTechId")]
        public long LeadInspectorTechId { get; set; }
        [JsonProperty(PropertyName = "NextInspectionDate")]
        public DateTime? NextInspectionDate { get; set; }
        /// <summary>
        /// Nullable short: it can hold no value at all, and JSON numbers beyond the short range
        /// cannot be stored in it.
        /// </summary>
        [JsonProperty(PropertyName = "LastAppliedCoatCompNo")]
        public short? LastAppliedCoatCompNo { get; set; }
        [JsonProperty(PropertyName = "TeamLeaderName")]
        public string TeamLeaderName { get; set; }
        [JsonProperty(PropertyName = "ActionCompletedby")]
        public string ActionCompletedby { get; set; }
        [JsonProperty(PropertyName = "ActionCompletedDate")]
        public DateTime? ActionCompletedDate { get; set; }
        [JsonProperty(PropertyName = "FIIRMarkCompletestatus")]
        public bool FIIRMarkCompletestatus { get; set; }
        /// <summary>
        /// Serialized as FIIRMarkinProgressstatus, whose casing differs from the property name.
        /// </summary>
        [JsonProperty(PropertyName = "FIIRMarkinProgressstatus")]
        public bool FIIRMarkInProgressstatus { get; set; }
        /// <summary>
        /// No JsonProperty, so this list never travels in the object's JSON and is null unless set
        /// in code.
        /// </summary>
        public List<FIMonitoringholque> holdresons { get; set; }
        /// <summary>
        /// Backing field for ClientInspectionSignedOffDate, holding the parsed form rather than the
        /// raw input.
        /// </summary>
        string _clientInspectionSignedOffDate;
        /// <summary>
        /// Every assignment, including one made by the JSON deserializer, stores the result of
        /// CrossPlatformHelper.ParseDateString instead of the raw string, so the getter may return
        /// something different from what was set.
        /// </summary>
        [JsonProperty(PropertyName = "ClientInspectionSignedOffDate")]
        public string ClientInspectionSignedOffDate { get { return _clientInspectionSignedOffDate; } set { _clientInspectionSignedOffDate = CrossPlatformHelper.ParseDateString(value); } }

        /// <summary>
        /// The Rectification counts are non-nullable longs, so a value missing from the JSON reads
        /// as 0 and cannot be told apart from an explicit 0.
        /// </summary>
        [JsonProperty(PropertyName = "RectificationJM")]
        public long RectificationJM { get; set; }
        [JsonProperty(PropertyName = "RectificationJME")]
        public long RectificationJME { get; set; }
        [JsonProperty(PropertyName = "RectificationIMR")]
        public long RectificationIMR { get; set; }
        [JsonProperty(PropertyName = "RectificationIMRE")]
        public long RectificationIMRE { get; set; }
        [JsonProperty(PropertyName = "RectificationSSPC")]
        public long RectificationSSPC { get; set; }
        [JsonProperty(PropertyName = "RectificationSSPCE")]
        public long RectificationSSPCE { get; set; }
        [JsonProperty(PropertyName = "RectificationElcometer")]
        public long RectificationElcometer { get; set; }
        [JsonProperty(PropertyName = "RectificationElcometerE")]
        public long RectificationElcometerE { get; set; }
        [JsonProperty(PropertyName = "RectificationCoatingInspector")]
        public string RectificationCoatingInspector { get; set; }
        /// <summary>
        /// Nullable bool keeping three states: true, false and not answered.
        /// </summary>
        [JsonProperty(PropertyName = "RectificationProvideSketch")]
        public bool? RectificationProvideSketch { get; set; }
        [JsonProperty(PropertyName = "RectificationInspectorDetail")]
        public string RectificationInspectorDetail { get; set; }
        [JsonProperty(PropertyName = "RectificationITPNo")]
        public string RectificationITPNo { get; set; }
        [JsonProperty(PropertyName = "RectificationInspectorDate")]
        public DateTime? RectificationInspectorDate { get; set; }
        [JsonProperty(PropertyName = "ExtractedPicturesPath")]
        public string ExtractedPicturesPath { get; set; }
        [JsonProperty(PropertyName = "UploadDate")]
        public DateTime? UploadDate { get; set; }
        [JsonProperty(PropertyName = "CreatedBy")]
        public long CreatedBy { get; set; }

        /// <summary>
        /// Non-nullable: if absent from the JSON it stays DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "CreatedDate")]
        public DateTime CreatedDate { get; set; }

        [JsonProperty(PropertyName = "ModifiedBy")]
        public long? ModifiedBy { get; set; }

        [JsonProperty(PropertyName = "ModifiedDate")]
        public DateTime? ModifiedDate { get; set; }

        [JsonProperty(PropertyName = "DeletedBy")]
        public long? DeletedBy { get; set; }

        [JsonProperty(PropertyName = "DeletedDate")]
        public DateTime? DeletedDate { get; set; }

        [JsonProperty(PropertyName = "IsDeleted")]
        public bool IsDeleted { get; set; }

        [JsonProperty(PropertyName = "RectificationJmcomments")]
        public string RectificationJmcomments { get; set; }

        [JsonProperty(PropertyName = "RectificationJmecomments")]
        public string RectificationJmecomments { get; set; }

        [JsonProperty(PropertyName = "RectificationImrcomments")]
        public string RectificationImrcomments { get; set; }

        [JsonProperty(PropertyName = "RectificationImrecomments")]
        public string RectificationImrecomments { get; set; }

        [JsonProperty(PropertyName = "RectificationSspccomments")]
        public string RectificationSspccomments { get; set; }

        [JsonProperty(PropertyName = "RectificationSsPcecomments")]
        public string RectificationSsPcecomments { get; set; }

        [JsonProperty(PropertyName = "RectificationElcometercomments")]
        public string RectificationElcometercomments { get; set; }

        [JsonProperty(PropertyName = "RectificationElcometerecomments")]
        public string RectificationElcometerecomments { get; set; }
        /// <summary>
        /// Backing field of ProductInspectionRecordStatusText, which is kept out of the JSON.
        /// </summary>
        string _productInspectionRecordStatusText;
        [JsonProperty(PropertyName = "BarcodeParameters")]
        public string BarcodeParameters { get; set; }
        /// <summary>
        /// Plain backing field; the property adds no logic over an auto-property.
        /// </summary>
        string _correctiveactionbysubcon;
        [JsonProperty(PropertyName = "Correctiveactionbysubcon")]
        public string Correctiveactionbysubcon { get { return _correctiveactionbysubcon; } set { _correctiveactionbysubcon = value; } }
        string _jobPackName;
        [JsonProperty(PropertyName = "JobPackName")]
        public string JobPackName { get { return _jobPackName; } set { _jobPackName = value; } }
        [JsonProperty(PropertyName = "NDTFI")]
        public string NDTFI { get; set; }
        /// <summary>
        /// JSON name HullblasterClassification differs in casing from the property name.
        /// </summary>
        [JsonProperty(PropertyName = "HullblasterClassification")]
        public long? HullBlasterClassification { get; set; }
        [JsonProperty(PropertyName = "IsInspectionTypeReworkCoatingSystem")]
        public bool? IsInspectionTypeReworkCoatingSystem { get; set; }
        [JsonProperty(PropertyName = "IRRowId")]
        public string IRRowId { get; set; }

        /// <summary>
        /// InspectionRedone and ReasonInspectionRedone lack JsonProperty and so are not serialized.
        /// </summary>
        public bool? InspectionRedone { get; set; }
        public string ReasonInspectionRedone { get; set; }


        [JsonProperty(PropertyName = "SingleLayerCoatingSystem")]
        public string SingleLayerCoatingSystem { get; set; }

        [JsonProperty(PropertyName = "IsOnlyReworkCoatingSystem")]
        public bool? IsOnlyReworkCoatingSystem { get; set; }

        [JsonProperty(PropertyName = "IsMultiple_Coating_System")]
        public bool? IsMultiple_Coating_System { get; set; }

        [JsonProperty(PropertyName = "Mult_Comments")]
        public string Mult_Comments { get; set; }

        [JsonProperty(PropertyName = "Mult_StatusId")]
        public long? Mult_StatusId { get; set; }

        [JsonProperty(PropertyName = "Mult_Status")]
        public string Mult_Status { get; set; }

        [JsonProperty(PropertyName = "IsMCS_Active")]
        public bool IsMCS_Active { get; set; }

        [JsonProperty(PropertyName = "IsInspectionOrVerification")]
        public bool? IsInspectionOrVerification { get; set; }

        [JsonProperty(PropertyName = "FIIR_TypeInspection")]
        public string FIIR_TypeInspection { get; set; }

        [JsonProperty(PropertyName = "IsOriginalMCS")]
        public bool? IsOriginalMCS { get; set; }

        /// <summary>
        /// Excluded from JSON twice over, by JsonIgnore and by the opt-in mode.
        /// </summary>
        [JsonIgnore]
        public string ProductInspectionRecordStatusText { get { return _productInspectionRecordStatusText; } set { _productInspectionRecordStatusText = value; } }


        /// <summary>
        /// This and the members after it have no JsonProperty and are not part of the JSON form;
        /// IsLeadInspector is held as a string, not a bool.
        /// </summary>
        public string IsLeadInspector { get; set; }

        public Guid MappingId { get; set; }

        public bool IsMultipleSystem { get; set; }
        public bool IsRETM { get; set; }

        public long ActualTechId { get; set; }
    }
}
