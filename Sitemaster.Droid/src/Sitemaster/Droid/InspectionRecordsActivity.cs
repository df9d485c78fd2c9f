using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.Utils;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// The inspection records of the current position, one ZoneFragment page per zone of its hull
    /// map or tank map, opened on the zone last chosen on the map. A long press selects a record,
    /// which can then be deleted after a confirmation; the rows' swipe menu edits a record.
    /// </summary>
    [Activity(Label = "InspectionRecordsActivity", Theme = "@style/PopMenuTheme", MainLauncher = false, ScreenOrientation = ScreenOrientation.Portrait)]
    public class InspectionRecordsActivity : BaseActivity, IUpdateScreen
    {
        /// <summary>
        /// Set by ZoneFragment before it opens the record editor, so the pages are rebuilt when
        /// the editor returns.
        /// </summary>
        public bool isResumeFromEdit;
        HLV_LLVController hLV_LLVController;
        ViewPager2 zoneViewPager;
        TabLayout zoneTabs;
        Button deleteRecordButton;
        ZoneFragmentAdapter selectedAdapter;
        bool isHull;
        bool isTank;
        string tankName;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_inspection_records);
            hLV_LLVController = new HLV_LLVController(this);
            isHull = Intent.GetBooleanExtra(BELRANIXConstants.IS_HULL, false);
            isTank = Intent.GetBooleanExtra(BELRANIXConstants.IS_TANK, false);
            tankName = Intent.GetStringExtra(BELRANIXConstants.TANK_NAME) ?? "";
            zoneViewPager = FindViewById<ViewPager2>(Resource.Id.zone_viewpager);
            zoneTabs = FindViewById<TabLayout>(Resource.Id.zone_tabs);
            deleteRecordButton = FindViewById<Button>(Resource.Id.btnDeleteRecord);
            deleteRecordButton.Click += DeleteRecordButton_Click;
            var systemPosition = hLV_LLVController.GetSystemPositionDetails(DataFlowClass.ProjectId, DataFlowClass.SystemId);
            InitializeToolBar(systemPosition?.SystemName, GetString(Resource.String.text_InspectionRecords));
            SetupViewPager();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (isResumeFromEdit)
            {
                isResumeFromEdit = false;
                SetupViewPager();
            }
            InitializeReminderCount();
        }

        /// <summary>
        /// One page per zone: the shared hull map zones of the hull position, or the zone images
        /// of the tank. A zone that appears more than once (split cases) gets one page.
        /// </summary>
        public void SetupViewPager()
        {
            OnSelectionOfInspectionRecord(false, null);
            var systemPosition = hLV_LLVController.GetSystemPositionDetails(DataFlowClass.ProjectId, DataFlowClass.SystemId);
            bool isSystemDeleted = systemPosition != null && systemPosition.IsDeleted;
            bool isSystemCancelled = systemPosition != null && systemPosition.IsCancelled.GetValueOrDefault();
            var zoneIds = new List<long>();
            var zoneNames = new List<string>();
            var zoneAdapter = new AdapterClass(SupportFragmentManager, Lifecycle);
            if (isHull)
            {
                List<HLVLLVHullMapBO> systemHull = hLV_LLVController.GetHullMapDetails(DataFlowClass.ProjectId, DataFlowClass.PositionId) ?? new List<HLVLLVHullMapBO>();
                foreach (var zone in systemHull.GroupBy(x => x.SharedHullMapId).Select(x => x.First()))
                {
                    zoneIds.Add(zone.SharedHullMapId);
                    zoneNames.Add(zone.ZoneName);
                    zoneAdapter.AddFragment(new ZoneFragment(zone.SharedHullMapId, true, false, isSystemDeleted, isSystemCancelled, tankName, hLV_LLVController, systemHull), zone.ZoneName);
                }
            }
            else
            {
                var tankZones = hLV_LLVController.GetTankMapForLLV(DataFlowClass.ProjectId, DataFlowClass.SystemId) ?? new List<Models.BusinessModel.BELRANIXTankLLVBO>();
                foreach (var zone in tankZones.GroupBy(x => x.HullMapId).Select(x => x.First()))
                {
                    zoneIds.Add(zone.HullMapId);
                    zoneNames.Add(zone.ZoneName);
                    zoneAdapter.AddFragment(new ZoneFragment(zone.HullMapId, false, isTank, isSystemDeleted, isSystemCancelled, tankName), zone.ZoneName);
                }
            }
            int currentPage = zoneViewPager.Adapter == null ? zoneIds.IndexOf(DataFlowClass.HullMapId.GetValueOrDefault()) : zoneViewPager.CurrentItem;
            zoneViewPager.Adapter = zoneAdapter;
            new TabLayoutMediator(zoneTabs, zoneViewPager, new TabFullFilterConfigurationStrategy(this, zoneNames.ToArray())).Attach();
            if (currentPage > 0 && currentPage < zoneIds.Count)
            {
                zoneViewPager.CurrentItem = currentPage;
            }
        }

        /// <summary>
        /// Called by a page's list when a record is selected (long press) or unselected; the
        /// delete button shows while one is selected.
        /// </summary>
        public void OnSelectionOfInspectionRecord(bool isSelected, ZoneFragmentAdapter adapter)
        {
            selectedAdapter = isSelected ? adapter : null;
            deleteRecordButton.Visibility = isSelected ? ViewStates.Visible : ViewStates.Gone;
        }

        void DeleteRecordButton_Click(object sender, System.EventArgs e)
        {
            var adapter = selectedAdapter;
            if (adapter == null)
            {
                return;
            }
            var builder = new AlertDialog.Builder(this);
            builder.SetMessage(GetString(Resource.String.delete_record_message));
            builder.SetPositiveButton(GetString(Resource.String.yes), (s, args) =>
            {
                OnSelectionOfInspectionRecord(false, null);
                adapter.DeletingIR();
            });
            builder.SetNegativeButton(GetString(Resource.String.no), (s, args) => { });
            builder.Show();
        }

        /// <summary>
        /// Back first drops a selected record, then leaves the screen.
        /// </summary>
        public override void OnBackPress()
        {
            if (selectedAdapter != null)
            {
                selectedAdapter.onBackBtnClick();
                OnSelectionOfInspectionRecord(false, null);
            }
            else
            {
                Finish();
            }
        }
    }
}
