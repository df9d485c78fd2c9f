/*
 * Tests the rules NSPCCSController and its data layer apply when adding a non-spec position with
 * zones, and which zones they offer for a position. Most tests add rows to the shared
 * synced-project fixture and remove them in finally. The SavePositionData tests delete only rows
 * flagged as non-spec with the site spec position's id, so the fixture's own positions stay.
 */
using Sitemaster.Controllers;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using Xunit;
using static Sitemaster.Tests.CoreJobs.SyncedProjectFixture;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// The rules on adding a non-spec position with its zone.
    /// </summary>
    [Collection("Database")]
    public class NonSpecPositionJobTests : IClassFixture<SyncedProjectFixture>
    {
        private readonly SyncedProjectFixture fixture;
        /// <summary>
        /// A new controller for each test, because xUnit builds the class once per test.
        /// </summary>
        private readonly NSPCCSController controller = new NSPCCSController(new RecordingScreen());

        public NonSpecPositionJobTests(SyncedProjectFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void TheSiteSpecsOwnPositionIsMappedToIt()
        {
            // A non-spec request for the flat bottom in the hull group with one zone, which is the
            // site spec's own position.
            var position = new SystemPositionsBO { ProjectId = ProjectId, PositionalGroup = HullGroup, Position = FlatBottom, Zones = new List<long> { EmptyZone } };
            try
            {
                // An empty list of messages means the position was accepted.
                Assert.Empty(controller.SavePositionData(position, ProjectId, false));
                // The save writes the id of the site spec's existing hull position back into the
                // request instead of a new id.
                Assert.Equal(HullPosition, position.IrSysPosId);
            }
            finally
            {
                // Only the non-spec row the save added is removed; the site spec's own row with
                // the same id has NonSpecCcsPosition not set to 1.
                fixture.Connection.Table<SM_SS_SystemPositions>().Delete(x => x.NonSpecCcsPosition == 1 && x.IrSysPosId == HullPosition);
            }
        }

        /// <summary>
        /// A hull position's zones are those on its map.
        /// </summary>
        [Fact]
        public void AHullPositionsZonesAreOffered()
        {
            // A hull position is offered exactly one zone from its map, FB2.
            var zone = Assert.Single(controller.UpdateZoneListForHull(FlatBottom, ProjectId, HullGroup));
            Assert.Equal("FB2", zone.ZoneName);
        }

        /// <summary>
        /// A fore peak position under the ship boundary tanks gets the zones of its peak tank.
        /// </summary>
        [Fact]
        public void AForePeakPositionsTankZonesAreOffered()
        {
            // Local ids for the group and the tank image; the group id 12 is reused as the
            // boot-top code in a later test, which works only because each test removes its rows.
            const long ShipBoundaryTanks = 12, PeakImage = 77;
            var c = fixture.Connection;
            // The chain the zone is found through: the group code, a fore peak position in it, a
            // tank row linking that position and group to image 77, and the image naming zone FPT.
            var rows = new object[]
            {
                new SM_SYS_ReferenceCodes { ReferenceCodeId = ShipBoundaryTanks, ReferenceCategory = "PositionalGroup", ReferenceCode = "SPGBT", Value = "Ship boundary tanks", IsDeleted = false },
                new SM_SS_SystemPositions { ProjectId = ProjectId, SiteSpecId = SiteSpecId, IrSysPosId = 502, MainCoatingSystemId = MainSystemId, PositionalGroup = ShipBoundaryTanks, Position = ForePeak },
                new SM_TankData_LLV { Id = 1, ProjectId = ProjectId, PositionId = ForePeak, PositionGroupId = ShipBoundaryTanks, LLVImageId = PeakImage, No = 1, IsPMTMDeleted = false },
                new SM_TankData_LLVImages { LLVImageId = PeakImage, ZoneName = "FPT" },
            };
            c.InsertAll(rows);
            try
            {
                // The single zone offered comes from the peak tank's image, not from a hull map.
                Assert.Equal("FPT", Assert.Single(controller.UpdateZoneListForHull(ForePeak, ProjectId, ShipBoundaryTanks)).ZoneName);
            }
            finally
            {
                // Each inserted row is deleted by its own key, so no other rows in those tables
                // are touched.
                foreach (var row in rows)
                {
                    c.Delete(row);
                }
            }
        }

        /// <summary>
        /// An inspection passed on another position does not make this one count as surveyed.
        /// </summary>
        [Fact]
        public void AnInspectionPassedElsewhereLeavesThePositionMapped()
        {
            var c = fixture.Connection;
            // Task type 30 at sequence 3, and a free-text code 31 named Bow, for the inspection
            // record below to refer to.
            c.Insert(new SM_IR_TaskTypeCodes { TaskTypeCodesId = 1, ReferenceCodeId = 30, TaskSequence = 3 });
            c.Insert(new SM_SYS_FreeTextCntrl { ReferenceCodeId = 31, Value = "Bow" });
            // A passed inspection on position 501, not on the flat bottom position being saved.
            var passed = new SM_IR_InspectionRecords { ProjectId = ProjectId, SSISystemPositionId = 501, TaskTypeCode = 30, InspectionPassedOn = DateTime.Now, IsDeleted = false };
            c.Insert(passed);
            var position = new SystemPositionsBO { ProjectId = ProjectId, PositionalGroup = HullGroup, Position = FlatBottom, Zones = new List<long> { EmptyZone } };
            try
            {
                // Same result as the first test: the inspection on another position does not stop
                // the mapping.
                Assert.Empty(controller.SavePositionData(position, ProjectId, false));
                Assert.Equal(HullPosition, position.IrSysPosId);
            }
            finally
            {
                c.Delete(passed);
                // DeleteAll empties the task type and free-text tables entirely, not only the rows
                // this test added.
                c.DeleteAll<SM_IR_TaskTypeCodes>();
                c.DeleteAll<SM_SYS_FreeTextCntrl>();
                c.Table<SM_SS_SystemPositions>().Delete(x => x.NonSpecCcsPosition == 1 && x.IrSysPosId == HullPosition);
            }
        }

        /// <summary>
        /// A deleted boot-top position still counts while it has a progressed record.
        /// </summary>
        [Fact]
        public void ADeletedBootTopWithProgressedRecordsStaysOffered()
        {
            var c = fixture.Connection;
            var bootTop = new SM_SYS_ReferenceCodes { ReferenceCodeId = 12, ReferenceCategory = "Position", ReferenceCode = "SPBTP", Value = "Boot top", ParentId = HullGroup, IsDeleted = false };
            // The boot-top position is marked deleted.
            var position = new SM_SS_SystemPositions { ProjectId = ProjectId, SiteSpecId = SiteSpecId, IrSysPosId = 502, PositionalGroup = HullGroup, Position = 12, IsDeleted = true };
            // A progressed inspection record on position 502 keeps the deleted boot top counting.
            var progressed = new SM_IR_InspectionRecords { ProjectId = ProjectId, SSISystemPositionId = 502, WorkstepProgressed = true, IsDeleted = false };
            c.Insert(bootTop);
            c.Insert(position);
            c.Insert(progressed);
            try
            {
                // The check is true even though the position is deleted, because of the progressed
                // record.
                Assert.True(controller.NSPCCSDL.CheckIfBoottopPresent(ProjectId));
            }
            finally
            {
                // Removed in the reverse order of insertion.
                c.Delete(progressed);
                c.Delete(position);
                c.Delete(bootTop);
            }
        }
    }
}
