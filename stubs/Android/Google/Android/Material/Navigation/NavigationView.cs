// Stand-in for com.google.android.material.navigation.NavigationView: a drawer panel holding its layout.
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Google.Android.Material.Navigation
{
    public class NavigationView : FrameLayout
    {
        public NavigationView(global::Android.Content.Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
