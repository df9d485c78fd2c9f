// Stand-in for androidx.viewpager2.adapter.FragmentStateAdapter: one fragment per page, created on first show (or
// when the page comes within the pager's offscreen page limit) and kept; the current page's fragment is resumed with
// its menu visible, the others are kept started with their menus hidden (as the adapter's lifecycle enforcer does).
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace AndroidX.ViewPager2.Adapter
{
    public abstract class FragmentStateAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        readonly FragmentManager manager;
        readonly Dictionary<long, Fragment.App.Fragment> pages = new Dictionary<long, Fragment.App.Fragment>();
        readonly Dictionary<long, FrameLayout> frames = new Dictionary<long, FrameLayout>();

        protected FragmentStateAdapter(FragmentManager fragmentManager, AndroidX.Lifecycle.Lifecycle lifecycle)
        {
            manager = fragmentManager;
        }

        public abstract Fragment.App.Fragment CreateFragment(int position);

        public override long GetItemId(int position)
        {
            return position;
        }

        public virtual bool ContainsItem(long itemId)
        {
            return itemId >= 0 && itemId < ItemCount;
        }

        public override sealed AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new PageHolder(new FrameLayout(parent.Context));
        }

        public override sealed void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
        }

        /// <summary>Drops the fragments of pages that are gone after a data change.</summary>
        internal void Refresh()
        {
            foreach (var id in new List<long>(pages.Keys))
            {
                if (!ContainsItem(id))
                {
                    manager.BeginTransaction().Remove(pages[id]).CommitNow();
                    pages.Remove(id);
                    frames.Remove(id);
                }
            }
        }

        /// <summary>The frame holding the page's fragment view; the fragment is created and added on first show.</summary>
        internal View ShowPage(ViewPager2.Widget.ViewPager2 pager, int position)
        {
            long id = GetItemId(position);
            foreach (var kv in pages)
            {
                if (kv.Key != id && kv.Value.MaxState != 3)
                {
                    kv.Value.MaxState = 3;
                    manager.Move(kv.Value);
                    kv.Value.SetMenuVisibility(false);
                }
            }
            if (!frames.TryGetValue(id, out var frame))
            {
                frame = new FrameLayout(pager.Context);
                frame.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                frames[id] = frame;
            }
            if (frame.Parent is ViewGroup old)
            {
                old.RemoveView(frame);
            }
            if (!pages.TryGetValue(id, out var fragment))
            {
                fragment = CreateFragment(position);
                pages[id] = fragment;
                fragment.ContainerView = frame;
                fragment.MaxState = 4;
                fragment.SetMenuVisibility(true);
                manager.BeginTransaction().Add(0, fragment, "f" + id).CommitNow();
            }
            else if (fragment.MaxState != 4)
            {
                fragment.MaxState = 4;
                manager.Move(fragment);
                fragment.SetMenuVisibility(true);
            }
            return frame;
        }

        /// <summary>
        /// A page within the pager's offscreen limit of the current one: its fragment is created, its view built in
        /// its frame and kept started with its menu hidden, as the pager lays out offscreen pages.
        /// </summary>
        internal void KeepPage(ViewPager2.Widget.ViewPager2 pager, int position)
        {
            long id = GetItemId(position);
            if (pages.ContainsKey(id))
            {
                return;
            }
            if (!frames.TryGetValue(id, out var frame))
            {
                frame = new FrameLayout(pager.Context);
                frame.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                frames[id] = frame;
            }
            var fragment = CreateFragment(position);
            pages[id] = fragment;
            fragment.ContainerView = frame;
            fragment.MaxState = 3;
            fragment.SetMenuVisibility(false);
            manager.BeginTransaction().Add(0, fragment, "f" + id).CommitNow();
        }

        sealed class PageHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
        {
            public PageHolder(View itemView) : base(itemView)
            {
            }
        }
    }
}
