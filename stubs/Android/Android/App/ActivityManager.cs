// Stand-in for android.app.ActivityManager: the app's own process, in the foreground while it shows an activity.
using System.Collections.Generic;

namespace Android.App
{
    public class ActivityManager : Java.Lang.Object
    {
        internal static readonly ActivityManager Instance = new ActivityManager();

        public IList<RunningAppProcessInfo> RunningAppProcesses
        {
            get
            {
                return new List<RunningAppProcessInfo>
                {
                    new RunningAppProcessInfo
                    {
                        // Only foreground or cached here; Android also reports levels such as
                        // visible and service.
                        Importance = StandIn.Device.Stack.Count > 0 ? Importance.Foreground : Importance.Cached,
                        PkgList = new[] { StandIn.Device.PackageName },
                    },
                };
            }
        }

        public class RunningAppProcessInfo : Java.Lang.Object
        {
            public Importance Importance { get; set; }

            public string[] PkgList { get; set; }
        }
    }

    public enum Importance
    {
        Foreground = 100,
        Cached = 400,
    }
}
