/*
 * Builds, validates and saves final-inspection records for secondary systems, and serves
 * secondary-position and core-assessment lookups. The full constructor either starts a new record
 * from the global DataFlowClass project, system and task type or loads an existing one, then
 * attaches change handlers. ValidateAndSave collects errors from CommonValidation and
 * ValidateCoreAssessment into the shared ExceptionList and throws them together as one
 * IRValidationException. When there are no errors, it marks the record fully progressed and calls
 * Save. DataFlowClass must hold the intended project, system and task type before a new record is
 * constructed.
 */
using Plugin.Connectivity;
using Sitemaster.Constants;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Resource;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Controllers.Sync;

namespace Sitemaster.Controllers
{
    /// <summary>
    /// Final-inspection record controller for secondary systems.
    /// </summary>
    public class SecondarySystem_FI_Controller : BaseIRController
    {
        /// <summary>
        /// Used only by ValidateCoreAssessment to look up the task type, and set only by the full
        /// constructor.
        /// </summary>
        IRCommonController irCommon;
        private IRCommonDL sIRCommonDL;
        private SecondPositionDL sSecondPositionDL;
        public SecondarySystem_FI_Controller(IUpdateScreen _updateScreen, long inspectionRecordId, string editype = "")
        {
            updateScreen = _updateScreen;

            // Unlike SP_A, progress for a new record is set at save time, not here.
            if (inspectionRecordId == 0)
            {
                sM_IR_InspectionRecords = new InspectionRecordBO();

                // The task type comes from global state at construction time, and
                // ValidateCoreAssessment later converts it with Convert.ToInt32, so it must hold a
                // numeric code.
                sM_IR_InspectionRecords.TaskTypeCode = DataFlowClass.TaskTypeCode;

                sM_IR_InspectionRecords.ProjectId = DataFlowClass.ProjectId;
                sM_IR_InspectionRecords.SSISystemPositionId = DataFlowClass.SystemId;

                // The snapshot is taken after the three defaults are assigned, so it already
                // includes them.
                baseInspectionRecord = sM_IR_InspectionRecords.copyByValue();
            }

            else
            {
                // GetRecordDetail must leave sM_IR_InspectionRecords non-null, because the handler
                // subscriptions below dereference it.
                GetRecordDetail(inspectionRecordId, editype);
            }
           sSecondPositionDL = new SecondPositionDL();
            irCommon = new IRCommonController(updateScreen);
            // Both flags are cleared after the record is set up, so setting up the record does not
            // leave it marked as changed.
            hasChanged = false;
            hasMediaChanged = false;

            sM_IR_InspectionRecords.PropertyChanged += SM_IR_InspectionRecords_PropertyChanged;

            // A collection handler is attached only when Audios is non-null at construction.
            if (sM_IR_InspectionRecords.Audios != null)
            {
                sM_IR_InspectionRecords.Audios.CollectionChanged += Audios_CollectionChanged;
            }
        }
        /// <summary>
        /// Sets only sSecondPositionDL. The record, irCommon and handlers stay unset, so only
        /// GetSecondaryPositions and GetCoreAssessmentData are usable.
        /// </summary>
        public SecondarySystem_FI_Controller(IUpdateScreen _updateScreen)
        {
            sSecondPositionDL = new SecondPositionDL();
        }
        #region Save

        public override void ValidateAndSave()
        {
            decimal progress = 100;
            // Because && binds tighter than ||, a new record (id 0) is always validated and saved,
            // but an existing record is saved only when hasChanged, hasMediaChanged or isRecording
            // is set. Otherwise the call does nothing and raises no error.
            try
            {
                //Conditions sequence is very important. Should not change. 
                if ((hasChanged || hasMediaChanged || isRecording) && sM_IR_InspectionRecords.InspectionRecordsID != 0
                    || sM_IR_InspectionRecords.InspectionRecordsID == 0)
                {
                    // The list is cleared first, so errors from an earlier attempt are never
                    // reported again.
                    ExceptionList.Clear();
                    // Both checks run before throwing, so every error is reported together.
                    CommonValidation();
                    ValidateCoreAssessment();
                    if (ExceptionList.Count > 0)
                    {
                        throw new IRValidationException(ExceptionList);
                    }

                    // Progress is marked only after validation passes.
                    sM_IR_InspectionRecords.WorkstepProgressed = true;
                    // This path always records full progress, with no partial value.
                    sM_IR_InspectionRecords.InspectionProgress = progress;
                    Save();
                }
            }
            catch (IRValidationException iRValidationException)
            {
                throw iRValidationException;
            }
            catch (Exception exception)
            {
                // Any other failure is logged under OtherError and then rethrown, so callers still
                // see it.
                DBHelper.TraceErrorLog(exception, 0, "", IncompleteSyncStatus.OtherError);
                throw;
            }
        }


        #endregion
        #region Validation
        private void CommonValidation()
        {
            // The inspection date is required only when ObserveredByValdalor is set. Id -1 marks a
            // record-level error.
            if (sM_IR_InspectionRecords.ObserveredByValdalor)
            {
                if (!sM_IR_InspectionRecords.InspectionDate.HasValue)
                {
                    ExceptionList.Add(new ErrorMessage { Text = "IRInspDate", TabTypeText = AppResources.Brief, InspectionType = "SecSys_Final", Id = -1, ModelProperty = "InspectionDate_SPStep" });
                }
            }

            if (sM_IR_InspectionRecords.Audios != null && sM_IR_InspectionRecords.Audios.Any())
            {
                // Only blank or null names fail, and a record with no audios skips this check
                // entirely.
                if (sM_IR_InspectionRecords.Audios.Any(x => string.IsNullOrEmpty(x.AudioName)))
                {
                    string errMsg = ResourceConstants.BLANK_AUDIO_NAME;
                    // Gives one error per unnamed audio, with Id as its index. For example, blanks
                    // at 0 and 2 give Ids 0 and 2.
                    foreach (var a in sM_IR_InspectionRecords.Audios.Where(x => string.IsNullOrEmpty(x.AudioName)))
                    {
                        ExceptionList.Add(new ErrorMessage() { Text = errMsg, TabTypeText = AppResources.Notes, InspectionType = "SecSys_Final", Id = sM_IR_InspectionRecords.Audios.IndexOf(a), ModelProperty = "Audios" });
                    }
                }
            }
        }

        public override bool CheckForClosure()
        {
            return base.CheckForClosure();
        }
        /// <summary>
        /// Needs the full constructor, because irCommon is set only there.
        /// </summary>
        public void ValidateCoreAssessment()
        {
            // Core assessment is required only when the task type name is FINAL, compared
            // case-insensitively via ToUpper.
            if (irCommon.GetTaskType(Convert.ToInt32(sM_IR_InspectionRecords.TaskTypeCode)).TaskTypeName.ToUpper() == "FINAL")
            {
                // Only a null value fails. Any selected core assessment passes, whatever its
                // value.
                if (sM_IR_InspectionRecords.CoreAssessment== null)
                {
                    ExceptionList.Add(new ErrorMessage { Text = ResourceConstants.MiscSPSelectCoreAssessment, TabTypeText = AppResources.Brief, InspectionType = "SecSys_Final", Id = -1, ModelProperty = "CoreAssessment_Sp_Final" });
                }
            }
        }
        #endregion

        public List<SystemWorkstepProgressBoxesBO> GetSecondaryPositions(long projectID)
        {
            // The second argument is always 0 here, and only projectID varies between calls.
            return sSecondPositionDL.GetSecondaryPositions(projectID, 0);
        }
        #region Get CoreAssessment values
        public List<SM_SYS_ReferenceCodes> GetCoreAssessmentData(long taskType, long projectID, long SystemId, bool sObserved)
        {
            return sSecondPositionDL.GetSecondaryPositonCoreAssessmentData(taskType, projectID,SystemId,sObserved);
        }
        #endregion
    }
}
