// Stand-in for android.widget.GridLayout: children with row and column specs.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class GridLayout : ViewGroup
    {
        public GridLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int ColumnCount { get; set; }

        public int RowCount { get; set; }

        internal override ViewGroup.LayoutParams ConvertParams(ViewGroup.LayoutParams p)
        {
            return p as LayoutParams ?? new LayoutParams(p);
        }

        public static Spec InvokeSpec(int start, int size, float weight)
        {
            return new Spec(start, size, weight);
        }

        public class Spec : Java.Lang.Object
        {
            internal Spec(int start, int size, float weight)
            {
                Start = start;
                Size = size;
                Weight = weight;
            }

            internal int Start { get; }

            internal int Size { get; }

            internal float Weight { get; }
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams() : base(WrapContent, WrapContent)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams p) : base(p)
            {
            }

            /// <summary>
            /// RowSpec and ColumnSpec stay null until set. Android's defaults are an undefined
            /// spec, not null.
            /// </summary>
            public Spec RowSpec { get; set; }

            public Spec ColumnSpec { get; set; }

            public GravityFlags Gravity { get; private set; }

            public void SetGravity(GravityFlags gravity)
            {
                Gravity = gravity;
            }
        }
    }
}
