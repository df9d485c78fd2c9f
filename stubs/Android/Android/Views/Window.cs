// Stand-in for android.view.Window, WindowManager and Display: an activity's or dialog's window and its decor view.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        internal Window(Context context, object owner)
        {
            Root = new StandIn.WindowRoot(owner);
            var decor = new FrameLayout(context);
            Content = new FrameLayout(context) { Id = Android.Resource.Id.Content };
            decor.AddView(Content, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            if (owner is Android.App.Activity)
            {
                // An activity's window fills the screen.
                decor.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            }
            Root.Attach(decor);
            DecorView = decor;
        }

        internal StandIn.WindowRoot Root { get; }

        /// <summary>The content frame (android.R.id.content) that SetContentView fills.</summary>
        internal FrameLayout Content { get; }

        public View DecorView { get; }

        /// <summary>
        /// Nothing in this stub sets a flag, so Flags stays zero and ClearFlags changes nothing,
        /// while Android's window keeps the flags that addFlags or setFlags put there.
        /// </summary>
        public WindowManagerFlags Flags { get; private set; }

        public View CurrentFocus
        {
            get { return Root.Focused; }
        }

        public void SetBackgroundDrawableResource(int resId)
        {
            DecorView.SetBackgroundResource(resId);
        }

        public void SetLayout(int width, int height)
        {
            DecorView.LayoutParameters = new ViewGroup.LayoutParams(width, height);
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            Flags &= ~flags;
        }
    }

    public interface IWindowManager : System.IDisposable
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        internal static readonly WindowManager Instance = new WindowManager();

        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        public void GetMetrics(DisplayMetrics outMetrics)
        {
            var m = StandIn.Screen.Metrics;
            outMetrics.Density = m.Density;
            outMetrics.ScaledDensity = m.ScaledDensity;
            outMetrics.DensityDpi = m.DensityDpi;
            outMetrics.WidthPixels = m.WidthPixels;
            outMetrics.HeightPixels = m.HeightPixels;
            outMetrics.Xdpi = m.Xdpi;
            outMetrics.Ydpi = m.Ydpi;
        }
    }
}
