using Sitemaster.Controllers;
using Xunit;
using static Sitemaster.Tests.CoreJobs.SyncedProjectFixture;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// The rule on issuing the site spec from the device.
    /// </summary>
    [Collection("Database")]
    public class SiteSpecJobTests : IClassFixture<SyncedProjectFixture>
    {
        private readonly SiteSpecController controller = new SiteSpecController(new RecordingScreen());

        /// <summary>
        /// The site spec screen refuses the issue with the technical-service message while this
        /// check is true: while the project's TS start is not done (the server's projects have theirs
        /// done, so the screen issues there).
        /// </summary>
        [Fact]
        public void IssuingIsRefusedUntilTechnicalServiceHasStarted()
        {
            Assert.True(controller.ValidateIssueSiteSpecTSDateDetails(ProjectId));
        }
    }
}
