/*
 * Loads dashboard data through the DBHelper singleton. GetProjectData caches a project's index
 * record and the user details in public fields. FetchingSubPhases rolls the completion flags of a
 * phase's sub-phases up into one parent border status. Region and support team lookups pass
 * straight through to DBHelper, and phase data for sync comes from DashBoardDL. A separate static
 * class supplies the font name and size for button cell sub text.
 */
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster
{
    public class DashBoardController : Controllers.BaseController
    {
        public SM_Mob_IndexProjects sM_Mob_IndexProjects;
        public SM_Mob_UserDetails sM_Mob_UserDetails;

        /// <summary>
        /// The screen-update callback is kept in the field inherited from BaseController.
        /// </summary>
        public DashBoardController(IUpdateScreen updateScreen)
        {
            this.updateScreen = updateScreen;
        }

        /// <summary>
        /// Both fields are overwritten on each call and stay null until the first call.
        /// </summary>
        public void GetProjectData(long id)
        {
            sM_Mob_IndexProjects = DBHelper.GetDBHelper().GetIndexProject(id);
            sM_Mob_UserDetails = DBHelper.GetDBHelper().GetUserDetails();
        }

        public MainDashBoardFilePhase FetchingSubPhases(string val, long projectId)
        {
            MainDashBoardFilePhase mainDash = new MainDashBoardFilePhase();
            List<DashboardFilePhase> dashboardFilePhase = new List<DashboardFilePhase>();
            // Draft-published gets its status from the draft-submitted sub-phases and returns no
            // SubPhase list.
            if (val != RCDL.DRAFT_PUBLISHED)
            {
                var subPhases = DBHelper.GetDBHelper().GetSubPhases(val);
                foreach (var sbPhase in subPhases)
                {
                    DashboardFilePhase subPhase = new DashboardFilePhase();
                    subPhase.Value = sbPhase.Value;
                    subPhase.ReferenceCodeId = sbPhase.ReferenceCodeId;
                    // A null ParentId is passed as 0.
                    subPhase.Status = DBHelper.GetDBHelper().GetSubPhaseStatus(sbPhase.ParentId.GetValueOrDefault(), sbPhase.ReferenceCodeId, projectId);
                    dashboardFilePhase.Add(subPhase);
                }
                // For example, 3 of 3 done gives Success, 2 of 3 gives InProgress and 0 of 3 gives
                // Pending. An empty list also gives Success, because 0 equals 0.
                var count = dashboardFilePhase.Where(c => c.Status).Count();
                if (dashboardFilePhase.Count() == count)
                    mainDash.parentStatus = (int)BorderStatus.Success;
                else if (count > 0)
                    mainDash.parentStatus = (int)BorderStatus.InProgress;
                else
                    mainDash.parentStatus = (int)BorderStatus.Pending;
                mainDash.SubPhase = dashboardFilePhase;
            }
            else
            {
                var subPhases = DBHelper.GetDBHelper().GetSubPhases(RCDL.DRAFT_SUBMITTED);
                foreach (var sbPhase in subPhases)
                {
                    DashboardFilePhase subPhase = new DashboardFilePhase();
                    subPhase.Status = DBHelper.GetDBHelper().GetSubPhaseStatus(sbPhase.ParentId.GetValueOrDefault(), sbPhase.ReferenceCodeId, projectId);
                    dashboardFilePhase.Add(subPhase);
                }
                // This branch yields only Success or Pending. All is true on an empty list, so
                // that case gives Success.
                if (dashboardFilePhase.All(x => x.Status))
                    mainDash.parentStatus = (int)BorderStatus.Success;
                else
                    mainDash.parentStatus = (int)BorderStatus.Pending;
            }
            return mainDash;
        }

        public List<SupportTeamMemberDataBO> GetRegion()
        {
            return DBHelper.GetDBHelper().GetRegion();
        }

        public List<SupportTeamMemberDataBO> GetSupportTeamMemberByRegionId(long regionId)
        {
            return DBHelper.GetDBHelper().GetSupportTeamData(regionId);
        }

        public static List<SM_ProjectPhase> GetProjectPhaseDataForSync(long projectId)
        {
            return DashBoardDL.GetProjectPhaseDataForSync(projectId);
        }
    }

    public class SitemasterFontSelection
    {
        /// <returns>string name of the font.  float text size</returns>
        public static Tuple<string, float> GetButtonCellSubText_FontName()
        {
            return new Tuple<string, float>("HelveticaNeue", (float)16);
        }
    }

}
