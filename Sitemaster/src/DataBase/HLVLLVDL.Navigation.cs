using AutoMapper;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Look-ups of positional groups, positions and hull zones for the HLV/LLV screens.
    /// </summary>
    public partial class HLVLLVDL : DBHelper
    {
        /// <summary>
        /// The first live position of the project, or null when it has none.
        /// </summary>
        public static SystemPositionsBO GetSystemPositions(long projectID)
        {
            var position = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectID && x.IsDeleted == false).OrderBy(x => x.Id).FirstOrDefault();
            if (position == null)
                return null;
            return Mapper.Map<SM_SS_SystemPositions, SystemPositionsBO>(position);
        }

        /// <summary>
        /// The position with this IrSysPosId; a live row is preferred to a deleted one.
        /// </summary>
        public static SystemPositionsBO GetSystemPositionDetails(long projectID, long IrSysPosId)
        {
            var position = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectID && x.IrSysPosId == IrSysPosId).ToList()
                .OrderBy(x => x.IsDeleted).ThenByDescending(x => x.Id).FirstOrDefault();
            if (position == null)
                return null;
            return Mapper.Map<SM_SS_SystemPositions, SystemPositionsBO>(position);
        }

        public static List<SM_SS_SystemPositions> GetSystemAllPositionDetails(long sIrSysPosId)
        {
            return _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == sIrSysPosId).ToList();
        }

        /// <summary>
        /// Position name from its codes: Position, SubPosition1, SubPosition2 and the free text,
        /// joined by " > ". Without sub positions only the position is named; with the group the
        /// positional group comes first.
        /// </summary>
        public static string GetPositionName(long IrSysPosId, bool withSubPositions = true, bool withPositionalGroup = false)
        {
            var position = _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == IrSysPosId).ToList()
                .OrderBy(x => x.IsDeleted).ThenByDescending(x => x.Id).FirstOrDefault();
            if (position == null)
                return string.Empty;

            List<string> names = new List<string>();
            if (withPositionalGroup)
                names.Add(GetReferenceCodeValue(position.PositionalGroup));
            if (position.Position != null && position.Position > 0)
                names.Add(GetReferenceCodeValue(position.Position.Value));
            if (withSubPositions)
            {
                if (position.SubPosition1 != null)
                    names.Add(GetReferenceCodeValue(position.SubPosition1.Value));
                if (!string.IsNullOrEmpty(position.SubPosition2))
                    names.Add(position.SubPosition2);
                if (position.SubPosition1Freetext != null && position.SubPosition1Freetext != 0)
                {
                    var freeText = GetDBHelper().GetFreeText(position.SubPosition1Freetext.Value);
                    if (freeText != null)
                        names.Add(freeText.Value);
                }
            }
            return string.Join(" > ", names.Where(x => !string.IsNullOrEmpty(x)));
        }

        private static string GetReferenceCodeValue(long referenceCodeId)
        {
            var code = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCodeId == referenceCodeId).FirstOrDefault();
            return code == null ? string.Empty : code.Value;
        }

        /// <summary>
        /// "System / Zone" for a tank zone.
        /// </summary>
        public static string GetSystemPositionTanksZoneNames(long IRSysPosId, long LLVImageId)
        {
            string systemName = SystemNameForSyncDisplay(IRSysPosId);
            string zoneName = _connection.Table<SM_TankData_LLVImages>().Where(x => x.LLVImageId == LLVImageId).Select(x => x.ZoneName).FirstOrDefault();
            return systemName + " / " + zoneName;
        }

        /// <summary>
        /// The positional groups that hold positions of the project's latest site specs, one tab
        /// each, in reference sort order.
        /// </summary>
        public List<PositionalGroupTabsBO> GetPosGroupTabNames(long projectId)
        {
            var latestSiteSpecs = GetLatesttSiteSpecs(projectId);
            var groups = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && (x.MainCoatingSystemId != null || x.MinorCoatingSystemId != null || x.NonSpecAfpPosition == true)).ToList()
                .Where(x => latestSiteSpecs.Contains(x.SiteSpecId)).Select(x => x.PositionalGroup).Distinct().ToList();
            return groups.Where(x => GetDBHelper().GetReferenceCodesId(x) != null)
                .Select(x => new PositionalGroupTabsBO { PositionalGroup = x })
                .OrderBy(x => x.SortOrder).ToList();
        }

        /// <summary>
        /// Main positions of a group: positions without sub positions that have a main coating
        /// system. A deleted position stays while a live inspection record points at it.
        /// </summary>
        public static List<SM_SS_SystemPositions> HLVMainPosition(long projectId, long positionGroup)
        {
            var data = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId &&
                x.PositionalGroup == positionGroup && x.MainCoatingSystemId != null && x.Position != null).ToList()
                .Where(x => x.SubPosition1 == null && x.SubPosition2 == null && x.SubPosition1Freetext == null).ToList();

            foreach (var positionalDataItem in data.Where(x => x.IsDeleted).ToList())
            {
                var IrData = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId && x.SSISystemPositionId == positionalDataItem.IrSysPosId && x.IsDeleted == false && (x.NonSpecCCSFlag == null || x.NonSpecCCSFlag == false)).ToList();
                if (IrData.Count() == 0)
                {
                    data.Remove(positionalDataItem);
                }
            }
            return data;
        }

        /// <summary>
        /// The reference code of the task type after taskSequence.
        /// </summary>
        public SM_SYS_ReferenceCodes GetNextTaskType(long? taskSequence)
        {
            var taskType = GetTaskTypeRefCode(taskSequence.GetValueOrDefault() + 1);
            if (taskType == null)
                return null;
            return GetReferenceCodesId(taskType.ReferenceCodeId);
        }

        /// <summary>
        /// The reference code of the task type before taskSequence.
        /// </summary>
        public SM_SYS_ReferenceCodes GetPreviousTaskType(long? taskSequence)
        {
            var taskType = GetTaskTypeRefCode(taskSequence.GetValueOrDefault() - 1);
            if (taskType == null)
                return null;
            return GetReferenceCodesId(taskType.ReferenceCodeId);
        }

        /// <summary>
        /// This fucntion will return true if given id is actually APT ELSE RETURN FALSE
        /// </summary>
        public static bool GetIsAPT(long IRSysPosId)
        {
            SM_SS_SystemPositions systemPositionBO = _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == IRSysPosId).FirstOrDefault();
            if (systemPositionBO != null && systemPositionBO.Position != null && systemPositionBO.Position != 0 && DBHelper.GetDBHelper().GetReferenceCodesId(systemPositionBO.Position).ReferenceCode.ToUpper() == "SPAfP".ToUpper())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rule as GetCheckBoxEnabledStatus, for tank zones matched on HullMapId.
        /// </summary>
        public static List<BELRANIXTankLLVBO> GetCheckBoxEnabledStatusForTanks(List<BELRANIXTankLLVBO> lLVTankMaps, List<MultizoneBO> multizones)
        {
            List<SM_SYS_ReferenceCodes> commonSteps = GetNextInspectionListTanks(lLVTankMaps, multizones);
            foreach (var item in lLVTankMaps)
            {
                if (multizones.Count == 0)
                {
                    item.IsEnabled = true;
                }
                else
                {
                    item.IsEnabled = item.NextInspectionList != null && commonSteps.Any(step => item.NextInspectionList.Any(x => x.ReferenceCodeId == step.ReferenceCodeId));
                }
            }
            return lLVTankMaps;
        }

        /// <summary>
        /// Hull zones of the project (of one position when positionId is set) in the current hull
        /// division, each with its inspection state and next steps.
        /// </summary>
        public static List<HLVLLVHullMapBO> GetHullMapDetails(long projectid, long? positionId)
        {
            return GetHullZones(projectid, positionId.GetValueOrDefault(), false);
        }

        /// <summary>
        /// The hull zones for an inspection record's pictogram. For AFP the split zones take the
        /// place of the zones they split.
        /// </summary>
        public static List<HLVLLVHullMapBO> GetPictogramForIR(long projectid, long? positionId, bool IsAFP = false)
        {
            return GetHullZones(projectid, positionId.GetValueOrDefault(), IsAFP);
        }

        private static List<HLVLLVHullMapBO> GetHullZones(long projectId, long positionId, bool useSplitCase)
        {
            HullDivNo = IRCommonDL.GetHullDivisionNum();
            var images = _connection.Table<SM_IR_HullMapImages>().Where(x => x.ProjectId == projectId && x.HullDivisionNo == HullDivNo && x.IsDelete == false).ToList();
            if (positionId != 0)
            {
                images = images.Where(x => x.PoistionalGroupId == positionId).ToList();
            }
            var splitZoneIds = images.Where(x => x.SplitCase == true).Select(x => x.SharedHullMapId).Distinct().ToList();
            // One row per zone: the split row for AFP where one exists, else the plain row.
            var zones = images.Where(x => useSplitCase ? (x.SplitCase == true || !splitZoneIds.Contains(x.SharedHullMapId)) : x.SplitCase != true).ToList();

            var latestSiteSpecs = GetLatesttSiteSpecs(projectId);
            var positions = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.MainCoatingSystemId != null).ToList()
                .Where(x => latestSiteSpecs.Contains(x.SiteSpecId) && x.SubPosition1 == null && x.SubPosition2 == null && x.SubPosition1Freetext == null).ToList();
            var records = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId && x.IsDeleted != true && x.HullMapId != null).ToList();
            var taskTypes = _connection.Table<SM_IR_TaskTypeCodes>().ToList();

            List<HLVLLVHullMapBO> hullMaps = new List<HLVLLVHullMapBO>();
            foreach (var image in zones)
            {
                HLVLLVHullMapBO zone = Mapper.Map<SM_IR_HullMapImages, HLVLLVHullMapBO>(image);
                zone.AbrPhotoLabel = image.AbrphotoLabel;
                zone.IsSplitZone = splitZoneIds.Contains(image.SharedHullMapId);

                var position = positions.Where(x => x.Position == image.PoistionalGroupId).OrderBy(x => x.IsDeleted).ThenByDescending(x => x.Id).FirstOrDefault();
                if (position != null)
                {
                    zone.IRSysPosId = position.IrSysPosId;
                    zone.SiteSpecId = position.SiteSpecId;
                    zone.SSSysPosIsDeleted = position.IsDeleted;
                    zone.SSSysPosIsCancelled = position.IsCancelled == true;
                    zone.SysPosEstArea = position.SysPosEstArea;
                    zone.NonSpecAFPPosition = position.NonSpecAfpPosition == true;
                }
                else if (zone.IRSysPosId == null)
                {
                    zone.IRSysPosId = 0;
                }

                var zoneRecords = records.Where(x => x.HullMapId == image.SharedHullMapId && x.SSISystemPositionId == zone.IRSysPosId)
                    .Join(taskTypes, ir => ir.TaskTypeCode, taskType => (long?)taskType.ReferenceCodeId, (ir, taskType) => new { ir, taskType })
                    .OrderByDescending(x => x.taskType.TaskSequence).ToList();
                if (zoneRecords.Count > 0)
                {
                    var latestSequence = zoneRecords.Max(x => x.taskType.TaskSequence);
                    var latest = zoneRecords.Where(x => x.taskType.TaskSequence == latestSequence).ToList();
                    zone.CssClassCode = latest.First().taskType.CssClassCode;
                    zone.TaskSequence = latestSequence;
                    zone.TaskTypeCodeRefId = latest.First().taskType.ReferenceCodeId;
                    zone.InspectionProgress = latest.Sum(x => x.ir.InspectionProgress.GetValueOrDefault());
                    zone.ExclamationStatus = latest.Any(x => x.ir.ExclamationStatus == true);
                    zone.ObligatoryPhotoStatus = latest.Any(x => x.ir.PhotoObligatoryStatusMobile == true);

                    // The last step whose records add up to 100 is the previous step.
                    var completed = zoneRecords.GroupBy(x => x.taskType.TaskSequence)
                        .Where(g => g.Sum(x => x.ir.InspectionProgress.GetValueOrDefault()) == 100)
                        .OrderByDescending(g => g.Key).FirstOrDefault();
                    if (completed != null)
                    {
                        var previous = completed.First().taskType;
                        zone.PrevTaskSequence = previous.TaskSequence;
                        zone.PrevTaskTypeCodeRefId = previous.ReferenceCodeId;
                        zone.PrevTaskColor = previous.CssClassCode;
                        zone.PrevProgress = 100;
                    }
                    else
                    {
                        zone.PrevTaskColor = "c3c3c3";
                        zone.PrevProgress = 100 - zone.InspectionProgress.Value;
                    }
                }
                else
                {
                    zone.CssClassCode = "c3c3c3";
                    zone.InspectionProgress = 100;
                    zone.PrevTaskColor = "c3c3c3";
                    zone.PrevProgress = 100;
                }
                zone.IsEnabled = !(zone.SSSysPosIsDeleted || zone.SSSysPosIsCancelled);
                hullMaps.Add(zone);
            }

            if (hullMaps.Count > 0)
            {
                GetNextInspectionList(hullMaps, positionId, projectId);
            }
            return hullMaps.OrderBy(x => x.ZoneRowSequence).ThenBy(x => x.ZoneColumnSequence).ToList();
        }

        /// <summary>
        /// Marks the LOA and draught sub-phase (SPLDC of PHTIP) of the project as done.
        /// </summary>
        public static void SetLOADraught(long projectId)
        {
            long phaseId = RCDL.GetReferenceCodeList("PHTIP").FirstOrDefault().ReferenceCodeId;
            long subPhaseId = RCDL.GetReferenceCodeList("SPLDC").FirstOrDefault().ReferenceCodeId;
            var phase = _connection.Table<SM_ProjectPhase>().Where(x => x.PhaseID == phaseId && x.SubPhaseID == subPhaseId && x.ProjectID == projectId && x.IsDeleted != true).FirstOrDefault();
            if (phase == null)
            {
                _connection.Insert(new SM_ProjectPhase { ProjectID = projectId, PhaseID = phaseId, SubPhaseID = subPhaseId, Status = true, CreateDate = DateTime.Now });
            }
            else
            {
                phase.Status = true;
                phase.UpdateDate = DateTime.Now;
                _connection.Update(phase);
            }
        }

        /// <summary>
        /// The vessel data (length overall and draught) of the project, or null.
        /// </summary>
        public static SM_CDI_ProjectVessel GetLOAAndDraught(long projectId)
        {
            return _connection.Table<SM_CDI_ProjectVessel>().Where(x => x.ProjectId == projectId).FirstOrDefault();
        }

        /// <summary>
        /// True when every sub-phase of the phase that precedes TS in progress (CDI live, PHCDL:
        /// the TS start) is done for the project, so inspections may be created; the sub-phases of
        /// TS in progress are the ones the inspections themselves complete.
        /// </summary>
        public static bool GetInspectionStatus(long projectId)
        {
            var phase = RCDL.GetReferenceCodeByCode(RCDL.CDI_LIVE);
            if (phase == null)
                return true;
            return GetDBHelper().GetSubPhases(RCDL.CDI_LIVE).All(x => GetDBHelper().GetSubPhaseStatus(phase.ReferenceCodeId, x.ReferenceCodeId, projectId));
        }

        /// <summary>
        /// The highest upload id of the project's positions in the given site specs created on
        /// or after fromDate; 0 when there is none.
        /// </summary>
        public static long GetLocalHighestLowestValuesLastestFileId(long projectId, DateTime fromDate, List<long> latestSiteSpecIds)
        {
            var uploadIds = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId).ToList()
                .Where(x => latestSiteSpecIds.Contains(x.SiteSpecId) && x.CreatedDate >= fromDate).Select(x => x.LVUploadId.GetValueOrDefault()).ToList();
            return uploadIds.Count == 0 ? 0 : uploadIds.Max();
        }
    }
}
