// Stand-in for android.app.Application: the app's one Application object, created by the device at start.
using Android.Content;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        public Application()
        {
        }

        protected Application(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The application context (the device's Application object).</summary>
        public static Context Context
        {
            get { return StandIn.Device.Application; }
        }

        public virtual void OnCreate()
        {
        }
    }
}
