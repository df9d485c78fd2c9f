/*
 * Shows the sub-positions of the ballast tank positional group in a list for the current project
 * and decides where the back action goes. OnCreate reads the group id, group code, header title
 * and parent screen from the intent. It loads the sub-positions only when the project's groups
 * include the code "SPGBT", then hands them to the list adapter.
 */
using System.Collections.Generic;
using Sitemaster.Controllers;
using AndroidX.DrawerLayout.Widget;
using Sitemaster.Models.BusinessModel;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Google.Android.Material.Navigation;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Interfaces;
using Sitemaster.Droid.UI.Adaptors;
using Sitemaster.Utility;
using Android.Content;
using Sitemaster.DataBase;

namespace Sitemaster.Droid
{
    [Activity(Label = "BallastTankActivity", Theme = "@style/PopMenuTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class BallastTankActivity : BaseActivity
    {
        
        /// <summary>
        /// Intent extra keys; each default value equals the property name.
        /// </summary>
        public static string HEADER_TITLE { get; set; } = "HEADER_TITLE";
        public static string SUB_HEADER_TITLE { get; set; } = "SUB_HEADER_TITLE";
        HLV_LLVController hlvController;
        long positionGroupId;
        public List<PositionalGroupTabsBO> positionList;
        List<PositionalTabsBO> BallastTankSubPosition;
        string positionalGroupCode;
        NavigationView navigationView;
        NavigationView hamburgernav_view;
        DrawerLayout mMenuDrawer;
        private string ParentActivity;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.bt_cargo);

            var mRecyclerView = FindViewById<RecyclerView>(Resource.Id.xRecyclerView);
            hlvController = new HLV_LLVController(this);
            mMenuDrawer = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);
            positionList = hlvController.GetPosGroupTabNames(DataFlowClass.ProjectId);
            // Defaults to 0 when the caller passes no group id.
            positionGroupId = Intent.GetLongExtra("PositionalGroupName", 0);
            ParentActivity = Intent.GetStringExtra("ParentActivity");

            // Without an "SPGBT" group, BallastTankSubPosition stays null and the adapter receives
            // null.
            foreach (var item in positionList)
            {
                if (item.PositionalGroupCode == "SPGBT")
                {
                    BallastTankSubPosition = hlvController.GetBallestTankSubPositon(DataFlowClass.ProjectId);
                }
            }

            SetHeaderTitle();
            // Read after the loop but before the adapter, which needs it; OnBackPress also sends
            // it back to HLVActivity.
            positionalGroupCode = Intent.GetStringExtra("PositionalGroupCode");


            BallastTankSubpositionsAdapter pGadapter = new BallastTankSubpositionsAdapter(BallastTankSubPosition, positionGroupId,positionalGroupCode, this);
            mRecyclerView.SetAdapter(pGadapter);
        }

        private void SetHeaderTitle()
        {
            string SUBHeaderTitle = Intent.GetStringExtra(SUB_HEADER_TITLE);
            InitializeToolBar(SUBHeaderTitle, Resources.GetString(Resource.String.sm_define_position_text), false);
        }
        protected override void OnResume()
        {
            base.OnResume();
            // Refreshes the reminder count each time the screen returns to the foreground.
            InitializeReminderCount();
        }

        public override void OnBackPress()
        {
            base.OnBackPress();

            // When opened from "DDLPositionListAdapter", back returns to HLVActivity with
            // ClearTop, which removes screens above an existing HLVActivity, and passes the group
            // code back. Any other caller simply closes this screen.
            if (ParentActivity != null && ParentActivity.Equals("DDLPositionListAdapter"))
            {
                Intent intent = new Intent(this, typeof(HLVActivity));
                intent.PutExtra("PositionalGroupCode", positionalGroupCode);
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            else
            {
                Finish();
            }
        }
    }
}
