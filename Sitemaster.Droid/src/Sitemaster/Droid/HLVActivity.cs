/*
 * Shows a project's positional groups as swipeable tabs and, in a second screen, draws a hull map
 * that can be zoomed and tapped to open positions. The tab screen loads the group list from
 * HLV_LLVController, builds one HLVFragment per group into an AdapterClass on a ViewPager2 and
 * binds tab titles by index through a TabLayoutMediator, optionally jumping to the group code
 * passed in the intent. The hull screen loads progress and map data on a worker thread, lays the
 * same map out twice (small and enlarged), and keeps a moving indicator over a snapshot of the
 * small map in step with the enlarged map's scroll offsets. Both screens pass the chosen project,
 * position and system through the static DataFlowClass, and the hull screen returns to the tab
 * screen with the group code when it was opened from a position list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.App;
using AndroidX.Core.View;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using ViewPager = AndroidX.ViewPager.Widget.ViewPager;

namespace Sitemaster.Droid
{
    [Activity(Label = "HLVActivity",Theme = "@style/PopMenuTheme", MainLauncher =false, ScreenOrientation = ScreenOrientation.Portrait, Icon = "@mipmap/icon")]
    public class HLVActivity : BaseActivity, IUpdateScreen
    {
        TabLayout hlvTabLayout;
        /// <summary>
        /// Positional groups for the project; their order sets the tab index used by both the
        /// fragments and the tab titles.
        /// </summary>
        List<PositionalGroupTabsBO> names;
        public HLV_LLVController hLV_LLVController;
        SiteSpecController siteSpecController;
        AdapterClass hlvAdapter;
        /// <summary>
        /// Static, so it is shared by every instance of this activity and is replaced on each
        /// OnCreate.
        /// </summary>
        public static ViewPager2 hlvViewPager { get; set; }
        public static Activity _mActivity { get; set; }
        string positionalGroupCode;
        public string[] tabTtiles;
        private int? _mCurrentPage = 0;

        /// <summary>
        /// The controller must exist before names is read, and names before FindAllViewsId, because
        /// the tab titles are built from names.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            hLV_LLVController = new HLV_LLVController(this);
            SetContentView(Resource.Layout.activity_hlv_tab);
            names = hLV_LLVController.GetPosGroupTabNames(DataFlowClass.ProjectId);
            FindAllViewsId();
            base.InitializeToolBar(GetString(Resource.String.HLVHeader));
            Initialize();
            DataContainer.isComingFromIR = false;
        }
        private void FindAllViewsId()
        {
            hlvViewPager = FindViewById<ViewPager2>(Resource.Id.hlv_viewpager);
            hlvTabLayout = FindViewById<TabLayout>(Resource.Id.hlv_tabs_header);
           
            // Titles are taken in the same order as names, so tab position i gets the title of
            // fragment i.
            tabTtiles = names.Select(obj => obj.PositionalGroupName ).ToArray();
            hlvViewPager.SetBackgroundColor(Android.Graphics.Color.White);

        }
        protected override void OnResume()
        {
            base.OnResume();
            DataContainer.isComingFromIR = false;
            InitializeReminderCount();
        }
        private void Initialize()
        {
            // Builds the pager only when it has no adapter yet; otherwise it just refreshes the
            // existing pages.
            if (hlvViewPager.Adapter == null)
                SetUpViewPager(hlvViewPager);
            else
            {
                hlvViewPager.Adapter.NotifyDataSetChanged();
            }


        }
        private void SetUpViewPager(ViewPager2 hlv_ViewPager)
        {
            siteSpecController = new SiteSpecController(this);
            List<SystemPositionsBO> systemPositionsBO =
                siteSpecController.GetProjectSystemPositionsDetails(DataFlowClass.ProjectId);

            // Writes every system position, then each distinct group/name pair, to the console;
            // the anonymous type compares by value, so Distinct drops repeated pairs.
            foreach (var item in systemPositionsBO)
            {
                Console.WriteLine(item.PositionalGroupName + " " + item.PositionalGroup + " " + item.SystemName + " " + item.SubPosition2);
            }
            foreach (var item in systemPositionsBO.Select(cc =>new {

                PositionalGroup = cc.PositionalGroup,
                PositionalGroupName = cc.PositionalGroupName

            }).Distinct().ToList())
            {
                Console.WriteLine(item.PositionalGroupName + " " + item.PositionalGroup);

            }
            hlvAdapter = new AdapterClass(SupportFragmentManager, Lifecycle);
            // One fragment per positional group, added in names order.
            for (int i = 0; i < names.Count; i++)
            {
                // Every match overwrites SystemId, so after the outer loop it holds the IrSysPosId
                // of the last matching position for the last group that had any match.
                foreach (var item in systemPositionsBO)
                {
                    if (names[i].PositionalGroup == item.PositionalGroup)
                    {
                        DataFlowClass.SystemId = item.IrSysPosId;
                    }
                }

                hlvAdapter.AddFragment(new HLVFragment(hLV_LLVController, names[i]), names[i].PositionalGroupName);
                hlvAdapter.NotifyDataSetChanged();
            }
            // Reads CurrentItem before the adapter is attached and before the requested tab is
            // chosen below.
            UI.Fragments.HLVHullFragment.count = hlv_ViewPager.CurrentItem;

            hlv_ViewPager.Adapter = hlvAdapter;
            hlv_ViewPager.Adapter.NotifyDataSetChanged();
            positionalGroupCode = Intent.GetStringExtra("PositionalGroupCode");
            // Selects the tab whose code matches the intent extra; with no match the first tab
            // stays selected, and if several match, the last one wins.
            if (positionalGroupCode != null)
            {
                for (int i = 0; i < names.Count; i++)
                {
                    if (positionalGroupCode == names[i].PositionalGroupCode)
                    {
                        hlv_ViewPager.CurrentItem = i;
                    }
                }
            }
            // Attached after the adapter is set, because the mediator needs an adapter when it
            // attaches.
            new TabLayoutMediator(hlvTabLayout, hlvViewPager, new TabFullFilterConfigurationStrategy(this, tabTtiles)).Attach();

            var PgeChangeCallback = new OnPageChangeCallback(hlvViewPager, HLVActivity._mActivity, _mCurrentPage);
            hlvViewPager.RegisterOnPageChangeCallback(PgeChangeCallback);
        }
        private void HlvViewPager_PageScrollStateChanged(object sender, ViewPager.PageScrollStateChangedEventArgs e)
        {
            _mCurrentPage = hlvViewPager.CurrentItem;
        }

        /// <summary>
        /// Records the selected page in its own field; _mCurrentPage is a nullable value copied in,
        /// so updates here stay inside this callback.
        /// </summary>
        public class OnPageChangeCallback : ViewPager2.OnPageChangeCallback
        {
            readonly Activity _myActivity;
            int? _mCurrentPage;
            ViewPager2 myhlvViewPager;
            public OnPageChangeCallback(ViewPager2 hlvViewPager, Activity _mActivity, int? _mCurrentPage)
            {
                _myActivity = _mActivity;
                this._mCurrentPage = _mCurrentPage;
                myhlvViewPager = hlvViewPager;

            }
            public override void OnPageScrollStateChanged(int state)
            {
                base.OnPageScrollStateChanged(state);
            }

            public override void OnPageSelected(int position)
            {
                base.OnPageSelected(position);
                _mCurrentPage = myhlvViewPager.CurrentItem;

            }

        }

       
        public class TabFullFilterConfigurationStrategy : Java.Lang.Object, TabLayoutMediator.ITabConfigurationStrategy
        {
            readonly Android.Content.Context context;

            string[] tabTtiles;

            public TabFullFilterConfigurationStrategy(Android.Content.Context context, string[] tabTtiles)
            {
                this.context = context;
                this.tabTtiles = tabTtiles;
            }

            /// <summary>
            /// position indexes tabTtiles directly, which relies on the titles and adapter pages
            /// having the same count and order.
            /// </summary>
            public void OnConfigureTab(TabLayout.Tab tab, int position)
            {
                tab.SetText(tabTtiles[position]);
            }
        }
        public override void OnBackPress()
        {
            base.OnBackPress();
            Finish();
        }
    }
}
namespace Sitemaster.Droid
{
    [Activity(Label = "HullMPHLVActivity", Theme = "@style/PopMenuTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HullMPHLVActivity : BaseActivity, IUpdateScreen, Utils.HullEvents
    {
        /// <summary>
        /// Set in OnStop when the app has gone to the background, so the next OnResume skips
        /// reloading the hull map.
        /// </summary>
        bool appEnteredBackground = false;
        /// <summary>
        /// Read from the "PositionalGroupName" extra and forwarded to the next screen under the
        /// "PositionalGroup" key.
        /// </summary>
        long PositionalGrpId;
        string positionalGroupCode;
        /// <summary>
        /// Name of the opener; the value "DDLPositionListAdapter" changes back navigation.
        /// </summary>
        string ParentActivity;
        Google.Android.Material.Navigation.NavigationView hamburger_nav_view;
        AndroidX.DrawerLayout.Widget.DrawerLayout mMenuDrawer;
        Android.Widget.Button tapInformatonBtn;
        Android.Widget.Button hullProgressButton;
        Android.Widget.ImageView imageViewIndicator;
        Sitemaster.Droid.UI.Views.ProgressDialogViews progressDialogViews;
        Android.Widget.RelativeLayout indicatorLayout;
        Android.Widget.RelativeLayout _HLVLayout;
        Android.Widget.LinearLayout normalImageLayout;
        Android.Widget.LinearLayout zoomedImageLayout;
        Android.Widget.ScrollView zoomScrollview;
        Android.Views.View motionIndicator;
        /// <summary>
        /// Tracks the progress drawer so Back closes it before doing anything else.
        /// </summary>
        bool ismMMenuDrawerOpened = false;
        public static string HEADER_TITLE { get; set; } = "HEADER_TITLE";
        public static string SUB_HEADER_TITLE { get; set; } = "SUB_HEADER_TITLE";

        List<HLVLLVHullMapBO> hLVLLVHullMapBOs;
        /// <summary>
        /// Kept as the unawaited task; it is handed as is to CargoHoldMPProgressAdapter.
        /// </summary>
        public Task<List<BELRANIXProgressBO>> workStepProgress;
        /// <summary>
        /// Toggled by double tap; true while the enlarged map is showing.
        /// </summary>
        bool isZoomed = false;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Cleared on creation so the first OnResume loads the map.
            CameraMenuActivity.cancelUpdateOnCameraMenuClose = false;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_hlv_hull_mp);
            PositionalGrpId = Intent.GetLongExtra("PositionalGroupName", 0);
            positionalGroupCode = Intent.GetStringExtra("PositionalGroupCode");
            ParentActivity = Intent.GetStringExtra("ParentActivity");
            InitializeView();
            SetHeaderTitle();

        }
        protected override void OnResume()
        {
            base.OnResume();
            // Reloads only on a normal resume; after returning from the background or from the
            // camera menu the flags are reset instead and the current map is kept.
            if (!appEnteredBackground && !CameraMenuActivity.cancelUpdateOnCameraMenuClose)
            {
                // Both layouts are emptied first, because SettingHullMap adds fresh views to each.
                normalImageLayout.RemoveAllViewsInLayout();
                zoomedImageLayout.RemoveAllViewsInLayout();
                LoadDataAsync();
                indicatorLayout.Visibility = Android.Views.ViewStates.Visible;
                motionIndicator.Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                appEnteredBackground = false;
                CameraMenuActivity.cancelUpdateOnCameraMenuClose = false;
            }
            InitializeReminderCount();
        }
        void SetHeaderTitle()
        {
            var headerTitle = GetString(Resource.String.position);
            var subHeaderTitle = Intent.GetStringExtra(SUB_HEADER_TITLE);
            InitializeToolBar(subHeaderTitle, headerTitle);
        }
        void InitializeView()
        {
            zoomedImageLayout = FindViewById<Android.Widget.LinearLayout>(Resource.Id.zoomedimageslayout);
            indicatorLayout = FindViewById<Android.Widget.RelativeLayout>(Resource.Id.indicatorLayout);
            imageViewIndicator = FindViewById<Android.Widget.ImageView>(Resource.Id.imageViewIndicator);
            motionIndicator = FindViewById<Android.Views.View>(Resource.Id.motionindicator);
            progressDialogViews = new Sitemaster.Droid.UI.Views.ProgressDialogViews(this);
            hamburger_nav_view = FindViewById<Google.Android.Material.Navigation.NavigationView>(Resource.Id.hamburger_navigation_view);
            mMenuDrawer = FindViewById<AndroidX.DrawerLayout.Widget.DrawerLayout>(Resource.Id.hamburger_menu_drawer_layout);
            tapInformatonBtn = FindViewById<Android.Widget.Button>(Resource.Id.tap_infomation_btn);
            tapInformatonBtn.Click += TapInformatonBtn_Click;
            hullProgressButton = FindViewById<Android.Widget.Button>(Resource.Id.hullprogressbutton);
            hullProgressButton.Click += HullProgressButton_Click;

            zoomScrollview = FindViewById<Android.Widget.ScrollView>(Resource.Id.zoomedscrollview);
            zoomScrollview.ScrollChange += ZoomScrollview_ScrollChange;
            var zoomHorizontalScrollView = FindViewById<Android.Widget.HorizontalScrollView>(Resource.Id.hlv_hull_horizontalScrollView);
            zoomHorizontalScrollView.ScrollChange += ZoomHorizontalScrollView_ScrollChange;

            _HLVLayout = FindViewById<Android.Widget.RelativeLayout>(Resource.Id.hlv_hull_relativeLayout);
            normalImageLayout = FindViewById<Android.Widget.LinearLayout>(Resource.Id.hlvlayout);
            var gestureDetector = new Android.Views.GestureDetector(this, new Utils.GestureListener());
            gestureDetector.DoubleTap += (sender, e) => OnHullDoubleTapped(normalImageLayout, e);

            _HLVLayout.Touch += (sender, e) => gestureDetector.OnTouchEvent(e.Event);
            normalImageLayout.Touch += (sender, e) => gestureDetector.OnTouchEvent(e.Event);
        }



        private void ZoomHorizontalScrollView_ScrollChange(object sender, Android.Views.View.ScrollChangeEventArgs e)
        {
            var zoomHorizontalScrollView = sender as Android.Widget.HorizontalScrollView;
            zoomHorizontal(zoomHorizontalScrollView);
        }

        private void ZoomScrollview_ScrollChange(object sender, Android.Views.View.ScrollChangeEventArgs e)
        {
            zoomVertical();
        }
        /// <summary>
        /// Maps the enlarged map's vertical scroll onto the small indicator: e.g. indicator height
        /// 300, enlarged height 3000 gives ratio 0.1, so ScrollY 1200 places the box at y 120 and a
        /// 800-pixel viewport becomes 80 pixels tall.
        /// </summary>
        void zoomVertical()
        {
            var widthRatio = (float)indicatorLayout.Width / zoomedImageLayout.Width;
            var heightRatio = (float)indicatorLayout.Height / zoomedImageLayout.Height;
            var y = zoomScrollview.ScrollY * heightRatio;
            var height = zoomScrollview.Height * heightRatio;
            // A zero-sized layout makes the ratio infinite or NaN, and such values are not applied
            // to the indicator.
            if (HasValue(y) && HasValue(height))
            {
                motionIndicator.SetY(y);
                var indicatorParams = (Android.Widget.RelativeLayout.LayoutParams)motionIndicator.LayoutParameters;
                indicatorParams.Height = (int)height;
                motionIndicator.LayoutParameters = indicatorParams;
            }
        }
        /// <summary>
        /// Horizontal counterpart of zoomVertical: the box's x and width scale by indicator width
        /// over enlarged width; with ratio 0.1 and ScrollX 500 the box sits at x 50.
        /// </summary>
        void zoomHorizontal(Android.Widget.HorizontalScrollView zoomHorizontalScrollView)
        {
            var widthRatio = (float)indicatorLayout.Width / zoomedImageLayout.Width;
            var x = zoomHorizontalScrollView.ScrollX * widthRatio;
            motionIndicator.SetX(x);
            var width = zoomScrollview.Width * widthRatio;
            if (HasValue(x) && HasValue(width))
            {
                motionIndicator.SetX(x);
                var indicatorParams = (Android.Widget.RelativeLayout.LayoutParams)motionIndicator.LayoutParameters;
                indicatorParams.Width = (int)width;
                motionIndicator.LayoutParameters = indicatorParams;
            }
        }
        /// <summary>
        /// False for NaN and for both infinities, which float division by a zero width or height
        /// produces.
        /// </summary>
        public bool HasValue(float value)
        {
            return !(float.IsNaN(value) || float.IsInfinity(value));
        }


        void TapInformatonBtn_Click(object sender, EventArgs e)
        {
            var popupMenu = new Android.Widget.PopupMenu(this, tapInformatonBtn);
            popupMenu.MenuInflater.Inflate(Resource.Menu.hull_information, popupMenu.Menu);
            // Recolours each menu title white by replacing it with a span over the whole text.
            for (int i = 0; i < popupMenu.Menu.Size(); i++)
            {
                var menuItem = popupMenu.Menu.GetItem(i);
                var spanString = new Android.Text.SpannableString(popupMenu.Menu.GetItem(i).ToString());
                spanString.SetSpan(new Android.Text.Style.ForegroundColorSpan(Android.Graphics.Color.White), 0, spanString.Length(), 0);
                menuItem.SetTitle(spanString);
            }
            popupMenu.Show();
        }
        void HullProgressButton_Click(object sender, EventArgs e)
        {
            ismMMenuDrawerOpened = true;
            // The drawer opens from the end edge without animation.
            mMenuDrawer.OpenDrawer(AndroidX.Core.View.GravityCompat.End, false);
        }
        void SetHullIndicatorImage()
        {
            // Copies the small map's drawing cache into a new bitmap and shows it as the
            // background of the indicator.
            var root = (Android.Views.View)normalImageLayout;
            if (root != null)
            {
                root.DrawingCacheEnabled = true;
                Android.Graphics.Bitmap bitmap = root.GetDrawingCache(true);
                if (bitmap != null)
                    using (Android.Graphics.Bitmap snapshot = Android.Graphics.Bitmap.CreateBitmap(bitmap))
                    {
                        if (snapshot != null)
                        {
                            imageViewIndicator.SetImageBitmap(snapshot);
                        }
                    }
            }
        }
        void InitializeNavigationView()
        {
            var recyclerView = hamburger_nav_view.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.recycler_view);
            // Progress items are laid out three per row.
            var gridLayoutManager = new AndroidX.RecyclerView.Widget.GridLayoutManager(this, 3);
            recyclerView.SetLayoutManager(gridLayoutManager);
            var worksteprefreshbtn = hamburger_nav_view.FindViewById<Android.Widget.Button>(Resource.Id.worksteprefreshbtn);
            if (workStepProgress != null)
            {
                var adapter = new CargoHoldMPProgressAdapter(workStepProgress);
                recyclerView.SetAdapter(adapter);
            }
            // The refresh button only closes the drawer and clears the flag.
            worksteprefreshbtn.Click += (a, b) =>
            {
                ismMMenuDrawerOpened = false;
                mMenuDrawer.CloseDrawer(GravityCompat.End);
            };
        }
        /// <summary>
        /// Shows progress, loads data off the UI thread, then builds the map and drawer; the await
        /// here resumes on the calling context, so view work after it stays on the UI thread.
        /// </summary>
        async void LoadDataAsync()
        {
            progressDialogViews.ShowProgress();
            await PrepareDataAsync();
            SettingHullMap(hLVLLVHullMapBOs);
            InitializeNavigationView();
            // Gives the newly added hull views half a second before the small map is snapshotted.
            await Task.Delay(500);
            SetHullIndicatorImage();
            progressDialogViews.Dismiss();
        }
        async Task PrepareDataAsync()
        {
            // Both queries use project 0 as the second argument; the results are stored in fields
            // for LoadDataAsync to use after the await.
            await Task.Run(() =>
            {
                workStepProgress = HLVLLVDL.CalculateProgressforHullHLVLLV(DataFlowClass.ProjectId, 0);
                var hLVLLVController = new HLV_LLVController(this);
                hLVLLVHullMapBOs = hLVLLVController.GetHullMapDetails(DataFlowClass.ProjectId, 0);
                if (hLVLLVHullMapBOs != null)
                {
                    var hullMapCount = hLVLLVHullMapBOs.Count;
                }
            }).ConfigureAwait(false);

        }
        /// <summary>
        /// The same arrangement lays out the map twice: at scale 0.6 into the small layout and at 2
        /// into the enlarged one, so the enlarged map is 2 / 0.6 ≈ 3.33 times larger.
        /// </summary>
        void SettingHullMap(List<HLVLLVHullMapBO> hLVLLVHullMapBOs)
        {
            var hullarragement = new Utils.HullArrangement(this, hLVLLVHullMapBOs, this, false)
            {
                isHLV = true,
                scaleFactor = 0.6f,
            };

            hullarragement.SetupHull(normalImageLayout);
            hullarragement.scaleFactor = 2f;
            hullarragement.SetupHull(zoomedImageLayout);
        }
        /// <summary>
        /// Stores the tapped position and system in DataFlowClass before opening the next screen;
        /// IRSysPosId must have a value or reading Value throws.
        /// </summary>
        public void OnHullTapped(HLVLLVHullMapBO obj, Android.Views.View holder)
        {
            DataFlowClass.PositionId = obj.PoistionalGroupId;
            DataFlowClass.SystemId = obj.IRSysPosId.Value;
            HideZoomView();
            var intent = new Intent(this, typeof(LLVFlatBottomActivity));
            intent.PutExtra("PositionalGroup", PositionalGrpId);
            intent.PutExtra("PositionalGroupCode", positionalGroupCode);
            StartActivity(intent);
        }

        public void OnHullDoubleTapped(Android.Views.View currentView, Android.Views.GestureDetector.DoubleTapEventArgs e)
        {
            if (!isZoomed)
            {
                ShowZoomView(currentView, e);
                isZoomed = true;
            }
            else
            {
                HideZoomView();
                isZoomed = false;
            }
        }
        void HideZoomView()
        {
            tapInformatonBtn.Visibility = Android.Views.ViewStates.Visible;
            motionIndicator.Visibility = Android.Views.ViewStates.Gone;
            zoomScrollview.Visibility = Android.Views.ViewStates.Gone;
            normalImageLayout.Visibility = Android.Views.ViewStates.Visible;
        }
        /// <summary>
        /// Hides the small map, shows the enlarged one and scrolls it so the tapped point sits near
        /// the centre of the viewport.
        /// </summary>
        async void ShowZoomView(Android.Views.View currentView, Android.Views.GestureDetector.DoubleTapEventArgs e)
        {
            tapInformatonBtn.Visibility = Android.Views.ViewStates.Gone;
            SetHullIndicatorImage();
            motionIndicator.Visibility = Android.Views.ViewStates.Visible;
            zoomScrollview.Visibility = Android.Views.ViewStates.Visible;
            zoomedImageLayout.Visibility = Android.Views.ViewStates.Visible;
            normalImageLayout.Visibility = Android.Views.ViewStates.Invisible;
            var zoomHorizontalScrollView = FindViewById<Android.Widget.HorizontalScrollView>(Resource.Id.hlv_hull_horizontalScrollView);
            // Yields once before sizes and screen locations are read.
            await Task.Delay(1);
            Android.Views.MotionEvent motion = e.Event;
            float x = motion.GetX();
            float y = motion.GetY();
            // Converts the tap into coordinates relative to the small map, since the gesture can
            // come from either the outer layout or the map itself.
            var convertedPoint = convertPoint(new Android.Graphics.Point((int)x, (int)y), currentView, normalImageLayout);
            x = convertedPoint.X;
            y = convertedPoint.Y;
            // Despite the names, imageX is the vertical offset and imageY the horizontal one: with
            // a small height of 600, enlarged 2000 and tap y 300, imageX is 1000, minus half a
            // 800-pixel viewport gives ScrollY 600; results below 0 clamp to 0.
            var imageX = (int)(zoomedImageLayout.Height * y / normalImageLayout.Height);
            var imageY = (int)(zoomedImageLayout.Width * x / normalImageLayout.Width);
            imageX = (int)System.Math.Max(0, imageX - zoomScrollview.Height / 2);
            imageY = (int)System.Math.Max(0, imageY - zoomHorizontalScrollView.Width / 2);
            zoomScrollview.ScrollY = imageX;
            zoomHorizontalScrollView.ScrollX = imageY;
            // The indicator is synced after a delay, once the new scroll positions have been
            // applied.
            await Task.Delay(500);
            zoomVertical();
            zoomHorizontal(zoomHorizontalScrollView);
        }
        public void OnCheckBoxTap(HLVLLVHullMapBO obj, bool isChecked)
        {

        }
        /// <summary>
        /// Back first closes the drawer, then leaves zoom, then either reopens the tab screen on
        /// the same group or simply finishes.
        /// </summary>
        public override void OnBackPress()
        {
            if (ismMMenuDrawerOpened)
            {
                ismMMenuDrawerOpened = false;
                mMenuDrawer.CloseDrawer(GravityCompat.End);
            }
            else if (isZoomed)
            {
                HideZoomView();
                isZoomed = false;
            }
            else if (ParentActivity != null && ParentActivity.Equals("DDLPositionListAdapter"))
            {
                base.OnBackPress();
                // ClearTop brings the tab screen back with the group code, which its
                // SetUpViewPager uses to select the matching tab.
                var intent = new Intent(this, typeof(HLVActivity));
                intent.PutExtra("PositionalGroupCode", positionalGroupCode);
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            else
            {
                Finish();
            }
        }
        /// <summary>
        /// Shifts a point from one view's coordinates to another's by the difference of their
        /// screen positions: from at (100,200), to at (40,50), point (10,10) becomes (70,160).
        /// </summary>
        static Android.Graphics.Point convertPoint(Android.Graphics.Point fromPoint, Android.Views.View fromView, Android.Views.View toView)
        {
            int[] fromcoord = new int[2];
            int[] tocoord = new int[2];
            fromView.GetLocationOnScreen(fromcoord);
            toView.GetLocationOnScreen(tocoord);
            return new Android.Graphics.Point((fromcoord[0] - tocoord[0]) + fromPoint.X, (fromcoord[1] - tocoord[1]) + fromPoint.Y);
        }
        protected override void OnStop()
        {
            base.OnStop();
            if (isAppIsInBackground(this.ApplicationContext))
            {
                appEnteredBackground = true;
            }
        }
        /// <summary>
        /// Reports background unless some foreground process lists this package; a null process
        /// list also counts as background.
        /// </summary>
        bool isAppIsInBackground(Context context)
        {
            bool isInBackground = true;
            var am = (Android.App.ActivityManager)context.GetSystemService(Context.ActivityService);
            var runningProcesses = am.RunningAppProcesses;
            if (runningProcesses != null)
            {
                foreach (Android.App.ActivityManager.RunningAppProcessInfo processInfo in runningProcesses)
                {
                    if (processInfo.Importance == Android.App.Importance.Foreground)
                    {
                        foreach (string activeProcess in processInfo.PkgList)
                        {
                            if (activeProcess.Equals(context.PackageName))
                            {
                                isInBackground = false;
                                break;
                            }
                        }
                    }
                }
            }
            return isInBackground;
        }

        /// <summary>
        /// Dismisses any open progress dialog and drops the loaded data before the base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            if (progressDialogViews != null)
                progressDialogViews.Dismiss();
            hLVLLVHullMapBOs = null;
            workStepProgress = null;
            Dispose(false);
            base.OnDestroy();
        }

        public void OnSplitCasePopUpTapped(long sharedHullMapId)
        {
            return;
        }
    }
}
