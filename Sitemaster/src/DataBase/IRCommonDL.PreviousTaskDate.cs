/*
 * Finds the date of the most recent earlier inspection relevant to a given inspection record, as a
 * nullable DateTime. Inspection records stored through the shared _connection are narrowed by
 * project, deletion flag, and position or zone (hull map or image id), and the result is taken
 * from CalculateInspTime. There are three routes: at most one position and at most one zone, at
 * most one position with several zones, and several positions. Records are mapped between the
 * stored SM_IR_InspectionRecords type and InspectionRecordBO with AutoMapper so the business-side
 * TaskSequence can be read.
 */
using AutoMapper;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        public static DateTime? GetPreviousInspectionsDate(InspectionRecordBO inspectionRecord, string task)
        {
            var taskTypes = _connection.Table<SM_IR_TaskTypeCodes>().ToList();
            var taskSeq = taskTypes.Where(T => T.ReferenceCodeId == inspectionRecord.PreviousTaskTypeCode)
                    .Select(T => T.TaskSequence).FirstOrDefault();
            
            // Used only by the two single-position branches, so only records of the previous task
            // type in the same project whose IsDeleted is exactly false are considered.
            var recordList = _connection.Table<SM_IR_InspectionRecords>().Where(IR => IR.TaskTypeCode == inspectionRecord.PreviousTaskTypeCode && IR.ProjectId == inspectionRecord.ProjectId && IR.IsDeleted == false  ).ToList();
            // A null, empty or one-entry position list takes this branch, and both of its inner
            // branches return, so the code after the block runs only when there are two or more
            // positions.
            if (inspectionRecord.MultiPositionList == null || inspectionRecord.MultiPositionList.Count == 0 || inspectionRecord.MultiPositionList.Count == 1)
            {
                if (inspectionRecord.MultizoneList == null || inspectionRecord.MultizoneList.Count == 0 || inspectionRecord.MultizoneList.Count == 1)
                {
                    // HullMapId takes precedence; IRLLVImageId is the fallback, and either stored
                    // id may match it.
                    var hullMapOrTankId = inspectionRecord.HullMapId == null ? inspectionRecord.IRLLVImageId : inspectionRecord.HullMapId;

                    // Orders newest first by date, breaking ties by later StartTime and then
                    // longer Duration, so of two records on the same day with equal start times
                    // the longer one wins.
                    var inspRecord = recordList
                        .Where(IR => IR.HullMapId == hullMapOrTankId || IR.IRLLVImageId == hullMapOrTankId)
                        .OrderByDescending(x => x.InspectionDate)
                        .ThenByDescending(y => y.StartTime)
                        .ThenByDescending(z => z.Duration)
                        .FirstOrDefault();
                    return CalculateInspTime(inspRecord);
                }
                else if (inspectionRecord.MultizoneList.Count > 1)
                {
                    var hullOrTankIds = inspectionRecord.MultizoneList.Select(x => x.ZoneId).ToList();
                    var systemName = GetSystemPositionName(inspectionRecord.SSISystemPositionId);

                    List<SM_IR_InspectionRecords> inspRecord = new List<SM_IR_InspectionRecords>();

                    // With "Hull", zone ids are compared to HullMapId; with "Tank", to
                    // IRLLVImageId; any other name accepts a match on either. GetValueOrDefault
                    // turns a null id into 0, so such records match only a zone id of 0.
                    if (systemName.Equals("Hull"))
                    {
                        inspRecord = recordList
                        .Where(IR => hullOrTankIds.Contains(IR.HullMapId.GetValueOrDefault()))
                        .ToList();
                    }
                    else if (systemName.Equals("Tank"))
                    {
                        inspRecord = recordList
                        .Where(IR => hullOrTankIds.Contains(IR.IRLLVImageId.GetValueOrDefault()))
                        .ToList();
                    }
                    else
                    {
                        inspRecord = recordList
                        .Where(IR => hullOrTankIds.Contains(IR.IRLLVImageId.GetValueOrDefault()) || hullOrTankIds.Contains(IR.HullMapId.GetValueOrDefault()))
                        .ToList();
                    }

                    // Takes the latest computed time across every record that matched a zone,
                    // rather than sorting as the single-zone branch does.
                    return inspRecord.Max(x => CalculateInspTime(x));

                }
            }

                    List<long> positionIds;
                    List<SM_IR_InspectionRecords> dbrecords = new List<SM_IR_InspectionRecords>();
                    long systemId;

                    // The task code is normalised first: FW_CLEAN becomes FWCSR, and otherwise the
                    // record's own task type reference code replaces the argument when one is
                    // found.
                    if (task == "FW_CLEAN")
                    {
                        task = "FWCSR";
                    }
                    else
                    {
                        var taskReferenceCode = RCDL.GetReferenceCodeObject(inspectionRecord.TaskTypeCode.GetValueOrDefault());

                        if (taskReferenceCode != null)
                        {
                            task = taskReferenceCode.ReferenceCode;
                        }
                    }
            

                    // Requires a reference code equal to task to exist; otherwise FirstOrDefault
                    // yields null and reading ReferenceCodeId throws.
                    var refId = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCode == task).FirstOrDefault().ReferenceCodeId;

                    var TaskSeq = taskTypes.Where(x => x.ReferenceCodeId == refId).FirstOrDefault().TaskSequence;


                    positionIds = inspectionRecord.MultiPositionList.Select(x => x.IrSysPosId).ToList();
                    foreach (var id in positionIds)
                    {
                        // Unlike the single-position branches, this query ignores the previous
                        // task type and treats a null IsDeleted as not deleted.
                        var inspRecords = Mapper.Map<List<InspectionRecordBO>>
                            (_connection.Table<SM_IR_InspectionRecords>().Where(x => x.SSISystemPositionId == id && (x.IsDeleted == false || x.IsDeleted == null)).ToList());

                        var records = inspRecords.Where(e => e.InspectionDate != null && e.InspectionDate?.Date <= DateTime.Now.Date && e.ProjectId == inspectionRecord.ProjectId).ToList();
                        if (records != null && records.Count > 0)
                        {
                            // Only the records at the highest task sequence for this position are
                            // kept; for sequences 1, 2 and 2, both records with sequence 2 are
                            // added.
                            var maxTaskSequence = records.Max(x => x.TaskSequence);

                            dbrecords.AddRange(Mapper.Map<List<SM_IR_InspectionRecords>>(
                                                            records.Where(x => x.TaskSequence == maxTaskSequence).ToList()));

                        }


                    }

                    dbrecords = dbrecords.Where(x => (x.InspectionDate != null && x.InspectionDate?.Date <= DateTime.Now.Date) && x.ProjectId == inspectionRecord.ProjectId).ToList();
                    // The positional group of the first position decides which matching rule
                    // applies to all positions.
                    systemId = positionIds.FirstOrDefault();
                    var positionGroupId = _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == systemId).FirstOrDefault().PositionalGroup;

                    string SystemPositionName = DBHelper.GetDBHelper().GetReferenceCodesId(positionGroupId).ReferenceCode;

                    List<SM_IR_InspectionRecords> Inspections = new List<SM_IR_InspectionRecords>();

                    // Main positions keep only records whose HullMapId lies in that position's own
                    // zone list, while sub positions keep all of their records.
                    if (SystemPositionName.Equals("SPGHU"))
                    {
                        var mainPositions = inspectionRecord.MultiPositionList.Where(x => x.IsSubPosition == false).ToList();
                        var subPositionIds = inspectionRecord.MultiPositionList.Where(x => x.IsSubPosition == true).Select(x => x.IrSysPosId).ToList();

                        foreach (var pos in mainPositions)
                        {

                            Inspections.AddRange(dbrecords.Where(x => x.SSISystemPositionId == pos.IrSysPosId && pos.Zonelist.Select(h => h.ZoneId).Contains(x.HullMapId.GetValueOrDefault())).ToList());
                        }

                        Inspections.AddRange(dbrecords.Where(x => subPositionIds.Contains(x.SSISystemPositionId.GetValueOrDefault())).ToList());
                    }
                    else if (SystemPositionName.Equals("SPGCT") || SystemPositionName.Equals("SPGCH") || SystemPositionName.Equals("SPGBT"))
                    {
                        var mainPositions = inspectionRecord.MultiPositionList.Where(x => x.IsSubPosition == false).ToList();
                        var subPositionIds = inspectionRecord.MultiPositionList.Where(x => x.IsSubPosition == true).Select(x => x.IrSysPosId).ToList();

                        foreach (var pos in mainPositions)
                        {

                            Inspections.AddRange(dbrecords.Where(x => x.SSISystemPositionId == pos.IrSysPosId && pos.Zonelist.Select(h => h.ZoneId).Contains(x.IRLLVImageId.GetValueOrDefault())).ToList());
                        }

                        Inspections.AddRange(dbrecords.Where(x => subPositionIds.Contains(x.SSISystemPositionId.GetValueOrDefault())).ToList());

                    }
                    else if (SystemPositionName.Equals("SPGEI") || SystemPositionName.Equals("SPGIS") || SystemPositionName.Equals("SPGMT"))
                    {
                        // Every listed position is treated alike here, main or sub, with no zone
                        // filtering.
                        var subPositionIds = inspectionRecord.MultiPositionList.Select(x => x.IrSysPosId).ToList();
                        Inspections.AddRange(dbrecords.Where(x => subPositionIds.Contains(x.SSISystemPositionId.GetValueOrDefault())).ToList());
                    }

                    // For a group code not listed above, Inspections stays empty and Max runs over
                    // no records.
                    return Inspections.Max(x => CalculateInspTime(x));

                }
    }
}
