using System;
using Android.Views;
using Android.Widget;

namespace Sitemaster.Droid.Utils
{
    /// <summary>
    /// Gesture listener of a tapped map cell: a long press is handed to the screen or arrangement
    /// held in gestureReference, with the cell's text view.
    /// </summary>
    public class TapGestureListener : GestureDetector.SimpleOnGestureListener
    {
        public WeakReference<GestureListenerInterface> gestureReference { get; set; }
        public WeakReference<TextView> textViewReference { get; set; }

        public override bool OnDown(MotionEvent e)
        {
            return true;
        }

        public override void OnLongPress(MotionEvent e)
        {
            GestureListenerInterface listener;
            if (gestureReference != null && gestureReference.TryGetTarget(out listener))
            {
                listener.didLongPress(textViewReference);
            }
        }
    }
}
