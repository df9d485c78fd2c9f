/*
 * Finds the task type one step before the given one in task sequence, then reads that earlier
 * task's inspection records from the shared SQLite connection to work out when it ended.
 * GetPreviousInspectionsDateFinal takes the single latest matching record and returns its date
 * plus start time, plus duration unless NADuration is set. GetPreviousACInspectionDate applies the
 * same arithmetic to every progressed, non-deleted record and returns the earliest and latest end
 * times. In both, a hullmapId of null or zero waives the zone filter. GetMultiZoneData builds one
 * zone entry from a single record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Sitemaster.Models;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        public static DateTime? GetPreviousInspectionsDateFinal(long? TaskTypeCode, long ProjectId, long? hullmapId, long? PositionId)
        {
            var lstTaskTypes = DBHelper._connection.Table<SM_IR_TaskTypeCodes>().ToList();
            // An unknown TaskTypeCode yields the default 0, so the lookup below then searches for
            // sequence -1.
            int CurrentIndex = lstTaskTypes.Where(T => T.ReferenceCodeId == TaskTypeCode).Select(T => T.TaskSequence).FirstOrDefault();
            // With no task type one sequence step earlier there is no previous date.
            var prevTask = lstTaskTypes.Where(T => T.TaskSequence == CurrentIndex - 1).FirstOrDefault();
            if (prevTask == null)
                return null;

            // hullmapId may match either HullMapId or IRLLVImageId. The in-memory sorts are
            // stable, so the descending record ID order acts as the final tie-breaker after date,
            // start time and duration.
            var lastIR = (from IR in DBHelper._connection.Table<SM_IR_InspectionRecords>()
                          where (IR.TaskTypeCode == prevTask.ReferenceCodeId && IR.ProjectId == ProjectId && (IR.HullMapId == hullmapId || IR.IRLLVImageId == hullmapId || hullmapId == null || hullmapId == (long?)0)
                            && IR.SSISystemPositionId == PositionId)
                          select IR).OrderByDescending(x => x.InspectionRecordsID).ToList()
                          .OrderByDescending(x => x.InspectionDate)
                          .ThenByDescending(y => y.StartTime)
                          .ThenByDescending(z => z.Duration)
                          .FirstOrDefault();

            // Null dates sort last in a descending order, so a null date here means no matching
            // record has a date.
            if (lastIR != null && lastIR.InspectionDate != null)
            {
                // With NADuration set, the end time is the date plus the start time only. For
                // example, a date of 5 March with StartTime 08:15 gives 5 March 08:15.
                if (lastIR.NADuration)
                {

                    DateTime LastInspectionDateTime = new DateTime();
                    var time = lastIR.InspectionDate.Value.Date;
                    LastInspectionDateTime = lastIR.InspectionDate.Value.Date;
                    if (lastIR.StartTime != null)
                        LastInspectionDateTime = time + lastIR.StartTime ?? default(DateTime);

                    return LastInspectionDateTime;
                }
                else
                {

                    DateTime LastInspectionDateTime = new DateTime();
                    var time = lastIR.InspectionDate.Value.Date;
                    LastInspectionDateTime = lastIR.InspectionDate.Value.Date;
                    if (lastIR.StartTime != null)
                        LastInspectionDateTime = time + lastIR.StartTime ?? default(DateTime);
                    // For example, a start of 08:15 with a Duration of 1:30 gives 09:45.
                    if (lastIR.Duration != null)
                        LastInspectionDateTime = LastInspectionDateTime.Add(lastIR.Duration.Value);

                    return LastInspectionDateTime;
                }

            }
            return null;
        }

        public static List<DateTime> GetPreviousACInspectionDate(long? TaskTypeCode, long ProjectId, long? hullmapId, long? PositionId)
        {
            try
            {
                List<DateTime> result = new List<DateTime>();
                var lstTaskTypes = DBHelper._connection.Table<SM_IR_TaskTypeCodes>().ToList();
                int CurrentIndex = lstTaskTypes.Where(T => T.ReferenceCodeId == TaskTypeCode).Select(T => T.TaskSequence).FirstOrDefault();
                var prevTask = lstTaskTypes.Where(T => T.TaskSequence == CurrentIndex - 1).FirstOrDefault();
                if (prevTask == null)
                    return null;

                // Unlike the single-date lookup, this one counts only records with
                // WorkstepProgressed set and IsDeleted false.
                var IRList = (from IR in DBHelper._connection.Table<SM_IR_InspectionRecords>()
                              where IR.TaskTypeCode == prevTask.ReferenceCodeId && IR.ProjectId == ProjectId && (IR.HullMapId == hullmapId || IR.IRLLVImageId == hullmapId || hullmapId == null || hullmapId == 0) && IR.SSISystemPositionId == PositionId && IR.WorkstepProgressed == true && IR.IsDeleted == false
                              select IR).ToList();



                if (IRList.Any(x => x.InspectionDate != null))
                {
                    foreach (var output in IRList)
                    {
                        if (output.InspectionDate != null)
                        {
                            // A record with a date but no start time keeps its stored
                            // InspectionDate unchanged, including any time part.
                            if (output.StartTime != null)
                            {
                                DateTime LastInspectionDateTime = new DateTime();
                                var time = output.InspectionDate.Value.Date;
                                LastInspectionDateTime = output.InspectionDate.Value.Date;
                                if (output.StartTime != null)
                                {
                                    // StartTime and Duration are overwritten on the in-memory
                                    // records only; this method writes nothing back to the table.
                                    output.StartTime = RemoveSeconds(output.StartTime.Value);
                                    LastInspectionDateTime = time + output.StartTime ?? default(DateTime);
                                }
                                if (output.Duration != null && output.NADuration != true)
                                {
                                    output.Duration = RemoveSeconds(output.Duration.Value);
                                    LastInspectionDateTime = LastInspectionDateTime + output.Duration.Value;
                                }
                                // InspectionDate is replaced with the computed end time, so the
                                // Min and Max below compare end times.
                                output.InspectionDate = LastInspectionDateTime;
                            }
                        }
                    }
                    // The result holds the earliest and latest times, or a single time for one
                    // record. With no dated record the result is null.
                    if (IRList.Count > 1)
                    {
                        // Min and Max over nullable dates skip nulls. For example, end times of
                        // 09:45 and 14:00 give the list [09:45, 14:00].
                        result.Add(IRList.OrderBy(x => x.InspectionDate).Select(y => y.InspectionDate).Min().Value);
                        result.Add(IRList.OrderBy(x => x.InspectionDate).Select(y => y.InspectionDate).Max().Value);
                    }
                    else
                    {
                        // The Any check above ensures that this single record has a date, so Value
                        // is set.
                        result.Add(IRList.OrderBy(x => x.InspectionDate).Select(y => y.InspectionDate).FirstOrDefault().Value);
                    }
                    return result;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return null;
        }

        public Sitemaster.Models.BusinessModel.MultizoneBO GetMultiZoneData(long id, bool isActive, bool isHull)
        {
            // HullMapId is used for hull zones and IRLLVImageId otherwise. Value throws if the
            // record is missing or the chosen id is null.
            var IRRecord = _connection.Table<SM_IR_InspectionRecords>().Where(w => w.InspectionRecordsID == id).FirstOrDefault();
            return new Models.BusinessModel.MultizoneBO()
            {
                ZoneId = isHull ? IRRecord.HullMapId.Value : IRRecord.IRLLVImageId.Value,
                Active = isActive,
                InspectionRecordId = id
            };
        }
    }
}
