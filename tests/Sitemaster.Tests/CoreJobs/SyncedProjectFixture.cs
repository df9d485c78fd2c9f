using AutoMapper;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using Sitemaster.Utility;
using SQLite;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// A temporary database opened as DataPath opens it, holding one small project as a sync
    /// leaves it: the user, the project, reference and task type codes, one issued site spec with
    /// a hull position of two coats and two hull zones, a CCS record on one zone, phases, support
    /// team, media, batches, a PDP drawing and CDI data.
    /// </summary>
    public class SyncedProjectFixture : IDisposable
    {
        public const long ProjectId = 4711;
        public const long UserId = 900;

        public const long HullGroup = 10;
        public const long FlatBottom = 11;
        public const long SideBottom = 14, AftPeak = 15, ForePeak = 16;
        public const long OtherGroup = 12;
        public const long EngineRoom = 13;
        public const long Afp = 20, Fwc = 21, Ccs = 22, SurfacePrep = 23, Coat1 = 24, Dry1 = 25, Coat2 = 26, Dry2 = 27, Final = 28;
        public const long CoatType = 30, StripeCoat = 31, InspectionPhase = 40, LoaSubPhase = 41, StartSubPhase = 42, CdiPhase = 43, TsStartSubPhase = 44;
        public const long TsmRole = 50, Comp1 = 51;

        public const long SiteSpecId = 100;
        public const long MainSystemId = 110;
        public const long HullPosition = 500;
        public const long ZoneWithRecord = 1;
        public const long EmptyZone = 2;
        public const long CcsRecord = 1;
        public const long FolderId = 60;
        public const long BatchId = 1;
        public const long ProductId = 81;
        public const long PdpMasterId = 90;
        public const long RegionId = 3;

        private readonly string path = Path.Combine(Path.GetTempPath(), "sm-core-" + Guid.NewGuid().ToString("N") + ".db");

        public SQLiteConnection Connection { get; }

        public SyncedProjectFixture()
        {
            Connection = new SQLiteConnection(path, storeDateTimeAsTicks: true);
            // Initialse keeps the first instance it made, so start from none.
            DBHelper.dBHelper = null;
            DBHelper.Initialse(Connection);
            AutoMapperBootstrapper.BootStrap();
            DataFlowClass.ProjectId = ProjectId;
            Seed();
        }

        public void Dispose()
        {
            Connection.Close();
            File.Delete(path);
        }

        private void Seed()
        {
            var c = Connection;
            c.Insert(new SM_Mob_UserDetails { EmployeeId = UserId, Username = "inspector", FullName = "Ann Inspector" });
            c.Insert(new SM_Mob_IndexProjects { ProjectId = ProjectId, ProjectName = "MV Example", Status = "Open", Role = "TSM", EmployeeId = UserId, IsSyncCompleted = true, LastSynced = DateTime.Now.AddDays(-2) });
            c.Insert(new SM_Mob_ProjectMembers { PersonId = 1, ProjectId = ProjectId, EmployeeId = UserId, Name = "Ann Inspector", FirstName = "Ann", LastName = "Inspector", PersonRoleId = TsmRole });

            Code(HullGroup, "PositionalGroup", "SPGHU", "Hull");
            Code(FlatBottom, "Position", "SPFBM", "Flat bottom", HullGroup);
            Code(SideBottom, "Position", "SPSDM", "Side bottom", HullGroup);
            Code(AftPeak, "Position", "SPAfP", "Aft peak");
            Code(ForePeak, "Position", "SPFPK", "Fore peak");
            Code(OtherGroup, "PositionalGroup", "SPGEI", "Engine and interior");
            Code(EngineRoom, "Position", "SPERM", "Engine room", OtherGroup);
            long sequence = 1;
            foreach (var (id, code, name) in new[] { (Afp, "AFPSR", "AFP survey"), (Fwc, "FWCSR", "FWC"), (Ccs, "CCSSR", "CCS survey"), (SurfacePrep, "SRPSR", "Surface preparation"), (Coat1, "ACSR1", "Coat 1 applied"), (Dry1, "DCSR1", "Coat 1 dry"), (Coat2, "ACSR2", "Coat 2 applied"), (Dry2, "DCSR2", "Coat 2 dry"), (Final, "FISNP", "Final inspection") })
            {
                Code(id, "TaskType", code, name);
                c.Insert(new SM_IR_TaskTypeCodes { TaskTypeCodesId = (int)id, ReferenceCodeId = id, TaskTypeName = name, CssClassCode = "c" + code, TaskSequence = id == Final ? 21 : (int)sequence++ });
            }
            Code(CoatType, "CoatType", "CTAF1", "Antifouling");
            Code(StripeCoat, "CoatType", "CTSC1", "Stripe coat");
            Code(InspectionPhase, "Phase", "PHTIP", "Inspection preparation");
            Code(LoaSubPhase, "SubPhase", "SPLDC", "LOA and draught", InspectionPhase);
            Code(StartSubPhase, "SubPhase", "SPSTR", "Start", InspectionPhase);
            Code(CdiPhase, "Phase", "PHCDL", "CDI live");
            Code(TsStartSubPhase, "SubPhase", "SPTSS", "TS start", CdiPhase);
            Code(TsmRole, "Role", "TSTSM", "TSM");
            Code(Comp1, "Component", "CMP01", "Base");
            c.Insert(new SM_SYS_SystemPositionsCodes { ReferenceCodeId = FlatBottom, AFPSurveyFlag = false });

            c.Insert(new SM_SS_SiteSpecMenu { SiteSpecId = SiteSpecId, ProjectId = ProjectId, SiteSpecMainId = 1, RevisionNumber = 1, SequenceNumber = 1, CurrentNumber = 1, TotalNumber = 1, ReviewStatus = "Issued", SiteSpecFullName = "Site spec 1" });
            c.Insert(new SM_SS_SiteSpecMain { Id = 1, ProjectId = ProjectId, SitespecNo = 1 });
            c.Insert(new SM_SS_SiteSpec { Id = SiteSpecId, ProjectId = ProjectId, SiteSpecMainId = 1, RevisionNo = 1, Status = "Draft" });
            c.Insert(new SM_SS_MainCoatingSystems { Id = MainSystemId, SiteSpecId = SiteSpecId, SystemNo = 1 });
            c.Insert(new SM_SS_MainSystemCoats { Id = 1, SiteSpecId = SiteSpecId, MainCoatingSystemId = MainSystemId, MainSeqNo = 1, Type = CoatType });
            c.Insert(new SM_SS_MainSystemCoats { Id = 2, SiteSpecId = SiteSpecId, MainCoatingSystemId = MainSystemId, MainSeqNo = 2, Type = CoatType });
            c.Insert(new SM_SS_SystemPositions { ProjectId = ProjectId, SiteSpecId = SiteSpecId, IrSysPosId = HullPosition, MainCoatingSystemId = MainSystemId, PositionalGroup = HullGroup, Position = FlatBottom, SysPosEstArea = 1200 });
            foreach (var zone in new[] { ZoneWithRecord, EmptyZone })
            {
                c.Insert(new SM_IR_HullMapImages { HullMapId = zone, SharedHullMapId = zone, ProjectId = ProjectId, ZoneId = zone, ZoneName = "FB" + zone, AbrphotoLabel = "FB" + zone, PoistionalGroupId = FlatBottom, HullDivisionNo = 1, ZoneRowSequence = 1, ZoneColumnSequence = (int)zone, SplitCase = false, RotationAngle = 90 });
            }
            c.Insert(new SM_IR_InspectionRecords { InspectionRecordsID = CcsRecord, ProjectId = ProjectId, SSISystemPositionId = HullPosition, HullMapId = ZoneWithRecord, TaskTypeCode = Ccs, InspectionProgress = 100, WorkstepProgressed = false, CompleteStatus = true, ExclamationStatus = false, IsDeleted = false, SiteSpecId = SiteSpecId, CreatedDate = DateTime.Now.AddDays(-1), Sync = 1 });

            c.Insert(new SM_ProjectPhase { ProjectID = ProjectId, PhaseID = InspectionPhase, SubPhaseID = StartSubPhase, Status = true });
            c.Insert(new SM_ProjectPhase { ProjectID = ProjectId, PhaseID = InspectionPhase, SubPhaseID = LoaSubPhase, Status = false });
            c.Insert(new SM_SYS_SupportTeam { EmployeeId = 1, RegionId = RegionId, RegionName = "Europe", CountryName = "Norway", FullName = "Sam Support", CompanyEmail = "sam@support.test", IsSuperUser = false });

            c.Insert(new SM_ML_Documents { DocumentId = 1, FileName = "hull-plan.pdf", DocumentType = "pdf", DocumentPath = "docs/hull-plan.pdf", IsVisible = true, UpdateDate = DateTime.Now });
            c.Insert(new SM_ML_MediaLibrary { ProjectId = ProjectId, MediaType = "Documents", DocumentId = 1, IsDeleted = false });

            c.Insert(new SM_MD_Products { ProductId = ProductId, BrandFamilyDetail = "SEAGUARD 100", Colour = "RED" });
            c.Insert(new SM_BSR_BatchSummary { BatchId = BatchId, ProjectId = ProjectId, ProductId = ProductId, CompNo = Comp1, Colour = "RED", BatchCode = "B-001", SiteId = 1, IsDeleted = false });
            c.Insert(new SM_FactorySitesMaster { SiteId = 1, SiteCode = "NO" });
            c.Insert(new SM_FactorySitesMaster { SiteId = 2, SiteCode = "KR" });

            c.Insert(new SM_MISC_PDPMaster { PDPMasterId = PdpMasterId, ProjectId = ProjectId, PDPNumber = "PDP-1", IsComplete = 1, PDPByeContent = new byte[] { 1, 2, 3 } });
            c.Insert(new SM_MISC_PDPPositionDetails { PDPPositionDetailsId = 1, PDPMasterId = PdpMasterId, PositionName = "Flat bottom", Dimension = "10 m2", CoatId = 1, ProductName = "SEAGUARD 100" });

            c.Insert(new SM_CDI_Project { ProjectId = ProjectId, AdviceFromSAR = "Check the boot top" });
            c.Insert(new SM_CDI_ProjectVessel { ProjectVessselId = 1, ProjectId = ProjectId, LengthOverall = 90, Draught = 6.5m, Sync = 1 });
            c.Insert(new SM_INT_CompetitorName { CompetitorNameid = 5, CompetitorName = "Other Paints", IsDeleted = false });
        }

        private void Code(long id, string category, string code, string value, long? parentId = null)
        {
            Connection.Insert(new SM_SYS_ReferenceCodes { ReferenceCodeId = id, ReferenceCategory = category, ReferenceCode = code, Value = value, ParentId = parentId, ReferenceSortOrder = (short)(id % 100), IsDeleted = false });
        }
    }
}
