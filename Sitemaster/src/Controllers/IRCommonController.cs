using System;
using System.Linq;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Controllers
{
    /// <summary>
    /// Look-ups the record screens share: task types, system and zone areas, completion and the
    /// hours since the previous work step.
    /// </summary>
    public class IRCommonController : BaseController
    {
        public IRCommonController(IUpdateScreen _updateScreen)
        {
            updateScreen = _updateScreen;
        }

        /// <summary>
        /// A record is complete when its timeline, duration and attendees are filled or marked
        /// not applicable.
        /// </summary>
        public static bool SetIRCompletedStatus(InspectionRecordBO inspectionRecord)
        {
            if (inspectionRecord.Attendees == null && !inspectionRecord.NAAttendees)
            {
                return false;
            }
            return IRCommonDL.CompleteStatusGeneral(inspectionRecord);
        }

        public SM_IR_TaskTypeCodes GetTaskType(long taskTypeCode)
        {
            return DBHelper.GetDBHelper().GetTaskType(taskTypeCode);
        }

        /// <summary>
        /// A hull zone's area is the system area split evenly over the position's zones.
        /// </summary>
        public SystemAreaBO GetHullSystemAndZoneArea(long projectId, long hullMapId)
        {
            var zone = DBHelper._connection.Table<SM_IR_HullMapImages>().Where(x => x.ProjectId == projectId && x.SharedHullMapId == hullMapId && x.IsDelete == false).FirstOrDefault();
            if (zone == null || zone.IRSysPosId == null)
            {
                return null;
            }
            decimal systemArea = IRCommonDL.GetAreaByOtherPosition(zone.IRSysPosId.Value);
            int zoneCount = DBHelper._connection.Table<SM_IR_HullMapImages>().Where(x => x.ProjectId == projectId && x.IRSysPosId == zone.IRSysPosId && x.HullDivisionNo == zone.HullDivisionNo && x.IsDelete == false && x.SplitCase == false).Count();
            return new SystemAreaBO { SystemArea = systemArea, ZoneArea = Math.Round(systemArea / (zoneCount == 0 ? 1 : zoneCount)) };
        }

        /// <summary>
        /// A tank zone's area is its percentage share of the system area.
        /// </summary>
        public SystemAreaBO GetTankSystemAndZoneArea(long llvImageId, long irSysPosId)
        {
            var tankZone = DBHelper._connection.Table<SM_TankData_LLV>().Where(x => x.LLVImageId == llvImageId && x.irsysposid == irSysPosId).FirstOrDefault();
            if (tankZone == null)
            {
                return null;
            }
            decimal systemArea = IRCommonDL.GetAreaByOtherPosition(irSysPosId);
            return new SystemAreaBO { SystemArea = systemArea, ZoneArea = tankZone.ZoneArea };
        }

        public SM_SS_SystemPositions GetOtherPosSystemAndZoneArea(long projectId, long irSysPosId)
        {
            return DBHelper._connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.IrSysPosId == irSysPosId && x.IsDeleted == false).FirstOrDefault();
        }

        /// <summary>
        /// The given percentage of an area, in whole m².
        /// </summary>
        public int GetZoneAreaOfActualExtent(decimal extentPercentage, decimal systemArea)
        {
            return Convert.ToInt32(Math.Round(systemArea * extentPercentage / 100, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// System and zone area of a hull zone, a tank zone (screenId is its LLV image) or, with no
        /// zone, the whole position.
        /// </summary>
        public SystemAreaBO GetSystemArea(long projectId, long screenId, long irSysPosId)
        {
            SystemAreaBO area = null;
            if (screenId != 0)
            {
                area = GetHullSystemAndZoneArea(projectId, screenId);
                if (area == null)
                {
                    area = GetTankSystemAndZoneArea(screenId, irSysPosId);
                    if (area != null)
                    {
                        area.ZoneArea = Math.Round(area.SystemArea * area.ZoneArea / 100);
                    }
                }
            }
            if (area == null)
            {
                decimal systemArea = IRCommonDL.GetAreaByOtherPosition(irSysPosId);
                area = new SystemAreaBO { SystemArea = systemArea, ZoneArea = systemArea };
            }
            return area;
        }

        /// <summary>
        /// Hours between the end of the previous work step and this record's start, e.g. "12:30";
        /// "N/A" when there is no previous step.
        /// </summary>
        public string CalculateHoursSince(int taskTypeCode, InspectionRecordBO inspectionRecord)
        {
            long? zoneId = inspectionRecord.HullMapId.GetValueOrDefault() != 0 ? inspectionRecord.HullMapId : inspectionRecord.IRLLVImageId;
            var previous = IRCommonDL.GetPreviousInspectionsDateForHoursSince(inspectionRecord, zoneId);
            if (previous == null || previous.Count == 0 || !inspectionRecord.InspectionDate.HasValue || !inspectionRecord.StartTime.HasValue)
            {
                return "N/A";
            }
            TimeSpan since = inspectionRecord.DateStartTimeSort - previous.Max();
            int hours = (int)Math.Floor(since.TotalHours);
            return string.Format("{0:00}:{1:00}", hours, Math.Abs(since.Minutes));
        }
    }
}
