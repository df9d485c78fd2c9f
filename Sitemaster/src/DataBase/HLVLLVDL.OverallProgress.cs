/*
 * Computes a project's overall inspection progress as a percentage of completed steps over
 * required steps, using the SQLite tables reached through the shared _connection. It first loads
 * the project's system positions, progressed inspections, task types, hull map images and tank
 * data. It then works out, for each position, how many obligatory inspection steps it needs. Next
 * it turns inspections into progress entries from several sources: non-split hull maps, split hull
 * maps, tank images, boot-top positions and secondary systems. Their summed progress is divided by
 * the summed steps. HullDivNo is set at the start and filters every hull-map query after it.
 */
using SQLite;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {
        /// <summary>
        /// Returns a ProgressBO whose noOfSteps is the total of obligatory steps and whose
        /// InspectionProgress is the rounded percentage. Any exception is logged, and an empty
        /// ProgressBO is returned instead.
        /// </summary>
        public static ProgressBO CalculateOverAllProgress(long ProjectId)
        {
            // This threshold is compared only against the vessel draught further down, where it
            // decides whether hull-map entries are checked against their boot-top division.
            int MIN_INSPECTION_PERCENT = 12;

            // This assignment must stay ahead of the queries below. HullDivNo filters irHullmaps,
            // the division counts and the boot-top lookup, and it keeps this value after the
            // method returns.
            HullDivNo = IRCommonDL.GetHullDivisionNum();
            try
            {
                // Only system positions under the latest site specs count. Every later list is
                // built from irSsiPositions, so this filter bounds the whole calculation.
                var latestSiteSpecList = GetLatesttSiteSpecs(ProjectId);
                // A position is kept only if it has a position or sub-position set. It also needs
                // a main coating system, a minor coating system, or to be a non-deleted non-spec
                // AFP position.
                var irSsiPositions = _connection.Table<SM_SS_SystemPositions>().Where(a => a.ProjectId == ProjectId && latestSiteSpecList.Contains(a.SiteSpecId) &&
                (a.Position != null || a.SubPosition1 != null || a.SubPosition2 != null || a.SubPosition1Freetext != null)
                && (a.MainCoatingSystemId != null || (a.IsDeleted == false && a.NonSpecAfpPosition == true) || a.MinorCoatingSystemId != null)).ToList();
                // Only progressed, non-deleted inspections count, and those flagged non-spec CCS
                // are left out. Every progress entry and every inspection count below draws from
                // this list.
                var irInsps = _connection.Table<SM_IR_InspectionRecords>().Where(a => a.ProjectId == ProjectId && a.WorkstepProgressed == true &&
                a.IsDeleted == false && (a.NonSpecCCSFlag == null || a.NonSpecCCSFlag == false)).ToList();

                // The whole task type table is loaded once. Inspections are joined to it on
                // TaskTypeCode = ReferenceCodeId to read their TaskSequence.
                var irTasktype = _connection.Table<SM_IR_TaskTypeCodes>().ToList();

                var positionalGrpsrec = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCategory == "PositionalGroup" && a.IsDeleted == false).ToList();


                // These three lines resolve reference codes to their ReferenceCodeId.
                // FirstOrDefault gives 0 when a code is missing, and then no position will match
                // it.
                var positionSidebottom = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "SPSDM" && a.IsDeleted == false).ToList().Select(referen => referen).Select(a => a.ReferenceCodeId).FirstOrDefault();
                var positionFlatBottom = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "SPFBM" && a.IsDeleted == false).ToList().Select(refern => refern).Select(a => a.ReferenceCodeId).FirstOrDefault();
                var positionBootTop = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "SPBTP" && a.IsDeleted == false).ToList().Select(referen => referen).Select(a => a.ReferenceCodeId).FirstOrDefault();
                // Draught of the project vessel. It is null if the vessel row or the value is
                // missing, and a null draught fails the comparison below.
                decimal? draftr = _connection.Table<SM_CDI_ProjectVessel>().Where(proj => proj.ProjectId == ProjectId).ToList().Select(proj => proj).Select(a => a.Draught).FirstOrDefault();

                // Hull map images of the current hull division. Split and non-split images are
                // filtered apart later, when inspections are joined to them.
                var irHullmaps = _connection.Table<SM_IR_HullMapImages>().Where(a => a.ProjectId == ProjectId && a.IsDelete == false && a.HullDivisionNo == HullDivNo).ToList();
                // The chain runs from tank map rows to their system positions, then to LLV tank
                // data that is not PMTM-deleted, then to the LLV images. The images are what tank
                // inspections are matched against.
                var irtank = _connection.Table<SM_IR_TankMapHLV>().Where(a => a.ProjectID == ProjectId).ToList();

                var _positionList = irtank.Select(a => a.SystemPositionsId).ToList();
                var irtanks = _connection.Table<SM_TankData_LLV>().Where(a => _positionList.Contains(a.irsysposid) && a.IsPMTMDeleted != true).ToList();
                var _llvImageIdlist = irtanks.Select(a => a.LLVImageId).ToList();
                var irtankImages = _connection.Table<SM_TankData_LLVImages>().Where(a => _llvImageIdlist.Contains(a.LLVImageId)).ToList();
                // Positions with the side-bottom position id. The next list does the same for flat
                // bottom. Each is used only to find a deleted duplicate to drop.
                var irSsiPositionsExcludeDel = irSsiPositions.Where(a => a.Position == positionSidebottom).ToList();


                var irSsiPositionsExcludeCanc = irSsiPositions.Where(a => a.Position == positionFlatBottom).ToList();

                var ExcludedList = new List<long>();
                // The exclusion applies only when more than one row shares that position. The
                // first deleted row's Id is then excluded. If none of them is deleted,
                // FirstOrDefault adds 0.
                if (irSsiPositionsExcludeDel != null && irSsiPositionsExcludeDel.Count() > 1)
                {
                    var id = irSsiPositionsExcludeDel.Where(a => a.IsDeleted == true).Select(a => a.Id).FirstOrDefault();
                    ExcludedList.Add(id);
                }
                if (irSsiPositionsExcludeCanc != null && irSsiPositionsExcludeCanc.Count() > 1)
                {
                    var id = irSsiPositionsExcludeCanc.Where(a => a.IsDeleted == true).Select(a => a.Id).FirstOrDefault();
                    ExcludedList.Add(id);
                }
                var irSsiPositionsAllRec = new List<SM_SS_SystemPositions>();
                // irSsiPositionsAllRec drives both the per-position step count and the progress
                // joins. Positions excluded here add no steps and no progress.
                irSsiPositionsAllRec = irSsiPositions.Where(a => !ExcludedList.Contains(a.Id)).ToList();
                var allInspPositions = new List<InspectionProgressCalList>();
                var progressBo = new ProgressBO();
                // Counts the rows per IrSysPosId, ignoring non-spec CCS positions. A count above
                // one marks a system position that appears more than once, and the loop uses it to
                // skip deleted duplicates.
                var positionGroups = irSsiPositionsAllRec.Where(a => a.NonSpecCcsPosition != 1)
                    .GroupBy(a => a.IrSysPosId).Select(a => new { IrSysPosId = a.Key, PosCount = a.Count() }).ToList();

                // One working item per non-spec-CCS-free position. Nullable ids become 0, so later
                // checks test for 0 instead of null. SubPosFlag records whether any sub-position
                // is set.
                allInspPositions = irSsiPositionsAllRec.Where(a => a.NonSpecCcsPosition != 1).Select(a => new InspectionProgressCalList()
                {
                    Id = a.Id,
                    IrSysPOsId = a.IrSysPosId,
                    IsDeletedStatus = a.IsDeleted,
                    IsCancelledStatus = a.IsCancelled ?? false,
                    SubPosFlag = a.SubPosition1 != null || a.SubPosition2 != null || a.SubPosition1Freetext != null,
                    posGroupId = a.PositionalGroup,
                    TankId = a.No ?? 0,
                    Position = a.Position ?? 0,
                    subPosition1 = a.SubPosition1 ?? 0,
                    subPosition2 = a.SubPosition2,
                    subPosition1Freetext = a.SubPosition1Freetext ?? 0,
                    nonSpecAFPPosition = a.NonSpecAfpPosition == true,
                    IsSecondaryFlag = a.MinorCoatingSystemId != null,
                }).ToList();


                // Each item gets noOfDivisions, its flags, and then obligatorySteps. Items the
                // duplicate check skips keep their default obligatorySteps.
                foreach (var inspal in allInspPositions)
                {
                    var posGrpId = inspal.posGroupId;
                    var irSysposId = inspal.IrSysPOsId;
                    var tankId = inspal.TankId;

                    // Reads the code of the item's positional group. The hull branch below is
                    // taken only when this code equals "SPGHU".
                    var posGroupName = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == posGrpId && a.IsDeleted == false).ToList().Select(a => a.ReferenceCode).FirstOrDefault();
                    // Gives 0 when the IrSysPosId has no entry, which passes the check below.
                    var duplicateCount = positionGroups.Where(a => a.IrSysPosId == irSysposId).Select(a => a.PosCount).FirstOrDefault();
                    // Secondary-system items always count one division. They skip all three
                    // division branches below.
                    if (inspal.IsSecondaryFlag)
                    {
                        inspal.noOfDivisions = 1;
                    }
                    // This reduces to "skip only when the system position is duplicated and this
                    // row is deleted". For example, with two rows for one IrSysPosId, the deleted
                    // one adds no steps and the active one is processed.
                    if (duplicateCount <= 1 || (!(duplicateCount > 1 && inspal.IsDeletedStatus)))
                    {
                        // Hull-group positions without sub-positions: their divisions come from
                        // the hull map images of their position group.
                        if (posGroupName == "SPGHU" && !inspal.SubPosFlag && !inspal.IsSecondaryFlag)
                        {
                            if (!inspal.IsDeletedStatus && !inspal.IsCancelledStatus)
                            {
                                var position = inspal.Position;
                                // For an active position, each non-split, non-deleted image of its
                                // group in this project and division is one division.
                                inspal.noOfDivisions = _connection.Table<SM_IR_HullMapImages>().Where(a => a.PoistionalGroupId == position && a.SplitCase == false && a.IsDelete == false && a.ProjectId == ProjectId && a.HullDivisionNo == HullDivNo).Count();
                            }
                            else
                            {
                                var position = inspal.Position;
                                // For a deleted or cancelled position, the divisions are instead
                                // counted from the inspections already recorded on its images.
                                var hullmapIds = _connection.Table<SM_IR_HullMapImages>().Where(a => a.PoistionalGroupId == position && a.SplitCase == false && a.IsDelete == false && a.ProjectId == ProjectId && a.HullDivisionNo == HullDivNo).ToList().Select(a => a.SharedHullMapId).ToList();
                                // Inspections are grouped by task type and hull map. Every group's
                                // progress is set to 100, whatever its sum: a sum that is not 100
                                // becomes 100. So three groups give 300.
                                var irInspsdetails = irInsps.Where(a => hullmapIds.Contains(a.HullMapId ?? 0) && (a.TaskTypeCode == 12 || a.TaskTypeCode == 13
                                || a.TaskTypeCode == 3 || a.TaskTypeCode == 4 || a.TaskTypeCode == 5)).GroupBy(a => new { a.TaskTypeCode, a.HullMapId }).Select(a => new { TaskTypeCode = a.Key.TaskTypeCode, HullMapId = a.Key.HullMapId, InspectionProgress = a.Sum(y => y.InspectionProgress) != 100 ? 100 : a.Sum(y => y.InspectionProgress) }).ToList();
                                decimal noOfInspcompleted = 0;
                                if (irInspsdetails != null && irInspsdetails.Count() > 0)
                                {
                                    // Divided by 100 below, 300 gives noOfDivisions = 3, the
                                    // number of distinct task-type/hull-map pairs.
                                    noOfInspcompleted = irInspsdetails.Sum(a => a.InspectionProgress) ?? 0;
                                }
                                inspal.noOfDivisions = Convert.ToInt32(noOfInspcompleted / 100);
                            }
                        }
                        else if (!inspal.SubPosFlag && inspal.TankId != 0 && !inspal.IsSecondaryFlag)
                        {
                            if (!inspal.IsDeletedStatus && !inspal.IsCancelledStatus)
                            {
                                // An active tank position counts one division per LLV tank data
                                // row for its system position and tank number. Rows that exclude
                                // the tank top are left out.
                                inspal.noOfDivisions = _connection.Table<SM_TankData_LLV>().Where(a => a.irsysposid == irSysposId && a.No == tankId && (a.ExcludeTankTop == null || a.ExcludeTankTop == false)).ToList().Count();
                            }
                            else
                            {
                                // A deleted or cancelled tank position counts the same way as the
                                // hull branch does, from distinct task-type/LLV-image pairs among
                                // its inspections, each worth 100.
                                var tankllvImagelist = _connection.Table<SM_TankData_LLV>().Where(a => a.irsysposid == irSysposId && a.No == tankId && (a.ExcludeTankTop == null || a.ExcludeTankTop == false)).ToList().Select(a => a.LLVImageId).ToList();
                                var irInspDetailsTanks = irInsps.Where(a => tankllvImagelist.Contains(a.IRLLVImageId ?? 0) && (a.TaskTypeCode == 12 || a.TaskTypeCode == 13
                                || a.TaskTypeCode == 3 || a.TaskTypeCode == 4 || a.TaskTypeCode == 5))
                                     .GroupBy(a => new { a.TaskTypeCode, a.IRLLVImageId })
                                     .Select(a => new { TaskTypeCode = a.Key.TaskTypeCode, llvimageid = a.Key.IRLLVImageId, InspectionProgress = a.Sum(y => y.InspectionProgress) != 100 ? 100 : a.Sum(y => y.InspectionProgress) }).ToList();
                                decimal noOfInspcompleted = 0;
                                if (irInspDetailsTanks != null && irInspDetailsTanks.Count() > 0)
                                {
                                    noOfInspcompleted = irInspDetailsTanks.Sum(a => a.InspectionProgress) ?? 0;
                                }
                                inspal.noOfDivisions = Convert.ToInt32(noOfInspcompleted / 100);
                            }
                        }
                        else if (!inspal.IsSecondaryFlag)
                        {
                            // Any other non-secondary position counts as one division while
                            // active. Once deleted or cancelled, it counts its own progressed
                            // inspections, or 0 if there are none.
                            if (!inspal.IsDeletedStatus && !inspal.IsCancelledStatus)
                            {
                                inspal.noOfDivisions = 1;
                            }
                            else
                            {
                                var irInspLstCount = irInsps.Where(a => a.SSISystemPositionId == irSysposId).ToList().Count;
                                if (irInspLstCount > 0)
                                {
                                    inspal.noOfDivisions = irInspLstCount;
                                }
                                else
                                {
                                    inspal.noOfDivisions = 0;
                                }
                            }
                        }
                        // Flags and coat counts are set only for primary positions. They feed the
                        // step formulas further down.
                        if (!inspal.IsSecondaryFlag)
                        {
                            // The AFP flag is read from the most specific level that is set. A
                            // second sub-position or a free-text sub-position means no AFP step.
                            // Otherwise the flag comes from sub-position 1, or else from the
                            // position itself.
                            if (inspal.subPosition2 != null)
                            {
                                inspal.IsAFPFlag = false;
                            }
                            else if (inspal.subPosition1Freetext != 0)
                            {
                                inspal.IsAFPFlag = false;
                            }
                            else if (inspal.subPosition1 != 0)
                            {
                                var posid = inspal.subPosition1;
                                // True only when the matching non-deleted system position code has
                                // AFPSurveyFlag set to true. A missing code gives false.
                                inspal.IsAFPFlag = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(a => a.ReferenceCodeId == posid && a.IsDeleted == false).Select(sysposcodes => sysposcodes).Select(a => a.AFPSurveyFlag).FirstOrDefault() == true ? true : false;
                            }
                            else if (inspal.Position != 0)
                            {
                                var posid = inspal.Position;
                                inspal.IsAFPFlag = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(a => a.ReferenceCodeId == posid && a.IsDeleted == false).Select(sysposcodes => sysposcodes).Select(a => a.AFPSurveyFlag).FirstOrDefault() == true ? true : false;
                            }

                            // isFWCIRExists is a second check, run only for deleted or cancelled
                            // positions that the first check found no FWC for.
                            inspal.IsFwcFlag = isFWCExists(irSysposId);
                            if (!inspal.IsFwcFlag)
                            {
                                if (inspal.IsDeletedStatus || inspal.IsCancelledStatus)
                                {
                                    inspal.IsFwcFlag = isFWCIRExists(irSysposId, ProjectId);
                                }
                            }
                            // For non-spec CCS positions, the extra steps are the position's
                            // inspections whose task type has TaskSequence 1, 2 or 3.
                            inspal.IsNonSpecCCSFlag = isNonSpecCCSExists(irSysposId, ProjectId);
                            if (inspal.IsNonSpecCCSFlag)
                            {
                                var tmplist = irInsps.Where(a => a.SSISystemPositionId == irSysposId).Join(irTasktype.Where(a => a.TaskSequence == 1 || a.TaskSequence == 2 || a.TaskSequence == 3), ir => ir.TaskTypeCode,
                                       taskType => taskType.ReferenceCodeId,
                                       (ir, taskType) => ir).ToList();
                                inspal.noOfOtherPosInsp = tmplist.Count();
                            }
                            else
                            {
                                inspal.noOfOtherPosInsp = 0;
                            }
                            var irssinon = isSiteSpecIssued(irSysposId);
                            var irssifwd = isSurfacePrepExists(irSysposId, ProjectId);
                            var irssiintr = isPrevSiteSpecIssued(irSysposId);
                            // Any one of the three checks marks the site spec as issued. Coats are
                            // looked up only in that case, and the final inspection step depends
                            // on there being coats.
                            if (irssinon || irssifwd || irssiintr)
                            {
                                inspal.IsSiteSpecIssued = true;
                            }
                            else
                            {
                                inspal.IsSiteSpecIssued = false;
                            }

                            if (inspal.IsSiteSpecIssued)
                            {
                                // Here the row Id is used, not IrSysPosId.
                                inspal.noOfCoats = getNoOfCoats(inspal.Id);
                            }
                            else
                            {
                                inspal.noOfCoats = 0;
                            }
                            if (inspal.noOfCoats > 0)
                            {
                                inspal.IsFinalInspFlag = true;
                            }
                            else
                            {
                                inspal.IsFinalInspFlag = false;
                            }

                        }

                        // A secondary system needs exactly 2 steps if any of the three checks
                        // holds. Otherwise it keeps its default steps.
                        if (inspal.IsSecondaryFlag)
                        {
                            var irssiSecondaryformain = isSiteSpecIssuedForSecondarySystems(irSysposId);


                            var irssifwd = isSurfacePrepExists(irSysposId, ProjectId);
                            var irssiintr = isPrevSiteSpecIssued(irSysposId);
                            if (irssiSecondaryformain || irssifwd || irssiintr)
                            {
                                inspal.obligatorySteps = 2;
                            }


                        }
                        else if (inspal.IsDeletedStatus || inspal.IsCancelledStatus)
                        {
                            // Deleted or cancelled positions need one step per counted division.
                            // These divisions were taken from the inspections already done.
                            inspal.obligatorySteps = inspal.noOfDivisions;
                        }
                        else if (inspal.nonSpecAFPPosition)
                        {
                            inspal.obligatorySteps = inspal.noOfDivisions;

                        }
                        else if (inspal.IsNonSpecCCSFlag)
                        {
                            // Each coat counts as two steps. With 3 divisions, site spec issued, 2
                            // coats and a final inspection: 3 × (1 + 4 + 1) = 18, plus 2 other
                            // inspections gives 20.
                            var coats = (inspal.IsSiteSpecIssued ? 1 : 0) + inspal.noOfCoats * 2 + (inspal.IsFinalInspFlag ? 1 : 0);
                            inspal.obligatorySteps = (inspal.noOfDivisions) * coats + inspal.noOfOtherPosInsp;
                        }
                        else
                        {
                            // The 1 is the step every position has. With AFP set, no FWC, site
                            // spec issued, 2 coats and a final inspection, the sum is 1 + 0 + 1 +
                            // 1 + 4 + 1 = 8, so 4 divisions need 32 steps.
                            var insptotalcount = (inspal.IsAFPFlag ? 1 : 0) + (inspal.IsFwcFlag ? 1 : 0) + 1 + (inspal.IsSiteSpecIssued ? 1 : 0) + (inspal.noOfCoats * 2) + (inspal.IsFinalInspFlag ? 1 : 0);

                            inspal.obligatorySteps = inspal.noOfDivisions * insptotalcount;
                        }
                    }
                }
                var inspCalculateprog = new List<InspCalProgList>();
                // Progress on non-split hull maps. An inspection matches when both its hull map
                // and its position group match an image. Entries are not grouped, so each
                // inspection is its own entry. Deleted or cancelled positions count 100.
                var hullsplitmain = irInsps.Join(irSsiPositionsAllRec, ir => ir.SSISystemPositionId, positions => positions.IrSysPosId,
                            (ir, positions) => new { ir, positions }).Join(irTasktype, a => a.ir.TaskTypeCode, taskType => taskType.ReferenceCodeId,
                            (a, taskType) => new { a, taskType }).Join(irHullmaps.Where(a => a.SplitCase == false), argw => new { HullMapId = argw.a.ir.HullMapId ?? 0, Position = argw.a.positions.Position ?? 0 }, hulldiv => new { HullMapId = hulldiv.SharedHullMapId, Position = hulldiv.PoistionalGroupId },
                            (argw, hulldiv) => new { argw, hulldiv }).Where(a => a.argw.taskType.TaskSequence == 1 || a.argw.taskType.TaskSequence == 2 || a.argw.taskType.TaskSequence == 3 || a.argw.taskType.TaskSequence == 4 || a.argw.taskType.TaskSequence == 12 || a.argw.taskType.TaskSequence == 13).Select(a => new InspCalProgList()
                            {
                                taskSequence = a.argw.taskType.TaskSequence,
                                ssisytemposid = a.argw.a.ir.SSISystemPositionId ?? 0,
                                InspectionProgress = (a.argw.a.positions.IsDeleted == false && a.argw.a.positions.IsCancelled != true) ? (a.argw.a.ir.InspectionProgress ?? 0) : 100,
                                hullMapId = a.argw.a.ir.HullMapId ?? 0,
                                position = a.argw.a.positions.Position ?? 0,
                            }).ToList();
                // Progress on split hull maps, matched by hull map id only. Entries are summed per
                // task sequence, hull map and system position. A deleted or cancelled position's
                // group counts a flat 100.
                var hullsplittanks = irInsps.Join(irSsiPositionsAllRec, ir => ir.SSISystemPositionId, positions => positions.IrSysPosId,
                           (ir, positions) => new { ir, positions }).Join(irTasktype, a => a.ir.TaskTypeCode, taktype => taktype.ReferenceCodeId,
                           (a, taktype) => new { a, taktype }).Join(irHullmaps.Where(a => a.SplitCase == true), a => a.a.ir.HullMapId, hullimages => hullimages.SharedHullMapId,
                           (a, hullimages) => new { a, hullimages }).Where(a => a.a.taktype.TaskSequence == 1 || a.a.taktype.TaskSequence == 2 || a.a.taktype.TaskSequence == 3 || a.a.taktype.TaskSequence == 4 ||
                           a.a.taktype.TaskSequence == 12 || a.a.taktype.TaskSequence == 13).Select(a => new { taskSequence = a.a.taktype.TaskSequence, InspectionProgress = a.a.a.ir.InspectionProgress ?? 0, hullMapId = a.a.a.ir.HullMapId ?? 0, ssisytemposid = a.a.a.ir.SSISystemPositionId ?? 0, IsDeletedStatus = a.a.a.positions.IsDeleted, IsCancelledStatus = a.a.a.positions.IsCancelled ?? false }).GroupBy(a => new { a.taskSequence, a.hullMapId, a.ssisytemposid, a.IsDeletedStatus, a.IsCancelledStatus }).Select(a => new InspCalProgList()
                           {
                               taskSequence = a.Key.taskSequence,
                               hullMapId = a.Key.hullMapId,
                               ssisytemposid = a.Key.ssisytemposid,
                               InspectionProgress = a.Key.IsDeletedStatus || a.Key.IsCancelledStatus ? 100 : a.Sum(h => h.InspectionProgress)
                           }).ToList();

                // Tank inspections are handled the same way through the LLV images. Here hullMapId
                // holds the LLV image id.
                var hulltanks = irInsps.Join(irSsiPositionsAllRec, ir => ir.SSISystemPositionId, positions => positions.IrSysPosId,
                           (ir, positions) => new { ir, positions }).Join(irTasktype, a => a.ir.TaskTypeCode, taktype => taktype.ReferenceCodeId,
                           (a, taktype) => new { a, taktype }).Join(irtankImages, a => a.a.ir.IRLLVImageId, tankImages => tankImages.LLVImageId,
                           (a, tankImages) => new { a, tankImages }).Where(a => a.a.taktype.TaskSequence == 1 || a.a.taktype.TaskSequence == 2 || a.a.taktype.TaskSequence == 3 || a.a.taktype.TaskSequence == 4 ||
                            a.a.taktype.TaskSequence == 12 || a.a.taktype.TaskSequence == 13).Select(a => new { taskSequence = a.a.taktype.TaskSequence, InspectionProgress = a.a.a.ir.InspectionProgress ?? 0, hullMapId = a.a.a.ir.IRLLVImageId ?? 0, ssisytemposid = a.a.a.ir.SSISystemPositionId ?? 0, IsDeletedStatus = a.a.a.positions.IsDeleted, IsCancelledStatus = a.a.a.positions.IsCancelled ?? false }).GroupBy(a => new { a.taskSequence, a.hullMapId, a.ssisytemposid, a.IsDeletedStatus, a.IsCancelledStatus }).Select(a => new InspCalProgList()
                           {
                               taskSequence = a.Key.taskSequence,
                               hullMapId = a.Key.hullMapId,
                               ssisytemposid = a.Key.ssisytemposid,
                               InspectionProgress = a.Key.IsDeletedStatus || a.Key.IsCancelledStatus ? 100 : a.Sum(h => h.InspectionProgress)
                           }).ToList();

                // Boot-top positions are grouped over every task sequence, without a hull map key.
                var hullbootop = irInsps.Join(irSsiPositionsAllRec, ir => ir.SSISystemPositionId, positions => positions.IrSysPosId,
                           (ir, positions) => new { ir, positions }).Join(irTasktype, a => a.ir.TaskTypeCode, taktype => taktype.ReferenceCodeId,
                           (a, taktype) => new { a, taktype }).Where(a => a.a.positions.Position == positionBootTop).Select(a => new { taskSequence = a.taktype.TaskSequence, InspectionProgress = a.a.ir.InspectionProgress ?? 0, ssisytemposid = a.a.ir.SSISystemPositionId ?? 0, IsDeletedStatus = a.a.positions.IsDeleted, IsCancelledStatus = a.a.positions.IsCancelled ?? false }).GroupBy(a => new { a.taskSequence, a.ssisytemposid, a.IsDeletedStatus, a.IsCancelledStatus }).Select(a => new InspCalProgList()
                           {
                               taskSequence = a.Key.taskSequence,
                               ssisytemposid = a.Key.ssisytemposid,
                               InspectionProgress = a.Key.IsDeletedStatus || a.Key.IsCancelledStatus ? 100 : a.Sum(h => h.InspectionProgress)
                           }).ToList();

                // Each task sequence recorded on a secondary-system position counts as one full
                // step (100), however much its inspections report.
                var hullsecondaryinsp = irInsps.Join(irSsiPositionsAllRec, ir => ir.SSISystemPositionId, positions => positions.IrSysPosId,
                          (ir, positions) => new { ir, positions }).Join(irTasktype, a => a.ir.TaskTypeCode, taktype => taktype.ReferenceCodeId,
                          (a, taktype) => new { a, taktype }).Where(a => a.a.positions.MinorCoatingSystemId != null).Select(a => new { taskSequence = a.taktype.TaskSequence, InspectionProgress = a.a.ir.InspectionProgress ?? 0, ssisystemPositionId = a.a.ir.SSISystemPositionId ?? 0, IsDeletedStatus = a.a.positions.IsDeleted, IsCancelledStatus = a.a.positions.IsCancelled ?? false }).GroupBy(a => new { a.taskSequence, a.ssisystemPositionId, a.IsDeletedStatus, a.IsCancelledStatus }).Select(a => new InspCalProgList()
                          {
                              taskSequence = a.Key.taskSequence,
                              ssisytemposid = a.Key.ssisystemPositionId,
                              InspectionProgress = 100
                          }).ToList();
                //boottop reopen check:
                var hullbootopreop = false;
                // Reads from irSsiPositions, so a boot-top row removed by the exclusion step still
                // counts here.
                var ssi = irSsiPositions.Where(a => a.Position == positionBootTop).FirstOrDefault();

                if (ssi != null)
                {
                    // A deleted boot-top position counts as reopened only if it still has
                    // progressed, non-deleted, non-non-spec-CCS inspections. An active one always
                    // counts as reopened.
                    if (ssi.IsDeleted == true)
                    {
                        var posBoottopIRSysPosId = ssi.IrSysPosId;
                        if (irInsps.Where(a => a.SSISystemPositionId == posBoottopIRSysPosId && a.NonSpecCCSFlag != true && a.IsDeleted == false && a.WorkstepProgressed).Count() > 0)
                        {
                            hullbootopreop = true;
                        }
                    }
                    else
                    {
                        hullbootopreop = true;
                    }
                }


                // With a draught above the threshold and no reopened boot top, each non-split
                // hull-map entry keeps its progress only if its own map or the matching boot-top
                // division has a first-sequence inspection.
                if (draftr > MIN_INSPECTION_PERCENT && !hullbootopreop)
                {
                    for (int i = 0; i < hullsplitmain.Count(); i++)
                    {
                        var hullMapId = hullsplitmain[i].hullMapId;
                        var ssiSysPosId = hullsplitmain[i].ssisytemposid;

                        // Finds the zone and division of the entry's hull map among non-boot-top,
                        // non-split images. Zone 0 and division 0 are used when none is found.
                        var initZoneid_and_DivisionNo = _connection.Table<SM_IR_HullMapImages>().Where(a => a.SharedHullMapId == hullMapId && a.SplitCase == false && a.WithBootTop == false && a.HullDivisionNo == HullDivNo).Select(hullimg => hullimg).Select(a => new { a.ZoneId, a.HullDivisionNo }).FirstOrDefault();
                        var zoneid = initZoneid_and_DivisionNo != null ? initZoneid_and_DivisionNo.ZoneId : 0;
                        var DivisionNo = initZoneid_and_DivisionNo != null ? initZoneid_and_DivisionNo.HullDivisionNo : 0;
                        // The boot-top division is the split boot-top image of the same zone and
                        // division. It gives 0 if there is none.
                        var hullbootopdiv = _connection.Table<SM_IR_HullMapImages>().Where(a => a.ZoneId == zoneid && a.SplitCase == true && a.WithBootTop == true && a.PoistionalGroupId == positionBootTop
                                    && a.HullDivisionNo == DivisionNo && a.ProjectId == ProjectId).ToList().Select(hullimg => hullimg).Select(a => a.SharedHullMapId).FirstOrDefault();

                        // Counts inspections on this system position at either map whose task type
                        // has TaskSequence 1.
                        var inspDivCount = irInsps.Where(a => a.SSISystemPositionId == ssiSysPosId && (a.HullMapId == hullMapId || a.HullMapId == hullbootopdiv))
                               .Join(irTasktype.Where(a => a.TaskSequence == 1), ir => ir.TaskTypeCode, taskType => taskType.ReferenceCodeId,
                                   (ir, taskType) => ir).Count();
                        // Without such an inspection the entry contributes nothing. The entry
                        // stays in the list, so the change happens in place.
                        if (inspDivCount == 0)
                        {
                            hullsplitmain[i].InspectionProgress = Convert.ToDecimal(0);
                        }
                    }
                }
                // hullsplitmain must be final before it is added here. The loop above edits its
                // entries, and that is why it runs first.
                inspCalculateprog.AddRange(hullsplitmain);
                inspCalculateprog.AddRange(hullsplittanks);
                inspCalculateprog.AddRange(hulltanks);
                inspCalculateprog.AddRange(hullbootop);
                inspCalculateprog.AddRange(hullsecondaryinsp);
                // The denominator is the total of every position's obligatory steps.
                progressBo.noOfSteps = allInspPositions.Sum(a => a.obligatorySteps);
                // Dividing by 100 turns the summed percentages into completed steps. For example,
                // 2550 becomes 25.5 steps. With no steps, this unscaled value is what gets
                // returned.
                progressBo.InspectionProgress = inspCalculateprog.Sum(a => a.InspectionProgress) / Convert.ToDecimal(100);
                if (progressBo.noOfSteps > 0)
                {
                    // 25.5 of 30 steps gives 85.00. 29.9 of 30 gives 99.666…, which rounds to
                    // 99.67.
                    progressBo.InspectionProgress = Math.Round(progressBo.InspectionProgress / (decimal)progressBo.noOfSteps * 100, 2, MidpointRounding.AwayFromZero);

                    // Values above 99 are floored, so 99.67 reports 99 and only a full 100 shows
                    // as 100. Lower values round to the nearest whole number, with halves rounded
                    // up.
                    if (progressBo.InspectionProgress > 99)
                    {
                        progressBo.InspectionProgress = Math.Floor(progressBo.InspectionProgress);
                    }
                    else
                    {
                        progressBo.InspectionProgress = Math.Round(progressBo.InspectionProgress, 0, MidpointRounding.AwayFromZero);
                    }
                }
                return progressBo;
            }
            catch (Exception ex)
            {
                // The failure is logged as OtherError. The caller then gets an empty ProgressBO,
                // not an exception.
                TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError, null, "", "");
                return new ProgressBO();
            }
        }
    }
}
