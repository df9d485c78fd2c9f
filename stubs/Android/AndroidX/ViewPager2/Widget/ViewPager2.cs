// Stand-in for androidx.viewpager2.widget.ViewPager2: shows the current page of its adapter (a fragment of a
// FragmentStateAdapter, or an item view of another adapter) and reports page changes to its callbacks; the first
// layout pass reports the first page, as on the phone. With an offscreen page limit, the fragments of the pages
// within the limit of the current one are created too (their views built, off screen), as the pager lays them out.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Adapter;

namespace AndroidX.ViewPager2.Widget
{
    public class ViewPager2 : ViewGroup
    {
        public const int ScrollStateIdle = 0;
        public const int ScrollStateSettling = 2;
        readonly List<OnPageChangeCallback> callbacks = new List<OnPageChangeCallback>();
        AndroidX.RecyclerView.Widget.RecyclerView.Adapter adapter;
        int current;
        int shown = -1;
        bool layoutRequested;

        public ViewPager2(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        int offscreenPageLimit = -1;

        /// <summary>Pages kept laid out on each side of the current one; -1 (the default) leaves it to the pager.</summary>
        public int OffscreenPageLimit
        {
            get { return offscreenPageLimit; }
            set
            {
                offscreenPageLimit = value;
                if (shown >= 0)
                {
                    StandIn.UiLoop.Main.Post(KeepOffscreenPages);
                }
            }
        }

        public AndroidX.RecyclerView.Widget.RecyclerView.Adapter Adapter
        {
            get { return adapter; }
            set
            {
                if (adapter != null)
                {
                    adapter.Changed -= RequestRebuild;
                }
                adapter = value;
                if (adapter != null)
                {
                    adapter.Changed += RequestRebuild;
                }
                shown = -1;
                RemoveAllViews();
                RequestRebuild();
            }
        }

        public int CurrentItem
        {
            get { return current; }
            set { SetCurrentItem(value, true); }
        }

        /// <summary>Fired when a tab or the device changes the page.</summary>
        internal event Action<int> PageSelected;

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            int count = adapter?.ItemCount ?? 0;
            if (count == 0)
            {
                return;
            }
            item = Math.Max(0, Math.Min(item, count - 1));
            if (item == current && shown == item)
            {
                return;
            }
            current = item;
            if (smoothScroll)
            {
                foreach (var c in callbacks.ToArray())
                {
                    c.OnPageScrollStateChanged(ScrollStateSettling);
                }
            }
            Show();
            if (smoothScroll)
            {
                foreach (var c in callbacks.ToArray())
                {
                    c.OnPageScrollStateChanged(ScrollStateIdle);
                }
            }
        }

        public void RegisterOnPageChangeCallback(OnPageChangeCallback callback)
        {
            callbacks.Add(callback);
        }

        void RequestRebuild()
        {
            if (layoutRequested)
            {
                return;
            }
            layoutRequested = true;
            StandIn.UiLoop.Main.Post(() =>
            {
                layoutRequested = false;
                int count = adapter?.ItemCount ?? 0;
                if (count == 0)
                {
                    RemoveAllViews();
                    shown = -1;
                    return;
                }
                current = Math.Min(current, count - 1);
                (adapter as FragmentStateAdapter)?.Refresh();
                shown = -1;
                Show();
            });
        }

        /// <summary>Puts the current page in, and reports it when it is a new one.</summary>
        void Show()
        {
            if (adapter == null || adapter.ItemCount == 0)
            {
                return;
            }
            bool changed = shown != current;
            RemoveAllViews();
            if (adapter is FragmentStateAdapter fragments)
            {
                AddView(fragments.ShowPage(this, current));
            }
            else
            {
                var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(current));
                if (holder.ItemView.Parent is ViewGroup old)
                {
                    old.RemoveView(holder.ItemView);
                }
                AddView(holder.ItemView);
                adapter.OnBindViewHolder(holder, current);
            }
            KeepOffscreenPages();
            if (changed)
            {
                shown = current;
                foreach (var c in callbacks.ToArray())
                {
                    c.OnPageSelected(current);
                }
                PageSelected?.Invoke(current);
            }
        }

        void KeepOffscreenPages()
        {
            if (offscreenPageLimit < 1 || !(adapter is FragmentStateAdapter fragments))
            {
                return;
            }
            int count = adapter.ItemCount;
            for (int page = Math.Max(0, current - offscreenPageLimit); page <= Math.Min(count - 1, current + offscreenPageLimit); page++)
            {
                if (page != current)
                {
                    fragments.KeepPage(this, page);
                }
            }
        }

        public abstract class OnPageChangeCallback : Java.Lang.Object
        {
            public virtual void OnPageSelected(int position)
            {
            }

            public virtual void OnPageScrollStateChanged(int state)
            {
            }
        }
    }
}
