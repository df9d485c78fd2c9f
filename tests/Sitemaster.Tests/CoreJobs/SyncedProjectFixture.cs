/*
 * Gives the core job tests one seeded SQLite file per test class. The constructor creates a
 * uniquely named temp file, resets DBHelper's static instance and hands it the connection, runs
 * the AutoMapper set-up, points DataFlowClass.ProjectId at the project, then seeds it. Tests read
 * the constants below through a static import, so these ids are the ones their queries match.
 * Every test in the class shares the seeded rows, so a test that adds rows either uses another
 * project id or deletes them again.
 */
using AutoMapper;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Utility;
using SQLite;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// A temporary database opened as DataPath opens it, holding one small project as a sync
    /// leaves it: the user, the project, its phase codes, one issued site spec with a flat bottom
    /// position on the hull, and a flat bottom zone.
    /// </summary>
    public class SyncedProjectFixture : IDisposable
    {
        public const long ProjectId = 4711;
        public const long UserId = 900;

        /// <summary>
        /// Reference code ids; Seed stores each code under this same id, so tests can compare
        /// stored foreign keys with these constants.
        /// </summary>
        public const long HullGroup = 10;
        public const long FlatBottom = 11;
        public const long AftPeak = 15, ForePeak = 16;
        public const long CdiPhase = 43, TsStartSubPhase = 44;

        public const long SiteSpecId = 100;
        public const long MainSystemId = 110;
        public const long HullPosition = 500;
        /// <summary>
        /// Used as HullMapId, SharedHullMapId and ZoneId of the one zone Seed stores; no seeded
        /// inspection record points at it.
        /// </summary>
        public const long EmptyZone = 2;

        private readonly string path = Path.Combine(Path.GetTempPath(), "sm-core-" + Guid.NewGuid().ToString("N") + ".db");

        public SQLiteConnection Connection { get; }

        public SyncedProjectFixture()
        {
            Connection = new SQLiteConnection(path, storeDateTimeAsTicks: true);
            // Initialse keeps the first instance it made, so start from none.
            DBHelper.dBHelper = null;
            // Seed writes through Connection, the same connection handed to DBHelper here, so
            // seeded rows are what DBHelper-based code reads.
            DBHelper.Initialse(Connection);
            AutoMapperBootstrapper.BootStrap();
            DataFlowClass.ProjectId = ProjectId;
            Seed();
        }

        public void Dispose()
        {
            // Closed first so the file handle is released before the delete.
            Connection.Close();
            File.Delete(path);
        }

        private void Seed()
        {
            var c = Connection;
            c.Insert(new SM_Mob_UserDetails { EmployeeId = UserId, Username = "inspector", FullName = "Ann Inspector" });
            c.Insert(new SM_Mob_IndexProjects { ProjectId = ProjectId, ProjectName = "MV Example", Status = "Open", Role = "TSM", EmployeeId = UserId, IsSyncCompleted = true, LastSynced = DateTime.Now.AddDays(-2) });

            Code(HullGroup, "PositionalGroup", "SPGHU", "Hull");
            Code(FlatBottom, "Position", "SPFBM", "Flat bottom", HullGroup);
            // The positions the non-spec position check looks up by code.
            Code(AftPeak, "Position", "SPAfP", "Aft peak");
            Code(ForePeak, "Position", "SPFPK", "Fore peak");
            Code(CdiPhase, "Phase", "PHCDL", "CDI live");
            // Child of the CDI phase; no SM_ProjectPhase row is seeded for the project, so the TS
            // start stays not done.
            Code(TsStartSubPhase, "SubPhase", "SPTSS", "TS start", CdiPhase);

            c.Insert(new SM_SS_SiteSpecMenu { SiteSpecId = SiteSpecId, ProjectId = ProjectId, SiteSpecMainId = 1, RevisionNumber = 1, SequenceNumber = 1, CurrentNumber = 1, TotalNumber = 1, ReviewStatus = "Issued", SiteSpecFullName = "Site spec 1" });
            c.Insert(new SM_SS_SiteSpecMain { Id = 1, ProjectId = ProjectId, SitespecNo = 1 });
            // Its Id matches the menu's SiteSpecId, and SiteSpecMainId points at the main row just
            // above.
            c.Insert(new SM_SS_SiteSpec { Id = SiteSpecId, ProjectId = ProjectId, SiteSpecMainId = 1, RevisionNo = 1, Status = "Draft" });
            c.Insert(new SM_SS_MainCoatingSystems { Id = MainSystemId, SiteSpecId = SiteSpecId, SystemNo = 1 });
            c.Insert(new SM_SS_SystemPositions { ProjectId = ProjectId, SiteSpecId = SiteSpecId, IrSysPosId = HullPosition, MainCoatingSystemId = MainSystemId, PositionalGroup = HullGroup, Position = FlatBottom, SysPosEstArea = 1200 });
            c.Insert(new SM_IR_HullMapImages { HullMapId = EmptyZone, SharedHullMapId = EmptyZone, ProjectId = ProjectId, ZoneId = EmptyZone, ZoneName = "FB2", AbrphotoLabel = "FB2", PoistionalGroupId = FlatBottom, HullDivisionNo = 1, ZoneRowSequence = 1, ZoneColumnSequence = 2, SplitCase = false, RotationAngle = 90 });
        }

        private void Code(long id, string category, string code, string value, long? parentId = null)
        {
            // The sort order is the id's last two digits: TsStartSubPhase 44 gives 44. Every id
            // seeded here is below 100, so the sort order equals the id.
            Connection.Insert(new SM_SYS_ReferenceCodes { ReferenceCodeId = id, ReferenceCategory = category, ReferenceCode = code, Value = value, ParentId = parentId, ReferenceSortOrder = (short)(id % 100), IsDeleted = false });
        }
    }
}
