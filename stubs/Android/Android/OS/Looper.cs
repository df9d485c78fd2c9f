// Stand-in for android.os.Looper: the one UI loop of the device.
namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();

        public static Looper MainLooper
        {
            get { return main; }
        }
    }
}
