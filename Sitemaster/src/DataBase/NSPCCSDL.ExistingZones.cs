using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Extensions;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;

namespace Sitemaster.DataBase
{
    public partial class NSPCCSDL : DBHelper
    {

        private List<ZoneBO> ZonesAlreadyPresentForTanks(long projectId)
        {
            List<SM_SS_SystemPositions> lstSysPosInProject = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.IsDeleted == false).ToList();

            List<SM_IR_InspectionRecords> lstWorkSteps = _connection.Table<SM_IR_InspectionRecords>()
                .Where(x => x.ProjectId == projectId && x.IsDeleted == false).ToList();
            // Images are loaded for all projects; the join with this project's records narrows
            // them.
            List<SM_TankData_LLVImages> lstTankLLVImages = _connection
                .Table<SM_TankData_LLVImages>().ToList();

            var lstLatestSiteSpecIds = GetLatestSiteSpecIdsByProjectId(projectId);

            // Chains tank image, inspection record and system position. A null NonSpecAfpPosition
            // counts as a standard position. Positions outside the latest site specs are dropped,
            // and a null tank number becomes TankId 0.
            return lstTankLLVImages.Join(lstWorkSteps, y => y.LLVImageId, workStep => workStep.IRLLVImageId,
              (TankImage, IR) => new { TankImage, IR })
                        .Join(lstSysPosInProject.Where(sp => sp.NonSpecAfpPosition == false || !sp.NonSpecAfpPosition.HasValue), a => a.IR.SSISystemPositionId, SP => SP.IrSysPosId,
                        (a, SP) => new { a, SP })
                        .Where(a => lstLatestSiteSpecIds.Contains(a.SP.SiteSpecId))
                        .Select(a => new ZoneBO()
                        {
                            ZoneName = a.a.TankImage.ZoneName,
                            SharedHullMapID = a.a.TankImage.LLVImageId,
                            PositionId = a.SP.Position,
                            PositionalGroupID = a.SP.PositionalGroup,
                            TankId = a.SP.No.GetValueOrDefault()

                        }).Distinct().ToList();

        }

        /// <summary>
        /// True when the project has a live boot-top position for the SPBTP category or, lacking
        /// one, a deleted one with a progressed record; false otherwise.
        /// </summary>
        public bool CheckIfBoottopPresent(long projectId)
        {
            bool IsBoottopPreset = false;
            // Get Latest SiteSpecId with respect to selected project.
            var lstLatestSiteSpecIds = GetLatestSiteSpecIdsByProjectId(projectId);

            // Get list of System Positions for the selected project.
            List<SM_SS_SystemPositions> lstSystemPosition = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId).ToList();


            // If no active "SPBTP" reference code exists, FirstOrDefault yields 0, so only
            // positions whose Position is 0 will match.
            long refCodeBootTop = _connection.Table<SM_SYS_ReferenceCodes>().Where(c => c.IsDeleted == false && c.ReferenceCode == "SPBTP").Select(Refcodes => Refcodes.ReferenceCodeId).FirstOrDefault();

            List<SM_SS_SystemPositions> lstSPBootTop = lstSystemPosition.Where(x => x.Position == refCodeBootTop).OrderBy(x => x.IsDeleted).ToList();
            // Only the first boot-top position in the list decides the result: a live one when
            // there is one, else a deleted one, which counts only through its progressed records.
            if (lstSPBootTop.Count > 0)
            {
                if (lstSPBootTop[0].IsDeleted == true)
                {
                    long irSysPosId = lstSPBootTop[0].IrSysPosId;
                    // Records without the flag (null) count as standard; the query runs as SQL,
                    // where "!= 1" would drop them.
                    var IR = _connection.Table<SM_IR_InspectionRecords>().Where(ir => ir.SSISystemPositionId == irSysPosId && ir.IsDeleted == false && ir.WorkstepProgressed == true && (ir.NonSpecCCSFlag == null || ir.NonSpecCCSFlag == false))
                        .Select(ir => ir);
                    if (IR.Count() > 0)
                    {
                        IsBoottopPreset = true;
                    }
                    else
                    {
                        IsBoottopPreset = false;
                    }
                }
                else
                {
                    IsBoottopPreset = true;
                }

            }


            return IsBoottopPreset;
        }
    }
}
