/*
 * Builds zone lists for a project from the local SQLite tables. GetZones joins tank data rows to
 * their LLV images and shapes each match into a ZoneBO. GetZonesForHull does the same for hull map
 * images, but returns only the rotated hull maps that no qualifying inspection record uses yet.
 * Both methods read through the shared _connection. GetZonesForHull also stores the current hull
 * division number in HullDivNums before it filters images by it.
 */
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class NSPCCSDL : DBHelper
    {
        /// <summary>
        /// When the flag is set, zones come from every live tank row in the given positional group,
        /// leaving out the two positions looked up by code. Otherwise they come only from tank rows
        /// whose position equals referenceCodeId. Tank rows with no matching image are dropped by
        /// the inner joins.
        /// </summary>
        private List<ZoneBO> GetZones(long projectId, long? positionalGroupId, long referenceCodeId, bool isZonesOtherThanAftAndForePeak)
        {
            long aftReferenceCodeId = GetReferenceCodeIDByCodeName("SPAfP");
            long fptReferenceCodeId = GetReferenceCodeIDByCodeName("SPFPK");
            var zones = new List<ZoneBO>();
            // In the else branch this list only serves as an existence check: if no system
            // position row has this project and reference code, the branch yields no zones.
            List<SM_SS_SystemPositions> positions = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.Position == referenceCodeId).ToList();
            List<SM_TankData_LLVImages> tankImages = _connection.Table<SM_TankData_LLVImages>().ToList();
            List<SM_TankData_LLV> tankDatas = _connection.Table<SM_TankData_LLV>().Where(a => a.ProjectId == projectId && a.IsPMTMDeleted == false).ToList();
            if (isZonesOtherThanAftAndForePeak)
            {
                // This branch queries the table again instead of reusing tankDatas, so the
                // exclusions and the group filter run in the database query.
                zones = (from tankDataLLV in _connection.Table<SM_TankData_LLV>().Where(a => a.ProjectId == projectId && a.PositionId != aftReferenceCodeId && a.PositionId != fptReferenceCodeId && a.PositionGroupId == positionalGroupId && a.IsPMTMDeleted == false).ToList()
                         join TankImage in tankImages on tankDataLLV.LLVImageId equals TankImage.LLVImageId
                         select new ZoneBO { ZoneName = TankImage.ZoneName, SharedHullMapID = TankImage.LLVImageId, PositionId = tankDataLLV.PositionId > 0 ? tankDataLLV.PositionId : 0, PositionalGroupID = tankDataLLV.PositionGroupId, TankId = tankDataLLV.No.GetValueOrDefault() }).Distinct().ToList();
            }
            else
            {
                // Besides the project check, a row needs PositionId equal to referenceCodeId plus
                // at least one loaded position row with that code.
                zones = (from tankDataLLV in tankDatas.Where(a => a.ProjectId == projectId && positions.Any(x => x.ProjectId == projectId && x.Position == referenceCodeId && x.Position == a.PositionId)).ToList()
                         join TankImage in tankImages on tankDataLLV.LLVImageId equals TankImage.LLVImageId
                         select new ZoneBO { ZoneName = TankImage.ZoneName, SharedHullMapID = TankImage.LLVImageId, PositionId = tankDataLLV.PositionId > 0 ? tankDataLLV.PositionId : 0, PositionalGroupID = tankDataLLV.PositionGroupId, TankId = tankDataLLV.No.GetValueOrDefault() }).Distinct().ToList();
            }
            return zones;
        }

        /// <summary>
        /// Returns hull map zones of the current hull division that have a nonzero rotation angle
        /// and are not yet covered by a qualifying inspection record.
        /// </summary>
        private List<ZoneBO> GetZonesForHull(long projectId)
        {
            long refCodeBootTop = 0;
            bool isBootTopSelected = false;
            // This must run before the image query, because that query filters on HullDivNums.
            HullDivNums = IRCommonDL.GetHullDivisionNum();
            List<SM_SS_SystemPositions> positions = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId).ToList();
            List<SM_IR_InspectionRecords> inspectionRecords = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId && x.IsDeleted == false).ToList();
            List<SM_IR_HullMapImages> hullMapImages = _connection.Table<SM_IR_HullMapImages>().Where(x => x.ProjectId == projectId && x.IsDelete == false && x.HullDivisionNo == HullDivNums).ToList();
            var lstLatestSiteSpecIds = GetLatestSiteSpecIdsByProjectId(projectId);

            // If no live reference code matches, this is 0. Boot-top then stands for a position id
            // of 0.
            refCodeBootTop = _connection.Table<SM_SYS_ReferenceCodes>().Where(c => c.IsDeleted == false && c.ReferenceCode == "SPBTP")
                                     .Select(Refcodes => Refcodes.ReferenceCodeId).FirstOrDefault();

            if (positions.Where(a => a.IrSysPosId == refCodeBootTop).Count() > 0)
            {
                isBootTopSelected = true;
            }

            var zones = (from a in (from IR in inspectionRecords
                                    join IRHullMap in hullMapImages
                                    on IR.HullMapId equals IRHullMap.SharedHullMapId
                                    select new { IR, IRHullMap })
                                    join SP in positions.Where(p => p.NonSpecAfpPosition == false || !p.NonSpecAfpPosition.HasValue) on a.IR.SSISystemPositionId equals SP.IrSysPosId
                                    select new { a, SP }).Where(x =>
                                 {
                                     // Passes for positions other than boot-top, and for boot-top
                                     // positions unless the record has boot-top skipped.
                                     var criteria = ((x.SP.IrSysPosId != refCodeBootTop)||(!x.a.IR.IsBootTopSkipped.GetValueOrDefault(false) && isBootTopSelected)) == true ? true : false;

                                     if (criteria)
                                     {
                                         // A record with no SiteSpecId is checked as 0, so it
                                         // passes only if 0 is among the latest site spec ids.
                                         criteria = lstLatestSiteSpecIds.Contains(x.a.IR.SiteSpecId.GetValueOrDefault());
                                     }
                                     return criteria;
                                 }).Select(a => new ZoneBO
                                 {
                                     ZoneName = a.a.IRHullMap.ZoneName,
                                     SharedHullMapID = a.a.IRHullMap.SharedHullMapId,
                                     PositionId = a.a.IRHullMap.PoistionalGroupId,
                                     PositionalGroupID = null,
                                     TankId = 0
                                 }).Distinct().ToList();

            // A null RotationAngle counts as 0 and is excluded. Except then removes covered zones,
            // as matched by ZoneComparer, and also returns each remaining zone only once under
            // that comparer.
            return (from IRHullMap in hullMapImages
                    where IRHullMap.RotationAngle.GetValueOrDefault() != 0
                    select new ZoneBO
                    {
                        ZoneName = IRHullMap.ZoneName,
                        SharedHullMapID = IRHullMap.SharedHullMapId,
                        PositionId = IRHullMap.PoistionalGroupId,
                        PositionalGroupID = null,
                        TankId = 0
                    }).ToList().Except(zones, new ZoneComparer()).ToList();
        }
    }
}
