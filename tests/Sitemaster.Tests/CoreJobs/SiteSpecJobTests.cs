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

        /// <summary>
        /// The sync's list of deleted hull records to remove on the server takes them from the
        /// latest site spec's positions: revision 2, though revision 1 has a higher sequence.
        /// </summary>
        [Fact]
        public void TheSyncSendsDeletedHullRecordsOfARevisionWithALowerSequence()
        {
            var c = DBHelper._connection;
            c.Insert(new SM_SS_SiteSpec { Id = 102, ProjectId = ProjectId, SiteSpecMainId = 1, RevisionNo = 1, SeqNo = 3 });
            c.Insert(new SM_SS_SiteSpec { Id = 103, ProjectId = ProjectId, SiteSpecMainId = 1, RevisionNo = 2, SeqNo = 1 });
            c.Insert(new SM_SS_SystemPositions { ProjectId = ProjectId, SiteSpecId = 103, IrSysPosId = 504, MainCoatingSystemId = MainSystemId, PositionalGroup = HullGroup, Position = FlatBottom });
            c.Insert(new SM_IR_InspectionRecords { ProjectId = ProjectId, SSISystemPositionId = 504, HullMapId = EmptyZone, WebInspectionRecordsID = 77, IsDeleted = true, Sync = 0 });
            try
            {
                Assert.Equal(77, Assert.Single(new HLVLLVDL().FetchDeletedWebInspectionRecords(ProjectId)));
            }
            finally
            {
                c.Table<SM_IR_InspectionRecords>().Delete(x => x.SSISystemPositionId == 504);
                c.Table<SM_SS_SystemPositions>().Delete(x => x.SiteSpecId == 103);
                c.Table<SM_SS_SiteSpec>().Delete(x => x.Id == 102 || x.Id == 103);
            }
        }
    }
}
