/*
 * Holds one inspection record for binding to the UI. It carries scalar fields, child collections
 * (findings, media mappings, audios, measurements and other step data) and several values that are
 * looked up in the database when read. Properties with backing fields compare the new value first
 * and raise PropertyChanged through OnPropertyChanged only on a change, but some stay silent on
 * the first value after null, or on a later replacement, as noted on each. SiteSpecId,
 * TaskSequence, PreviousTaskTypeCode and SystemName store nothing and run a lookup on every read,
 * and PreviousTaskTypeCode builds on TaskSequence. copyByValue gives a shallow copy, and
 * InspectionTimeForSort and DateStartTimeSort build sort keys from the date, start time and
 * duration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Sitemaster.DataBase;
using System.Collections.ObjectModel;
using Sitemaster.Utility;
 
namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// Only properties with a backing field whose setter calls OnPropertyChanged tell listeners
    /// about a change. Auto-properties such as TankID, InspectionType or Attendees change silently,
    /// so a UI bound to them will not refresh unless something else triggers it.
    /// </summary>
    public class InspectionRecordBO : INotifyPropertyChanged
    {
        public bool IsMultiPositionEdit { get; set; }
        public bool DFTMeasured { get; set; }
        public decimal? DFTMin { get; set; }
        public decimal? DFTMax { get; set; }
        public decimal? DFTAvg { get; set; }
        /*Local Changes properties*/
        #region Local Changes properties
        public long InspectionRecordsID { get; set; }
        // Extra property for web use, since inspectionrecordsid is applicable for windows.
        public long WebInspectionRecordsID { get; set; }

        public long ProjectId { get; set; }
        public Nullable<long> TaskTypeCode { get; set; }
        public Nullable<long> ExtentCode { get; set; }
        public Nullable<decimal> ExtentCodeDecimal { get; set; }
       
        public bool NoSurvey { get; set; }
        /// <summary>
        /// This is the backing field for ReasonCodeForNoSurvey. Because it is public, writing it
        /// directly skips the setter's change check and raises no event.
        /// </summary>
        public Nullable<long> reasonCodeForNoSurvey;
        public Nullable<long> ReasonCodeForNoSurvey
        {
            get
            {
                return reasonCodeForNoSurvey;
            }
            set
            {
                    if (reasonCodeForNoSurvey != value)       // Will execute only if value changed
                    {
                        // The event is raised after the field is stored, so a handler that reads
                        // ReasonCodeForNoSurvey sees the new value. Going from null to a
                        // value is silent, but going from a value back to null does notify.
                        bool wasSet = reasonCodeForNoSurvey != null;
                        reasonCodeForNoSurvey = value;
                        if (wasSet)                                     // This is to avoid onpropertychanged during initial binding
                            OnPropertyChanged("ReasonCodeForNoSurvey");
                    }
            }
        }
        private Nullable<DateTime> inspectionDate;
        public Nullable<DateTime> InspectionDate 
        {   get
            {
                return inspectionDate;
            }
            set
            {
                if (inspectionDate != value)       // Will execute only if value changed
                {
                    // Same order as ReasonCodeForNoSurvey: handlers run once InspectionDate
                    // holds the new value, and the first assignment from null is silent.
                    bool wasSet = inspectionDate != null;
                    inspectionDate = value;
                    if (wasSet)        // This is to avoid onpropertychanged during initial binding
                        OnPropertyChanged("InspectionDate");
                }
            }
        
        }
        /// <summary>
        /// Kept as a separate string: nothing in this class fills it from InspectionDate, so
        /// setting one does not update the other.
        /// </summary>
        public string InspectionDateDDMMYYYY { get; set; }
        private Nullable<TimeSpan> startTime;
        public Nullable<TimeSpan> StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                if (startTime != value)       // Will execute only if value changed
                {
                    startTime = value;
                    
                    // StartTime notifies whenever the new value is non-null, so the first value
                    // set after null does raise the event, while clearing back to null is silent;
                    // this is the reverse of InspectionDate's rule.
                    if (startTime != null)                                     // This is to avoid onpropertychanged during initial binding
                        OnPropertyChanged("StartTime");
                }
            }
        }
        public Nullable<long> IRSysPosId { get; set; }
        public Nullable<long> TankID { get; set; }
        private string notificationComment;
        public string NotificationComment
        {
            get
            {
                return notificationComment;
            }
            set
            {
                if (notificationComment != value)       // Will execute only if value changed
                {
                    notificationComment = value;
                    OnPropertyChanged("NotificationComment");
                }
            }
        }
        public string ActionTaken { get; set; }
        private Nullable<long> coreAssessment;
        public Nullable<long> CoreAssessment
        {
            get
            {
                return coreAssessment;
            }
            set
            {
                if (coreAssessment != value)       // Will execute only if value changed
                {
                    coreAssessment = value;
                    OnPropertyChanged("CoreAssessment");
                }
            }
        }
        private Nullable<long> contractorAction;
        public Nullable<long> ContractorAction
        {
            get
            {
                return contractorAction;
            }
            set
            {
                if (contractorAction != value)       // Will execute only if value changed
                {
                    contractorAction = value;
                    OnPropertyChanged("ContractorAction");
                }
            }
        }
        private Nullable<long> clientInvolvement;
        public Nullable<long> ClientInvolvement
        {
            get
            {
                return clientInvolvement;
            }
            set
            {
                if (clientInvolvement != value)       // Will execute only if value changed
                {
                    clientInvolvement = value;
                    OnPropertyChanged("ClientInvolvement");
                }
            }
        }
        public string InspectionType { get; set; }
        private Nullable<TimeSpan> duration;
        public Nullable<TimeSpan> Duration  
        {
            get
            {
                return duration;
            }
            set
            {
                if (duration != value)       // Will execute only if value changed
                {
                    duration = value;
                    // Same rule as StartTime: any change to a non-null Duration notifies, and
                    // clearing it to null does not.
                    if (duration != null)	// This is to avoid onpropertychanged during initial binding
                        OnPropertyChanged("Duration");
                }
            }
        }
        public bool WorkstepProgressed { get; set; }
        // Create the event declaration.
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The names passed in are string literals that match the property names, so renaming a
        /// property means changing its literal too, or bindings that key on the name stop
        /// refreshing.
        /// </summary>
        private void OnPropertyChanged(string propertyname)
        {
            //IF PropertyChanged is not null, means somewhere in UI they have 
            //subscribed to this event. We invoke that event.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }
        private Nullable<decimal> inspectionProgress;
        public Nullable<decimal> InspectionProgress
        {
            get
            {
                return inspectionProgress;
            }
            set
            {
                int _TaskSequence = 1;
                if (inspectionProgress != value)
                {
                    if (value != null && value.HasValue)
                    {
                        // With a divisor of 1 the remainder is the fractional part. For example, 3
                        // gives 0 and is stored through Math.Truncate, while 2.5 gives 0.5 and
                        // falls through to be stored unchanged. Null skips this block and is
                        // stored directly.
                        var temp = value % _TaskSequence;
                        if (temp == 0)
                        {
                            inspectionProgress = Math.Truncate(value.Value);
                            OnPropertyChanged("InspectionProgress");
                            // Returning here stops the event from being raised a second time by
                            // the fall-through path below.
                            return;
                        }
                    }
                    inspectionProgress = value;
                    OnPropertyChanged("InspectionProgress");
                }
            }
        }
        public Nullable<decimal> PendingMax { get; set; }
        public Nullable<decimal> OtherExtent { get; set; }
        public Nullable<bool> IsDeleted { get; set; }

        [IgnoreCompare]
        public Nullable<long> CreatedBy { get; set; }
        
        [IgnoreCompare]
        public string CreatedByName { get; set; }
        
        [IgnoreCompare]
        public Nullable<DateTime> CreatedDate { get; set; }

        [IgnoreCompare]
        public Nullable<long> UpdatedBy { get; set; }

        [IgnoreCompare]
        public Nullable<DateTime> UpdatedDate { get; set; }
        public Nullable<bool> CompleteStatus { get; set; }
        public decimal ZoneArea { get; set; }
        public Nullable<long> SSISystemPositionId { get; set; }
        public Nullable<long> HullMapId { get; set; }
        public Nullable<long> IRLLVImageId { get; set; }
        public string RecordName { get; set; }
        public Nullable<long> GroupingID { get; set; }
        public Nullable<long> MultiPosGroupingID { get; set; }
        private Nullable<bool> noPhotoAvailable;
        [MultiEditMediaIgnore]
        public Nullable<bool> NoPhotoAvailable
        {
            get
            {
                return noPhotoAvailable;
            }
            set
            {
                if (noPhotoAvailable != value)
                {
                    noPhotoAvailable = value;
                    OnPropertyChanged("NoPhotoAvailable");
                }
            }
        }
        /// <summary>
        /// Has no stored value: every read asks DBHelper for the site spec of SSISystemPositionId.
        /// It follows that field at once, but each read costs a lookup and the property raises no
        /// change event of its own.
        /// </summary>
        public Nullable<long> SiteSpecId { get { return DBHelper.GetDBHelper().GetSiteSpecId(this.SSISystemPositionId); } }
        public Nullable<long> PositionId { get; set; }
        public Nullable<bool> NonSpecAFPPosition { get; set; }
        private Nullable<decimal> nonSpecEstTotalArea;
        public Nullable<decimal> NonSpecEstTotalArea
        {
            get
            {
                return nonSpecEstTotalArea;
            }
            set
            {
                if (nonSpecEstTotalArea != value)
                {
                    // The event is raised after the store, and the first assignment from null is
                    // silent, as in ReasonCodeForNoSurvey.
                    bool wasSet = nonSpecEstTotalArea != null;
                    nonSpecEstTotalArea = value;
                    if (wasSet)                                     // This is to avoid onpropertychanged during initial binding
                        OnPropertyChanged("NonSpecEstTotalArea");
                }
            }
        }
        public bool NATimeline { get; set; }
        private bool nADuration;
        /// <summary>
        /// Besides notifying, NADuration affects InspectionTimeForSort: when it is true, Duration
        /// is left out of the sort key even if it holds a value.
        /// </summary>
        public bool NADuration
        {
            get
            {
                return nADuration;
            }
            set
            {
                if (nADuration != value)
                {
                    nADuration = value;
                    OnPropertyChanged("NADuration");
                }
            }
        }
        private bool naAttendees;
        public bool NAAttendees
        {
            get
            {
                return naAttendees;
            }
            set
            {
                if (naAttendees != value)
                {
                    naAttendees = value;
                    OnPropertyChanged("NAAttendees");
                }
            }
        }
        public DateTime ClientCurrentDateTimeUTC { get; set; }
        public int Sync { get; set; }
        public string SyncDateTime { get; set; }
        public Nullable<bool> ExclamationStatus { get; set; }
        public Nullable<bool> NonSpecCCSFlag { get; set; }
        public List<MultizoneBO> MultizoneList { get; set; }
        public List<MultiPositionBO> MultiPositionList { get; set; }

        /// <summary>
        /// Starts as an empty collection, so ProductInfo is non-null on a new record until
        /// something assigns null.
        /// </summary>
        private ObservableCollection<BELRANIXProductsInfoBO> productInfo = new ObservableCollection<BELRANIXProductsInfoBO>();
        private Nullable<long> attendance;
        public Nullable<long> Attendance
        {
            get
            {
                return attendance;
            }
            set
            {
                if (attendance != value)
                {
                    attendance = value;
                    OnPropertyChanged("Attendance");
                }
            }
        }

        private Nullable<bool> reworkNoPhotoAvailable;
        public Nullable<bool> ReworkNoPhotoAvailable
        {
            get
            {
                return reworkNoPhotoAvailable;
            }
            set
            {
                if (reworkNoPhotoAvailable != value)
                {
                    reworkNoPhotoAvailable = value;
                    OnPropertyChanged("ReworkNoPhotoAvailable");
                }
            }
        }

        private Nullable<DateTime> actualImmersionDate;
        public Nullable<DateTime> ActualImmersionDate
        {
            get
            {
                return actualImmersionDate;
            }
            set
            {
                if (actualImmersionDate != value)       // Will execute only if value changed
                {
                    actualImmersionDate = value;
                    OnPropertyChanged("ActualImmersionDate");
                }
            }

        }

        private Nullable<TimeSpan> actualImmersionTime;
        public Nullable<TimeSpan> ActualImmersionTime
        {
            get
            {
                return actualImmersionTime;
            }
            set
            {
                if (actualImmersionTime != value)       // Will execute only if value changed
                {
                    actualImmersionTime = value;
                    OnPropertyChanged("ActualImmersionTime");
                }
            }

        }

        // Made as property instead of simpl property to bind values for UI validatations
        public Nullable<bool> Rework { get { return rework; } set { if (rework != value) { rework = value; OnPropertyChanged("Rework"); } } }
        private string reworkDescription;
        public string ReworkDescription
        {
            get
            {
                return reworkDescription;
            }
            set
            {
                if (reworkDescription != value)       // Will execute only if value changed
                {
                    reworkDescription = value;
                    OnPropertyChanged("ReworkDescription");
                }
            }

        }

        private Nullable<long> minImmersionTemp;
        public Nullable<long> MinImmersionTemp
        {
            get
            {
                return minImmersionTemp;
            }
            set
            {
                if (minImmersionTemp != value)
                {
                    minImmersionTemp = value;
                    OnPropertyChanged("MinImmersionTemp");
                }
            }
        }

        private Nullable<TimeSpan> recomImmersionTime;
        public Nullable<TimeSpan> RecomImmersionTime
        {
            get
            {
                return recomImmersionTime;
            }
            set
            {
                if (recomImmersionTime != value)       // Will execute only if value changed
                {
                    recomImmersionTime = value;
                    OnPropertyChanged("RecomImmersionTime");
                }
            }

        }

        private Nullable<DateTime> recomImmersionDate;
        public Nullable<DateTime> RecomImmersionDate
        {
            get
            {
                return recomImmersionDate;
            }
            set
            {
                if (recomImmersionDate != value)       // Will execute only if value changed
                {
                    recomImmersionDate = value;
                    OnPropertyChanged("RecomImmersionDate");
                }
            }

        }

        public int TaskSequence
        {
            // Sequence number for all the records in TaskMainType table is same.
            // so single row is fetched for each main type name and sequence number is fetched.

            get
            {
                // Looks up the task type for TaskTypeCode on every read and takes its
                // TaskSequence. The result of GetTaskType is dereferenced directly, so this read
                // depends on that lookup returning an object for the current code.
                return DBHelper.GetDBHelper().GetTaskType(this.TaskTypeCode).TaskSequence;
            }
        }

        public bool PhotoObligatoryStatusMobile { get; set; }

        /// <summary>
        /// Replacing the whole collection notifies. Adding or removing items raises only the
        /// collection's own CollectionChanged, not a ProductInfo change.
        /// </summary>
        public ObservableCollection<BELRANIXProductsInfoBO> ProductInfo
        {
            get
            {
                return productInfo;
            }
            set
            {
                if (productInfo != value)
                {
                    productInfo = value;
                    OnPropertyChanged("ProductInfo");
                }
            }
        }

        #endregion          // Local changes
        /// <summary>
        /// Backing field for the Rework property declared above. Starting at false rather than null
        /// means a new record reads Rework as false; since the field is public, direct writes skip
        /// the event.
        /// </summary>
        public Nullable<bool> rework = false;
        // Similar to DeepCopy, only difference here is no serialization involved, so its faster than deepcopy via serialization
        public InspectionRecordBO copyByValue()
        {
            // MemberwiseClone copies fields one level deep. The lists and ObservableCollections
            // are shared with the original, so changing their contents shows in both objects, and
            // the PropertyChanged handlers are copied along with the rest.
            InspectionRecordBO copy = (InspectionRecordBO)this.MemberwiseClone();

            
            return copy;                    // Value type copy
        }
        ObservableCollection<InspectionFindingsBO> inspectionFindings;
        public ObservableCollection<InspectionFindingsBO> InspectionFindings
        {
            get
            {
                return inspectionFindings;
            }
            set
            {
                if (inspectionFindings != value)
                {
                    // The backing field starts null, so only the first assignment of a collection
                    // notifies. Later replacements are stored silently, and a bound view keeps
                    // showing the old collection unless it reads the property again.
                    if (inspectionFindings == null)
                    {
                        inspectionFindings = value;
                        OnPropertyChanged("InspectionFindings");
                    }
                    else
                        inspectionFindings = value;
                }
            }
        }
        public ObservableCollection<AttendeesBO> Attendees { get; set; }

        [MultiEditMediaIgnore]
        ObservableCollection<TaskMediaMappingBO> taskMediaMapping;
        public ObservableCollection<TaskMediaMappingBO> TaskMediaMapping
        {
            get
            {
                return taskMediaMapping;
            }
            set
            {
                if (taskMediaMapping != value)
                {
                    // Same rule as InspectionFindings: only an assignment over null raises the
                    // event.
                    if (taskMediaMapping == null)
                    {
                        taskMediaMapping = value;
                        OnPropertyChanged("TaskMediaMapping");
                    }
                    else
                        taskMediaMapping = value;
                }
            }
        }
        
        public List<StepExtentBO> StepExtentInfo { get; set; }
        ObservableCollection<InspectionAudioBO> audios;
        public ObservableCollection<InspectionAudioBO> Audios
        {
            get
            {
                return audios;
            }
            set
            {
                if (audios != value)
                {
                    // Same rule as InspectionFindings: only an assignment over null raises the
                    // event.
                    if (audios == null)
                    {
                        audios = value;
                        OnPropertyChanged("Audios");
                    }
                    else
                        audios = value;
                }
            }
        }
        
        

        public List<MeasurementsBO> MeasurementsInfo { get; set; }
        ObservableCollection<MeasurementFindingsBO> measurementFindingsInfo;
        public ObservableCollection<MeasurementFindingsBO> MeasurementFindingsInfo
        {
            get
            {
                return measurementFindingsInfo;
            }
            set
            {
                if (measurementFindingsInfo != value)
                {
                    // Same rule as InspectionFindings: only an assignment over null raises the
                    // event.
                    if (measurementFindingsInfo == null)
                    {
                        measurementFindingsInfo = value;
                        OnPropertyChanged("MeasurementFindingsInfo");
                    }
                    else
                        measurementFindingsInfo = value;
                }
            }
        }
        public List<BELRANIXSurfacePrepMethodBO> SurfacePrepMethodsInfo { get; set; }
        ObservableCollection<AdditionalOperationsBO> additionalOperationsInfo;
        public ObservableCollection<AdditionalOperationsBO> AdditionalOperationsInfo
        {
            get
            {
                return additionalOperationsInfo;
            }
            set
            {
                if (additionalOperationsInfo != value)
                {
                    // Unlike InspectionFindings, this notifies on any change to a non-null
                    // collection, replacements included, and stays silent when set to null.
                    additionalOperationsInfo = value;
                    // This is to avoid onpropertychanged during initial binding
                    if (value != null)
                        OnPropertyChanged("AdditionalOperationsInfo");
                    
                }
            }
        }
        private ObservableCollection<CoatingDefectsBO> coatingDefectsInfo;
        public ObservableCollection<CoatingDefectsBO> CoatingDefectsInfo
        {
            get
            {
                return coatingDefectsInfo;
            }
            set
            {
                // Notifies on every change, including a change to null.
                if (coatingDefectsInfo != value)
                {
                    coatingDefectsInfo = value;
                    OnPropertyChanged("CoatingDefectsInfo");
                }
            }
        }
        public ObservableCollection<AmbientConditionsBO> AmbientCondition { get; set; }
        public ObservableCollection<BatchSummaryBO> batchSummaryBOs { get; set; }
        public List<int> listSelectedCellTag { get; set; }
        public bool IsWebSync { get; set; }
        public List<AC_DCBO> ApplyCoatsForDC { get; set; }
        public bool IsUpdated { get; set; }
        public Nullable<long> PreviousTaskTypeCode
        {
            get
            {
                // Passes this record's TaskSequence, which is itself a lookup, together with
                // SSISystemPositionId and ProjectId, so one read makes two DBHelper calls.
                return DBHelper.GetDBHelper().GetPreviousTaskType((long?)this.TaskSequence, this.SSISystemPositionId, this.ProjectId);
            }
        }

        [IgnoreCompare]
        public string HrsSince
        {
            get;
            set;
        }
        private bool observeredByValdalor;

        public bool ObserveredByValdalor
        {
            get
            {
                return observeredByValdalor;
            }
            set
            {
                if (observeredByValdalor != value)
                {
                    observeredByValdalor = value;
                    OnPropertyChanged("ObserveredByValdalor");
                }
            }
        }

        [IgnoreCompare]
        public bool MultiEditForPhotos { get; set; }

        [IgnoreCompare]
        public bool IsCoatingDefectsExist { get; set; }

        //CCS LESS ENHANCEMENT
        public SystemPositionsBO SystemPositionNSPData { get; set; }
        public ReferenceCodeFreeTextBO ReferenceCodeFreeTextData { get; set; }
        public PMPropertyMapMasterBO PMPropertyMapMasterData { get; set; }

        public Nullable<long> PositionalGroupFolderId { get; set; }  //for enhancement - storing while publish or saving individual positional group
        public Nullable<long> PositionFolderId { get; set; } //for enhancement - storing while publish or saving individual position
        public Nullable<long> WorkStepFolderId { get; set; }   //for enhancement - storing while publish or saving individual worksteps
        public bool IsPublished { get; set; }

        [IgnoreCompare]
        public string SystemName
        {
            get
            {
                // Resolved through IRCommonDL from SSISystemPositionId on every read rather than
                // stored.
                return IRCommonDL.GetSystemPositionName(this.SSISystemPositionId);
            }
        }

        public Nullable<bool> DefectsObservedRemoved { get; set; }     //for enhancement - Yes-true, No-false
        public Nullable<long> DefectsRemovedReason { get; set; }  
        public Nullable<DateTime> CreatedDateUTC
        { get; set; }
        public Nullable<DateTime> UpdatedDateUTC
        { get; set; }

        private Nullable<DateTime> agValidationDate;
        public Nullable<DateTime> AGValidaitonDate
        {
            get
            {
                return agValidationDate;
            }
            set
            {
                if (agValidationDate != value)
                {
                    agValidationDate = value;
                    // The event name matches the property's own spelling, AGValidaitonDate, which
                    // is the name that bindings must use.
                    OnPropertyChanged("AGValidaitonDate");
                }
            }
        }

        public bool isDeleteUnusedBatchSummary { get; set; }

        public DateTime InspectionTimeForSort
        {
            get
            {
                // With no InspectionDate the key falls back to CreatedDate. Its Value throws
                // InvalidOperationException if it is also null, so a record sorted this way needs
                // at least one of the two dates.
                if (this.InspectionDate == null)
                    return this.CreatedDate.Value;
                var actualInspDate = this.InspectionDate;
                // Only the Hours and Minutes of StartTime and Duration are added to the date's
                // midnight, so seconds and whole days are dropped. For example, on date D,
                // StartTime 09:30 and Duration 02:45 give D 12:15. A Duration of 1.02:00 adds only
                // two hours, and with NADuration true the same record gives D 09:30.
                var actualEndTime = actualInspDate.Value.Date.AddHours(this.StartTime.HasValue ? this.StartTime.Value.Hours : 0).AddMinutes(this.StartTime.HasValue ? this.StartTime.Value.Minutes : 0)
                    .AddHours(this.Duration.HasValue && !this.NADuration ? this.Duration.Value.Hours : 0).AddMinutes(this.Duration.HasValue && !this.NADuration ? this.Duration.Value.Minutes : 0);
                return actualEndTime;
            }

        }

        public DateTime DateStartTimeSort
        {
            get
            {
                if (this.InspectionDate == null)
                    return this.CreatedDate.Value;
                var actualInspDate = this.InspectionDate;
                // Same fallback and start-time arithmetic as InspectionTimeForSort but without
                // Duration, so StartTime 09:30 on date D gives D 09:30 whatever the duration.
                var actualStartTime = actualInspDate.Value.Date.AddHours(this.StartTime.HasValue ? this.StartTime.Value.Hours : 0).AddMinutes(this.StartTime.HasValue ? this.StartTime.Value.Minutes : 0);
                return actualStartTime;
            }
        }

        public int LogSequenceNumber { get; set; }

    }
}
