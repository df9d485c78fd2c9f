// Stand-in for Android.OS.ParcelableWriteFlags.
namespace Android.OS
{
    public enum ParcelableWriteFlags
    {
    }
}
