using Android.Content;
using AndroidHost;
using Sitemaster.Constants;
using Sitemaster.DataBase;
using Sitemaster.Droid;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Tests.CoreJobs;
using Sitemaster.Utility;
using StandIn;

namespace Sitemaster.Tests.RecordScreens
{
    /// <summary>
    /// The device with the synced core project and what the survey, cleaning, final inspection
    /// and secondary-system screens pick from: extents, dispersions, fouling types, common and
    /// scheme-listed coating defects, assessments, rework methods; a dried last coat on the
    /// empty hull zone, and a secondary system whose surface preparation was assessed.
    /// </summary>
    public sealed class RecordScreensFixture : IDisposable
    {
        public const long Extent25 = 201, Extent50 = 202, Extent100 = 203, General = 204, Scattered = 205, NotApplicable = 206;
        public const long NoFouling = 210, ThinSlime = 211, NoDefect = 212, Blistering = 213;
        public const long CcsDefectGroup = 220, DryFilmDefects = 221, Cracking = 222, MudCracking = 223;
        public const long FwcAssessment = 239, FinalAssessment = 249;
        public const long SecondarySystem = 520, MinorSystem = 130;
        public const long LastSeededRecord = 3;

        readonly string home = Path.Combine(Path.GetTempPath(), "sm-records-" + Guid.NewGuid().ToString("N"));
        readonly string oldHome = Environment.GetEnvironmentVariable("HOME");

        public SyncedProjectFixture Project { get; }

        public DeviceShell Shell { get; }

        public RecordScreensFixture()
        {
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            var app = typeof(SequentialInspectionProcess).Assembly;
            Shell = new DeviceShell(app);
            Device.Boot(app);
            Project = new SyncedProjectFixture();
            Seed();
        }

        void Seed()
        {
            Code(Extent25, "IRExtentPercentage", "IX025", "25");
            Code(Extent50, "IRExtentPercentage", "IX050", "50");
            Code(Extent100, "IRExtentPercentage", "IX100", "100");
            Code(General, "Dispersion", "DSP01", "General");
            Code(Scattered, "Dispersion", "DSP02", "Scattered");
            Code(NotApplicable, "General", "NA001", "NA");
            Code(230, "Misc", "CCNO9", "CCNO9");
            Code(231, "NotObservedCCS", "NOC01", "Not accessible");
            Code(232, "NotObservedAFP", "NOA01", "Not accessible");
            Code(NoFouling, "AFPFoulingType", "IRFT1", "No fouling");
            Code(ThinSlime, "AFPFoulingType", "IRFT2", "Thin slime");
            Code(NoDefect, "DefectGroup", "DFGR3", "No defect");
            Code(Blistering, "CCS:Most Common Defects", "CCD01", "Blistering");
            Code(CcsDefectGroup, "SDMGroup", "SDM03", "CCS defects");
            Code(DryFilmDefects, "DefectGroup", "DFGR1", "Dry film defects");
            Code(Cracking, "CCS:Defects", "CRK01", "Cracking");
            Code(MudCracking, "CCS:Defect details", "CRK02", "Mud cracking");
            // The flat bottom is under water, and its second zone has had its last coat dried.
            Project.Connection.Execute("UPDATE SM_SYS_SystemPositionsCodes SET ConditionImmersed = 1 WHERE ReferenceCodeId = ?", SyncedProjectFixture.FlatBottom);
            Project.Connection.Insert(new SM_IR_InspectionRecords { InspectionRecordsID = 2, ProjectId = SyncedProjectFixture.ProjectId, SSISystemPositionId = SyncedProjectFixture.HullPosition, HullMapId = SyncedProjectFixture.EmptyZone, TaskTypeCode = SyncedProjectFixture.Dry2, InspectionProgress = 100, WorkstepProgressed = true, CompleteStatus = true, ExclamationStatus = false, IsDeleted = false, SiteSpecId = SyncedProjectFixture.SiteSpecId, CreatedDate = DateTime.Now.AddDays(-1), Sync = 1 });
            // Rework methods, and the core assessments of a secondary system's rework by what was
            // observed.
            Code(260, "SPMethods", "SPMTH1", "Blasting");
            Code(261, "SPMethods", "SPMTH3", "Other: free-text");
            foreach (var (id, code, value, observed) in new[] { (262L, "SPCA1", "Good", "ALL_YES"), (263L, "SPCA2", "Fair", "YES_NO"), (264L, "SPCA3", "Not assessed", "ALL_NO") })
            {
                Project.Connection.Insert(new SM_SYS_ReferenceCodes { ReferenceCodeId = id, ReferenceCategory = "SP-MISC-CoreAssessment", ReferenceSubCategory = observed, ReferenceCode = code, Value = value, ReferenceSortOrder = (short)(id % 100), IsDeleted = false });
            }
            // A secondary system: a position with a minor coating system only.
            Project.Connection.Insert(new SM_SS_SystemPositions { ProjectId = SyncedProjectFixture.ProjectId, SiteSpecId = SyncedProjectFixture.SiteSpecId, IrSysPosId = SecondarySystem, MinorCoatingSystemId = MinorSystem, PositionalGroup = SyncedProjectFixture.OtherGroup, Position = SyncedProjectFixture.EngineRoom, SysPosEstArea = 40 });
            // A secondary system's final inspection is assessed by how its surface preparation was
            // assessed; the secondary checks know the final inspection task type as FINAL.
            Project.Connection.Execute("UPDATE SM_IR_TaskTypeCodes SET TaskTypeName = 'Final' WHERE ReferenceCodeId = ?", SyncedProjectFixture.Final);
            Project.Connection.Insert(new SM_IR_TaskTypeCodes_MinorSystems { TaskTypeCodesId = 101, ReferenceCodeId = SyncedProjectFixture.SurfacePrep, TaskTypeName = "Surface preparation", TaskSequence = 1 });
            Project.Connection.Insert(new SM_IR_TaskTypeCodes_MinorSystems { TaskTypeCodesId = 107, ReferenceCodeId = SyncedProjectFixture.Final, TaskTypeName = "Final", TaskSequence = 21 });
            Code(266, "SecondaryFinalAssessment", "FICA1", "Accepted");
            Code(267, "SecondaryFinalAssessment", "FICA2", "Not accepted");
            Project.Connection.Insert(new SM_IR_InspectionRecords { InspectionRecordsID = 3, ProjectId = SyncedProjectFixture.ProjectId, SSISystemPositionId = SecondarySystem, TaskTypeCode = SyncedProjectFixture.SurfacePrep, CoreAssessment = 262, InspectionProgress = 100, WorkstepProgressed = true, CompleteStatus = true, ExclamationStatus = false, IsDeleted = false, SiteSpecId = SyncedProjectFixture.SiteSpecId, CreatedDate = DateTime.Now.AddDays(-1), Sync = 1 });
            Scheme(CcsDefectGroup, (1, DryFilmDefects), (2, Cracking), (3, MudCracking));
            // Assessments of the cleaning (SDC09-12) and final inspection (SDC25-28) records: a
            // not-observed reason, and a core assessment with its action and client involvement.
            foreach (var (group, first) in new[] { (FwcAssessment, 240L), (FinalAssessment, 250L) })
            {
                Code(group, "SDMGroup", "SDM" + first, "Assessment");
                for (int column = 0; column < 4; column++)
                {
                    Code(first + column, "SDMColumn", "SDC" + (first == 240 ? 9 + column : 25 + column).ToString("00"), "Column", group);
                }
                Code(first + 5, "NotObserved", "NOB" + first, "Not accessible");
                Code(first + 6, "CoreAssessment", "GOO" + first, "Good");
                Code(first + 7, "ContractorAction", "NOA" + first, "No action");
                Code(first + 8, "ClientInvolvement", "INF" + first, "Informed");
                Scheme(group, (first, first + 5));
                Scheme(group, (first + 1, first + 6), (first + 2, first + 7), (first + 3, first + 8));
            }
        }

        void Code(long id, string category, string code, string value, long? parentId = null)
        {
            Project.Connection.Insert(new SM_SYS_ReferenceCodes { ReferenceCodeId = id, ReferenceCategory = category, ReferenceCode = code, Value = value, ParentId = parentId, ReferenceSortOrder = (short)(id % 100), IsDeleted = false });
        }

        long schemes;

        /// <summary>One row of a scheme: the code picked in each column.</summary>
        void Scheme(long group, params (long Column, long Code)[] row)
        {
            Project.Connection.Insert(new SM_SYS_SDMScheme { SchemeId = ++schemes, SchemeNameId = (int)group, SchemeData = "[" + string.Join(",", row.Select(x => $"{{\"columnId\":{x.Column},\"columnSelectedIds\":{x.Code}}}")) + "]", IsDeleted = false });
        }

        /// <summary>
        /// Opens the record editor on the empty hull zone as the create-record list opens it for
        /// the task type, or on a stored record; returns the screen once it has loaded.
        /// </summary>
        public string OpenEditor(long taskType, long recordId = 0, long system = SyncedProjectFixture.HullPosition)
        {
            bool onHull = system == SyncedProjectFixture.HullPosition;
            DataFlowClass.ProjectId = SyncedProjectFixture.ProjectId;
            DataFlowClass.SystemId = system;
            DataFlowClass.PositionId = onHull ? SyncedProjectFixture.FlatBottom : SyncedProjectFixture.EngineRoom;
            DataFlowClass.HullMapId = onHull ? SyncedProjectFixture.EmptyZone : (long?)null;
            DataFlowClass.TaskTypeCode = taskType;
            DataFlowClass.MultiZoneIds = onHull ? new List<MultizoneBO> { new MultizoneBO { ZoneId = SyncedProjectFixture.EmptyZone, ZoneName = "FB2" } } : null;
            BaseFragment.isHull = onHull;
            BaseFragment.isTank = false;
            BaseFragment.isOtherPositions = !onHull;
            BaseFragment.isNonSpecCCS = false;
            var intent = new Intent(Device.Application, typeof(SequentialInspectionProcess)).SetFlags(ActivityFlags.NewTask);
            intent.PutExtra(onHull ? BELRANIXConstants.IS_HULL : BELRANIXConstants.IS_OTHER_POSITION, true);
            intent.PutExtra("ZoneName", onHull ? "FB2" : "Engine room");
            if (recordId != 0)
            {
                intent.PutExtra(BELRANIXConstants.INSPECTION_RECORD_KEY, recordId);
                intent.PutExtra(BELRANIXConstants.IS_EDIT, "Edit");
            }
            Device.Application.StartActivity(intent);
            return Shell.Run("wait 1500");
        }

        /// <summary>
        /// The record list of the position: a hull zone's records, or a secondary system's.
        /// </summary>
        public string ShowRecordList(long system)
        {
            var intent = new Intent(Device.Application, system == SyncedProjectFixture.HullPosition ? typeof(InspectionRecordsActivity) : typeof(SecondarySystemLLVActivity)).SetFlags(ActivityFlags.NewTask);
            intent.PutExtra(BELRANIXConstants.IS_HULL, system == SyncedProjectFixture.HullPosition);
            intent.PutExtra(BELRANIXConstants.IR_SYS_POS_ID, system);
            Device.Application.StartActivity(intent);
            return Shell.Run("wait 1500");
        }

        public string Run(params string[] commands)
        {
            string screen = "";
            foreach (var command in commands)
            {
                screen = Shell.Run(command);
            }
            return screen;
        }

        public void Dispose()
        {
            Device.FinishAll();
            UiLoop.Main.RunFor(200, 50);
            Project.Dispose();
            DBHelper.dBHelper = null;
            Environment.SetEnvironmentVariable("HOME", oldHome);
            Directory.Delete(home, true);
        }
    }
}
