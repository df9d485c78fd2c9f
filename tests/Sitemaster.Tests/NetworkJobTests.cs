using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Identity.Client;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using Sitemaster.Utility;
using SQLite;
using Xunit;

namespace Sitemaster.Tests
{
    /// <summary>
    /// Sign-in, project sync and sign-out through the core's controllers, as LoginActivity and
    /// IndexActivity drive them, against the server stand-in and the sign-in stand-in.
    /// </summary>
    [Collection("Database")]
    public class NetworkJobTests : IDisposable
    {
        private const long ProjectId = 101;
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
        private readonly SQLiteConnection connection;
        private readonly StandInServer server = new StandInServer();
        private readonly RecordingScreen screen = new RecordingScreen();

        public NetworkJobTests()
        {
            connection = new SQLiteConnection(path, storeDateTimeAsTicks: true);
            DBHelper.dBHelper = null;
            DBHelper.Initialse(connection);
            CrossConnectivity.Current.IsConnected = true;
        }

        public void Dispose()
        {
            CrossConnectivity.Current.IsConnected = true;
            server.Dispose();
            connection.Close();
            File.Delete(path);
        }

        /// <summary>
        /// What LoginActivity does: the sign-in stand-in's token is saved, then LoginController.Login.
        /// </summary>
        private async Task<string> LogIn()
        {
            Environment.SetEnvironmentVariable("SITEMASTER_SIGNIN_USER", "inspector@stand-in.test");
            AuthenticationResult result = await new SignIn.SignInClient().AcquireTokenInteractive(new[] { "api://sitemaster/.default" }).ExecuteAsync();
            DBHelper.GetDBHelper().SaveLoginResponse(new SM_Mob_LoginResponse { access_token = result.AccessToken });
            new LoginController(screen, CancellationToken.None, null).Login(null);
            await screen.WaitFor(() => screen.Navigated > 0 || screen.Errors.Count > 0);
            return result.AccessToken;
        }

        private async Task Sync()
        {
            // The project the user has opened, as the app keeps it.
            DataFlowClass.ProjectId = ProjectId;
            DataFlowClass.IsSyncComplete = false;
            new IndexController(screen, CancellationToken.None).SyncVessel(ProjectId, false);
            await screen.WaitFor(() => DataFlowClass.IsSyncComplete);
        }

        [Fact]
        public async Task LogInSavesTokenUserAndProjectsAndKeepsTheOfflineWindow()
        {
            string token = await LogIn();

            Assert.Empty(screen.Errors);
            Assert.Equal(token, DBHelper.GetDBHelper().GetLoginResponse().access_token);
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
        public async Task SyncBringsProjectDataDownAndPushesALocalRecord()
        {
            string token = await LogIn();
            await Sync();

            Assert.True(connection.Table<SM_SYS_ReferenceCodes>().Count() > 0);
            Assert.True(connection.Table<SM_SS_SiteSpecMenu>().Where(x => x.ProjectId == ProjectId).Count() > 0);
            Assert.True(connection.Table<SM_IR_HullMapImages>().Where(x => x.ProjectId == ProjectId).Count() > 0);
            Assert.True(connection.Table<SM_TankData_LLV>().Where(x => x.ProjectId == ProjectId).Count() > 0);
            Assert.True(connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == ProjectId).Count() > 0);
            Assert.True(connection.Table<SM_ML_ShipPartImages>().Count() > 0);
            Assert.True(connection.Table<SM_ML_Documents>().Count() > 0);
            Assert.True(connection.Table<SM_SYS_SupportTeam>().Count() > 0);
            Assert.Contains(screen.Popups, x => x.FirstBlackMessage == "SYNC_INDEX_MESSAGE");

            // A record saved on the device goes up with the next sync.
            long position = connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == ProjectId).First().IrSysPosId;
            connection.Insert(new SM_IR_InspectionRecords { ProjectId = ProjectId, SSISystemPositionId = position, TaskTypeCode = 1000, RecordName = "Job test record", Sync = 0, CreatedDate = DateTime.Now, UpdatedDate = DateTime.Now });
            await Sync();

            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                var body = new StringContent(JsonConvert.SerializeObject(new { projectId = ProjectId, lastSyncDate = "0001-01-01 00:00:00" }), System.Text.Encoding.UTF8, "application/json");
                var response = await client.PostAsync(server.WebApi + "api/SMMobile/BELRANIXMobile/GetIRWebDetails_Sync", body);
                var onServer = JsonConvert.DeserializeObject<InspectionRecordWebSyncBO>(await response.Content.ReadAsStringAsync());
                Assert.Contains(onServer.InspectionRecords, x => x.RecordName == "Job test record");
            }
        }

        [Fact]
        public async Task SyncKeepsTheClientToggleAndBringsSubPhasesDownAndTheRecentEditsOnALaterSync()
        {
            await LogIn();
            await Sync();

            Assert.False((await SyncDataDL.GetProjectSwitch(ProjectId, (int)ProjectSwitchMasterEnum.ClientToggle)).ProjectSwitchSelected);
            var tsInProgress = new DashBoardController(screen).FetchingSubPhases(RCDL.TS_IN_PROGRESS, ProjectId);
            Assert.Equal(new[] { true, false, false, false, false, false }, tsInProgress.SubPhase.Select(x => x.Status));
            // The first sync brought records and media down, which leaves the recent edits to a later one.
            Assert.Empty(DashBoardDL.GetRecentEdits(ProjectId));

            await Sync();
            Assert.Equal("SiteSpec", Assert.Single(DashBoardDL.GetRecentEdits(ProjectId)).ScreenName);
        }

        [Fact]
        public async Task SyncWithTheServerStoppedMidwayLogsTheIncompleteSync()
        {
            await LogIn();
            // The server goes away once the sync has reached the system data.
            screen.OnPopup = popup => { if (popup.FirstBlackMessage == "SYNC_SYSTEMDATA_MESSAGE") server.Stop(); };
            await Sync();

            var last = screen.Popups.Last();
            Assert.True(last.RestartSyncButton);
            Assert.False(string.IsNullOrEmpty(last.ThirdBlackMessage));
            Assert.Contains(new IncompleteSyncLogController(screen).GetIncompleteSyncLogs(), x => x.ProjectId == ProjectId);
        }

        [Fact]
        public async Task LogOutClearsLoginUserAndTerms()
        {
            await LogIn();
            Assert.True(DBHelper.CheckIfTermsOfUseAccepted());

            var loginController = new LoginController(screen);
            Assert.True(loginController.Logout());
            loginController.DeleteAcceptance();

            Assert.Null(DBHelper.GetDBHelper().GetLoginResponse());
            Assert.Null(DBHelper.GetDBHelper().GetUserDetails());
            Assert.False(DBHelper.CheckIfTermsOfUseAccepted());
        }

        /// <summary>
        /// The screen the controllers report to: it keeps what they show.
        /// </summary>
        private class RecordingScreen : IUpdateScreen
        {
            public ConcurrentQueue<SyncPopupBO> PopupQueue = new ConcurrentQueue<SyncPopupBO>();
            public List<object> Errors = new List<object>();
            public int Navigated;
            public Action<SyncPopupBO> OnPopup;

            public List<SyncPopupBO> Popups => PopupQueue.ToList();

            public void ShowDialog(object obj)
            {
                if (obj is SyncPopupBO popup)
                {
                    PopupQueue.Enqueue(popup);
                    OnPopup?.Invoke(popup);
                }
            }

            public void ShowError(object obj)
            {
                lock (Errors)
                {
                    Errors.Add(obj);
                }
            }

            public void ShowSuccess(object obj)
            {
                Interlocked.Increment(ref Navigated);
            }

            public void PopulateData(object obj)
            {
            }

            public void NavigateToScreen()
            {
                Interlocked.Increment(ref Navigated);
            }

            public async Task WaitFor(Func<bool> condition)
            {
                for (int i = 0; i < 1200 && !condition(); i++)
                {
                    await Task.Delay(100);
                }
                Assert.True(condition(), "timed out");
            }
        }
    }
}
