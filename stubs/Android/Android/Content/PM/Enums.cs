// Stand-in for the android.content.pm enums Mono.Android binds.
using System;

namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Landscape = 0,
        Portrait = 1,
    }

    public enum LaunchMode
    {
        SingleTask = 2,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 0x1,
        MatchDefaultOnly = 0x10000,
    }
}
