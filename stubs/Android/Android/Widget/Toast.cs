// Stand-in for Android.Widget.Toast.
namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
    }
}
