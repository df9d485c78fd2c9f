// Stand-in for android.widget.ScrollView and HorizontalScrollView: one child and a scroll position.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SmoothScrollTo(int x, int y)
        {
            // This jumps to the position at once, where Android animates the scroll.
            ScrollTo(x, y);
        }
    }
}
