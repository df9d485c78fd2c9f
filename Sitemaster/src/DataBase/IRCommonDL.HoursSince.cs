/*
 * Finds the inspection records that came before a given inspection record and returns their
 * completion times, so the hours since them can be measured. A record with a positive id follows
 * its existing SM_IR_AC_DC links. Otherwise the code searches records of the previous task in the
 * task sequence and drops those already linked to a progressed record. Each record's date is
 * combined in memory with its start time and duration, and the earliest and latest of those times
 * are returned. Failures are logged through DBHelper and rethrown.
 */
using Sitemaster.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        public static List<DateTime> GetPreviousInspectionsDateForHoursSince(InspectionRecordBO sIR, long? hullmapId)
        {
            var taskTypeCodes = _connection.Table<SM_IR_TaskTypeCodes>().ToList();
            // CurrentIndex is the TaskSequence of the code whose ReferenceCodeId equals
            // sIR.TaskTypeCode, and the previous task is the one at the next lower sequence, so
            // sequence 3 looks for 2; PreviousTask is null when no code has that sequence.
            var CurrentIndex = taskTypeCodes.Where(info => (long)info.ReferenceCodeId == sIR.TaskTypeCode)
                                            .Select(info => info.TaskSequence)
                                            .FirstOrDefault();
            var PreviousTask = taskTypeCodes.Where(info => info.TaskSequence == (CurrentIndex - 1))
                                            .FirstOrDefault();
            var LastMaintenanceIRList = new List<SM_IR_InspectionRecords>();
            var previousInspections = new List<DateTime>();

            try
            {

                if (sIR.InspectionRecordsID > 0)
                {
                    // The record is treated as the DC side of a link, and the IRACID of each
                    // non-deleted link pointing at it becomes a candidate record.
                    var sInspectionProgressIds = _connection.Table<SM_IR_AC_DC>().Where(x => x.IRDCID == sIR.InspectionRecordsID && x.IsDeleted == false).Select(x => x.IRACID).ToList();

                    LastMaintenanceIRList = _connection.Table<SM_IR_InspectionRecords>().Where(IR => sInspectionProgressIds.Contains(IR.InspectionRecordsID) && (IR.IsDeleted) == false).OrderByDescending(x => x.InspectionRecordsID).ToList();

                }
                else if (PreviousTask != null)
                {
                    // The hull map filter matches either HullMapId or IRLLVImageId, and lets every
                    // record through when hullmapId is null or 0.
                    LastMaintenanceIRList = _connection.Table<SM_IR_InspectionRecords>().Where(IR => IR.TaskTypeCode == PreviousTask.ReferenceCodeId &&
                                                          IR.ProjectId == sIR.ProjectId && IR.WorkstepProgressed == true
                                                          && (IR.HullMapId == hullmapId ||
                                                          IR.IRLLVImageId == hullmapId ||
                                                          (hullmapId == null) ||
                                                          (hullmapId == (int)0)) &&
                                                          IR.SSISystemPositionId == sIR.SSISystemPositionId
                    && IR.IsDeleted == false).OrderByDescending(x => x.InspectionRecordsID).ToList();

                    // Candidates already linked to a DC record that is progressed and not deleted
                    // are excluded. For example, with candidates 10 and 11 and a link from 10 to
                    // progressed record 20, only 11 is kept.
                    var sInspRecordIds = LastMaintenanceIRList.Select(x => x.InspectionRecordsID).ToList();
                    var ACDCList = _connection.Table<SM_IR_AC_DC>().Where(x => sInspRecordIds.Contains(x.IRACID) && x.IsDeleted == false).ToList();
                    var DCIds = ACDCList.Select(x => x.IRDCID).ToList();
                    var DCIRList = _connection.Table<SM_IR_InspectionRecords>().Where(x => DCIds.Contains(x.InspectionRecordsID) && x.WorkstepProgressed == true && x.IsDeleted == false).ToList();
                    var ExcludeACIRIds = (from AC in ACDCList
                                          join IR in DCIRList on AC.IRDCID equals IR.InspectionRecordsID
                                          select AC.IRACID).ToList();

                    LastMaintenanceIRList = LastMaintenanceIRList.Where(info => ExcludeACIRIds.Contains(info.InspectionRecordsID) == false).ToList();

                }

                if (LastMaintenanceIRList != null)
                {
                    foreach (var IR in LastMaintenanceIRList)
                    {
                        if (LastMaintenanceIRList != null)
                        {
                            // A record missing a date or a start time keeps its stored
                            // InspectionDate as it is.
                            if (IR.InspectionDate != null && IR.StartTime != null)
                            {
                                DateTime dateInitiated = default(DateTime);
                                var datein = ((DateTime)IR.InspectionDate).Date;
                                dateInitiated = ((DateTime)IR.InspectionDate).Date;
                                if (IR.StartTime != null)
                                {
                                    // StartTime, Duration and InspectionDate are overwritten only
                                    // on the loaded objects, and nothing is written back in this
                                    // method.
                                    IR.StartTime = RemoveSeconds((TimeSpan)IR.StartTime);
                                    // The date is taken at midnight and the start time is added to
                                    // it. For example, a start of 08:15 plus a duration of 02:30
                                    // gives 10:45 on the inspection day.
                                    dateInitiated = datein + (TimeSpan)IR.StartTime;
                                }
                                // When NADuration is true, the duration is not added and the time
                                // stays at the start time.
                                if (IR.Duration != null && IR.NADuration == false)
                                {
                                    IR.Duration = RemoveSeconds((TimeSpan)IR.Duration);
                                    dateInitiated = dateInitiated + (TimeSpan)IR.Duration;
                                }
                                IR.InspectionDate = dateInitiated;
                            }
                        }
                    }

                    //Maximum date for Previous inspection and Minimum for next inspection to calculate the hour between inspections

                    if(LastMaintenanceIRList.Count > 1)
                    { 
                        // The list gets the earliest time first and the latest second; null dates
                        // are skipped by Min and Max on the nullable values.
                        previousInspections.Add((DateTime)LastMaintenanceIRList.OrderBy(x => x.InspectionDate).Select(y => y.InspectionDate).Min());
                        previousInspections.Add((DateTime)LastMaintenanceIRList.OrderBy(x => x.InspectionDate).Select(y => y.InspectionDate).Max());

                    }
                    else if (LastMaintenanceIRList.Count == 1)
                    {
                        // A single record gives one entry, or none if its date is null, and no
                        // records at all give an empty list.
                        if (LastMaintenanceIRList[0].InspectionDate != null)
                            previousInspections.Add((DateTime)LastMaintenanceIRList.OrderBy(x => x.InspectionDate).Select(y => y.InspectionDate).FirstOrDefault());
                    }

                    return previousInspections;

                }

            }
            catch (Exception ex)
            {
                // The error is logged with the OtherError status and then passed on to the caller.
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw (ex);
            }
            // This line is reached only when LastMaintenanceIRList is null.
            return null;

        }
    }
}
