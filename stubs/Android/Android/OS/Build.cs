// Stand-in for android.os.Build: the device is an Android 14 (API 34) tablet.
namespace Android.OS
{
    public static class Build
    {
        public static string Manufacturer
        {
            get { return "StandIn"; }
        }

        public static string Model
        {
            get { return "Tablet"; }
        }

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt
            {
                get { return (BuildVersionCodes)34; }
            }

            public static string Release
            {
                get { return "14"; }
            }
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
        Tiramisu = 33,
        UpsideDownCake = 34,
    }
}
