/*
 * Menu screen with two links, one opening the CDI live screen and one opening the batch summary
 * report. Each link disables itself when tapped so a double tap cannot start its screen twice, and
 * OnResume enables both again on return.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Content.PM;
using Sitemaster.Models.Common;

namespace Sitemaster.Droid
{
    [Activity(Theme = "@style/PopMenuTheme", Label = "CoreInfoActivity",ScreenOrientation =ScreenOrientation.Portrait)]
    public class CoreInfoActivity : BaseActivity
    {
        TextView cdilive;
        TextView txtBatchSummaryReport;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_coreinfo);
            InitializeToolBar(GetString(Resource.String.title_core_info));
            cdilive = FindViewById<TextView>(Resource.Id.txtcdilive);
            txtBatchSummaryReport = FindViewById<TextView>(Resource.Id.txtBatchSummaryReport);
            CoreInfoItemClick();
        }
        protected override void OnResume()
        {
            base.OnResume();
            // Re-enables the links that the click handlers disabled before leaving.
            cdilive.Clickable = true;
            txtBatchSummaryReport.Clickable = true;
            InitializeReminderCount();
        }

        private void CoreInfoItemClick()
        {
            cdilive.Click += delegate
            {
                // Clickability is turned off before StartActivity, so further taps are ignored
                // until this screen resumes.
                cdilive.Clickable = false;
                Intent cdiLive = new Intent(this, typeof(CDILiveActivity));
                StartActivity(cdiLive);
            };

            txtBatchSummaryReport.Click += (sender, e) =>
            {
                txtBatchSummaryReport.Clickable = false;
                Intent batchSummaryReport = new Intent(this, typeof(BatchSummaryReportActivity));
                StartActivity(batchSummaryReport);
            };

        }
      
        /// <summary>
        /// Finish is called after the base back handling, so this screen always closes when back is
        /// pressed.
        /// </summary>
        public override void OnBackPress()
        {
            base.OnBackPress();
            Finish();
        }
    }
}
