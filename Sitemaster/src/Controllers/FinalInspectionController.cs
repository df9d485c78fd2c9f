/*
 * Drives the final-inspection form. The constructor either builds a new inspection record seeded
 * from DataFlowClass values or loads an existing one, then attaches handlers for property and
 * audio changes on it. ValidateAndSave runs the shared base checks and a fixed sequence of
 * final-inspection checks, each adding ErrorMessage entries to ExceptionList. It throws
 * IRValidationException with that list when any entry exists, and otherwise calls Save. The rework
 * methods take a separate path: they replace ExceptionList with errors computed by FIIRDL and
 * throw at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Sitemaster.Constants;
using Sitemaster.Controllers.Sync;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Resource;
using Sitemaster.Utility;
using System.Collections.Specialized;
using System.Collections.Concurrent;

namespace Sitemaster.Controllers
{
    /// <summary>
    /// The record, ExceptionList, the change flags, updateScreen, baseInspectionRecord and Save are
    /// inherited from BaseIRController, since none of them is declared here.
    /// </summary>
    public class FinalInspectionController : BaseIRController
    { 
        #region Variables

        /// <summary>
        /// Used by ValidateCoreAssessment to turn the record's TaskTypeCode into a task type name.
        /// It is assigned only after the record is built or loaded, so it is still null while
        /// GetRecordDetail and GetDefaultAttendee run.
        /// </summary>
        IRCommonController irCommon;
        IRCommonDL sIRCommonDL;
         
        #endregion


        #region ViewModels

        /// <summary>
        /// Constructor
        /// </summary>
        public FinalInspectionController(IUpdateScreen _updateScreen, long inspectionRecordId = 0, string editype = "")
        {

            updateScreen = _updateScreen;
            // A zero id means a new record, so its fields are copied from the current
            // DataFlowClass selection instead of being read back.
            if (inspectionRecordId == 0)
            {
                this.sM_IR_InspectionRecords = new InspectionRecordBO();
                this.sM_IR_InspectionRecords.HullMapId = DataFlowClass.HullMapId;
                this.sM_IR_InspectionRecords.SSISystemPositionId = DataFlowClass.SystemId;
                this.sM_IR_InspectionRecords.TaskTypeCode = DataFlowClass.TaskTypeCode;
                this.sM_IR_InspectionRecords.MultizoneList = DataFlowClass.MultiZoneIds;
                this.sM_IR_InspectionRecords.ProjectId = DataFlowClass.ProjectId;
                this.sM_IR_InspectionRecords.TankID = DataFlowClass.TankId;
                this.sM_IR_InspectionRecords.PositionId = DataFlowClass.PositionId;
                this.sM_IR_InspectionRecords.MultiPositionList = DataFlowClass.MultiPositionIds;
                this.sM_IR_InspectionRecords.InspectionDate = DateTime.Now.Date;
                this.sM_IR_InspectionRecords.InspectionDate = DateTime.Now.Date;
                // Truncates the start time to the minute. For example, 14:37:52 is stored as
                // 14:37:00.
                this.sM_IR_InspectionRecords.StartTime = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0);
                this.sM_IR_InspectionRecords.Duration = TimeSpan.FromMinutes(15);
                GetDefaultAttendee();
                // Keeps a by-value copy of the seeded record, taken after GetDefaultAttendee so
                // that the default attendee is part of the copy.
                baseInspectionRecord = sM_IR_InspectionRecords.copyByValue();
            }
            else
            {
                // An existing record is loaded by id, and editype is passed through to
                // GetRecordDetail.
                GetRecordDetail(inspectionRecordId, editype);
            }

            irCommon = new IRCommonController(_updateScreen);
            sIRCommonDL = new IRCommonDL();
            // Cleared after the record is built or loaded and before any handler is attached, so
            // nothing done during setup counts as an edit.
            hasChanged = false;
            hasMediaChanged = false;
            this.sM_IR_InspectionRecords.PropertyChanged += new PropertyChangedEventHandler(SM_IR_InspectionRecords_PropertyChanged);
            // Audios can be null, and then no collection handler is attached to it.
            if (sM_IR_InspectionRecords.Audios != null)
            {
                this.sM_IR_InspectionRecords.Audios.CollectionChanged += new NotifyCollectionChangedEventHandler(Audios_CollectionChanged);
            }



        }
        #endregion

        public static ObservableCollection<BELRANIXProductsInfoBO> GetSiteSpecDataForFI(long projectID, long systemID, long hullMapID, long currentaskTypeId)
        {
            // Wraps the rows from FIIRDL.FetchProductsForFI in a new ObservableCollection so they
            // can be bound; the method keeps no reference to the result.
            return new ObservableCollection<BELRANIXProductsInfoBO>(FIIRDL.FetchProductsForFI(projectID, systemID, hullMapID,currentaskTypeId));
        }

        /// <summary>
        /// Flexed logic to check validations
        /// </summary>
        public override void ValidateAndSave()
        {
            try
            {
                // Since && binds tighter than ||, this reads as (something changed or recording,
                // and the id is nonzero) or the id is zero. A new record is therefore always
                // validated and saved, while an existing one is validated only when there is an
                // edit, a media change or an active recording.
                if ((hasChanged || hasMediaChanged || isRecording)
                    && sM_IR_InspectionRecords.InspectionRecordsID != 0 || sM_IR_InspectionRecords.InspectionRecordsID == 0)
                {
                    // When only media changed, MultiEditForPhotos is set before validation and
                    // saving.
                    if (!hasChanged && hasMediaChanged)
                    {
                        sM_IR_InspectionRecords.MultiEditForPhotos = true;
                    }
                    // Clearing first stops errors from an earlier attempt from being reported
                    // again.
                    ExceptionList.Clear();
                    var FIInspType = "FISNP";
                    base.ValidateAndSave(ResourceConstants.FINAL);
                    // This must run before ValidateInspectionProgress, because it sets the
                    // WorkstepProgressed flag that the progress check reads.
                    ValidateWorkstepProgressed();
                    ValidateInspectionProgress();
                    ValidateStartTime(FIInspType);
                    ValidateAudio(ResourceConstants.FINAL);
                    ValidateServiceImmersion();
                    ValidateAttendees();
                    ValidateNotes(sM_IR_InspectionRecords);

                    // Every check has run by this point, so the user receives all errors together
                    // rather than only the first one.
                    if (ExceptionList.Count > 0)
                    {
                        throw new IRValidationException(ExceptionList);
                    }
                    Save();
                }
            }
            catch (IRValidationException ex)
            {
                // Validation errors go back to the caller. Any other exception is logged and
                // passed on.
                throw ex;
            }
            catch (Exception ex)
            {
                // Anything other than a validation error is logged before the same exception is
                // rethrown with its stack intact.
                DBHelper.TraceErrorLog(ex);
                throw;
            }
        }

        private void ValidateNotes(InspectionRecordBO sm_IR_InspectionRecords)
        {
            // A single-position record is one whose MultiPositionList is null or has exactly one
            // entry. For it, both immersion dates are checked at record level. An empty list
            // matches neither this branch nor the multi-position one, so it gets no notes check at
            // all.
            if ((sm_IR_InspectionRecords.MultiPositionList == null || sm_IR_InspectionRecords.MultiPositionList.Count() == 1) && (sm_IR_InspectionRecords.RecomImmersionDate != null && sm_IR_InspectionRecords.ActualImmersionDate != null))
            {
                // Each date is rebuilt as its date part plus the hours and minutes of its time,
                // and a null time counts as midnight. For example, recommended 10 Mar with 14:30
                // and actual 10 Mar with 09:00 compare as 14:30 and 09:00, so the actual time is
                // earlier and a NotificationComment is required.
                DateTime RecomdDateTime = ((DateTime)sm_IR_InspectionRecords.RecomImmersionDate).Date.AddHours(sm_IR_InspectionRecords.RecomImmersionTime != null ? sm_IR_InspectionRecords.RecomImmersionTime.Value.Hours : 0).AddMinutes(sm_IR_InspectionRecords.RecomImmersionTime != null ? sm_IR_InspectionRecords.RecomImmersionTime.Value.Minutes : 0);
                DateTime ActDateTime = ((DateTime)sm_IR_InspectionRecords.ActualImmersionDate).Date.AddHours(sm_IR_InspectionRecords.ActualImmersionTime != null ? sm_IR_InspectionRecords.ActualImmersionTime.Value.Hours : 0).AddMinutes(sm_IR_InspectionRecords.ActualImmersionTime != null ? sm_IR_InspectionRecords.ActualImmersionTime.Value.Minutes : 0);
                if (ActDateTime < RecomdDateTime && (sm_IR_InspectionRecords.NotificationComment == string.Empty || sm_IR_InspectionRecords.NotificationComment == null))
                {
                    ExceptionList.Add(new ErrorMessage { Text = ResourceConstants.NotificationComment, TabTypeText = AppResources.Additional_Comments, InspectionType = ResourceConstants.FINAL, Id = -1, ModelProperty = "NotificationComment" });
                }
            }
            else if ((sm_IR_InspectionRecords.MultiPositionList != null && sm_IR_InspectionRecords.MultiPositionList.Count() > 1))
            {
                // Each position is checked on its own, and only when it has both a recommended and
                // an actual immersion date.
                for (int i = 0; i < sm_IR_InspectionRecords.MultiPositionList.Count; i++)
                {
                    if (sm_IR_InspectionRecords.MultiPositionList[i].RecomImmersionDate != null && sm_IR_InspectionRecords.MultiPositionList[i].ActualImmersionDate != null)
                    {
                        DateTime RecomdDateTime = ((DateTime)sm_IR_InspectionRecords.MultiPositionList[i].RecomImmersionDate).Date.AddHours(sm_IR_InspectionRecords.MultiPositionList[i].RecomImmersionTime != null ? sm_IR_InspectionRecords.MultiPositionList[i].RecomImmersionTime.Value.Hours : 0).AddMinutes(sm_IR_InspectionRecords.MultiPositionList[i].RecomImmersionTime != null ? sm_IR_InspectionRecords.MultiPositionList[i].RecomImmersionTime.Value.Minutes : 0);
                        DateTime ActDateTime = ((DateTime)sm_IR_InspectionRecords.MultiPositionList[i].ActualImmersionDate).Date.AddHours(sm_IR_InspectionRecords.MultiPositionList[i].ActualImmersionTime != null ? sm_IR_InspectionRecords.MultiPositionList[i].ActualImmersionTime.Value.Hours : 0).AddMinutes(sm_IR_InspectionRecords.MultiPositionList[i].ActualImmersionTime != null ? sm_IR_InspectionRecords.MultiPositionList[i].ActualImmersionTime.Value.Minutes : 0);


                        // For an early immersion, an inactive position needs its own Note, while
                        // an active position needs the record-level NotificationComment. An active
                        // position is not checked against its own Note.
                        if (ActDateTime < RecomdDateTime && ((sm_IR_InspectionRecords.MultiPositionList[i].Note == string.Empty || sm_IR_InspectionRecords.MultiPositionList[i].Note == null) && !sm_IR_InspectionRecords.MultiPositionList[i].IsActive || (sm_IR_InspectionRecords.MultiPositionList[i].IsActive && (sm_IR_InspectionRecords.NotificationComment == string.Empty || sm_IR_InspectionRecords.NotificationComment == null))))
                        {
                            // Both messages carry the position name. They differ only in
                            // ModelProperty, which separates active positions from inactive ones.
                            if (sm_IR_InspectionRecords.MultiPositionList[i].IsActive)
                                ExceptionList.Add(new ErrorMessage { Text = string.Format("{0} {1}", ResourceConstants.NotificationCommentPosition, sm_IR_InspectionRecords.MultiPositionList[i].PositionName), TabTypeText = AppResources.Additional_Comments, InspectionType = ResourceConstants.FINAL, Id = -1, ModelProperty = "NotificationComment" });
                            else
                                ExceptionList.Add(new ErrorMessage { Text = string.Format("{0} {1}", ResourceConstants.NotificationCommentPosition, sm_IR_InspectionRecords.MultiPositionList[i].PositionName), TabTypeText = AppResources.Additional_Comments, InspectionType = ResourceConstants.FINAL, Id = -1, ModelProperty = ResourceConstants.NotificationComment_FI_InActive });
                        }
                    }
                }
            }
        }

        private void ValidateNONSpec()
        {
            // The area is required only when NonSpecAFPPosition is true, and a value of zero is
            // treated the same as a missing one.
            if (sM_IR_InspectionRecords.NonSpecAFPPosition == true)
            {
                if (sM_IR_InspectionRecords.NonSpecEstTotalArea == null || sM_IR_InspectionRecords.NonSpecEstTotalArea == 0)
                    ExceptionList.Add(new ErrorMessage { Text = "IRSystemArea", TabTypeText = AppResources.Brief, InspectionType = ResourceConstants.FINAL, Id = -1, ModelProperty = ResourceConstants.NonSpecEstTotalArea });
            }
        }

        public void ValidateInspectionProgress()
        {
            // A null progress adds one error. The later comparison with the pending maximum is
            // then false, so it adds no second error.
            if (sM_IR_InspectionRecords.InspectionProgress == null)
                ExceptionList.Add(new ErrorMessage { Text = "IRInspProgresss", TabTypeText = AppResources.Brief, InspectionType = ResourceConstants.FINAL, Id = -1, ModelProperty = ResourceConstants.InspectionProgress });

            // GetPendingMax works out the upper limit for this record. That limit also appears in
            // the message text.
            var maxPercentage = iRCommonDL.GetPendingMax(sM_IR_InspectionRecords);
            var inspectProgres = sM_IR_InspectionRecords.InspectionProgress;

            // Exceeding the limit is an error only while WorkstepProgressed is true, so the result
            // depends on ValidateWorkstepProgressed having run first.
            if (inspectProgres > maxPercentage && sM_IR_InspectionRecords.WorkstepProgressed)
            {
                ExceptionList.Add(new ErrorMessage { Text = ResourceConstants.IRInspecProgGreater + " " + Convert.ToString(maxPercentage) + "  % ", TabTypeText = AppResources.Brief, InspectionType = ResourceConstants.FINAL, Id = -1, ModelProperty = ResourceConstants.InspectionProgress });
            }
        }
        public void ValidateCoreAssessment()
        {
            // These checks apply only when the task type name, in upper case, equals
            // ResourceConstants.FINAL.
            if (irCommon.GetTaskType(Convert.ToInt32(sM_IR_InspectionRecords.TaskTypeCode)).TaskTypeName.ToUpper() == ResourceConstants.FINAL)
            {
                if (sM_IR_InspectionRecords.CoreAssessment == null)
                {
                    ExceptionList.Add(new ErrorMessage { Text = "IRCoreAssessment", TabTypeText = AppResources.Assessment, InspectionType = ResourceConstants.FINAL, Id = -1, ModelProperty = ResourceConstants.CoreAssessment });
                }

                // ContractorAction is checked only after a CoreAssessment exists, so this method
                // adds at most one of the two errors.
                if (sM_IR_InspectionRecords.CoreAssessment != null)
                {
                    if (sM_IR_InspectionRecords.ContractorAction == null)
                    {
                        ExceptionList.Add(new ErrorMessage { Text = "IRActionTakenContract", TabTypeText = AppResources.Assessment, InspectionType = ResourceConstants.FINAL, Id = -1, ModelProperty = ResourceConstants.ContractorAction });
                    }
                }
            }
        }

        private void ValidateServiceImmersion()
        {
            string dt = string.Empty;
            // More than one position is checked per position. Any other case, including an empty
            // list, falls through to the record-level check.
            if (sM_IR_InspectionRecords.MultiPositionList != null && sM_IR_InspectionRecords.MultiPositionList.Count() > 1)
            {
                foreach (var item in sM_IR_InspectionRecords.MultiPositionList)
                {
                    // A missing recommended time counts as zero, so the recommended moment is
                    // midnight of the recommended date.
                    TimeSpan time = new TimeSpan();
                    if (item.RecomImmersionTime != null)
                    {
                        time = item.RecomImmersionTime.Value;
                    }

                    if (item.AGValidaitonDate != null && item.RecomImmersionDate != null)
                    {
                        // The recommended date is formatted with ResourceConstants.DateFormat and
                        // parsed back, so any time part that the format leaves out is dropped
                        // before the recommended time is added.
                        DateTime dtRecommendedDateWithoutTime = Convert.ToDateTime(item.RecomImmersionDate.Value.ToString(ResourceConstants.DateFormat));
                        DateTime dtAGDate = item.AGValidaitonDate.Value;
                        // The check fails when the recommended moment is before the AG validation
                        // moment. For example, 12 May with 08:00 against an AG date of 12 May
                        // 10:30 fails, and the message shows the AG date and its 24-hour time.
                        if (dtRecommendedDateWithoutTime + time < dtAGDate)
                        {
                            dt = dtAGDate.ToString(ResourceConstants.DateFormat);
                            dt = string.Format("{0} {1} {2}", dt, " ", dtAGDate.ToString(ResourceConstants.TimeFormat_24));
                            // The position name is looked up only for a failing position, so each
                            // failing position triggers one lookup.
                            var PositionName = HLVLLVDL.GetPositionName(item.IrSysPosId, true);
                            if (item.IsActive)
                                ExceptionList.Add(new ErrorMessage { Text = string.Format("{0} {1} {2} {3}", ResourceConstants.RecommendedImmersionTDSAGValidation, dt, "for position: ", PositionName), TabTypeText = AppResources.Immersion, InspectionType = ResourceConstants.FINAL, Id = -1, ModelProperty = "Immersion" });
                            else
                                ExceptionList.Add(new ErrorMessage { Text = string.Format("{0} {1} {2} {3}", ResourceConstants.RecommendedImmersionTDSAGValidation, dt, "for position: ", PositionName), TabTypeText = AppResources.Immersion, InspectionType = ResourceConstants.FINAL, Id = -1, ModelProperty = "Immersion_InActive" });
                        }

                    }
                }
            }
            else
            {
                // This uses the same comparison at record level, and its message does not include
                // a position name.
                if (sM_IR_InspectionRecords.AGValidaitonDate != null && sM_IR_InspectionRecords.RecomImmersionDate != null)
                {
                    TimeSpan time = sM_IR_InspectionRecords.RecomImmersionTime ?? new TimeSpan();
                    DateTime dtAGDate = sM_IR_InspectionRecords.AGValidaitonDate.Value;
                    DateTime dtRecommendedDate = sM_IR_InspectionRecords.RecomImmersionDate.Value;
                    DateTime dtRecommendedDateWithoutTime = Convert.ToDateTime(dtRecommendedDate.ToString(ResourceConstants.DateFormat));

                    if (dtRecommendedDateWithoutTime + time < dtAGDate)
                    {
                        dt = dtAGDate.ToString(ResourceConstants.DateFormat);
                        dt = string.Format("{0} {1} {2}", dt, " ", dtAGDate.ToString(ResourceConstants.TimeFormat_24));
                        ExceptionList.Add(new ErrorMessage { Text = string.Format("{0} {1}", ResourceConstants.RecommendedImmersionTDSAGValidation, dt), TabTypeText = AppResources.Immersion, InspectionType = ResourceConstants.FINAL, Id = -1, ModelProperty = "Immersion" });
                    }
                }
            }
        }

        void ValidateWorkstepProgressed()
        {
            SM_SYS_ReferenceCodes objRef = new SM_SYS_ReferenceCodes();
            List<string> referenceTypes = new List<string>();
            referenceTypes.Add("FIAC6");
            referenceTypes.Add("FIAC7");
            referenceTypes.Add("FIAC8");
            referenceTypes.Add("FIAC9");
            referenceTypes.Add("FIA12");
            referenceTypes.Add("FIAC14");
            // Finds a reference code, from the six listed types, whose id equals the record's
            // ContractorAction. If more than one matches, the first is used.
            var refList = iRCommonDL.GetRefMultipleCodes(referenceTypes).Where(x => x.ReferenceCodeId == sM_IR_InspectionRecords.ContractorAction).ToList();
            if (refList.Count > 0)
            {
                objRef = refList.FirstOrDefault();
            }
            // When a matching code with a nonzero id is found, the work step counts as not
            // progressed. In every other case it counts as progressed.
            if (objRef != null && objRef.ReferenceCodeId != 0)
            {
                sM_IR_InspectionRecords.WorkstepProgressed = false;
            }
            else
            {
                sM_IR_InspectionRecords.WorkstepProgressed = true;
            }

        }


        public void ReworkExceptionList()
        {
            List<ErrorMessage> lstError = new List<ErrorMessage>();
            // Nothing is checked unless Rework is true, and a null or empty result from FIIRDL
            // returns without error.
            if (sM_IR_InspectionRecords.Rework == true)
            {
                lstError = FIIRDL.ValidationsBeforeSave(sM_IR_InspectionRecords);
                // ExceptionList is replaced by the data-layer errors rather than added to, and the
                // same list is thrown.
                if (lstError != null && lstError.Count > 0)
                {
                    ExceptionList.Clear();
                    foreach (var errorRow in lstError)
                    {
                        ExceptionList.Add(errorRow);
                    }
                    throw new IRValidationException(lstError);
                }
            }
        }

        public void ReworkCoatingSystemExceptionList()
        {
            List<ErrorMessage> lstError = new List<ErrorMessage>();
            // This mirrors ReworkExceptionList but takes its errors from
            // FIIRDL.ReworkCoatingSystemExceptionList.
            if (sM_IR_InspectionRecords.Rework == true)
            {
                lstError = FIIRDL.ReworkCoatingSystemExceptionList(sM_IR_InspectionRecords);
                if (lstError != null && lstError.Count > 0)
                {
                    ExceptionList.Clear();
                    foreach (var errorRow in lstError)
                    {
                        ExceptionList.Add(errorRow);
                    }
                    throw new IRValidationException(lstError);
                }
            }
        }
        private void ValidateAttendees()
        {
            // Unless NAAttendees is set, at least one attendee is required. A null Attendees list
            // fails the same way as an empty one.
            if (!sM_IR_InspectionRecords.NAAttendees)
            {
                if (sM_IR_InspectionRecords.Attendees == null || sM_IR_InspectionRecords.Attendees.Count <= 0)
                {
                    ExceptionList.Add(new ErrorMessage { Text = "Select_Attendees", TabTypeText = AppResources.Timing, InspectionType = ResourceConstants.FINAL, Id = -1, ModelProperty = ResourceConstants.Attendees });
                }
            }
        }
    }

}
