/*
 * Attached-media screen with two tabs in a ViewPager2: unlinked media first and media linked to IR
 * second. SetUpViewPager builds the adapter with both fragments and attaches a TabLayoutMediator
 * that labels tabs from tabTtiles by position, so the titles and the fragment order must match. A
 * page-change callback notifies the newly shown fragment and hides the soft keyboard. When the
 * unlinked fragment reports a selection, the normal toolbar swaps for a selection bar with a
 * count, Delete and Back. Both buttons act on the fragment stored by that report, so a selection
 * must come first. Previous and next buttons appear only with more than two pages, so with these
 * two fragments they stay hidden.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using Sitemaster.Droid.UI.Views;
using Android.Views.InputMethods;
using Sitemaster.Droid.UI.Fragments;
using System.Threading.Tasks;
using Sitemaster.DataBase;
using Android.Views;
using Android.Widget;
using Sitemaster.Network;
using AndroidX.ViewPager2.Adapter;
using Sitemaster.Constants;
using Sitemaster.Models;
using Sitemaster.Utility;
using AndroidX.AppCompat.App;

using Task = System.Threading.Tasks.Task;
using Android.Content.Res;
using Sitemaster.Interfaces;
using Sitemaster.Controllers;
using System.Diagnostics;

namespace Sitemaster.Droid
{
    [Activity(Label = "MediaActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, MainLauncher = false, Icon = "@mipmap/icon")]


    public class MediaActivity : BaseActivity, Unlinked_To_Linked
    {
        ViewPager2 mediaViewPager;
        TabLayout mediaTabLayout;
        public string[] tabTtiles;
        Android.App.Activity activity;
        Google.Android.Material.Navigation.NavigationView navigationView;

        Button nextButton;
        Button previousButton;

        /// <summary>
        /// Labels each tab with the title at its position; a page index beyond the titles array
        /// would throw.
        /// </summary>
        public class TabFullFilterConfigurationStrategy : Java.Lang.Object, TabLayoutMediator.ITabConfigurationStrategy
        {

            private readonly Context context;
            private string[] tabTtiles;

            public TabFullFilterConfigurationStrategy(Context context, string[] tabTtiles)
            {
                this.context = context;
                this.tabTtiles = tabTtiles;
            }

            public void OnConfigureTab(TabLayout.Tab tab, int position)
            {
                tab.SetText(tabTtiles[position]);
            }

        }

        /// <summary>
        /// Keeps its own copy of the last page it saw, taken from the activity's field at
        /// construction, so the activity's _mPreviousPage is not updated by page changes.
        /// </summary>
        public class OnPageChangeCallback : ViewPager2.OnPageChangeCallback
        {
            private readonly Android.App.Activity context;
            ViewPager2 _IRViewPager;
            int _mPreviousPage;
            protected AdapterClass _IRAdapter;
            public OnPageChangeCallback(ViewPager2 _IRViewPager, int _mPreviousPage, AdapterClass _IRAdapter, Android.App.Activity context)
            {
                this.context = context;
                this._IRViewPager = _IRViewPager;
                this._mPreviousPage = _mPreviousPage;
                this._IRAdapter = _IRAdapter;
            }

            public override void OnPageScrollStateChanged(int state)
            {
                base.OnPageScrollStateChanged(state);

                // Scroll state changes for dragging, settling and idle, so the comparison below
                // makes each page change notify its fragment once.
                int currentItem = _IRViewPager.CurrentItem;
                try
                {
                    if (_mPreviousPage != currentItem)
                    {
                        _mPreviousPage = currentItem;
                        (_IRAdapter.CreateFragment(_mPreviousPage) as BaseFragment).OnScreenVisible();
                    }

                    // Hides the keyboard using the focused view's window token, or the decor root
                    // view's token when nothing has focus.
                    if (context != null && context.CurrentFocus != null)
                    {
                        var inputMethodManager = context.GetSystemService(Context.InputMethodService) as InputMethodManager;
                        if (inputMethodManager != null)
                            inputMethodManager.HideSoftInputFromWindow(context.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                    else if (context != null)
                    {
                        var inputMethodManager = context.GetSystemService(Context.InputMethodService) as InputMethodManager;
                        if (inputMethodManager != null)
                            inputMethodManager.HideSoftInputFromWindow(context.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                }
                catch (System.Exception e)
                {

                }

            }


            public override void OnPageSelected(int position)
            {
                base.OnPageSelected(position);

            }

        }

        /// <summary>
        /// Normal toolbar and the selection toolbar that replaces it while unlinked photos are
        /// selected.
        /// </summary>
        public RelativeLayout toolBar, toolBarSelected;
        public View unlinkedMediaCellView;
        public Button btnDelete;
        int _mPreviousPage;
        Button btnGoBack;
        private CameraMediaController CMController;
        /// <summary>
        /// Set by OnSelectionOfUnlinkedImages; Delete and Back both call into it.
        /// </summary>
        BaseFragment mediaUnlinkedFragment;
        public TextView txtNoOfPhotoSelected;
        private AdapterClass mediaAdapter;



        public List<long?> selectedImagestodelete;
        protected override void OnCreate(Bundle savedInstanceState)
        {

            // Set before base.OnCreate, so it is already in place when the base class sets itself
            // up.
            DisableCameraLongClick = true;

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_media);
            activity = this;

            // Index 0 titles the unlinked tab and index 1 the linked tab, matching the order of
            // AddFragment in SetUpViewPager.
            tabTtiles = new string[] { GetString(Resource.String.AttachedMediaTabUnlinkedTitle), GetString(Resource.String.AttachedMediaTabTitle) };
            FindViews();
            CMController = new CameraMediaController(this);
            InitializeToolBar(GetString(Resource.String.AttachedMediaTitle), null, false);
            Initialize();

        }
        private void FindViews()
        {

            mediaViewPager = FindViewById<ViewPager2>(Resource.Id.mediaViewPager);

            mediaTabLayout = FindViewById<TabLayout>(Resource.Id.mediaTabs);
            // Inflated with no parent and not attached here; it is handed to the unlinked
            // fragment.
            unlinkedMediaCellView = LayoutInflater.Inflate(Resource.Layout.unlinkedmediacell, null);

            previousButton = FindViewById<Button>(Resource.Id.previousButton);
            nextButton = FindViewById<Button>(Resource.Id.nextButton);

            toolBar = FindViewById<RelativeLayout>(Resource.Id.ToolBar);
            toolBarSelected = FindViewById<RelativeLayout>(Resource.Id.ToolBarSelected);
            txtNoOfPhotoSelected = FindViewById<TextView>(Resource.Id.no_of_photo_selcted);

            btnDelete = FindViewById<Button>(Resource.Id.btnDelete);
            // No null check on Delete and Back, so the layout must contain both buttons.
            btnDelete.Click += OnClickOfDeleteBtn;

            btnGoBack = FindViewById<Button>(Resource.Id.goBackbtn);
            btnGoBack.Click += OnBackButtonClick;

        }
        /// <summary>
        /// The first call builds the adapter and tabs; later calls only refresh the existing pages.
        /// </summary>
        void Initialize()
        {
            if(mediaViewPager.Adapter == null)
            {
                SetUpViewPager(mediaViewPager);

            }
            else
            {
                mediaViewPager.Adapter.NotifyDataSetChanged();
            }            
        }

        /// <summary>
        /// Called with the current selection count; for example 3 shows "3 Selected" with the
        /// selection toolbar and Delete visible.
        /// </summary>
        public void OnSelectionOfUnlinkedImages(BaseFragment mediaunlinkedfragment, int noOfSelectedPhotos)
        {
            mediaUnlinkedFragment = mediaunlinkedfragment;
            mediaViewPager.RequestDisallowInterceptTouchEvent(false);
            toolBar.Visibility = ViewStates.Gone;
            toolBarSelected.Visibility = ViewStates.Visible;
            btnDelete.Visibility = ViewStates.Visible;
            txtNoOfPhotoSelected.Text = noOfSelectedPhotos.ToString() + " Selected";
            // While selecting, the pager and its ancestors are asked not to intercept touches.
            mediaViewPager.RequestDisallowInterceptTouchEvent(true);
            // A count of 0 leaves selection mode: interception is allowed again and the normal
            // toolbar returns, though Delete keeps its visibility.
            if (noOfSelectedPhotos == 0)
            {
                mediaViewPager.RequestDisallowInterceptTouchEvent(false);
                toolBar.Visibility = ViewStates.Visible;
                toolBarSelected.Visibility = ViewStates.Gone;
            }
        }

        private void OnClickOfDeleteBtn(object sender, EventArgs e)
        {
            // Restores the normal toolbar before the stored fragment deletes the selected photos.
            toolBar.Visibility = ViewStates.Visible;
            toolBarSelected.Visibility = ViewStates.Gone;
            mediaUnlinkedFragment.DeletePhoto();
        }
        protected override void OnResume()
        {
            base.OnResume();
            // Clears the IR flag each time this screen returns to the foreground and refreshes the
            // reminder count.
            DataContainer.isComingFromIR = false;
            InitializeReminderCount();
        }

        public void SetUpViewPager(ViewPager2 viewpager)
        {

            // The adapter ties fragment lifetimes to this activity's fragment manager and
            // lifecycle.
            mediaAdapter = new AdapterClass(SupportFragmentManager, Lifecycle);

            mediaAdapter.AddFragment(new MediaUnlinkedFragment(activity,unlinkedMediaCellView), "Unlinked");
            mediaAdapter.AddFragment(new MediaLinkedFragment(activity), "Linked to IR");
            viewpager.Adapter = mediaAdapter;
            mediaViewPager.Adapter.NotifyDataSetChanged();

            // With the two fragments added here, tabcount is 2, so the else branch hides both
            // navigation buttons and their handlers are never wired.
            var tabcount = mediaAdapter.ItemCount;
            if (tabcount > 2)
            {

                previousButton.Visibility = ViewStates.Visible;
                nextButton.Visibility = ViewStates.Visible;
                NavigatePagesOnClick(tabcount);
            }
            else
            {
                previousButton.Visibility = ViewStates.Gone;
                nextButton.Visibility = ViewStates.Gone;
            }

            // Attached only after the adapter is set, because TabLayoutMediator.Attach requires
            // the pager to have an adapter.
            TabLayoutMediator tabLayoutMediator = new TabLayoutMediator(this.mediaTabLayout, this.mediaViewPager, new TabFullFilterConfigurationStrategy(this.activity, tabTtiles));
            tabLayoutMediator.Attach();

            // Passes the current value of _mPreviousPage, which is 0 on first setup, so the first
            // move to page 1 notifies that fragment.
            OnPageChangeCallback callback = new OnPageChangeCallback(mediaViewPager, _mPreviousPage, mediaAdapter, activity);
            mediaViewPager.RegisterOnPageChangeCallback(callback);

        }
        public override void OnBackPress()
        {
            // Finish after the base back handling closes this screen.
            base.OnBackPress();
            Finish();
        }

        private void OnBackButtonClick(object sender, EventArgs e)
        {
            // Same exit from selection mode as a zero count, then the fragment undoes its own
            // selection.
            mediaViewPager.RequestDisallowInterceptTouchEvent(false);
            toolBar.Visibility = ViewStates.Visible;
            toolBarSelected.Visibility = ViewStates.Gone;
            mediaUnlinkedFragment.OnBackBtnClick();

        }
        /// <summary>
        /// Wires the previous and next buttons and keeps their visibility in step with the current
        /// page; with tabcount 3, next on page 1 moves to 2, shows previous and hides next.
        /// </summary>
        private void NavigatePagesOnClick(int tabcount)
        {
            previousButton.Click += (a, b) =>
            {

                var CurrentPageView = mediaViewPager.CurrentItem;

                if (CurrentPageView >= 0)
                {
                    // From page 1 this moves to 0, hides previous and shows next.
                    CurrentPageView--;
                    mediaViewPager.SetCurrentItem(CurrentPageView, true);

                    if (CurrentPageView == 0)
                    {
                        previousButton.Visibility = ViewStates.Invisible;
                    }
                    if (CurrentPageView <= tabcount - 1)
                    {
                        nextButton.Visibility = ViewStates.Visible;
                    }
                }
                else if (CurrentPageView == 0)
                {
                    mediaViewPager.SetCurrentItem(CurrentPageView, true);
                }
            };

            nextButton.Click += (a, b) =>
            {

                var CurrentPageView = mediaViewPager.CurrentItem;
                CurrentPageView++;
                mediaViewPager.SetCurrentItem(CurrentPageView, true);


                if (CurrentPageView >= 1)
                {
                    previousButton.Visibility = ViewStates.Visible;
                }
                if (CurrentPageView == tabcount - 1)
                {
                    nextButton.Visibility = ViewStates.Invisible;
                }

            };

            // Recomputes both buttons from the current item after any scroll; later checks win, so
            // with tabcount 3 on page 2 next ends up invisible even though an earlier check showed
            // it.
            mediaViewPager.ScrollChange += (sender, e) =>
            {
                var currentpageView = mediaViewPager.CurrentItem;

                if (currentpageView == 0)
                {
                    previousButton.Visibility = ViewStates.Invisible;
                }
                if (currentpageView <= tabcount - 1)
                {
                    nextButton.Visibility = ViewStates.Visible;
                }

                if (currentpageView >= 1)
                {
                    previousButton.Visibility = ViewStates.Visible;
                }
                if (currentpageView == tabcount - 1)
                {
                    nextButton.Visibility = ViewStates.Invisible;
                }
            };
        }
        /// <summary>
        /// Required by Unlinked_To_Linked and does nothing on this screen.
        /// </summary>
        public void UpdateLinkedFragment()
        {
        }
    }
}
