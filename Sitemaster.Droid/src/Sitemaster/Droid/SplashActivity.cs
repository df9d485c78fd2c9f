/*
 * Shows the Splash layout, waits two seconds without blocking, then opens IndexActivity.
 */
using Android.App;
using Android.OS;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;

namespace Sitemaster.Droid
{
    [Activity(Label = "SplashActivity", MainLauncher = false, Theme = "@android:style/Theme.Material.Light.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : Activity
    {
      
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Splash);
            // Fire-and-forget: OnCreate returns at once while the delay runs.
            onClick();
        }
        protected async void onClick() 
        {
            // Awaiting resumes on the UI thread, where StartActivity runs.
            await Task.Delay(2000);
            StartActivity(typeof(IndexActivity));
        }
    }
}
