// Stand-in for androidx.core.app.ActivityCompat.
namespace AndroidX.Core.App
{
    public class ActivityCompat : AndroidX.Core.Content.ContextCompat
    {
        public static void FinishAffinity(Android.App.Activity activity)
        {
            activity.FinishAffinity();
        }
    }
}
