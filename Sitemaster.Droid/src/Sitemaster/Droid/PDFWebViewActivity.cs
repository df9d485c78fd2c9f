using Android.Content.PM;
using Android.OS;
using Sitemaster.Droid.Utils;

namespace Sitemaster.Droid
{
    /// <summary>
    /// The terms of use and privacy statement, opened from the login screen in the device's PDF
    /// viewer; the Chinese statement when ISFORTENCENT is set.
    /// </summary>
    [Activity(Label = "PDFWebViewActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PDFWebViewActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            new PDFViewer(this).OpenPrivacyStatement(Intent.GetBooleanExtra("ISFORTENCENT", false));
        }

        /// <summary>
        /// Back from the viewer returns to the screen that opened the statement.
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();
            Finish();
        }
    }
}
