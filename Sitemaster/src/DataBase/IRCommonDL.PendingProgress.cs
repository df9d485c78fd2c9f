/*
 * Works out, from the local SQLite tables, how much inspection progress can still be booked on an
 * inspection record. It first resolves the record's system position to decide how progress is
 * grouped: by hull map id, by LLV image id, or across the whole position. It then loads the
 * progressed, non-deleted, non-non-spec records of that project, position and area. Task types are
 * ranked by TaskSequence: total progress at the latest earlier stage sets a ceiling, and other
 * records of the same task type are taken off it. Stages below 4 and secondary systems get the
 * full 100 at once, and existing "DCSR" records return an AC/DC-linked total.
 */
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        /// <summary>
        /// Returns the percentage still open for the record, from 100 down. The ceiling, progressCeiling, comes
        /// from progress already booked on an earlier stage of the same area. The records already
        /// booked at this stage are then subtracted from that ceiling.
        /// </summary>
        public decimal GetPendingMax(InspectionRecordBO IR)
        {
            // result stays 100 only if no branch below assigns it. progressCeiling starts at 100 so the
            // non-spec stage-4 case keeps the full range.
            decimal result = 100.0M;
            decimal progressCeiling = 100.0M;
            var projectId = IR.ProjectId;
            long? IRSysPosid = IR.SSISystemPositionId;
            // hullMapId and irLLVImageId start null and are set from the record only for the
            // position shapes tested below; while both stay null, the record list is not limited
            // to an area.
            long? hullMapId = default(long?);
            long? irLLVImageId = default(long?);
            SM_SS_SystemPositions sM_SS_SystemPositions = new SM_SS_SystemPositions();
            // With the record's non-spec flag set, the position row marked NonSpecCcsPosition 1 is
            // used; otherwise the row whose NonSpecCcsPosition is null or 0. Either lookup takes
            // the first match for the position id.
            if (IR.NonSpecCCSFlag.HasValue && IR.NonSpecCCSFlag.Value)
            {
                sM_SS_SystemPositions = DBHelper._connection.Table<SM_SS_SystemPositions>().Where((SM_SS_SystemPositions x) => x.IrSysPosId == (long?)IR.SSISystemPositionId && x.NonSpecCcsPosition == (long?)1L).FirstOrDefault();
            }
            else
            {
                sM_SS_SystemPositions = (from x in DBHelper._connection.Table<SM_SS_SystemPositions>()
                                         where x.IrSysPosId == (long?)IR.SSISystemPositionId && (x.NonSpecCcsPosition == (long?)null || x.NonSpecCcsPosition == 0L)
                                         select x).FirstOrDefault();
            }
            // The positional group's reference code is needed only for the SPGHU test below, which
            // selects hull-map grouping.
            SM_SYS_ReferenceCodes referenceCodeObject = RCDL.GetReferenceCodeObject(sM_SS_SystemPositions.PositionalGroup);
            if (sM_SS_SystemPositions.No.HasValue && !sM_SS_SystemPositions.SubPosition1.HasValue && sM_SS_SystemPositions.SubPosition2 == null && !sM_SS_SystemPositions.SubPosition1Freetext.HasValue)
            {
                // A numbered position without any sub-position groups by image. The record's
                // HullMapId is taken when set and non-zero, otherwise its IRLLVImageId. Either way
                // the value lands in irLLVImageId, so it is compared with other records'
                // IRLLVImageId, even when it came from HullMapId.
                irLLVImageId = ((IR.HullMapId.HasValue && IR.HullMapId != 0L) ? IR.HullMapId : IR.IRLLVImageId);
            }
            else if (referenceCodeObject.ReferenceCode == "SPGHU")
            {
                // This is reached when the position has no No value or has a sub-position. Because
                // the inner test repeats the sub-position check, hull-map grouping applies only to
                // SPGHU positions without a No value.
                if (!sM_SS_SystemPositions.SubPosition1.HasValue && sM_SS_SystemPositions.SubPosition2 == null && !sM_SS_SystemPositions.SubPosition1Freetext.HasValue)
                {
                    // IR.HullMapId may itself be null, in which case both area ids stay null and
                    // the whole position is used.
                    hullMapId = IR.HullMapId;
                }
            }
            long? taskTypeCode = IR.TaskTypeCode;
            // When both area ids are null, the third alternative admits every record of the
            // position; otherwise a record matches on either id. Deleted records, non-spec records
            // and those without WorkstepProgressed true are left out. Every later sum works only
            // on this in-memory list.
            List<SM_IR_InspectionRecords> records = (from a in DBHelper._connection.Table<SM_IR_InspectionRecords>()
                                                  where (a.ProjectId == projectId && a.SSISystemPositionId == IRSysPosid) && (a.HullMapId == hullMapId || a.IRLLVImageId == irLLVImageId || (hullMapId == null && irLLVImageId == null)) && a.IsDeleted == (bool?)false && (a.NonSpecCCSFlag == (bool?)null || a.NonSpecCCSFlag == (bool?)false) && a.WorkstepProgressed == true
                                                  select a).ToList();
            // All task type codes are loaded once, so stage sequences can be joined in memory
            // against the records.
            List<SM_IR_TaskTypeCodes> taskTypeCodes = DBHelper._connection.Table<SM_IR_TaskTypeCodes>().ToList();
            // Only non-deleted TaskType reference codes take part; they are used to pick out ACSR
            // task types.
            List<SM_SYS_ReferenceCodes> taskTypeReferenceCodes = (from a in DBHelper._connection.Table<SM_SYS_ReferenceCodes>()
                                                 where a.ReferenceCategory == "TaskType" && a.IsDeleted == false
                                                 select a).ToList();
            // Ids of listed records whose task type's reference code contains "ACSR", matched by
            // TaskTypeCode against ReferenceCodeId.
            var acInspectionProgressList = (from ir in records.Join(from a in taskTypeReferenceCodes
                                                                 where a.ReferenceCode.Contains("ACSR")
                                                                 select a, (SM_IR_InspectionRecords ir) => ir.TaskTypeCode, (SM_SYS_ReferenceCodes referen) => (long?)referen.ReferenceCodeId, (SM_IR_InspectionRecords ir, SM_SYS_ReferenceCodes referen) => ir)
                                            select ir.InspectionRecordsID).ToList();
            // AC/DC rows pointing at those ACSR records through IRACID; they are read only in the
            // DCSR branch at the end.
            List<SM_IR_AC_DC> acDcLinks = (from a in DBHelper._connection.Table<SM_IR_AC_DC>()
                                       where acInspectionProgressList.Contains(a.IRACID) && a.IsDeleted == false
                                       select a).ToList();
            // FirstOrDefault over ints yields 0 when the record's task type has no TaskTypeCodes
            // row. Since 0 is below 4, such a record gets 100 back at once.
            int taskSequence = (from a in taskTypeCodes
                                where a.ReferenceCodeId == IR.TaskTypeCode
                                select a into a
                                select a.TaskSequence).FirstOrDefault();
            // Set only inside the ceiling branches below; it keeps 0 on the paths that do not
            // assign it.
            int prevTaskSequence = 0;
            // Reference code text of the record's own task type, read later only to test for
            // "DCSR"; it is null when the code is missing or deleted.
            string referenceCode = (from a in DBHelper._connection.Table<SM_SYS_ReferenceCodes>()
                           where a.ReferenceCodeId == (long?)taskTypeCode && a.IsDeleted == false
                           select a).ToList().Select((SM_SYS_ReferenceCodes a) => a.ReferenceCode).FirstOrDefault();
            // Convert.ToInt32 turns a null position id into 0 and throws OverflowException for a
            // value outside the int range.
            bool secondarySystems = checkIfSecondarySystems(Convert.ToInt32(IRSysPosid));
            // The ceiling logic runs only for stage 4 or later on a position that is not a
            // secondary system.
            if (taskSequence >= 4 && !secondarySystems)
            {
                // This lookup ignores the record's own flag, so it finds the non-spec row for the
                // position id even when IR itself is not flagged non-spec.
                SM_SS_SystemPositions nonSpecPosition = (from x in DBHelper._connection.Table<SM_SS_SystemPositions>()
                                                                where x.IrSysPosId == (long?)IR.SSISystemPositionId && x.NonSpecCcsPosition == (long?)1L
                                                                select x).FirstOrDefault();
                // At exactly stage 4, a position with a non-spec row keeps the ceiling at 100;
                // later stages still derive it from earlier records. The NonSpecCcsPosition test
                // repeats the query's own filter.
                if (taskSequence == 4 && nonSpecPosition != null && nonSpecPosition.NonSpecCcsPosition == 1L)
                {
                    progressCeiling = 100.0M;
                }
                else if (hullMapId.HasValue && hullMapId != 0L)
                {
                    // The latest earlier stage that has records here; 0 when there is none.
                    prevTaskSequence = (from z in (from ir in records.Join(taskTypeCodes.Where((SM_IR_TaskTypeCodes taskType) => taskType.TaskSequence < taskSequence), (SM_IR_InspectionRecords ir) => ir.TaskTypeCode, (SM_IR_TaskTypeCodes taskType) => (long?)taskType.ReferenceCodeId, (SM_IR_InspectionRecords ir, SM_IR_TaskTypeCodes taskType) => new
                                                   {
                                                       TaskSequence = taskType.TaskSequence
                                                   })
                                        select ir).ToList()
                                        select z.TaskSequence).DefaultIfEmpty().Max();
                    // The ceiling is the progress summed over every listed record whose task type
                    // sits at prevTaskSequence. Example: at stage 5 with records at stage 2 (40)
                    // and stage 3 (30 and 20), prevTaskSequence is 3 and the ceiling is 50. With
                    // no earlier-stage records it is 0 unless some task type has sequence 0. Sum
                    // over nullable decimals skips nulls and returns 0 for none, so the ??
                    // fallback is not reached.
                    progressCeiling = ((from z in (from ir in records.Join(taskTypeCodes.Where((SM_IR_TaskTypeCodes taskType) => taskType.TaskSequence == prevTaskSequence), (SM_IR_InspectionRecords ir) => ir.TaskTypeCode, (SM_IR_TaskTypeCodes taskType) => (long?)taskType.ReferenceCodeId, (SM_IR_InspectionRecords ir, SM_IR_TaskTypeCodes taskType) => new
                                                                                                                                                                                                              {
                                                                                                                                                                                                                  InspectionProgress = ir.InspectionProgress
                                                                                                                                                                                                              })
                                                        select ir).ToList()
                                             select z.InspectionProgress).Sum() ?? 0.0M);
                }
                else if (irLLVImageId.HasValue && irLLVImageId != 0L)
                {
                    // Same computation as the hull-map branch. The list is already limited to the
                    // record's area, so the branches differ only in which id did that limiting.
                    prevTaskSequence = (from z in (from ir in records.Join(taskTypeCodes.Where((SM_IR_TaskTypeCodes taskType) => taskType.TaskSequence < taskSequence), (SM_IR_InspectionRecords ir) => ir.TaskTypeCode, (SM_IR_TaskTypeCodes taskType) => (long?)taskType.ReferenceCodeId, (SM_IR_InspectionRecords ir, SM_IR_TaskTypeCodes taskType) => new
                                                   {
                                                       TaskSequence = taskType.TaskSequence
                                                   })
                                        select ir).ToList()
                                        select z.TaskSequence).DefaultIfEmpty().Max();
                    progressCeiling = ((from z in (from ir in records.Join(taskTypeCodes.Where((SM_IR_TaskTypeCodes taskType) => taskType.TaskSequence == prevTaskSequence), (SM_IR_InspectionRecords ir) => ir.TaskTypeCode, (SM_IR_TaskTypeCodes taskType) => (long?)taskType.ReferenceCodeId, (SM_IR_InspectionRecords ir, SM_IR_TaskTypeCodes taskType) => new
                                                                                                                                                                                                                {
                                                                                                                                                                                                                    InspectionProgress = ir.InspectionProgress
                                                                                                                                                                                                                })
                                                        select ir).ToList()
                                             select z.InspectionProgress).Sum() ?? 0.0M);
                }
                else
                {
                    // When both area ids are null, the earlier stage and the ceiling come from
                    // every progressed record of the position.
                    prevTaskSequence = (from z in (from ir in records.Join(taskTypeCodes.Where((SM_IR_TaskTypeCodes taskType) => taskType.TaskSequence < taskSequence), (SM_IR_InspectionRecords ir) => ir.TaskTypeCode, (SM_IR_TaskTypeCodes taskType) => (long?)taskType.ReferenceCodeId, (SM_IR_InspectionRecords ir, SM_IR_TaskTypeCodes taskType) => new
                                                   {
                                                       TaskSequence = taskType.TaskSequence
                                                   })
                                        select ir).ToList()
                                        select z.TaskSequence).DefaultIfEmpty().Max();
                    progressCeiling = ((from z in (from ir in records.Join(taskTypeCodes.Where((SM_IR_TaskTypeCodes taskType) => taskType.TaskSequence == prevTaskSequence), (SM_IR_InspectionRecords ir) => ir.TaskTypeCode, (SM_IR_TaskTypeCodes taskType) => (long?)taskType.ReferenceCodeId, (SM_IR_InspectionRecords ir, SM_IR_TaskTypeCodes taskType) => new
                                                                                                                                                                                                              {
                                                                                                                                                                                                                  InspectionProgress = ir.InspectionProgress
                                                                                                                                                                                                              })
                                                        select ir).ToList()
                                             select z.InspectionProgress).Sum() ?? 0.0M);
                }
            }
            else
            {
                // Progress of other records is not looked at on this path.
                return 100.0M;
            }
            // A new record has id 0, so there is nothing of its own to exclude. The other records
            // of this task type in the same area are summed and taken off progressCeiling. For example, with progressCeiling 100 and others
            // at 30 and 20, the result is 50. Nothing clamps the result, so it can go below zero.
            if (IR.InspectionRecordsID == 0L)
            {
                if (hullMapId.HasValue && hullMapId != 0L)
                {
                    // The list matched on either id, so filtering on HullMapId again keeps only
                    // records that share the hull map.
                    decimal otherProgress = (from a in (from ir in records.Where((SM_IR_InspectionRecords x) => x.TaskTypeCode == taskTypeCode && x.HullMapId == hullMapId)
                                               select new
                                               {
                                                   ir.InspectionProgress
                                               }).ToList()
                                    select a.InspectionProgress).Sum() ?? 0.0M;
                    result = progressCeiling - otherProgress;
                }
                else if (irLLVImageId.HasValue && irLLVImageId != 0L)
                {
                    // Likewise, only records sharing the image id are summed here.
                    decimal otherProgress = (from a in (from ir in records.Where((SM_IR_InspectionRecords x) => x.TaskTypeCode == taskTypeCode && x.IRLLVImageId == irLLVImageId)
                                               select new
                                               {
                                                   ir.InspectionProgress
                                               }).ToList()
                                    select a.InspectionProgress).Sum() ?? 0.0M;
                    result = progressCeiling - otherProgress;
                }
                else
                {
                    // With no area id, records of taskTypeCode are summed, leaving out task type code 4356
                    // and records whose IRLLVImageId equals irLLVImageId.
                    decimal otherProgress = (from a in (from ir in records.Where((SM_IR_InspectionRecords x) => x.TaskTypeCode == taskTypeCode && x.TaskTypeCode != 4356 && x.IRLLVImageId != irLLVImageId)
                                               select new
                                               {
                                                   ir.InspectionProgress
                                               }).ToList()
                                    select a.InspectionProgress).Sum() ?? 0.0M;
                    result = progressCeiling - otherProgress;
                }
            }
            else if (IR.InspectionRecordsID != 0L && !referenceCode.Contains("DCSR"))
            {
                // An existing record goes through the same three area cases, but its own row is
                // excluded by id so its current progress does not count against itself. Example:
                // ceiling 100, this record at 25 and another of the same type at 30 gives 70.
                if (hullMapId.HasValue && hullMapId != 0L)
                {
                    decimal otherProgress = (from a in (from ir in records.Where((SM_IR_InspectionRecords x) => x.InspectionRecordsID != IR.InspectionRecordsID && x.TaskTypeCode == taskTypeCode && x.HullMapId == hullMapId)
                                               select new
                                               {
                                                   ir.InspectionProgress
                                               }).ToList()
                                    select a.InspectionProgress).Sum() ?? 0.0M;
                    result = progressCeiling - otherProgress;
                }
                else if (irLLVImageId.HasValue && irLLVImageId != 0L)
                {
                    decimal otherProgress = (from a in (from ir in records.Where((SM_IR_InspectionRecords x) => x.InspectionRecordsID != IR.InspectionRecordsID && x.TaskTypeCode == taskTypeCode && x.IRLLVImageId == irLLVImageId)
                                               select new
                                               {
                                                   ir.InspectionProgress
                                               }).ToList()
                                    select a.InspectionProgress).Sum() ?? 0.0M;
                    result = progressCeiling - otherProgress;
                }
                else
                {
                    // Without an area id, all other records of the task type in the list are
                    // summed. Unlike the new-record case, no task type code or image id is left
                    // out.
                    decimal otherProgress = (from a in (from ir in records.Where((SM_IR_InspectionRecords x) => x.InspectionRecordsID != IR.InspectionRecordsID && x.TaskTypeCode == taskTypeCode)
                                               select new
                                               {
                                                   ir.InspectionProgress
                                               }).ToList()
                                    select a.InspectionProgress).Sum() ?? 0.0M;
                    result = progressCeiling - otherProgress;
                }
            }
            else
            {
                // This branch handles an existing record whose task type code contains "DCSR".
                // Each joined element carries the inspection record's progress, not the AC/DC
                // row's. A record with several AC/DC rows is counted once per row, and the total
                // is returned as is, without being subtracted from progressCeiling.
                result = (from a in (from acdc in acDcLinks.Join(from ir in records
                                                             select ir, (SM_IR_AC_DC acdc) => acdc.IRACID, (SM_IR_InspectionRecords ir) => ir.InspectionRecordsID, (SM_IR_AC_DC acdc, SM_IR_InspectionRecords ir) => new
                                                             {
                                                                 ir.InspectionProgress
                                                             })
                                     select new
                                     {
                                         acdc.InspectionProgress
                                     }).ToList()
                          select a.InspectionProgress).Sum() ?? 0.0M;
            }
            // Reached only at stage 4 or later on a non-secondary position. The result is either
            // the ceiling less other progress or the DCSR total.
            return result;
        }
    }
}
