// Stand-in for the android.view enums Mono.Android binds.
using System;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Left = 3,
        Right = 5,
        Top = 48,
        Bottom = 80,
        Center = 17,
        Fill = 119,
        End = 8388613,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824,
        AtMost = -2147483648,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        NotFocusable = 8,
        AltFocusableIm = 131072,
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 16,
    }
}
