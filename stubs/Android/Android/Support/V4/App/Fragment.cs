// Stand-in for Android.Support.V4.App.Fragment (Xamarin.Android.Support.Fragment, the pre-AndroidX fragment).
namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
    }
}
