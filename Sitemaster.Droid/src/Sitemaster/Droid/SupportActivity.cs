/*
 * Builds the support screen from the regions that DashBoardController returns. Each region becomes
 * one SupportFragment page in a ViewPager2, and a TabLayoutMediator names the tabs from the same
 * list. When the call permission result comes back, the fragment at the current page index is
 * asked to start its call. For that to work, the page order and the adapter order must stay the
 * same.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.Utils;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid
{
    /// <summary>
    /// The support team: one tab per region, each listing that region's members with mail and
    /// call buttons.
    /// </summary>
    [Activity(Label = "SupportActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SupportActivity : BaseActivity
    {
        /// <summary>
        /// Both are kept as fields because the permission callback needs the current page index and
        /// the adapter that maps it to a fragment.
        /// </summary>
        ViewPager2 _mSupportViewPager;
        AdapterClass _mSupportAdapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_support);
            base.InitializeToolBar(GetString(Resource.String.Support));
            _mSupportViewPager = FindViewById<ViewPager2>(Resource.Id.supportViewPager);
            TabLayout supportTabs = FindViewById<TabLayout>(Resource.Id.supportTabs);
            // The list order sets both the page order and the tab titles, and the two are matched
            // by position. An empty list gives a pager with no pages and no tabs.
            List<SupportTeamMemberDataBO> regions = new DashBoardController(this).GetRegion();
            _mSupportAdapter = new AdapterClass(SupportFragmentManager, Lifecycle);
            foreach (SupportTeamMemberDataBO region in regions)
            {
                _mSupportAdapter.AddFragment(new SupportFragment(region.RegionId, this), region.RegionName);
            }
            _mSupportViewPager.Adapter = _mSupportAdapter;
            // The strategy gets the region names in list order, so tab i shows the name of region
            // i.
            new TabLayoutMediator(supportTabs, _mSupportViewPager, new TabFullFilterConfigurationStrategy(this, regions.Select(x => x.RegionName).ToArray())).Attach();
            InvisibleCamera();
        }

        /// <summary>
        /// The call permission asked for by a support row (request 10): once granted, the call
        /// that row prepared starts.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Only the first result is checked. A cancelled request gives an empty array, so no
            // call starts.
            if (requestCode == 10 && grantResults.Length > 0 && grantResults[0] == Permission.Granted)
            {
                ((SupportFragment)_mSupportAdapter.CreateFragment(_mSupportViewPager.CurrentItem)).StartCallIntent();
            }
        }
    }
}
