/*
 * Works out which hull-map zones and tanks can be selected together in a multi-zone selection, and
 * looks up system positions, task type codes and display names in the local tables.
 * GetCheckBoxEnabledStatus calls GetNextInspectionList, which gathers each selected zone's
 * next-inspection list and hands them to GetCommonSteps to intersect. The tank variant feeds the
 * same helper. GetSystemPositionZoneName refreshes the shared static HullDivNo before it filters
 * hull map images by that value, so the field holds whatever the last call read. The other methods
 * are single-table queries, mapped to business objects with AutoMapper where a BO is returned.
 */
using AutoMapper;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {

        /// <summary>
        /// Hull division number shared by all instances. GetSystemPositionZoneName overwrites it on
        /// every call and then filters hull map images by it.
        /// </summary>
        public static int HullDivNo;

        /// <summary>
        /// Sets IsEnabled on each passed hull map and returns the same list. With no zones
        /// selected, every non-split zone is enabled. Otherwise a zone is enabled only when its
        /// NextInspectionList shares a ReferenceCodeId with the steps common to all selected zones.
        /// Split zones always end up disabled.
        /// </summary>
        public static List<HLVLLVHullMapBO> GetCheckBoxEnabledStatus(List<HLVLLVHullMapBO> hLVLLVHullMaps, List<MultizoneBO> multizones)
        {
            List<SM_SYS_ReferenceCodes> commonSteps = GetNextInspectionList(hLVLLVHullMaps, multizones);

            foreach (var item in hLVLLVHullMaps)
            {
                if (multizones.Count == 0)
                {
                    item.IsEnabled = true;
                    if (item.IsSplitZone)
                        item.IsEnabled = false;
                }
                else
                {
                    item.IsEnabled = false;
                    foreach (var nextstep in commonSteps)
                    {
                        if (item.NextInspectionList != null)
                        {
                            // For example, with common steps {7}, a list holding codes 7 and 9
                            // enables the zone, while a list holding only 9 leaves it disabled.
                            if (item.NextInspectionList.Where(x => x.ReferenceCodeId == nextstep.ReferenceCodeId).ToList().Count > 0)
                            {
                                item.IsEnabled = true;
                                if (item.IsSplitZone)
                                    item.IsEnabled = false;
                            }
                        }
                    }
                }
            }
            return hLVLLVHullMaps;
        }

        public static List<SM_SYS_ReferenceCodes> GetNextInspectionListTanks(List<BELRANIXTankLLVBO> _lLVTanks, List<MultizoneBO> multizoneBOs)
        {
            // Each selected zone is matched to the first tank whose HullMapId equals its ZoneId.
            return GetCommonSteps(multizoneBOs.Select(zone => _lLVTanks.Where(x => x.HullMapId == zone.ZoneId).FirstOrDefault().NextInspectionList));
        }
        public static List<SM_SYS_ReferenceCodes> GetNextInspectionList(List<HLVLLVHullMapBO> hLVLLVHullMaps, List<MultizoneBO> multizones)
        {
            // Zones are matched on SharedHullMapId, not on the hull map's own id.
            return GetCommonSteps(multizones.Select(zone => hLVLLVHullMaps.Where(x => x.SharedHullMapId == zone.ZoneId).FirstOrDefault().NextInspectionList));
        }

        /// <summary>
        /// The first zone with a list seeds the running set; every later zone intersects it. For
        /// example, {1,2} then {3} gives {}, and a following {3,4} keeps {}.
        /// </summary>
        private static List<SM_SYS_ReferenceCodes> GetCommonSteps(IEnumerable<List<SM_SYS_ReferenceCodes>> zoneSteps)
        {
            List<SM_SYS_ReferenceCodes> commonSteps = new List<SM_SYS_ReferenceCodes>();
            bool isSeeded = false;
            foreach (var nextInspectionList in zoneSteps)
            {
                if (!isSeeded)
                {
                    // Null lists before the first non-null one are skipped, so input that is empty
                    // or all null returns an empty list.
                    if (nextInspectionList != null)
                    {
                        commonSteps = nextInspectionList.ToList();
                        isSeeded = true;
                    }
                }
                else
                    commonSteps = commonSteps.Intersect(nextInspectionList ?? Enumerable.Empty<SM_SYS_ReferenceCodes>(), new ListComparer()).ToList();
            }
            return commonSteps;
        }

        public static List<SystemPositionsBO> GetOtherPositions(long ProjectId, long PositionalGroupId)
        {
            List<SM_SS_SystemPositions> sM_SS_SystemPositions = HLVOtherPosition(ProjectId, PositionalGroupId);
            var systemsIRSysPosIds = sM_SS_SystemPositions.Select(y => y.IrSysPosId).ToList();
            var IRData = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == ProjectId && systemsIRSysPosIds.Contains((long)x.SSISystemPositionId) &&
            x.IsDeleted != true).ToList();
            List<long> DeletedSystems = sM_SS_SystemPositions.Where(x => x.IsDeleted).Select(y => y.IrSysPosId).ToList();

            List<long> CancelledSystems = sM_SS_SystemPositions.Where(x => x.IsCancelled == true).Select(y => y.IrSysPosId).ToList();

            List<long?> DeletedSystemsIrs = IRData.Where(x => !systemsIRSysPosIds.Contains((long)x.SSISystemPositionId)).Select(y => y.SSISystemPositionId).ToList();

            List<long?> CancelledSystemsIrs = IRData.Where(x => x.InspectionComplete == true && x.IsDeleted != true).Select(y => y.SSISystemPositionId).ToList();

            // Only positions not flagged IsDeleted are mapped and returned; cancelled positions
            // stay in.
            return Mapper.Map<List<SM_SS_SystemPositions>, List<SystemPositionsBO>>(
                sM_SS_SystemPositions.Where(x => !x.IsDeleted)
                .ToList());
        }

        public static List<SystemPositionsBO> GetOtherPosition(long ProjectId, long IrSysPosId)
        {
            // Only positions that have a main coating system are returned.
            List<SM_SS_SystemPositions> sM_SS_SystemPositions = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == ProjectId && x.IrSysPosId == IrSysPosId && x.MainCoatingSystemId != null).ToList();
            return Mapper.Map<List<SM_SS_SystemPositions>, List<SystemPositionsBO>>(sM_SS_SystemPositions);

        }

        public static SM_IR_TaskTypeCodes GetTaskTypeRefCode(long TaskSequence)
        {
            // Returns null when no code has that sequence.
            return _connection.Table<SM_IR_TaskTypeCodes>().Where(x => x.TaskSequence == TaskSequence).FirstOrDefault();
        }

        public static SM_IR_TaskTypeCodes GetTaskTypeDetails(long TaskTypeCode)
        {
            return _connection.Table<SM_IR_TaskTypeCodes>().Where(x => x.ReferenceCodeId == TaskTypeCode).FirstOrDefault();
        }

        /// <summary>
        /// Builds "SystemName / ZoneName". Without an IRSysPosId the system part is empty, giving "
        /// / Zone". When hullMapId is null or 0, the system name is returned alone with no
        /// separator.
        /// </summary>
        public string GetSystemPositionZoneName(long? IRSysPosId,long? hullMapId, long TaskTypeId = 0)
        {
            HullDivNo = IRCommonDL.GetHullDivisionNum();
            SM_SS_SystemPositions dbSelectedPosition;
            SystemPositionsBO systemPositionsBO = null;
            string SystemPositionZoneName = "";
            if (IRSysPosId.HasValue)
            {
                dbSelectedPosition = _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == IRSysPosId).FirstOrDefault();
                systemPositionsBO = Mapper.Map<SM_SS_SystemPositions, SystemPositionsBO>(dbSelectedPosition);

                SystemPositionZoneName = systemPositionsBO.SystemName;
            }

            if (hullMapId != 0 && hullMapId.HasValue)
            {
                string ZoneName = string.Empty;
                // When a position was loaded, images are also limited to that position's project.
                var zoneNames = systemPositionsBO == null
                    ? _connection.Table<SM_IR_HullMapImages>().Where(x => x.SharedHullMapId == hullMapId && x.HullDivisionNo == HullDivNo).ToList()
                    : _connection.Table<SM_IR_HullMapImages>().Where(x => x.SharedHullMapId == hullMapId && x.ProjectId == systemPositionsBO.ProjectId && x.HullDivisionNo == HullDivNo).ToList();
                // Several images for one zone are split variants. If the reference code for
                // TaskTypeId is AFPSR, compared without regard to case, the split-case image is
                // used; any other code takes the non-split image. With TaskTypeId 0 the zone name
                // stays empty, giving for example "A / ".
                if (zoneNames.Count > 1)
                {
                    if (TaskTypeId != 0)
                    {
                        if (GetDBHelper().GetReferenceCodesId(TaskTypeId).ReferenceCode.ToUpper().Equals("AFPSR".ToUpper()))
                        {
                            ZoneName = zoneNames.Where(x => x.SplitCase == true).FirstOrDefault().ZoneName;
                        }
                        else
                        {
                            ZoneName = zoneNames.Where(x => x.SplitCase == false).FirstOrDefault().ZoneName;
                        }
                    }
                }
                else if (zoneNames != null && zoneNames.Count > 0)
                {
                    // A single image is used as is; no images leave ZoneName empty, so a system
                    // "A" gives "A / ".
                    ZoneName = zoneNames.FirstOrDefault().ZoneName;
                }
                SystemPositionZoneName = SystemPositionZoneName + " / " + ZoneName;
            }
            return SystemPositionZoneName;
        }

        public static SM_SS_SystemPositions GetPositionDetails(long projectID, long PositionId)
        {
            // Matches on the Position number within the project and returns null when there is no
            // match.
            return _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectID && x.Position == PositionId).FirstOrDefault();
        }
    }
}
