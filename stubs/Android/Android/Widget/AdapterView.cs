// Stand-in for android.widget AdapterView, ListView, GridView, Spinner and ExpandableListView: on the next loop
// turn after an adapter is set or reports a change, the list asks it for a view for every item (no recycling).
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        bool layoutRequested;

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public event EventHandler<NothingSelectedEventArgs> NothingSelected;

        internal abstract IAdapter RawAdapter { get; }

        public int Count
        {
            get { return RawAdapter?.Count ?? 0; }
        }

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
            {
                return false;
            }
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        internal bool PerformItemLongClick(View view, int position)
        {
            if (ItemLongClick == null)
            {
                return false;
            }
            var args = new ItemLongClickEventArgs(true, this, view, position, RawAdapter?.GetItemId(position) ?? 0);
            ItemLongClick(this, args);
            return args.Handled;
        }

        internal void RaiseItemSelected(View view, int position)
        {
            if (position == InvalidPosition)
            {
                NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
            }
            else
            {
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, RawAdapter?.GetItemId(position) ?? 0));
            }
        }

        /// <summary>Asks for a layout pass on the next loop turn (several requests make one pass).</summary>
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

        internal abstract void Rebuild();

        internal void Subscribe(object adapter, Action changed)
        {
            // Only these two adapter kinds report changes here; any other adapter's changes go
            // unseen, while Android registers a data set observer on every adapter.
            if (adapter is BaseAdapter b)
            {
                b.Changed += changed;
            }
            else if (adapter is BaseExpandableListAdapter e)
            {
                e.Changed += changed;
            }
        }

        internal void Unsubscribe(object adapter, Action changed)
        {
            if (adapter is BaseAdapter b)
            {
                b.Changed -= changed;
            }
            else if (adapter is BaseExpandableListAdapter e)
            {
                e.Changed -= changed;
            }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id)
            {
                Handled = handled;
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public bool Handled { get; set; }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent)
            {
                Parent = parent;
            }

            public AdapterView Parent { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        T adapter;

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public virtual T Adapter
        {
            get { return adapter; }
            set
            {
                Unsubscribe(adapter, RequestRebuild);
                adapter = value;
                Subscribe(adapter, RequestRebuild);
                OnAdapterSet();
                RequestRebuild();
            }
        }

        internal override IAdapter RawAdapter
        {
            get { return adapter; }
        }

        internal virtual void OnAdapterSet()
        {
        }

        /// <summary>One child per item, from GetView.</summary>
        internal override void Rebuild()
        {
            RemoveAllViews();
            for (int i = 0; i < Count; i++)
            {
                var item = adapter.GetView(i, null, this);
                if (item != null)
                {
                    if (item.Parent is ViewGroup old)
                    {
                        old.RemoveView(item);
                    }
                    AddView(item);
                }
            }
        }
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>Every item is shown, from the first.</summary>
        public int FirstVisiblePosition
        {
            get { return 0; }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int DividerHeight { get; set; }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    /// <summary>Shows the selected item; a change of selection is reported on the next layout pass, and the first
    /// pass after an adapter is set reports item 0, as on the phone.</summary>
    public class Spinner : AdapterView<ISpinnerAdapter>
    {
        int selected = InvalidPosition;
        int next = InvalidPosition;

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int SelectedItemPosition
        {
            get { return next; }
        }

        public Java.Lang.Object SelectedItem
        {
            get { return next >= 0 && next < Count ? Adapter.GetItem(next) : null; }
        }

        public View SelectedView
        {
            get { return GetChildAt(0); }
        }

        internal override void OnAdapterSet()
        {
            next = Count > 0 ? 0 : InvalidPosition;
            selected = InvalidPosition;
        }

        public void SetSelection(int position)
        {
            next = position;
            RequestRebuild();
        }

        internal override void OnShown()
        {
            if (selected != next)
            {
                RequestRebuild();
            }
        }

        internal override void Rebuild()
        {
            RemoveAllViews();
            if (next >= Count)
            {
                next = Count > 0 ? Count - 1 : InvalidPosition;
            }
            if (next == InvalidPosition && Count > 0)
            {
                next = 0;
            }
            View shown = null;
            if (next >= 0)
            {
                shown = Adapter.GetView(next, null, this);
                if (shown != null)
                {
                    if (shown.Parent is ViewGroup old)
                    {
                        old.RemoveView(shown);
                    }
                    AddView(shown);
                }
            }
            // As on the phone, the selection is reported in a layout pass, which a hidden spinner does not get.
            if (selected != next && InShownTree)
            {
                selected = next;
                RaiseItemSelected(shown, next);
            }
        }
    }

    /// <summary>Groups with their children under them while expanded.</summary>
    public class ExpandableListView : ListView
    {
        readonly System.Collections.Generic.HashSet<int> expanded = new System.Collections.Generic.HashSet<int>();
        IExpandableListAdapter adapter;

        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<GroupClickEventArgs> GroupClick;

        public event EventHandler<ChildClickEventArgs> ChildClick;

        /// <summary>
        /// This adapter is kept apart from the base Adapter, so Count stays zero and
        /// PerformItemLongClick gets no item ids, while Android wraps it in a list adapter that the
        /// base class counts rows through.
        /// </summary>
        public void SetAdapter(IExpandableListAdapter adapter)
        {
            // The expanded groups are kept across a new adapter here, while Android builds a new
            // connector on setAdapter and starts with every group collapsed.
            Unsubscribe(this.adapter, RequestRebuild);
            this.adapter = adapter;
            Subscribe(adapter, RequestRebuild);
            RequestRebuild();
        }

        /// <summary>
        /// Ignored here, while Android draws the given drawable beside each group row.
        /// </summary>
        public void SetGroupIndicator(Drawable groupIndicator)
        {
        }

        public bool IsGroupExpanded(int groupPosition)
        {
            return expanded.Contains(groupPosition);
        }

        public bool ExpandGroup(int groupPosition)
        {
            bool changed = expanded.Add(groupPosition);
            RequestRebuild();
            return changed;
        }

        public bool CollapseGroup(int groupPosition)
        {
            bool changed = expanded.Remove(groupPosition);
            RequestRebuild();
            return changed;
        }

        internal override void Rebuild()
        {
            RemoveAllViews();
            if (adapter == null)
            {
                return;
            }
            for (int g = 0; g < adapter.GroupCount; g++)
            {
                bool open = expanded.Contains(g);
                AddItem(adapter.GetGroupView(g, open, null, this), g, -1);
                if (open)
                {
                    int n = adapter.GetChildrenCount(g);
                    for (int c = 0; c < n; c++)
                    {
                        AddItem(adapter.GetChildView(g, c, c == n - 1, null, this), g, c);
                    }
                }
            }
        }

        void AddItem(View v, int group, int child)
        {
            if (v == null)
            {
                return;
            }
            if (v.Parent is ViewGroup old)
            {
                old.RemoveView(v);
            }
            v.SetTag(PositionKey, new Java.Lang.Long((long)group << 32 | (uint)child));
            AddView(v);
        }

        const int PositionKey = 0x7effffff;

        /// <summary>A tap on a shown row: a group toggles unless a handler took the click; a child raises ChildClick.</summary>
        internal void TapRow(View row)
        {
            long packed = (long)row.GetTag(PositionKey);
            int group = (int)(packed >> 32);
            int child = (int)(packed & 0xffffffff);
            if (child < 0)
            {
                // The id is passed as zero here, while Android passes the adapter's group id to
                // the group click listener.
                var args = new GroupClickEventArgs(GroupClick != null, this, row, group, 0);
                GroupClick?.Invoke(this, args);
                if (!args.Handled)
                {
                    if (IsGroupExpanded(group))
                    {
                        CollapseGroup(group);
                    }
                    else
                    {
                        ExpandGroup(group);
                    }
                }
            }
            else
            {
                // The id is passed as zero here, while Android passes the adapter's child id to
                // the child click listener.
                ChildClick?.Invoke(this, new ChildClickEventArgs(true, this, row, group, child, 0));
            }
        }

        public class GroupClickEventArgs : EventArgs
        {
            public GroupClickEventArgs(bool handled, ExpandableListView parent, View clickedView, int groupPosition, long id)
            {
                Handled = handled;
                Parent = parent;
                ClickedView = clickedView;
                GroupPosition = groupPosition;
                Id = id;
            }

            public bool Handled { get; set; }

            public ExpandableListView Parent { get; }

            public View ClickedView { get; }

            public int GroupPosition { get; }

            public long Id { get; }
        }

        public class ChildClickEventArgs : EventArgs
        {
            public ChildClickEventArgs(bool handled, ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id)
            {
                Handled = handled;
                Parent = parent;
                ClickedView = clickedView;
                GroupPosition = groupPosition;
                ChildPosition = childPosition;
                Id = id;
            }

            public bool Handled { get; set; }

            public ExpandableListView Parent { get; }

            public View ClickedView { get; }

            public int GroupPosition { get; }

            public int ChildPosition { get; }

            public long Id { get; }
        }
    }
}
