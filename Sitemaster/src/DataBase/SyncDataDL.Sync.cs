using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Helpers of the inspection record and size sync.
    /// </summary>
    public partial class SyncDataDL : DBHelper
    {
        private SM_Mob_UserDetails sM_Mob_UserDetails;

        /// <summary>
        /// Records using a product that is no longer in the product master are logged as a data
        /// conflict. The list is returned as given.
        /// </summary>
        public List<SM_IR_InspectionRecords> CheckIfProductChanged(List<SM_IR_InspectionRecords> inspectionRecords, IUpdateScreen updateScreen)
        {
            var recordIds = inspectionRecords.Select(x => x.InspectionRecordsID).ToList();
            var productIds = _connection.Table<SM_MD_Products>().ToList().Select(x => x.ProductId).ToList();
            var changed = _connection.Table<SM_IR_ProductsInfo>().Where(x => recordIds.Contains(x.InspectionRecordId)).ToList()
                .Where(x => !productIds.Contains(x.Productid)).Select(x => x.InspectionRecordId).Distinct().ToList();
            if (changed.Count > 0)
            {
                TraceErrorLog(new Exception("CheckIfProductChanged"), inspectionRecords.First().ProjectId, string.Empty, IncompleteSyncStatus.DataConflict, changed);
            }
            return inspectionRecords;
        }

        /// <summary>
        /// Keeps the non-spec position of a web non-spec CCS record in step: deleted once no live
        /// record uses it, live again while one does.
        /// </summary>
        private void UpdateNonSpecCCSPosition(InspectionRecordBO inspection, long projectId)
        {
            var positions = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.IrSysPosId == inspection.SSISystemPositionId && x.NonSpecCcsPosition == (long?)1).ToList();
            bool inUse = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId && x.SSISystemPositionId == inspection.SSISystemPositionId && x.IsDeleted != true).Count() > 0;
            foreach (var position in positions)
            {
                if (position.IsDeleted == inUse)
                {
                    position.IsDeleted = !inUse;
                    _connection.Update(position);
                }
            }
        }

        /// <summary>
        /// What the device already holds for an API, sent with the size request: the project's
        /// phases, or the keys of the rows the API fills.
        /// </summary>
        public static List<object> GetAdditionalApiData(long projectId, string apiName)
        {
            if (apiName.Contains("GetHullMapImagesMobSync"))
                return _connection.Table<SM_IR_HullMapImages>().Where(x => x.ProjectId == projectId).ToList().Select(x => (object)x.HullMapId).Distinct().ToList();
            if (apiName.Contains("GetLLVTanksMobSync"))
                return _connection.Table<SM_TankData_LLV>().Where(x => x.ProjectId == projectId).ToList().Select(x => (object)x.LLVImageId).Distinct().ToList();
            if (apiName.Contains("GetTankDataForMobileHLV"))
                return _connection.Table<SM_IR_TankMapHLV>().Where(x => x.ProjectID == projectId).ToList().Select(x => (object)x.Id).ToList();
            if (apiName.Contains("GetAllFactorySiteMasterData"))
                return _connection.Table<SM_FactorySitesMaster>().ToList().Select(x => (object)x.SiteId).ToList();
            if (apiName.Contains("GetPhasesAndSubPhasesByProjectId"))
                return _connection.Table<SM_ProjectPhase>().Where(x => x.ProjectID == projectId).ToList().Cast<object>().ToList();
            if (apiName.Contains("GetAllSiteSpec_QualityVerification_RecoatTimeDetails"))
                return _connection.Table<SM_SS_QualityVerification>().ToList().Cast<object>().ToList();
            return new List<object>();
        }

        /// <summary>
        /// The latest changed phase row of the project, or null.
        /// </summary>
        public static SM_ProjectPhase ProjectPhaseDetailsMobile(long projectId)
        {
            return _connection.Table<SM_ProjectPhase>().Where(x => x.ProjectID == projectId && x.IsDeleted == false).ToList()
                .OrderByDescending(x => x.UpdateDate ?? x.CreateDate).FirstOrDefault();
        }

        /// <summary>
        /// The project's switch of the given kind (ProjectSwitchMasterEnum) as the last sync kept
        /// it, or null.
        /// </summary>
        public static Task<ProjectSwitchData> GetProjectSwitch(long projectId, int projectSwitchMasterId)
        {
            return Task.FromResult(_connection.Table<ProjectSwitchData>().Where(x => x.ProjectId == projectId && x.ProjectSwitchMasterId == projectSwitchMasterId).FirstOrDefault());
        }

        /// <summary>
        /// Keeps a project's switch from the server, one row per project and kind.
        /// </summary>
        public static void SaveProjectSwitch(ProjectSwitchData projectSwitch)
        {
            ProjectSwitchData stored = _connection.Table<ProjectSwitchData>().Where(x => x.ProjectId == projectSwitch.ProjectId && x.ProjectSwitchMasterId == projectSwitch.ProjectSwitchMasterId).FirstOrDefault();
            if (stored != null)
            {
                projectSwitch.Id = stored.Id;
                _connection.Update(projectSwitch);
            }
            else
            {
                _connection.Insert(projectSwitch);
            }
        }
    }
}
