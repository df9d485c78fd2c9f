// Part of the Android stand-in: a plain size pass. Nothing is placed on a screen, but widths and heights follow
// the layout params (fixed, match_parent, wrap_content) so code that measures views gets sensible numbers.
using Android.Views;

namespace StandIn
{
    public static class Layout
    {
        public static int Width(View v)
        {
            return Size(v, true, false);
        }

        public static int Height(View v)
        {
            return Size(v, false, false);
        }

        /// <summary>The size a child adds to its parent's wrap_content size (match_parent adds nothing).</summary>
        public static int ChildSize(View v, bool width)
        {
            return v.Visibility == ViewStates.Gone ? 0 : Size(v, width, true);
        }

        static int Size(View v, bool width, bool forParent)
        {
            var lp = v.LayoutParameters;
            int spec = lp == null ? ViewGroup.LayoutParams.WrapContent : width ? lp.Width : lp.Height;
            if (spec >= 0)
            {
                return spec;
            }
            if (spec == ViewGroup.LayoutParams.MatchParent)
            {
                if (forParent)
                {
                    return 0;
                }
                if (v.Parent is View parent)
                {
                    int inner = width ? parent.Width - parent.PaddingLeft - parent.PaddingRight : parent.Height - parent.PaddingTop - parent.PaddingBottom;
                    var m = lp as ViewGroup.MarginLayoutParams;
                    int margins = m == null ? 0 : width ? m.LeftMargin + m.RightMargin : m.TopMargin + m.BottomMargin;
                    return System.Math.Max(0, inner - margins);
                }
                return width ? Screen.Metrics.WidthPixels : Screen.Metrics.HeightPixels;
            }
            return (width ? v.PaddingLeft + v.PaddingRight : v.PaddingTop + v.PaddingBottom) + v.ContentSize(width);
        }
    }
}
