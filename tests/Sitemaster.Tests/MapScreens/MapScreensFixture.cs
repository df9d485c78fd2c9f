using Android.Content;
using AndroidHost;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using Sitemaster.Tests.CoreJobs;
using StandIn;

namespace Sitemaster.Tests.MapScreens
{
    /// <summary>
    /// The device with a synced project for the inspection-progress and map screens: the core
    /// fixture's project (hull group, flat bottom position with zones FB1 and FB2, a CCS record on
    /// FB1) with its zone images, plus a cargo hold and a ballast tank position with one tank and
    /// one zone each, and a secondary system in the engine group.
    /// </summary>
    public sealed class MapScreensFixture : IDisposable
    {
        public const long CargoGroup = 60, CargoHold = 61, BallastGroup = 62, BallastTank = 63;
        public const long CargoPosition = 600, BallastPosition = 610, SecondaryPosition = 620, MinorSystem = 130;
        public const long CargoZone = 700, BallastZone = 710;

        // A 4x4 PNG: zone images are cut by a pixel on each side when the maps are sized.
        static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAADklEQVR4nGNoQAIMxHEAcFIYAYPG8BkAAAAASUVORK5CYII=");

        readonly string home = Path.Combine(Path.GetTempPath(), "sm-screens-" + Guid.NewGuid().ToString("N"));

        public SyncedProjectFixture Project { get; }

        public DeviceShell Shell { get; }

        public MapScreensFixture()
        {
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            var app = typeof(Droid.HLVActivity).Assembly;
            Shell = new DeviceShell(app);
            Device.Boot(app);
            Project = new SyncedProjectFixture();
            Seed();
        }

        /// <summary>Starts the activity as another screen of the app would, and lets it load.</summary>
        public string Start(Type activity, Action<Intent> extras = null)
        {
            // The test runs on the UI thread, which need not be the thread that made the fixture.
            UiLoop.Main.Bind();
            var intent = new Intent(Device.Application, activity).SetFlags(ActivityFlags.NewTask);
            extras?.Invoke(intent);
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

        void Seed()
        {
            var c = Project.Connection;
            long projectId = SyncedProjectFixture.ProjectId, siteSpec = SyncedProjectFixture.SiteSpecId;
            c.Execute("UPDATE SM_IR_HullMapImages SET ImageInBytes = ?, Checkbox_X_Coordinate = 10, Checkbox_Y_Coordinate = 20", Png);
            // Task types are coloured by a hex code, as the web application sends them.
            c.Execute("UPDATE SM_IR_TaskTypeCodes SET CssClassCode = 'FFC000'");
            // The technical service has started (CDI live's TS start), so records may be created.
            c.Insert(new SM_ProjectPhase { ProjectID = projectId, PhaseID = SyncedProjectFixture.CdiPhase, SubPhaseID = SyncedProjectFixture.TsStartSubPhase, Status = true });

            Code(CargoGroup, "PositionalGroup", "SPGCH", "Cargo holds");
            Code(CargoHold, "Position", "SPHBL", "Hold bulkheads", CargoGroup);
            Code(BallastGroup, "PositionalGroup", "SPGBT", "Ballast tanks");
            Code(BallastTank, "Position", "SPTAN", "Ballast tank", BallastGroup);
            foreach (var (position, group, code) in new[] { (CargoPosition, CargoGroup, CargoHold), (BallastPosition, BallastGroup, BallastTank) })
            {
                c.Insert(new SM_SS_SystemPositions { ProjectId = projectId, SiteSpecId = siteSpec, IrSysPosId = position, MainCoatingSystemId = SyncedProjectFixture.MainSystemId, PositionalGroup = group, Position = code, SysPosEstArea = 300 });
            }
            c.Insert(new SM_SS_MinorSystems { Id = MinorSystem, SiteSpecId = siteSpec, SystemNo = 1 });
            c.Insert(new SM_SS_SystemPositions { ProjectId = projectId, SiteSpecId = siteSpec, IrSysPosId = SecondaryPosition, MinorCoatingSystemId = MinorSystem, PositionalGroup = SyncedProjectFixture.OtherGroup, Position = SyncedProjectFixture.EngineRoom });

            Tank(1, CargoGroup, CargoHold, CargoPosition, CargoZone, "CH 1");
            Tank(2, BallastGroup, BallastTank, BallastPosition, BallastZone, "WBT 1");
            // A second cargo hold tank, on a position of its own, whose map (LLV) is not assigned yet.
            c.Insert(new SM_IR_TankMapHLV { ProjectID = projectId, PositionGroupId = CargoGroup, PositionId = CargoHold, TankId = 3, TankName = "CH 2", Row = 2, Col = 1, Rspan = 1, Cspan = 1, SystemPositionsId = CargoPosition + 1, SiteSpecId = siteSpec });
        }

        void Tank(long tankId, long group, long position, long systemPosition, long zone, string name)
        {
            var c = Project.Connection;
            c.Insert(new SM_IR_TankMapHLV { ProjectID = SyncedProjectFixture.ProjectId, PositionGroupId = group, PositionId = position, TankId = tankId, TankName = name, LLVId = zone, Row = 1, Col = 1, Rspan = 1, Cspan = 1, SystemPositionsId = systemPosition, SiteSpecId = SyncedProjectFixture.SiteSpecId });
            c.Insert(new SM_TankData_LLV { irsysposid = systemPosition, No = tankId, LLVImageId = zone, ZoneArea = 50, TankName = name, LLVImageType = "Tank", PositionId = position, PositionGroupId = group, ProjectId = SyncedProjectFixture.ProjectId });
            c.Insert(new SM_TankData_LLVImages { LLVImageId = zone, ZoneId = zone, ZoneName = name + " top", ZoneRowSequence = 0, ZoneColumnSequence = 0, CellAlign = "center", Checkbox_X_Coordinate = 10, Checkbox_Y_Coordinate = 10, ImageInBytes = Png });
        }

        void Code(long id, string category, string code, string value, long? parentId = null)
        {
            Project.Connection.Insert(new SM_SYS_ReferenceCodes { ReferenceCodeId = id, ReferenceCategory = category, ReferenceCode = code, Value = value, ParentId = parentId, ReferenceSortOrder = (short)(id % 100), IsDeleted = false });
        }

        public void Dispose()
        {
            while (Device.Top != null)
            {
                Device.Top.Finish();
                Shell.Run("wait 100");
            }
            Project.Dispose();
            Directory.Delete(home, true);
        }
    }
}
