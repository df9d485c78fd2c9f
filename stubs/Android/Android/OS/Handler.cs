// Stand-in for android.os.Handler: posts work to the device's UI loop, now or after a delay.
using System;
using StandIn;

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        public Handler(Looper looper)
        {
        }

        public bool Post(Action action)
        {
            UiLoop.Main.Post(action, 0, this, action);
            return true;
        }

        public bool Post(Java.Lang.IRunnable r)
        {
            UiLoop.Main.Post(r.Run, 0, this, r);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            UiLoop.Main.Post(action, delayMillis, this, action);
            return true;
        }

        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis)
        {
            UiLoop.Main.Post(r.Run, delayMillis, this, r);
            return true;
        }

        public void RemoveCallbacks(Java.Lang.IRunnable r)
        {
            UiLoop.Main.Remove(this, r);
        }

        public void RemoveCallbacks(Action action)
        {
            UiLoop.Main.Remove(this, action);
        }

        /// <summary>With a null token every callback of this handler is removed.</summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token)
        {
            UiLoop.Main.Remove(this, token);
        }
    }
}
