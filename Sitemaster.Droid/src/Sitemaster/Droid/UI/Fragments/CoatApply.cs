/*
 * Hosts the screen for one applied-coat inspection record, where a single CoatApplyController
 * holds the record that every tab page, the header and the camera state read from. OnCreate builds
 * the controller and helpers, and OnCreateView then inflates the layout, fills a tabbed ViewPager2
 * with one child fragment per section, and shows the position pictogram pager. OnCreateView also
 * puts back the controller's changed flag as it was before that setup. A page-change callback
 * tells each newly reached child it is visible, hides the keyboard and clears the delete header.
 * Visibility, resume, save and discard events refresh the header, the camera state, the task type
 * code or the record itself.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Droid.Utils;
using Sitemaster.Interfaces;
using Sitemaster.Utility;
using AndroidX.ViewPager2.Widget;
using AndroidX.ViewPager.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Tabs;

namespace Sitemaster.Droid.UI.Fragments
{
    public class CoatApply : BaseFragment, IUpdateScreen
    {
        private CoatApplyController coatApplyController;
        private IRCommonDL iRCommonDL;
        private HLV_LLVController hLV_LLVController;
        private IRCommonController iRCommonController;
        private long InspectionRecordId;
        /// <summary>
        /// Empty means the edit type is not yet known; the discard path fills it in from the record
        /// the first time it is needed.
        /// </summary>
        private string EditType = string.Empty;
        private Android.App.Activity _mActivity;
        private string _mACType;
        private View coatApplyView;
        private TabLayout _IRTabLayout;
        /// <summary>
        /// Kept in step with the adapter: index i holds the title of page i, which the tab
        /// configuration strategy reads by position.
        /// </summary>
        public List<String> IRTabTitles = new List<String>();
        /// <summary>
        /// Never assigned in this class, so it stays 0; each OnPageChangeCallback gets a copy of it
        /// and tracks pages on its own.
        /// </summary>
        private int _mPreviousPage;
        private ViewPager2 multiPositionViewPager;

        /// <summary>
        /// Leaves the activity, coat type, record id and edit type at their defaults; OnCreate
        /// still builds the controller from those values.
        /// </summary>
        public CoatApply()
        {
        }

        public CoatApply(Android.App.Activity activity, string acType, long inspectionRecordId, string editType)
        {
            InspectionRecordId = inspectionRecordId;
            this._mActivity = activity;
            _mACType = acType;
            EditType = editType;
            // Null when the activity is not a SequentialInspectionProcess; camera and
            // delete-header calls all go through this reference.
            sequentialInspection = activity as SequentialInspectionProcess;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // An existing controller is kept, e.g. one built earlier by OnScreenVisible, so the
            // record it holds is not replaced; the other helpers are rebuilt on every create.
            if (coatApplyController == null)
            {
                coatApplyController = new CoatApplyController(this, _mACType, InspectionRecordId, EditType);
            }
            iRCommonDL = new IRCommonDL();
            hLV_LLVController = new HLV_LLVController(this);
            iRCommonController = new IRCommonController(this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            #region original value
            // Read before any view is built, because the view and pictogram setup below may alter
            // the controller's changed flag.
            var hasChangedFromDataBase = coatApplyController.GetHasChangedFromBaseController(); // gets original value
            #endregion

            coatApplyView = inflater.Inflate(Resource.Layout.AppliedCoatDetails, container, false);
            _IRViewPager = coatApplyView.FindViewById<ViewPager2>(Resource.Id.RadiographViewPager);
            _IRTabLayout = coatApplyView.FindViewById<TabLayout>(Resource.Id.tabLayout);

            InitializeViewPager();

            //Method to Intialise the views
            Intialise(coatApplyView, coatApplyController, _mActivity, EditType);

            DisplayPictogram();
            #region changed value
            // Writes back the value read before setup, so any change setup made to the flag is
            // overwritten.
            coatApplyController.UpdateHasChanged(hasChangedFromDataBase);// update to changed one
            #endregion            

            SetCustomHeader(_IRTabLayout, _mActivity, coatApplyController);
            return coatApplyView;

        }

        public void UpdateCustomHeader()
        {
            // Any exception from SetCustomHeader is swallowed and the header is left as it was.
            try
            {
                SetCustomHeader(_IRTabLayout, _mActivity, coatApplyController);
            }
            catch (Exception)
            {
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            SetCustomHeader(_IRTabLayout, _mActivity, coatApplyController);
            SetCameraStatus();
        }

        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            // UpdateDiscardedUIChanges runs whenever the menu becomes visible, even before the
            // view exists; only the child-tab refresh needs coatApplyView.
            if (menuVisible)
            {
                if (coatApplyView != null)
                {
                    RefreshViewsAfterDiscardingChanges();
                }
            }
            else
            {
                return;
            }
            UpdateDiscardedUIChanges();
        }


        private void RefreshViewsAfterDiscardingChanges()
        {
            // Asks the adapter for the fragment at the current tab position.
            var fragment = (BaseFragment)_IRAdapter.CreateFragment(_IRViewPager.CurrentItem);
            // Only the first three tab types are matched; when a later tab is current, no child is
            // refreshed.
            switch (fragment)
            {
                case RowGeneral rowGeneral:///Refresh General view
                    rowGeneral.SetMenuVisibility(true);
                    break;
                case RowInspectionTimelines inspectionTimelines:
                    inspectionTimelines.SetMenuVisibility(true);
                    break;
                case RowProductAndVolume rowProductAndVolume:
                    rowProductAndVolume.SetMenuVisibility(true);
                    break;
            }
        }

        public void InitializeViewPager()
        {
            // The adapter is built only once; later calls just notify it so the tabs are redrawn.
            if (_IRViewPager.Adapter == null)
            {
                // Cleared so a rebuild does not append a second set of titles.
                IRTabTitles.Clear();
                SetUpViewPager(_IRViewPager);  // To set pagger adapter 
                // Keeps one page on each side of the current page alive.
                _IRViewPager.OffscreenPageLimit = 1;
            }
            else
            {
                _IRViewPager.Adapter.NotifyDataSetChanged();  // to update tab
            }
            // Takes a snapshot of the titles as an array, so the tab strategy sees only titles
            // present at this point.
            var configurationStrategy = new Sitemaster.Droid.Utils.TabFullFilterConfigurationStrategy(base.Activity, IRTabTitles.ToArray());
            //Setup for Radiograph View Pager     
            new TabLayoutMediator(_IRTabLayout, _IRViewPager, configurationStrategy).Attach();
            // A new callback is registered on each call to InitializeViewPager, and each one
            // starts from the current value of _mPreviousPage.
            var callback = new OnPageChangeCallback(_IRViewPager, _mPreviousPage, sequentialInspection, _IRAdapter, _mActivity);
            _IRViewPager.RegisterOnPageChangeCallback(callback);
        }

        public void SetUpViewPager(ViewPager2 iR_ViewPager)
        {
            // ViewLifecycleOwner is only valid once view creation has started, so this must run
            // from OnCreateView or later.
            _IRAdapter = new AdapterClass(base.ChildFragmentManager, ViewLifecycleOwner.Lifecycle);

            // Each title is added just before its page, so title and page positions match.
            IRTabTitles.Add(GetString(Resource.String.general));
            _IRAdapter.AddFragment(new RowGeneral(_mActivity, coatApplyController), GetString(Resource.String.general));

            IRTabTitles.Add(GetString(Resource.String.inspection_timelines));
            _IRAdapter.AddFragment(new RowInspectionTimelines(_mActivity, coatApplyController), GetString(Resource.String.inspection_timelines));

            IRTabTitles.Add(GetString(Resource.String.product_and_volume));
            _IRAdapter.AddFragment(new RowProductAndVolume(_mActivity, coatApplyController), GetString(Resource.String.product_and_volume));

            IRTabTitles.Add(GetString(Resource.String.batch_number));
            _IRAdapter.AddFragment(new RowBatchNumber(_mActivity, coatApplyController), GetString(Resource.String.batch_number));

            IRTabTitles.Add(GetString(Resource.String.assessment));
            _IRAdapter.AddFragment(new RowAssessment(_mActivity, coatApplyController), GetString(Resource.String.assessment));

            IRTabTitles.Add(GetString(Resource.String.Ambients_Condition));
            _IRAdapter.AddFragment(new RowAmbientConditionLayout(_mActivity, coatApplyController), GetString(Resource.String.Ambients_Condition));

            // With defects there are 10 tabs and without them 9, so every later tab moves down one
            // place, e.g. Photos is at position 9 or 8.
            if (coatApplyController.sM_IR_InspectionRecords.IsCoatingDefectsExist)
            {
                IRTabTitles.Add(GetString(Resource.String.defects));
                _IRAdapter.AddFragment(new RowDefectDetail(_mActivity, coatApplyController), GetString(Resource.String.defects));
            }

            IRTabTitles.Add(GetString(Resource.String.additional_operation_carried));
            _IRAdapter.AddFragment(new RowAdditionalOperationCarried(_mActivity, coatApplyController), GetString(Resource.String.additional_operation_carried));

            IRTabTitles.Add(GetString(Resource.String.notes_and_audios));
            _IRAdapter.AddFragment(new RowNotesAudio(_mActivity, coatApplyController), GetString(Resource.String.notes_and_audios));

            IRTabTitles.Add(GetString(Resource.String.photos));
            // Unlike the other pages, the photos page also gets this fragment.
            _IRAdapter.AddFragment(new RowPhotos(_mActivity, coatApplyController, this), GetString(Resource.String.photos));

            // The adapter is attached only after every page has been added.
            iR_ViewPager.Adapter = _IRAdapter;
            _IRAdapter.NotifyDataSetChanged();
        }

        private void DisplayPictogram()
        {
            var positionString = "";
            multiPositionViewPager = coatApplyView.FindViewById<ViewPager2>(Resource.Id.viewPager);
            // For hull positions positionString stays empty, and the pager is still shown.
            if (!isHull)
            {
                if (isOtherPositions)
                {
                    // Other positions return before the pager is made visible or set up.
                    return;
                }

                var refValue = hLV_LLVController.GetReferenceCodesId(SequentialInspectionProcess.systemPositions.Position);
                // E.g. a reference value "A", tank "T1" and notes "aft" give "A T1 (aft)"; empty
                // or null notes add nothing.
                positionString = refValue.Value + " " + SequentialInspectionProcess.TankName;
                if (!string.IsNullOrEmpty(SequentialInspectionProcess.systemPositions.Notes))
                    positionString += " (" + (SequentialInspectionProcess.systemPositions).Notes + ")";

            }

            multiPositionViewPager.Visibility = Android.Views.ViewStates.Visible;
            // The pager is set up once; later calls only make it visible again.
            if (multiPositionViewPager.Adapter == null)
            {
                SetUpMultiPositionViewPager(multiPositionViewPager, positionString);
            }
        }

        public override void OnScreenVisible()
        {
            // Built here as well, because this may be reached before OnCreate has built the
            // controller.
            if (coatApplyController == null)
            {
                coatApplyController = new CoatApplyController(this, _mACType, InspectionRecordId, EditType);
            }
            // Registers this controller as the shared base controller in DataContainer, so code
            // reading it acts on this record.
            DataContainer.baseController = coatApplyController;
            //TaskType Code will be always fetched from DB irrespective of anything
            if (!(coatApplyController.sM_IR_InspectionRecords).Equals(0))
            {
                // The task type code comes from the data layer for the apply-coat type derived
                // from _mACType.
                coatApplyController.sM_IR_InspectionRecords.TaskTypeCode =
                    coatApplyController.iRCommonDL.GetTaskTypeCodesForInpsections(
                        coatApplyController.GetApplyCoatType(_mACType));
            }

            SetCameraStatus();
        }

        private void SetCameraStatus()
        {
            // A published record always disables the camera; otherwise the camera is enabled only
            // if NoPhotoAvailable is not true and the count check passes.
            if (coatApplyController.sM_IR_InspectionRecords.IsPublished)
            {
                sequentialInspection.DisableCamera();
            }
            else if (coatApplyController.sM_IR_InspectionRecords.NoPhotoAvailable != true &&
                       sequentialInspection.EnableOrDisableCamerasBasedOnCount(
                         coatApplyController.sM_IR_InspectionRecords, coatApplyController))
            {
                sequentialInspection.EnableCamera();
            }
            else
            {
                sequentialInspection.DisableCamera();
            }
        }

        public override void ValidateSave()
        {
            // Nothing is validated or saved if the controller was never built.
            if (coatApplyController == null)
            {
                return;
            }

            // Refreshes the task type code so validation and saving see the current value.
            coatApplyController.sM_IR_InspectionRecords.TaskTypeCode = coatApplyController.iRCommonDL.GetTaskTypeCodesForInpsections(coatApplyController.GetApplyCoatType(_mACType));
            coatApplyController.ValidateAndSave();

        }

        /// <summary>
        /// Both overrides do nothing on this screen.
        /// </summary>
        public override void DeletePhoto() { }

        public override void OnBackBtnClick() { }

        public void UpdateInspectionRecordsOnClickOfDiscardButton()
        {
            // The record is about to be replaced, so the current defects flag is kept first and
            // applied again afterwards; this keeps the record in line with the Defects tab that
            // SetUpViewPager added or left out based on it.
            var completedUniqueLatestRecord = coatApplyController.sM_IR_InspectionRecords.IsCoatingDefectsExist;


            // An id of 0 marks a record that was never saved; if baseInspectionRecord is null,
            // nothing is restored.
            if (coatApplyController.sM_IR_InspectionRecords.InspectionRecordsID == 0)/// New record  
            {
                if (coatApplyController.baseInspectionRecord != null)
                {
                    // The flag is set on the base record before copying, so the new copy carries
                    // it too.
                    coatApplyController.baseInspectionRecord.IsCoatingDefectsExist = completedUniqueLatestRecord;
                    coatApplyController.sM_IR_InspectionRecords = coatApplyController.baseInspectionRecord.copyByValue();
                }
            }
            else///Edit record  - >  Get the records from SM_IR_InspectionRecords using InspectionRecord ID.
            {
                // The edit type is worked out from the record only once, and reused on later
                // discards.
                if (EditType == string.Empty)
                {
                    EditType = SetEditType(coatApplyController.sM_IR_InspectionRecords);
                }
                coatApplyController.GetRecordDetail(coatApplyController.sM_IR_InspectionRecords.InspectionRecordsID,
                EditType);
                // Applied to whatever record the controller holds after GetRecordDetail returns.
                coatApplyController.sM_IR_InspectionRecords.IsCoatingDefectsExist = completedUniqueLatestRecord;
            }
        }

        /// <summary>
        /// Tracks the last page it has seen, and on each scroll state change notifies the newly
        /// shown tab page, hides the keyboard and removes the delete header.
        /// </summary>
        public class OnPageChangeCallback : ViewPager2.OnPageChangeCallback
        {
            private readonly Android.App.Activity context;
            private ViewPager2 _IRViewPager;
            private int _mPreviousPage;
            private SequentialInspectionProcess sequentialInspection;
            protected AdapterClass _IRAdapter;

            public OnPageChangeCallback(ViewPager2 _IRViewPager, int _mPreviousPage, SequentialInspectionProcess sequentialInspection, AdapterClass _IRAdapter, Android.App.Activity context)
            {
                this.context = context;
                this._IRViewPager = _IRViewPager;
                // An int copy: later changes here do not reach the fragment's field.
                this._mPreviousPage = _mPreviousPage;
                this.sequentialInspection = sequentialInspection;
                this._IRAdapter = _IRAdapter;
            }

            public override void OnPageScrollStateChanged(int state)
            {
                base.OnPageScrollStateChanged(state);
                var tabPosition = _IRViewPager.CurrentItem;

                // Any exception is swallowed, which skips the remaining steps for that scroll
                // state change.
                try
                {
                    // E.g. previous 0 and the user swipes to page 2: the first state change sees
                    // 2, stores it and notifies page 2; later state changes on page 2 skip this.
                    if (_mPreviousPage != tabPosition)
                    {
                        _mPreviousPage = tabPosition;
                        var fragment = _IRAdapter.CreateFragment(_mPreviousPage) as BaseFragment;
                        fragment.OnScreenVisible();
                    }
                    // Hides the keyboard using the focused view's window token, or else the decor
                    // root view's token.
                    if (context != null && context.CurrentFocus != null)

                    {
                        (context.GetSystemService(Context.InputMethodService) as InputMethodManager)?.HideSoftInputFromWindow(context.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);

                    }

                    else if (context != null)

                    {
                        (context.GetSystemService(Context.InputMethodService) as InputMethodManager)?.HideSoftInputFromWindow(context.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);

                    }
                    // Runs on every scroll state change, not only when the page changes.
                    sequentialInspection.RemoveDeleteHeader();
                }
                catch (Exception)
                {
                }
            }
            /// <summary>
            /// Only calls the base method; the page-change handling happens in
            /// OnPageScrollStateChanged.
            /// </summary>
            public override void OnPageSelected(int position)
            {
                base.OnPageSelected(position);

            }
        }
        /// <summary>
        /// Sets each tab's text from the given title array by tab position, so the array must have
        /// at least as many entries as there are tabs.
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
    }
}
