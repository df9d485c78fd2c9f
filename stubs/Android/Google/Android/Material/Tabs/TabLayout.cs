// Stand-in for com.google.android.material.tabs.TabLayout: a row of tabs (each shown as its text or custom view);
// selecting one raises TabSelected.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Tabs
{
    public class TabLayout : HorizontalScrollView
    {
        readonly List<Tab> tabs = new List<Tab>();
        readonly LinearLayout strip;
        Tab selected;

        public TabLayout(global::Android.Content.Context context) : base(context)
        {
            // The strip draws no selection indicator here, unlike TabLayout's sliding indicator
            // under the chosen tab.
            strip = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            AddView(strip);
        }

        /// <summary>
        /// The attributes are ignored here, while TabLayout reads its styling and mode from them.
        /// </summary>
        public TabLayout(global::Android.Content.Context context, IAttributeSet attrs) : this(context)
        {
        }

        public int TabCount
        {
            get { return tabs.Count; }
        }

        public int SelectedTabPosition
        {
            get { return selected?.Position ?? -1; }
        }

        public event EventHandler<TabSelectedEventArgs> TabSelected;

        public Tab NewTab()
        {
            return new Tab(this);
        }

        public void AddTab(Tab tab, bool setSelected)
        {
            tabs.Add(tab);
            tab.Position = tabs.Count - 1;
            strip.AddView(tab.View);
            if (setSelected)
            {
                SelectTab(tab);
            }
        }

        public void RemoveAllTabs()
        {
            tabs.Clear();
            strip.RemoveAllViews();
            selected = null;
        }

        public Tab GetTabAt(int index)
        {
            return index >= 0 && index < tabs.Count ? tabs[index] : null;
        }

        public void SelectTab(Tab tab)
        {
            // Choosing the selected tab again returns with no event here, where TabLayout raises
            // TabReselected; no TabUnselected event is raised either.
            if (tab == selected)
            {
                return;
            }
            if (selected != null)
            {
                selected.View.Selected = false;
            }
            selected = tab;
            if (tab != null)
            {
                tab.View.Selected = true;
                TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
            }
        }

        /// <summary>Selects without raising TabSelected (when the pager moved first).</summary>
        internal void Mark(Tab tab)
        {
            var handlers = TabSelected;
            TabSelected = null;
            SelectTab(tab);
            TabSelected = handlers;
        }

        public class Tab : Java.Lang.Object
        {
            readonly TabLayout parent;
            readonly TextView label;
            View custom;

            internal Tab(TabLayout parent)
            {
                this.parent = parent;
                label = new TextView(parent.Context) { Clickable = true };
                label.Click += (s, e) => Select();
                View = new FrameLayout(parent.Context);
                View.AddView(label);
            }

            /// <summary>The tab's view in the strip: its text, or its custom view.</summary>
            internal FrameLayout View { get; }

            public int Position { get; internal set; } = -1;

            public string Text { get; private set; }

            public View CustomView
            {
                get { return custom; }
            }

            public Tab SetText(string text)
            {
                Text = text;
                label.Text = text;
                return this;
            }

            public Tab SetCustomView(View view)
            {
                View.RemoveAllViews();
                custom = view;
                if (view != null)
                {
                    if (view.Parent is ViewGroup old)
                    {
                        old.RemoveView(view);
                    }
                    view.Click += (s, e) => Select();
                    View.AddView(view);
                }
                else
                {
                    View.AddView(label);
                }
                return this;
            }

            public void Select()
            {
                parent.SelectTab(this);
            }
        }

        public class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab)
            {
                Tab = tab;
            }

            public Tab Tab { get; }
        }
    }
}
