/*
 * Read-only lookup helpers for inspection screens, each querying one or more local tables through
 * the shared static _connection and turning the rows into a display value or flag.
 * GetLogSequenceNumber does the main work: it ranks an inspection record among its non-deleted
 * peers by an effective timestamp and turns that rank into a three-digit sequence. The other
 * methods return a project's overall progress, a "current of total" site-spec label, a system name
 * joined with its tank name, and whether one project phase is complete.
 */
using AutoMapper;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using System;
using System.Linq;
using Microsoft.AppCenter.Analytics;
namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {
        #region Public Methods

        /// <summary>
        /// To fetch the overall progress value from DB based on the project inspection progress table
        /// </summary>
        public static decimal FetchProgressValue(long projectId)
        {
            try
            {
                // When the project has no progress row, FirstOrDefault on the selected decimals
                // yields 0.
                var list = _connection.Table<SM_IR_ProjectInspectionProgress>().Where((a) => a.ProjectId == projectId).ToList();
                if (list == null)
                {
                    return Convert.ToDecimal(0);
                }
                return list.Select(a => a.OverAllProgress).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// To fetch defect log sequence number
        /// </summary>
        public string GetLogSequenceNumber(long IRId, long SSISystemPositionId, long HullMapId = 0, long IRLLVImageId = 0)
        {
            try
            {
                // The peer records counted below are ranked against this record's effective
                // timestamp.
                var CurrentIRCreatedDateIR = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == IRId && x.IsDeleted != true).FirstOrDefault();
                // Effective timestamp is CreatedDate when InspectionDate is null, else the
                // inspection day's midnight plus StartTime and Duration hours and minutes; e.g.
                // start 09:30 and duration 01:15 give 10:45 on that day.
                var CurrentIRInspectionDate = CurrentIRCreatedDateIR.InspectionDate == null ? CurrentIRCreatedDateIR.CreatedDate.Value : CurrentIRCreatedDateIR.InspectionDate.Value.Date.AddHours(CurrentIRCreatedDateIR.StartTime == null ? 0 : CurrentIRCreatedDateIR.StartTime.Value.Hours).AddMinutes(CurrentIRCreatedDateIR.StartTime == null ? 0 : CurrentIRCreatedDateIR.StartTime.Value.Minutes).AddHours(CurrentIRCreatedDateIR.Duration == null ? 0 : CurrentIRCreatedDateIR.Duration.Value.Hours).AddMinutes(CurrentIRCreatedDateIR.Duration == null ? 0 : CurrentIRCreatedDateIR.Duration.Value.Minutes);
                int Count;

                // The scope is chosen by the first nonzero key: HullMapId, then IRLLVImageId, then
                // the whole system position. Secondary systems are the exception and are ordered
                // by CreatedDate alone.
                if (HullMapId != 0)
                {
                    // ToList pulls the matching rows into memory, and the timestamp comparison
                    // then runs on those rows.
                    Count = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.SSISystemPositionId == SSISystemPositionId && x.IsDeleted != true && x.HullMapId == HullMapId).ToList().Where(x => (x.InspectionDate == null ? x.CreatedDate.Value : x.InspectionDate.Value.Date.AddHours(x.StartTime == null ? 0 : x.StartTime.Value.Hours).AddMinutes(x.StartTime == null ? 0 : x.StartTime.Value.Minutes).AddHours(x.Duration == null ? 0 : x.Duration.Value.Hours).AddMinutes(x.Duration == null ? 0 : x.Duration.Value.Minutes)) < CurrentIRInspectionDate).Count();
                }
                else if (IRLLVImageId != 0)
                {
                    Count = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.SSISystemPositionId == SSISystemPositionId && x.IsDeleted != true && x.IRLLVImageId == IRLLVImageId).ToList().Where(x => (x.InspectionDate == null ? x.CreatedDate.Value : x.InspectionDate.Value.Date.AddHours(x.StartTime == null ? 0 : x.StartTime.Value.Hours).AddMinutes(x.StartTime == null ? 0 : x.StartTime.Value.Minutes).AddHours(x.Duration == null ? 0 : x.Duration.Value.Hours).AddMinutes(x.Duration == null ? 0 : x.Duration.Value.Minutes)) < CurrentIRInspectionDate).Count();
                }
                else if (!IRCommonDL.CheckIfSecondarySystemsByID(CurrentIRCreatedDateIR.SSISystemPositionId ?? 0))
                {
                    Count = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.SSISystemPositionId == SSISystemPositionId && x.IsDeleted != true).ToList().Where(x => (x.InspectionDate == null ? x.CreatedDate.Value : x.InspectionDate.Value.Date.AddHours(x.StartTime == null ? 0 : x.StartTime.Value.Hours).AddMinutes(x.StartTime == null ? 0 : x.StartTime.Value.Minutes).AddHours(x.Duration == null ? 0 : x.Duration.Value.Hours).AddMinutes(x.Duration == null ? 0 : x.Duration.Value.Minutes)) < CurrentIRInspectionDate).Count();
                }

                else
                {
                    Count = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.SSISystemPositionId == SSISystemPositionId && x.IsDeleted != true).ToList().Where(x => x.CreatedDate < CurrentIRCreatedDateIR.CreatedDate).Count();
                }

                // The record's rank is one more than the number of earlier peers; e.g. 4 earlier
                // records give "005". PadLeft never truncates, so 1000 or more shows all its
                // digits.
                return Convert.ToString(Count + 1).PadLeft(3, '0');
            }
            catch (Exception)
            {
                // Any failure, including no record found for IRId, falls back to the first
                // sequence number.
                return "001";
            }
        }

        public string GetSitespecName(long SiteSpecId)
        {
            var SiteMenu = _connection.Table<SM_SS_SiteSpecMenu>().Where(x => x.SiteSpecId == SiteSpecId).FirstOrDefault();
            // Produces a label such as "3 of 7" from the menu row for this site spec.
            return SiteMenu.CurrentNumber + " of " + SiteMenu.TotalNumber;
        }

        public static string SystemNameForSyncDisplay(long posId)
        {
            try
            {
                string name = string.Empty;

                var sys = _connection.Table<SM_SS_SystemPositions>().Where(a => a.IrSysPosId == posId).FirstOrDefault();
                var systempositon = Mapper.Map<SM_SS_SystemPositions, SystemPositionsBO>(sys);
                name = systempositon.SystemName;
                // The tank name is added only when the position has a No and a tank row matches
                // both the position id and that No.
                if (sys.No.HasValue)
                {
                    var tank = _connection.Table<SM_TankData_LLV>().Where(a => a.irsysposid == sys.IrSysPosId && a.No == sys.No).Select(tankname => tankname).FirstOrDefault();
                    if (tank != null)
                    {
                        string splitTankName = tank.TankName;
                        if (name != string.Empty)
                        {
                            // Example: system "Pump" and tank "T1" give "Pump T1 > " at this
                            // point.
                            name = name + " " + splitTankName + " > ";
                        }
                    }
                }
                if (name != string.Empty)
                {
                    // Trimming spaces and then '>' turns "Pump T1 > " into "Pump T1 ", so the
                    // space before the '>' stays.
                    name = name.TrimEnd(' ');
                    name = name.TrimEnd('>');

                }
                return name;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static bool CheckLOADraught(long projectId)
        {
            try
            {
                // Phase and sub-phase ids come from the first reference code listed for each code
                // string.
                long Sphaseid = RCDL.GetReferenceCodeList("PHTIP").FirstOrDefault().ReferenceCodeId;
                long SubPhaseid = RCDL.GetReferenceCodeList("SPLDC").FirstOrDefault().ReferenceCodeId;
                var project = _connection.Table<SM_ProjectPhase>().Where(x => x.PhaseID == Sphaseid && x.SubPhaseID == SubPhaseid && x.ProjectID == projectId && x.IsDeleted != true).FirstOrDefault();
                bool stat = false;
                // With no matching non-deleted phase row, the result stays false.
                if (project != null)
                    stat = project.Status;
                return stat;
            }
            catch (Exception e)
            {
                // Errors are logged as OtherError with zero and empty arguments and reported as
                // false rather than thrown.
                TraceErrorLog(e, 0, "", IncompleteSyncStatus.OtherError);
                return false;
            }
        }
        #endregion Public Methods
    }



}
