using System.Net;
using System.Net.Sockets;
using Sitemaster.Constants;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using Sitemaster.Network;
using Sitemaster.Utility;
using SQLite;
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

        public void Dispose()
        {
            device.Dispose();
        }

        [Fact]
        public async Task SyncKeepsTheClientToggleAndBringsSubPhasesDownAndTheRecentEditsButNoBatchOnALaterSync()
        {
            string dashboard = device.SignInAndSync();

            Assert.False((await SyncDataDL.GetProjectSwitch(ProjectId, (int)ProjectSwitchMasterEnum.ClientToggle)).ProjectSwitchSelected);
            // The dashboard shows the project and its TS in progress sub-phases, the surveys' done.
            Assert.Contains("#subheadertitle TextView \"MV Nordic Star - Drydock 2024\"", dashboard);
            Assert.Matches("\"Surveys Started\"\\n\\s*#imgDashBoardTick ImageView \\[image: tickGreen\\]", dashboard);
            Assert.Matches("\"Surface Preparation Started\"\\n\\s*#imgDashBoardTick ImageView \\[image: tickGrey\\]", dashboard);
            // The first sync brought records and media down, which leaves the recent edits to a later one.
            Assert.Contains("#recentEditsRecycler RecyclerView [0 items]", dashboard);

            // The server's edit of the project's survey record is titled by its zone and opens the record.
            dashboard = device.Sync();
            Assert.Equal("Edit-CCS", Assert.Single(DashBoardDL.GetRecentEdits(ProjectId)).ScreenName);
            Assert.Contains("#TxtTitle TextView \"Hull > Flat Bottom / Flat Bottom / 001 / CC_SURVEY (50%)\"", dashboard);
            string record = device.Run("tap recentEditsRecycler 0");
            Assert.StartsWith("== SequentialInspectionProcess", record);
            Assert.Contains("#SPACedtInspectionProgress EditText \"50\"", record);
            // The server's batch keeps its server id, so the later sync sent it up as no new batch.
            Assert.Equal(10321, Assert.Single(DBHelper._connection.Table<SM_BSR_BatchSummary>().Where(x => x.ProjectId == ProjectId).ToList()).WebBatchId);
        }

        [Fact]
        public void APostAnsweredWithTheServersMarkerBodyOrAnErrorStatusIsRetriedOrEmptiedNotReturnedAsData()
        {
            DBHelper.Initialse(new SQLiteConnection(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "SitemasterDB.db"), storeDateTimeAsTicks: true));
            // A server at the app's address that answers every request with the body below.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string webApi = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/sitemasterwebapi/";
            probe.Stop();
            Environment.SetEnvironmentVariable("SITEMASTER_WEBAPI", webApi);
            APIInterface.webAPIServer = webApi;
            string body = "Request Errored out";
            int status = 200;
            using var server = new HttpListener();
            server.Prefixes.Add(webApi);
            server.Start();
            _ = Task.Run(async () =>
            {
                while (server.IsListening)
                {
                    var context = await server.GetContextAsync();
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body);
                    context.Response.StatusCode = status;
                    context.Response.ContentLength64 = bytes.Length;
                    await context.Response.OutputStream.WriteAsync(bytes);
                    context.Response.Close();
                }
            });
            string url = webApi + "SMMobile/CDIMobile/SyncCDIDetails";
            DataFlowClass.IsSyncProgress = true;
            try
            {
                // Off the device's UI thread, which only runs while a command runs.
                Task.Run(async () =>
                {
                    // "Errored out" empties the result; "being processed" is sent again and, still so after the last try, fails the sync.
                    Assert.Equal(string.Empty, await APIClient.GetResponseResult(APIClient.POST, url, "{}", CancellationToken.None, ProjectId));
                    Assert.Equal(string.Empty, await APIClient.GetResponseWithTimeout(APIClient.POST, url, "{}", CancellationToken.None, ProjectId));
                    body = "Request Being Processed";
                    var failure = await Assert.ThrowsAsync<Exception>(() => APIClient.GetResponseResult(APIClient.POST, url, "{}", CancellationToken.None, ProjectId));
                    Assert.Equal(ResourceConstants.SYNC_ERROR, failure.Message);
                    // A server error's body is no data either: every try fails, and so does the sync.
                    (body, status) = ("Internal server error", 500);
                    Assert.Equal(ResourceConstants.SYNC_ERROR, (await Assert.ThrowsAsync<Exception>(() => APIClient.GetResponseResult(APIClient.GET, url, "{}", CancellationToken.None, ProjectId))).Message);
                    await Assert.ThrowsAsync<Exception>(() => APIClient.GetResponseWithTimeout(APIClient.POST, url, "{}", CancellationToken.None, ProjectId));
                }).GetAwaiter().GetResult();
            }
            finally
            {
                DataFlowClass.IsSyncProgress = false;
            }
        }
    }
}
