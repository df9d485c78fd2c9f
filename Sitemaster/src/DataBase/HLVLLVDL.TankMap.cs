/*
 * Builds the tank map entries for one project by loading tank rows, inspection records, system
 * positions, LLV zone data and task type codes in bulk, then working out each tank's display state
 * in memory. GetTankMapHLV chooses the rows either by position group or by an explicit position
 * list, maps them with AutoMapper to business objects, and joins the preloaded lists to find the
 * inspection work recorded for each entry that has a system position. The highest task sequence
 * reached sets the entry's colour code, area-weighted progress and photo and warning flags. The
 * latest fully completed step and the earliest unfinished one set the previous colour and the
 * remaining progress. AutoMapper must already hold a mapping from SM_IR_TankMapHLV to TankMapHLVBO
 * before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using AutoMapper;
using Sitemaster.Models.DBModels;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {
        /// <summary>
        /// Returns one business object per matching tank row. Entries whose SystemPositionsId is
        /// null come back exactly as mapped, with none of the colour, progress or flag fields
        /// filled in. A null or empty PositionIds list, or one whose values are all zero, means the
        /// rows are filtered by PositionGroupId instead.
        /// </summary>
        public static List<TankMapHLVBO> GetTankMapHLV(long ProjectId, long PositionGroupId, List<long?> PositionIds)
        {
            List<TankMapHLVBO> HlvLLV = new List<TankMapHLVBO>();
            List<SM_IR_TankMapHLV> tankMapHLV = new List<SM_IR_TankMapHLV>();
            List<SM_IR_InspectionRecords> irRecords;
            List<SM_SS_SystemPositions> iRSysPos = new List<SM_SS_SystemPositions>();
            List<SM_TankData_LLV> tankLLV;
            List<long?> lisPositionIds;
            // Reference code ids for the two positions handled specially. Tank rows at these
            // positions that are merged and have no tank name are dropped by both tank queries
            // below.
            long APTPosId = RCDL.GetReferenceCodeByCode("SPAfP").ReferenceCodeId;
            long FPTPosId = RCDL.GetReferenceCodeByCode("SPFPK").ReferenceCodeId;
            // Without a usable position list, tank rows are chosen by PositionGroupId. The else
            // branch ignores the group and matches PositionId against the list instead.
            if (PositionIds == null || PositionIds.Count == 0 || PositionIds.All(x => x.Value == 0))
            {
                tankMapHLV = DBHelper._connection.Table<SM_IR_TankMapHLV>().Where
                        (
                        x =>
                        x.ProjectID == ProjectId
                        && x.PositionGroupId == PositionGroupId
                        && x.IsDeleted == false
                        &&
                        !(
                             (x.TankName == string.Empty || x.TankName == null) && x.Merged == true
                            &&
                            (x.PositionId == APTPosId || x.PositionId == FPTPosId) 
                        )
                        ).ToList();
            }
            else
            {
                tankMapHLV = DBHelper._connection.Table<SM_IR_TankMapHLV>().Where
                        (
                        x =>
                        x.ProjectID == ProjectId
                        && PositionIds.Contains(x.PositionId)
                        && x.IsDeleted == false
                        &&
                        !(
                             (x.TankName == string.Empty || x.TankName == null) && x.Merged == true
                            && 
                            (x.PositionId == APTPosId || x.PositionId == FPTPosId) 
                        )
                        ).ToList();
            }
            // System position ids of the selected tank rows. They limit the system position and
            // LLV queries below to the chosen tanks.
            lisPositionIds = tankMapHLV.Select(a => a.SystemPositionsId).ToList();
            // Only non-deleted, progressed inspection records whose NonSpecCCSFlag is unset or
            // false count toward progress. These are loaded for the whole project and narrowed to
            // each tank later by the join.
            irRecords = DBHelper._connection.Table<SM_IR_InspectionRecords>().Where(
                a => a.ProjectId == ProjectId
                && a.IsDeleted == false
                && a.WorkstepProgressed == true
                && (a.NonSpecCCSFlag == null || a.NonSpecCCSFlag == false )).ToList();

            // The same group-or-list choice as above, applied here to system positions. Rows
            // without a main coating system are left out, so tanks on such positions find no
            // inspection matches and get the grey defaults.
            if (PositionIds == null || PositionIds.Count == 0 || PositionIds.All(x => x.Value == 0))
            {
                iRSysPos = DBHelper._connection.Table<SM_SS_SystemPositions>().Where(
                     a => a.MainCoatingSystemId != null
                     && a.PositionalGroup == PositionGroupId
                     && lisPositionIds.Contains(a.IrSysPosId)).ToList();
            }
            else
            {
                iRSysPos = DBHelper._connection.Table<SM_SS_SystemPositions>().Where(
                      a => a.MainCoatingSystemId != null
                      && PositionIds.Contains(a.Position)
                      && lisPositionIds.Contains(a.IrSysPosId)).ToList();
            }
            // LLV zone rows supply the ZoneArea used to weight progress. They also supply the
            // image id that links each inspection record to a zone.
            tankLLV = DBHelper._connection.Table<SM_TankData_LLV>().Where(
                       a => lisPositionIds.Contains(a.irsysposid)
                       && a.IsPMTMDeleted == false).ToList();

            List<long> llvImageList = tankLLV.Select(a => a.LLVImageId).ToList();
            DBHelper._connection.Table<SM_TankData_LLVImages>().Where(a => llvImageList.Contains(a.LLVImageId)).ToList();

            // Task type codes carry the sequence and colour code of each task. The TaskType
            // reference codes supply the code used to recognise final inspection.
            List<SM_IR_TaskTypeCodes> taskTypeCodes = DBHelper._connection.Table<SM_IR_TaskTypeCodes>().ToList();
            List<SM_SYS_ReferenceCodes> tskRef = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(
               a => a.ReferenceCategory == "TaskType"
               && a.IsDeleted == false)
            .ToList();

            // Mapping happens before enrichment, so the loop writes derived values into the
            // business objects rather than into the loaded database rows.
            HlvLLV = AutoMapper.Mapper.Map<List<SM_IR_TankMapHLV>, List<TankMapHLVBO>>(tankMapHLV);
            foreach (var item in HlvLLV)
            {
                if (item.SystemPositionsId != null)
                {
                    // Both sides are upper-cased, so the position code comparisons below ignore
                    // case when setting IsAPT and IsFPT.
                    var PosCode = DBHelper.GetDBHelper().GetReferenceCodesId(item.PositionId).ReferenceCode.ToUpper();
                    if (PosCode == "SPAfP".ToUpper())
                    {
                        item.IsAPT = true;
                    }
                    if (PosCode == "SPFPK".ToUpper())
                    {
                        item.IsFPT = true;
                    }

                    var IRSysPosId = item.SystemPositionsId;

                    int lastCoatTaskSequence = 0;
                    List<BELRANIXTankIRlist> irList;
                    // Gathers every inspection record for this system position whose zone is not
                    // excluded as tank top, with progress scaled by zone area. For example, 50
                    // percent on a zone of area 40 counts as 50 * 40 / 100 = 20, and a null
                    // progress or area counts as 0. The records are then grouped by task sequence,
                    // type and colour, summing the scaled progress and setting each flag if any
                    // record in the group has it.
                    irList = (from ir in irRecords
                              join taskTypeCode in taskTypeCodes on ir.TaskTypeCode equals taskTypeCode.ReferenceCodeId
                              join Ref in tskRef on taskTypeCode.ReferenceCodeId equals Ref.ReferenceCodeId
                              join pos in iRSysPos on ir.SSISystemPositionId equals pos.IrSysPosId
                              join tankllv in tankLLV on ir.IRLLVImageId equals tankllv.LLVImageId
                              where pos.IrSysPosId == IRSysPosId && tankllv.irsysposid == IRSysPosId && tankllv.ExcludeTankTop != true
                              orderby taskTypeCode.TaskSequence
                              select new BELRANIXTankIRlist
                              {
                                  InspectionRecordsId = ir.InspectionRecordsID,
                                  TaskSequence = taskTypeCode.TaskSequence,
                                  CssClassCode = taskTypeCode.CssClassCode,
                                  InspectionProgress = ((ir.InspectionProgress * tankllv.ZoneArea) / 100).GetValueOrDefault(),
                                  TaskTypeCode = ir.TaskTypeCode.GetValueOrDefault(),
                                  PhotoObligatoryStatus = ir.PhotoObligatoryStatusMobile,
                                  ExclamationStatus = ir.ExclamationStatus.GetValueOrDefault(),
                                  IsFinalInspStatus = (Ref.ReferenceCode == "FISNP" ? true : false)
                              }).ToList().GroupBy(c => new
                              {
                                  c.TaskSequence,
                                  c.TaskTypeCode,
                                  c.CssClassCode
                              }).Select(a =>
                              new BELRANIXTankIRlist
                              {
                                  TaskSequence = a.Key.TaskSequence,
                                  TaskTypeCode = a.Key.TaskTypeCode,
                                  CssClassCode = a.Key.CssClassCode,
                                  InspectionProgress = a.Sum(y => y.InspectionProgress),
                                  PhotoObligatoryStatus = a.Where(y => y.PhotoObligatoryStatus == true).Count() > 0 ? true : false,
                                  ExclamationStatus = a.Where(y => y.ExclamationStatus == true).Count() > 0 ? true : false,
                                  IsFinalInspStatus = a.Where(y => y.IsFinalInspStatus == true).Count() > 0 ? true : false
                              }).ToList();


                    // Tanks with no matching inspection work go to the grey defaults in the else
                    // branch.
                    if (irList.Count() > 0)
                    {
                        // The current state is the highest task sequence reached. Several groups
                        // can share it when their type or colour codes differ; in that case their
                        // progress is summed, their flags are combined, and the colour comes from
                        // the first of them.
                        var maxTaskSequence = irList.Max(b => b.TaskSequence);
                        List<BELRANIXTankIRlist> MaxIrList = irList.Where(a => a.TaskSequence == maxTaskSequence).ToList();
                        item.CssClassCode = MaxIrList.Select(c => c.CssClassCode).FirstOrDefault();
                        item.InspectionProgress = MaxIrList.Sum(c => c.InspectionProgress);

                        if (MaxIrList.Where(c => c.PhotoObligatoryStatus == true).Count() > 0)
                        {
                            item.PhotoObligatoryStatus = true;
                        }
                        else
                        {
                            item.PhotoObligatoryStatus = false;
                        }

                        if (MaxIrList.Where(c => c.ExclamationStatus == true).Count() > 0)
                        {
                            item.ExclamationStatus = true;
                        }
                        else
                        {
                            item.ExclamationStatus = false;
                        }

                        // Regroups by sequence and colour only and keeps the steps whose summed
                        // scaled progress is exactly 100, meaning fully done. A total such as 99.5
                        // does not count as done.
                        var PrevLatestList = (from list in irList.ToList()
                                              group list by new
                                              {
                                                  list.TaskSequence,
                                                  list.CssClassCode
                                              } into a
                                              select new
                                              {
                                                  TaskSequence = a.Key.TaskSequence,
                                                  CssClassCode = a.Key.CssClassCode,
                                                  InspectionProgress = a.Sum(y => y.InspectionProgress),
                                              }).Where(y => y.InspectionProgress == 100).ToList();
                        // The completed step with the highest sequence supplies PrevTaskColor.
                        // When no step is complete, PrevTaskColor keeps its mapped value.
                        var PrevLatestData = PrevLatestList.Where(a => a.TaskSequence == PrevLatestList.Max(y => y.TaskSequence)).FirstOrDefault();

                        if (PrevLatestData != null)
                        {
                            item.PrevTaskColor = PrevLatestData.CssClassCode;
                        }

                        // The coat count is read for the Id of the first system position row
                        // matching this tank. The call receives 0 when no row matches.
                        int BELRANIXTankCoatCount = getNoOfCoats(iRSysPos.Where(a => a.IrSysPosId == item.SystemPositionsId).ToList().Select(a => a.Id).FirstOrDefault());                       
                        // Sequence number of the last coat step. Example: 3 coats give 4 + 2 * 3 =
                        // 10.
                        lastCoatTaskSequence = 4 + (2 * BELRANIXTankCoatCount);
                        // PrevProgress is 100 minus the summed progress of the unfinished step
                        // with the lowest sequence. It is set when final inspection is among the
                        // current steps and the last coat is the latest completed step, or else
                        // when the latest completed step is not the current one; otherwise it
                        // keeps its mapped value. Example: step 2 totals 100 and step 4 totals 60,
                        // so step 2 is the latest completed step, step 4 is current, and
                        // PrevProgress = 100 - 60 = 40.
                        if (PrevLatestData != null)
                        {
                            if (MaxIrList.Where(c => c.IsFinalInspStatus == true).Count() > 0 && PrevLatestData.TaskSequence == lastCoatTaskSequence)
                            {
                                var minLatestList = (from list in irList.ToList()
                                                     group list by new
                                                     {
                                                         list.TaskSequence,
                                                         list.CssClassCode
                                                     } into a
                                                     select new
                                                     {
                                                         TaskSequence = a.Key.TaskSequence,
                                                         CssClassCode = a.Key.CssClassCode,
                                                         InspectionProgress = a.Sum(y => y.InspectionProgress),
                                                     }).Where(y => y.InspectionProgress != 100).ToList();
                                var minLatestData = minLatestList.Where(a => a.TaskSequence == minLatestList.Min(y => y.TaskSequence)).FirstOrDefault();

                                if (minLatestData != null)
                                {
                                    item.PrevProgress = Convert.ToDecimal(100 - minLatestData.InspectionProgress);
                                }

                            }

                            else if (PrevLatestData.TaskSequence != MaxIrList.Select(a => a.TaskSequence).FirstOrDefault())
                            {
                                var minLatestList = (from list in irList.ToList()
                                                     group list by new
                                                     {
                                                         list.TaskSequence,
                                                         list.CssClassCode
                                                     } into a
                                                     select new
                                                     {
                                                         TaskSequence = a.Key.TaskSequence,
                                                         CssClassCode = a.Key.CssClassCode,
                                                         InspectionProgress = a.Sum(y => y.InspectionProgress),
                                                     }).Where(y => y.InspectionProgress != 100).ToList();
                                var minLatestData = minLatestList.Where(a => a.TaskSequence == minLatestList.Min(y => y.TaskSequence)).FirstOrDefault();

                                if (minLatestData != null)
                                {
                                    item.PrevProgress = Convert.ToDecimal(100 - minLatestData.InspectionProgress);
                                }
                            }

                        }
                        else
                        {
                            // With no completed step, the remaining progress comes from the
                            // unfinished step with the lowest sequence, falling back to 100 when
                            // there is none.
                            var minLatestList = (from list in irList.ToList()
                                                 group list by new
                                                 {
                                                     list.TaskSequence,
                                                     list.CssClassCode
                                                 } into a
                                                 select new
                                                 {
                                                     TaskSequence = a.Key.TaskSequence,
                                                     CssClassCode = a.Key.CssClassCode,
                                                     InspectionProgress = a.Sum(y => y.InspectionProgress),
                                                 }).Where(y => y.InspectionProgress != 100).ToList();
                            var minLatestData = minLatestList.Where(a => a.TaskSequence == minLatestList.Min(y => y.TaskSequence)).FirstOrDefault();

                            if (minLatestData != null)
                            {
                                item.PrevProgress = Convert.ToDecimal(100 - minLatestData.InspectionProgress);
                            }
                            else
                            {
                                item.PrevProgress = Convert.ToDecimal(100);
                            }
                        }
                    }
                    else
                    {
                        // Grey colour and full progress for a tank that has a system position but
                        // no matching inspection records.
                        item.CssClassCode = "c3c3c3";
                        item.InspectionProgress = Convert.ToDecimal(100);
                        item.PhotoObligatoryStatus = false;
                        item.ExclamationStatus = false;
                        item.PrevProgress = Convert.ToDecimal(100);
                        item.PrevTaskColor = "c3c3c3";
                    }
                }
            }
            return HlvLLV;
        }
    }
}
