// Stand-in for Android.Views.View.
using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        protected View(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public interface IOnClickListener : IJavaObject, IJavaPeerable
        {
        }
    }
}
