// Part of the Android stand-in: the window manager's side of a window (an activity's, a dialog's or a popup's):
// the parent of its root view, its token and its focused view.
using Android.Views;

namespace StandIn
{
    public sealed class WindowRoot : Java.Lang.Object, IViewParent
    {
        sealed class WindowToken : Java.Lang.Object, Android.OS.IBinder
        {
        }

        public WindowRoot(object owner)
        {
            Owner = owner;
        }

        /// <summary>The Activity, Dialog or PopupWindow the window belongs to.</summary>
        public object Owner { get; }

        public View Focused { get; internal set; }

        internal Android.OS.IBinder Token { get; } = new WindowToken();

        public IViewParent Parent
        {
            get { return null; }
        }

        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
        }

        public void Attach(View root)
        {
            root.Parent = this;
        }
    }

    /// <summary>Focus: one focused view per window; moving it raises FocusChange on both views.</summary>
    public static class Focus
    {
        public static View Of(View v)
        {
            return (v.RootView.Parent as WindowRoot)?.Focused;
        }

        public static void Move(View to, View inRoot = null)
        {
            var window = (to ?? inRoot)?.RootView.Parent as WindowRoot;
            if (window == null || window.Focused == to)
            {
                return;
            }
            var from = window.Focused;
            window.Focused = to;
            from?.RaiseFocusChange(false);
            to?.RaiseFocusChange(true);
        }
    }
}
