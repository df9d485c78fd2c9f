using Sitemaster.Controllers;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Xunit;
using static Sitemaster.Tests.CoreJobs.SyncedProjectFixture;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// Reading the site spec and issuing it from the device.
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
        public void ReadsAndIssuesTheSiteSpec()
        {
            var menu = Assert.Single(controller.GetSiteSpecMenuDetails(ProjectId));
            Assert.Equal(SiteSpecId, menu.SiteSpecId);
            Assert.Equal(2, controller.GetSiteSpecMainSystemCoatsDetails(SiteSpecId).Count);
            Assert.True(controller.ValidateIssueSiteSpecTSDateDetails(ProjectId));

            var issueDate = new DateTime(2026, 3, 1);
            Assert.True(controller.SaveIssueSiteSpec(new SiteSpecIssuedBO { Id = SiteSpecId, ProjectId = ProjectId, IssuedByMobile = true, issueDate = issueDate, issueTime = issueDate.AddHours(9) }));

            var stored = fixture.Connection.Find<SM_SS_SiteSpec>(SiteSpecId);
            Assert.True(stored.IssuedByMobile);
            Assert.Equal(UserId, stored.IssuedBy);
            Assert.Equal(issueDate, stored.IssuedDate);
            // The issuer's role is stored from the user's membership (TSM).
            Assert.Equal(TsmRole, stored.IssuedByUserRole);
            Assert.Equal("Issued", stored.Status);
            Assert.True(Assert.Single(controller.GetSiteSpecMenuDetails(ProjectId)).IssuedByMobile);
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
