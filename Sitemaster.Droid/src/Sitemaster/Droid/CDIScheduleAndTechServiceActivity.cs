/*
 * A portrait-locked activity that, on creation, only runs the base setup and then shows the
 * EstimationHistoryLayout layout.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content;
using Android.Content.Res;

namespace Sitemaster.Droid
{
    [Activity(Label = "CDIScheduleAndTechServiceActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CDIScheduleAndTechServiceActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Android requires the base OnCreate call, and it runs before the layout is set.
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.EstimationHistoryLayout);
        }
    }
}
