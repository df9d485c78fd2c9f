using System.Collections.ObjectModel;
using Sitemaster.Controllers;
using Sitemaster.Models.DBModels;
using Xunit;
using static Sitemaster.Tests.CoreJobs.SyncedProjectFixture;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// Batch summaries of the project's paints.
    /// </summary>
    [Collection("Database")]
    public class BatchSummaryJobTests : IClassFixture<SyncedProjectFixture>
    {
        private readonly SyncedProjectFixture fixture;
        private readonly BSRController controller = new BSRController(new RecordingScreen());

        public BatchSummaryJobTests(SyncedProjectFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ReadsBatchesAndChangesOne()
        {
            var product = Assert.Single(controller.GetBatchSummaryProductList(ProjectId));
            Assert.Equal("SEAGUARD 100", product.BrandFamilyDetail);
            var batch = Assert.Single(controller.GetBatchSummaryProductDetails(ProjectId, ProductId, true));
            Assert.Equal("B-001", batch.BatchCode);
            Assert.Equal("NO", batch.SiteCodeText);

            batch.BatchCode = "B-002";
            batch.SiteId = 2;
            Assert.True(controller.UpdataBSRDetailInIR(new ObservableCollection<Sitemaster.Models.BusinessModel.BatchSummaryBO> { batch }));

            var stored = fixture.Connection.Find<SM_BSR_BatchSummary>(BatchId);
            Assert.Equal("B-002", stored.BatchCode);
            Assert.Equal("KR", controller.FetchManufactureNationCode(stored.SiteId));
        }
    }
}
