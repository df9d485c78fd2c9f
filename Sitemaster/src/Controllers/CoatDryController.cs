/*
 * Builds, tracks and validates a dry-coat inspection record before it is saved. The constructor
 * either starts a new record from the values held in DataFlowClass or loads an existing one. It
 * then subscribes to the record's change events, so that edits set hasChanged or hasMediaChanged.
 * ValidateAndSave uses those flags to decide whether to run the chain of validators. Each
 * validator appends ErrorMessage entries to ExceptionList, and the save only goes ahead when that
 * list stays empty. Several validators read WorkstepProgressed and taskName, so they depend on
 * being called in the order ValidateAndSave uses.
 */
using Sitemaster.Constants;
using Sitemaster.Controllers.Sync;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Resource;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.Controllers
{
    /// <summary>
    /// Works on the sM_IR_InspectionRecords record and the baseInspectionRecord snapshot, both
    /// reached through this class.
    /// </summary>
    public class CoatDryController : BaseIRController
    {
        #region Declaration

        /// <summary>
        /// Supplies GetTaskType, which turns the record's TaskTypeCode into the task name that the
        /// validators compare against.
        /// </summary>
        private IRCommonController irCommon;
        /// <summary>
        /// Used in the constructor to compute the starting InspectionProgress of a new record.
        /// </summary>
        private IRCommonDL sIRCommonDL;

        /// <summary>
        /// Set at the start of each validation pass, and stamped on every error entry as
        /// InspectionType, so it must be filled before any validator runs.
        /// </summary>
        string taskName;


        public bool hasChanged;
        /// <summary>
        /// Set from outside this class. While true, an existing record is validated and saved even
        /// when no field change was seen.
        /// </summary>
        public bool isRecording;
        #endregion

        #region Constructor

        /// <summary>
        /// An inspectionRecordId of 0 means a new record, built from DataFlowClass. Any other value
        /// loads that record through GetRecordDetail, with editype passed along.
        /// </summary>
        public CoatDryController(IUpdateScreen _updateScreen, long inspectionRecordId = 0, string editype = "")
        {
            updateScreen = _updateScreen;
            irCommon = new IRCommonController(_updateScreen);
            sIRCommonDL = new IRCommonDL();
            if (inspectionRecordId == 0)
            {
                sM_IR_InspectionRecords = new InspectionRecordBO();
                sM_IR_InspectionRecords.HullMapId = DataFlowClass.HullMapId;
                sM_IR_InspectionRecords.SSISystemPositionId = DataFlowClass.SystemId;
                sM_IR_InspectionRecords.TaskTypeCode = DataFlowClass.TaskTypeCode;
                sM_IR_InspectionRecords.MultizoneList = DataFlowClass.MultiZoneIds;
                sM_IR_InspectionRecords.ProjectId = DataFlowClass.ProjectId;
                sM_IR_InspectionRecords.TankID = DataFlowClass.TankId;
                sM_IR_InspectionRecords.PositionId = DataFlowClass.PositionId;
                sM_IR_InspectionRecords.MultiPositionList = DataFlowClass.MultiPositionIds;
                sM_IR_InspectionRecords.InspectionDate = DateTime.Now.Date;
                sM_IR_InspectionRecords.InspectionDate = DateTime.Now.Date;
                // Start time is the current hour and minute with seconds dropped. With a 15-minute
                // default duration, a record begun at 14:37:52 starts at 14:37 and runs to 14:52.
                sM_IR_InspectionRecords.StartTime = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0);
                sM_IR_InspectionRecords.Duration = TimeSpan.FromMinutes(15);
                GetDefaultAttendee();

                // Runs only when more than one position is selected. For the first active position
                // with a zone list, every active position gets a new list of those zones ordered
                // by Active, descending. Later passes re-sort a list with the same content, so the
                // result does not change.
                if (sM_IR_InspectionRecords.MultiPositionList != null && sM_IR_InspectionRecords.MultiPositionList.Count > 1)
                {
                    foreach (var item in sM_IR_InspectionRecords.MultiPositionList)
                    {
                        if (item.Zonelist != null && item.IsActive)
                        {
                            List<MultizoneBO> ZoneList = item.Zonelist;
                            if (ZoneList != null)
                            {
                                foreach (var mpositionItem in sM_IR_InspectionRecords.MultiPositionList)
                                {
                                    if (mpositionItem.IsActive)
                                    {
                                        mpositionItem.Zonelist = ZoneList.OrderByDescending(x => x.Active).ToList();
                                    }
                                }
                            }
                        }
                    }
                }

                sM_IR_InspectionRecords.InspectionProgress = sIRCommonDL.GetPendingMax(sM_IR_InspectionRecords);
                // The snapshot taken here is the baseline that CompareTaskTypeCode uses to tell
                // whether ContractorAction was changed.
                this.baseInspectionRecord = sM_IR_InspectionRecords.copyByValue();
                // The multi-zone and multi-position selections are cleared once they are copied,
                // so the next controller does not pick them up again.
                DataFlowClass.MultiZoneIds = null;
                DataFlowClass.MultiPositionIds = null;
            }
            else
            {
                GetRecordDetail(inspectionRecordId, editype);
            }
            // Reset after the record is built or loaded, so filling it in during construction does
            // not count as a user edit.
            hasChanged = false;
            hasMediaChanged = false;
            // Only the Audios collection is hooked here. The other collections are hooked when
            // their property is reassigned, in the handler below.
            sM_IR_InspectionRecords.PropertyChanged += SM_IR_InspectionRecords_PropertyChanged;
            if (sM_IR_InspectionRecords.Audios != null)
                sM_IR_InspectionRecords.Audios.CollectionChanged += Audios_CollectionChanged;

        }
        #endregion

        #region Event based methods

        /// <summary>
        /// When a collection property is given a new instance, the handler subscribes to that
        /// instance instead of marking a change. A new NoPhotoAvailable value counts as a media
        /// change. Any other property sets hasChanged.
        /// </summary>
        private void SM_IR_InspectionRecords_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Audios")
            {
                sM_IR_InspectionRecords.Audios.CollectionChanged += Audios_CollectionChanged;
            }
            else if (e.PropertyName == "ProductInfo")
            {
                sM_IR_InspectionRecords.ProductInfo.CollectionChanged += ProductInfo_CollectionChanged;
            }
            else if (e.PropertyName == "CoatingDefectsInfo")
            {
                sM_IR_InspectionRecords.CoatingDefectsInfo.CollectionChanged += CoatingDefectsInfo_CollectionChanged; ;
            }
            else if (e.PropertyName == "AdditionalOperationsInfo")
            {
                sM_IR_InspectionRecords.AdditionalOperationsInfo.CollectionChanged += AdditionalOperationsInfo_CollectionChanged; ;
            }
            else if (e.PropertyName == "TaskMediaMapping")
            {
                sM_IR_InspectionRecords.TaskMediaMapping.CollectionChanged += TaskMediaMapping_CollectionChanged;
            }
            else if (e.PropertyName == "NoPhotoAvailable")
            {
                hasMediaChanged = true;
            }
            else
            {
                hasChanged = true;
            }

        }

        private void AdditionalOperationsInfo_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            hasChanged = true;
        }
        private void TaskMediaMapping_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            hasChanged = true;
        }

        private void CoatingDefectsInfo_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            hasChanged = true;
        }


        private void Handle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            hasChanged = true;
        }

        private void ProductInfo_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            hasChanged = true;
        }

        private void Audios_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            hasChanged = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, a new record (ID 0) is always validated and
        /// saved. An existing record is only validated and saved when it has a field change, a
        /// media change or a recording in progress.
        /// </summary>
        public override void ValidateAndSave()
        {
            try
            {
                if ((hasChanged || hasMediaChanged || isRecording) && sM_IR_InspectionRecords.InspectionRecordsID != 0 || (sM_IR_InspectionRecords.InspectionRecordsID == 0))
                {
                    // When only media changed, MultiEditForPhotos is flagged on the record before
                    // it is saved.
                    if (!hasChanged && hasMediaChanged)
                    {
                        sM_IR_InspectionRecords.MultiEditForPhotos = true;
                    }
                    // Cleared so that errors from an earlier attempt do not block this one.
                    ExceptionList.Clear();
                    taskName = irCommon.GetTaskType(Convert.ToInt32(sM_IR_InspectionRecords.TaskTypeCode)).TaskTypeName.ToUpper();
                    base.ValidateAndSave(taskName);
                    ValidateStartTime(taskName);
                    // The order matters: ValidateWorkstepProgressed must run before
                    // ValidateProgressedIR and ValidateInspectionProgress, because both read the
                    // WorkstepProgressed value it sets.
                    ValidateCoreAssessment();
                    validateFreeTextCoatingDefect();
                    ValidateFreeTextAddOps();
                    ValidateWorkstepProgressed();
                    ValidateProgressedIR();
                    ValidateAudio(taskName);
                    ValidateInspectionProgress();


                    // All validators run first, so the user gets every error at once in a single
                    // IRValidationException, not just the first.
                    if (ExceptionList.Count > 0)
                    {
                        throw (new IRValidationException(ExceptionList));
                    }


                    // The completion status is worked out only after validation passes, just
                    // before the record is written.
                    sM_IR_InspectionRecords.CompleteStatus = IRCommonController.SetIRCompletedStatus(sM_IR_InspectionRecords);
                    Save();
                }
            }
            catch (IRValidationException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other exception is logged and passed on, so the caller sees the error.
                DBHelper.TraceErrorLog(ex, 0, "");
                throw;
            }
        }

        /// <summary>
        /// Maps COAT_1_DRY to COAT_8_DRY onto IRUtility.DC1 to DC8, and returns an empty string for
        /// anything else. acType must not be null, because Equals is called on it.
        /// </summary>
        public string GetDryCoatType(string acType)
        {
            if (acType.Equals("COAT_1_DRY"))
                return IRUtility.DC1;
            else if (acType.Equals("COAT_2_DRY"))
                return IRUtility.DC2;
            else if (acType.Equals("COAT_3_DRY"))
                return IRUtility.DC3;
            else if (acType.Equals("COAT_4_DRY"))
                return IRUtility.DC4;
            else if (acType.Equals("COAT_5_DRY"))
                return IRUtility.DC5;
            else if (acType.Equals("COAT_6_DRY"))
                return IRUtility.DC6;
            else if (acType.Equals("COAT_7_DRY"))
                return IRUtility.DC7;
            else if (acType.Equals("COAT_8_DRY"))
                return IRUtility.DC8;
            else
                return string.Empty;

        }

        /// <summary>
        /// A static pass-through to DCIRDL, so it needs no controller instance.
        /// </summary>
        public static List<BELRANIXProductsInfoBO> GetSiteSpecDataForDryCoat(long projectID, long systemID, long hullMapID, long currentaskTypeId, long sIRInspectinrecordID)
        {
            return DCIRDL.GetSiteSpecDataForDryCoat(projectID, systemID, hullMapID, currentaskTypeId, sIRInspectinrecordID);
        }
        #endregion

        #region common methods
        /// <summary>
        /// If ContractorAction matches any of the six listed reference codes, the workstep is
        /// marked as not progressed. If there is no match, including a null ContractorAction, it is
        /// marked as progressed.
        /// </summary>
        private void ValidateWorkstepProgressed()
        {
            var code = new SM_SYS_ReferenceCodes();
            List<string> referenceList = new List<string>();
            referenceList.Add("DCT06");
            referenceList.Add("DCT07");
            referenceList.Add("DCT08");
            referenceList.Add("DCT09");
            referenceList.Add("DCT12");
            referenceList.Add("DCT14");

            var DCActionTypeList = iRCommonDL.GetRefMultipleCodes(referenceList).Where(x => x.ReferenceCodeId == sM_IR_InspectionRecords.ContractorAction).ToList();
            if (DCActionTypeList.Count > 0)
            {
                code = DCActionTypeList.FirstOrDefault();
            }


            if (code != null && code.ReferenceCodeId != 0)
            {
                sM_IR_InspectionRecords.WorkstepProgressed = false;
            }
            else
            {
                sM_IR_InspectionRecords.WorkstepProgressed = true;
            }
        }

        /// <summary>
        /// Runs only when an existing record is edited. For each position or zone, it fetches the
        /// most recent LLV IR log entry by CreatedDate and checks it with CompareTaskTypeCode.
        /// </summary>
        private void ValidateProgressedIR()
        {
            if (this.sM_IR_InspectionRecords.InspectionRecordsID != 0)  //Edit mode
            {
                if (sM_IR_InspectionRecords.MultiPositionList != null && sM_IR_InspectionRecords.MultiPositionList.Count > 1)
                {
                    foreach (var MPositionItem in sM_IR_InspectionRecords.MultiPositionList)
                    {
                        if (MPositionItem.Zonelist != null && MPositionItem.Zonelist.Any())
                        {
                            foreach (var item in MPositionItem.Zonelist)
                            {
                                // Stops at the first location that raises an error, so the same
                                // message is added at most once.
                                InspectionRecordBO mInspectionRecordBO = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, item.ZoneId, MPositionItem.IrSysPosId, true).OrderByDescending(x => x.CreatedDate).FirstOrDefault();
                                if (CompareTaskTypeCode(mInspectionRecordBO))
                                    return;
                            }
                        }
                        else if (MPositionItem.IsOtherPosition)
                        {
                            // A position with no zones but marked IsOtherPosition is looked up
                            // with zone ID 0.
                            InspectionRecordBO mInspectionRecordBO = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, 0, MPositionItem.IrSysPosId, true).OrderByDescending(x => x.CreatedDate).FirstOrDefault();
                            if (CompareTaskTypeCode(mInspectionRecordBO))
                                return;
                        }
                    }

                }
                else if (sM_IR_InspectionRecords.MultizoneList != null && sM_IR_InspectionRecords.MultizoneList.Count > 1)
                {
                    foreach (var item in sM_IR_InspectionRecords.MultizoneList)
                    {
                        InspectionRecordBO mInspectionRecordBO = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, item.ZoneId, DataFlowClass.SystemId, true).OrderByDescending(x => x.CreatedDate).FirstOrDefault();
                        if (CompareTaskTypeCode(mInspectionRecordBO))
                            break;
                    }
                }
                else
                {
                    // With a single zone, the hull map ID stands in as the zone, or 0 when it is
                    // null. The result is not needed because nothing runs after this call.
                    InspectionRecordBO mInspectionRecordBO = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, DataFlowClass.HullMapId.GetValueOrDefault(), DataFlowClass.SystemId, true).OrderByDescending(x => x.CreatedDate).FirstOrDefault();
                    var returnvalue = CompareTaskTypeCode(mInspectionRecordBO);
                }
            }
        }

        /// <summary>
        /// Adds an error and returns true only if all four conditions hold. The latest logged
        /// record must exist, and its task type must differ from this record's. The workstep must
        /// not be progressed, and ContractorAction must differ from the baseline snapshot. For
        /// example, if the latest log is for another coat and the action was changed to one of the
        /// six non-progress codes, the check fails.
        /// </summary>
        private bool CompareTaskTypeCode(InspectionRecordBO mInspectionRecordBO)
        {
            if (mInspectionRecordBO != null && this.sM_IR_InspectionRecords.TaskTypeCode != mInspectionRecordBO.TaskTypeCode && this.sM_IR_InspectionRecords.WorkstepProgressed == false)
            {
                if (this.sM_IR_InspectionRecords.ContractorAction != baseInspectionRecord.ContractorAction)
                {
                    ExceptionList.Add(new ErrorMessage { Text = "IRActionTaken_NoProgress", TabTypeText = AppResources.Assessment, InspectionType = this.taskName, Id = -1, ModelProperty = "ContractorAction" });
                    return true;
                }
            }
            return false;
        }

        public void ValidateCoreAssessment()
        {
            // The task name is looked up again here because this method is public and can be
            // called on its own, before taskName is set.
            string TaskType = irCommon.GetTaskType(Convert.ToInt32(sM_IR_InspectionRecords.TaskTypeCode)).TaskTypeName.ToUpper();
            switch (TaskType)
            {
                case "COAT_1_DRY":
                case "COAT_2_DRY":
                case "COAT_3_DRY":
                case "COAT_4_DRY":
                case "COAT_5_DRY":
                case "COAT_6_DRY":
                case "COAT_7_DRY":
                case "COAT_8_DRY":
                    // These two checks exclude each other. A missing CoreAssessment gives one
                    // error. When CoreAssessment is present, a null ContractorAction gives the
                    // other.
                    if (!sM_IR_InspectionRecords.CoreAssessment.HasValue)
                    {
                        ExceptionList.Add(new ErrorMessage { Text = "IRCoreAssessment", TabTypeText = AppResources.Assessment, InspectionType = this.taskName, Id = -1, ModelProperty = "CoreAssessment" });
                    }
                    if (sM_IR_InspectionRecords.CoreAssessment.HasValue)
                    {
                        if (sM_IR_InspectionRecords.ContractorAction == null)
                            ExceptionList.Add(new ErrorMessage { Text = "IRActionTakenContract", TabTypeText = AppResources.Assessment, InspectionType = this.taskName, Id = -1, ModelProperty = "ContractorAction" });
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the first defect entry whose DefectId is the CDC16 reference ID is checked. It must
        /// name an OtherCoatingDefectId, and when that is the VDI18 reference ID, free text is also
        /// required.
        /// </summary>
        public void validateFreeTextCoatingDefect()
        {
            long OtherCoatingDefectReferenceId = RCDL.GetReferenceCodeByCode("CDC16").ReferenceCodeId;
            long VDI18ReferenceId = RCDL.GetReferenceCodeByCode("VDI18").ReferenceCodeId;
            if (sM_IR_InspectionRecords.CoatingDefectsInfo != null)
            {
                CoatingDefectsBO mCoatingDefectsBO = sM_IR_InspectionRecords.CoatingDefectsInfo.Where(x => x.DefectId == OtherCoatingDefectReferenceId).FirstOrDefault();
                if (mCoatingDefectsBO != null)
                {
                    if (mCoatingDefectsBO.OtherCoatingDefectId == null)
                    {
                        ExceptionList.Add(new ErrorMessage { Text = "DCDefectOtherDefect", TabTypeText = AppResources.Defects, InspectionType = this.taskName, Id = -1, ModelProperty = "OtherCoatingDefectId" });
                    }
                    if (mCoatingDefectsBO.OtherCoatingDefectId == VDI18ReferenceId)
                    {
                        if (mCoatingDefectsBO.OthersFreeText == "" || mCoatingDefectsBO.OthersFreeText == null)
                        {
                            ExceptionList.Add(new ErrorMessage { Text = "DCDefectOtherDefectFreeText", TabTypeText = AppResources.Defects, InspectionType = this.taskName, Id = -1, ModelProperty = "OtherCoatingDefectFreeText" });
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Every additional operation whose OperationId is the others reference ID must carry
        /// non-empty free text. Each such entry without it adds its own error.
        /// </summary>
        public void ValidateFreeTextAddOps()
        {
            long OthersOpReferenceId = RCDL.GetReferenceCodeByCode(RCDL.ADD_OPS_OTHERS_DC).ReferenceCodeId;
            if (sM_IR_InspectionRecords.AdditionalOperationsInfo != null)
            {
                foreach (AdditionalOperationsBO item in sM_IR_InspectionRecords.AdditionalOperationsInfo)
                {
                    if (item.OperationId == OthersOpReferenceId)
                    {
                        if (item.OthersFreeText == null || item.OthersFreeText == string.Empty)
                        {
                            ExceptionList.Add(new ErrorMessage { Text = "IROtherAdditionalOper", TabTypeText = AppResources.Additional_Operation_Carried_Out, InspectionType = this.taskName, Id = -1, ModelProperty = "OthersFreeText" });
                        }
                    }
                    if (item.OthersFreeText != null)
                    {
                        if (item.OthersFreeText.Length > 100 && item.OthersFreeText.Length == 0)
                        {
                            ExceptionList.Add(new ErrorMessage { Text = "IRAddOperation", TabTypeText = AppResources.Additional_Operation_Carried_Out, InspectionType = this.taskName, Id = -1, ModelProperty = "OthersFreeText" });
                        }
                    }
                }
            }
        }

        #endregion

        #region Inspection Validation
        /// <summary>
        /// Checked only when the workstep is progressed. The prior dry-coat progress plus this
        /// record's progress may not be more than the inspected AC progress. For example, 60 + 30 =
        /// 90 against 80 fails, while 60 + 20 = 80 passes.
        /// </summary>
        public void ValidateInspectionProgress()
        {
            if (sM_IR_InspectionRecords.WorkstepProgressed)
            {
                decimal ProgessBefore = IRCommonDL.GetTotalDCProgress(sM_IR_InspectionRecords);
                decimal AcProgress = IRCommonDL.GetTotalAcInspectionProgres(sM_IR_InspectionRecords);
                // If InspectionProgress is null, the total is null and the comparison below is
                // false, so no error is added.
                decimal? ProgessTotal = ProgessBefore + sM_IR_InspectionRecords.InspectionProgress;
                if (ProgessTotal > AcProgress)
                    ExceptionList.Add(new ErrorMessage { Text = ResourceConstants.IRInspMorePendingMax, TabTypeText = AppResources.Brief, InspectionType = this.taskName, Id = -1, ModelProperty = "InspectionProgress" });
            }
        }
        #endregion

    }
}
