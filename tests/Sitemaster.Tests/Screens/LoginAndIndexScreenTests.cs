/*
 * Drives the app through a ScreenDevice by sending text commands such as "tap", "check", "wait"
 * and "network off", then asserting on the screen text that each command returns. In that text a
 * screen starts with "== Activity", views appear as "#id Type "text"" with flags like [disabled],
 * and a dialog follows "-- dialog". Tests that need a signed-in or synced state begin with SignIn
 * or SignInAndSync, and the others begin with StartApp. Some tests also read the local database
 * through DBHelper._connection or DataFlowClass to check what a sync stored. The "Database"
 * collection keeps these tests from running alongside other tests in that collection.
 */
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Utility;
using Xunit;

namespace Sitemaster.Tests.Screens
{
    /// <summary>
    /// The app's start, sign-in, project list, sync, drawer and logout, run on the device stand-in
    /// with the server and sign-in stand-ins, as a user taps through them.
    /// </summary>
    [Collection("Database")]
    public class LoginAndIndexScreenTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so each test gets a fresh
        /// device and no screen state carries over.
        /// </summary>
        private readonly ScreenDevice device = new ScreenDevice();

        public void Dispose()
        {
            // xUnit calls Dispose once each test ends, whether it passed or failed, so the device
            // is released every time.
            device.Dispose();
        }

        [Fact]
        public void TheTermsTickEnablesLogin()
        {
            string screen = device.StartApp();

            Assert.StartsWith("== LoginActivity", screen);
            Assert.Contains("#btn_Login Button \"Log in\" [disabled]", screen);
            // The "\n" right after "Log in" shows that the [disabled] flag is gone. Ticking the
            // box a second time unticks it, so the button is disabled again.
            Assert.Contains("#btn_Login Button \"Log in\"\n", device.Run("check chkboxTerms"));
            Assert.Contains("#btn_Login Button \"Log in\" [disabled]", device.Run("check chkboxTerms"));
        }

        [Fact]
        public void LoginWithoutNetworkShowsTheNoInternetDialog()
        {
            device.StartApp();
            device.Run("check chkboxTerms");
            // With the network off, the tap stays on LoginActivity. The dialog's message is
            // matched only by its opening words.
            device.Run("network off");

            string screen = device.Run("tap btn_Login");

            Assert.StartsWith("== LoginActivity", screen);
            Assert.Contains("#btn_Login Button", screen);
            Assert.Contains("-- dialog\n  #message TextView \"No internet connection.", screen);
        }

        [Fact]
        public void LoginListsTheUsersProjectsFromTheServer()
        {
            device.StartApp();
            device.Run("check chkboxTerms");

            // The screen right after the tap shows only the progress text. The 30000 wait gives
            // the sign-in and the project download time to finish before the list is read.
            Assert.Contains("\"Signing in…\"", device.Run("tap btn_Login"));
            string screen = device.Run("wait 30000");

            Assert.StartsWith("== IndexActivity", screen);
            Assert.Contains("#ShipName TextView \"MV Nordic Star - Drydock 2024\"", screen);
            Assert.Contains("#ShipName TextView \"MV Coral Bay - Newbuilding\"", screen);

            // Offline inside the offline window, a later start opens the list without the server.
            device.Run("network off");
            device.StartApp();
            Assert.StartsWith("== IndexActivity", device.Run("wait 30000"));
        }

        [Fact]
        public void ALaterStartOpensTheListWithoutSigningInAgain()
        {
            device.SignIn();
            // No user for the sign-in page: only the kept account can open the list.
            Environment.SetEnvironmentVariable("SITEMASTER_SIGNIN_USER", "");

            // StartApp returns before the list has loaded, so the wait is what lets the app reach
            // IndexActivity.
            device.StartApp();
            string screen = device.Run("wait 30000");

            Assert.StartsWith("== IndexActivity", screen);
            Assert.Contains("MV Nordic Star - Drydock 2024", screen);
        }

        [Fact]
        public void ATapSyncsTheProjectAndOpensItsDashboard()
        {
            device.SignIn();

            // Tapping the first project opens the sync popup, marked by #syncFirstMessage. The
            // 60000 wait lets the sync run to the end, after which the dashboard shows with no
            // dialog left and 101 is the current project id.
            Assert.Contains("#syncFirstMessage", device.Run("tap indexProjectList 0"));
            string screen = device.Run("wait 60000");

            Assert.StartsWith("== DashboardActivity", screen);
            Assert.DoesNotContain("-- dialog", screen);
            Assert.Equal(101, DataFlowClass.ProjectId);
            // Back returns to the project list, whose status line carries today's date in
            // dd-MMM-yyyy form.
            Assert.Contains("#Status TextView \"Last synced " + DateTime.Now.ToString("dd-MMM-yyyy"), device.Run("back"));
        }

        [Fact]
        public void ARecordSavedOnTheTabletGoesUpOnTheNextTap()
        {
            device.SignInAndSync();
            // An AFP survey of the hull's vertical side, from its map.
            device.Run("tap imbHamburger");
            device.Run("tap txtInspectionProgress");
            device.Run("tap HLVListView 0");
            device.Run("wait 3000");
            device.Run("tap imgMage 3");
            // Polls the screen up to 40 times, waiting 500 each time, until the "Vertical Side"
            // checkbox is drawn. The loop body is empty because the condition does both the
            // waiting and the check.
            for (int i = 0; i < 40 && !device.Run("wait 500").Contains("#chkBox CheckBox \"Vertical Side\""); i++)
            {
            }
            device.Run("check chkBox 0");
            device.Run("tap createInspectionbtn");
            device.Run("tap lvTaskTypes 0");
            device.Run("wait 1000");
            device.Run("type SPACedtInspectionProgress 50");
            device.Run("back");
            device.Run("wait 3000");
            // Sync 0 marks the record saved on leaving the editor as stored on the tablet only.
            var record = DBHelper._connection.Table<SM_IR_InspectionRecords>().Single(r => r.RecordName == "Vertical Side");
            Assert.Equal(0, record.Sync);
            device.Run("tap imbHamburger");
            // txtindex in the drawer brings back the project list, where the project's row shows
            // its last sync.
            Assert.Contains("#ShipName TextView \"MV Nordic Star - Drydock 2024\"\n        #Status TextView \"Last synced", device.Run("tap txtindex"));

            // Tapping the list's second entry starts a sync, after which the same record must read
            // Sync 1 and carry a nonzero server id.
            device.Run("tap indexProjectList 1");
            string screen = device.Run("wait 60000");

            Assert.StartsWith("== DashboardActivity", screen);
            record = DBHelper._connection.Table<SM_IR_InspectionRecords>().Single(r => r.InspectionRecordsID == record.InspectionRecordsID);
            Assert.Equal(1, record.Sync);
            Assert.NotEqual(0, record.WebInspectionRecordsID);
        }

        [Fact]
        public void GoBackAfterAFailedSyncOpensTheDashboardOfASyncedProjectAndTheBadgesCount()
        {
            device.SignInAndSync();
            // Run takes its commands in order: back to the project list first, then the network
            // off, so the next tap's sync fails.
            device.Run("back", "network off");

            string screen = device.Run("tap indexProjectList 0");

            // The failed sync keeps the popup open with the connection-lost message, and the
            // conflict badge counts 1.
            Assert.Contains("#syncThirdMessage TextView \"" + ResourceConstants.CONNECTION_LOST + "\"", screen);
            Assert.Contains("#conflictCount TextView \"1\"", screen);
            // Go back opens the dashboard because this project was synced earlier. Back from there
            // shows the badge still at 1.
            Assert.StartsWith("== DashboardActivity", device.Run("tap btnSyncGoBack"));
            Assert.Contains("#conflictCount TextView \"1\"", device.Run("back"));

            // The incomplete-sync screen lists what the failed sync logged.
            device.Run("tap imbHamburger");
            // The wait gives the log list time to load before it is read.
            screen = device.Run("tap txtIncompleteSync", "wait 2000");
            Assert.Contains("#incompleteSyncLogRecycler RecyclerView [1 items]", screen);
            Assert.Contains("#txtvesselNameICS TextView \"MV Nordic Star", screen);
            Assert.Contains("#txtICSErrorMsg TextView \"The connection was lost during sync.\"", screen);
        }

        [Fact]
        public void CancelDuringASyncEndsWithTheStoppedPopup()
        {
            device.SignIn();
            device.Run("tap indexProjectList 0");

            // Cancel is tapped while the sync is under way. Within the 5000 wait the popup
            // switches to the stopped message with its restart and go-back buttons.
            device.Run("tap btnSyncCancel");
            string screen = device.Run("wait 5000");

            Assert.Contains("-- dialog\n  #syncThirdMessage TextView \"" + ResourceConstants.SYNC_STOPPED + "\"\n  #btnSyncRestart Button \"Restart sync\"\n  #btnSyncGoBack Button \"Go back\"", screen);
            Assert.Contains("#Status TextView \"Incomplete Sync\"", screen);
        }

        [Fact]
        public void ASyncWithTheServerStoppedShowsTheConnectionErrorAndLogsIt()
        {
            device.SignIn();
            device.Server.Stop();

            device.Run("tap indexProjectList 0");
            string screen = device.Run("wait 30000");

            Assert.Contains("#syncThirdMessage TextView \"" + ResourceConstants.CONNECTION_LOST + "\"", screen);
            Assert.Contains("#Status TextView \"Incomplete Sync\"", screen);
            // Reads the stored log straight from the controller to check that the failure was
            // logged against project 101 with the same error type the popup shows.
            var log = new IncompleteSyncLogController(null).GetIncompleteSyncLogs();
            Assert.Contains(log, entry => entry.ProjectId == 101 && entry.ErrorType == ResourceConstants.CONNECTION_LOST);
            // A project never synced stays on the list.
            screen = device.Run("tap btnSyncGoBack");
            Assert.StartsWith("== IndexActivity", screen);
            Assert.DoesNotContain("-- dialog", screen);
        }

        [Fact]
        public void ARefusedSignInLeavesTheTermsUntickedOnTheNextStart()
        {
            Environment.SetEnvironmentVariable("SITEMASTER_SIGNIN_USER", "");
            device.StartApp();
            device.Run("check chkboxTerms");
            device.Run("tap btn_Login");
            device.Run("wait 10000");

            // A second StartApp shows the terms tick was not kept: the box text is followed
            // directly by a newline, with no [checked] flag.
            string screen = device.StartApp();

            Assert.Contains("#chkboxTerms CheckBox \"\"\n", screen);
            Assert.Contains("#btn_Login Button \"Log in\" [disabled]", screen);
        }

        [Fact]
        public void TheHamburgerOpensTheDrawerAndLogoutAsksForSignInAgain()
        {
            device.SignIn();

            // The hamburger opens the left navigation drawer, and its logout item goes straight
            // back to LoginActivity.
            Assert.Contains("#navigation_drawer_left NavigationView", device.Run("tap imbHamburger"));
            Assert.StartsWith("== LoginActivity", device.Run("tap txtlogout"));

            // After logout a restart stays on the sign-in screen, so nothing opens the list. After
            // the wait the login button is still disabled until the terms are ticked again.
            string screen = device.StartApp();
            Assert.StartsWith("== LoginActivity", screen);
            Assert.Contains("#btn_Login Button \"Log in\" [disabled]", device.Run("wait 5000"));
        }

        [Fact]
        public void TheTermsLinkOpensTheTerms()
        {
            device.StartApp();

            // The terms link hands a VIEW intent for the terms PDF to something outside the app,
            // and back returns to LoginActivity.
            string screen = device.Run("tap txtTerms");

            Assert.StartsWith("== (outside the app: Intent { act=android.intent.action.VIEW", screen);
            Assert.Contains("Terms and Conditions.pdf typ=application/pdf", screen);
            Assert.StartsWith("== LoginActivity", device.Run("back"));
        }
    }
}
