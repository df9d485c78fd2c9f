/*
 * Builds the tank image list for one project and system position. It reads the tank map, tank data
 * and image tables and pairs their rows into BELRANIXTankLLVBO objects. For each object not marked
 * ExcludeTankTop, it sets colour, progress, previous-task and enabled flags from the inspection
 * records tied to that image. It then attaches the next inspection list from
 * GetNextInspectionListByLlvImageId, and mirrors zone column order when the first object's image
 * type is "S". Any exception, including one from an empty result, makes the method return null.
 */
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
        #region "Select Statements"

        /// <summary>
        /// Returns the joined tank objects with their derived status fields, or null when any step
        /// throws.
        /// </summary>
        public static List<BELRANIXTankLLVBO> FetchTankLLVImages(long projectId, long IRSysPosId)
        {

            try
            {
                var tankHLVRecords = (from a in _connection.Table<SM_IR_TankMapHLV>() where a.ProjectID == projectId && a.SystemPositionsId == IRSysPosId select a).ToList();

                // Rows whose IsPMTMDeleted is null count as not deleted, because only a true value
                // is excluded.
                var tankLLVRecords = (from a in _connection.Table<SM_TankData_LLV>() where a.irsysposid == IRSysPosId && a.IsPMTMDeleted != true select a).ToList();

                var llvImageIdlist = tankLLVRecords.Select(a => a.LLVImageId).ToList();
                // Only images referenced by the remaining LLV rows are kept, so images of deleted
                // LLV rows drop out of the join.
                var tankLLVImages = (from a in _connection.Table<SM_TankData_LLVImages>() where llvImageIdlist.Contains(a.LLVImageId) select a).ToList();
            
                var inspectionRecords = (from a in _connection.Table<SM_IR_InspectionRecords>() where a.SSISystemPositionId == IRSysPosId && a.ProjectId == projectId && a.IsDeleted != true select a).ToList();
                var taskTypeCodes = _connection.Table<SM_IR_TaskTypeCodes>();
                // Only non-deleted references in the "TaskType" category are kept; both inspection
                // joins below depend on this list.
                var references = (from a in _connection.Table<SM_SYS_ReferenceCodes>() where a.IsDeleted == false && a.ReferenceCategory == "TaskType" select a).ToList();

                // Takes the first position row that has a main coating system; with none,
                // noOfCoats stays 0 below.
                var sysPositionDetails = (from x in _connection.Table<SM_SS_SystemPositions>() where x.IrSysPosId == IRSysPosId && x.MainCoatingSystemId != null select x).FirstOrDefault();

                bool isFwc = isFWCExists(IRSysPosId);
                bool isSpec = isNonSpecCCSExists(IRSysPosId, projectId);
                bool isSecDet = isSiteSpecIssued(IRSysPosId);
                int noOfCoats = sysPositionDetails != null ? getNoOfCoats(sysPositionDetails.Id) : 0;

                // Both sides were already filtered to the same position id, so the first join
                // pairs every HLV row with every LLV row. For example, 2 HLV rows and 3 LLV rows
                // with one image each give 6 objects.
                var joinRecords = (from TankHLV in tankHLVRecords
                              join TanKLLV in tankLLVRecords
                              on TankHLV.SystemPositionsId equals TanKLLV.irsysposid
                              join imgData in tankLLVImages
                              on TanKLLV.LLVImageId equals imgData.LLVImageId
                              select new BELRANIXTankLLVBO(TankHLV,TanKLLV,imgData)).ToList();

                // Excluded items are skipped but still stay in the returned list with only their
                // constructor values.
                foreach (var item in joinRecords.Where(a => a.ExcludeTankTop != true).ToList())
                {
                    // Stays 0 when the image has no inspection records, and is passed as-is to the
                    // next inspection list.
                    int count = 0;
                    // Sorted by task sequence from highest to lowest, so the first element carries
                    // the highest sequence, which the check further down relies on.
                    var records = inspectionRecords.Where(ir => ir.ProjectId == projectId && ir.SSISystemPositionId == IRSysPosId && ir.IRLLVImageId == item.LLVImageId)
                                   .Join(taskTypeCodes, ir => ir.TaskTypeCode, taskTypeCode => taskTypeCode.ReferenceCodeId, (ir, taskTypeCode) => new { ir, taskTypeCode })
                                   .Join(references.Where(a => a.IsDeleted == false), a => a.taskTypeCode.ReferenceCodeId, Ref => Ref.ReferenceCodeId, (a, Ref) => new { a, Ref })
                                   .OrderByDescending(a => a.a.taskTypeCode.TaskSequence)
                                   .Select(a => new BELRANIXTankIRlist
                                   {
                                       InspectionRecordsId = a.a.ir.InspectionRecordsID,
                                       TaskSequence = a.a.taskTypeCode.TaskSequence,
                                       CssClassCode = a.a.taskTypeCode.CssClassCode,
                                       InspectionProgress = a.a.ir.InspectionProgress.GetValueOrDefault(),
                                       TaskTypeCode = a.a.ir.TaskTypeCode.GetValueOrDefault(),
                                       PhotoObligatoryStatus = a.a.ir.PhotoObligatoryStatusMobile,
                                       ExclamationStatus = a.a.ir.ExclamationStatus.GetValueOrDefault(),
                                       IsFinalInspStatus = a.Ref.ReferenceCode == "FISNP" ? true : false
                                   }).ToList();
                    if (records.Count() > 0)
                    {
                        // Several records can share the highest sequence, and all of them feed the
                        // fields below.
                        long maxTaskSequence = records.Max(b => b.TaskSequence);
                        var latestRecords = records.Where(a => a.TaskSequence == maxTaskSequence).ToList();
                        item.CssClassCode = latestRecords.Select(c => c.CssClassCode).FirstOrDefault();
                        item.taskTypeCode = latestRecords.Select(c => c.TaskTypeCode).FirstOrDefault();
                        // Progress is summed over the latest records, so two records at 40 and 60
                        // give 100.
                        item.InspectionProgress = latestRecords.Sum(c => c.InspectionProgress);
                        // The flag is set when any of the latest records has a true value.
                        if (latestRecords.Where(c => c.PhotoObligatoryStatus == true).Count() > 0)
                        {
                            item.PhotoObligatoryStatus = true;
                        }
                        else
                        {
                            item.PhotoObligatoryStatus = false;
                        }
                        if (latestRecords.Where(c => c.ExclamationStatus == true).Count() > 0)
                        {
                            item.ExclamationStatus = true;
                        }
                        else
                        {
                            item.ExclamationStatus = false;
                        }
                        // Enabled only when neither flag is raised and the item is neither deleted
                        // nor cancelled.
                        if (item.PhotoObligatoryStatus == false && item.ExclamationStatus == false && item.IsDeletedStatus == false && item.IsCancelledStatus == false)
                        {
                            item.IsEnabled = true;
                        }
                        else
                        {
                            item.IsEnabled = false;
                        }
                        // Groups by sequence and colour code and keeps only groups whose summed
                        // progress is exactly 100. Records at sequence 2 with 50 and 50 qualify,
                        // while a group at 99 does not.
                        var PrevLatestList = (from a in records.ToList()
                                              group a by new { a.TaskSequence, a.CssClassCode } into a
                                              select new
                                              {
                                                  a.Key.TaskSequence,
                                                  a.Key.CssClassCode,
                                                  InspectionProgress = a.Sum(y => y.InspectionProgress)
                                              }).Where(y => y.InspectionProgress == 100).ToList();

                        // Picks the completed group with the highest sequence; with none, the
                        // constructor's PrevTaskColor is kept.
                        var PrevLatestData = PrevLatestList.Where(a => a.TaskSequence == PrevLatestList.Max(y => y.TaskSequence)).FirstOrDefault();
                        if (PrevLatestData != null)
                            item.PrevTaskColor = PrevLatestData.CssClassCode;


                        // Collects the distinct task sequences of this image's inspections whose
                        // reference is in the "Dry Coat" sub-category.
                        var latestDCTaskSequenceList = (from a in inspectionRecords.Where(ir => ir.ProjectId == projectId && ir.SSISystemPositionId == IRSysPosId && ir.IRLLVImageId == item.LLVImageId).ToList().
                                                            Join(references.Where(a => a.IsDeleted == false && a.ReferenceSubCategory == "Dry Coat"), ir => ir.TaskTypeCode, Ref => Ref.ReferenceCodeId, (ir, Ref) => new { ir, Ref })
                                                        join taskType in taskTypeCodes.ToList() on a.Ref.ReferenceCodeId equals taskType.ReferenceCodeId
                                                        select new
                                                        {
                                                            taskType.TaskSequence,
                                                        }).Distinct().ToList();
                        // Highest dry coat sequence, or the type's default when the list is empty,
                        // which is why the check below also tests Count.
                        var PrevTaskSequence = latestDCTaskSequenceList.Where(a => a.TaskSequence == latestDCTaskSequenceList.Max(y => y.TaskSequence)).Select(a=>a.TaskSequence).FirstOrDefault();

                            // Example: 3 coats give count 10; with no coating system it is 4.
                            count = 4 + 2 * noOfCoats;
                            if (PrevLatestData != null)
                            {
                                // When the latest completed task is the last dry coat task,
                                // previous progress is full.
                                if (latestDCTaskSequenceList.Count() > 0 && PrevLatestData.TaskSequence == PrevTaskSequence)
                                {
                                    item.PrevProgress = Convert.ToDecimal(100);
                                }
                                else
                                {
                                    // Compares with the highest sequence, because records is
                                    // sorted descending. If the highest task is directly after the
                                    // latest completed one, PrevProgress is left unchanged.
                                    if ((PrevLatestData.TaskSequence + 1) != records.Select(a => a.TaskSequence).FirstOrDefault())
                                    {
                                        var minLatestList = (from a in records.ToList()
                                                             group a by new { a.TaskSequence, a.CssClassCode } into a
                                                             select new
                                                             {
                                                                 a.Key.TaskSequence,
                                                                 a.Key.CssClassCode,
                                                                 InspectionProgress = a.Sum(y => y.InspectionProgress)
                                                             }).Where(y => y.InspectionProgress != 100).ToList();
                                        // Takes the lowest incomplete group. For example, with
                                        // sequence 3 completed, highest 6 and an incomplete group
                                        // at 4 summing 30, PrevProgress becomes 70.
                                        var minLatestData = minLatestList.Where(a => a.TaskSequence == minLatestList.Min(y => y.TaskSequence)).FirstOrDefault();
                                        if (minLatestData != null)
                                        {
                                            item.PrevProgress = Convert.ToDecimal(100 - minLatestData.InspectionProgress);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // No completed group exists, so previous progress is treated as
                                // full.
                                item.PrevProgress = Convert.ToDecimal(100);
                            }
                    }
                    else
                    {
                        // No inspection records: fixed default colour codes, full progress, both
                        // flags cleared and count left at 0.
                        item.CssClassCode = "c3c3c3";
                        item.InspectionProgress = Convert.ToDecimal(100);
                        item.PhotoObligatoryStatus = false;
                        item.ExclamationStatus = false;
                        item.PrevProgress = Convert.ToDecimal(100);
                        item.PrevTaskColor = "c3c3c3";
                        if (item.IsDeletedStatus == false && item.IsCancelledStatus == false)
                        {
                            item.IsEnabled = true;
                        }
                        else
                        {
                            item.IsEnabled = false;
                        }
                    }
                    // Receives the sorted records, or an empty list when the image has none.
                    item.NextInspectionList = GetNextInspectionListByLlvImageId(records, count, isFwc, isSpec, isSecDet);

                    // Convert.ToInt32 rounds the decimal to the nearest integer, so 99.6 also
                    // counts as 100 here.
                    if (item.CssClassCode == "333333" && System.Convert.ToInt32(item.InspectionProgress) == 100 && item.ExclamationStatus == false && item.PhotoObligatoryStatus == false)
                    {
                        item.isCheckBoxHidden = true;
                    }
                    else
                    {
                        item.isCheckBoxHidden = false;
                    }
                }

                var joinRecordsResult = joinRecords;
                // Only the first object's type decides. An empty list or a null type throws, which
                // the catch turns into null.
                if (joinRecords[0].LLVImageType.ToUpper().Equals("S"))
                {
                    int Max = joinRecords.Max(x => x.ZoneColumnSequence);
                     // Mutates each object in place, so joinRecords holds the same mirrored
                     // values. Sequences 0 to 4 become 4 to 0.
                     joinRecordsResult = joinRecords.Select(c => { c.ZoneColumnSequence = Max - c.ZoneColumnSequence; return c; }).ToList();
                }
                




                return joinRecordsResult;


            }
            catch (Exception ex)
            {
                // The exception is discarded, so callers cannot tell a failure from other causes
                // and must handle null.
                return null;
            }
        }

        #endregion




    }
}
