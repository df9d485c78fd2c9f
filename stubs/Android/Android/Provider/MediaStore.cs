// Stand-in for Android.Provider.MediaStore.
namespace Android.Provider
{
    public sealed class MediaStore : Java.Lang.Object
    {
    }
}
