// Stand-in for Android.Widget.Toast: a short message the device shows once under the screen.
using Android.Content;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            // duration is ignored. On Android it sets how long the toast stays.
            return new Toast(text);
        }

        public static Toast MakeText(Context context, int resId, ToastLength duration)
        {
            return new Toast(context.Resources.GetString(resId));
        }

        public void Show()
        {
            StandIn.Device.Toast(text);
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }
}
