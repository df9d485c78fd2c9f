using Sitemaster.Models;
using Xunit;
using static Sitemaster.Tests.CoreJobs.SyncedProjectFixture;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// The dashboard: the project, a phase with its sub-phases, and the support team.
    /// </summary>
    [Collection("Database")]
    public class DashboardJobTests : IClassFixture<SyncedProjectFixture>
    {
        private readonly DashBoardController controller = new DashBoardController(new RecordingScreen());

        public DashboardJobTests(SyncedProjectFixture fixture)
        {
        }

        [Fact]
        public void ShowsPhasesSubPhasesAndSupportTeam()
        {
            controller.GetProjectData(ProjectId);
            Assert.Equal("MV Example", controller.sM_Mob_IndexProjects.ProjectName);

            // Of the inspection phase only the start is done; the LOA sub-phase is not listed.
            var phase = controller.FetchingSubPhases("PHTIP", ProjectId);
            var subPhase = Assert.Single(phase.SubPhase);
            Assert.True(subPhase.Status);
            Assert.Equal((int)BorderStatus.Success, phase.parentStatus);
            Assert.Equal(2, DashBoardController.GetProjectPhaseDataForSync(ProjectId).Count);

            var region = Assert.Single(controller.GetRegion());
            Assert.Equal("Europe", region.RegionName);
            Assert.Equal("Sam Support", Assert.Single(controller.GetSupportTeamMemberByRegionId(RegionId)).FullName);
        }
    }
}
