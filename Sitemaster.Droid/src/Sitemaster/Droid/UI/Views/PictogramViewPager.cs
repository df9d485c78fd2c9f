/*
 * ViewPager that sets its height from its tallest page, so it does not need a fixed height. Each
 * measure pass measures every attached page with an unconstrained height and takes the largest
 * result as an exact height spec. It stores that spec in a field, so the pager keeps the largest
 * height it has seen and does not shrink when smaller pages are attached.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Runtime;

namespace Sitemaster.Droid.UI.Views
{
    public class PictogramViewPager : AndroidX.ViewPager.Widget.ViewPager
    {
        /// <summary>
        /// Largest exact height spec applied so far, or -1 until a page has been measured.
        /// </summary>
        int measuredHeight = -1;

        protected PictogramViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        public PictogramViewPager(Context context) : base(context)
        {
        }

        public PictogramViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        private int GetMeasureExactly(View child, int widthMeasureSpec)
        {
            if (child != null)
            {
                // Measuring with an UNSPECIFIED height lets the page report its full natural
                // height.
                child.Measure(widthMeasureSpec, View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                return View.MeasureSpec.MakeMeasureSpec(child.MeasuredHeight, MeasureSpecMode.Exactly);
            }
            // A null child gets the stored spec, or -1 before any measure.
            return measuredHeight;
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {

            // This first base pass sets MeasuredWidth, which the page measurements below depend
            // on.
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            bool heightSpecsAtMost = MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.AtMost;

            if (GetChildAt(0) == null)
                return;

            int width = MeasuredWidth;

            if (heightSpecsAtMost)
            {
                // Pages are measured against the pager's resolved width.
                widthMeasureSpec = MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly);
            }

            for (int i = 0; i < ChildCount; i++)
            {
                // Each child view is a page the adapter has already attached.
                View child = GetChildAt(i);
                int h = GetMeasureExactly(child, widthMeasureSpec);
                if (h != -1 && h > heightMeasureSpec)
                    heightMeasureSpec = h;
            }

            // The stored spec only grows.
            if (measuredHeight == -1 || measuredHeight < heightMeasureSpec)
                measuredHeight = heightMeasureSpec;

            base.OnMeasure(widthMeasureSpec, measuredHeight);
        }
    }
}
