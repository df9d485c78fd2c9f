using Sitemaster.Controllers;
using Xunit;
using static Sitemaster.Tests.CoreJobs.SyncedProjectFixture;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// Hull navigation: positional groups, positions, zones and work-step progress.
    /// </summary>
    [Collection("Database")]
    public class NavigationJobTests : IClassFixture<SyncedProjectFixture>
    {
        private readonly HLV_LLVController controller = new HLV_LLVController(new RecordingScreen());

        public NavigationJobTests(SyncedProjectFixture fixture)
        {
        }

        [Fact]
        public void ShowsGroupsPositionsZonesAndProgress()
        {
            var group = Assert.Single(controller.GetPosGroupTabNames(ProjectId));
            Assert.Equal("Hull", group.PositionalGroupName);

            var position = Assert.Single(controller.GetPositionsByGroupId(HullGroup, ProjectId));
            Assert.Equal(HullPosition, position.SystemPosId);
            Assert.Equal("Flat bottom", position.PositionName);

            var zones = controller.GetHullMapDetails(ProjectId, 0);
            Assert.Equal(new long[] { ZoneWithRecord, EmptyZone }, zones.Select(z => z.SharedHullMapId));
            Assert.Equal("cCCSSR", zones[0].CssClassCode);
            Assert.Equal("c3c3c3", zones[1].CssClassCode);
            // The CCS step is done and the site spec is issued, so surface preparation is next.
            Assert.Equal("SRPSR", Assert.Single(zones[0].NextInspectionList).ReferenceCode);

            var steps = Assert.Single(controller.GetSystemWorksteps(ProjectId, HullGroup, HullPosition)).WorkSteps;
            Assert.Equal(100, steps.Single(s => s.TaskTypeCode == Ccs).ProgressPercentage);
            // Surface preparation, two coats of two steps each and the final inspection follow.
            Assert.Equal(new long[] { 3, 4, 5, 6, 7, 8, 21 }, steps.Select(s => s.TaskTypeSequence));
        }
    }
}
