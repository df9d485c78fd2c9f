/*
 * Builds one progress box per system position of a project, listing the inspection worksteps that
 * apply to it and the inspection steps that come next. Positions come either from a whole
 * positional group or from a single position id. For each position, worksteps are appended in a
 * fixed order: AFP survey, surface prep, CCSSR, site-spec step, two steps per coat, then a closing
 * step. The position's inspection records decide whether a step stays when the position is deleted
 * or cancelled. A second pass over each box's list picks the next steps and status flags, and a
 * last pass lets the highest IR-created step reset those flags.
 */
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {
        /// <summary>
        /// Site-spec data access, used here only to read the site-spec menu details that decide
        /// whether the site-spec and coating steps appear.
        /// </summary>
        SSPECDL objSSPECDL = new SSPECDL();

        /// <summary>
        /// An IrSysPosId of 0 means the whole positional group. Positions that end up with no
        /// worksteps are left out of the result.
        /// </summary>
        public List<SystemWorkstepProgressBoxesBO> GetSystemWorksteps(long ProjectId, long PositionalGroupId, long IrSysPosId = 0)
        {
            var _Scheme = new SM_SYS_SDMScheme();
            List<SystemPositionsBO> systemPositions;
            if (IrSysPosId == 0) {
                systemPositions = GetOtherPositions(ProjectId, PositionalGroupId);
            }
            else {
                systemPositions = GetOtherPosition(ProjectId, IrSysPosId);
            }
            List<SM_SYS_ReqRecNotes> lstReqRecNotes;
            SystemWorkstepProgressBoxesBO systemWorksteps;
            List<SystemWorkstepProgressBoxesBO> systemWorkstepsProgress = new List<SystemWorkstepProgressBoxesBO>();
            foreach (var sys in systemPositions)
            {
                systemWorksteps = new SystemWorkstepProgressBoxesBO();
                systemWorksteps.WorkSteps = new List<WorkSteps>();
                systemWorksteps.System = sys;
                //AFP Survey
                var lstInspRecords = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.SSISystemPositionId == sys.IrSysPosId && (x.IsDeleted == false || x.IsDeleted == null)).ToList();
                // Matches the position code on either SubPosition1 or its free-text value and uses
                // only the first match. A missing code or a null or false AFPSurveyFlag skips the
                // survey step.
                var sysCode = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(x => x.ReferenceCodeId == sys.SubPosition1 || x.ReferenceCodeId == sys.SubPosition1Freetext).FirstOrDefault();
                if (sysCode != null && sysCode.AFPSurveyFlag != null && sysCode.AFPSurveyFlag == true)
                {
                    systemWorksteps.WorkSteps.Add(AddWorkstep(1, sys.ProjectId , sys.IrSysPosId));
                }
                //Surface Prep

                var SurfacePrepStepsCollection = _connection.Table<SM_SS_SurfacePrepSteps>().Where(a => a.MainCoatingSystemId == sys.MainCoatingSystemId && a.SiteSpecId == sys.SiteSpecId).ToList();
                var surfacePrepSteps = SurfacePrepStepsCollection.Where(x => x.MainCoatingSystemId == sys.MainCoatingSystemId && x.SiteSpecId == sys.SiteSpecId).Select(SPs => SPs);
                if(surfacePrepSteps != null)
                {
                    // Each surface prep step whose cascading scheme is non-deleted and has FWC
                    // notes appends its own step-2 entry, so several qualifying steps give several
                    // entries.
                    foreach (var step in surfacePrepSteps)
                    {
                        _Scheme = _connection.Table<SM_SYS_SDMScheme>().Where(a => a.IsDeleted == false && a.SchemeId == step.FixedReqSurfacePrepStepCascading).FirstOrDefault();
                        if (_Scheme != null)
                        {
                            lstReqRecNotes = _connection.Table<SM_SYS_ReqRecNotes>().Where(a => a.IsFWC == true && _Scheme.SchemeId == a.CascadingSchemeId).ToList();
                            if (lstReqRecNotes != null && lstReqRecNotes.Count > 0)
                            {
                                int fwcRecordCount = lstInspRecords.Where(x => x.TaskTypeCode == RCDL.GetReferenceCodeByCode("FWCSR").ReferenceCodeId).Count();
                                // A step is kept unless the position is deleted or cancelled and
                                // has no inspection record of that task type. For example, a
                                // cancelled position with one FWCSR record still shows the step,
                                // but with none it is hidden. Every later step uses the same test.
                                if (!((sys.IsDeleted && fwcRecordCount == 0) || (sys.IsCancelled == true && fwcRecordCount == 0)))
                                {
                                    systemWorksteps.WorkSteps.Add(AddWorkstep(2, sys.ProjectId , sys.IrSysPosId));
                                }
                            }
                        }
                    }
                }
                // The CCSSR step does not depend on surface prep or site spec. It is added for
                // every position that passes the deleted or cancelled test.
                int ccsRecordCount = lstInspRecords.Where(x => x.TaskTypeCode == RCDL.GetReferenceCodeByCode("CCSSR").ReferenceCodeId).Count();
                if (!((sys.IsDeleted && ccsRecordCount == 0) || (sys.IsCancelled == true && ccsRecordCount == 0)))
                {
                    systemWorksteps.WorkSteps.Add(AddWorkstep(3, sys.ProjectId, sys.IrSysPosId));
                }
                //Sitespec

                bool isSurfacePrep = isSurfacePrepExists(sys.IrSysPosId, sys.ProjectId);

                var ssDetails = objSSPECDL.GetSiteSpecMenuDetails(ProjectId).Where(x => x.SiteSpecId == sys.SiteSpecId).FirstOrDefault();
                if (ssDetails != null)
                {
                    // The comparison trims the status and ignores case, so a value such as "
                    // issued " counts as issued.
                    if (ssDetails.ReviewStatus.Trim().ToUpper() == "Issued".ToUpper()) {
                        systemWorksteps.IsIssued = true;
                    }
                    else {
                        systemWorksteps.IsIssued = false;
                    }
                    // Site-spec and coating steps appear when the spec is issued, has a non-zero
                    // revision number, the position has surface prep, or a previous site spec was
                    // issued.
                    if ((systemWorksteps.IsIssued ||
                        (systemWorksteps.IsIssued == false &&
                        ssDetails.RevisionNumber != 0)) ||
                        isSurfacePrep ||
                        isPrevSiteSpecIssued(sys.IrSysPosId))
                    {
                        int prevCount3 = lstInspRecords.Where(x => x.TaskTypeCode == RCDL.GetReferenceCodeByCode("SRPSR").ReferenceCodeId).Count();

                        if (!((sys.IsDeleted && prevCount3 == 0) || (sys.IsCancelled == true && prevCount3 == 0)))
                        {
                            systemWorksteps.WorkSteps.Add(AddWorkstep(4, sys.ProjectId, sys.IrSysPosId));
                        }
                        //Coatings
                        var SC = RCDL.GetReferenceCodeByCode("CTSC1").ReferenceCodeId;
                        // Counts the non-deleted coats of this site spec and coating system,
                        // leaving out coats whose type is the CTSC1 code.
                        int iCoat = _connection.Table<SM_SS_MainSystemCoats>().Where(x => x.SiteSpecId == sys.SiteSpecId && x.MainCoatingSystemId == sys.MainCoatingSystemId && x.IsDeleted != true && x.Type != SC).Count();
                        if (iCoat > 0)
                        {
                            // Each coat takes two consecutive task sequences starting at 5. For
                            // example, 3 coats give sequences 5 to 10, and each sequence is mapped
                            // to its task type to count existing records.
                            for (int i = 0; i < (iCoat * 2); i++)
                            {
                                var seq = 5 + i;
                                var tasktype = _connection.Table<SM_IR_TaskTypeCodes>().Where(x => x.TaskSequence == seq).FirstOrDefault().ReferenceCodeId;
                                int prevCount4 = lstInspRecords.Where(x => x.TaskTypeCode == tasktype).Count();
                                if (!((sys.IsDeleted && prevCount4 == 0) || (sys.IsCancelled == true && prevCount4 == 0)))
                                {
                                    systemWorksteps.WorkSteps.Add(AddWorkstep(seq, sys.ProjectId, sys.IrSysPosId));
                                }
                            }
                            // The sequence-21 step (FISNP) closes the coating run and is added
                            // only when at least one coat was counted.
                            int prevCount5 = lstInspRecords.Where(x => x.TaskTypeCode == RCDL.GetReferenceCodeByCode("FISNP").ReferenceCodeId).Count();
                            if (!((sys.IsDeleted && prevCount5 == 0) || (sys.IsCancelled == true && prevCount5 == 0)))
                            {
                                systemWorksteps.WorkSteps.Add(AddWorkstep(21,sys.ProjectId ,sys.IrSysPosId));
                            }

                        }
                    }

                    // Next-step selection runs only for positions that have site-spec details. For
                    // an NSPCCS position, steps up to the CCSSR sequence are never candidates;
                    // they are only remembered as the previous step.
                    bool isNSPCCS = CheckIfNSPCCS(sys.IrSysPosId, ProjectId);
                    long ccssTaskTypeCode = RCDL.GetReferenceCodeByCode("CCSSR").ReferenceCodeId;
                    int ccssSequence = GetTaskTypeDetails(ccssTaskTypeCode).TaskSequence;
                    List<SM_SYS_ReferenceCodes> nextInspectionSteps = new List<SM_SYS_ReferenceCodes>();
                    // Starts as an empty WorkSteps, so the first step is compared against its
                    // default progress and task type.
                    WorkSteps previousStep = new WorkSteps();
                    foreach (var workStep in systemWorksteps.WorkSteps)
                    {
                        if (isNSPCCS && workStep.TaskTypeSequence <= ccssSequence)
                        {
                            previousStep = workStep;
                        }
                        else
                        {
                            // A step is a candidate when it has no progress, has less progress
                            // than the step before it, or, for NSPCCS, directly follows CCSSR
                            // without being complete. For example, with progresses 100, 40, 0, the
                            // 100 step is not a candidate, 40 is (below 100), and 0 is (no
                            // progress).
                            if (workStep.ProgressPercentage == 0 ||
                                workStep.ProgressPercentage < previousStep.ProgressPercentage ||
                                (isNSPCCS && previousStep.TaskTypeCode == ccssTaskTypeCode && workStep.ProgressPercentage < 100))
                            {
                                // Looks up the progress recorded on this position for the previous
                                // step's task type. If that value is non-zero and the candidate
                                // already meets it, the candidate is treated as caught up and
                                // skipped.
                                decimal previousProgress = IRCommonDL.GetProgressedPercentageforOtherPositions(systemWorksteps.System.IrSysPosId, previousStep.TaskTypeCode, ProjectId);
                                if (workStep.ProgressPercentage >= previousProgress && previousProgress != 0)
                                {
                                    previousStep = workStep;
                                    continue;
                                }
                                // Once some next steps are collected, a step with the same
                                // progress as the one before it ends the scan, so only the run of
                                // candidates before that point contributes.
                                if (nextInspectionSteps.Count != 0 && workStep.ProgressPercentage == previousStep.ProgressPercentage)
                                {
                                    break;
                                }
                                var referenceCodes = RCDL.GetReferenceCodeListByRefId(workStep.TaskTypeCode);
                                if (nextInspectionSteps.Count == 0)
                                {
                                    nextInspectionSteps = referenceCodes;
                                }
                                else
                                {
                                    // The union uses ListComparer, so codes already collected from
                                    // an earlier candidate are not added twice.
                                    nextInspectionSteps = nextInspectionSteps.Union(referenceCodes, new ListComparer()).ToList();
                                }
                                // Only a candidate with some progress sets the box's flags, a
                                // later such candidate overwrites them, and the final pass may
                                // overwrite them again.
                                if (workStep.ProgressPercentage > 0)
                                {
                                    systemWorksteps.IsRedDot = workStep.IsRedDot;
                                    systemWorksteps.IsExclamation = workStep.IsExclamation;
                                }
                            }
                            previousStep = workStep;
                        }
                    }
                    systemWorksteps.NextInspectionSteps = nextInspectionSteps;
                }

                if (systemWorksteps != null && systemWorksteps.WorkSteps != null && systemWorksteps.WorkSteps.Count() > 0)
                {
                    systemWorkstepsProgress.Add(systemWorksteps);
                }
                        
            }
            foreach (var item in systemWorkstepsProgress)
            {
                // The IR-created step with the highest task sequence decides the box's red dot and
                // exclamation flags, replacing any set during next-step selection. Boxes with no
                // IR-created step keep their earlier flags.
                var ws = item.WorkSteps.Where(x => x.IRCreated).OrderByDescending(x => x.TaskTypeSequence).FirstOrDefault();
                if (ws != null)
                {
                    item.IsRedDot = ws.IsRedDot;
                    item.IsExclamation = ws.IsExclamation;
                }
            }

            return systemWorkstepsProgress;
        }
    }
}
