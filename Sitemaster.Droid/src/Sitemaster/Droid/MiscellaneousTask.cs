/*
 * A portrait activity that lists two fixed entries under the job menu toolbar: the non-specific
 * CCS string and the central reminder string. PrepareListData must run before the adapter is
 * built, because MiscellaneousAdapter receives _groupList at construction. The RecyclerView shows
 * the entries with vertical dividers, and each OnResume refreshes the reminder count through
 * BaseActivity.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Sitemaster.Droid
{
    [Activity(Label = "MiscellaneousTask",Theme = "@style/PopMenuTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]

    public class MiscellaneousTask : BaseActivity
    {
        private RecyclerView _miscListView;

        private List<string> _groupList;

        private MiscellaneousAdapter _miscellaneousAdapter;

        /// <summary>
        /// Looks up the string resource on every read; nothing is cached.
        /// </summary>
        public string NonSpecCCSString { get { return Resources.GetString(Resource.String.NonSpecificCCS); } }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Miscellaneouslayout);
            // Fills _groupList before the adapter below takes it, so the adapter never sees a null
            // list.
            PrepareListData();
            InitializeToolBar(Resources.GetString(Resource.String.JobMenuTitle), null, false);

            _miscListView = FindViewById<RecyclerView>(Resource.Id.misListview);
            _miscellaneousAdapter = new MiscellaneousAdapter(this, _groupList);
            _miscListView.SetAdapter(_miscellaneousAdapter);
            // Adds a vertical divider between rows.
            _miscListView?.AddItemDecoration(new DividerItemDecoration(this, LinearLayoutManager.Vertical));
        }

        /// <summary>
        /// Finish runs after the base handler, so the activity closes even if the base leaves it
        /// open.
        /// </summary>
        public override void OnBackPress()
        {
            base.OnBackPress();
            Finish();
        }

        /// <summary>
        /// Builds a new list on each call. Entry order is the display order: index 0 is the
        /// non-specific CCS entry and index 1 is the central reminder.
        /// </summary>
        private void PrepareListData()
        {

            _groupList = new List<string>();
            _groupList.Add(NonSpecCCSString);
            _groupList.Add(Resources.GetString(Resource.String.CentralReminder));

        }

        /// <summary>
        /// Refreshes the reminder count every time the activity returns to the foreground, not only
        /// when it is first created.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            InitializeReminderCount();
        }

    }
}
