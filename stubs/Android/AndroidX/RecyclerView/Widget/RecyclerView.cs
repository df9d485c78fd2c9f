// Stand-in for androidx.recyclerview.widget.RecyclerView: on the next loop turn after an adapter is set or reports
// a change, it creates and binds a holder for every item (no recycling); the item views are its children.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;
        readonly List<ViewHolder> holders = new List<ViewHolder>();
        readonly List<ItemDecoration> decorations = new List<ItemDecoration>();
        Adapter adapter;
        LayoutManager layout;
        bool layoutRequested;

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // app:layoutManager names the layout manager class, as RecyclerView's own constructor reads it.
            string manager = attrs?.GetAttributeValue("http://schemas.android.com/apk/res-auto", "layoutManager");
            if (manager != null)
            {
                string name = manager.Substring(manager.LastIndexOf('.') + 1);
                int span = int.TryParse(attrs.GetAttributeValue("http://schemas.android.com/apk/res-auto", "spanCount"), out int n) ? n : 1;
                // Any class other than GridLayoutManager becomes a LinearLayoutManager here, and
                // orientation is not read, while RecyclerView builds the named class by
                // reflection.
                SetLayoutManager(name == "GridLayoutManager" ? new GridLayoutManager(context, span) : new LinearLayoutManager(context));
            }
        }

        public void SetAdapter(Adapter adapter)
        {
            if (this.adapter != null)
            {
                this.adapter.Changed -= RequestRebuild;
            }
            this.adapter = adapter;
            if (adapter != null)
            {
                adapter.Changed += RequestRebuild;
            }
            RequestRebuild();
        }

        public Adapter GetAdapter()
        {
            return adapter;
        }

        /// <summary>
        /// A new layout manager posts no rebuild here, and one already attached elsewhere is not
        /// rejected, unlike RecyclerView.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout)
        {
            this.layout = layout;
            if (layout != null)
            {
                layout.Recycler = this;
            }
        }

        public LayoutManager GetLayoutManager()
        {
            return layout;
        }

        public void AddItemDecoration(ItemDecoration decor)
        {
            decorations.Add(decor);
        }

        /// <summary>
        /// Old holders are still found after a Notify call until the posted rebuild runs, while
        /// RecyclerView returns null once the data set has changed since the last layout.
        /// </summary>
        public ViewHolder FindViewHolderForAdapterPosition(int position)
        {
            return holders.Find(h => h.AdapterPosition == position);
        }

        /// <summary>
        /// A view that is not an item gives NoPosition here, while RecyclerView throws
        /// IllegalArgumentException for a view with another parent.
        /// </summary>
        public int GetChildAdapterPosition(View child)
        {
            return holders.Find(h => h.ItemView == child)?.AdapterPosition ?? NoPosition;
        }

        /// <summary>The ItemTouchHelper attached to this list, if any.</summary>
        internal ItemTouchHelper TouchHelper { get; set; }

        /// <summary>Stand-in extra (the device's swipe): drags item N fully in the direction as a finger does; false when
        /// the list's ItemTouchHelper does not let that item swipe that way.</summary>
        public bool SwipeItem(int position, int direction)
        {
            var holder = FindViewHolderForAdapterPosition(position) ?? throw new ArgumentException("no item " + position);
            return TouchHelper != null && TouchHelper.Swipe(this, holder, direction);
        }

        internal void RequestRebuild()
        {
            if (layoutRequested)
            {
                return;
            }
            layoutRequested = true;
            StandIn.UiLoop.Main.Post(() =>
            {
                layoutRequested = false;
                Rebuild();
            });
        }

        void Rebuild()
        {
            RemoveAllViews();
            foreach (var h in holders)
            {
                h.Owner = null;
            }
            holders.Clear();
            if (adapter == null || layout == null)
            {
                return;
            }
            int count = adapter.ItemCount;
            for (int i = 0; i < count; i++)
            {
                var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(i));
                holder.Owner = this;
                holder.BoundPosition = i;
                holders.Add(holder);
                if (holder.ItemView.Parent is ViewGroup old)
                {
                    old.RemoveView(holder.ItemView);
                }
                AddView(holder.ItemView);
                adapter.OnBindViewHolder(holder, i);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            /// <summary>Raised by the Notify methods; the views showing the adapter listen to it.</summary>
            internal event Action Changed;

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position)
            {
                return 0;
            }

            public virtual long GetItemId(int position)
            {
                return NoPosition;
            }

            public void NotifyDataSetChanged()
            {
                Changed?.Invoke();
            }

            /// <summary>
            /// Every holder is rebuilt with a new view here, while RecyclerView rebinds only that
            /// position.
            /// </summary>
            public void NotifyItemChanged(int position)
            {
                Changed?.Invoke();
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new ArgumentException("itemView may not be null");
            }

            public View ItemView { get; }

            internal RecyclerView Owner { get; set; }

            internal int BoundPosition { get; set; } = NoPosition;

            public int Position
            {
                get { return AdapterPosition; }
            }

            public int AdapterPosition
            {
                get { return Owner == null ? NoPosition : BoundPosition; }
            }

            public int LayoutPosition
            {
                get { return AdapterPosition; }
            }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView Recycler { get; set; }

            /// <summary>
            /// This does nothing here, while the AndroidX method scrolls toward the scroller's
            /// target position.
            /// </summary>
            public void StartSmoothScroll(SmoothScroller smoothScroller)
            {
            }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            /// <summary>Spacing around an item; nothing is laid out here, so nothing asks for it.</summary>
            public virtual void GetItemOffsets(Android.Graphics.Rect outRect, View view, RecyclerView parent, State state)
            {
            }
        }

        public class State : Java.Lang.Object
        {
        }

        public abstract class SmoothScroller : Java.Lang.Object
        {
            public int TargetPosition { get; set; } = NoPosition;
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Vertical = 1;

        public LinearLayoutManager(Context context)
        {
        }
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
            // The span count is not checked here, while GridLayoutManager throws for a span count
            // below 1.
            SpanCount = spanCount;
        }

        public int SpanCount { get; set; }
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Vertical = 1;

        /// <summary>
        /// The orientation is not checked and no divider is drawn or spaced here, while AndroidX
        /// throws for anything but horizontal or vertical.
        /// </summary>
        public DividerItemDecoration(Context context, int orientation)
        {
        }
    }

    public class LinearSmoothScroller : RecyclerView.SmoothScroller
    {
        public const int SnapToStart = -1;

        public LinearSmoothScroller(Context context)
        {
        }

        protected virtual int VerticalSnapPreference
        {
            get { return 0; }
        }
    }

    /// <summary>Swipe and drag support; the device has no swipe gesture, so attaching only records the callback.</summary>
    public class ItemTouchHelper : RecyclerView.ItemDecoration
    {
        public const int Left = 4;
        public const int ActionStateSwipe = 1;
        readonly Callback callback;

        public ItemTouchHelper(Callback callback)
        {
            this.callback = callback;
        }

        /// <summary>
        /// Attaching again adds the decoration again here, while ItemTouchHelper returns early for
        /// the list it already has and detaches from a previous one.
        /// </summary>
        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
            recyclerView?.AddItemDecoration(this);
            if (recyclerView != null)
            {
                recyclerView.TouchHelper = this;
            }
        }

        /// <summary>A full swipe: the callback draws the row moved by its width, then hears that it was swiped.</summary>
        internal bool Swipe(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, int direction)
        {
            if ((callback.SwipeDirections(recyclerView, viewHolder) & direction) == 0)
            {
                return false;
            }
            float dX = direction == Left ? -viewHolder.ItemView.Width : viewHolder.ItemView.Width;
            callback.OnChildDraw(new Android.Graphics.Canvas(), recyclerView, viewHolder, dX, 0, ActionStateSwipe, true);
            callback.OnSwiped(viewHolder, direction);
            return true;
        }

        public abstract class Callback : Java.Lang.Object
        {
            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);

            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);

            public virtual float GetSwipeThreshold(RecyclerView.ViewHolder viewHolder)
            {
                return 0.5f;
            }

            public virtual float GetSwipeEscapeVelocity(float defaultValue)
            {
                return defaultValue;
            }

            public virtual float GetSwipeVelocityThreshold(float defaultValue)
            {
                return defaultValue;
            }

            /// <summary>By default the row is moved by the drag, as ItemTouchHelper's own drawing does.</summary>
            public virtual void OnChildDraw(Android.Graphics.Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
            {
                // The active row's elevation is not raised here, as ItemTouchHelper's default does
                // on newer platforms.
                viewHolder.ItemView.TranslationX = dX;
                viewHolder.ItemView.TranslationY = dY;
            }

            /// <summary>The swipe directions of the movement flags.</summary>
            internal virtual int SwipeDirections(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
            {
                return 0;
            }
        }

        public abstract class SimpleCallback : Callback
        {
            readonly int dragDirs;
            readonly int swipeDirs;

            protected SimpleCallback(int dragDirs, int swipeDirs)
            {
                this.dragDirs = dragDirs;
                this.swipeDirs = swipeDirs;
            }

            public virtual int GetSwipeDirs(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
            {
                return swipeDirs;
            }

            public virtual int GetDragDirs(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
            {
                return dragDirs;
            }

            internal override int SwipeDirections(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
            {
                return GetSwipeDirs(recyclerView, viewHolder);
            }
        }
    }
}
