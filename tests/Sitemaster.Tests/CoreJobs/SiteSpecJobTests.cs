using Sitemaster.Controllers;
using Sitemaster.DataBase;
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

        /// <summary>
        /// Clearing a project's site spec tables before a resync takes its minor system coats
        /// even when it has no main system coats (another project, so the fixture's stays).
        /// </summary>
        [Fact]
        public void ClearingTheSiteSpecTakesMinorCoatsWithoutMainCoats()
        {
            var c = DBHelper._connection;
            c.Insert(new SM_SS_SiteSpecMenu { SiteSpecId = 200, ProjectId = ProjectId + 1, IsDeleted = false });
            c.Insert(new SM_SS_MinorSystemCoats { Id = 1, SiteSpecId = 200 });

            controller.SSPECDL.DeleteExistingSiteSpecTablesDatas(ProjectId + 1);

            Assert.Equal(0, c.Table<SM_SS_MinorSystemCoats>().Count(x => x.SiteSpecId == 200));
        }
    }
}
