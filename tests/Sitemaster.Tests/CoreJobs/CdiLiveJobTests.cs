/*
 * Checks that a CDI save which fails stores nothing and reports the failure. The test removes the
 * fixture's single stored user, calls CDIDL.SaveCDI, and checks both isErrorMessage and the
 * project vessel table. It puts the user back in finally, because the shared fixture relies on
 * that row being there.
 */
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using Xunit;
using static Sitemaster.Tests.CoreJobs.SyncedProjectFixture;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// The CDI live screen's save (CDILiveActivity reads isErrorMessage after it).
    /// </summary>
    [Collection("Database")]
    public class CdiLiveJobTests : IClassFixture<SyncedProjectFixture>
    {
        private readonly SyncedProjectFixture fixture;

        public CdiLiveJobTests(SyncedProjectFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ASaveThatFailsStoresNothingAndSaysSo()
        {
            // With no user stored the save has no editor to name.
            var user = fixture.Connection.Table<SM_Mob_UserDetails>().Single();
            // Single() throws unless exactly one user is stored, so this test expects the fixture
            // to hold one user.
            fixture.Connection.Delete(user);
            // Only the vessel data is flagged as changed; the schedule and last antifouling
            // history carry nothing but the project id.
            var cdi = new CDILiveBO
            {
                CDIVesselData = new VesselDataBO { ProjectId = ProjectId, Breadth = 32, VesselDataChanged = true },
                CDIProjectVesselScheduleBO = new CDIProjectVesselScheduleBO { ProjectId = ProjectId },
                CDIHistoryOfLastAFApplicationBOData = new CDIHistoryOfLastAFApplicatioBO { ProjectId = ProjectId }
            };
            var cdiDL = new CDIDL();
            try
            {
                cdiDL.SaveCDI(cdi);

                Assert.True(cdiDL.isErrorMessage);
                // The vessel data had changed, yet no project vessel row exists, so the failed
                // save left no partial write.
                Assert.Empty(fixture.Connection.Table<SM_CDI_ProjectVessel>().ToList());
            }
            finally
            {
                // The removed row is inserted again, so later tests find the same user.
                fixture.Connection.Insert(user);
            }
        }
    }
}
