// Stand-in for android.widget.FrameLayout: children stacked in one frame; and the RelativeLayout rules.
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal override ViewGroup.LayoutParams ConvertParams(ViewGroup.LayoutParams p)
        {
            return p as LayoutParams ?? new LayoutParams(p);
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams p) : base(p)
            {
            }
        }
    }

    /// <summary>
    /// Only two of Android's RelativeLayout rule values are defined here, with the same numbers
    /// Android gives them.
    /// </summary>
    public enum LayoutRules
    {
        CenterHorizontal = 14,
        CenterVertical = 15,
    }
}
