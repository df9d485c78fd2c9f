// Stand-in for android.widget.PopupWindow: its content view is shown over the activity until dismissed.
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public class PopupWindow : Java.Lang.Object
    {
        StandIn.WindowRoot root;

        public PopupWindow(View contentView, int width, int height, bool focusable)
        {
            ContentView = contentView;
            Width = width;
            Height = height;
            Focusable = focusable;
        }

        public View ContentView { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool Focusable { get; set; }

        public bool OutsideTouchable { get; set; }

        public bool IsShowing
        {
            get { return root != null; }
        }

        public event EventHandler DismissEvent;

        /// <summary>
        /// The body is empty, so the background is dropped. Android draws it behind the content.
        /// </summary>
        public void SetBackgroundDrawable(Drawable background)
        {
        }

        public void ShowAsDropDown(View anchor)
        {
            Show(anchor);
        }

        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y)
        {
            // gravity, x and y are ignored here. Android places the window by them.
            Show(parent);
        }

        void Show(View anchor)
        {
            if (root != null || ContentView == null)
            {
                return;
            }
            root = new StandIn.WindowRoot(this);
            if (ContentView.Parent is ViewGroup old)
            {
                old.RemoveView(ContentView);
            }
            ContentView.LayoutParameters = new ViewGroup.LayoutParams(Width, Height);
            root.Attach(ContentView);
            StandIn.Device.ShowWindow(new StandIn.Overlay("popup", ContentView, this, Focusable || OutsideTouchable ? Dismiss : (Action)null));
        }

        public void Dismiss()
        {
            if (root == null)
            {
                return;
            }
            StandIn.Device.HideWindow(this);
            ContentView.Parent = null;
            root = null;
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
