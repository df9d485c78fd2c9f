/*
 * Looks up tank data for a hull position group and removes conflicting inspection records for a
 * project. GetTankName filters the project's undeleted, unmerged, named tank map rows for the
 * group and takes the first one. It fills a TankPositionBO with that row's name, or, for the SPGBT
 * group, with after-peak or fore-peak flags. GetPositionalGroup reads one system position's group.
 * CheckConflictsIR joins the latest site-spec system positions in the SPGHU group to the project's
 * inspection records and deletes each match as a system conflict.
 */
using AutoMapper;
using SQLite;
using SQLiteNetExtensions.Extensions;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {
        public TankPositionBO GetTankName(long projectId, long posGrpId, long systemId)
        {
            TankPositionBO tankposition = new TankPositionBO();
            // These two peak position ids are used below to keep the tank name off after-peak and
            // fore-peak positions.
            long AfterPeakPositionId = RCDL.GetReferenceCodeByCode("SPAfP").ReferenceCodeId;
            long ForePeakPositionId = RCDL.GetReferenceCodeByCode("SPFPK").ReferenceCodeId;
            var refCode = RCDL.GetReferenceCodeObject(posGrpId).ReferenceCode;
            // Rows with an empty or null name, or marked merged, are left out, so an empty result
            // returns a TankPositionBO with nothing set.
            var tankList = _connection.Table<SM_IR_TankMapHLV>().Where(x => x.ProjectID == projectId
            && x.PositionGroupId == (long?)posGrpId
            && x.IsDeleted == false
            && (!(x.TankName == string.Empty || x.TankName == null || x.Merged == true))).ToList();

            if (tankList.Any())
            {
                var tankListData = tankList.FirstOrDefault(y => y.ProjectID == projectId && y.PositionGroupId == posGrpId);
                if (tankListData != null)
                {
                    // Peak tanks get no name here; for the SPGBT group they are flagged in the
                    // branch below instead.
                    if (tankListData.PositionId != AfterPeakPositionId && tankListData.PositionId != ForePeakPositionId)
                        tankposition.TankName = tankListData.TankName;
                    if (refCode.Equals("SPGBT"))
                    {
                        var aftForeList = GetAftPeak_ForePeak(projectId);
                        var AfterPeakPnt = aftForeList.Where(x => x.IsAPT == true).Select(x => x.Position).ToList();
                        var ForePeakPnt = aftForeList.Where(x => x.IsFPT == true).Select(x => x.Position).ToList();
                        if (AfterPeakPnt.Count() > 0)
                        {
                            // Only the first after-peak position is compared, so a tank on any
                            // later after-peak position stays unflagged.
                            if (tankListData.PositionId == AfterPeakPnt.FirstOrDefault())
                            {
                                tankposition.IsAPT = true;
                                tankposition.APTPositionId = AfterPeakPnt.FirstOrDefault();
                            }
                        }
                        if (ForePeakPnt.Count() > 0)
                        {
                            if (tankListData.PositionId == ForePeakPnt.FirstOrDefault())
                            {
                                tankposition.IsFPT = true;
                                tankposition.FPTPositionId = ForePeakPnt.FirstOrDefault();
                            }
                        }
                    }
                }
            }

            return tankposition;
        }
        public long GetPositionalGroup(long irSysPosId)
        {
            var query = _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == irSysPosId).FirstOrDefault();
            if (query != null)
                return query.PositionalGroup;
            // 0 is returned when no system position has this id.
            return 0;
        }
        public void CheckConflictsIR(long projectId)
        {
            IRCommonDL IRDL = new IRCommonDL();
            var latestSiteSpecId = IRDL.GetLatestSiteSpecIdsByProjectId(projectId);

            var lstSysPosList = _connection.Table<SM_SS_SystemPositions>().Where(x => latestSiteSpecId.Contains(x.SiteSpecId) && x.IsDeleted == false).ToList();
            var HLVLLVCode = _connection.Table<SM_SYS_ReferenceCodes>().Where(y => y.ReferenceCode == ReferenceCodesEnum.SPGHU && y.IsDeleted == false).ToList();
            var irList = _connection.Table<SM_IR_InspectionRecords>().Where(z => z.IsDeleted == false && z.ProjectId == projectId).ToList();

            // Keeps only records whose system position has a Position and which carry a HullMapId;
            // records on positions in other positional groups are not touched.
            var irDataWithHLVLL = ((lstSysPosList.Join(HLVLLVCode,
                         sysPos => sysPos.PositionalGroup,
                         sysref => sysref.ReferenceCodeId,
                         (sysPos, sysref) => new { sysPos, sysref })).Join(
                         irList,
                         x => (long?)x.sysPos.IrSysPosId,
                         irDetails => irDetails.SSISystemPositionId,
                         (x, irDetails) => new { x, irDetails }).Where(z => z.x.sysPos.Position != null && z.irDetails.HullMapId != null)
                         .Select(z => z.irDetails)).ToList();

            if (irDataWithHLVLL != null)
            {
                foreach (var item in irDataWithHLVLL)
                {
                    // Each record is mapped to the business object before deletion, and the
                    // conflict type is passed as an int.
                    var irDetails = Mapper.Map<InspectionRecordBO>(item);
                    IRDL.DeleteIR(irDetails, (int)ConflictType.SystemConflict);

                }
            }
        }

    }
}
