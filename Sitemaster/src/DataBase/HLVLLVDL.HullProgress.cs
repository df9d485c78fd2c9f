/*
 * Computes per-task inspection progress for a project's hull positional group and returns one
 * BELRANIXProgressBO per task sequence. It loads reference code ids, inspection records, task
 * types, system positions from the latest site specs, and hull map images for the current hull
 * division, then branches on the position argument. A nonzero position gets progress for that
 * position alone, divided by its hull map image count. Zero gets group-wide progress summed over
 * side and flat bottom positions and divided by RetrieveNoOfSteps. In both branches the sums
 * overwrite matching rows from an awaited detail query and are rounded to whole numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {

        /// <summary>
        /// position is a reference code id matched against SM_SS_SystemPositions.Position; 0
        /// selects the group-wide calculation instead of a single position.
        /// </summary>
        public async static Task<List<BELRANIXProgressBO>> CalculateProgressforHullHLVLLV(long projectId, long position)
        {
            // HullDivNo is a shared static field, so it must be set before the hull map queries
            // below, which filter on it.
            HullDivNo = IRCommonDL.GetHullDivisionNum();
            try
            {
                List<BELRANIXProgressBO> result = new List<BELRANIXProgressBO>();

                // The site spec ids returned here limit every system position query below to the
                // latest specs.
                var latestSiteSpecList = GetLatesttSiteSpecs(projectId);

                // Id of the hull group code, or 0 when the code is missing; positions whose
                // PositionalGroup equals it form the hull group, and its child codes are loaded
                // into posSideBottom.
                long posGroupId = _connection.Table<SM_SYS_ReferenceCodes>().Where
                    (a => a.ReferenceCode == "SPGHU")
                    .Select(Refer => Refer.ReferenceCodeId).FirstOrDefault();


                #region
                // Flat bottom position code id, or 0 if no non-deleted row has that code; the
                // group-wide branch uses it for the separate flat bottom sum.
                var posFlatBottom = _connection.Table<SM_SYS_ReferenceCodes>().Where
                    (a => a.ReferenceCode == "SPFBM" && a.IsDeleted == false).
                    Select(Refer => Refer).ToList().Select(a => a.ReferenceCodeId).FirstOrDefault();

                // Only records marked WorkstepProgressed and not flagged NonSpecCCS count toward
                // progress; the list is loaded once and reused by both branches and by
                // RetrieveNoOfSteps.
                var _inspectionRecords =
                    _connection.Table<SM_IR_InspectionRecords>().Where(a => a.ProjectId == projectId
                        && a.IsDeleted == false
                        && a.WorkstepProgressed == true
                        && (a.NonSpecCCSFlag == null || a.NonSpecCCSFlag == false)).ToList();

                // Task types are joined on ReferenceCodeId against each record's TaskTypeCode to
                // supply sequence, name and CSS class.
                var taskTypes = _connection.Table<SM_IR_TaskTypeCodes>().ToList();



                // Coated positions are kept even when deleted, while non-spec AFP positions must
                // be non-deleted; deleted coated positions become candidates for the exclusion
                // list built below.
                var determiningPositionsFlatBottom =
                    _connection.Table<SM_SS_SystemPositions>().Where
                        (a => a.ProjectId == projectId
                            && latestSiteSpecList.Contains(a.SiteSpecId)
                            && (a.MainCoatingSystemId != null || (a.NonSpecAfpPosition == true && a.IsDeleted == false))
                            && (a.PositionalGroup == posGroupId)).ToList();

                // Non-deleted child codes of the hull group; the group-wide join keeps only
                // records whose position's Position is one of these ids.
                var posSideBottom = _connection.Table<SM_SYS_ReferenceCodes>().Where
                    (a => a.ParentId == posGroupId && a.IsDeleted == false).ToList();

                // Deleted images are kept here, and later queries filter IsDelete where needed.
                var _hullMapimages = _connection.Table<SM_IR_HullMapImages>().Where(a => a.ProjectId == projectId && a.HullDivisionNo == HullDivNo).ToList();

                var posSideBottomId = _connection.Table<SM_SYS_ReferenceCodes>().Where
                    (a => a.ReferenceCode == "SPSDM" && a.IsDeleted == false)
                    .Select(refer => refer.ReferenceCodeId).FirstOrDefault();

                var posBoottop = _connection.Table<SM_SYS_ReferenceCodes>().Where
                    (a => a.ReferenceCode == "SPBTP" && a.IsDeleted == false)
                    .Select(refer => refer.ReferenceCodeId).FirstOrDefault();

                var afpRefernceCodeId = _connection.Table<SM_SYS_ReferenceCodes>().Where
                    (a => a.ReferenceCode == "AFPSR" && a.IsDeleted == false)
                    .Select(referen => referen.ReferenceCodeId).FirstOrDefault();


                // Taken from the first image, so it is 0 when the project has no images in this
                // division.
                var hullDivision = _hullMapimages.Select(c => c.HullDivisionNo).FirstOrDefault(); ;


                List<Int64> excludedPosList = new List<Int64>();

                var determiningPositionsFlatBottomLeftSide = determiningPositionsFlatBottom
                    .Where(a => a.PositionalGroup == posGroupId).ToList();
                var determiningPositionsFlatBottomRightSide = determiningPositionsFlatBottom.Where(a => a.PositionalGroup == posGroupId).ToList();
                // With two or more positions, the Id of the first deleted one is excluded; if none
                // is deleted, FirstOrDefault adds 0.
                if (determiningPositionsFlatBottomLeftSide != null && determiningPositionsFlatBottomLeftSide.Count() > 1)
                {

                    Int64 delPosId = determiningPositionsFlatBottomLeftSide.Where(a => a.IsDeleted).Select(a => a.Id).FirstOrDefault();

                    excludedPosList.Add(delPosId);
                }
                // This list has the same filter as the left-side list, so the same Id can be added
                // twice, which leaves Contains unchanged.
                if (determiningPositionsFlatBottomRightSide != null && determiningPositionsFlatBottomRightSide.Count() > 1)
                {

                    Int64 delPosId = determiningPositionsFlatBottomRightSide.Where(a => a.IsDeleted).Select(a => a.Id).FirstOrDefault();

                    excludedPosList.Add(delPosId);
                }
                #endregion

                // Example: coated positions A (deleted) and B leave A on the exclusion list, so
                // only B and any non-deleted non-spec AFP positions remain.
                var determiningPositionsBootTop = determiningPositionsFlatBottom.Where
                    (a => (a.MainCoatingSystemId != null && excludedPosList.Contains(a.Id) == false)
                        || (a.NonSpecAfpPosition == true && a.IsDeleted == false)).ToList();

                // Element 0 counts boot top cases and element 1 counts split cases; the split
                // count also replaces the hull map image count for the side bottom.
                long[] boottopflaCurv = GetdllCaseCount(projectId, latestSiteSpecList, posBoottop, hullDivision);

                bool withBootTop = false;

                bool isSplCase = false;

                if (boottopflaCurv[0] > 0)
                {
                    withBootTop = true;
                }
                if (boottopflaCurv[1] > 0)
                {
                    isSplCase = true;
                }

                // A nonzero position computes progress for that position; zero computes it for the
                // whole hull group.
                if (position != 0)
                {
                    // The first matching position supplies the IR system position id used for the
                    // step details and TotalCounter lookup.
                    var IRSysPosId = determiningPositionsBootTop.Where(sp => sp.Position == position).Select(sp => sp.IrSysPosId).FirstOrDefault();
                    // The task is started without await so the grouping below runs first; its
                    // result is awaited once allRowGroup is built.
                    var workstepsTask = GetBELRANIXDetails(projectId, IRSysPosId, latestSiteSpecList);

                    /*Hull Map*/
                    var position_id = _connection.Table<SM_IR_HullMapImages>().Where(a => a.PoistionalGroupId == position
                        && a.SplitCase == false
                        && a.IsDelete == false
                        && a.ProjectId == projectId
                        && a.HullDivisionNo == HullDivNo).Count();
                    // For the side bottom with split cases, the split count from GetdllCaseCount
                    // replaces the image count.
                    if (position == posSideBottomId && boottopflaCurv[1] > 0)
                    {
                        position_id = Convert.ToInt16(boottopflaCurv[1]);
                    }

                    // Records of positions at this position are joined to task types and their
                    // progress is summed per task, ordered by sequence.
                    var allRowGroup = _inspectionRecords
                        .Join(determiningPositionsBootTop.Where(sp => sp.Position == position),
                            ir => ir.SSISystemPositionId, sp => (long?)sp.IrSysPosId, (ir, sp) => new { ir, sp })
                        .Join(taskTypes, a => a.ir.TaskTypeCode, taskType => (long?)taskType.ReferenceCodeId, (a, taskType) => new
                        {
                            HullMapId = a.ir.HullMapId,
                            SSysPositionId = a.ir.SSISystemPositionId,
                            InspectionProgress = a.ir.InspectionProgress,
                            TaskTypeCode = a.ir.TaskTypeCode,
                            TaskSequence = taskType.TaskSequence,
                            CssClassCode = taskType.CssClassCode,
                            TaskTypeName = taskType.TaskTypeName,
                        }).ToList()
                        .GroupBy(c => new { c.TaskTypeCode, c.TaskSequence, c.CssClassCode, c.TaskTypeName }).ToList()
                        .Select(a => new BELRANIXProgressBO
                        {
                            TaskTypeName = a.Key.TaskTypeName,
                            TaskSequence = a.Key.TaskSequence,
                            CssClassCode = a.Key.CssClassCode,
                            InspectionProgress = a.Sum(h => h.InspectionProgress).GetValueOrDefault(),
                        })
                        .OrderBy(c => c.TaskSequence).ToList();

                    result = await workstepsTask;

                    // Returned step rows are updated in place with averaged progress; when no rows
                    // come back, the raw sums are used instead.
                    if (result.Count() > 0)
                    {
                        foreach (var item in result)
                        {
                            // Rows with no matching record sum keep the values returned by
                            // GetBELRANIXDetails.
                            if ((allRowGroup.Where(a => a.TaskSequence == item.TaskSequence).Count()) > 0)
                            {
                                long stepCount = position_id;
                                // Example: side bottom with split count 4 and sequence 2 gives
                                // stepCount 2, so a sum of 150 becomes 75, while sequence 1
                                // divides by 4.
                                if (item.TaskSequence > 1 && position == posSideBottomId && boottopflaCurv[1] > 0)
                                {
                                    stepCount = position_id / 2;
                                }
                                // Only the first group with this sequence is used if two task
                                // types share it.
                                decimal progress = allRowGroup.Where(a => a.TaskSequence == item.TaskSequence).Select(c => c.InspectionProgress).FirstOrDefault();
                                // A zero count leaves the sum undivided instead of dividing by
                                // zero.
                                if (stepCount > 0)
                                {
                                    progress = progress / stepCount;
                                }
                                // Values above 99 are floored so that 99.6 shows as 99 rather than
                                // 100; 99 and below round half away from zero, so 38.5 becomes 39.
                                if (progress > 99)
                                {
                                    progress = Math.Floor(progress);
                                }
                                else
                                {
                                    progress = Math.Round(progress, 0, MidpointRounding.AwayFromZero);
                                }
                                item.InspectionProgress = progress;
                            }
                        }
                    }
                    else
                    {
                        // These sums are neither divided by the step count nor rounded.
                        result = allRowGroup.OrderBy(a => a.TaskSequence).ToList();
                    }

                    List<long> posIdList = determiningPositionsBootTop.Select(a => a.Id).ToList();
                    var syspos = _connection.Table<SM_SS_SystemPositions>()
                        .Where(x => x.IrSysPosId == IRSysPosId && latestSiteSpecList.Contains(x.SiteSpecId) && posIdList.Contains(x.Id)).FirstOrDefault();
                    // TotalCounter is filled for every row from counterMethod.
                    result = result.Select(c =>
                    {
                        c.TotalCounter = counterMethod(c);

                        return c;
                    }).ToList();

                }
                else
                {
                    // An empty position list is passed, so GetBELRANIXProgressDetails receives no
                    // position filter ids.
                    List<long?> posIdForGlobalInspection = new List<long?>();

                    var allStepsTask = GetBELRANIXProgressDetails(projectId, posGroupId, posIdForGlobalInspection);

                    // Records are joined to hull group positions, to non-deleted hull map images
                    // through SharedHullMapId, to task types, and to non-deleted child codes by
                    // Position; a record that matches several images is summed once per image.
                    var hlvProgress = _inspectionRecords
                        .Join(determiningPositionsBootTop.Where(sp => sp.PositionalGroup == posGroupId),
                            ir => ir.SSISystemPositionId, sp => (long?)sp.IrSysPosId, (ir, sp) => new { ir, sp })
                        .Join(_hullMapimages.Where(hullMap => hullMap.IsDelete == false),
                            a => a.ir.HullMapId, hullMap => (long?)hullMap.SharedHullMapId, (a, hullMap) => new { a, hullMap })
                        .Join(taskTypes, a => a.a.ir.TaskTypeCode, taskType => (long?)taskType.ReferenceCodeId, (a, taskType) => new { a, taskType })
                        .Join(posSideBottom.Where(a => !a.IsDeleted), a => a.a.a.sp.Position, refern => (long?)refern.ReferenceCodeId, (a, refern) => new
                        {
                            InspectionProgress = a.a.a.ir.InspectionProgress,
                            TaskSequence = a.taskType.TaskSequence,
                            TaskTypeName = a.taskType.TaskTypeName,
                            TaskTypeCode = a.taskType.ReferenceCodeId,
                            CssClassCode = a.taskType.CssClassCode
                        }).ToList()
                        .GroupBy(c => new { c.TaskTypeCode, c.TaskSequence, c.TaskTypeName, c.CssClassCode })
                        .Select(a => new BELRANIXProgressBO
                        {
                            TaskSequence = a.Key.TaskSequence,
                            TaskTypeName = a.Key.TaskTypeName,
                            CssClassCode = a.Key.CssClassCode,
                            InspectionProgress = a.Sum(c => c.InspectionProgress.GetValueOrDefault())
                        }).ToList();

                    #region Code from output view to handle duplicate tasksequence 

                    //THis codeblock added becasue in source view duplicate tasksequences are coming so need to group and show as a single row wit the sum of process.
                    var deferredGiResult = _inspectionRecords
                        .Join(determiningPositionsBootTop.Where(a => a.Position == posFlatBottom),
                        ir => ir.SSISystemPositionId, sp => (long?)sp.IrSysPosId, (ir, sp) => new { ir, sp })
                        .Join(taskTypes, a => a.ir.TaskTypeCode, taskType => (long?)taskType.ReferenceCodeId, (a, taskType) =>
                            new
                            {
                                IrSysPosId = a.sp.IrSysPosId,
                                InspectionProgress = a.sp.IsCancelled == true || a.sp.IsDeleted ? (decimal?)100 : a.ir.InspectionProgress,
                                TaskSequence = taskType.TaskSequence,
                                TaskTypeName = taskType.TaskTypeName,
                                TaskTypeCode = a.ir.TaskTypeCode,
                                CssClassCode = taskType.CssClassCode,
                            }).ToList()
                            .GroupBy(a => new { a.TaskTypeCode, a.TaskSequence, a.TaskTypeName, a.CssClassCode })
                            .Select(a => new BELRANIXProgressBO { TaskSequence = a.Key.TaskSequence, TaskTypeName = a.Key.TaskTypeName, CssClassCode = a.Key.CssClassCode, InspectionProgress = a.Sum(h => h.InspectionProgress.GetValueOrDefault()) }).ToList();
                    // Side and flat bottom rows are merged and regrouped without TaskTypeCode, so
                    // rows for the same sequence, name and CSS class add into one.
                    hlvProgress.AddRange(deferredGiResult);

                    hlvProgress = hlvProgress.GroupBy(c => new
                    {

                        c.TaskSequence,
                        c.TaskTypeName,
                        c.CssClassCode
                    }).Select(a => new BELRANIXProgressBO
                    {
                        TaskSequence = a.Key.TaskSequence,
                        TaskTypeName = a.Key.TaskTypeName,
                        CssClassCode = a.Key.CssClassCode,
                        InspectionProgress = a.Sum(h => h.InspectionProgress)
                    }).OrderBy(a => a.TaskSequence).ToList();

                    foreach (var item in hlvProgress)
                    {
                        // RetrieveNoOfSteps gives the divisor for this sequence; with zero the sum
                        // is kept undivided.
                        var totalSpecifice = RetrieveNoOfSteps(projectId, item.TaskSequence, withBootTop, determiningPositionsBootTop, _hullMapimages, _inspectionRecords, taskTypes);
                        if (totalSpecifice > 0)
                        {
                            item.InspectionProgress = item.InspectionProgress / totalSpecifice;
                        }
                    }
                    #endregion

                    // Awaited only after hlvProgress is complete, so the detail query overlaps the
                    // calculation above.
                    result = await allStepsTask;

                    // With no steps from GetBELRANIXProgressDetails, the divided values are returned
                    // unrounded.
                    if (result.Count() == 0)
                    {
                        result = hlvProgress;
                    }
                    else
                    {
                        foreach (var item in result)
                        {
                            // Matching rows take the averaged value with the same floor-above-99
                            // rounding as the single-position branch; rows with no match keep
                            // their returned values.
                            if ((hlvProgress.Where(a => a.TaskSequence == item.TaskSequence).Count()) > 0)
                            {
                                decimal progress = hlvProgress.Where(a => a.TaskSequence == item.TaskSequence).Select(c => c.InspectionProgress).FirstOrDefault();
                                if (progress > 99)
                                {
                                    progress = Math.Floor(progress);
                                }
                                else
                                {
                                    progress = Math.Round(progress, 0, MidpointRounding.AwayFromZero);
                                }
                                item.InspectionProgress = progress;
                            }
                        }
                    }
                }

                // In the single-position branch rows have TotalCounter set; in the group-wide
                // branch they are returned without it.
                return result;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
