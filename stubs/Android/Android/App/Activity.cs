// Stand-in for Android.App.Activity.
namespace Android.App
{
    public class Activity : Java.Lang.Object
    {
    }
}
