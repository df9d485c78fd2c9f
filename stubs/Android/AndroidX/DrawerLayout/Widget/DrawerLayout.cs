// Stand-in for androidx.drawerlayout.widget.DrawerLayout: the first child is the content; the others are drawers
// (by layout_gravity start or end), shown only while open.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.DrawerLayout.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;
        readonly HashSet<View> open = new HashSet<View>();
        readonly List<IDrawerListener> listeners = new List<IDrawerListener>();

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int LockMode { get; private set; }

        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;

        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;

        internal override ViewGroup.LayoutParams ConvertParams(ViewGroup.LayoutParams p)
        {
            return p as LayoutParams ?? new LayoutParams(p);
        }

        /// <summary>The drawer on that side (start = left, end = right), or null.</summary>
        View Drawer(int gravity)
        {
            bool end = (gravity & 0x5) == 0x5;
            for (int i = 1; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                int g = (child.LayoutParameters as LayoutParams)?.Gravity ?? 0;
                if (g != 0 && ((g & 0x5) == 0x5) == end)
                {
                    return child;
                }
            }
            return null;
        }

        public bool IsDrawerOpen(int drawerGravity)
        {
            var d = Drawer(drawerGravity);
            return d != null && open.Contains(d);
        }

        public bool IsDrawerOpen(View drawer)
        {
            return open.Contains(drawer);
        }

        public void OpenDrawer(int gravity)
        {
            OpenDrawer(gravity, true);
        }

        /// <summary>
        /// Opening is immediate and OnDrawerStateChanged is never called, whatever animate is,
        /// while DrawerLayout animates when asked and reports open only once the drawer settles.
        /// </summary>
        public void OpenDrawer(int gravity, bool animate)
        {
            var d = Drawer(gravity) ?? throw new ArgumentException("No drawer view found with gravity " + gravity);
            if (open.Add(d))
            {
                foreach (var l in listeners.ToArray())
                {
                    l.OnDrawerOpened(d);
                }
                DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(d));
            }
        }

        public void CloseDrawer(int gravity)
        {
            CloseDrawer(gravity, true);
        }

        public void CloseDrawer(int gravity, bool animate)
        {
            // A missing drawer is ignored here, while DrawerLayout throws
            // IllegalArgumentException, as OpenDrawer does.
            var d = Drawer(gravity);
            if (d != null)
            {
                Close(d);
            }
        }

        public void CloseDrawers()
        {
            foreach (var d in new List<View>(open))
            {
                Close(d);
            }
        }

        void Close(View d)
        {
            if (open.Remove(d))
            {
                foreach (var l in listeners.ToArray())
                {
                    l.OnDrawerClosed(d);
                }
                DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(d));
            }
        }

        /// <summary>
        /// The mode is only recorded here, while DrawerLayout closes the drawers for
        /// LockModeLockedClosed and blocks the user's swipe.
        /// </summary>
        public void SetDrawerLockMode(int lockMode)
        {
            LockMode = lockMode;
        }

        public void AddDrawerListener(IDrawerListener listener)
        {
            listeners.Add(listener);
        }

        public interface IDrawerListener : IDisposable
        {
            void OnDrawerOpened(View drawerView);

            void OnDrawerClosed(View drawerView);

            void OnDrawerStateChanged(int newState);
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(ViewGroup.LayoutParams p) : base(p)
            {
                Gravity = p.XmlGravity;
            }

            public int Gravity { get; set; }
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
            public DrawerOpenedEventArgs(View drawerView)
            {
                DrawerView = drawerView;
            }

            public View DrawerView { get; }
        }

        public class DrawerClosedEventArgs : EventArgs
        {
            public DrawerClosedEventArgs(View drawerView)
            {
                DrawerView = drawerView;
            }

            public View DrawerView { get; }
        }
    }
}
