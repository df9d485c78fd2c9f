// Stand-in for Android.Widget.ImageView.
using System;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}
