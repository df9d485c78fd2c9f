// Stand-in for android.view.ViewGroup: holds child views; FindViewById searches them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public abstract class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        protected ViewGroup(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected ViewGroup(Context context) : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int ChildCount
        {
            get { return children.Count; }
        }

        public View FocusedChild
        {
            get
            {
                var focused = StandIn.Focus.Of(this);
                foreach (var c in children)
                {
                    for (View v = focused; v != null; v = v.Parent as View)
                    {
                        if (v == c)
                        {
                            return c;
                        }
                    }
                }
                return null;
            }
        }

        public override bool HasFocus
        {
            get { return IsFocused || FocusedChild != null; }
        }

        internal override void OnShown()
        {
            foreach (var c in children.ToArray())
            {
                if (c.Visibility == ViewStates.Visible)
                {
                    c.OnShown();
                }
            }
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public virtual void AddView(View child)
        {
            AddView(child, -1);
        }

        public virtual void AddView(View child, int index)
        {
            AddView(child, index, child.LayoutParameters ?? DefaultParams());
        }

        public virtual void AddView(View child, LayoutParams @params)
        {
            AddView(child, -1, @params);
        }

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null)
            {
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            child.LayoutParameters = ConvertParams(@params);
            child.Parent = this;
            // An index past the end is appended here, while Android's addView throws
            // IndexOutOfBoundsException for an index greater than the child count.
            if (index < 0 || index > children.Count)
            {
                children.Add(child);
            }
            else
            {
                children.Insert(index, child);
            }
        }

        /// <summary>The layout params a child of this group gets by default.</summary>
        internal virtual LayoutParams DefaultParams()
        {
            return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        /// <summary>Turns params of another kind into this group's kind, as generateLayoutParams(p) does.</summary>
        internal virtual LayoutParams ConvertParams(LayoutParams p)
        {
            return p;
        }

        public virtual void RemoveView(View view)
        {
            if (view != null && children.Remove(view))
            {
                Detach(view);
            }
        }

        public virtual void RemoveAllViews()
        {
            foreach (var c in children.ToArray())
            {
                RemoveView(c);
            }
        }

        public void RemoveAllViewsInLayout()
        {
            RemoveAllViews();
        }

        static void Detach(View view)
        {
            if (StandIn.Focus.Of(view) is View f)
            {
                for (View v = f; v != null; v = v.Parent as View)
                {
                    if (v == view)
                    {
                        StandIn.Focus.Move(null, view);
                        break;
                    }
                }
            }
            view.Parent = null;
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (var c in children)
            {
                var v = c.FindViewTraversal(id);
                if (v != null)
                {
                    return v;
                }
            }
            return null;
        }

        internal override int ContentSize(bool width)
        {
            int size = 0;
            foreach (var c in children)
            {
                size = Math.Max(size, StandIn.Layout.ChildSize(c, width));
            }
            return size;
        }

        /// <summary>
        /// Empty in this stub, while Android records the child as the focused child and passes the
        /// request on to its own parent.
        /// </summary>
        public virtual void RequestChildFocus(View child, View focused)
        {
        }

        /// <summary>
        /// The setting is ignored here, while Android uses it to decide whether children are
        /// clipped to the group's bounds when drawn.
        /// </summary>
        public void SetClipChildren(bool clipChildren)
        {
        }

        /// <summary>
        /// The setting is ignored here, while Android uses it to decide whether children are
        /// clipped inside the group's padding when drawn.
        /// </summary>
        public void SetClipToPadding(bool clipToPadding)
        {
        }

        /// <summary>
        /// Nothing is recorded or passed up here, while Android keeps the flag and forwards the
        /// request to its parent.
        /// </summary>
        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return false;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source)
            {
                Width = source.Width;
                Height = source.Height;
                XmlGravity = source.XmlGravity;
            }

            /// <summary>The layout_gravity of the layout file, for the parents that read it (drawers).</summary>
            internal int XmlGravity { get; set; }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams m)
                {
                    SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
                }
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public interface IViewParent : IDisposable
    {
        IViewParent Parent { get; }

        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }
}
