using System.Text.RegularExpressions;
using Android.Content;
using AndroidHost;
using Microsoft.Identity.Client;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid;
using Sitemaster.Models;
using Sitemaster.Tests.CoreJobs;
using Sitemaster.Utility;
using StandIn;

namespace Sitemaster.Tests.RecordEditor
{
    /// <summary>
    /// The device with project 101 signed in and synced from the server stand-in (its site spec
    /// issued, its flat bottom's zone surveyed at 50%), and the steps a user takes from the map to
    /// the record editor and from the record list back to it.
    /// </summary>
    public sealed class RecordEditorDevice : IDisposable
    {
        public const long ProjectId = 101;

        readonly string home = Path.Combine(Path.GetTempPath(), "sm-editor-" + Guid.NewGuid().ToString("N"));
        readonly string oldHome = Environment.GetEnvironmentVariable("HOME");
        readonly StandInServer server = new StandInServer();
        readonly DeviceShell shell;

        public RecordEditorDevice()
        {
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            DBHelper.dBHelper = null;
            var app = typeof(SequentialInspectionProcess).Assembly;
            shell = new DeviceShell(app);
            Device.Boot(app);
            var sync = Task.Run(SignInAndSync);
            for (int i = 0; i < 600 && !sync.IsCompleted; i++)
            {
                UiLoop.Main.RunFor(100, 50);
            }
            sync.GetAwaiter().GetResult();
        }

        /// <summary>
        /// What the login and project list screens do: the sign-in stand-in's token, the login,
        /// then the project's sync.
        /// </summary>
        static async Task SignInAndSync()
        {
            Environment.SetEnvironmentVariable("SITEMASTER_SIGNIN_USER", "inspector@stand-in.test");
            AuthenticationResult result = await new SignIn.SignInClient().AcquireTokenInteractive(new[] { "api://sitemaster/.default" }).ExecuteAsync();
            DBHelper.GetDBHelper().SaveLoginResponse(new SM_Mob_LoginResponse { access_token = result.AccessToken });
            var screen = new RecordingScreen();
            new LoginController(screen, CancellationToken.None, null).Login(null);
            for (int i = 0; i < 300 && DBHelper.GetDBHelper().GetUserDetails() == null; i++)
            {
                await Task.Delay(100);
            }
            DataFlowClass.ProjectId = ProjectId;
            DataFlowClass.IsSyncComplete = false;
            new IndexController(screen, CancellationToken.None).SyncVessel(ProjectId, false);
            for (int i = 0; i < 600 && !DataFlowClass.IsSyncComplete; i++)
            {
                await Task.Delay(100);
            }
        }

        /// <summary>
        /// Opens a screen as the app's navigation does (the high level view, for one); returns the
        /// screen once it has loaded.
        /// </summary>
        public string Start(Type activity)
        {
            DataFlowClass.ProjectId = ProjectId;
            Device.Application.StartActivity(new Intent(Device.Application, activity).SetFlags(ActivityFlags.NewTask));
            return shell.Run("wait 1500");
        }

        /// <summary>
        /// Opens the flat bottom's map as a user does from the high level view: the hull's main
        /// positions, then the flat bottom; returns the screen.
        /// </summary>
        public string OpenFlatBottomMap()
        {
            Start(typeof(HLVActivity));
            Run("tap HLVListView 0");
            Until("#imgMage ImageView");
            Run("tap imgMage 2");
            return Until("#chkBox CheckBox \"Flat Bottom\"");
        }

        /// <summary>
        /// Lets the app work (its maps load on a worker thread behind a progress dialog) until the
        /// screen shows the text and no dialog; returns the screen.
        /// </summary>
        public string Until(string text)
        {
            string screen = Run("wait 500");
            for (int i = 0; i < 40 && !(screen.Contains(text) && !screen.Contains("\n-- dialog")); i++)
            {
                Thread.Sleep(100);
                screen = Run("wait 500");
            }
            return screen;
        }

        /// <summary>
        /// On the map: picks the flat bottom's zone, taps create and picks the task type by the
        /// name the create-record list shows; returns the record editor's screen.
        /// </summary>
        public string CreateRecord(string taskTypeName)
        {
            Until("#chkBox CheckBox");
            string screen = Run("check chkBox 0", "tap createInspectionbtn");
            var names = Regex.Matches(screen, "#txt_spinner_item TextView \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToList();
            int item = names.IndexOf(taskTypeName);
            if (item < 0)
            {
                throw new InvalidOperationException("the create-record list offers " + string.Join(", ", names) + ", not " + taskTypeName + "\n" + screen);
            }
            return Run("tap lvTaskTypes " + item, "wait 1000");
        }

        /// <summary>
        /// On the map: the zone's record list; returns its screen.
        /// </summary>
        public string OpenRecordList()
        {
            Until("#chkBox CheckBox");
            Run("tap inspectionRecordbtn");
            return Until("#dataexportview RecyclerView");
        }

        /// <summary>
        /// In the record list: swipes the record's row and taps its edit button (the first one
        /// the swipe uncovers, at the row's end); returns the record editor's screen.
        /// </summary>
        public string EditRecord(long recordId)
        {
            string screen = Run("show");
            var ids = Regex.Matches(screen, "#txtInspectionRecordId TextView \"(\\d+)\"").Select(m => long.Parse(m.Groups[1].Value)).ToList();
            int row = ids.IndexOf(recordId);
            if (row < 0)
            {
                throw new InvalidOperationException("the record list does not show record " + recordId);
            }
            return Run("swipe dataexportview " + row, "tap dataexportview " + row + " end", "wait 1000");
        }

        /// <summary>
        /// Device commands in turn; returns the screen after the last.
        /// </summary>
        public string Run(params string[] commands)
        {
            string screen = "";
            foreach (var command in commands)
            {
                screen = shell.Run(command);
            }
            return screen;
        }

        public List<SM_IR_InspectionRecords> Records(string taskType)
        {
            long code = RCDL.GetReferenceCodeId(taskType);
            return DBHelper._connection.Table<SM_IR_InspectionRecords>().Where(x => x.TaskTypeCode == code && x.IsDeleted == false).ToList();
        }

        public void Dispose()
        {
            Device.FinishAll();
            UiLoop.Main.RunFor(200, 50);
            DBHelper._connection?.Close();
            DBHelper.dBHelper = null;
            server.Dispose();
            Environment.SetEnvironmentVariable("HOME", oldHome);
            Directory.Delete(home, true);
        }
    }
}
