using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Soft keyboard helpers for screens that are not record tabs.
    /// </summary>
    public static class KeyboardUtils
    {
        /// <summary>
        /// Hides the keyboard through the focused view's window, else the window's root.
        /// </summary>
        public static void KeyboardHide(Activity activity)
        {
            var inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
            View view = activity.CurrentFocus ?? activity.Window?.DecorView?.RootView;
            inputMethodManager?.HideSoftInputFromWindow(view?.WindowToken, HideSoftInputFlags.NotAlways);
        }
    }
}
