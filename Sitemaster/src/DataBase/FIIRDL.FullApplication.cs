/*
 * Finds the latest completion time of the final task for one system position in a project, or null
 * when no such time is known. It loads the project's progressed inspection records for that
 * position and resolves the position's coat count through HLVLLVDL. From that count it picks the
 * task type code whose records are examined. It then optionally narrows those records by zone and
 * by creation date. It builds an end time from each record's date, start time and duration, and
 * returns the greatest one. Records without an inspection date are marked NA and never win.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SQLite;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    public partial class FIIRDL : DBHelper
    {

        #region "FUNCTIONS"
        //This function is used to retrieve the data from the different tables involved, it requires the project id
        public static DateTime? RetrieveFullSystemApplicationData(long IRSysPosid, long projectid, List<Int64> zoneList, long inspectionRecordsId)
        {
            // Any failure from the queries or the HLVLLVDL lookups goes to the caller through the
            // catch below.
            try
            {
                //To create the records of table have fetched for the specific project
                List<SM_IR_InspectionRecords> progressedRecords = _connection.Table<SM_IR_InspectionRecords>().Where
                    (a => a.ProjectId == projectid &&
                        a.IsDeleted == false &&
                        a.WorkstepProgressed == true &&
                        (a.NonSpecCCSFlag == null || a.NonSpecCCSFlag == false) && a.SSISystemPositionId == IRSysPosid).ToList();

                // Only system positions that belong to one of these site specs, and that have a
                // main coating system, count toward the coat count.
                List<long> latestSiteSpeclist = HLVLLVDL.GetLatesttSiteSpecs(projectid);

                // If nothing matches, FirstOrDefault yields 0, and that 0 is what gets passed to
                // getNoOfCoats.
                long system_pos_id = _connection.Table<SM_SS_SystemPositions>().Where
                       (a => a.IrSysPosId == IRSysPosid
                          && a.IsDeleted == false
                          && latestSiteSpeclist.Contains(a.SiteSpecId)
                          && a.MainCoatingSystemId != null)
                      .Select(a => a.Id).ToList().FirstOrDefault();

                int no_of_coat = HLVLLVDL.getNoOfCoats(system_pos_id);
                int lastACReferenceTaskSequence = 0;
                long lastACReferenceTaskTypeCode = 0;
                List<InspectionDateList> InspectionDateList = new List<InspectionDateList>();

                // The task sequence grows by two per coat, so 3 coats give 4 + (6 - 1) = 9 and 1
                // coat gives 4 + 1 = 5.
                lastACReferenceTaskSequence = 4 + (2 * no_of_coat - 1);

                // If no task type has this sequence, the code stays 0 and only records with
                // TaskTypeCode 0 can match below.
                lastACReferenceTaskTypeCode = _connection.Table<SM_IR_TaskTypeCodes>().Where
                       (a => a.TaskSequence == lastACReferenceTaskSequence)
                      .Select(a => a.ReferenceCodeId).ToList().FirstOrDefault();

                // An id of 0 means no starting inspection record is given, so the records are not
                // filtered by creation date.
                if (inspectionRecordsId == 0)
                {
                    // A null or empty zone list means records from every zone are taken.
                    if (zoneList != null && zoneList.Count > 0)
                    {

                        // A record matches a zone if either its hull map id or its LLV image id
                        // equals the zone value. A record that matches several zone values is
                        // added once per match, which leaves the maximum unchanged.
                        foreach (Int64 rowMap in zoneList)
                        {
                            // End time is the date plus the summed Hours and Minutes parts of
                            // StartTime and Duration. For example, a start of 08:30 and a duration
                            // of 2:45 give 10 hours and 75 minutes, which is 11:15. A missing date
                            // gives today, flagged NA.
                            List<InspectionDateList> mapInspectionDates = new List<InspectionDateList>();

                            // Linq to obj is throwing error while using the various DB fields- so we fetch the values in a temp obj
                            mapInspectionDates = progressedRecords.Where(a => (a.HullMapId == rowMap || a.IRLLVImageId == rowMap)
                                                          && a.TaskTypeCode == lastACReferenceTaskTypeCode)
                                                    .Select(ir => new InspectionDateList
                                                    {
                                                        InspectionDate = ir.InspectionDate == null ? DateTime.Today.Date : ir.InspectionDate.Value.Date.AddHours(Convert.ToDouble((ir.StartTime == null ? 0 : ir.StartTime.Value.Hours) + (ir.Duration == null ? 0 : ir.Duration.Value.Hours))).AddMinutes(Convert.ToDouble((ir.StartTime == null ? 0 : ir.StartTime.Value.Minutes) + (ir.Duration == null ? 0 : ir.Duration.Value.Minutes))),
                                                        NAFlag = ir.InspectionDate == null ? true : false
                                                    }).ToList();

                            InspectionDateList.AddRange(mapInspectionDates);
                        }
                    }
                    else
                    {
                        // This builds the same end-time entries as the zone branch, but over all
                        // progressed records with the chosen task code.
                        InspectionDateList = progressedRecords.Where(a => a.TaskTypeCode == lastACReferenceTaskTypeCode)
                                                                .Select(ir => new InspectionDateList
                                                                {
                                                                    InspectionDate = ir.InspectionDate == null ? DateTime.Today.Date : ir.InspectionDate.Value.Date.AddHours(Convert.ToDouble((ir.StartTime == null ? 0 : ir.StartTime.Value.Hours) + (ir.Duration == null ? 0 : ir.Duration.Value.Hours))).AddMinutes(Convert.ToDouble((ir.StartTime == null ? 0 : ir.StartTime.Value.Minutes) + (ir.Duration == null ? 0 : ir.Duration.Value.Minutes))),
                                                                    NAFlag = ir.InspectionDate == null ? true : false
                                                                }).ToList();
                    }
                }
                else
                {
                    //fetch create date from the given inspection record
                    DateTime? createDate = _connection.Table<SM_IR_InspectionRecords>().Where(a => a.InspectionRecordsID == inspectionRecordsId).
                                         Select(a => a.CreatedDate).ToList().FirstOrDefault();

                    // A missing record or a null CreatedDate both fall back to today, which keeps
                    // only records created from midnight today onward.
                    if (createDate == null) createDate = DateTime.Today;

                    // This is the same zone handling as above, restricted to records created at or
                    // after createDate.
                    if (zoneList != null && zoneList.Count > 0)
                    {

                        foreach (Int64 rowMap in zoneList)
                        {
                            // Records whose CreatedDate is null fail the lifted >= comparison and
                            // are dropped.
                            List<InspectionDateList> mapInspectionDates = new List<InspectionDateList>();

                            // Linq to obj is throwing error while using the various DB fields- so we fetch the values in a temp obj
                            mapInspectionDates = progressedRecords.Where(a => (a.HullMapId == rowMap || a.IRLLVImageId == rowMap)
                                                    && a.TaskTypeCode == lastACReferenceTaskTypeCode
                                                    && a.CreatedDate >= createDate)
                                            .Select(ir => new InspectionDateList
                                            {
                                                InspectionDate = ir.InspectionDate == null ? DateTime.Today.Date : ir.InspectionDate.Value.Date.AddHours(Convert.ToDouble((ir.StartTime == null ? 0 : ir.StartTime.Value.Hours) + (ir.Duration == null ? 0 : ir.Duration.Value.Hours))).AddMinutes(Convert.ToDouble((ir.StartTime == null ? 0 : ir.StartTime.Value.Minutes) + (ir.Duration == null ? 0 : ir.Duration.Value.Minutes))),
                                                NAFlag = ir.InspectionDate == null ? true : false
                                            }).ToList();

                            InspectionDateList.AddRange(mapInspectionDates);
                        }
                    }
                    else
                    {
                        // This takes records from all zones created at or after createDate, with
                        // end times built the same way.
                        InspectionDateList = progressedRecords.Where(a => a.TaskTypeCode == lastACReferenceTaskTypeCode
                                                                                && a.CreatedDate >= createDate)
                                                                    .Select(ir => new InspectionDateList
                                                                    {
                                                                        InspectionDate = ir.InspectionDate == null ? DateTime.Today.Date : ir.InspectionDate.Value.Date.AddHours(Convert.ToDouble((ir.StartTime == null ? 0 : ir.StartTime.Value.Hours) + (ir.Duration == null ? 0 : ir.Duration.Value.Hours))).AddMinutes(Convert.ToDouble((ir.StartTime == null ? 0 : ir.StartTime.Value.Minutes) + (ir.Duration == null ? 0 : ir.Duration.Value.Minutes))),
                                                                        NAFlag = ir.InspectionDate == null ? true : false
                                                                    }).ToList();
                    }
                }

                // With no entries, or with only NA entries, there is no real date to report.
                if (InspectionDateList.Count() == InspectionDateList.Where(a => a.NAFlag == true).Count() || InspectionDateList.Count() == 0)
                {
                    return null;
                }
                else
                {
                    // The search is seeded with the first non-NA entry, which exists because the
                    // check above passed.
                    DateTime latestDate = InspectionDateList.First(a => a.NAFlag == false).InspectionDate;
                    for (int index = 0; index < InspectionDateList.Count(); index++)
                    {

                        // NA entries hold today's date as a placeholder and must not be compared.
                        if (InspectionDateList[index].NAFlag == false)
                        {
                            if (InspectionDateList[index].InspectionDate > latestDate)
                            {
                                latestDate = InspectionDateList[index].InspectionDate;
                            }
                        }
                    }
                    // This is the maximum end time over all non-NA entries, with its time of day
                    // included.
                    return latestDate;
                }

            }
            catch (Exception ex)
            {
                // The caught exception is rethrown unchanged to the caller.
                throw ex;
            }

        }
        #endregion

    }
}
