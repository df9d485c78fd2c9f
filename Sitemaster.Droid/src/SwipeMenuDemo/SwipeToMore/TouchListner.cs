/*
 * Touch listener on the RecyclerView that works with SwipeHelper while a row is open. A touch
 * whose screen Y falls inside the open row's visible bounds goes to the gesture detector, so
 * underlay buttons can take taps. Any other down, move or up touch queues that row, clears the
 * open position and closes it. It always returns false, so normal scrolling and swiping still
 * happen.
 */
using System;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace SwipeMenuDemo.SwipeToMore
{
    public class TouchListner : Java.Lang.Object, View.IOnTouchListener
    {
        /// <summary>
        /// SwipeHelper writes this copy directly. Resetting it here does not change the helper's
        /// own swipedPos.
        /// </summary>
        internal  int swipedPos;
        private RecyclerView recyclerView;
        private GestureDetector gestureDetector;
        private MyLinkedList<int> recoverQueue;
        private SwipeHelper swipeHelper;


        internal TouchListner(int swipedPos, RecyclerView recyclerView, GestureDetector gestureDetector, MyLinkedList<int> recoverQueue, SwipeHelper swipeHelper)
        {
            this.swipedPos = swipedPos;
            this.recyclerView = recyclerView;
            this.gestureDetector = gestureDetector;
            this.recoverQueue = recoverQueue;
            this.swipeHelper = swipeHelper;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            


            // With no open row, touches pass through untouched.
            if (swipedPos < 0)
                return false;
            // Raw coordinates are screen-based, which matches GetGlobalVisibleRect below.
            Point point = new Point((int)e?.RawX, (int)e?.RawY);

            View swipedItem = recyclerView.FindViewHolderForAdapterPosition(swipedPos)?.ItemView;
            Rect rect = new Rect();

            // A row recycled off screen has no holder; its empty rect closes it as a touch elsewhere.
            swipedItem?.GetGlobalVisibleRect(rect);

            if(e.Action == MotionEventActions.Down || e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Move)
            {
                // Only the vertical position is compared, so anywhere across the open row's height
                // counts as inside.
                if(rect.Top < point.Y && rect.Bottom > point.Y)
                    gestureDetector.OnTouchEvent(e); 
                else
                {
                    recoverQueue.AddLast(swipedPos);
                    swipedPos = -1;
                    // The row is closed right away through the helper's shared, locked drain.
                    swipeHelper.RecoverSwipedItem(recoverQueue, recyclerView);
                }
            }
            // Never consumes the event, so the RecyclerView and ItemTouchHelper still receive it.
            return false;
        }

    }
}
