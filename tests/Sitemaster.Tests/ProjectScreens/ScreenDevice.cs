using Android.Content;
using AndroidHost;
using Sitemaster.DataBase;
using StandIn;

namespace Sitemaster.Tests.ProjectScreens
{
    /// <summary>
    /// The app on the device stand-in with its database under a temporary HOME: the device boots the
    /// app (DataPath opens the database), a screen is started as the app starts it, and the device's
    /// own shell taps and prints the screen.
    /// </summary>
    public sealed class ScreenDevice : IDisposable
    {
        private readonly string home = Path.Combine(Path.GetTempPath(), "sm-screen-" + Guid.NewGuid().ToString("N"));
        private readonly string oldHome = Environment.GetEnvironmentVariable("HOME");
        private readonly DeviceShell shell;

        public ScreenDevice()
        {
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            DBHelper.dBHelper = null;
            var app = typeof(Sitemaster.Droid.DashboardActivity).Assembly;
            shell = new DeviceShell(app);
            Device.Boot(app);
        }

        /// <summary>Starts the screen and returns it as the device prints it.</summary>
        public string Start(Type activity)
        {
            Device.Application.StartActivity(new Intent(Device.Application, activity).SetFlags(ActivityFlags.NewTask));
            return shell.Run("show");
        }

        /// <summary>A device command (tap, tab, back ...); returns the screen after it.</summary>
        public string Run(string command)
        {
            return shell.Run(command);
        }

        public void Dispose()
        {
            while (Device.Outside != null)
            {
                Device.Back();
            }
            Device.FinishAll();
            UiLoop.Main.RunFor(200, 50);
            DBHelper._connection?.Close();
            DBHelper.dBHelper = null;
            Environment.SetEnvironmentVariable("HOME", oldHome);
            Directory.Delete(home, true);
        }
    }
}
