using System.Net.Http.Headers;
using AndroidHost;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using Sitemaster.Tests.CoreJobs;
using Sitemaster.Utility;
using StandIn;
using Xunit;

namespace Sitemaster.Tests.Screens
{
    /// <summary>
    /// The site spec, CDI live, batch summary and misc task screens on a project synced from the
    /// server stand-in, reached through the drawer as a user does.
    /// </summary>
    [Collection("Database")]
    public class CoreInfoAndMiscScreenTests : IClassFixture<CoreInfoAndMiscScreenTests.SyncedDevice>
    {
        private const string User = "inspector@stand-in.test";
        private const long Project = 101;
        // Project 102's site spec waits in customer review, for the inspector to issue it.
        private const long ReviewProject = 102;
        private const string ReviewShip = "MV Coral Bay";
        private readonly SyncedDevice synced;

        public CoreInfoAndMiscScreenTests(SyncedDevice synced)
        {
            this.synced = synced;
        }

        /// <summary>
        /// The app signed in with projects 101 and 102 synced, as a user leaves it; each test
        /// starts the app again from there.
        /// </summary>
        public sealed class SyncedDevice : IDisposable
        {
            public readonly StandInServer Server = new StandInServer();
            private readonly string home = Directory.CreateTempSubdirectory("sm-home-").FullName;
            public DeviceShell Device;

            public SyncedDevice()
            {
                Environment.SetEnvironmentVariable("HOME", home);
                Environment.SetEnvironmentVariable("SITEMASTER_SIGNIN_USER", User);
                CrossConnectivity.Current.IsConnected = true;
                DataFlowClass.IsSyncProgress = false;
                Start();
                Device.Run("check chkboxTerms");
                Device.Run("tap btn_Login");
                Device.Run("wait 30000");
                Device.Run("tap indexProjectList " + ProjectItem(Device.Run("show")));
                Device.Run("wait 60000");
                Device.Run("back");
                Device.Run("tap indexProjectList " + ProjectItem(Device.Run("show"), ReviewShip));
                Device.Run("wait 60000");
            }

            public string Start()
            {
                try
                {
                    StandIn.Device.EndApp();
                }
                catch (Exception)
                {
                    // A screen another test left open failed while closing; the app ends anyway.
                    StandIn.Device.Stack.Clear();
                    StandIn.Device.Windows.Clear();
                    UiLoop.Main.Clear();
                }
                DBHelper.dBHelper = null;
                Device = new DeviceShell(typeof(Droid.LoginActivity).Assembly);
                return Device.Start();
            }

            public void Dispose()
            {
                StandIn.Device.EndApp();
                Server.Dispose();
                Directory.Delete(home, true);
            }
        }

        /// <summary>
        /// The list item of the project on the project list.
        /// </summary>
        private static int ProjectItem(string screen, string ship = "MV Nordic Star")
        {
            var lines = screen.Split('\n');
            int at = Array.FindIndex(lines, l => l.Contains("#ShipName TextView \"" + ship));
            string item = lines.Take(at).Last(l => l.TrimStart().StartsWith("["));
            return int.Parse(item.TrimStart().Substring(1, item.TrimStart().IndexOf(']') - 1));
        }

        /// <summary>
        /// Starts the app again, syncs and opens the project and picks the drawer items.
        /// </summary>
        private string OpenFromDrawer(params string[] items)
        {
            return OpenFromDrawer("MV Nordic Star", items);
        }

        private string OpenFromDrawer(string ship, string[] items)
        {
            synced.Start();
            string screen = synced.Device.Run("wait 5000");
            synced.Device.Run("tap indexProjectList " + ProjectItem(screen, ship));
            synced.Device.Run("wait 60000");
            synced.Device.Run("tap imbHamburger");
            foreach (string item in items)
            {
                screen = synced.Device.Run("tap " + item);
            }
            return synced.Device.Run("wait 3000");
        }

        private string Run(params string[] commands)
        {
            string screen = "";
            foreach (string command in commands)
            {
                screen = synced.Device.Run(command);
            }
            return screen;
        }

        /// <summary>
        /// The project's next sync, as the project list starts it.
        /// </summary>
        private void SyncAgain(long project = Project)
        {
            new IndexController(new RecordingScreen(), CancellationToken.None).SyncVessel(project, false);
            for (int i = 0; i < 120 && DataFlowClass.IsSyncProgress && !DataFlowClass.IsSyncComplete; i++)
            {
                synced.Device.Run("wait 500");
            }
            DataFlowClass.IsSyncProgress = false;
        }

        /// <summary>
        /// What the server stand-in now sends for a route.
        /// </summary>
        private JToken ServerGet(string route)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", SignIn.SignInToken.Issue(User));
                return JToken.Parse(client.GetStringAsync(synced.Server.WebApi + route).Result);
            }
        }

        [Fact]
        public void IssuingTheSiteSpecChecksTheTimeMarksItAndTheNextSyncSendsIt()
        {
            Assert.Contains("#txtstatus TextView \"Customer Review\"", OpenFromDrawer(ReviewShip, new[] { "txtSpecData" }));
            Run("swipe spec_list_view 0", "tap spec_list_view 0", "pick spinnerSiteSpec 1", "pick spinnerCustomerName 1");

            // An issue time later than now is refused and the dialog stays.
            string screen = Run("type edit_hours 23", "type edit_minutes 59", "tap btnSelect");
            Assert.Contains("#message TextView \"The issue date cannot be in the future.\"", screen);
            screen = Run("tap OK", "type edit_hours 00", "type edit_minutes 00", "tap btnSelect");

            Assert.DoesNotContain("-- dialog", screen);
            Assert.Contains("#txtstatus TextView \"Pending Issuance\"", screen);
            SyncAgain(ReviewProject);
            var spec = ServerGet("SMMobile/SiteSpecMobile/GetSiteSpecDetailsByProjectID/" + ReviewProject)["SiteSpec"][0];
            Assert.True((bool)spec["IssuedByMobile"]);
        }

        [Fact]
        public void TheSiteSpecPdfOfTheSyncOpens()
        {
            OpenFromDrawer("txtSpecData");

            string screen = Run("tap spec_list_view 0");

            Assert.StartsWith("== (outside the app: Intent { act=android.intent.action.VIEW", screen);
            Assert.Contains("/sitespec-101.pdf_", screen);
        }

        [Fact]
        public void CdiLiveShowsItsTabsAndAnEditedVesselValueIsSavedAndSynced()
        {
            string screen = OpenFromDrawer("txtCoreInfo", "txtCDILive");
            Assert.Contains("#tabs TabLayout [selected: Coating Advisor] [5 tabs]", screen);
            Assert.Contains("TextView \"History of Last AF Application\"", screen);
            Run("tab tabs 2");
            Assert.Contains("#lbl_Second_num TextView \"Ina Inspector\"", Run("tap cdiContactsExpanderList 0"));
            Assert.Contains("#edt_LOA EditText \"183\"", Run("tab tabs 0"));

            Run("type edt_Breadth 32", "back");

            Assert.Equal(32, DBHelper._connection.Table<SM_CDI_ProjectVessel>().Single(v => v.ProjectId == Project).Breadth);
            SyncAgain();
            Assert.Equal(32, (int)ServerGet("SMMobile/CDIMobile/GetCDILiveInfo/" + Project)["CDIVesselData"]["Breadth"]);
        }

        [Fact]
        public void TheBatchSummaryListsThePaintsAndOpensAPaintsBatches()
        {
            string screen = OpenFromDrawer("txtCoreInfo", "txtBatchSummary");
            Assert.Contains("#txtPaintName TextView \"Marine Epoxy 100 Grey\"", screen);

            screen = Run("tap lvBatchSummaryReport 0");

            Assert.StartsWith("== BatchSummaryPaintDetailsActvity", screen);
            Assert.Contains("#txtColorHeader TextView \"Grey\"", screen);
            Assert.Contains("#txtComponentHeader TextView \"Base\"", screen);
            Assert.Contains("#edtBatchNumberReport EditText \"B101-001\" [disabled]", screen);
        }

        [Fact]
        public void MiscTasksOpenTheDrawingsList()
        {
            Assert.Contains("#miscHeader TextView \"Non Specific CCS\"", OpenFromDrawer("txtMisc"));

            string screen = Run("tap misListview 1");

            Assert.StartsWith("== PDP", screen);
            Assert.Contains("#lblFileName TextView \"Drawing 101-1\"", screen);
        }

        private static List<SM_SS_SystemPositions> NonSpecPositions()
        {
            return DBHelper._connection.Table<SM_SS_SystemPositions>().Where(p => p.NonSpecCcsPosition == 1).ToList();
        }

        [Fact]
        public void ANonSpecPositionWithItsZoneIsSavedListedAndDeleted()
        {
            int before = NonSpecPositions().Count;
            OpenFromDrawer("txtMisc");
            Run("tap misListview 0", "pick spinnerPositionalGroup 2", "pick spinnerMainPosition 2");
            Assert.DoesNotContain("#spinnerZone Spinner [selected: Select]", Run("pick spinnerZone 1"));

            string screen = Run("tap btnSaveNSPCCS");

            var position = NonSpecPositions().Last();
            Assert.Equal(before + 1, NonSpecPositions().Count);
            Assert.Equal(1008, position.PositionalGroup);
            Assert.Equal(1021, position.Position);
            Assert.StartsWith("== SequentialInspectionProcess", screen);
            Assert.Contains("#headertitle TextView \"Ballast Tanks > Double Bottom\"", screen);

            // Its survey saved with back, it is listed; picked and deleted, it goes.
            screen = Run("type txt_IRP_System_Area 250", "type SPACedtInspectionProgress 100", "back");
            Assert.Contains("#nspccsShipTitle2 TextView \"Ballast Tanks > Double Bottom\"", screen);
            screen = Run("longtap nspccsListView 0", "tap btnDeleteNSPCCS");
            Assert.DoesNotContain("#nspccsShipTitle2 TextView \"Ballast Tanks > Double Bottom\"", screen);
        }

        [Fact]
        public void ANonSpecPositionNeedsAZone()
        {
            int before = NonSpecPositions().Count;
            OpenFromDrawer("txtMisc");
            Run("tap misListview 0", "pick spinnerPositionalGroup 2", "pick spinnerMainPosition 2");

            string screen = Run("tap btnSaveNSPCCS");

            Assert.Contains("#message TextView \"Please select a zone.\"", screen);
            Assert.Equal(before, NonSpecPositions().Count);
        }
    }
}
