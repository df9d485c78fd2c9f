using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using Xunit;

namespace Sitemaster.Tests.Screens
{
    /// <summary>
    /// The site spec, CDI live, batch summary and misc task screens on a project synced from the
    /// server stand-in, reached through the drawer as a user does.
    /// </summary>
    [Collection("Database")]
    public class CoreInfoAndMiscScreenTests : IDisposable
    {
        /// <summary>
        /// The project id of the default ship, used to query its local CDI vessel row and its
        /// server data.
        /// </summary>
        private const long Project = 101;
        // Project 102's site spec waits in customer review, for the inspector to issue it.
        private const long ReviewProject = 102;
        private const string ReviewShip = "MV Coral Bay";
        /// <summary>
        /// A new device per test instance; xUnit makes one instance per test, so Dispose below
        /// tears down each test's app, database and server.
        /// </summary>
        private readonly ScreenDevice device = new ScreenDevice();

        public void Dispose()
        {
            device.Dispose();
        }

        /// <summary>
        /// Signs in, syncs and opens the project and picks the drawer items.
        /// </summary>
        private string OpenFromDrawer(params string[] items)
        {
            return OpenFromDrawer(ScreenDevice.Ship, items);
        }

        /// <summary>
        /// Ends on the screen shown after the last drawer tap. Items are tapped in the order given,
        /// so a nested entry such as txtCDILive must follow the group item that reveals it.
        /// </summary>
        private string OpenFromDrawer(string ship, string[] items)
        {
            device.SignInAndSync(ship);
            device.Run("tap imbHamburger");
            device.Run(items.Select(item => "tap " + item).ToArray());
            // Gives the tapped screen time to load before it is printed.
            return device.Run("wait 3000");
        }

        /// <summary>
        /// What the server stand-in now sends for a route.
        /// </summary>
        private JToken ServerGet(string route)
        {
            using (var client = new HttpClient())
            {
                // The token is issued for the same user the device signs in as, so the server
                // returns that user's projects.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", SignIn.SignInToken.Issue(ScreenDevice.User));
                return JToken.Parse(client.GetStringAsync(device.Server.WebApi + route).Result);
            }
        }

        [Fact]
        public void IssuingTheSiteSpecChecksTheTimeMarksItAndTheNextSyncSendsIt()
        {
            Assert.Contains("#txtstatus TextView \"Customer Review\"", OpenFromDrawer(ReviewShip, new[] { "txtSpecData" }));
            // The swipe and tap open the issue dialog for the first spec, and the two picks fill
            // its site spec and customer before the time is typed.
            device.Run("swipe spec_list_view 0", "tap spec_list_view 0", "pick spinnerSiteSpec 1", "pick spinnerCustomerName 1");

            // An issue time later than now is refused and the dialog stays.
            string screen = device.Run("type edit_hours 23", "type edit_minutes 59", "tap btnSelect");
            Assert.Contains("#message TextView \"The issue date cannot be in the future.\"", screen);
            // OK closes the refusal message; 00:00 is the earliest time of the day, so it is never
            // later than now.
            screen = device.Run("tap OK", "type edit_hours 00", "type edit_minutes 00", "tap btnSelect");

            Assert.DoesNotContain("-- dialog", screen);
            Assert.Contains("#txtstatus TextView \"Pending Issuance\"", screen);
            // The sync uploads the issued spec, so the server's copy read next shows it as issued
            // from mobile.
            device.Sync(ReviewShip);
            var spec = ServerGet("SMMobile/SiteSpecMobile/GetSiteSpecDetailsByProjectID/" + ReviewProject)["SiteSpec"][0];
            Assert.True((bool)spec["IssuedByMobile"]);
        }

        [Fact]
        public void TheSiteSpecPdfOfTheSyncOpens()
        {
            OpenFromDrawer("txtSpecData");

            string screen = device.Run("tap spec_list_view 0");

            // The PDF opens in another app through a VIEW intent, so the printed screen is the
            // outside-app marker rather than an activity of the app.
            Assert.StartsWith("== (outside the app: Intent { act=android.intent.action.VIEW", screen);
            Assert.Contains("/sitespec-101.pdf_", screen);
        }

        [Fact]
        public void CdiLiveShowsItsTabsAndAnEditedVesselValueIsSavedAndSynced()
        {
            string screen = OpenFromDrawer("txtCoreInfo", "txtCDILive");
            Assert.Contains("#tabs TabLayout [selected: Coating Advisor] [5 tabs]", screen);
            Assert.Contains("TextView \"History of Last AF Application\"", screen);
            device.Run("tab tabs 2");
            // The contacts tab's first group is expanded to show the contact name.
            Assert.Contains("#lbl_Second_num TextView \"Ina Inspector\"", device.Run("tap cdiContactsExpanderList 0"));
            Assert.Contains("#edt_LOA EditText \"183\"", device.Run("tab tabs 0"));

            // Back leaves the screen, which saves the typed breadth to the local table.
            device.Run("type edt_Breadth 32", "back");

            Assert.Equal(32, DBHelper._connection.Table<SM_CDI_ProjectVessel>().Single(v => v.ProjectId == Project).Breadth);
            // The server started again since the last sync: its CDI data is older than the edit.
            device.Server.Restart();
            // This sync must keep the local edit and send it, not overwrite it with the server's
            // older CDI data.
            device.Sync();
            Assert.Equal(32, DBHelper._connection.Table<SM_CDI_ProjectVessel>().Single(v => v.ProjectId == Project).Breadth);
            Assert.Equal(32, (int)ServerGet("SMMobile/CDIMobile/GetCDILiveInfo" + Project)["CDIVesselData"]["Breadth"]);
        }

        [Fact]
        public void CdiLiveCutsEstimatedManDaysOf1000OrMoreToThreeDigits()
        {
            OpenFromDrawer("txtCoreInfo", "txtCDILive");

            // Typing 1000.5 leaves only the three digits 100 in the field.
            string screen = device.Run("tab tabs 1", "type edtEstimatedTSManDays 1000.5");

            Assert.DoesNotContain("!!", screen);
            Assert.Contains("#edtEstimatedTSManDays EditText \"100\"", screen);
        }

        [Fact]
        public void TheBatchSummaryListsThePaintsAndOpensAPaintsBatches()
        {
            string screen = OpenFromDrawer("txtCoreInfo", "txtBatchSummary");
            Assert.Contains("#txtPaintName TextView \"Marine Epoxy 100 Grey\"", screen);

            screen = device.Run("tap lvBatchSummaryReport 0");

            Assert.StartsWith("== BatchSummaryPaintDetailsActvity", screen);
            Assert.Contains("#txtColorHeader TextView \"Grey\"", screen);
            Assert.Contains("#txtComponentHeader TextView \"Base\"", screen);
            // Batch numbers show here but cannot be edited.
            Assert.Contains("#edtBatchNumberReport EditText \"B101-001\" [disabled]", screen);
        }

        [Fact]
        public void MiscTasksOpenTheDrawingsList()
        {
            Assert.Contains("#miscHeader TextView \"Non Specific CCS\"", OpenFromDrawer("txtMisc"));

            string screen = device.Run("tap misListview 1");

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
            // Counted first because the synced data may already hold non-spec positions.
            int before = NonSpecPositions().Count;
            OpenFromDrawer("txtMisc");
            device.Run("tap misListview 0", "pick spinnerPositionalGroup 2", "pick spinnerMainPosition 2");
            // Picking a zone must replace the Select placeholder; ANonSpecPositionNeedsAZone
            // covers saving without one.
            Assert.DoesNotContain("#spinnerZone Spinner [selected: Select]", device.Run("pick spinnerZone 1"));

            string screen = device.Run("tap btnSaveNSPCCS");

            // Takes the new row as the last one the table query returns.
            var position = NonSpecPositions().Last();
            Assert.Equal(before + 1, NonSpecPositions().Count);
            Assert.Equal(1008, position.PositionalGroup);
            Assert.Equal(1021, position.Position);
            Assert.StartsWith("== SequentialInspectionProcess", screen);
            Assert.Contains("#headertitle TextView \"Ballast Tanks > Double Bottom\"", screen);

            // Its survey saved with back, it is listed; picked and deleted, it goes.
            screen = device.Run("type txt_IRP_System_Area 250", "type SPACedtInspectionProgress 100", "back");
            Assert.Contains("#nspccsShipTitle1 TextView \"Double Bottom/Non Spec CCS\"", screen);
            Assert.Contains("#nspccsShipTitle2 TextView \"Ballast Tanks > Double Bottom\"", screen);
            // A tap with nothing picked opens it again.
            screen = device.Run("tap nspccsListView 0");
            Assert.DoesNotContain("!!", screen);
            Assert.StartsWith("== SequentialInspectionProcess", screen);
            device.Run("back");
            // The long tap picks the item and the delete button removes the picked position from
            // the list.
            screen = device.Run("longtap nspccsListView 0", "tap btnDeleteNSPCCS");
            Assert.DoesNotContain("#nspccsShipTitle2 TextView \"Ballast Tanks > Double Bottom\"", screen);
        }

        [Fact]
        public void ANonSpecPositionNeedsAZone()
        {
            int before = NonSpecPositions().Count;
            // Picking group 1 and a main position, then switching back to group 2, leaves the zone
            // unchosen even after a main position is picked again.
            OpenFromDrawer("txtMisc");
            // Another group offers its own main positions.
            device.Run("tap misListview 0", "pick spinnerPositionalGroup 1", "pick spinnerMainPosition 3", "pick spinnerPositionalGroup 2", "pick spinnerMainPosition 2");

            string screen = device.Run("tap btnSaveNSPCCS");

            Assert.Contains("#message TextView \"Please select a zone.\"", screen);
            // A refused save adds no row.
            Assert.Equal(before, NonSpecPositions().Count);
        }
    }
}
