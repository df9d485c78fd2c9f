// Stand-in for androidx.viewpager.widget ViewPager and PagerAdapter: the pager asks its adapter to put the current
// page in (InstantiateItem) and reports page changes.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
    public class ViewPager : ViewGroup
    {
        PagerAdapter adapter;
        int current;

        protected ViewPager(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;

        public PagerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                adapter = value;
                if (adapter != null)
                {
                    adapter.Changed = () => StandIn.UiLoop.Main.Post(Show);
                }
                StandIn.UiLoop.Main.Post(Show);
            }
        }

        public int CurrentItem
        {
            get { return current; }
            set
            {
                if (value != current)
                {
                    current = value;
                    Show();
                    PageScrollStateChanged?.Invoke(this, new PageScrollStateChangedEventArgs(0));
                    PageSelected?.Invoke(this, new PageSelectedEventArgs(value));
                }
            }
        }

        /// <summary>
        /// Touch is ignored here, so a swipe never turns the page, unlike ViewPager.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return false;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Only the current page is added, and old ones go without DestroyItem; ViewPager also
        /// keeps a neighbor on each side by default.
        /// </summary>
        void Show()
        {
            RemoveAllViews();
            if (adapter != null && current < adapter.Count)
            {
                adapter.InstantiateItem(this, current);
            }
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        public class PageScrollStateChangedEventArgs : EventArgs
        {
            public PageScrollStateChangedEventArgs(int state)
            {
                State = state;
            }

            public int State { get; }
        }
    }

    public abstract class PagerAdapter : Java.Lang.Object
    {
        internal Action Changed { get; set; }

        public abstract int Count { get; }

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // Throws NotSupportedException here, where PagerAdapter throws Java's
            // UnsupportedOperationException.
            throw new NotSupportedException("Required method instantiateItem was not overridden");
        }

        public virtual void NotifyDataSetChanged()
        {
            Changed?.Invoke();
        }
    }
}
