/*
 * ViewPager that stops handling touches while IsDrawerOpended is true, and otherwise behaves as a
 * normal pager.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

using AndroidX.ViewPager.Widget;

using Java.Lang;

namespace Sitemaster.Droid.Utils
{
    public class NonSwipeableViewPager : ViewPager
    {
        public bool IsDrawerOpended { get; set; }


        /// <summary>
        /// Constructor the Xamarin runtime uses when it wraps an existing Java instance of this
        /// view.
        /// </summary>
        protected NonSwipeableViewPager(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        


        public NonSwipeableViewPager(Context context,IAttributeSet attrs) : base(context,attrs)
        {

        }

        public NonSwipeableViewPager(Context context) : base(context)
        {

        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // Returning false here and in OnTouchEvent means the pager neither intercepts nor
            // consumes the gesture, so it cannot be swiped while the flag is set.
            if (IsDrawerOpended)
                return false;

            return base.OnInterceptTouchEvent(ev);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (IsDrawerOpended)
                return false;

            return base.OnTouchEvent(e);
        }
    }
}
