// Stand-in for android.os.IBinder (used as a window token).
namespace Android.OS
{
    public interface IBinder : System.IDisposable
    {
    }
}
