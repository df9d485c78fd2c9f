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

        public bool PostDelayed(Action action, long delayMillis)
        {
            UiLoop.Main.Post(action, delayMillis, this, action);
            return true;
        }

        /// <summary>With a null token every callback of this handler is removed.</summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token)
        {
            UiLoop.Main.Remove(this, token);
        }
    }
}
