// Stand-in for Android.Views.ViewGroup.
using System;
using Android.Runtime;

namespace Android.Views
{
    public abstract class ViewGroup : View
    {
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}
