using Android.Views;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Gesture listener of the hull and tank maps: a long press is passed on to the map, with
    /// the pressed text view when one is set. Both are held weakly.
    /// </summary>
    public class TapGestureListener : GestureDetector.SimpleOnGestureListener
    {
        public WeakReference<GestureListenerInterface> gestureReference;
        public WeakReference<TextView> textViewReference;

        /// <summary>
        /// True, or the detector ignores the rest of the gesture.
        /// </summary>
        public override bool OnDown(MotionEvent e)
        {
            return true;
        }

        public override void OnLongPress(MotionEvent e)
        {
            if (gestureReference != null && gestureReference.TryGetTarget(out GestureListenerInterface listener))
            {
                listener.didLongPress(textViewReference);
            }
        }
    }
}
