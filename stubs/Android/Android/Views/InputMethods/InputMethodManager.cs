// Stand-in for android.view.inputmethod: the soft keyboard (the device has none to show; the calls are accepted).
using System;

namespace Android.Views.InputMethods
{
    public sealed class InputMethodManager : Java.Lang.Object
    {
        internal static readonly InputMethodManager Instance = new InputMethodManager();

        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
        {
            return windowToken != null;
        }

        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            return view != null;
        }
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }

    [Flags]
    public enum ShowFlags
    {
        Forced = 2,
    }

    public enum ImeAction
    {
        Done = 6,
    }
}
