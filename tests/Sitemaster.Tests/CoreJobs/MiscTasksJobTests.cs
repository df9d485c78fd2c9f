using Sitemaster.Controllers;
using Xunit;
using static Sitemaster.Tests.CoreJobs.SyncedProjectFixture;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// Project drawings (PDP) of the misc tasks.
    /// </summary>
    [Collection("Database")]
    public class MiscTasksJobTests : IClassFixture<SyncedProjectFixture>
    {
        private readonly MiscTasksController controller = new MiscTasksController(new RecordingScreen());

        public MiscTasksJobTests(SyncedProjectFixture fixture)
        {
        }

        [Fact]
        public void ReadsTheDrawingAndItsPositions()
        {
            var drawing = Assert.Single(controller.GetPDPMasterData(ProjectId));
            Assert.Equal("PDP-1", drawing.PDPNumber);
            Assert.Equal(new byte[] { 1, 2, 3 }, drawing.ByteContent);

            var position = Assert.Single(controller.GetPDPPositionDetails(ProjectId, PdpMasterId));
            Assert.Equal("Flat bottom", position.PositionName);
        }
    }
}
