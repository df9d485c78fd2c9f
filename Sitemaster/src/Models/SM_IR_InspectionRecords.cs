/*
 * sqlite-net row for one inspection record and the root of its child data. Its key is generated on
 * insert and kept apart from WebInspectionRecordsID, while IsWebSync, Sync and SyncDateTime hold
 * sync state. sqlite-net ignores the relationship lists. SQLiteNetExtensions calls such as
 * GetWithChildren and InsertWithChildren read and write them, cascading through every list, since
 * each is marked CascadeOperation.All. A plain Insert stores only the scalar columns.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.Models
{
    public class SM_IR_InspectionRecords
    {
        public long? ParentIRId { get; set; }
        public bool? InspectionComplete { get; set; }
        public bool? IsBootTopSkipped { get; set; }
        public DateTime? InspectionPassedOn { get; set; }
        public long? SentStatusCodeId { get; set; }
        /// <summary>
        /// A public field rather than a property, so sqlite-net doesn't map it as a column and it
        /// is not a cascaded child list.
        /// </summary>
        public List<SM_IR_Audio> Audios;

        /// <summary>
        /// Generated by SQLite on insert; children such as SM_IR_InspectionFindings and SM_IR_Steps
        /// point back to it through their own foreign key columns.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public long InspectionRecordsID { get; set; }
        /// <summary>
        /// Held apart from the generated key; nothing in this class relates the two.
        /// </summary>
        public long WebInspectionRecordsID { get; set; }
        public bool IsWebSync { get; set; }
        public long ProjectId { get; set; }
        public long? TaskTypeCode { get; set; }
        public long? ExtentCode { get; set; }
        public decimal? ExtentCodeDecimal { get; set; }
        public bool NoSurvey { get; set; }
        public long? ReasonCodeForNoSurvey { get; set; }
        public DateTime? InspectionDate { get; set; }
        /// <summary>
        /// A string stored next to InspectionDate; no code here derives one from the other, so each
        /// is written on its own.
        /// </summary>
        public string InspectionDateDDMMYYYY { get; set; }
        public TimeSpan? StartTime { get; set; }
        public long? IRSysPosId { get; set; }
        public long? TankID { get; set; }
        public string NotificationComment { get; set; }
        public string ActionTaken { get; set; }
        public long? CoreAssessment { get; set; }
        public long? ContractorAction { get; set; }
        public long? ClientInvolvement { get; set; }
        public string InspectionType { get; set; }
        public TimeSpan? Duration { get; set; }
        public bool WorkstepProgressed { get; set; }
        public decimal? InspectionProgress { get; set; }
        public decimal? OtherExtent { get; set; }
        public bool? IsDeleted { get; set; }
        public long? CreatedBy { get; set; }
        public string CreatedByName { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public bool? CompleteStatus { get; set; }
        public bool? ExclamationStatus { get; set; }
        public bool PhotoObligatoryStatusMobile { get; set; }
        /// <summary>
        /// Non-nullable decimal, so an unset area reads as 0.
        /// </summary>
        public decimal ZoneArea { get; set; }
        public long? SSISystemPositionId { get; set; }
        /// <summary>
        /// Holds the findings whose InspectionRecordsID points here; with CascadeOperation.All, a
        /// recursive SQLiteNetExtensions delete of this record also deletes them.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SM_IR_InspectionFindings> InspectionFindings { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public virtual List<SM_IR_Attendees> Attendees { get; set; }
        public long? HullMapId { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SM_ML_TaskMediaMapping> TaskMediaMapping { get; set; }
        public long? IRLLVImageId { get; set; }
        public string RecordName { get; set; }
        public long? GroupingID { get; set; }
        public long? MultiPosGroupingID { get; set; }
        public bool? NoPhotoAvailable { get; set; }
        public long? SiteSpecId { get; set; }
        public long? PositionId { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SM_IR_Steps> StepExtentInfo { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SM_IR_AdditionalOperations> AdditionalOperationsInfo { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SM_IR_ProductsInfo> ProductsInfo { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SM_IR_AC_AmbientConditions> AmbientConditions { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SM_IR_CoatingDefects> CoatingDefectsInfo { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SM_IR_Measurements> MeasurementsInfo { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SM_IR_MeasurementFindings> MeasurementFindingsInfo { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SM_IR_SurfacePreparation> SurfacePrepMethodsInfo { get; set; }
        public bool? NonSpecAFPPosition { get; set; }
        public decimal? NonSpecEstTotalArea { get; set; }
        public bool? NonSpecCCSFlag { get; set; }
        /// <summary>
        /// Plain bools, so false can't be told apart from never set.
        /// </summary>
        public bool NATimeline { get; set; }
        public bool NADuration { get; set; }
        public bool NAAttendees { get; set; }
        public bool ObserveredByValdalor { get; set; }
        public bool? ReworkNoPhotoAvailable { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<Sitemaster.Models.DBModels.SM_BSR_BatchSummary> bSR_BatchSummaries { get; set; }
        public DateTime? ActualImmersionDate { get; set; }
        public TimeSpan? ActualImmersionTime { get; set; }
        public bool? Rework { get; set; }
        public string ReworkDescription { get; set; }
        public long? MinImmersionTemp { get; set; }
        public TimeSpan? RecomImmersionTime { get; set; }
        public DateTime? RecomImmersionDate { get; set; }

        /// <summary>
        /// The ForeignKey only records the target type; no relationship property in this class uses
        /// it, so it loads as a plain nullable id.
        /// </summary>
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public long? Attendance { get; set; }

        public string Url { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue rather than null.
        /// </summary>
        public DateTime ClientCurrentDateTimeUTC { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SM_IR_AC_DC> AC_DCs { get; set; }

        public bool? DefectsObservedRemoved { get; set; }
        public long? DefectsRemovedReason { get; set; }
        public int Sync { get; set; }
        public string SyncDateTime { get; set; }
    }
}
