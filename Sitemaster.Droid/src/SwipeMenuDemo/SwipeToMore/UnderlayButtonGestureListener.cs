/*
 * Gesture listener over a fixed button list. On a confirmed single tap it gives each button in
 * order the tap's coordinates and stops at the first one that claims it.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace SwipeMenuDemo.SwipeToMore
{
    public class UnderlayButtonGestureListener : GestureDetector.SimpleOnGestureListener
    {
        private List<SwipeHelper.UnderlayButton> buttons;
        public UnderlayButtonGestureListener(List<SwipeHelper.UnderlayButton>  buttons)
        {
            this.buttons = buttons;
        }

        public override bool OnSingleTapConfirmed(MotionEvent e)
        {
            foreach(var b in buttons)
            {
                if (b.onClick(e.GetX(), e.GetY()))
                    break;
            }
            // Returns true even when no button was hit.
            return true;
        }
    }
}
