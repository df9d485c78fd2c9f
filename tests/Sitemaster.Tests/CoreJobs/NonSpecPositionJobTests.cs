using Sitemaster.Controllers;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Xunit;
using static Sitemaster.Tests.CoreJobs.SyncedProjectFixture;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// The rules on adding a non-spec position with its zone.
    /// </summary>
    [Collection("Database")]
    public class NonSpecPositionJobTests : IClassFixture<SyncedProjectFixture>
    {
        private readonly SyncedProjectFixture fixture;
        private readonly NSPCCSController controller = new NSPCCSController(new RecordingScreen());

        public NonSpecPositionJobTests(SyncedProjectFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void TheSiteSpecsOwnPositionIsMappedToIt()
        {
            var position = new SystemPositionsBO { ProjectId = ProjectId, PositionalGroup = HullGroup, Position = FlatBottom, Zones = new List<long> { EmptyZone } };
            try
            {
                // An empty list means the save raised no errors.
                Assert.Empty(controller.SavePositionData(position, ProjectId, false));
                // The new position takes the id of the issued site spec's hull/flat bottom row
                // (500), because group and position match it.
                Assert.Equal(HullPosition, position.IrSysPosId);
            }
            finally
            {
                // The class fixture's database is shared by every test in the class, so the added
                // non-spec row is removed even when an assertion fails.
                fixture.Connection.Table<SM_SS_SystemPositions>().Delete(x => x.NonSpecCcsPosition == 1 && x.IrSysPosId == HullPosition);
            }
        }
    }
}
