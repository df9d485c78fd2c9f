/*
 * Builds a new inspection record for the FW_CLEAN module or loads an existing one, then validates
 * and saves it. The constructor fills a new record from the shared DataFlowClass selection and
 * sets defaults, or loads a stored record. It snapshots the record into baseInspectionRecord and
 * subscribes to property and audio changes so that edits can be tracked. ValidateAndSave resets
 * ExceptionList and runs a fixed chain of validators that each append errors. If any error was
 * added it throws IRValidationException; otherwise it sets progress to 100, computes the
 * completion status and saves.
 */
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Resource;
using Sitemaster.Utility;
using Sitemaster.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Sitemaster.Controllers
{
    public class FWCController : Controllers.Sync.BaseIRController
    {
        #region Constructors
        /// <summary>
        /// This constructor for Add New IR or loading an existing IR
        /// </summary>
        public FWCController(IUpdateScreen _updateScreen, long inspectionRecordId, string editype = "")
            : base()
        {
            updateScreen = _updateScreen;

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
                // The shared position selection is cleared once it has been copied, so the next
                // new record built from DataFlowClass in this constructor does not inherit it.
                DataFlowClass.MultiPositionIds = null;
                sM_IR_InspectionRecords.InspectionDate = DateTime.Now.Date;
                #region Default Values
                sM_IR_InspectionRecords.InspectionDate = DateTime.Now.Date;
                // Seconds are dropped from the start time: at 14:37:52 the value becomes 14:37:00.
                sM_IR_InspectionRecords.StartTime = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0);
                sM_IR_InspectionRecords.Duration = TimeSpan.FromMinutes(15);
                GetDefaultAttendee();
                #endregion
                // This value snapshot of the defaults is the baseline that CompareTaskTypeCode
                // uses to tell whether ContractorAction was changed.
                baseInspectionRecord = sM_IR_InspectionRecords.copyByValue();
            }
            else
            {
                // The subscription below dereferences sM_IR_InspectionRecords, so this path must
                // leave the record set.
                GetRecordDetail(inspectionRecordId, editype);
            }

            // Flags are reset before the handlers are attached, so a freshly built or loaded
            // record starts out unchanged.
            hasChanged = false;
            hasMediaChanged = false;
            sM_IR_InspectionRecords.PropertyChanged +=
               new PropertyChangedEventHandler(SM_IR_InspectionRecords_PropertyChanged);

            //Event added to ObservableCollection for Flag Audio changed if user add new audio record
            if (sM_IR_InspectionRecords.Audios != null)
            {
                // Audio tracking is attached only when the record already has an Audios
                // collection; a record without one gets no audio change notifications from here.
                sM_IR_InspectionRecords.Audios.CollectionChanged += Audios_CollectionChanged;
            }

        }
        #endregion

        #region Validations

        /// <summary>
        /// Validate FWC Module and save the record
        /// </summary>
        public override void ValidateAndSave()
        {
            int IRProgress = 100;
            try
            {
                // && binds tighter than ||, so a new record (ID 0) is always validated. An
                // existing record is validated only when fields or media changed or a recording is
                // in progress. For example, ID 5 with nothing changed and no recording skips
                // validation and saving entirely.
                if ((hasChanged || hasMediaChanged || isRecording) && sM_IR_InspectionRecords.InspectionRecordsID != 0 || sM_IR_InspectionRecords.InspectionRecordsID == 0)
                {
                    // When only media changed, the record is flagged for a photo-only multi-edit.
                    if (!hasChanged && hasMediaChanged)
                    {
                        sM_IR_InspectionRecords.MultiEditForPhotos = true;
                    }

                    // Errors left over from an earlier save attempt are discarded so that only
                    // this run's findings are reported.
                    ExceptionList.Clear();

                    //Common validation for Progress Inspection Record
                    base.ValidateAndSave("FW_CLEAN");
                    ValidateStartTime("FW_CLEAN");
                    ValidateStepExtent();

                    ValidateCoreAssesment();
                    ValidateWorkstepProgressed();
                    ValidateProgressedIR();
                    ValidateAudio("FW_CLEAN");

                    #region Throw Exception
                    // All validators run first and their errors are thrown together, so the caller
                    // sees every problem at once.
                    if (ExceptionList.Count > 0)
                    {
                        throw new IRValidationException(ExceptionList);
                    }
                    #endregion

                    // IF Validation succeeds, continue with saving..
                    sM_IR_InspectionRecords.InspectionProgress = IRProgress;

                    // This runs after InspectionProgress is set, so the helper receives the record
                    // with progress already at 100.
                    sM_IR_InspectionRecords.CompleteStatus = IRCommonController.SetIRCompletedStatus(sM_IR_InspectionRecords);

                    // Save Record
                    Save();
                }
            }
            catch (IRValidationException ex)
            {
                // Validation failures go back to the caller without being logged; only unexpected
                // errors reach the trace log.
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and then passed on, so the caller sees the error.
                DBHelper.TraceErrorLog(ex);
                throw;
            }

        }

        /// <summary>
        /// Validation for Core assessment values
        /// </summary>
        private void ValidateCoreAssesment()
        {
            // Assessment rules apply only to records whose task type is the FWCSR reference code.
            if (sM_IR_InspectionRecords.TaskTypeCode == RCDL.GetReferenceCodeByCode("FWCSR").ReferenceCodeId)
            {

                // At most one of the two errors is added: ContractorAction is checked only once
                // CoreAssessment has a value.
                if (!sM_IR_InspectionRecords.CoreAssessment.HasValue)
                {
                    ExceptionList.Add(new ErrorMessage() { Text = "IRCoreAssessment", TabTypeText = AppResources.Assessment, InspectionType = "FW_CLEAN", Id = -1, ModelProperty = "CoreAssessment" });
                }
                if (sM_IR_InspectionRecords.CoreAssessment.HasValue && !sM_IR_InspectionRecords.ContractorAction.HasValue)
                {
                    ExceptionList.Add(new ErrorMessage() { Text = "IRActionTakenContract", TabTypeText = AppResources.Assessment, InspectionType = "FW_CLEAN", Id = -1, ModelProperty = "ContractorAction" });
                }
            }
        }

        /// <summary>
        /// Validate Actual extent and other extent value
        /// </summary>
        private void ValidateStepExtent()
        {
            // The extent counts as filled when the first entry has either an actual or an other
            // extent. Otherwise the whole list is replaced with one entry set to the "100"
            // extent-percentage code.
            if (sM_IR_InspectionRecords.StepExtentInfo != null && sM_IR_InspectionRecords.StepExtentInfo.Count != 0 && (sM_IR_InspectionRecords.StepExtentInfo[0].ActualExtent != null || sM_IR_InspectionRecords.StepExtentInfo[0].OtherExtent != null))
            {

            }
            else
            {
                StepExtentBO mStepExtentBO = new StepExtentBO() { ActualExtent = RCDL.GetReferenceModel(RCDL.IR_EXTENT_PECENTAGE, "100").ReferenceCodeId, OtherExtent = null };
                sM_IR_InspectionRecords.StepExtentInfo = new List<StepExtentBO>() { mStepExtentBO };
            }

            // Per-position extents are checked only when more than one position is selected. The
            // first position lacking both extents is reported with its list index as Id, and the
            // loop stops so at most one such error is added.
            if (sM_IR_InspectionRecords.MultiPositionList != null && sM_IR_InspectionRecords.MultiPositionList.Count() > 1)
            {
                foreach (var item in sM_IR_InspectionRecords.MultiPositionList)
                {
                    if (item.Extent == null && item.OtherExtent == null)
                    {
                        int Cnt = sM_IR_InspectionRecords.MultiPositionList.IndexOf(item);
                        ExceptionList.Add(new ErrorMessage() { Text = "PositionActualExtent", TabTypeText = AppResources.Method, InspectionType = "FW_CLEAN", Id = (int)Cnt, ModelProperty = "Extent" });
                        break;
                    }
                }
            }
            // The first step-extent entry is tied to surface-prep step 1 before saving.
            if (sM_IR_InspectionRecords.StepExtentInfo != null && sM_IR_InspectionRecords.StepExtentInfo.Count > 0)
                sM_IR_InspectionRecords.StepExtentInfo[0].SurfacePrepStepId = 1;
        }

        /// <summary>
        /// Validate and set the boolean value for filled progress condition 
        /// </summary>
        private void ValidateWorkstepProgressed()
        {
            // If no reference code matches, this fresh instance is kept and the Id check below
            // decides the outcome.
            SM_SYS_ReferenceCodes mSM_SYS_ReferenceCodes = new SM_SYS_ReferenceCodes();
            var mRefCodeList = new List<string>();
            //Added for Casualty Intervention Report
            mRefCodeList.Add("COA10");
            mRefCodeList.Add("COA11");
            mRefCodeList.Add("COA14");
            //Added for Coating Repair Addendum Report
            mRefCodeList.Add("CORA7");
            mRefCodeList.Add("CORA8");
            mRefCodeList.Add("CORA9");

            // The six codes are fetched and filtered to the one matching the record's
            // ContractorAction. A match means the contractor action is one of these report codes.
            var results = iRCommonDL.GetRefMultipleCodes(mRefCodeList).Where(x => x.ReferenceCodeId == sM_IR_InspectionRecords.ContractorAction).ToList();
            if (results.Count > 0)
            {
                mSM_SYS_ReferenceCodes = results.FirstOrDefault();
            }

            // A matching report code marks the workstep as not progressed; any other action, or
            // none, marks it as progressed.
            if (mSM_SYS_ReferenceCodes != null && mSM_SYS_ReferenceCodes.ReferenceCodeId != 0)
            {
                sM_IR_InspectionRecords.WorkstepProgressed = false;
            }
            else
            {
                sM_IR_InspectionRecords.WorkstepProgressed = true;
            }

            if ((bool)sM_IR_InspectionRecords.WorkstepProgressed)
            {
                // A progressed record is checked in the data layer for an existing FWC record, and
                // a duplicate adds an error on the Brief tab.
                if (IRCommonDL.CheckExistingFWCIR(sM_IR_InspectionRecords))
                {
                    ExceptionList.Add(new ErrorMessage() { Text = "IRFWCDuplicateProgressedRecord", TabTypeText = AppResources.Brief, InspectionType = "FW_CLEAN", Id = -1 });
                }
            }
        }

        /// <summary>
        /// Validate Method dependent on IR
        /// </summary>
        private void ValidateProgressedIR()
        {
            // New records skip this check. Existing ones look up the latest log entry for each
            // multi-position zone, for each zone in a multi-zone selection, or for the single hull
            // map and system, in that order of preference.
            if (sM_IR_InspectionRecords.InspectionRecordsID != 0)
            {
                if (sM_IR_InspectionRecords.MultiPositionList != null && sM_IR_InspectionRecords.MultiPositionList.Count > 1)
                {
                    foreach (var mMultiPosition in sM_IR_InspectionRecords.MultiPositionList)
                    {
                        if (mMultiPosition.Zonelist != null && mMultiPosition.Zonelist.Any())
                        {
                            foreach (var item in mMultiPosition.Zonelist)
                            {
                                // OrderByDescending on CreatedDate followed by FirstOrDefault
                                // picks the newest log entry, or null when the lookup returns
                                // nothing.
                                var insprecobj = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, item.ZoneId, mMultiPosition.IrSysPosId, true).OrderByDescending(x => x.CreatedDate).FirstOrDefault();
                                if (CompareTaskTypeCode(insprecobj))
                                {
                                    // The first mismatch ends the whole scan, so at most one error
                                    // is added.
                                    return;
                                }
                            }
                        }
                        else if (mMultiPosition.IsOtherPosition)
                        {
                            // Other positions without zones are looked up with zone 0.
                            var insprecobj = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, 0, mMultiPosition.IrSysPosId, true).OrderByDescending(x => x.CreatedDate).FirstOrDefault();
                            if (CompareTaskTypeCode(insprecobj))
                            {
                                return;
                            }
                        }
                    }
                }
                else if (sM_IR_InspectionRecords.MultizoneList != null && sM_IR_InspectionRecords.MultizoneList.Count > 1)
                {
                    foreach (var item in sM_IR_InspectionRecords.MultizoneList)
                    {
                        var insprecobj = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, item.ZoneId, DataFlowClass.SystemId, true).OrderByDescending(x => x.CreatedDate).FirstOrDefault();
                        if (CompareTaskTypeCode(insprecobj))
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // A null HullMapId is passed as 0.
                    var insprecobj = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, DataFlowClass.HullMapId.GetValueOrDefault(), DataFlowClass.SystemId, true).OrderByDescending(x => x.CreatedDate).FirstOrDefault();
                    CompareTaskTypeCode(insprecobj);
                }
            }
        }

        /// <summary>
        /// Compare task type code and add a validation error on mismatch
        /// </summary>
        /// <param name="mInspectionRecordBO"></param>
        /// <returns></returns>
        private bool CompareTaskTypeCode(InspectionRecordBO mInspectionRecordBO)
        {
            // A null log entry or a matching task type adds nothing. An error is raised only when
            // the workstep is not progressed and ContractorAction differs from the snapshot. For
            // example, a CORA7 action newly chosen over a record whose latest log has a different
            // task type returns true.
            if (mInspectionRecordBO != null && sM_IR_InspectionRecords.TaskTypeCode != mInspectionRecordBO.TaskTypeCode)
            {
                if (!(bool)sM_IR_InspectionRecords.WorkstepProgressed
                    && sM_IR_InspectionRecords.ContractorAction != baseInspectionRecord.ContractorAction)
                {
                    ExceptionList.Add(new ErrorMessage() { Text = "IRActionTaken_NoProgress", TabTypeText = AppResources.Assessment, InspectionType = "FW_CLEAN", Id = -1, ModelProperty = "ContractorAction" });
                    return true;
                }
            }
            return false;
        }
        #endregion

    }

}
