/*
 * Lists incomplete sync log entries in a vertical RecyclerView with dividers, filled once on
 * creation from IncompleteSyncLogController through IncompleteSyncAdapter; resuming only refreshes
 * the reminder count.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Controllers;

namespace Sitemaster.Droid
{
	[Activity(Label = "IncompleteSyncActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
	public class IncompleteSyncActivity : BaseActivity
	{
        RecyclerView _mIncompleteSyncListView;
        IncompleteSyncAdapter _mincompleteSyncAdapter;
        protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_incomplete_sync);
            base.InitializeToolBar(GetString(Resource.String.IncompleteSync));
            _mIncompleteSyncListView = FindViewById<RecyclerView>(Resource.Id.incompleteSyncLogRecycler);
            // The logs are read once here, so entries added while the screen is open appear only
            // after it is reopened.
            IncompleteSyncLogController incompleteSyncLogController = new IncompleteSyncLogController(this);
            _mincompleteSyncAdapter = new IncompleteSyncAdapter(this, incompleteSyncLogController.GetIncompleteSyncLogs());
            _mIncompleteSyncListView.SetAdapter(_mincompleteSyncAdapter);
            _mIncompleteSyncListView.AddItemDecoration(new DividerItemDecoration(this, DividerItemDecoration.Vertical));
            // The camera entry is hidden on this screen.
            InvisibleCamera();
        }
        public override void OnBackPress()
        {
            base.OnBackPress();
            this.Finish();
        }
        protected override void OnResume()
        {
            base.OnResume();
            InitializeReminderCount();
        }
    }
}
