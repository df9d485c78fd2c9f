// Stand-in for android.view.KeyEvent (the device sends no key events; editor actions carry none).
namespace Android.Views
{
    public class KeyEvent : Java.Lang.Object
    {
    }
}
