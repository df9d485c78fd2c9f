/*
 * Gesture listener that returns true for every down and double-tap event, reporting both as
 * handled to the GestureDetector.
 */
using Android.Views;

namespace Sitemaster.Droid.Utils
{
    public class GestureListener : GestureDetector.SimpleOnGestureListener
    {
        public override bool OnDown(MotionEvent e)
        {
            return true;
        }

        public override bool OnDoubleTap(MotionEvent e)
        {
            return true;
        }
    }
}
