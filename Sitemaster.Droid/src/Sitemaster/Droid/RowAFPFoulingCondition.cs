/*
 * Portrait-only activity without an action bar that displays the
 * CrudeOilOffloadingAFPMethodAndExtent layout.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Sitemaster.Droid
{
    [Activity(Label = "RowAFPFoulingCondition", Theme = "@android:style/Theme.DeviceDefault.Light.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RowAFPFoulingCondition : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.CrudeOilOffloadingAFPMethodAndExtent);
        }
    }
}
