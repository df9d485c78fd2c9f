using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Report status, discard and area updates of non-spec CCS positions.
    /// </summary>
    public partial class NSPCCSDL : DBHelper
    {
        /// <summary>
        /// True when the CCS report of the position is published.
        /// </summary>
        public bool GetCCReportStatusForSystemPositionDetails(long projectId, long IRSysPosId)
        {
            return _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.IrSysPosId == IRSysPosId && x.IsCCSReportPublished == true).Count() > 0;
        }

        /// <summary>
        /// When a new non-spec CCS record is discarded, its non-spec position goes too unless a
        /// live record still uses it. Returns true when the position was deleted.
        /// </summary>
        public bool DeleteSystemPositionOnIRDiscard(long IRSysPosId)
        {
            var systemPosition = _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == IRSysPosId && x.NonSpecCcsPosition == (long?)1 && x.IsDeleted == false).FirstOrDefault();
            if (systemPosition == null)
                return false;
            var irCount = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.SSISystemPositionId == (long?)IRSysPosId && x.IsDeleted == false).Count();
            if (irCount > 0)
                return false;
            systemPosition.IsDeleted = true;
            _connection.Update(systemPosition);
            UpdateFolderSyncTableNSPCCS_Delete(systemPosition.ProjectId, systemPosition.IrSysPosId, systemPosition.SiteSpecId);
            return true;
        }

        /// <summary>
        /// Non-spec inspections follow the same sub-phase rule as the others.
        /// </summary>
        public static bool GetInspectionStatusForNSPCCS(long projectid)
        {
            return HLVLLVDL.GetInspectionStatus(projectid);
        }

        /// <summary>
        /// Sets the estimated area of the non-spec position the survey was made on; the position,
        /// stored hidden when it was added, is shown from then on.
        /// </summary>
        public void UpdateSysptemPositionArea(long projectId, long positionId, long? IRSysPosId, decimal? nonSpecEstTotalArea, List<TaskMediaMappingBO> taskMedia)
        {
            var positions = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.IrSysPosId == IRSysPosId && x.NonSpecCcsPosition == (long?)1).ToList();
            foreach (var position in positions)
            {
                position.SysPosEstArea = nonSpecEstTotalArea;
                position.IsDeleted = false;
                _connection.Update(position);
            }
        }

        /// <summary>
        /// Marks the media folders of a deleted non-spec position as deleted.
        /// </summary>
        private void UpdateFolderSyncTableNSPCCS_Delete(long projectId, long IRSysPosId, long siteSpecId)
        {
            var folders = _connection.Table<SM_ML_FolderSync>().Where(x => x.ProjectId == projectId && x.IRSysPosId == IRSysPosId && x.SiteSpecId == siteSpecId).ToList();
            foreach (var folder in folders)
            {
                folder.IsDeleted = true;
                _connection.Update(folder);
            }
        }
    }
}
