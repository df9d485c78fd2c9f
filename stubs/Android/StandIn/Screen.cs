// Part of the Android stand-in: the device's screen, a 10-inch tablet (800 x 1280 dp at 2x).
namespace StandIn
{
    public static class Screen
    {
        public static Android.Util.DisplayMetrics Metrics { get; } = new Android.Util.DisplayMetrics
        {
            Density = 2f,
            ScaledDensity = 2f,
            DensityDpi = 320,
            WidthPixels = 1600,
            HeightPixels = 2560,
            Xdpi = 320f,
            Ydpi = 320f,
        };
    }
}
