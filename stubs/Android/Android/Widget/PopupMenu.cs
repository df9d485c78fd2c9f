// Stand-in for android.widget.PopupMenu: its menu items are shown as a list of rows until one is tapped or the
// menu is dismissed.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class PopupMenu : Java.Lang.Object
    {
        readonly Context context;
        readonly Menu menu = new Menu();
        LinearLayout shown;

        public PopupMenu(Context context, View anchor)
        {
            // anchor is ignored here. On Android the menu is placed against that view.
            this.context = context;
        }

        public IMenu Menu
        {
            get { return menu; }
        }

        public MenuInflater MenuInflater
        {
            get { return new MenuInflater(context); }
        }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public event EventHandler<DismissEventArgs> DismissEvent;

        public void Show()
        {
            if (shown != null)
            {
                return;
            }
            shown = new LinearLayout(context) { Orientation = Orientation.Vertical };
            foreach (var item in menu.Items)
            {
                if (!item.IsVisible)
                {
                    continue;
                }
                var row = new TextView(context) { Id = item.ItemId, Text = item.ToString() };
                row.Click += (s, e) =>
                {
                    Dismiss();
                    MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, item));
                };
                shown.AddView(row);
            }
            new StandIn.WindowRoot(this).Attach(shown);
            StandIn.Device.ShowWindow(new StandIn.Overlay("popup", shown, this, Dismiss));
        }

        public void Dismiss()
        {
            if (shown == null)
            {
                return;
            }
            StandIn.Device.HideWindow(this);
            shown = null;
            DismissEvent?.Invoke(this, new DismissEventArgs(this));
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }

            public IMenuItem Item { get; }
        }

        public class DismissEventArgs : EventArgs
        {
            public DismissEventArgs(PopupMenu menu)
            {
                Menu = menu;
            }

            public PopupMenu Menu { get; }
        }
    }
}
