using Plugin.Connectivity;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using Xunit;

namespace Sitemaster.Tests
{
    /// <summary>
    /// Sign-in and project sync as a user does them on the device, against the server stand-in
    /// and the sign-in stand-in, and the rules the core's controllers keep on them.
    /// </summary>
    [Collection("Database")]
    public class NetworkJobTests : IDisposable
    {
        private const long ProjectId = 101;
        private readonly ScreenDevice device = new ScreenDevice();
        private readonly RecordingScreen screen = new RecordingScreen();

        public void Dispose()
        {
            device.Dispose();
        }

        [Fact]
        public void LogInSavesTokenUserAndProjectsAndKeepsTheOfflineWindow()
        {
            Assert.StartsWith("== IndexActivity", device.SignIn());

            Assert.Equal(SignIn.SignInToken.Issue(ScreenDevice.User), DBHelper.GetDBHelper().GetLoginResponse().access_token);
            Assert.Equal(5001, DBHelper.GetDBHelper().GetUserDetails().EmployeeId);
            Assert.Equal(new long[] { 101, 102 }, DBHelper.GetDBHelper().GetIndexProjects().Select(x => x.ProjectId).OrderBy(x => x));
            var loginController = new LoginController(screen, CancellationToken.None, null);
            Assert.Equal(50002, loginController.CheckLastLogin());

            // Offline inside the window the user goes in without the server.
            CrossConnectivity.Current.IsConnected = false;
            Assert.Equal(StatusCodes.SessionTimeOut, loginController.CheckLastLogin());
            int navigated = screen.Navigated;
            loginController.Login(null);
            Assert.Equal(navigated + 1, screen.Navigated);

            // Once the window has passed, not.
            var user = DBHelper.GetDBHelper().GetUserDetails();
            user.LastLoginDate = DateTime.Now.AddMinutes(-1);
            DBHelper.GetDBHelper().SaveUserDetails(user);
            Assert.Equal(50001, loginController.CheckLastLogin());
            loginController.LoadIndex(null, false);
            Assert.Equal(navigated + 1, screen.Navigated);
        }

        [Fact]
        public async Task SyncKeepsTheClientToggleAndBringsSubPhasesDownAndTheRecentEditsButNoBatchOnALaterSync()
        {
            device.SignInAndSync();

            Assert.False((await SyncDataDL.GetProjectSwitch(ProjectId, (int)ProjectSwitchMasterEnum.ClientToggle)).ProjectSwitchSelected);
            var tsInProgress = new DashBoardController(screen).FetchingSubPhases(RCDL.TS_IN_PROGRESS, ProjectId);
            Assert.Equal(new[] { true, false, false, false, false, false }, tsInProgress.SubPhase.Select(x => x.Status));
            // The first sync brought records and media down, which leaves the recent edits to a later one.
            Assert.Empty(DashBoardDL.GetRecentEdits(ProjectId));

            device.Sync();
            Assert.Equal("SiteSpec", Assert.Single(DashBoardDL.GetRecentEdits(ProjectId)).ScreenName);
            // The server's batch keeps its server id, so the later sync sent it up as no new batch.
            Assert.Equal(10321, Assert.Single(DBHelper._connection.Table<SM_BSR_BatchSummary>().Where(x => x.ProjectId == ProjectId).ToList()).WebBatchId);
        }
    }
}
