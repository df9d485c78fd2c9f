using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using Xunit;
using static Sitemaster.Tests.CoreJobs.SyncedProjectFixture;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// CDI live data as the CDI screens read and save it.
    /// </summary>
    [Collection("Database")]
    public class CdiJobTests : IClassFixture<SyncedProjectFixture>
    {
        private readonly SyncedProjectFixture fixture;

        public CdiJobTests(SyncedProjectFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ReadsAndSavesCdiData()
        {
            var cdi = CDIDL.FetchCDIDetails(ProjectId);
            Assert.Equal("Check the boot top", cdi.AdviceFromSAR);
            Assert.Equal(90, cdi.CDIVesselData.LengthOverALL);
            Assert.Equal("Other Paints", Assert.Single(cdi.CDIHistoryOfLastAFApplicationBOData.lstCompetitorList).Value);
            Assert.Equal(CurrentUserRole.TSM, CDIDL.FetchCurrentUserRole(ProjectId));
            Assert.Null(CDIDL.GetMobileDataForSync(ProjectId));

            cdi.CDIVesselData.LengthOverALL = 120;
            cdi.CDIVesselData.VesselDataChanged = true;
            cdi.CDIHistoryOfLastAFApplicationBOData.LastAFManufacturerId = 5;
            cdi.CDIHistoryOfLastAFApplicationBOData.LastAFHasChanged = true;
            new CDIDL().SaveCDI(cdi);

            var vessel = fixture.Connection.Table<SM_CDI_ProjectVessel>().Single(x => x.ProjectId == ProjectId);
            Assert.Equal(120, vessel.LengthOverall);
            Assert.Equal(0, vessel.Sync);
            Assert.Equal("Other Paints", CDIDL.GetCompetitorName(CDIDL.FetchCDIDetails(ProjectId).CDIHistoryOfLastAFApplicationBOData.LastAFManufacturerId));
            Assert.Equal(120, CDIDL.GetMobileDataForSync(ProjectId).CDIVesselData.LengthOverALL);
        }
    }
}
