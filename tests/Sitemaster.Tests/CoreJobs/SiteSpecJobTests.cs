using Sitemaster.Controllers;
using Sitemaster.Models;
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
        private readonly SyncedProjectFixture fixture;
        private readonly SiteSpecController controller = new SiteSpecController(new RecordingScreen());

        public SiteSpecJobTests(SyncedProjectFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void IssuingIsRefusedOnceTechnicalServiceHasStarted()
        {
            fixture.Connection.Insert(new SM_ProjectPhase { ProjectID = ProjectId, PhaseID = CdiPhase, SubPhaseID = TsStartSubPhase, Status = true });
            try
            {
                Assert.False(controller.ValidateIssueSiteSpecTSDateDetails(ProjectId));
            }
            finally
            {
                fixture.Connection.Table<SM_ProjectPhase>().Delete(x => x.PhaseID == CdiPhase);
            }
        }
    }
}
