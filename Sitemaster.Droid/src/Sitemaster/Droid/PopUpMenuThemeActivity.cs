/*
 * Portrait-locked activity that shows the PopupMenu layout under the PopMenuTheme style.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Sitemaster.Droid
{
    [Activity(Label = "PopUpMenuThemeActivity" ,Theme =  "@style/PopMenuTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PopUpMenuThemeActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PopupMenu);
        }
    }
}
