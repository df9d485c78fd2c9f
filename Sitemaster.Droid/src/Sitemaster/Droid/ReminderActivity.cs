using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Controllers;
using Sitemaster.Models;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Lists the reminders of the user's synced projects and marks them all seen, so the reminder
    /// counts drop.
    /// </summary>
    [Activity(Label = "ReminderActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ReminderActivity : BaseActivity
    {
        RecyclerView _mReminderListView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_reminder);
            RemindersController remindersController = new RemindersController();
            // The list is read before the reminders are marked seen, so new ones still show as
            // not seen; the counts of the menu and toolbar are made after.
            List<RemindersBO> reminders = remindersController.GetRemindersList();
            remindersController.AllRecordSeen();
            base.InitializeToolBar(GetString(Resource.String.Reminders));
            _mReminderListView = FindViewById<RecyclerView>(Resource.Id.reminderRecycler);
            _mReminderListView.SetAdapter(new ReminderAdapter(this, reminders));
            InvisibleCamera();
        }

        protected override void OnResume()
        {
            base.OnResume();
            InitializeReminderCount();
        }
    }
}
