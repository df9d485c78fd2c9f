// Stand-in for Android.Widget.RelativeLayout.
using System;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public class RelativeLayout : ViewGroup
    {
        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}
