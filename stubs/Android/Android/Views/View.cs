// Stand-in for android.view.View: holds its state (id, visibility, enabled, focus, tags, layout params, size)
// and raises its events; nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views.Animations;
using StandIn;

namespace Android.Views
{
    public partial class View : Java.Lang.Object
    {
        public const int NoId = -1;

        Dictionary<int, Java.Lang.Object> keyedTags;
        ViewStates visibility = ViewStates.Visible;
        bool enabled = true;
        bool clickable;
        int measuredWidth = -1;
        int measuredHeight = -1;
        IOnClickListener clickListener;
        IOnTouchListener touchListener;

        protected View(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public View(Context context)
        {
            Context = context;
            Id = NoId;
        }

        public static View Inflate(Context context, int resource, ViewGroup root)
        {
            return LayoutInflater.From(context).Inflate(resource, root);
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public Context Context { get; }

        public virtual int Id { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public IViewParent Parent { get; internal set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public virtual ViewStates Visibility
        {
            get { return visibility; }
            set
            {
                bool showing = value == ViewStates.Visible && visibility != ViewStates.Visible;
                visibility = value;
                if (showing)
                {
                    OnShown();
                }
            }
        }

        /// <summary>The view and its parents are visible (a view not yet in a window counts as shown by its parents).</summary>
        internal bool InShownTree
        {
            get
            {
                for (View v = this; v != null; v = v.Parent as View)
                {
                    if (v.visibility != ViewStates.Visible)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>The view (or a parent) became visible: work held back while it was hidden, as a layout pass would do it.</summary>
        internal virtual void OnShown()
        {
        }

        public virtual bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public bool Clickable
        {
            get { return clickable; }
            set { clickable = value; }
        }

        public virtual bool Focusable { get; set; }

        public bool FocusableInTouchMode { get; set; }

        public bool Selected { get; set; }

        public float Alpha { get; set; } = 1f;

        public float RotationX { get; set; }

        public bool DrawingCacheEnabled { get; set; }

        public bool FilterTouchesWhenObscured { get; set; }

        public Drawable Background { get; set; }

        /// <summary>The background resource last set (0 if none); the device does not draw it.</summary>
        public int BackgroundResource { get; private set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        int scrollX;
        int scrollY;

        public int ScrollX
        {
            get { return scrollX; }
            set { ScrollTo(value, scrollY); }
        }

        public int ScrollY
        {
            get { return scrollY; }
            set { ScrollTo(scrollX, value); }
        }

        public float TranslationX { get; set; }

        public float TranslationY { get; set; }

        public int Left
        {
            // Left and Top here include the translation, whereas in Android GetX() is Left plus
            // TranslationX.
            get { return (int)GetX(); }
        }

        public int Top
        {
            get { return (int)GetY(); }
        }

        public int Right
        {
            get { return Left + Width; }
        }

        public int Bottom
        {
            get { return Top + Height; }
        }

        public int Width
        {
            // Before any Measure call the size comes from StandIn.Layout on each read; Android
            // reports 0 until the view has been laid out.
            get { return measuredWidth >= 0 ? measuredWidth : StandIn.Layout.Width(this); }
        }

        public int Height
        {
            get { return measuredHeight >= 0 ? measuredHeight : StandIn.Layout.Height(this); }
        }

        public int MeasuredWidth
        {
            // MeasuredWidth and MeasuredHeight equal Width and Height here; Android keeps the
            // measured size apart from the laid-out size.
            get { return Width; }
        }

        public int MeasuredHeight
        {
            get { return Height; }
        }

        public bool IsFocused
        {
            get { return StandIn.Focus.Of(this) == this; }
        }

        public virtual bool HasFocus
        {
            get { return IsFocused; }
        }

        public Android.OS.IBinder WindowToken
        {
            get { return (RootView.Parent as StandIn.WindowRoot)?.Token; }
        }

        public Android.OS.IBinder ApplicationWindowToken
        {
            get { return WindowToken; }
        }

        /// <summary>True while the view is in a shown window (an activity or a dialog).</summary>
        internal bool IsAttached
        {
            get { return RootView.Parent is StandIn.WindowRoot; }
        }

        public View RootView
        {
            get
            {
                View v = this;
                while (v.Parent is View p)
                {
                    v = p;
                }
                return v;
            }
        }

        public ViewTreeObserver ViewTreeObserver
        {
            // Every view shares one ViewTreeObserver here; Android gives each window its own.
            get { return ViewTreeObserver.Instance; }
        }

        public event EventHandler Click;

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<TouchEventArgs> Touch;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public event EventHandler<ScrollChangeEventArgs> ScrollChange;

        public void SetOnClickListener(IOnClickListener l)
        {
            clickListener = l;
            clickable = true;
        }

        public void SetOnTouchListener(IOnTouchListener l)
        {
            touchListener = l;
        }

        internal bool HasClickHandler
        {
            get { return Click != null || clickListener != null; }
        }

        public bool HasOnClickListeners
        {
            get { return HasClickHandler; }
        }

        public virtual bool PerformClick()
        {
            bool handled = false;
            if (clickListener != null)
            {
                clickListener.OnClick(this);
                handled = true;
            }
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
                handled = true;
            }
            return handled;
        }

        public bool PerformLongClick()
        {
            if (LongClick == null)
            {
                return false;
            }
            var args = new LongClickEventArgs(true);
            LongClick(this, args);
            return args.Handled;
        }

        /// <summary>A touch: the touch listeners first, then the view's own handling (a click on release).</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (!Enabled)
            {
                return clickable;
            }
            if (touchListener != null && touchListener.OnTouch(this, e))
            {
                return true;
            }
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!(clickable || HasClickHandler))
            {
                return false;
            }
            // A click fires on any Up event here, with no earlier Down and no bounds check, even
            // when the tap gives the view focus; Android needs the press to start in the view and
            // skips the click when the tap takes focus.
            if (e.Action == MotionEventActions.Up && Enabled)
            {
                if (Focusable && FocusableInTouchMode && !IsFocused)
                {
                    RequestFocus();
                }
                PerformClick();
            }
            return true;
        }

        public bool RequestFocus()
        {
            // Enabled and touch mode are not checked here; Android refuses focus to a disabled
            // view and, in touch mode, to one not focusable in touch mode.
            if (!Focusable || Visibility != ViewStates.Visible || !IsAttached)
            {
                return false;
            }
            StandIn.Focus.Move(this);
            return true;
        }

        public virtual void ClearFocus()
        {
            if (IsFocused)
            {
                StandIn.Focus.Move(null, RootView);
            }
        }

        internal void RaiseFocusChange(bool hasFocus)
        {
            FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus));
        }

        public Java.Lang.Object GetTag(int key)
        {
            return keyedTags != null && keyedTags.TryGetValue(key, out var v) ? v : null;
        }

        public void SetTag(int key, Java.Lang.Object tag)
        {
            (keyedTags ?? (keyedTags = new Dictionary<int, Java.Lang.Object>()))[key] = tag;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public View FindViewById(int id)
        {
            return id == NoId ? null : FindViewTraversal(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        public float GetX()
        {
            return X;
        }

        public float GetY()
        {
            return Y;
        }

        public void SetX(float x)
        {
            X = x;
        }

        public void SetY(float y)
        {
            Y = y;
        }

        float X
        {
            get
            {
                var m = LayoutParameters as ViewGroup.MarginLayoutParams;
                return (m?.LeftMargin ?? 0) + TranslationX + x;
            }
            // SetX and SetY change the stored position and keep TranslationX and TranslationY
            // here, whereas Android's SetX sets TranslationX to x minus Left.
            set { x = value - TranslationX - ((LayoutParameters as ViewGroup.MarginLayoutParams)?.LeftMargin ?? 0); }
        }

        float Y
        {
            get
            {
                var m = LayoutParameters as ViewGroup.MarginLayoutParams;
                return (m?.TopMargin ?? 0) + TranslationY + y;
            }
            set { y = value - TranslationY - ((LayoutParameters as ViewGroup.MarginLayoutParams)?.TopMargin ?? 0); }
        }

        float x;
        float y;

        public void GetLocationOnScreen(int[] outLocation)
        {
            float lx = 0, ly = 0;
            for (View v = this; v != null; v = v.Parent as View)
            {
                lx += v.X - v.ScrollX;
                ly += v.Y - v.ScrollY;
            }
            outLocation[0] = (int)lx;
            outLocation[1] = (int)ly;
        }

        public bool GetGlobalVisibleRect(Rect r)
        {
            var loc = new int[2];
            GetLocationOnScreen(loc);
            // The rectangle is not clipped by the parents, and the result rests only on visibility
            // and attachment; Android clips to each parent and returns false when nothing of the
            // view shows.
            r.Set(loc[0], loc[1], loc[0] + Width, loc[1] + Height);
            return Visibility == ViewStates.Visible && IsAttached;
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // AtMost gives the smaller of content size and limit here; Android's default OnMeasure
            // takes the spec size for both AtMost and Exactly.
            SetMeasuredDimension(MeasureSpec.Resolve(StandIn.Layout.Width(this), widthMeasureSpec),
                MeasureSpec.Resolve(StandIn.Layout.Height(this), heightMeasureSpec));
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            this.measuredWidth = measuredWidth;
            this.measuredHeight = measuredHeight;
        }

        /// <summary>The wrap_content size of what the view shows, without padding.</summary>
        internal virtual int ContentSize(bool width)
        {
            return 0;
        }

        public virtual void Draw(Canvas canvas)
        {
            OnDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        /// <summary>Nothing is drawn here, so the flag changes nothing.</summary>
        public void SetWillNotDraw(bool willNotDraw)
        {
        }

        public void PostInvalidate()
        {
        }

        public void RequestLayout()
        {
        }

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
            BackgroundResource = 0;
        }

        public void SetBackgroundResource(int resid)
        {
            Background = resid == 0 ? null : Drawable.FromResource(resid);
            BackgroundResource = resid;
        }

        public void SetBackgroundDrawable(Drawable background)
        {
            Background = background;
            BackgroundResource = 0;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void ScrollTo(int x, int y)
        {
            int oldX = scrollX, oldY = scrollY;
            scrollX = x;
            scrollY = y;
            if (oldX != x || oldY != y)
            {
                ScrollChange?.Invoke(this, new ScrollChangeEventArgs(this, x, y, oldX, oldY));
            }
        }

        public void ScrollBy(int x, int y)
        {
            ScrollTo(ScrollX + x, ScrollY + y);
        }

        public Bitmap GetDrawingCache(bool autoScale)
        {
            // Each call returns a new blank bitmap of at least 1 by 1, whereas Android renders the
            // view into it.
            return Bitmap.CreateBitmap(Math.Max(1, Width), Math.Max(1, Height), Bitmap.Config.Argb8888);
        }

        /// <summary>
        /// The animation never runs here, so its listener callbacks never fire; Android runs it and
        /// calls them.
        /// </summary>
        public void StartAnimation(Animation animation)
        {
        }

        public interface IOnClickListener : Android.Runtime.IJavaObject, Java.Interop.IJavaPeerable
        {
            void OnClick(View v);
        }

        public interface IOnTouchListener : IDisposable
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        public class ScrollChangeEventArgs : EventArgs
        {
            public ScrollChangeEventArgs(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
            {
                V = v;
                ScrollX = scrollX;
                ScrollY = scrollY;
                OldScrollX = oldScrollX;
                OldScrollY = oldScrollY;
            }

            public View V { get; }

            public int ScrollX { get; }

            public int ScrollY { get; }

            public int OldScrollX { get; }

            public int OldScrollY { get; }
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode)
            {
                return (size & 0x3fffffff) | (int)mode;
            }

            public static int GetSize(int measureSpec)
            {
                return measureSpec & 0x3fffffff;
            }

            public static MeasureSpecMode GetMode(int measureSpec)
            {
                return (MeasureSpecMode)(measureSpec & unchecked((int)0xc0000000));
            }

            internal static int Resolve(int size, int spec)
            {
                switch (GetMode(spec))
                {
                    case MeasureSpecMode.Exactly:
                        return GetSize(spec);
                    case MeasureSpecMode.AtMost:
                        return Math.Min(size, GetSize(spec));
                    default:
                        return size;
                }
            }
        }
    }
}
