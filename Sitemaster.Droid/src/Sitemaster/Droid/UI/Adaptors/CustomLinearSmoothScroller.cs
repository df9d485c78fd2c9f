/*
 * Smooth scroller that brings its target item to the top of a vertical list rather than the
 * nearest edge.
 */
using Android.Content;
using AndroidX.RecyclerView.Widget;

namespace Sitemaster.Droid.UI.Adaptors
{
    public class CustomLinearSmoothScroller : LinearSmoothScroller
    {
        public CustomLinearSmoothScroller(Context context) : base(context)
        {
        }

        protected override int VerticalSnapPreference => SnapToStart;
    }
}
