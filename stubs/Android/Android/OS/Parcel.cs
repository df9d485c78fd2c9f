// Stand-in for Android.OS.Parcel.
namespace Android.OS
{
    public sealed class Parcel : Java.Lang.Object
    {
    }
}
