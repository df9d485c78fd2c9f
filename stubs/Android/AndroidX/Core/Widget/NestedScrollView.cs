// Stand-in for androidx.core.widget.NestedScrollView: one child and a scroll position.
using Android.Content;
using Android.Util;
using Android.Widget;

namespace AndroidX.Core.Widget
{
    public class NestedScrollView : FrameLayout
    {
        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
