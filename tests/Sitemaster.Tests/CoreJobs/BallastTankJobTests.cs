/*
 * Tests that the ballast tank screen's tabs are built from the positions of the fixture's synced
 * project. Each test adds a ballast group reference code and positions in it, then asks
 * HLV_LLVController for tabs or the aft peak status. It deletes what it added in finally, so the
 * class fixture's database is back as it was for the next test. The "Database" collection runs
 * these tests one at a time with the other database tests.
 */
using Sitemaster.Controllers;
using Sitemaster.Models;
using Xunit;
using static Sitemaster.Tests.CoreJobs.SyncedProjectFixture;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// The ballast tank screen's position tabs.
    /// </summary>
    [Collection("Database")]
    public class BallastTankJobTests : IClassFixture<SyncedProjectFixture>
    {
        /// <summary>
        /// Cleanup deletes every reference code with these ids and every position in group 20,
        /// whoever stored them.
        /// </summary>
        private const long BallastGroup = 20, BallastTank = 21;

        private readonly SyncedProjectFixture fixture;
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets its own controller and
        /// RecordingScreen.
        /// </summary>
        private readonly HLV_LLVController controller = new HLV_LLVController(new RecordingScreen());

        public BallastTankJobTests(SyncedProjectFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void TheAftPeakIsFoldedIntoTheFirstBallastTankTab()
        {
            var c = fixture.Connection;
            c.Insert(new SM_SYS_ReferenceCodes { ReferenceCodeId = BallastGroup, ReferenceCategory = "PositionalGroup", ReferenceCode = "SPGBT", Value = "Ballast tanks", ReferenceSortOrder = 2, IsDeleted = false });
            c.Insert(new SM_SYS_ReferenceCodes { ReferenceCodeId = BallastTank, ReferenceCategory = "Position", ReferenceCode = "SPTAN", Value = "Ballast tank", ParentId = BallastGroup, ReferenceSortOrder = 6, IsDeleted = false });
            // Two positions in the same group: one on the ballast tank and one on the aft peak.
            c.Insert(new SM_SS_SystemPositions { ProjectId = ProjectId, SiteSpecId = SiteSpecId, IrSysPosId = 501, MainCoatingSystemId = MainSystemId, PositionalGroup = BallastGroup, Position = BallastTank });
            c.Insert(new SM_SS_SystemPositions { ProjectId = ProjectId, SiteSpecId = SiteSpecId, IrSysPosId = 502, MainCoatingSystemId = MainSystemId, PositionalGroup = BallastGroup, Position = AftPeak });
            try
            {
                // Assert.Single shows that the aft peak position adds no tab of its own; it is
                // merged into the tank's tab.
                var tab = Assert.Single(controller.GetBallestTankSubPositon(ProjectId));

                // The tab's name lists the tank first and the aft peak after it, joined by ", ".
                Assert.Equal("Ballast tank, Aft peak", tab.PositionalName);
                Assert.True(tab.IsAPT);
                Assert.Equal(AftPeak, tab.APTPositionId);
                // The project's aft peak status turns true once an aft peak position is in the
                // ballast group.
                Assert.True(controller.AftPeakStatus(ProjectId));
            }
            finally
            {
                // Deleting by group takes both positions, 501 and 502, in one statement.
                c.Table<SM_SS_SystemPositions>().Delete(x => x.PositionalGroup == BallastGroup);
                c.Table<SM_SYS_ReferenceCodes>().Delete(x => x.ReferenceCodeId == BallastGroup || x.ReferenceCodeId == BallastTank);
            }
        }

        /// <summary>
        /// A site spec revised to revision 2 with a lower sequence than revision 1's: the tabs come
        /// from the revision 2 row's positions.
        /// </summary>
        [Fact]
        public void ARevisionWithALowerSequenceGivesTheTabs()
        {
            var c = fixture.Connection;
            c.Insert(new SM_SYS_ReferenceCodes { ReferenceCodeId = BallastGroup, ReferenceCategory = "PositionalGroup", ReferenceCode = "SPGBT", Value = "Ballast tanks", ReferenceSortOrder = 2, IsDeleted = false });
            // Site spec 101 is revision 2 of the same main site spec, with sequence 0. The tabs
            // are expected to follow this revision even though its sequence is the lower one.
            c.Insert(new SM_SS_SiteSpecMenu { SiteSpecId = 101, ProjectId = ProjectId, SiteSpecMainId = 1, RevisionNumber = 2, SequenceNumber = 0, ReviewStatus = "Issued" });
            c.Insert(new SM_SS_SystemPositions { ProjectId = ProjectId, SiteSpecId = 101, IrSysPosId = 503, MainCoatingSystemId = MainSystemId, PositionalGroup = BallastGroup, Position = BallastTank });
            try
            {
                // The only tab is the ballast group, which comes from the position stored under
                // site spec 101.
                Assert.Equal(BallastGroup, Assert.Single(controller.GetPosGroupTabNames(ProjectId)).PositionalGroup);
            }
            finally
            {
                // Positions go before their site spec row and the reference code, so no leftover
                // row still points at a removed one.
                c.Table<SM_SS_SystemPositions>().Delete(x => x.SiteSpecId == 101);
                c.Table<SM_SS_SiteSpecMenu>().Delete(x => x.SiteSpecId == 101);
                c.Table<SM_SYS_ReferenceCodes>().Delete(x => x.ReferenceCodeId == BallastGroup);
            }
        }
    }
}
