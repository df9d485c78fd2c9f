/*
 * Abstract ItemTouchHelper callback that reveals a row of buttons under a list item swiped left.
 * The subclass supplies each position's buttons through instantiateUnderlayButton. OnChildDraw
 * builds and caches them in buttonsBuffer, moves the row only as far as the buttons' total width
 * and paints them in the gap. OnSwiped makes the swiped row's buttons the tappable set and queues
 * the previously open row in recoverQueue; RecoverSwipedItem then rebinds every queued row.
 * attachToRecyclerView must run before any swipe or draw, because it creates the TouchListner that
 * those callbacks write swipedPos into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using static Android.Graphics.Paint;

namespace SwipeMenuDemo.SwipeToMore
{
    public abstract class SwipeHelper : ItemTouchHelper.SimpleCallback
    {
        
        /// <summary>
        /// Static, so every helper instance shares it. It is the pixel width of one button, used
        /// for both the swipe threshold and the row translation.
        /// </summary>
        public static int BUTTON_WIDTH { get; set; } = 270;
        private RecyclerView recyclerView;

        private List<UnderlayButton> _Buttons;
        /// <summary>
        /// The setter also hands the new list to the gesture listener, so single taps are tested
        /// against the currently open row's buttons. In the constructor the listener is still null
        /// here, so it gets the list through its own constructor instead.
        /// </summary>
        public List<UnderlayButton> buttons
        {
            get { return _Buttons; }
            set
            {
                _Buttons = value;
                if (simpleOnGestureLiustener != null)
                    simpleOnGestureLiustener.buttons = value;
            }
        }

        private UnderlayButtonGestureListener simpleOnGestureLiustener = null;

        private GestureDetector gestureDetector;
        /// <summary>
        /// Adapter position of the open row; -1 means no row is open.
        /// </summary>
        int swipedPos = -1;

        /// <summary>
        /// Fraction of the row width the user must drag for a swipe to count. OnSwiped recalculates
        /// it.
        /// </summary>
        private float swipeThreshold = 0.5f;
        /// <summary>
        /// Buttons built by OnChildDraw, keyed by adapter position. It is reused while a row is
        /// dragged and emptied on every completed swipe.
        /// </summary>
        private Dictionary<int, List<UnderlayButton>> buttonsBuffer;
        /// <summary>
        /// Adapter positions waiting to be rebound closed. TouchListner also adds to it.
        /// </summary>
        internal MyLinkedList<int> recoverQueue;
        /// <summary>
        /// Serialises draining the queue between OnSwiped and TouchListner, since both call
        /// RecoverSwipedItem.
        /// </summary>
        object lockObject = new object();
        private TouchListner touchListner;
        /// <summary>
        /// Null unless the context passed in is a SpecView.
        /// </summary>
        private Sitemaster.Droid.SpecView mycontext;

        /// <summary>
        /// The subclass adds the buttons for the given position to underlayButtons. Buttons are
        /// added right to left, because drawButtons places the first one at the row's right edge.
        /// </summary>
        public abstract void instantiateUnderlayButton(RecyclerView.ViewHolder viewHolder, List<UnderlayButton> underlayButtons, int position);

        /// <summary>
        /// The base always receives no drag directions and a left swipe only, whatever dragDirs and
        /// swipeDirs are passed.
        /// </summary>
        public SwipeHelper(int dragDirs, int swipeDirs, Context context):base(0, ItemTouchHelper.Left)
        {
            buttons = new List<UnderlayButton>();
            mycontext = context as Sitemaster.Droid.SpecView;
            simpleOnGestureLiustener = new UnderlayButtonGestureListener(buttons);
            gestureDetector = new GestureDetector(context, simpleOnGestureLiustener);
            buttonsBuffer = new Dictionary<int, List<UnderlayButton>>();
            recoverQueue = new MyLinkedList<int>();
            // AddLast puts the value in the list before raising this event, so the Contains check
            // always finds it and no second copy is added. The handler in effect only logs.
            recoverQueue.ValueAdded += (value) =>
            {
                Console.WriteLine("Value added: " + value);

                if (!recoverQueue.isContains(value))
                {
                    recoverQueue.AddLast(value);
                }
                
                
            };

            

        }
        //make move
        public override bool OnMove(RecyclerView p0, RecyclerView.ViewHolder p1, RecyclerView.ViewHolder p2)
        {
            // Rows never move by drag, so every reorder request is refused.
            return false;
        }
        //swipe to the more
        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int p1)
        {
            // If a different row was open, its old position is queued for closing. When no row was
            // open the queued -1 is skipped during recovery.
            int pos = viewHolder.AdapterPosition;
            if(swipedPos != pos)
                recoverQueue.AddLast(swipedPos);
            swipedPos = pos;
            // Keeps TouchListner's copy of the open position in step, so its outside-touch check
            // targets this row.
            touchListner.swipedPos = pos;
            // Assigning through the property updates the gesture listener. When the row has no
            // cached buttons, Clear empties the shared list in place.
            if (buttonsBuffer.ContainsKey(swipedPos))
                buttons = buttonsBuffer[swipedPos];
            else
                buttons.Clear();
            // Cached buttons for every other row are dropped, so they are rebuilt the next time
            // those rows are drawn.
            buttonsBuffer.Clear();
            // Before the first swipe the threshold is 0.5. With two buttons on a 1080 px row it
            // becomes 0.5 × 2 × 270 / 1080 = 0.25. A row with no buttons uses 0.5.
            swipeThreshold = buttons.Count() > 0
                ? 0.5f * buttons.Count() * BUTTON_WIDTH / viewHolder.ItemView.Width
                : 0.5f;

            // Drains the queue now, so the previously open row closes as this one opens.
            RecoverSwipedItem(recoverQueue, recyclerView);
        }
        /// <summary>
        /// Returns the value calculated by the most recent OnSwiped, and applies it to every row.
        /// </summary>
        public override float GetSwipeThreshold(RecyclerView.ViewHolder viewHolder)
        {
            return swipeThreshold;
        }
        /// <summary>
        /// A tenth of the framework's minimum swipe-fling speed, so a quick flick completes a swipe
        /// more easily.
        /// </summary>
        public override float GetSwipeEscapeVelocity(float defaultValue)
        {
            return 0.1f * defaultValue;
        }
        /// <summary>
        /// Five times the framework's velocity cap used when measuring a swipe.
        /// </summary>
        public override float GetSwipeVelocityThreshold(float defaultValue)
        {
            return 5f * defaultValue;
        }

     
        public override void OnChildDraw(Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
        {
            // A negative adapter position means the holder is no longer bound. Both copies of
            // swipedPos are then cleared and nothing is drawn.
            int pos = viewHolder.AdapterPosition;
            float translationX = dX;
            View itemView = viewHolder.ItemView;
            if (pos < 0)
            {
                swipedPos = pos;
                touchListner.swipedPos = pos;
                return;
            }
            if(actionState == ItemTouchHelper.ActionStateSwipe)
            {
                
                
                if (dX < 0)
                {
                    List<UnderlayButton> buffer = new List<UnderlayButton>();
                    // Buttons are built only once per position until OnSwiped clears the cache, so
                    // repeated draws while dragging reuse them.
                    if(!buttonsBuffer.ContainsKey(pos))
                    {
                        
                        instantiateUnderlayButton(viewHolder, buffer, pos);
                        buttonsBuffer.Add(pos, buffer);
                    }
                    else
                    {
                        buffer = buttonsBuffer[pos];
                    }
                    // Scales the finger movement to the buttons' width. Example: two buttons on a
                    // 1080 px row with dX = -540 gives -540 × 2 × 270 / 1080 = -270, and a full
                    // drag of -1080 gives -540, exactly two buttons wide. With no buttons the
                    // translation is 0 and the row stays put.
                    translationX = dX * buffer.Count() * BUTTON_WIDTH / itemView.Width;
                    drawButtons(c, itemView, buffer, pos, translationX);


                }
            }
            // Uses the scaled translation for left swipes and the raw dX otherwise.
            base.OnChildDraw(c, recyclerView, viewHolder, translationX, dY, actionState, isCurrentlyActive);
        }
        /// <summary>
        /// To remove the swiped item from the view
        /// </summary>
        /// <param name="recoverQueue">Linked list contains recyclerview position which is required to recover</param>
        /// <param name="recyclerView">recyclerview in which items are shows</param>
        internal void RecoverSwipedItem(MyLinkedList<int> recoverQueue, RecyclerView recyclerView)
        {
            lock (lockObject)
            {
                // Takes positions first in, first out until the queue is empty.
                while (recoverQueue.GetSize() > 0)
                {
                    int pos = recoverQueue.GetFirst();
                    recoverQueue.RemoveFirstItem();

                    // Skips -1 entries, which stand for "no row was open".
                    if (pos > -1)
                    {
                        // Rebinding the row makes the adapter draw it again closed.
                        recyclerView.GetAdapter().NotifyItemChanged(pos);
                    }
                }
            }
        }
        /// <summary>
        /// To make the view to move
        /// </summary>
        /// <param name="c">Canvas , Use to paint the view</param>
        /// <param name="itemView">Recyclerview item to move</param>
        /// <param name="buffer">List of buttons placed as much as to swip witdh</param>
        /// <param name="pos">recyclerview positions</param>
        /// <param name="dX">swipe witdh</param>
        private void drawButtons(Canvas c, View itemView, List<UnderlayButton> buffer, int pos, float dX)
        {
            // Buttons fill the gap from the row's right edge leftwards, each getting an equal
            // share. In the -270 example above, each of the two buttons is 135 px wide.
            float right = itemView.Right;
            var dButtonWidth = (-1 * dX) / buffer.Count;
            foreach(var button in buffer)
            {
                var left = right - dButtonWidth;
                button.onDraw(c, new RectF(left, itemView.Top, right, itemView.Bottom), pos);
                // The next button's right edge is this button's left edge.
                right = left;
            }
          
        }
        /// <summary>
        /// Tap listener bound to the helper's current button list; the buttons setter swaps that
        /// list in.
        /// </summary>
        private class UnderlayButtonGestureListener : GestureDetector.SimpleOnGestureListener
        {
            public List<UnderlayButton> buttons { get; set; } = new List<UnderlayButton>();
            public UnderlayButtonGestureListener(List<UnderlayButton> buttons)
            {
                this.buttons = buttons;
            }

            public override bool OnSingleTapConfirmed(MotionEvent e)
            {
                // Buttons are tried in order; the first one whose drawn region holds the tap
                // handles it and the rest are skipped.
                foreach (var b in buttons)
                {
                    if (b.onClick(e.GetX(), e.GetY()))
                        break;
                }
                // Reports the tap as handled even when no button was hit.
                return true;
            }
        }
        /// <summary>
        /// Must be called once before use. It creates the TouchListner that OnSwiped and
        /// OnChildDraw write to, and SetOnTouchListener replaces any touch listener already on the
        /// RecyclerView.
        /// </summary>
        public void attachToRecyclerView(RecyclerView recyclerView)
        {
            this.recyclerView = recyclerView;
            // Passes swipedPos by value, -1 at this point. After that, the helper updates the
            // listener's field directly.
            touchListner = new TouchListner(swipedPos, recyclerView, gestureDetector, recoverQueue, this);
            recyclerView.SetOnTouchListener(touchListner);
            var itemTouchHelper = new ItemTouchHelper(this);
            itemTouchHelper.AttachToRecyclerView(this.recyclerView);
      }
        public override int GetSwipeDirs(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            // Spec data rows can be swiped only when Status is "Customer Review". This path depends
            // on the context being a SpecView, since mycontext is null otherwise.
            if (viewHolder is Sitemaster.Droid.SpecViewAdapter.ViewHolderSpecData)
            {
                var pos = viewHolder.Position;
                if (mycontext.specData[pos].Status.Trim() == "Customer Review".Trim())
                {
                    return base.GetSwipeDirs(recyclerView, viewHolder);
                }
                else
                {
                    return 0;
                }

            }

            return base.GetSwipeDirs(recyclerView, viewHolder);
        }
        /// <summary>
        /// One button drawn under a swiped row. It remembers where it was last painted so a later
        /// tap can be matched to it.
        /// </summary>
        public class UnderlayButton
        {
            public string text;
            public int imageResId;
            public int textColor;
            public int backgroundColor;
            public int index;
            public RectF clickRegion;
            public UnderlayButtonClickListener clickListener;

            /// <summary>
            /// Position value handed to the click listener as listPos, fixed when the button is
            /// created.
            /// </summary>
            public int clickedPositionAdapter;
            /// <summary>
            /// When false, the button is neither drawn nor clickable.
            /// </summary>
            public bool isSwipe = true;
            public UnderlayButton(string text, int imageResId, int textColor, int backgroundColor, UnderlayButtonClickListener clickListener, int clickedPositionAdapter , bool isSwipe)
            {
                this.text = text;
                this.imageResId = imageResId;
                this.textColor = textColor;
                this.backgroundColor = backgroundColor;
                this.clickListener = clickListener;
                this.clickedPositionAdapter = clickedPositionAdapter;
                this.isSwipe = isSwipe;
            }
            public bool onClick(float x, float y)
            {
                if (!isSwipe)
                    return false;
                // clickRegion stays null until the first onDraw, so a button that has never been
                // painted cannot be tapped. The index reported is the row position from its last
                // draw.
                if (clickRegion != null && clickRegion.Contains(x, y))
                {
                    clickListener.onSwipeButtonClick(index, clickedPositionAdapter);
                    return true;
                }
                else
                {
                
                    return false;
                }

            }
            /// <summary>
            /// index is the adapter position of the row being drawn. It is stored together with the
            /// rectangle so a tap reports that row.
            /// </summary>
            public void onDraw(Canvas c, RectF rect, int index)
            {
                if (!isSwipe)
                    return;
                Paint p = new Paint();

                //Draw background
                p.Color = new Color( backgroundColor);
          
               c.DrawRect(rect, p);

                // With an icon, the icon sits above the vertical centre and the text sits below
                // it. Without one, the text alone is centred.
                if (imageResId != 0)
                {

                    //Draw Image
                    int size = (int)(Android.Content.Res.Resources.System.DisplayMetrics.Density * 20);

                    // The icon is decoded and scaled on every draw to a 20 dp square. At density 3
                    // that is 60 × 60 px.
                    var bm = Android.Graphics.Bitmap.CreateScaledBitmap(BitmapFactory.DecodeResource(Android.App.Application.Context.Resources, imageResId), size, size, false);
                    var imageX = rect.Left + rect.Width() / 2f - size / 2;
                    // The icon's top is a full icon height above the centre, so its bottom edge
                    // lands on the centre line.
                    var imageY = rect.Top + rect.Height() / 2f - size;
                    c.DrawBitmap(bm, imageX, imageY, p);

                    //Draw Text
                    p.Color = new Color(textColor);
                    p.TextSize = Android.Content.Res.Resources.System.DisplayMetrics.Density * 18;
                    var textX = rect.Left + rect.Width()/2f;
                    // Text starts 6 dp below the icon's bottom, at 18 dp size, wrapped to the
                    // button width and centred.
                    var textY = imageY + size + Android.Content.Res.Resources.System.DisplayMetrics.Density * 6;

                    // First create textPaint Object with textPaint parameter
                    var textPaint = new TextPaint(p);

                    // Then create layout
                    var layout = StaticLayout.Builder.Obtain(text, 0, text.Length, textPaint, (int)rect.Width())
                                                       .SetAlignment(Android.Text.Layout.Alignment.AlignCenter)
                                                       .SetLineSpacing(0, 1f)
                                                       .Build();
                    // Save and Restore undo the translation, so later drawing on the canvas is not
                    // shifted.
                    c.Save();

                    // Move layout in the middle of Button
                    c.Translate(textX - layout.Width / 2, textY);

                    layout.Draw(c);
                    c.Restore();

                }
                else
                {
                    //Draw the text only if image doesn't exist
                    p.Color = new Color( textColor);
                    p.TextSize = Android.Content.Res.Resources.System.DisplayMetrics.Density * 18;

                    // The text block is centred both ways by offsetting half its width and half
                    // its height.
                    var textX = rect.Left + rect.Width()/2f ;
                    var textY = rect.Top + rect.Height()/2f;

                    // First create textPaint Object with textPaint parameter
                    var textPaint = new TextPaint(p);

                    // Then create layout
                    var layout = StaticLayout.Builder.Obtain(text, 0, text.Length, textPaint, (int)rect.Width())
                                                       .SetAlignment(Android.Text.Layout.Alignment.AlignCenter)
                                                       .SetLineSpacing(0, 1f)
                                                       .Build();
                    c.Save();

                    // Move layout in the middle of Button
                    c.Translate(textX - layout.Width / 2, textY - layout.Height / 2);

                    layout.Draw(c);
                    c.Restore();
                }

                p.Color = Android.Graphics.Color.White;
                // A white vertical line on the right edge separates neighbouring buttons.
                c.DrawLine(rect.Right, rect.Top, rect.Right, rect.Bottom, p); // For separation of items

                // Recorded last, so the click region always matches the most recent paint.
                clickRegion = rect;
                this.index = index;
            }

        }

        /// <summary>
        /// Implemented by the screen to act on a tapped button, given the row index from the last
        /// draw and the button's stored position.
        /// </summary>
        public interface UnderlayButtonClickListener
        {
            void onSwipeButtonClick(int index, int listPos);
        }
    }
}
