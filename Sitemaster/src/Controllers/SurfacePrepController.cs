/*
 * Builds, checks and saves a surface-preparation inspection record. The constructor either seeds a
 * new record from the shared DataFlowClass values and copies it into baseInspectionRecord as a
 * baseline, or loads an existing one through GetRecordDetail; it then clears the change flags and
 * attaches the property and audio change handlers. ValidateAndSave runs the base checks and then
 * this type's validators. Each validator appends ErrorMessage entries to ExceptionList, and
 * together they are thrown as one IRValidationException. If no errors are found, it sets the
 * completion status, saves and detaches the handlers. ValidateWorkstepProgressed sets the
 * WorkstepProgressed flag that ValidateInspectionProgress and ValidateProgressedIR later read, so
 * it has to run before them.
 */
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using Sitemaster.Constants;
using Sitemaster.Utility;
using PropertyConstants = Sitemaster.Constants.ModelPropertyConstants;

namespace Sitemaster.Controllers
{
    /// <summary>
    /// The record, its baseline copy, ExceptionList and the change flags used here are not declared
    /// in this class, so they come from Sync.BaseIRController.
    /// </summary>
    public class SurfacePrepController : Sync.BaseIRController
    {
        /// <summary>
        /// An inspectionRecordId of 0 starts a new record. Any other id loads that record, with
        /// editype passed through to GetRecordDetail.
        /// </summary>
        public SurfacePrepController(IUpdateScreen _updateScreen, long inspectionRecordId, string editype = "")
        {
            updateScreen = _updateScreen;

            if (inspectionRecordId == 0)
            {
                sM_IR_InspectionRecords = new InspectionRecordBO();
                //get latest hull map and hull map id from app settings
                sM_IR_InspectionRecords.HullMapId = DataFlowClass.HullMapId;
                sM_IR_InspectionRecords.SSISystemPositionId = DataFlowClass.SystemId;
                sM_IR_InspectionRecords.TaskTypeCode = DataFlowClass.TaskTypeCode;
                sM_IR_InspectionRecords.MultizoneList = DataFlowClass.MultiZoneIds;
                sM_IR_InspectionRecords.ProjectId = DataFlowClass.ProjectId;
                sM_IR_InspectionRecords.TankID = DataFlowClass.TankId;
                sM_IR_InspectionRecords.PositionId = DataFlowClass.PositionId;
                sM_IR_InspectionRecords.InspectionDate = DateTime.Now.Date;
                sM_IR_InspectionRecords.InspectionDate = DateTime.Now.Date;
                // Only the hour and minute are kept, with seconds forced to zero, so a clock
                // reading of 14:37:52 gives a start time of 14:37:00.
                sM_IR_InspectionRecords.StartTime = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0);
                sM_IR_InspectionRecords.Duration = TimeSpan.FromMinutes(15);
                GetDefaultAttendee();

                //baseInspection record update
                baseInspectionRecord = sM_IR_InspectionRecords.copyByValue();
            }
            else
            {
                // The flag resets and event subscriptions below act on whatever record this call
                // leaves in sM_IR_InspectionRecords.
                GetRecordDetail(inspectionRecordId, editype);
            }
            // The flags are cleared after the record is filled and before the handlers are
            // attached, so the setup above is not treated as an edit.
            hasChanged = false;
            hasMediaChanged = false;
            sM_IR_InspectionRecords.PropertyChanged += SM_IR_InspectionRecords_PropertyChanged;
            // Audios is only watched if the list exists now; a list assigned to the record later
            // has no handler attached by this constructor.
            if (sM_IR_InspectionRecords.Audios != null)
            {

                sM_IR_InspectionRecords.Audios.CollectionChanged += Audios_CollectionChanged;
            }
        }

        /// <summary>
        /// Save SurfacePrep details
        /// </summary>
        public override void ValidateAndSave()
        {
            try
            {
                // Validation and save run when the record's fields or media changed, or while
                // recording, or for an unsaved record (id 0) that is not recording. For example,
                // an existing record with no edits and no recording skips everything and returns
                // without error.
                if (hasChanged || hasMediaChanged || isRecording || (sM_IR_InspectionRecords.InspectionRecordsID == 0 && isRecording == false))
                {
                    // When only media changed, the record is flagged as a photo-only multi edit
                    // before validation.
                    if (hasChanged == false && hasMediaChanged == true)
                        sM_IR_InspectionRecords.MultiEditForPhotos = true;
                    // Cleared first so errors from an earlier failed attempt are not reported
                    // again alongside the new ones.
                    ExceptionList.Clear();
                    base.ValidateAndSave(InspectionType.SURF_PREP);

                    //validations specific to inspection record type
                    ValidateWorkstepProgressed();
                    // This check and ValidateProgressedIR read WorkstepProgressed, which the call
                    // just above derives from ContractorAction.
                    ValidateInspectionProgress();
                    ValidateStartTime(InspectionType.SURF_PREP);
                    ValidateSurfacePrepStepData();
                    ValidateCoreAssesment();
                    ValidateAdditionalOpsMeasurementTest();
                    // WorkstepProgressed is worked out again from the current ContractorAction
                    // right before ValidateProgressedIR reads it.
                    ValidateWorkstepProgressed();
                    ValidateProgressedIR();
                    ValidateAudio(InspectionType.SURF_PREP);
                    // All validators have run by this point, so a single exception carries every
                    // problem at once and the form can flag all tabs together.
                    if (ExceptionList.Count > 0)
                    {
                        throw new Utility.IRValidationException(ExceptionList);
                    }
                    else
                    {
                        // The completion status is worked out from the final field values
                        // immediately before the record is written.
                        sM_IR_InspectionRecords.CompleteStatus = IRCommonController.SetIRCompletedStatus(sM_IR_InspectionRecords);
                        Save();
                        // Handlers are only detached after a successful save; when validation
                        // throws, they stay attached so further edits keep being tracked.
                        sM_IR_InspectionRecords.PropertyChanged -= SM_IR_InspectionRecords_PropertyChanged;

                        if (sM_IR_InspectionRecords.Audios != null)
                        {
                            sM_IR_InspectionRecords.Audios.CollectionChanged -= Audios_CollectionChanged;
                        }
                        // Each collection is only touched when it is non-null.
                        if (sM_IR_InspectionRecords.MeasurementFindingsInfo != null)
                        {

                            sM_IR_InspectionRecords.MeasurementFindingsInfo.CollectionChanged -= MeasurementFindingsInfo_CollectionChanged;
                        }
                    }
                }
            }
            catch (Utility.IRValidationException irValException)
            {
                // Validation errors go back to the caller for display; any other exception is
                // logged below and passed on to the caller.
                throw irValException;
            }
            catch (Exception ex)
            {
                // Unexpected errors are logged with an empty API name and the OtherError status;
                // the bare throw then rethrows with the original stack trace.
                DBHelper.TraceErrorLog(ex, APIName: "", status: IncompleteSyncStatus.OtherError);
                throw;
            }
        }

        /// <summary>
        /// Applies only when the task type is the SRPSR reference code. A missing CoreAssessment is
        /// reported first. ContractorAction is required only once an assessment exists, so a record
        /// with neither gets one error, not two.
        /// </summary>
        void ValidateCoreAssesment()
        {
            if (sM_IR_InspectionRecords.TaskTypeCode == RCDL.GetReferenceCodeByCode(RCDL.SRPSR).ReferenceCodeId)
            {
                if (sM_IR_InspectionRecords.CoreAssessment == null)
                {
                    ExceptionList.Add(new ErrorMessage() { Text = "IRCoreAssessment", TabTypeText = Resource.AppResources.Assessment, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.CoreAssessment });
                }
                if (sM_IR_InspectionRecords.CoreAssessment != null)
                {
                    if (sM_IR_InspectionRecords.ContractorAction == null)
                    {
                        ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRActionTakenContract, TabTypeText = Resource.AppResources.Assessment, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.ContractorAction });
                    }
                }
            }
        }

        /// <summary>
        /// Closure needs an inspection progress value. When NoSurvey is set, it also needs a reason
        /// code. Only after both conditions hold does the base class make the final decision.
        /// </summary>
        public override bool CheckForClosure()
        {
            if (!sM_IR_InspectionRecords.InspectionProgress.HasValue)
                return false;
            else if (sM_IR_InspectionRecords.NoSurvey)
            {
                if (!sM_IR_InspectionRecords.ReasonCodeForNoSurvey.HasValue)
                    return false;
            }
            return base.CheckForClosure();
        }

        /// <summary>
        /// The checks run in this order: progress is required, it must not exceed the pending
        /// maximum while the workstep is progressed, and the cumulative progress must not fall
        /// below the next record's progress.
        /// </summary>
        public void ValidateInspectionProgress()
        {
            if (sM_IR_InspectionRecords.InspectionProgress == null)
            {
                ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRInspProgresss, TabTypeText = Resource.AppResources.Brief, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.InspectionProgress });
            }
            decimal pendingProgress = iRCommonDL.GetPendingMax(sM_IR_InspectionRecords);// Getting PrimaryIr progress
            // A null InspectionProgress compares as false in this lifted comparison, so a missing
            // value only raises the required-field error above.
            if (sM_IR_InspectionRecords.InspectionProgress > pendingProgress && sM_IR_InspectionRecords.WorkstepProgressed == true)
            {
                // The limit is appended to the message, so a pending maximum of 30 gives text
                // ending in " 30 % ".
                ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRInspecProgGreater + " " + pendingProgress.ToString() + " % ", TabTypeText = Resource.AppResources.Brief, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.InspectionProgress });
            }
            decimal nextPrimaryProgress = iRCommonDL.GetNextInspectionProgress(sM_IR_InspectionRecords);// getting NextIr progress
            decimal totalProgress = IRCommonDL.GetTotalInspectionProgressDetails(sM_IR_InspectionRecords);//getting total Progress
            // prog is the total progress from GetTotalInspectionProgressDetails plus this record's
            // own progress. For example, 40 + 20 = 60; it stays null when no progress is entered.
            decimal? prog = (sM_IR_InspectionRecords.InspectionProgress != null) ? (totalProgress + sM_IR_InspectionRecords.InspectionProgress) : null;//progress from primaryIR
            // A next progress of 0 skips the check. Otherwise, continuing the example, a next
            // progress of 70 is greater than 60 and raises an error. A null prog never raises it.
            if (nextPrimaryProgress != 0)
            {
                if (nextPrimaryProgress > prog)
                    ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.SurfacePrep_NextIR, TabTypeText = Resource.AppResources.Brief, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.InspectionProgress });
            }
        }

        /// <summary>
        /// Validations for each step
        /// </summary>
        public void ValidateSurfacePrepStepData()
        {
            // A null step list gives one list-level error with Id -1. An empty list passes,
            // because the loop has nothing to check.
            if (sM_IR_InspectionRecords.StepExtentInfo != null)
            {
                foreach (Models.BusinessModel.StepExtentBO step in sM_IR_InspectionRecords.StepExtentInfo)
                {
                    // Whitespace-only text counts as missing, and so does the list's "Select" entry
                    // (code 0); Id carries the step's list index so the form can point at that step.
                    if (string.IsNullOrEmpty(step.ActualStandartQuality) || string.IsNullOrWhiteSpace(step.ActualStandartQuality) || step.ReferenceCode == 0)
                    {
                        // IndexOf returns the first position holding this same object, which
                        // matches the loop position unless the object appears in the list twice.
                        ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRActualPref, TabTypeText = Resource.AppResources.Method, InspectionType = InspectionType.SURF_PREP, Id = sM_IR_InspectionRecords.StepExtentInfo.IndexOf(step), ModelProperty = PropertyConstants.ActualStandartQuality });
                    }
                    // An extent is only demanded when OtherExtent is null; any OtherExtent value
                    // removes the need for ActualExtent.
                    if (step.OtherExtent == null)
                    {
                        if (step.ActualExtent == null)
                        {
                            ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRSurfPreExtent, TabTypeText = Resource.AppResources.Method, InspectionType = InspectionType.SURF_PREP, Id = sM_IR_InspectionRecords.StepExtentInfo.IndexOf(step), ModelProperty = PropertyConstants.ActualExtent });
                        }
                    }
                }
            }
            else
            {
                ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRSurfPreExtent, TabTypeText = Resource.AppResources.Method, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.StepExtentInfo });
            }
        }

        public void ValidateAdditionalOpsMeasurementTest()
        {
            // The "Others" operation code is looked up once here, rather than once per operation
            // inside the loop.
            long? othersId = RCDL.GetReferenceCodeByCode(RCDL.ADDITIONAL_OPERATION_OTHERS).ReferenceCodeId;
            //Others additional operation validation
            if (sM_IR_InspectionRecords.AdditionalOperationsInfo != null)
            {
                foreach (AdditionalOperationsBO ops in sM_IR_InspectionRecords.AdditionalOperationsInfo)
                {
                    // Choosing the "Others" operation requires free text; null and empty string
                    // both count as missing, but whitespace passes.
                    if (ops.OperationId == othersId)
                    {
                        if (ops.OthersFreeText == null || ops.OthersFreeText == string.Empty)
                        {
                            ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IROtherAdditionalOper, TabTypeText = Resource.AppResources.Additional_Operation_Carried_Out, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.OthersFreeText });
                        }
                    }
                    // The length limit applies to every operation, not only "Others": 100
                    // characters pass and 101 fail.
                    if (ops.OthersFreeText != null && ops.OthersFreeText.Length > 100)
                    {
                        ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRAddOperation, TabTypeText = Resource.AppResources.Additional_Operation_Carried_Out, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.OthersFreeText });
                    }

                }
            }
            //Validate Measurement findings
            if (sM_IR_InspectionRecords.MeasurementFindingsInfo != null)
            {
                // Iterating a sorted copy makes the errors appear in MeasurementsId order,
                // whatever order the findings were entered in.
                foreach (Models.BusinessModel.MeasurementFindingsBO findings in sM_IR_InspectionRecords.MeasurementFindingsInfo.OrderBy(a => a.MeasurementsId).ToList())
                {
                    // Each finding is matched against each measurement reference code in turn; a
                    // finding whose id matches none of them is not checked.
                    if (findings.MeasurementsId == RCDL.GetReferenceCodeByCode(RCDL.SP_M_Soluble_Salt).ReferenceCodeId)
                    {
                        // Solubole salt validatio
                        if (findings.SolubleSaltVal == null)
                        {
                            ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRMesSolubleSalt, TabTypeText = Resource.AppResources.Measurements_Tests, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.SolubleSaltVal });
                        }
                    }
                    if (findings.MeasurementsId == RCDL.GetReferenceCodeByCode(RCDL.SP_M_Surface_Profile_Visual).ReferenceCodeId)
                    {
                        // visual surface profile
                        if (findings.SurfaceProfileVal == null || findings.SurfaceProfileVal == -1)
                        {
                            ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRMesSurpProfAssessmentComparator, TabTypeText = Resource.AppResources.Measurements_Tests, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.SurfaceProfileVal });
                        }
                        else if (findings.SurfaceProfileVal == RCDL.GetReferenceCodeByCode(RCDL.SM_M_SurfaceProfile_Others).ReferenceCodeId)
                        {
                            if (findings.SurfaceProfileValFreeText == string.Empty || findings.SurfaceProfileValFreeText == null)
                            {
                                ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRMesSurpProfAssessment, TabTypeText = Resource.AppResources.Measurements_Tests, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.SurfaceProfileValOtherFreeText });
                            }
                        }
                    }
                    // A gauged profile requires a non-empty device value. For its free text, only
                    // null fails; an empty string passes.
                    if (findings.MeasurementsId == RCDL.GetReferenceCodeByCode(RCDL.SP_M_Surface_Profile_Guaged).ReferenceCodeId)
                    {
                        if (findings.SurfaceProfileDeviceVal == null || findings.SurfaceProfileDeviceVal == string.Empty)
                        {
                            ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRMesDevice, TabTypeText = Resource.AppResources.Measurements_Tests, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.SurfaceProfileDeviceVal });
                        }
                        if (findings.SurfaceProfileDeviceValFreeText == null)
                        {
                            ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRMesSurfProf, TabTypeText = Resource.AppResources.Measurements_Tests, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.SurfaceProfileDeviceValFreeText });
                        }
                    }
                    if (findings.MeasurementsId == RCDL.GetReferenceCodeByCode(RCDL.SP_M_Dust_level).ReferenceCodeId)
                    {
                        // Null, 0 and -1 all count as no dust level chosen.
                        if (findings.DustLevelVal == null || findings.DustLevelVal == 0 || findings.DustLevelVal == -1)
                        {
                            ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRMessDust, TabTypeText = Resource.AppResources.Measurements_Tests, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.DustLevelVal });
                        }
                    }
                    if (findings.MeasurementsId == RCDL.GetReferenceCodeByCode(RCDL.SP_M_Steel_Dressing).ReferenceCodeId)
                    {
                        // As with dust level, a radius of null, 0 or -1 counts as missing.
                        if (findings.RadiusVal == null || findings.RadiusVal == 0 || findings.RadiusVal == -1)
                        {
                            ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRMesDress, TabTypeText = Resource.AppResources.Measurements_Tests, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.RadiusVal });
                        }
                    }
                }
            }
            //Validate other measurements
            if (sM_IR_InspectionRecords.MeasurementsInfo != null)
            {
                // Looked up only when there are measurements to check.
                long othersMeasureId = RCDL.GetReferenceCodeByCode(RCDL.SP_M_Others).ReferenceCodeId;
                foreach (MeasurementsBO measurements in sM_IR_InspectionRecords.MeasurementsInfo)
                {
                    // Only a test marked "Others" needs free text, while the length limit below
                    // applies to every measurement.
                    if (measurements.TestId == othersMeasureId && String.IsNullOrEmpty(measurements.OthersFreeText))
                    {
                        ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IROtherMeasurementDetails, TabTypeText = Resource.AppResources.Measurements_Tests, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.SurfaceProfileValFreeText });
                    }

                    if (measurements.OthersFreeText != null && measurements.OthersFreeText.Length > 100)
                    {
                        ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IROtherMeasurement, TabTypeText = Resource.AppResources.Measurements_Tests, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.SurfaceProfileValFreeText });
                    }
                }
            }
        }


        /// <summary>
        /// Returns a resource key, or an empty string when neither rule matches. SCA13 as the
        /// contractor action gives IRBuyingCo. Otherwise, an action listed in
        /// ProgressedWOValdalorAssessment gives IRBuyingCoEmail, but only when the
        /// client-involvement code is in ClientInvolvement. Codes are uppercased before comparison.
        /// ContractorAction.Value throws InvalidOperationException if the action is null.
        /// ClientInvolvement is read only in the second branch.
        /// </summary>
        public string Validatecascadingptions()
        {
            string Key = string.Empty;
            string[] NoValdalorAssessWorksteps = BELRANIXConstants.ProgressedWOValdalorAssessment;
            string[] ShowClientList = BELRANIXConstants.ClientInvolvement;

            if (RCDL.GetReferenceCodeObject(sM_IR_InspectionRecords.ContractorAction.Value).ReferenceCode.ToUpper() == SMConstants.SCA13)
            //TVM SCA13 - Temporary viewing, monitor if this behaviour is required
            {
                Key = ResourceConstants.IRBuyingCo;
            }
            else if (NoValdalorAssessWorksteps.Contains(
                RCDL.GetReferenceCodeObject(sM_IR_InspectionRecords.ContractorAction.Value).ReferenceCode.ToUpper()))
            {
                //  validate against Client involvement 
                if (ShowClientList.Contains(RCDL.GetReferenceCodeObject(sM_IR_InspectionRecords.ClientInvolvement.Value).ReferenceCode.ToUpper()))
                {
                    Key = ResourceConstants.IRBuyingCoEmail;
                }
            }
            return Key;
        }

        /// <summary>
        /// Sets WorkstepProgressed to false when ContractorAction is one of SCA07–SCA11 or SCA14,
        /// and to true otherwise, including when ContractorAction is null.
        /// </summary>
        private void ValidateWorkstepProgressed()
        {
            SM_SYS_ReferenceCodes referenceCode = new SM_SYS_ReferenceCodes();
            List<string> WorkstepProg = new List<string>();
            WorkstepProg.Add(SMConstants.SCA07);
            WorkstepProg.Add(SMConstants.SCA08);
            WorkstepProg.Add(SMConstants.SCA09);
            WorkstepProg.Add(SMConstants.SCA10);
            WorkstepProg.Add(SMConstants.SCA11);
            WorkstepProg.Add(SMConstants.SCA14);

            // Fetches the reference rows for the listed codes and keeps those whose id equals the
            // record's ContractorAction.
            List<SM_SYS_ReferenceCodes> ResetPickup = iRCommonDL.GetRefMultipleCodes(WorkstepProg).Where(x => x.ReferenceCodeId == sM_IR_InspectionRecords.ContractorAction).ToList();
            if (ResetPickup.Count > 0)
            {
                referenceCode = ResetPickup.FirstOrDefault();
            }
            // referenceCode starts as a new object whose id defaults to 0, so when nothing
            // matched, this test falls through to the true branch.
            if (referenceCode != null && referenceCode.ReferenceCodeId != 0)
            {
                sM_IR_InspectionRecords.WorkstepProgressed = false;
            }
            else
            {
                sM_IR_InspectionRecords.WorkstepProgressed = true;
            }
        }

        /// <summary>
        /// Only saved records are checked. For each zone (or the hull map, when there is at most
        /// one zone), the latest log entry by CreatedDate is read. An error is raised when that
        /// entry's task type differs, the workstep is not progressed, and ContractorAction has
        /// changed from the baseline copy.
        /// </summary>
        private void ValidateProgressedIR()
        {
            if (sM_IR_InspectionRecords.InspectionRecordsID != 0)
            {
                if (sM_IR_InspectionRecords.MultizoneList != null && sM_IR_InspectionRecords.MultizoneList.Count > 1)
                {
                    foreach (MultizoneBO blockV in sM_IR_InspectionRecords.MultizoneList)
                    {
                        // With more than one zone, each zone's own log is checked, passing the
                        // zone id where the single-zone branch passes the hull map id.
                        var recordForMultizone = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, blockV.ZoneId, DataFlowClass.SystemId, true)
                        .OrderByDescending(x => x.CreatedDate).FirstOrDefault();
                        if (sM_IR_InspectionRecords.TaskTypeCode != recordForMultizone.TaskTypeCode)
                        {
                            if (sM_IR_InspectionRecords.WorkstepProgressed == false)
                            {
                                if (sM_IR_InspectionRecords.ContractorAction != baseInspectionRecord.ContractorAction)
                                {
                                    ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRActionTaken_NoProgress, TabTypeText = Resource.AppResources.Assessment, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.ContractorAction });
                                    // Stops after the first failing zone, so the error appears
                                    // only once however many zones fail.
                                    return;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // One zone or none: the hull map id is used, with 0 when it is null.
                    var recordForMultizone = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, DataFlowClass.HullMapId ?? 0, DataFlowClass.SystemId, true)
                        .OrderByDescending(x => x.CreatedDate).FirstOrDefault();
                    if (sM_IR_InspectionRecords.TaskTypeCode != recordForMultizone.TaskTypeCode)
                    {
                        if (sM_IR_InspectionRecords.WorkstepProgressed == false)
                        {
                            if (sM_IR_InspectionRecords.ContractorAction != baseInspectionRecord.ContractorAction)
                            {
                                ExceptionList.Add(new ErrorMessage() { Text = ResourceConstants.IRActionTaken_NoProgress, TabTypeText = Resource.AppResources.Assessment, InspectionType = InspectionType.SURF_PREP, Id = -1, ModelProperty = PropertyConstants.ContractorAction });
                            }
                        }
                    }
                }
            }
        }
    }
}
