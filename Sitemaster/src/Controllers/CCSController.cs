/*
 * Backs a coating condition survey inspection record. The constructor either builds a new record
 * from the values held in DataFlowClass or loads an existing one. It then flags findings whose
 * condition code belongs to the defect group, clears the change flags and subscribes to record and
 * audio changes. ValidateAndSave runs the base checks and the survey-specific checks, gathers
 * every error into ExceptionList and throws them together, then sets progress and completion
 * status and saves. ValidateSurvey also rewrites the findings: it adds a remainder no-defect row
 * so extents reach 100, or replaces every finding with one NA row when NoSurvey is set. For
 * non-spec surveys the position area is updated and completion is rechecked after the save.
 */
#region References
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Resource;
using Sitemaster.Models;
using Sitemaster.DataBase;
using Sitemaster.Controllers.Sync;
#endregion

namespace Sitemaster.Controllers
{
    public class CCSController : BaseIRController
    {
        #region Variables
        /// <summary>
        /// Used only after a non-spec save, to update the system position area. The image methods
        /// below call NSPCCSDL on the type rather than through this field.
        /// </summary>
        public NSPCCSDL _NSPCCSDL = new NSPCCSDL();
        #endregion

        #region Constructor
        /// <summary>
        /// An inspectionRecordId of 0 starts a new survey. Any other value loads that record, with
        /// editype passed on to GetRecordDetail.
        /// </summary>
        public CCSController(
            Interfaces.IUpdateScreen _updateScreen,
            long inspectionRecordId,
            string editype = "")
        {
            #region Param Type checks

            // Stored first, before any record setup runs.
            updateScreen = _updateScreen;

            if (inspectionRecordId == 0)
            {
                //Add new coating condition survey

                sM_IR_InspectionRecords = new InspectionRecordBO();

                sM_IR_InspectionRecords.HullMapId = DataFlowClass.HullMapId;

                sM_IR_InspectionRecords.SSISystemPositionId = DataFlowClass.SystemId;

                sM_IR_InspectionRecords.TaskTypeCode = DataFlowClass.TaskTypeCode;

                sM_IR_InspectionRecords.MultizoneList = DataFlowClass.MultiZoneIds;

                sM_IR_InspectionRecords.ProjectId = DataFlowClass.ProjectId;

                sM_IR_InspectionRecords.TankID = DataFlowClass.TankId;

                sM_IR_InspectionRecords.PositionId = DataFlowClass.PositionId;

                sM_IR_InspectionRecords.InspectionDate = DateTime.Now.Date;

                sM_IR_InspectionRecords.InspectionDate = DateTime.Now.Date;

                // Start time is cut to whole minutes, e.g. 14:37:52 becomes 14:37:00.
                sM_IR_InspectionRecords.StartTime = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0);

                // A new survey gets a default duration of 15 minutes.
                sM_IR_InspectionRecords.Duration = TimeSpan.FromMinutes(15);
                
                GetDefaultAttendee();

                // baseInspectionRecord is assigned only after all defaults, including those set by
                // GetDefaultAttendee, are in place.
                baseInspectionRecord = sM_IR_InspectionRecords.copyByValue();
            }
            else
            {
                //Get IR Details exists in the database.                
                GetRecordDetail(inspectionRecordId, editype);                
            }

            // Runs for both new and loaded records, so CommonDefectType is set before the screen
            // uses the findings.
            UpdateInspectionFiniding();

            // The flags are reset after all setup assignments, and the handler below is attached
            // only afterwards, so values set during construction are not counted as user edits.
            hasChanged = false;
            hasMediaChanged = false;
            sM_IR_InspectionRecords.PropertyChanged += SM_IR_InspectionRecords_PropertyChanged;
            // Audios is only subscribed if it exists at construction time; a collection assigned
            // later is not watched by this constructor.
            if (sM_IR_InspectionRecords.Audios != null)
            {
                sM_IR_InspectionRecords.Audios.CollectionChanged += Audios_CollectionChanged;
            }
            #endregion
        }

        //This method will update the Inspection finding common defects property
        private void UpdateInspectionFiniding()
        {
            // Guarantees a non-null collection, so the loop below and the validators can iterate
            // it without null checks.
            if (sM_IR_InspectionRecords.InspectionFindings == null)
            {
                sM_IR_InspectionRecords.InspectionFindings = new ObservableCollection<InspectionFindingsBO>();
            }

            foreach (var item in sM_IR_InspectionRecords.InspectionFindings)
            {
                // Null entries and findings without a condition code keep their current
                // CommonDefectType.
                if (item != null)
                {
                    if (item.CoatingConditionTypeCode.HasValue)
                    {
                        // A finding counts as a common defect when its condition code's reference
                        // category equals DEFECT_GROUP; any other category sets the flag back to
                        // false.
                        if (RCDL.GetReferenceCodeObject(item.CoatingConditionTypeCode.Value).ReferenceCategory.Equals(RCDL.DEFECT_GROUP))
                        {
                            item.CommonDefectType = true;
                        }
                        else
                        {
                            item.CommonDefectType = false;
                        }
                    }
                }
            }
        }
        #endregion

        #region Validation and save

        public override void ValidateAndSave()
        {
            int completionprogress = 100;
            try
            {
                // Because && binds tighter than ||, a new record (ID 0) is always validated and
                // saved. An existing record is processed only if data, media or recording changed;
                // otherwise the call does nothing.
                if ((hasChanged || hasMediaChanged || isRecording) && sM_IR_InspectionRecords.InspectionRecordsID != 0 || sM_IR_InspectionRecords.InspectionRecordsID == 0)
                {
                    // When only media changed, MultiEditForPhotos is set before validation and
                    // saving.
                    if (!hasChanged && hasMediaChanged)
                    {
                        sM_IR_InspectionRecords.MultiEditForPhotos = true;
                    }

                    // Errors from a previous attempt are cleared so only the current checks are
                    // reported.
                    ExceptionList.Clear();
                    base.ValidateAndSave("CC_SURVEY");
                    ValidateNONSpec();

                    ValidateStartTime("CC_SURVEY");

                    // ValidateSurvey changes InspectionFindings, adding or replacing rows, so it
                    // must run before the duplicate check, which then sees the rewritten list.
                    ValidateSurvey();
                    ValidateForDuplicateCoatingDefects();


                    ValidateAudio("CC_SURVEY");

                    // Every check adds to ExceptionList instead of throwing, so the caller
                    // receives all errors at once and nothing is saved when any exist.
                    if (ExceptionList.Count > 0)
                    {
                        throw new IRValidationException(ExceptionList);
                    }

                    decimal? nonSpecEstTotalArea;
                    List<TaskMediaMappingBO> taskmedia;
                    // The non-spec flag and area are read before Save and used after it for the
                    // position area update.
                    bool isNonSpec = sM_IR_InspectionRecords.NonSpecCCSFlag.GetValueOrDefault();
                    nonSpecEstTotalArea = sM_IR_InspectionRecords.NonSpecEstTotalArea;
                    sM_IR_InspectionRecords.WorkstepProgressed = true;
                    // A record that passes validation is marked fully progressed at 100.
                    sM_IR_InspectionRecords.InspectionProgress = completionprogress;
                    sM_IR_InspectionRecords.CompleteStatus = IRCommonController.SetIRCompletedStatus(sM_IR_InspectionRecords);

                    // Defaults to an empty list when there is no media mapping, so the area update
                    // never receives null.
                    taskmedia = new List<TaskMediaMappingBO>();
                    if (sM_IR_InspectionRecords.TaskMediaMapping != null)
                        taskmedia = sM_IR_InspectionRecords.TaskMediaMapping.ToList();

                    Save();

                    // The area update and status recheck run only for non-spec surveys and only
                    // after Save has returned without throwing.
                    if (isNonSpec == true)
                    {
                        // A missing PositionId is passed as 0.
                        _NSPCCSDL.UpdateSysptemPositionArea(sM_IR_InspectionRecords.ProjectId, sM_IR_InspectionRecords.PositionId.GetValueOrDefault(), sM_IR_InspectionRecords.SSISystemPositionId, nonSpecEstTotalArea, taskmedia);
                        IRCommonDL.CheckCompleteStatus(sM_IR_InspectionRecords.ProjectId, sM_IR_InspectionRecords.InspectionRecordsID, sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault());
                    }                    
                }
            }
            catch (IRValidationException ex)
            {
                // Validation errors go back to the caller for display. Any other exception is
                // logged and passed on to the caller.
                throw ex;
            }
            catch (Exception ex)
            {
                // Logged, then rethrown with a bare throw so the original stack trace is kept.
                DBHelper.TraceErrorLog(ex);
                throw;
            }
        }
        //This Method will validate for NON Spec CCS.
        private void ValidateNONSpec()
        {
            if (sM_IR_InspectionRecords.NonSpecCCSFlag.GetValueOrDefault())
            {
                // A null or zero estimated area is an error when the non-spec flag is set; a
                // non-zero value passes this check.
                if (sM_IR_InspectionRecords.NonSpecEstTotalArea == null || sM_IR_InspectionRecords.NonSpecEstTotalArea == decimal.Zero)
                {
                    // Text is a message key; Id -1 ties the error to the record's brief tab rather
                    // than to a finding row.
                    ExceptionList.Add(new ErrorMessage() { Text = "IRSystemArea", TabTypeText = AppResources.Brief, InspectionType = "CC_SURVEY", Id = -1, ModelProperty = "NonSpecEstTotalArea" });
                }
            }
        }

        /// <summary>
        /// This method will Validate Survey As its custom.
        /// </summary>
        private void ValidateSurvey()
        {
            ObservableCollection<InspectionFindingsBO> collection = sM_IR_InspectionRecords.InspectionFindings;

            if (!sM_IR_InspectionRecords.NoSurvey)
            {
                // Extent reference codes carry their percentage in Value, which is parsed and
                // summed below.
                List<SM_SYS_ReferenceCodes> extentList = RCDL.GetReferenceList(RCDL.IR_EXTENT_PECENTAGE);

                // The full-extent code, found by its reference code ignoring case. When a row uses
                // it, dispersion is not required.
                SM_SYS_ReferenceCodes ix100 = RCDL.GetReferenceList(RCDL.IR_EXTENT_PECENTAGE).Where(p => p.ReferenceCode.ToUpper() == "IX100").FirstOrDefault();

                SM_SYS_ReferenceCodes noDefectCode = RCDL.GetReferenceCodeList(RCDL.No_Defector_Contaminant).FirstOrDefault();

                decimal totalPercent = 0;

                if (collection != null)
                {
                    if (collection.Count > 0)
                    {
                        // Each row adds its own errors; Id holds the row index so the screen can
                        // mark the faulty row.
                        for (int x = 0; x < collection.Count; x++)
                        {

                            //If either one is there then show validations.
                            if (collection[x].CoatingConditionTypeCode == null &&
                                collection[x].ExtentCode == null
                                && collection[x].DispersionCode == null)
                                continue;

                            //validating for Defect type
                            if (collection[x].CoatingConditionTypeCode == null)
                            {
                                // A missing condition type is accepted when the row carries a
                                // NoFoulingExtentType percentage. The error key carries the
                                // 1-based row number, e.g. row index 0 gives IRGroupingSet1.
                                if (collection[x].NoFoulingExtentType == null)
                                {
                                    ExceptionList.Add(new ErrorMessage() { Text = "IRGroupingSet" + (x + 1).ToString(), TabTypeText = AppResources.Defects, InspectionType = "CC_SURVEY", Id = x, ModelProperty = "CoatingConditionTypeCode" });
                                }
                            }

                            //Validation for extent
                            if (collection[x].ExtentCode == null)
                            {
                                // Extent is likewise optional only for rows that carry a
                                // NoFoulingExtentType percentage.
                                if (collection[x].NoFoulingExtentType == null)
                                {
                                    ExceptionList.Add(new ErrorMessage() { Text = "IRExtentPercentage", TabTypeText = AppResources.Defects, InspectionType = "CC_SURVEY", Id = x, ModelProperty = "ExtentCode" });
                                }
                            }

                            //validating for dispersion
                            if (collection[x].DispersionCode == null)
                            {
                                // Dispersion is required unless the extent is the IX100 code.
                                if (collection[x].ExtentCode == null
                                    || collection[x].ExtentCode != ix100.ReferenceCodeId)
                                {
                                    ExceptionList.Add(new ErrorMessage() { Text = "IRDispersion", TabTypeText = AppResources.Defects, InspectionType = "CC_SURVEY", Id = x, ModelProperty = "DispersionCode" });
                                }
                            }

                            if (collection[x].ExtentCode != null)
                            {
                                // Adds the parsed percentage of the extent code matching this row,
                                // e.g. rows with extents of 30 and 50 bring the total to 80.
                                foreach (SM_SYS_ReferenceCodes rc in extentList)
                                {
                                    if (sM_IR_InspectionRecords.NoSurvey) continue;

                                    if (collection[x].ExtentCode != null)
                                        if (rc.ReferenceCodeId == collection[x].ExtentCode)
                                            totalPercent += decimal.Parse(rc.Value);
                                }
                            }

                            //validating for extent type with nofouling type.
                            //Validate coating type with coating percentage.
                            if (collection[x].ExtentCode == null)
                            {
                                // Rows without an extent add their NoFoulingExtentType instead,
                                // except the no-defect row itself, so an earlier remainder row is
                                // not counted twice.
                                if (collection[x].NoFoulingExtentType != null
                                    && (noDefectCode == null || collection[x].CoatingConditionTypeCode != noDefectCode.ReferenceCodeId))
                                    totalPercent += collection[x].NoFoulingExtentType.GetValueOrDefault();
                            }

                            // The total is cumulative, so once it passes 100 the current row and
                            // every later row each add an error.
                            if (totalPercent > 100)
                            {
                                if (!sM_IR_InspectionRecords.NoSurvey)
                                    ExceptionList.Add(new ErrorMessage() { Text = "IRExtentFoulingType", TabTypeText = AppResources.Defects, InspectionType = "CC_SURVEY", Id = x, ModelProperty = "ExtentCode" });
                            }
                        }
                    }
                }

                //The rest is left for coating type.
                if (totalPercent < 100)
                {
                    SM_SYS_ReferenceCodes NoDefectorContaminant = RCDL.GetReferenceCodeList(RCDL.No_Defector_Contaminant).FirstOrDefault();

                    if (collection != null)
                    {
                        // Any existing no-defect row is removed first, so the list keeps one
                        // remainder row. At a total of 100 or more this step is skipped and an
                        // existing no-defect row stays.
                        InspectionFindingsBO noFoulingBO = collection.Where(_nofouling => _nofouling.CoatingConditionTypeCode == NoDefectorContaminant.ReferenceCodeId).FirstOrDefault();
                        if (noFoulingBO != null)
                        {
                            this.sM_IR_InspectionRecords.InspectionFindings.Remove(noFoulingBO);
                        }
                    }

                    long naReferenceCodeId = RCDL.GetReferenceCodeList(RCDL.NA_TYPE).FirstOrDefault().ReferenceCodeId;

                    InspectionFindingsBO inspectionFindingsBO = new InspectionFindingsBO();


                    inspectionFindingsBO.CoatingConditionTypeCode = NoDefectorContaminant.ReferenceCodeId;
                    // A total of 0 gives a remainder of 0, not 100; a total of 80 gives 20.
                    if (totalPercent == decimal.Zero)
                        inspectionFindingsBO.NoFoulingExtentType = decimal.Zero;
                    else
                        inspectionFindingsBO.NoFoulingExtentType = 100 - totalPercent;
                    inspectionFindingsBO.IsDelete = false;
                    // The remainder row gets the NA code as its dispersion.
                    inspectionFindingsBO.DispersionCode = naReferenceCodeId;

                    // collection was captured at the start; if the record had no list, a new one
                    // is created before the remainder row is added.
                    if (collection == null) sM_IR_InspectionRecords.InspectionFindings = new ObservableCollection<InspectionFindingsBO>();

                    sM_IR_InspectionRecords.InspectionFindings.Add(inspectionFindingsBO);
                }
            }
            else
            {
                // With NoSurvey set, all findings are replaced by one row whose dispersion, extent
                // and condition type are all NA.
                InspectionFindingsBO inspectionFindingsBO = new InspectionFindingsBO();
                long naReferenceCodeId = RCDL.GetReferenceCodeList(RCDL.NA_TYPE)[0].ReferenceCodeId;

                inspectionFindingsBO.DispersionCode = naReferenceCodeId;
                inspectionFindingsBO.ExtentCode = naReferenceCodeId;
                inspectionFindingsBO.CoatingConditionTypeCode = naReferenceCodeId;
                inspectionFindingsBO.IsDelete = false;

                this.sM_IR_InspectionRecords.InspectionFindings = new ObservableCollection<InspectionFindingsBO>();

                this.sM_IR_InspectionRecords.InspectionFindings.Add(inspectionFindingsBO);

                // A no-survey record also drops its media mapping and is marked as having no
                // photo.
                sM_IR_InspectionRecords.NoPhotoAvailable = true;
                sM_IR_InspectionRecords.TaskMediaMapping = null;
            }
        }

        /// <summary>
        /// This method will validation for Duplicate coating defect. 
        /// </summary>
        private void ValidateForDuplicateCoatingDefects()
        {
            bool isDuplicate = false;
            // The no-defect code, used to skip remainder rows as comparison targets.
            SM_SYS_ReferenceCodes nofouling = RCDL.GetReferenceCodeList(RCDL.No_Defector_Contaminant).FirstOrDefault();

            if (sM_IR_InspectionRecords.InspectionFindings != null)
            {
                // Compares each pair of rows once (j > i) on four keys: condition type, defect
                // type, defect detail and free text.
                for (int i = 0; i < sM_IR_InspectionRecords.InspectionFindings.Count; i++)
                {
                    long outer_InspectionFindingDefect;
                    if (sM_IR_InspectionRecords.InspectionFindings[i].CoatingConditionTypeCode != null)
                    {
                        outer_InspectionFindingDefect = sM_IR_InspectionRecords.InspectionFindings[i].CoatingConditionTypeCode.Value;
                    }
                    else
                    {
                        // Missing codes count as 0 and missing text as "NA", so two rows that both
                        // lack a value match on that key. Free text that is literally "NA" also
                        // matches a missing one.
                        outer_InspectionFindingDefect = 0;
                    }

                    long outer_CoatingDefectsTypeCode;
                    if (sM_IR_InspectionRecords.InspectionFindings[i].CoatingDefectsTypeCode != null)
                    {
                        outer_CoatingDefectsTypeCode = sM_IR_InspectionRecords.InspectionFindings[i].CoatingDefectsTypeCode.Value;
                    }
                    else
                    {
                        outer_CoatingDefectsTypeCode = 0;
                    }

                    long outer_CoatingDefectDetailsTypeCode;
                    if (sM_IR_InspectionRecords.InspectionFindings[i].CoatingDefectDetailsTypeCode != null)
                    {
                        outer_CoatingDefectDetailsTypeCode = sM_IR_InspectionRecords.InspectionFindings[i].CoatingDefectDetailsTypeCode.Value;
                    }
                    else
                    {
                        outer_CoatingDefectDetailsTypeCode = 0;
                    }

                    string outer_CoatingDefectFreeText;
                    if (sM_IR_InspectionRecords.InspectionFindings[i].CoatingDefectFreeText != null)
                    {
                        outer_CoatingDefectFreeText = sM_IR_InspectionRecords.InspectionFindings[i].CoatingDefectFreeText;
                    }
                    else
                    {
                        outer_CoatingDefectFreeText = "NA";
                    }

                    for (int j = i + 1; j < sM_IR_InspectionRecords.InspectionFindings.Count; j++)
                    {
                        // Inner rows carrying the no-defect code are never compared, so the
                        // remainder row added by ValidateSurvey is not reported as a duplicate.
                        if (sM_IR_InspectionRecords.InspectionFindings[j].CoatingConditionTypeCode == nofouling.ReferenceCodeId)
                            if (sM_IR_InspectionRecords.InspectionFindings[j].CoatingConditionTypeCode != null) continue;

                        long inner_InspectionFindingDefect;
                        if (sM_IR_InspectionRecords.InspectionFindings[j].CoatingConditionTypeCode != null)
                        {
                            inner_InspectionFindingDefect = sM_IR_InspectionRecords.InspectionFindings[j].CoatingConditionTypeCode.Value;
                        }
                        else
                        {
                            inner_InspectionFindingDefect = 0;
                        }

                        long inner_CoatingDefectsTypeCode;
                        if (sM_IR_InspectionRecords.InspectionFindings[j].CoatingDefectsTypeCode != null)
                        {
                            inner_CoatingDefectsTypeCode = sM_IR_InspectionRecords.InspectionFindings[j].CoatingDefectsTypeCode.Value;
                        }
                        else
                        {
                            inner_CoatingDefectsTypeCode = 0;
                        }

                        long inner_CoatingDefectDetailsTypeCode;
                        if (sM_IR_InspectionRecords.InspectionFindings[j].CoatingDefectDetailsTypeCode != null)
                        {
                            inner_CoatingDefectDetailsTypeCode = sM_IR_InspectionRecords.InspectionFindings[j].CoatingDefectDetailsTypeCode.Value;
                        }
                        else
                        {
                            inner_CoatingDefectDetailsTypeCode = 0;
                        }

                        string inner_CoatingDefectFreeText;
                        if (sM_IR_InspectionRecords.InspectionFindings[j].CoatingDefectFreeText != null)
                        {
                            inner_CoatingDefectFreeText = sM_IR_InspectionRecords.InspectionFindings[j].CoatingDefectFreeText;
                        }
                        else
                        {
                            inner_CoatingDefectFreeText = "NA";
                        }
                        if (outer_InspectionFindingDefect == inner_InspectionFindingDefect && outer_CoatingDefectsTypeCode == inner_CoatingDefectsTypeCode &&
                            outer_CoatingDefectDetailsTypeCode == inner_CoatingDefectDetailsTypeCode && outer_CoatingDefectFreeText == inner_CoatingDefectFreeText)
                        {
                            // The error points at the later row (j), leaving the first occurrence
                            // unmarked.
                            ExceptionList.Add(new ErrorMessage()
                            {
                                Text = "IRCoatingDefect",
                                TabTypeText = AppResources.Defects,
                                InspectionType = "CC_SURVEY",
                                Id = j,
                                ModelProperty = "CoatingConditionTypeCode"
                            });
                            isDuplicate = true;
                        }
                    }
                    // Scanning stops after the first outer row that has any duplicate. All of that
                    // row's duplicates are reported, but later groups are not checked until the
                    // next save attempt.
                    if (isDuplicate)
                        break;
                }
            }
        }
        #endregion

        #region Methods for Non-SPEC CCS
        /// <summary>
        /// Hands the project and position straight to NSPCCSDL and returns its list.
        /// </summary>
        public List<HLVLLVHullMapBO> GetHullImagesForNonSpecCCS(long projectId, long positionId)
        {
            return NSPCCSDL.GetHullImagesForNonSpecCCS(projectId, positionId);
        }

        /// <summary>
        /// Hands the project, system position and tank name straight to NSPCCSDL and returns its
        /// list.
        /// </summary>
        public List<BELRANIXTankLLVBO> GetTankImagesForNonSpecCCS(long projectId, long IRSysPosId, string tankName)
        {
            return NSPCCSDL.GetTankImagesForNonSpecCCS(projectId, IRSysPosId, tankName);
        }
        #endregion
    }
}
