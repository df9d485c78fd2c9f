using Android.Content;
using AndroidHost;
using Plugin.Connectivity;
using Sitemaster.DataBase;
using Sitemaster.Utility;
using StandIn;

namespace Sitemaster.Tests
{
    /// <summary>
    /// The app on the device stand-in with its database under a temporary HOME, and the server
    /// stand-in once a test signs in: the app starts as the launcher starts it (or a screen as
    /// the app starts it), a user signs in on the login screen and syncs a project from the
    /// project list, and the device's own shell taps and prints the screen.
    /// </summary>
    public sealed class ScreenDevice : IDisposable
    {
        public const string User = "inspector@stand-in.test";
        public const string Ship = "MV Nordic Star";

        private readonly string home = Path.Combine(Path.GetTempPath(), "sm-screen-" + Guid.NewGuid().ToString("N"));
        private readonly string oldHome = Environment.GetEnvironmentVariable("HOME");
        private readonly DeviceShell shell;
        private StandInServer server;

        public ScreenDevice()
        {
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("SITEMASTER_SIGNIN_USER", User);
            CrossConnectivity.Current.IsConnected = true;
            DataFlowClass.IsSyncProgress = false;
            DBHelper.dBHelper = null;
            var app = typeof(Sitemaster.Droid.DashboardActivity).Assembly;
            shell = new DeviceShell(app);
            Device.Boot(app);
        }

        /// <summary>The server stand-in, started on first use.</summary>
        public StandInServer Server => server ??= new StandInServer();

        /// <summary>Starts the screen and returns it as the device prints it.</summary>
        public string Start(Type activity)
        {
            Device.Application.StartActivity(new Intent(Device.Application, activity).SetFlags(ActivityFlags.NewTask));
            return shell.Run("show");
        }

        /// <summary>
        /// Starts the app as the launcher does, in a new process as far as the app's data goes;
        /// returns its first screen.
        /// </summary>
        public string StartApp()
        {
            _ = Server;
            Device.EndApp();
            DBHelper.dBHelper = null;
            return shell.Start();
        }

        /// <summary>Starts the app, ticks the terms and logs in; returns the screen once signed in.</summary>
        public string SignIn()
        {
            StartApp();
            Run("check chkboxTerms", "tap btn_Login");
            return Run("wait 30000");
        }

        /// <summary>Signs in and syncs the ship's project; returns its dashboard.</summary>
        public string SignInAndSync(string ship = Ship)
        {
            SignIn();
            return Sync(ship);
        }

        /// <summary>
        /// Taps the ship's project on the project list (opened from the drawer when another screen
        /// is shown), which syncs it and opens its dashboard; returns the screen once the sync has
        /// ended.
        /// </summary>
        public string Sync(string ship = Ship)
        {
            string screen = Run("show");
            if (!screen.StartsWith("== IndexActivity"))
            {
                Run("tap imbHamburger");
                screen = Run("tap txtindex");
            }
            Run("tap indexProjectList " + ProjectItem(screen, ship));
            return Run("wait 60000");
        }

        /// <summary>
        /// The list item of the ship's project on the project list.
        /// </summary>
        public static int ProjectItem(string screen, string ship)
        {
            var lines = screen.Split('\n');
            int at = Array.FindIndex(lines, l => l.Contains("#ShipName TextView \"" + ship));
            string item = lines.Take(at).Last(l => l.TrimStart().StartsWith("["));
            return int.Parse(item.TrimStart().Substring(1, item.TrimStart().IndexOf(']') - 1));
        }

        /// <summary>Device commands (tap, tab, back ...) in turn; returns the screen after the last.</summary>
        public string Run(params string[] commands)
        {
            string screen = "";
            foreach (var command in commands)
            {
                screen = shell.Run(command);
            }
            return screen;
        }

        public void Dispose()
        {
            while (Device.Outside != null)
            {
                Device.Back();
            }
            Device.FinishAll();
            UiLoop.Main.RunFor(200, 50);
            Device.EndApp();
            DBHelper._connection?.Close();
            DBHelper.dBHelper = null;
            CrossConnectivity.Current.IsConnected = true;
            server?.Dispose();
            Environment.SetEnvironmentVariable("HOME", oldHome);
            Directory.Delete(home, true);
        }
    }
}
