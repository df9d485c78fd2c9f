// Stand-in for android.view.GestureDetector: taps, double taps (a second tap within 300 ms), confirmed single taps
// (300 ms after a tap with no second one) and long presses (a press held 500 ms), from the touches the device sends.
using System;
using Android.Content;

namespace Android.Views
{
    public class GestureDetector : Java.Lang.Object
    {
        const int DoubleTapTimeout = 300;
        const int LongPressTimeout = 500;
        readonly IOnGestureListener listener;
        object pendingConfirm;
        object pendingLongPress;
        bool inLongPress;
        long lastUpTime = -DoubleTapTimeout - 1;
        bool inDoubleTap;

        public GestureDetector(Context context, IOnGestureListener listener)
        {
            this.listener = listener;
        }

        public event EventHandler<DoubleTapEventArgs> DoubleTap;

        public event EventHandler<SingleTapConfirmedEventArgs> SingleTapConfirmed;

        IOnDoubleTapListener DoubleTapListener
        {
            get { return listener as IOnDoubleTapListener; }
        }

        public bool OnTouchEvent(MotionEvent e)
        {
            var loop = StandIn.UiLoop.Main;
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    bool handled = listener?.OnDown(e) ?? false;
                    // Only the time since the last up counts here, while Android also needs the
                    // second down near the first and after a short minimum time.
                    if (pendingConfirm != null && loop.Now - lastUpTime <= DoubleTapTimeout)
                    {
                        loop.Remove(this, pendingConfirm);
                        pendingConfirm = null;
                        inDoubleTap = true;
                        handled |= DoubleTapListener?.OnDoubleTap(e) ?? false;
                        if (DoubleTap != null)
                        {
                            var args = new DoubleTapEventArgs(true, e);
                            DoubleTap(this, args);
                            handled |= args.Handled;
                        }
                    }
                    var press = new object();
                    pendingLongPress = press;
                    loop.Post(() =>
                    {
                        pendingLongPress = null;
                        inLongPress = true;
                        listener?.OnLongPress(e);
                    }, LongPressTimeout, this, press);
                    return handled;
                case MotionEventActions.Up:
                    if (pendingLongPress != null)
                    {
                        loop.Remove(this, pendingLongPress);
                        pendingLongPress = null;
                    }
                    if (inLongPress)
                    {
                        inLongPress = false;
                        return true;
                    }
                    if (inDoubleTap)
                    {
                        inDoubleTap = false;
                        return true;
                    }
                    bool up = listener?.OnSingleTapUp(e) ?? false;
                    lastUpTime = loop.Now;
                    var key = new object();
                    pendingConfirm = key;
                    loop.Post(() =>
                    {
                        pendingConfirm = null;
                        DoubleTapListener?.OnSingleTapConfirmed(e);
                        SingleTapConfirmed?.Invoke(this, new SingleTapConfirmedEventArgs(true, e));
                    }, DoubleTapTimeout, this, key);
                    return up;
                // Moves and cancels return false and change no state here, while Android scrolls
                // and flings on moves and drops pending taps and long presses on a cancel.
                default:
                    return false;
            }
        }

        public interface IOnGestureListener : IDisposable
        {
            bool OnDown(MotionEvent e);

            void OnLongPress(MotionEvent e);

            bool OnSingleTapUp(MotionEvent e);
        }

        public interface IOnDoubleTapListener : IDisposable
        {
            bool OnDoubleTap(MotionEvent e);

            bool OnSingleTapConfirmed(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
        {
            public virtual bool OnDown(MotionEvent e)
            {
                return false;
            }

            public virtual void OnLongPress(MotionEvent e)
            {
            }

            public virtual bool OnSingleTapUp(MotionEvent e)
            {
                return false;
            }

            public virtual bool OnDoubleTap(MotionEvent e)
            {
                return false;
            }

            public virtual bool OnSingleTapConfirmed(MotionEvent e)
            {
                return false;
            }
        }

        public class DoubleTapEventArgs : EventArgs
        {
            public DoubleTapEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public class SingleTapConfirmedEventArgs : EventArgs
        {
            public SingleTapConfirmedEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }
    }
}
