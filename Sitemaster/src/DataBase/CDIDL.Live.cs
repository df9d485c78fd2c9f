/*
 * Reads a project's CDI live data from the local tables into CDILiveBO through AutoMapper. It also
 * builds the CDI dropdown lists from the reference codes and the competitor table, and works out
 * the signed-in user's role. FetchCDIDetails gives the screens a section for every part, using an
 * empty BO that carries only the project id where no row exists. GetMobileDataForSync collects
 * only rows the device has changed (Sync 0) and returns null when nothing is pending.
 * UpdateHistoryProduct matches products by ProductId, inserting or updating each one and marking
 * stored products that are no longer listed as deleted.
 */
using AutoMapper;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// The CDI live data of a project (vessel, schedule, history of the last AF application, CA
    /// extra tasks), its dropdown lists and the user's role.
    /// </summary>
    public partial class CDIDL : DBHelper
    {
        /// <summary>
        /// Reference categories of the CDI dropdowns.
        /// </summary>
        private const string DockingNewBuildingCategory = "DockingNewBuilding";
        private const string LastAFSupplierCategory = "LastAFSupplier";

        /// <summary>
        /// How many years back the "year of last full blast" list goes.
        /// </summary>
        private const int YearsOfLastBlastCount = 30;

        /// <summary>
        /// Role of the signed-in user in the project, from the person role of their membership:
        /// CALCA is LCA, TSTSM is TSM, CACCA is CoCA; anything else is Others.
        /// </summary>
        public static CurrentUserRole FetchCurrentUserRole(long projectId)
        {
            var member = GetDBHelper().GetCurrentUserDetails(projectId);
            if (member == null || member.PersonRoleId == null)
                return CurrentUserRole.Others;
            var role = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCodeId == member.PersonRoleId).FirstOrDefault();
            // A membership whose PersonRoleId has no reference code row switches on null and ends
            // in the default, Others.
            switch (role == null ? null : role.ReferenceCode)
            {
                case "CALCA":
                    return CurrentUserRole.LCA;
                case "TSTSM":
                    return CurrentUserRole.TSM;
                case "CACCA":
                    return CurrentUserRole.CoCA;
                default:
                    return CurrentUserRole.Others;
            }
        }

        /// <summary>
        /// True when the phase is under way for the selected project: some of its sub-phases are
        /// done and some are not.
        /// </summary>
        public static bool IsCurrentPhase(string phaseCode)
        {
            // The project comes from DataFlowClass.ProjectId, not a parameter, so the answer
            // follows whichever project is currently selected.
            long projectId = DataFlowClass.ProjectId;
            var phase = RCDL.GetReferenceCodeByCode(phaseCode);
            if (phase == null)
                return false;
            var subPhases = _connection.Table<SM_ProjectPhase>().Where(x => x.ProjectID == projectId && x.PhaseID == phase.ReferenceCodeId && x.IsDeleted == false).ToList();
            // For example, sub-phase statuses {done, not done} give true; all done, none done or
            // no sub-phases at all give false.
            return subPhases.Any(x => x.Status) && subPhases.Any(x => !x.Status);
        }

        /// <summary>
        /// The CDI live data of the project as the screens edit it.
        /// </summary>
        public static CDILiveBO FetchCDIDetails(long projectId)
        {
            CDILiveBO cdiLive = new CDILiveBO();
            cdiLive.projectId = projectId;
            cdiLive.HasChanged = new ValueWrapper<bool>(false);
            cdiLive.ProjectData = _connection.Table<SM_CDI_Project>().Where(x => x.ProjectId == projectId).FirstOrDefault();
            // When the project has no SM_CDI_Project row, ProjectData and AdviceFromSAR are both
            // null.
            cdiLive.AdviceFromSAR = cdiLive.ProjectData == null ? null : cdiLive.ProjectData.AdviceFromSAR;
            var project = _connection.Table<SM_Mob_IndexProjects>().Where(x => x.ProjectId == projectId).FirstOrDefault();
            // The screens are editable only when the index project's status is exactly "Open"; a
            // missing index project disables them.
            cdiLive.IsEnabled = project != null && project.Status == "Open";

            var vessel = _connection.Table<SM_CDI_ProjectVessel>().Where(x => x.ProjectId == projectId).FirstOrDefault();
            // Without a stored vessel row, the screen gets an empty BO carrying only the project
            // id instead of null.
            cdiLive.CDIVesselData = vessel == null ? new VesselDataBO { ProjectId = projectId } : Mapper.Map<SM_CDI_ProjectVessel, VesselDataBO>(vessel);

            var schedule = _connection.Table<SM_CDI_ProjectVesselSchedule>().Where(x => x.ProjectId == projectId).FirstOrDefault();
            cdiLive.CDIProjectVesselScheduleBO = schedule == null ? new CDIProjectVesselScheduleBO { ProjectId = projectId } : Mapper.Map<SM_CDI_ProjectVesselSchedule, CDIProjectVesselScheduleBO>(schedule);

            var history = _connection.Table<SM_CDI_HistoryOfLastAFApplication>().Where(x => x.ProjectId == projectId).FirstOrDefault();
            CDIHistoryOfLastAFApplicatioBO historyBO = history == null ? new CDIHistoryOfLastAFApplicatioBO { ProjectId = projectId } : Mapper.Map<SM_CDI_HistoryOfLastAFApplication, CDIHistoryOfLastAFApplicatioBO>(history);
            // Products whose IsDeleted is true are left out; a null IsDeleted counts as live.
            historyBO.lstHistoryLastAFPProductsInfo = Mapper.Map<List<CDIHistoryOfLastAFApplicatioProductBO>>(
                _connection.Table<SM_CDI_HistoryOfLastAFApplication_Product>().Where(x => x.HistoryAF_Id == historyBO.HistoryofLastAFId && x.IsDeleted != true).ToList());
            // The dropdown lists for the history tab are attached to the history BO, so they are
            // rebuilt on every fetch.
            historyBO.lstCompetitorList = GetCompetitorList();
            historyBO.lstDockingNewBuildingList = GetDockingNewBuildingList();
            historyBO.lstLastAFSupplierList = GetLastAFSupplierList();
            historyBO.lstYearsOfLastBlast = GetYearsOfLastBlast();
            cdiLive.CDIHistoryOfLastAFApplicationBOData = historyBO;

            cdiLive.CDICAExtraTaskBOData = new CDICAExtraTaskBO
            {
                TechServiceSpecificMobileBOList = Mapper.Map<List<TechServiceSpecificMobileBO>>(_connection.Table<SM_CDI_ProjectTSSpecs>().Where(x => x.ProjectId == projectId && x.IsDeleted != true).ToList()),
                MenuExtraTaskForTSMobileBOList = Mapper.Map<List<MenuExtraTaskForTSMobileBO>>(_connection.Table<SM_CDI_MenuExtraTask>().Where(x => x.projectId == projectId).ToList())
            };
            cdiLive.CDIMobileProjectDataMembersDataBO = GetDBHelper().GetProjectMembersList(projectId);
            // The contacts tab shows the members grouped by their company role group.
            cdiLive.CDIDisplayProjectDataMembers = Mapper.Map<List<SMMobProjectMembersBO>>(cdiLive.CDIMobileProjectDataMembersDataBO).GroupBy(x => x.CompanyRoleGroup)
                .Select(g => new CDIProjectMembersDisplayBO { CompanyRoleGroup = g.Key, projectMemberDetails = g.ToList() }).ToList();
            return cdiLive;
        }

        /// <summary>
        /// The CDI data changed on the device (Sync 0) to send to the server, or null when
        /// nothing changed.
        /// </summary>
        public static CDILiveBO GetMobileDataForSync(long projectId)
        {
            // Sync == 0 marks a row changed on the device and not yet sent, so rows already synced
            // are skipped.
            var vessel = _connection.Table<SM_CDI_ProjectVessel>().Where(x => x.ProjectId == projectId && x.Sync == 0).FirstOrDefault();
            var schedule = _connection.Table<SM_CDI_ProjectVesselSchedule>().Where(x => x.ProjectId == projectId && x.Sync == 0).FirstOrDefault();
            var history = _connection.Table<SM_CDI_HistoryOfLastAFApplication>().Where(x => x.ProjectId == projectId && x.Sync == 0).FirstOrDefault();
            var tsSpecs = GetDBHelper().GetProjectTSSpecsData(projectId, DateTime.MinValue);
            // Returns null only when none of the vessel, schedule or history rows is pending and
            // the TS specs list is empty.
            if (vessel == null && schedule == null && history == null && tsSpecs.Count == 0)
                return null;

            CDILiveBO cdiLive = new CDILiveBO();
            cdiLive.projectId = projectId;
            // A section with nothing pending stays null in the upload BO.
            if (vessel != null)
                cdiLive.CDIVesselData = Mapper.Map<SM_CDI_ProjectVessel, VesselDataBO>(vessel);
            if (schedule != null)
                cdiLive.CDIProjectVesselScheduleBO = Mapper.Map<SM_CDI_ProjectVesselSchedule, CDIProjectVesselScheduleBO>(schedule);
            if (history != null)
            {
                cdiLive.CDIHistoryOfLastAFApplicationBOData = Mapper.Map<SM_CDI_HistoryOfLastAFApplication, CDIHistoryOfLastAFApplicatioBO>(history);
                // Unlike FetchCDIDetails, this query has no IsDeleted filter, so products marked
                // deleted are sent along with the history.
                cdiLive.CDIHistoryOfLastAFApplicationBOData.lstHistoryLastAFPProductsInfo = Mapper.Map<List<CDIHistoryOfLastAFApplicatioProductBO>>(
                    _connection.Table<SM_CDI_HistoryOfLastAFApplication_Product>().Where(x => x.HistoryAF_Id == history.HistoryofLastAFId).ToList());
            }
            // The extra-task section is always set, but it carries only the TS specs, not the menu
            // extra tasks.
            cdiLive.CDICAExtraTaskBOData = new CDICAExtraTaskBO { TechServiceSpecificMobileBOList = Mapper.Map<List<TechServiceSpecificMobileBO>>(tsSpecs) };
            return cdiLive;
        }

        /// <summary>
        /// Saves the AF products of the edited history (HistoryAF_Id set to the history row);
        /// products no longer in the list are marked deleted.
        /// </summary>
        private void UpdateHistoryProduct(CDILiveBO cDILiveBO)
        {
            var history = cDILiveBO.CDIHistoryOfLastAFApplicationBOData;
            // A null product list counts as empty, so every stored product of the history is then
            // marked deleted below.
            var products = history.lstHistoryLastAFPProductsInfo ?? new List<CDIHistoryOfLastAFApplicatioProductBO>();
            // The stored rows include products already marked deleted; this set decides update
            // versus insert below.
            var stored = _connection.Table<SM_CDI_HistoryOfLastAFApplication_Product>().Where(x => x.HistoryAF_Id == history.HistoryofLastAFId).ToList();
            foreach (var product in products)
            {
                var data = Mapper.Map<CDIHistoryOfLastAFApplicatioProductBO, SM_CDI_HistoryOfLastAFApplication_Product>(product);
                data.HistoryAF_Id = history.HistoryofLastAFId;
                data.MobileUpdatedDate = DateTime.UtcNow;
                // A product whose ProductId is already stored is updated, otherwise inserted.
                // UpdateDate and CreateDate use local time, while MobileUpdatedDate uses UTC.
                if (stored.Any(x => x.ProductId == data.ProductId))
                {
                    data.UpdateDate = DateTime.Now;
                    _connection.Update(data);
                }
                else
                {
                    data.CreateDate = DateTime.Now;
                    _connection.Insert(data);
                }
            }
            // For example, with stored products {1, 2, 3} and an edited list {2, 4}, product 2 is
            // updated, 4 is inserted, and 1 and 3 are marked deleted. A product already marked
            // deleted is not touched again.
            foreach (var removed in stored.Where(x => !products.Any(p => p.ProductId == x.ProductId) && x.IsDeleted != true))
            {
                removed.IsDeleted = true;
                removed.MobileUpdatedDate = DateTime.UtcNow;
                _connection.Update(removed);
            }
        }

        /// <summary>
        /// The years from this year back, newest first.
        /// </summary>
        public static List<DropdownDetailsBO> GetYearsOfLastBlast()
        {
            // If the current year is Y, the list runs Y, Y-1, … Y-29. Each entry's id is the year
            // itself and its sortOrder runs from 0 to 29.
            int year = DateTime.Now.Year;
            return Enumerable.Range(0, YearsOfLastBlastCount)
                .Select(i => new DropdownDetailsBO { id = year - i, Value = (year - i).ToString(), sortOrder = i }).ToList();
        }

        /// <summary>
        /// The live competitors, by name.
        /// </summary>
        public static List<DropdownDetailsBO> GetCompetitorList()
        {
            // Rows are read with ToList first, so the sort by name happens in memory; sortOrder is
            // each entry's position after that sort. A null IsDeleted counts as live.
            return _connection.Table<SM_INT_CompetitorName>().Where(x => x.IsDeleted != true).ToList()
                .OrderBy(x => x.CompetitorName)
                .Select((x, i) => new DropdownDetailsBO { id = x.CompetitorNameid, Value = x.CompetitorName, sortOrder = i }).ToList();
        }

        /// <summary>
        /// The name of a competitor, or null.
        /// </summary>
        public static string GetCompetitorName(long? competitorNameId)
        {
            // The IsDeleted filter is not applied here, so a stored id still resolves to its name
            // after its competitor is marked deleted; an unknown id gives null.
            return _connection.Table<SM_INT_CompetitorName>().Where(x => x.CompetitorNameid == competitorNameId).ToList().Select(x => x.CompetitorName).FirstOrDefault();
        }

        public static List<DropdownDetailsBO> GetDockingNewBuildingList()
        {
            return GetReferenceDropdown(DockingNewBuildingCategory);
        }

        public static List<DropdownDetailsBO> GetLastAFSupplierList()
        {
            return GetReferenceDropdown(LastAFSupplierCategory);
        }

        private static List<DropdownDetailsBO> GetReferenceDropdown(string category)
        {
            // Only reference codes not marked deleted are listed, ordered by ReferenceSortOrder.
            // Each entry keeps its reference code in RefCode next to the display value.
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCategory == category && x.IsDeleted == false).ToList()
                .OrderBy(x => x.ReferenceSortOrder)
                .Select(x => new DropdownDetailsBO { id = x.ReferenceCodeId, Value = x.Value, sortOrder = x.ReferenceSortOrder, RefCode = x.ReferenceCode }).ToList();
        }
    }
}
