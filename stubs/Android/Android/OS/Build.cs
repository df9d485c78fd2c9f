// Stand-in for android.os.Build: the device is an Android 14 (API 34) tablet.
namespace Android.OS
{
    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt
            {
                get { return (BuildVersionCodes)34; }
            }
        }
    }

    public enum BuildVersionCodes
    {
        M = 23,
        N = 24,
        Q = 29,
    }
}
