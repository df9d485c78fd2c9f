/*
 * Drives the anti-fouling survey form for one inspection record. The constructor either builds a
 * new record from DataFlowClass selections or loads an existing one, then watches it for edits.
 * ValidateAndSave runs the base checks and this class's own rules, collects ErrorMessage entries
 * in ExceptionList, and throws them together before anything is saved. ValidateSurvey also
 * rewrites the findings, adding or dropping a No Fouling row to balance the extent total. It must
 * run before ValidateForDuplicateFouling, which relies on the non-null findings collection it
 * leaves behind. Two static helpers pass split-case and zone-detail queries to AFPDL.
 */
using Sitemaster.Constants;
using Sitemaster.Controllers.Sync;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sitemaster.Controllers
{
    public class AFPController : BaseIRController
    {
        /// <summary>
        /// An inspectionRecordId of 0 means a new record; any other value is loaded through
        /// GetRecordDetail together with editype.
        /// </summary>
        public AFPController(IUpdateScreen _updateScreen, long inspectionRecordId,string editype = "")
        {
            updateScreen = _updateScreen;
            AFPDL afpdl = new AFPDL();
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
                // New records default to today, a start time at the current hour and minute with
                // seconds dropped (14:37:52 becomes 14:37:00), and a 15-minute duration.
                sM_IR_InspectionRecords.InspectionDate = DateTime.Now.Date;
                sM_IR_InspectionRecords.InspectionDate = DateTime.Now.Date;
                sM_IR_InspectionRecords.StartTime = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0);
                sM_IR_InspectionRecords.Duration = TimeSpan.FromMinutes(15);
                GetDefaultAttendee();
                // The baseline copy is taken before RecordName is assigned, so the generated
                // split-zone name is not part of it.
                baseInspectionRecord = sM_IR_InspectionRecords.copyByValue();
                sM_IR_InspectionRecords.RecordName = afpdl.GetSplitZoneName(sM_IR_InspectionRecords.ProjectId, sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault(), sM_IR_InspectionRecords.HullMapId.GetValueOrDefault());
                
            }
            else
            {
                GetRecordDetail(inspectionRecordId,editype);
            }
            // The change flags are reset and the handlers attached only after the record is filled
            // in, so the assignments above are not counted as user edits.
            hasChanged = (false);
            hasMediaChanged = false;
            sM_IR_InspectionRecords.PropertyChanged += SM_IR_InspectionRecords_PropertyChanged;

            // Audios may be null, in which case audio additions and removals are not tracked
            // through this handler.
            if (sM_IR_InspectionRecords.Audios != null)
            {
                sM_IR_InspectionRecords.Audios.CollectionChanged += Audios_CollectionChanged;
            }
            
        }

        /// <summary>
        /// Nothing is validated or saved unless a field or media changed, a recording is active, or
        /// the record is new (InspectionRecordsID 0). Validation failures surface as an
        /// IRValidationException carrying every collected message; any other failure is logged and
        /// replaced by a generic saving error.
        /// </summary>
        public override void ValidateAndSave()
        {
            int percentage = 100;
            try
            {
                if ((hasChanged || hasMediaChanged == true || isRecording == true) || sM_IR_InspectionRecords.InspectionRecordsID == 0)
                {
                    // A media-only change marks the record for a photo multi-edit.
                    if (!hasChanged && hasMediaChanged)
                    {
                        sM_IR_InspectionRecords.MultiEditForPhotos = true;
                    }
                    // The non-spec flag is captured before validation and save, with null read as
                    // false, and this captured value decides whether the area update runs after
                    // saving.
                    var nonSpecAFPPosition = sM_IR_InspectionRecords.NonSpecAFPPosition;
                    bool? oldNonPositiveValue = (nonSpecAFPPosition.GetValueOrDefault());
                    // Clearing first keeps messages from an earlier attempt out of this one,
                    // because every validator below only appends.
                    ExceptionList.Clear();
                    base.ValidateAndSave(ResourceConstants.AFP_SURVEY);
                    ValidateNONSpec();
                    ValidateStartTime(ResourceConstants.AFP_SURVEY);
                    // ValidateSurvey may add or remove a No Fouling row or replace the findings
                    // collection even when validation later fails, and it leaves a non-null
                    // collection for ValidateForDuplicateFouling to iterate.
                    ValidateSurvey();
                    ValidateForDuplicateFouling();
                    ValidateAudio(ResourceConstants.AFP_SURVEY);
                    if (ExceptionList.Count > 0)
                    {
                        throw new IRValidationException(ExceptionList);
                    }
                    // Progress is set to 100 percent before the completion status is derived from
                    // the record.
                    sM_IR_InspectionRecords.WorkstepProgressed = true;
                    sM_IR_InspectionRecords.InspectionProgress = percentage;
                    sM_IR_InspectionRecords.CompleteStatus = IRCommonController.SetIRCompletedStatus(sM_IR_InspectionRecords);
                    Save();

                    nonSpecAFPPosition = oldNonPositiveValue;
                    if (nonSpecAFPPosition.GetValueOrDefault() == true && nonSpecAFPPosition != null)
                    {
                        AFPDL _afpdl = new AFPDL();
                        // The non-spec estimated total area is the value sent as the position
                        // area.
                        var estAvgThickness = sM_IR_InspectionRecords.NonSpecEstTotalArea;
                        _afpdl.UpdateSystemPositionArea(sM_IR_InspectionRecords.ProjectId, sM_IR_InspectionRecords.PositionId.GetValueOrDefault(), sM_IR_InspectionRecords.SSISystemPositionId, estAvgThickness);
                    }
                }
            }
            catch (IRValidationException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex);
                throw new Exception(ResourceConstants.ErronOnSaving);
            }
        }
        /// <summary>
        /// When the record is flagged non-spec, a missing or zero estimated total area is reported
        /// against the Brief tab. It uses Id -1 because it belongs to no finding row.
        /// </summary>
        private void ValidateNONSpec()
        {
            var nonSpecAFPPosition = sM_IR_InspectionRecords.NonSpecAFPPosition;
            if (nonSpecAFPPosition.GetValueOrDefault() == true && nonSpecAFPPosition != null)
            {
                var nonSpecLabor = sM_IR_InspectionRecords.NonSpecEstTotalArea;
                if (sM_IR_InspectionRecords.NonSpecEstTotalArea == null || sM_IR_InspectionRecords.NonSpecEstTotalArea == 0)
                {
                    ExceptionList.Add(new ErrorMessage
                    {
                        Text = ResourceConstants.IRSystemArea,
                        TabTypeText = Resource.AppResources.Brief,
                        InspectionType = ResourceConstants.AFP_SURVEY,
                        Id = -1,
                        ModelProperty = "NonSpecEstTotalArea"
                    });
                }
            }
        }

        /// <summary>
        /// Checks each finding row, totals its extent percentage, then balances the total with a No
        /// Fouling row. With NoSurvey set, the findings are instead replaced by a single NA row.
        /// Error Ids are row indexes, so each message points to its row.
        /// </summary>
        private void ValidateSurvey()
        {
            var inspectionFindings = sM_IR_InspectionRecords.InspectionFindings;
            decimal sumOfExtentCode = 0;

            if (sM_IR_InspectionRecords.NoSurvey == false)
            {
                var refPecentageList = RCDL.GetReferenceList(RCDL.IR_EXTENT_PECENTAGE);
                var _100PerExtentType = RCDL.GetReferenceCodeList(RCDL.EXENT_VALUE_100)[0];
                var NOFoulingType = RCDL.GetReferenceCodeList(RCDL.NO_FOULING_TYPE)[0];
                if (inspectionFindings != null)
                {
                    for (int i = 0; i < inspectionFindings.Count; i++)
                    {
                        // Rows of the No Fouling type are skipped, as are rows whose fouling type,
                        // extent and dispersion are all empty, so they neither raise errors nor
                        // add to the sum.
                        if ((NOFoulingType.ReferenceCodeId != inspectionFindings[i].FoulingTypeCode) && (inspectionFindings[i].FoulingTypeCode != null || inspectionFindings[i].ExtentCode != null || inspectionFindings[i].DispersionCode != null))
                        {
                            if (inspectionFindings[i].FoulingTypeCode == null)
                            {                                
                                ExceptionList.Add(new ErrorMessage
                                {
                                    Text = ResourceConstants.IRFoulingTypeSet,
                                    TabTypeText = Resource.AppResources.Fouling,
                                    InspectionType = ResourceConstants.AFP_SURVEY,
                                    Id = i,
                                    ModelProperty = "FoulingTypeCode"
                                });
                            }
                            // A row without an extent code is accepted only if it carries a
                            // NoFoulingExtentType value, which is then counted in its place.
                            if (inspectionFindings[i].ExtentCode == null)
                            {
                                if (inspectionFindings[i].NoFoulingExtentType == null)
                                {
                                    ExceptionList.Add(new ErrorMessage
                                    {
                                        Text = ResourceConstants.IRExtentPercentage,
                                        TabTypeText = Resource.AppResources.Fouling,
                                        InspectionType = ResourceConstants.AFP_SURVEY,
                                        Id = i,
                                        ModelProperty = "ExtentCode"
                                    });
                                }
                            }
                            if (inspectionFindings[i].DispersionCode == null)
                            {
                                // Dispersion is not required when the extent is the 100 percent
                                // code.
                                if (inspectionFindings[i].FoulingTypeCode != NOFoulingType.ReferenceCodeId && inspectionFindings[i].ExtentCode != _100PerExtentType.ReferenceCodeId)
                                {
                                    ExceptionList.Add(new ErrorMessage
                                    {
                                        Text = ResourceConstants.IRDispersion,
                                        TabTypeText = Resource.AppResources.Fouling,
                                        InspectionType = ResourceConstants.AFP_SURVEY,
                                        Id = i,
                                        ModelProperty = "DispersionCode"
                                    });
                                }
                            }
                            if (inspectionFindings[i].ExtentCode != null)
                            {

                                // The extent code is matched against the percentage reference
                                // list, and the Value of the matching entry is added. For example,
                                // rows at 30 and 50 give a sum of 80.
                                foreach (var code in refPecentageList)
                                {
                                    if (!sM_IR_InspectionRecords.NoSurvey)
                                    {
                                        if (inspectionFindings[i].ExtentCode != null)
                                        {
                                            if (code.ReferenceCodeId == inspectionFindings[i].ExtentCode)
                                            {
                                                sumOfExtentCode += Convert.ToDecimal(code.Value);
                                            }
                                        }
                                    }
                                }
                            }
                            if (inspectionFindings[i].ExtentCode == null)
                            {
                                if (inspectionFindings[i].NoFoulingExtentType != null)
                                {
                                    sumOfExtentCode += Convert.ToDecimal(inspectionFindings[i].NoFoulingExtentType);
                                }
                            }
                            // This check runs inside the loop on the running total, so once the
                            // total passes 100 the current row and every later counted row are
                            // flagged.
                            if (sumOfExtentCode > 100)
                                if (!sM_IR_InspectionRecords.NoSurvey)
                                {
                                    ExceptionList.Add(new ErrorMessage
                                    {
                                        Text = ResourceConstants.IRExtentPercentage,
                                        TabTypeText = Resource.AppResources.Fouling,
                                        InspectionType = ResourceConstants.AFP_SURVEY,
                                        Id = i,
                                        ModelProperty = "ExtentCode"
                                    });
                                }
                        }
                    }
                }

                // At exactly 100 nothing is left uncovered, so any existing No Fouling row is
                // dropped.
                if (sumOfExtentCode == 100 && inspectionFindings != null)
                {
                    var staleNoFouling = inspectionFindings.Where(x => x.FoulingTypeCode == NOFoulingType.ReferenceCodeId).FirstOrDefault();
                    if (staleNoFouling != null)
                        inspectionFindings.Remove(staleNoFouling);
                }
                // Below 100, any existing No Fouling row is replaced by a fresh one that holds the
                // remainder and the NA dispersion code; with the 30 and 50 rows it gets 20. A null
                // or empty findings list gets a single No Fouling row at 100. Above 100 neither
                // branch runs and the rows are left as they are.
                if (sumOfExtentCode < 100)
                {
                    //Add Fouling type 'No Fouling'
                    var foulTypes = RCDL.GetReferenceList(RCDL.AFP_FOULING_TYPE);
                    if (inspectionFindings != null)
                    {
                        var nofouling = inspectionFindings.Where(nofouling => nofouling.FoulingTypeCode == NOFoulingType.ReferenceCodeId).FirstOrDefault();
                        if (nofouling != null)
                            inspectionFindings.Remove(nofouling);
                    }
                    InspectionFindingsBO findings = new InspectionFindingsBO();
                    findings.FoulingTypeCode = NOFoulingType.ReferenceCodeId;
                    findings.NoFoulingExtentType = 100 - sumOfExtentCode;
                    findings.DispersionCode = RCDL.GetReferenceCodeList(RCDL.NA_TYPE)[0].ReferenceCodeId;
                    findings.IsDelete = false;
                    findings.AdditionalInfo = "";
                    if (inspectionFindings == null)
                    {
                        sM_IR_InspectionRecords.InspectionFindings = new ObservableCollection<InspectionFindingsBO>();
                    }
                    sM_IR_InspectionRecords.InspectionFindings.Add(findings);
                }
            }
            else
            {
                // With NoSurvey set, all findings are discarded for one row whose fouling type,
                // dispersion and extent all use the first NA reference code. Photos are also
                // marked unavailable and the media mapping is cleared.
                InspectionFindingsBO noSurveyInspectionFinding = new InspectionFindingsBO();
                var id = RCDL.GetReferenceCodeList(RCDL.NA_TYPE)[0].ReferenceCodeId;
                noSurveyInspectionFinding.FoulingTypeCode = id;
                noSurveyInspectionFinding.DispersionCode = id;
                noSurveyInspectionFinding.ExtentCode = id;
                noSurveyInspectionFinding.NoFoulingExtentType = null;
                noSurveyInspectionFinding.IsDelete = false;
                sM_IR_InspectionRecords.InspectionFindings = new ObservableCollection<InspectionFindingsBO>();
                sM_IR_InspectionRecords.InspectionFindings.Add(noSurveyInspectionFinding);
                sM_IR_InspectionRecords.NoPhotoAvailable = true;
                sM_IR_InspectionRecords.TaskMediaMapping = null;
            }
        }

        /// <summary>
        /// Flags any later row whose fouling type repeats an earlier row's type. Rows of the IRFT1
        /// fouling type and rows with no type are never flagged. A row is flagged at most once,
        /// because any existing message with its Id, including one from ValidateSurvey, suppresses
        /// a new one. For types [A, B, A, A], rows 2 and 3 are flagged.
        /// </summary>
        private void ValidateForDuplicateFouling()
        {
            var _100PerNonFouling = RCDL.GetReferenceList(RCDL.AFP_FOULING_TYPE).Find(p => p.ReferenceCode.ToUpper() == "IRFT1");
            ObservableCollection<InspectionFindingsBO> inspectionFindings;
            inspectionFindings = sM_IR_InspectionRecords.InspectionFindings;
            for (int i = 0; i < inspectionFindings.Count; i++)
            {
                long? typeA = (inspectionFindings[i].FoulingTypeCode != null) ? inspectionFindings[i].FoulingTypeCode : 0;
                for (int j = i + 1; j < inspectionFindings.Count; j++)
                {
                    if (inspectionFindings[j].FoulingTypeCode == _100PerNonFouling.ReferenceCodeId || inspectionFindings[j].FoulingTypeCode == null)
                        continue;

                    long? typeB = (inspectionFindings[j].FoulingTypeCode != null) ? inspectionFindings[j].FoulingTypeCode : 0;
                    if (typeA == typeB && !ExceptionList.Exists(x => x.Id == j))
                    {
                        ExceptionList.Add(new ErrorMessage
                        {
                            Text = ResourceConstants.IRFoulingType,
                            TabTypeText = Resource.AppResources.Fouling,
                            InspectionType = ResourceConstants.AFP_SURVEY,
                            Id = j,
                            ModelProperty = "FoulingTypeCode"
                        });
                    }
                }
            }

        }
        /// <summary>
        /// Checks whether the AFP split case popup should be shown.
        /// </summary>
        public static bool CheckIfSplitCaseForPopup(long projectId, long irSysPosId, long taskTypeCode)
        {
            AFPDL _afpdl = new AFPDL();
            // The task type must match the AFPSR reference code; only then is the split-case query
            // made, because && short-circuits.
            return RCDL.GetReferenceCodeByCode("AFPSR").ReferenceCodeId == taskTypeCode && _afpdl.CheckIfSplitCaseForPopup(projectId, irSysPosId);
        }

        /// <summary>
        /// Returns the name-to-id map that AFPDL builds for the given project, system position and
        /// zone.
        /// </summary>
        public static Dictionary<string, long> GetLSBUSBDetailForAFP(long projectId, long irSysPosId, long zoneId)
        {
            AFPDL _afpdl = new AFPDL();
            return _afpdl.GetLSBUSBDetailForAFP(projectId, irSysPosId, zoneId);
        }
    }
}
