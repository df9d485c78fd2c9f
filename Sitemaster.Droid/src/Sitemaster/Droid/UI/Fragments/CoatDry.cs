/*
 * Shows one coat-dry inspection record as eight tabbed pages in a ViewPager2, each page a row
 * fragment handed the same CoatDryController, alongside a position pictogram pager and an end-side
 * drawer listing the record's positions. OnCreate restores the constructor values from Arguments
 * when needed and builds the controller; OnCreateView then wires up the tabs, pictogram and drawer
 * and refreshes the custom header. OnScreenVisible and ValidateSave both publish the controller as
 * DataContainer.baseController and set the record's TaskTypeCode from the dry-coat type before
 * they switch the camera or save. Camera state follows the published flag, NoPhotoAvailable and a
 * count check in SequentialInspectionProcess, while a handler snaps the pictogram back to its
 * first page three seconds after it is scrolled.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Navigation;
using Google.Android.Material.Tabs;

using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

using System;
using System.Collections.Generic;

using static Android.Views.View;


namespace Sitemaster.Droid.UI.Fragments
{
    public class CoatDry : BaseFragment, IUpdateScreen, SwipeEvents
    {
        /// <summary>
        /// Built in OnCreate, or by OnScreenVisible or ValidateSave if still null, and passed to
        /// every tab page, so all pages work on the record this controller holds.
        /// </summary>
        CoatDryController? coatDryController;
        /// <summary>
        /// An empty string means the edit type is not known yet; the discard path computes it with
        /// SetEditType only in that case.
        /// </summary>
        private string EditType = string.Empty;
        /// <summary>
        /// Record reference taken from the controller in OnCreate, and again when OnScreenVisible
        /// builds a controller; the drawer reads MultiPositionList from it.
        /// </summary>
        InspectionRecordBO? sM_IR_InspectionRecords = null;
        private RowProduct? rowproduct = null;
        Button btnDryCoatNavigation;
        DrawerLayout drawerLayout;
        NavigationView navigationView;
        View coatDryView;

        /// <summary>
        /// Null after the system recreates the fragment through the parameterless constructor,
        /// until OnCreate takes it from Activity.
        /// </summary>
        Activity? _mActivity;
        string? _mDCType;
        long InspectionRecordId;
        List<string>? items;
        ViewPager2? multiPositionViewPager;

        private HLV_LLVController? hLV_LLVController;
        /// <summary>
        /// Created with the parameterless Handler constructor, so it posts to the looper of the
        /// thread that builds the fragment; it carries the delayed pictogram snap-back.
        /// </summary>
        private Android.OS.Handler handler = new Android.OS.Handler();
        /// <summary>
        /// Checked by OnPictoGramPress before it cancels or reposts the delayed snap-back.
        /// </summary>
        private Action? myAction;

        /// <summary>
        /// Tab i is labelled with element i, so this order must match the AddFragment order in
        /// SetUpViewPager.
        /// </summary>
        public string[]? tabTtiles;
        TabLayout? _IRTabLayout;
        /// <summary>
        /// Starting page handed to OnPageChangeCallback; the int is passed by value, so the
        /// callback tracks later pages in its own copy and this field keeps its value.
        /// </summary>
        int _mPreviousPage = 0;

        public CoatDry() { }
        /// <summary>
        /// The type, record id and edit type are also kept in Arguments, so a fragment that the
        /// system recreates through the parameterless constructor gets them back in OnCreate; the
        /// activity is also cast to SequentialInspectionProcess, and later camera and header calls
        /// depend on that cast having succeeded.
        /// </summary>
        public CoatDry(Activity activity,string? dcType,long inspectionRecordId,string EditType)
        {
            _mActivity = activity;
            this._mDCType = dcType;
            this.InspectionRecordId = inspectionRecordId;
            this.EditType = EditType;
            sequentialInspection = activity as SequentialInspectionProcess;
            var args = new Bundle();
            args.PutString("dcType", dcType);
            args.PutLong("inspectionRecordId", inspectionRecordId);
            args.PutString("editType", EditType);
            Arguments = args;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Both values are unset only on the restore path, so the fields are refilled from the
            // Bundle the constructor stored; a missing editType falls back to empty.
            if (_mActivity == null && Arguments != null)
            {
                _mActivity = Activity;
                _mDCType = Arguments.GetString("dcType");
                InspectionRecordId = Arguments.GetLong("inspectionRecordId");
                EditType = Arguments.GetString("editType") ?? string.Empty;
                sequentialInspection = Activity as SequentialInspectionProcess;
            }

            // Guarded so a controller that already exists is kept rather than replaced.
            if (coatDryController == null)
            {
                coatDryController = new CoatDryController(this, InspectionRecordId, this.EditType);
            }

            // Cached once the controller exists, because NavigationViewInitialize reads positions
            // from it during OnCreateView.
            sM_IR_InspectionRecords = coatDryController.sM_IR_InspectionRecords;
            hLV_LLVController = new HLV_LLVController(this);
            tabTtiles =
            [
                GetString(Resource.String.GeneralTab),
                GetString(Resource.String.TitleInspectionTimelines),
                GetString(Resource.String.ProductTab),
                GetString(Resource.String.AssessmentTab),
                GetString(Resource.String.CoatingDefects),
                GetString(Resource.String.AddOptnCarriedOut),
                GetString(Resource.String.NotesAndAudio),
                GetString(Resource.String.PhotoLibraryTab)
            ];
        }

        public override View? OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            bool hasChanged;

            coatDryView = inflater.Inflate(Resource.Layout.fragment_CoatDry_Inspection, container, false);
            // The change flag is read before the pages and views are set up and written back
            // afterwards, so whatever the setup sets in between, the flag ends as it was on entry.
            hasChanged = coatDryController!.GetHasChangedFromBaseController();

            // The pager and tab layout must be found before InitializeViewPager, which uses both.
            _IRViewPager = coatDryView.FindViewById<ViewPager2>(Resource.Id.viewPagerForIR);
            _IRTabLayout = coatDryView.FindViewById<TabLayout>(Resource.Id.IR_tabLayout);

            InitializeViewPager();
            Intialise(coatDryView,coatDryController,_mActivity,EditType);
            DisplayPictogram();
            NavigationViewInitialize();
            coatDryController.UpdateHasChanged(hasChanged);

            // Runs after the tabs are attached, because the header is built from the tab layout.
            SetCustomHeader(_IRTabLayout, _mActivity, coatDryController);
            drawerLayout.DrawerOpened += (sender, e) => { };
            drawerLayout.DrawerClosed += (sender, e) => { };
            return coatDryView;
        }
        /// <summary>
        /// Any exception is swallowed, so a failed refresh leaves the header as it was and the
        /// caller sees no error.
        /// </summary>
        public void UpdateCustomHeader()
        {
            try
            {
                SetCustomHeader(_IRTabLayout, _mActivity, coatDryController);
            }
            catch (Exception) { }
        }

        public void UpdateInspectionRecordsOnClickOfDiscardButton()
        {
            // Id 0 marks a record not yet stored: it is reset from the controller's base record,
            // or left as is if there is no base record. A stored record is reloaded by id instead.
            if (coatDryController.sM_IR_InspectionRecords.InspectionRecordsID == 0)
            {
                if (coatDryController.baseInspectionRecord != null)
                    coatDryController.sM_IR_InspectionRecords = coatDryController.baseInspectionRecord.copyByValue();
            }
            else
            {
                // The edit type is derived from the record only while still empty, so a value
                // given at construction is kept for the reload.
                if (this.EditType == string.Empty)
                    this.EditType = SetEditType(coatDryController.sM_IR_InspectionRecords);
                coatDryController.GetRecordDetail(coatDryController.sM_IR_InspectionRecords.InspectionRecordsID, EditType);
            }
        }

        public void InitializeViewPager()
        {
            // The adapter and page limit are set on first use only; a later call reuses the
            // adapter and just tells it the data changed. A limit of 1 keeps one page on each side
            // of the current one alive.
            if (_IRViewPager.Adapter == null)
            {
                SetUpViewPager(_IRViewPager);
                _IRViewPager.OffscreenPageLimit = 1;
            }
            else
            {
                _IRViewPager.Adapter.NotifyDataSetChanged();
            }

            // Tab labels come from tabTtiles by position through
            // TabFullFilterConfigurationStrategy.
            new TabLayoutMediator(_IRTabLayout, _IRViewPager, new TabFullFilterConfigurationStrategy(Activity, tabTtiles)).Attach();
            // The callback receives the current adapter and a copy of the previous-page index.
            var onPageChangeCallback = new OnPageChangeCallback(_IRViewPager, _mPreviousPage, sequentialInspection, _IRAdapter, _mActivity);
            _IRViewPager.RegisterOnPageChangeCallback(onPageChangeCallback);
        }
        /// <summary>
        /// On each scroll-state change, if the pager's current page differs from the last one seen,
        /// the fragment that the adapter's CreateFragment returns for it is cast to BaseFragment
        /// and told it is visible; the soft keyboard is then hidden and the activity's delete
        /// header removed, with every exception swallowed. Example: swiping from page 0 to 2 raises
        /// several state changes; while CurrentItem still reads 0 nothing is called, once it reads
        /// 2 the page-2 fragment gets OnScreenVisible once, and the later IDLE change repeats
        /// nothing.
        /// </summary>
        public class OnPageChangeCallback(ViewPager2 _IRViewPager, int _mPreviousPage, SequentialInspectionProcess sequentialInspection, AdapterClass _IRAdapter, Activity context) : ViewPager2.OnPageChangeCallback
        {
            private readonly Activity context = context;
            private ViewPager2 _IRViewPager = _IRViewPager;
            private int _mPreviousPage = _mPreviousPage;
            private SequentialInspectionProcess sequentialInspection = sequentialInspection;
            protected AdapterClass _IRAdapter = _IRAdapter;
            public override void OnPageScrollStateChanged(int state)
            {
                base.OnPageScrollStateChanged(state);

                var currentPageIndex = _IRViewPager.CurrentItem;
                try
                {
                    if (_mPreviousPage != currentPageIndex)
                    {
                        _mPreviousPage = currentPageIndex;
                        ((BaseFragment)_IRAdapter.CreateFragment(_mPreviousPage)).OnScreenVisible();
                    }
                    // With a focused view the keyboard is hidden through that view's window token;
                    // without one the root decor view's token is used instead.
                    if (context != null && context.CurrentFocus != null)
                    {
                        var inputMethodManager = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                        inputMethodManager?.HideSoftInputFromWindow(context.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                    else if (context != null)
                    {
                        var inputMethodManager = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                        inputMethodManager?.HideSoftInputFromWindow(context.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                    // Runs on every state change, even when the page did not change.
                    sequentialInspection.RemoveDeleteHeader();
                }
                catch (Exception) { }
            }

            public override void OnPageSelected(int position)
            {
                base.OnPageSelected(position);
            }
        }

        public void SetUpViewPager(ViewPager2 iR_ViewPager)
        {
            // The pages are managed by this fragment's child fragment manager and follow its view
            // lifecycle.
            _IRAdapter = new AdapterClass(this.ChildFragmentManager, this.ViewLifecycleOwner.Lifecycle);
            // The AddFragment order fixes page positions 0 to 7 and must stay aligned with
            // tabTtiles; every page gets the same controller, and the photo page also gets this
            // fragment.
            _IRAdapter.AddFragment(new RowGeneral(_mActivity, coatDryController), GetString(Resource.String.GeneralTab));
            _IRAdapter.AddFragment(new RowInspectionTimelines(_mActivity, coatDryController), GetString(Resource.String.TitleInspectionTimelines));
            _IRAdapter.AddFragment(new RowProduct(_mActivity, coatDryController), GetString(Resource.String.ProductTab));
            _IRAdapter.AddFragment(new RowAssessment(_mActivity, coatDryController), GetString(Resource.String.AssessmentTab));
            _IRAdapter.AddFragment(new RowCoatingDefectsObserved(_mActivity, coatDryController), GetString(Resource.String.CoatingDefects));
            _IRAdapter.AddFragment(new RowAdditionalOperationCarried(_mActivity, coatDryController), GetString(Resource.String.AddOptnCarriedOut));
            _IRAdapter.AddFragment(new RowNotesAudio(_mActivity, coatDryController), GetString(Resource.String.NotesAndAudio));
            _IRAdapter.AddFragment(new RowPhotos(_mActivity, coatDryController, this), GetString(Resource.String.PhotoLibraryTab));
            iR_ViewPager.Adapter = _IRAdapter; 
            _IRAdapter.NotifyDataSetChanged();
        }

        private void DisplayPictogram()
        {
            // Stays empty unless the record is for a tank and not the hull, in which case it
            // becomes the position's reference code value, a space and the tank name, plus notes
            // in brackets. Example: value A, tank B, notes C gives "A B (C)"; without notes it
            // gives "A B".
            string positionDescription = "";
            multiPositionViewPager = coatDryView.FindViewById<ViewPager2>(Resource.Id.multiPositionPictogram);

            if (!BaseFragment.isHull && BaseFragment.isTank)
            {
                positionDescription = hLV_LLVController!.GetReferenceCodesId(SequentialInspectionProcess.systemPositions!.Position).Value + " " + SequentialInspectionProcess.TankName;
                if (!string.IsNullOrEmpty(SequentialInspectionProcess.systemPositions.Notes))
                    positionDescription += $" ({SequentialInspectionProcess.systemPositions.Notes})";
            }
            // The pager is shown in every case, but its adapter is created only on the first call.
            multiPositionViewPager.Visibility = ViewStates.Visible;
            if (multiPositionViewPager.Adapter == null)
                SetUpMultiPositionViewPager(multiPositionViewPager, positionDescription);

            var multiPositionViewPagerChangeCallback = new MultiPositionViewPagerChangeCallback(myAction,handler,multiPositionViewPager,this);
            multiPositionViewPager.RegisterOnPageChangeCallback(multiPositionViewPagerChangeCallback);
        }
        /// <summary>
        /// On every scroll-state change a new action is posted for 3000 ms later; when it runs it
        /// moves the pictogram pager to page 0 without animation and removes every pending callback
        /// and message on the shared handler. Example: one drag raises DRAGGING, SETTLING and IDLE,
        /// which posts three actions; the first to fire three seconds later snaps the pager back
        /// and clears the other two.
        /// </summary>
        public class MultiPositionViewPagerChangeCallback(Action? myAction, Handler handler, ViewPager2 multiPositionViewPager, CoatDry coatdry) : ViewPager2.OnPageChangeCallback
        {
            public CoatDry coatdry = coatdry;
            private Action? myAction = myAction;
            private Handler handler = handler;

            private ViewPager2 multiPositionViewPager = multiPositionViewPager;


            public override void OnPageScrollStateChanged(int state)
            {
                base.OnPageScrollStateChanged(state);

                myAction = () =>
                {
                    coatdry.NavigateToFirst(multiPositionViewPager, true);
                    handler.RemoveCallbacksAndMessages(null);
                };
                handler.PostDelayed(myAction, 3000);
            }
        }
        private void NavigationViewInitialize()
        {
            drawerLayout = coatDryView.FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
            btnDryCoatNavigation = coatDryView.FindViewById<Button>(Resource.Id.btnDryCoatNavigation)!;
            navigationView = coatDryView.FindViewById<NavigationView>(Resource.Id.nav_view)!;


            var recyclerView = navigationView.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            var btnCloseDryCoatNavigation = navigationView.FindViewById<Button>(Resource.Id.btnCloseDryCoatNavigation);
            drawerLayout = coatDryView.FindViewById<DrawerLayout>(Resource.Id.drawerLayout)!;

            if (items == null)
                items = new List<string>();

            // Cleared before refilling, so rebuilding the view does not repeat position names.
            items.Clear();

            // With no position list or fewer than two positions there is nothing to choose, so the
            // open button is hidden and the drawer is locked closed, which also stops it opening
            // by swipe. Two or more positions unlock it and list them in the recycler view.
            if (sM_IR_InspectionRecords.MultiPositionList == null || sM_IR_InspectionRecords.MultiPositionList.Count <= 1)
            {
                btnDryCoatNavigation.Visibility = ViewStates.Gone;
                drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
            }
            else
            {
                btnDryCoatNavigation.Visibility = ViewStates.Visible;
                drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeUnlocked);

                foreach (var item in sM_IR_InspectionRecords.MultiPositionList)
                {
                    items.Add(item.PositionName);
                }

                var layoutManager = new LinearLayoutManager(Activity);
                recyclerView?.SetLayoutManager(layoutManager);
                recyclerView?.AddItemDecoration(new DividerItemDecoration(recyclerView.Context, DividerItemDecoration.Vertical));

                var adapter = new MultipositionAdapter(sM_IR_InspectionRecords.MultiPositionList);
                recyclerView?.SetAdapter(adapter);
            }

            // GravityCompat.End opens the drawer from the trailing edge, the right side in
            // left-to-right layouts.
            btnDryCoatNavigation.Click += (a, b) => { drawerLayout.OpenDrawer(GravityCompat.End); };
            btnCloseDryCoatNavigation.Click += (a, b) => { drawerLayout.CloseDrawer(GravityCompat.End); };
        }

        /// <summary>
        /// Sets each tab's text to tabTtiles[position]; a position past the end of the array
        /// throws, so the adapter must not hold more pages than there are titles.
        /// </summary>
        public class TabFullFilterConfigurationStrategy(Context context, string[] tabTtiles) : Java.Lang.Object, TabLayoutMediator.ITabConfigurationStrategy
        {
            private readonly Context context = context;
            private string[] tabTtiles = tabTtiles;

            public void OnConfigureTab(TabLayout.Tab tab, int position)
            {
                tab.SetText(tabTtiles[position]);
            }
        }
        /// <summary>
        /// The header is rebuilt on every resume, not only when the view is created.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            SetCustomHeader(_IRTabLayout, _mActivity, coatDryController);
        }
        /// <summary>
        /// Makes this fragment's controller the one DataContainer exposes, sets the record's task
        /// type code for the dry-coat type taken from _mDCType, then applies the camera rule; the
        /// controller is built here if none exists yet.
        /// </summary>
        public override void OnScreenVisible()
        {
            if (coatDryController == null)
            {
                coatDryController = new CoatDryController(this, InspectionRecordId, this.EditType);
                sM_IR_InspectionRecords = coatDryController.sM_IR_InspectionRecords;
            }

            DataContainer.baseController = coatDryController;
            if (!(coatDryController.sM_IR_InspectionRecords).Equals(0))
            {
                coatDryController.sM_IR_InspectionRecords.TaskTypeCode = coatDryController.iRCommonDL.GetTaskTypeCodesForInpsections(coatDryController.GetDryCoatType(_mDCType));
            }
            this.SetCameraStatus();
            // Copies the code onto the cached record so it matches the controller's record even if
            // the two are different objects.
            sM_IR_InspectionRecords.TaskTypeCode = coatDryController.sM_IR_InspectionRecords.TaskTypeCode;


        }

        /// <summary>
        /// A published record keeps the camera off. Otherwise the camera is on only when
        /// NoPhotoAvailable is false or null and EnableOrDisableCamerasBasedOnCount returns true.
        /// Example: unpublished, NoPhotoAvailable null and count check true turns it on;
        /// NoPhotoAvailable true turns it off without calling the count check, since &amp;&amp;
        /// stops early.
        /// </summary>
        private void SetCameraStatus()
        {
            if (coatDryController.sM_IR_InspectionRecords.IsPublished)
            {
                sequentialInspection.DisableCamera();
            }
            else if ((coatDryController.sM_IR_InspectionRecords.NoPhotoAvailable == false || coatDryController.sM_IR_InspectionRecords.NoPhotoAvailable == null) &&
                    sequentialInspection.EnableOrDisableCamerasBasedOnCount(coatDryController.sM_IR_InspectionRecords, coatDryController))
            {
                sequentialInspection.EnableCamera();
            }
            else
            {
                sequentialInspection.DisableCamera();
            }
        }

        /// <summary>
        /// Prepares the controller as OnScreenVisible does, without touching the camera, then calls
        /// ValidateAndSave, so the saved record carries the task type code for this dry-coat type.
        /// </summary>
        public override void ValidateSave()
        {
            if (coatDryController == null)
            {
                coatDryController = new CoatDryController(this, InspectionRecordId, this.EditType);
            }

            DataContainer.baseController = coatDryController;
            if (!(coatDryController.sM_IR_InspectionRecords).Equals(0))
            {
                coatDryController.sM_IR_InspectionRecords.TaskTypeCode = coatDryController.iRCommonDL.GetTaskTypeCodesForInpsections(coatDryController.GetDryCoatType(_mDCType));
            }
            coatDryController.sM_IR_InspectionRecords.TaskTypeCode = coatDryController.sM_IR_InspectionRecords.TaskTypeCode;
            coatDryController.ValidateAndSave();
        }

        /// <summary>
        /// When the menu becomes visible this applies the same camera rule as SetCameraStatus; when
        /// it is hidden the method returns early. UpdateDiscardedUIChanges therefore runs only on
        /// becoming visible, and it still runs with no controller, in which case the camera is left
        /// alone.
        /// </summary>
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            if (menuVisible)
            {
                if (coatDryController != null)
                {
                    if (coatDryController.sM_IR_InspectionRecords.IsPublished)
                    {
                        sequentialInspection.DisableCamera();
                    }
                    else if ((coatDryController.sM_IR_InspectionRecords.NoPhotoAvailable == false || coatDryController.sM_IR_InspectionRecords.NoPhotoAvailable == null) &&
                        sequentialInspection.EnableOrDisableCamerasBasedOnCount(coatDryController.sM_IR_InspectionRecords, coatDryController))
                    {
                        sequentialInspection.EnableCamera();
                    }
                    else
                    {
                        sequentialInspection.DisableCamera();
                    }
                }
            }
            else return;
            UpdateDiscardedUIChanges();
        }

        /// <summary>
        /// Empty overrides: photo deletion and back press do nothing in this fragment.
        /// </summary>
        public override void DeletePhoto() { }

        public override void OnBackBtnClick() { }
        /// <summary>
        /// A long press clears every pending callback on the handler, stopping any queued
        /// snap-back; a short press posts myAction again for 3000 ms. Both branches act only when
        /// myAction is set.
        /// </summary>
        public void OnPictoGramPress(bool isLongPressed)
        {
            if (isLongPressed)
            {
                if (myAction != null)
                {
                    handler.RemoveCallbacksAndMessages(null);
                }
            }
            else if (myAction != null) handler.PostDelayed(myAction, 3000);
        }

        /// <summary>
        /// Jumps to page 0 without smooth scrolling, only when isTrue is set and the pager is not
        /// already on that page.
        /// </summary>
        public void NavigateToFirst(ViewPager2 currentZoneViewPager, bool isTrue)
        {
            if (isTrue && currentZoneViewPager.CurrentItem != 0) 
                currentZoneViewPager.SetCurrentItem(0, false);
        }
    }
}
