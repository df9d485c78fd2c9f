/*
 * Shows the editing screen for one inspection record inside a sequential inspection. The fragment
 * owns an AFPController that holds the record and passes that same controller to five tab rows,
 * shown through a ViewPager2 and a TabLayout. OnCreate prepares the controller and copies position
 * data onto the record, then OnCreateView builds the pager, the tabs and the position header.
 * SetMenuVisibility, OnResume, ValidateSave and OnScreenVisible refresh the camera state, the
 * header and the saved record as the screen is shown or saved. The nested page callback marks each
 * newly shown row as visible and hides the keyboard when the user swipes between tabs.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using Sitemaster.Controllers;
using Sitemaster.Controllers.Sync;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Droid.Utils;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid.UI.Fragments
{
    public class AFP : BaseFragment, IUpdateScreen
    {

        #region initializing Variables & Instantiating Controllers
        private AFPController afpController;
        private IRCommonController iRCommonController;
        private ViewPager2 multiPositionViewPager;
        private Android.App.Activity context;
        private View afpView;
        /// <summary>
        /// Static, so these flags are shared by every AFP instance rather than held per fragment.
        /// </summary>
        private static bool isHull = false;
        private static bool isTank = false;
        private InspectionRecordBO sM_IR_InspectionRecords;
        private long InspectionRecordId;
        private SequentialInspectionProcess sequentialInspectionProcess;
        private long inspectionRecId_Frag;
        private string isEdit;
        private HLV_LLVController hLV_LLVController;
        private TextView vesselPositionName;
        private TabLayout _IRTabLayout;
        private int _mPreviousPage;

        public string[] tabsTitles;
        private String EditType = string.Empty;
        #endregion  

        #region constructor
        /// <summary>
        /// The activity is kept both as the context and, through an as-cast, as the sequential
        /// inspection host. The id and edit type are stored so OnCreate and OnScreenVisible can
        /// pass them to a new AFPController.
        /// </summary>
        public AFP(global::Android.App.Activity _context, long inspectionRecordId, string editType)
        {
            context = _context;
            this.InspectionRecordId = inspectionRecordId;
            this.EditType = editType;
            this.sequentialInspection = _context as SequentialInspectionProcess;
        }
        /// <summary>
        /// Leaves every field at its default, so the record id is 0 and EditType is empty.
        /// </summary>
        public AFP()
        {
        }
        #endregion  

        #region Overridden Methods
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The controller is created only when none exists, so a controller that
            // OnScreenVisible already built, with its loaded record, is kept.
            if (afpController == null)
            {
                afpController = new AFPController(this, InspectionRecordId, EditType);
            }


            iRCommonController = new IRCommonController(this);
            hLV_LLVController = new HLV_LLVController(this);
            // IsPublished is overwritten from the work step edit status each time the fragment is
            // created, and SetCameraStatus reads it to decide the camera state.
            afpController.sM_IR_InspectionRecords.IsPublished = afpController.GetWorkStepEditStatus();
            // A missing SSISystemPositionId is looked up as 0, and a null NonSpecAfpPosition on
            // the result becomes the type's default value.
            var systemPosition = Sitemaster.DataBase.HLVLLVDL.GetSystemPositionDetails(afpController.sM_IR_InspectionRecords.ProjectId, afpController.sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault());
            afpController.sM_IR_InspectionRecords.NonSpecAFPPosition = systemPosition.NonSpecAfpPosition.GetValueOrDefault();
        }
        public override global::Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
             afpView = inflater.Inflate(Resource.Layout.fragment_afp, container, false);
            // The has-changed flag is read before the pager, rows and header are set up and is
            // written back afterwards, so the setup steps do not leave the flag changed.
            var hasChangedFlag = afpController.GetHasChangedFromBaseController();
            _IRViewPager = afpView.FindViewById<ViewPager2>(Resource.Id.MainViewPager);
            _IRTabLayout = afpView.FindViewById<TabLayout>(Resource.Id.TabLayout);
            InitializeViewPager();
            Intialise(afpView, afpController, context, EditType);
            DisplayPictogram();
            afpController.UpdateHasChanged(hasChangedFlag);
            SetCustomHeader(_IRTabLayout, context, afpController);
            // From here the field holds the controller's current record reference, so a record
            // that is later replaced on the controller, as the discard path does, is not reflected
            // in it.
            sM_IR_InspectionRecords = afpController.sM_IR_InspectionRecords;
            return afpView;
        }

        public void UpdateCustomHeader() 
        {
            // Any failure while redrawing the header is swallowed, and the caller gets no error.
            try
            {
                SetCustomHeader(_IRTabLayout, context, afpController); 
            }
            catch (Exception e) 
            {
            }
        }

        public void InitializeViewPager()
        {
            // The adapter and its rows are built only once. Later calls just tell the existing
            // adapter that its data changed. OffscreenPageLimit 1 keeps one page on each side of
            // the current page loaded.
            if (_IRViewPager.Adapter == null)
            {
                SetUpViewPager(_IRViewPager);
                _IRViewPager.OffscreenPageLimit = 1;
            }
            else
            {
                _IRViewPager.Adapter.NotifyDataSetChanged();
            }
            // The titles follow the same order as the rows added in SetUpViewPager, from
            // tv_general at index 0 to tv_photos at index 4.
            tabsTitles = new string[] { GetString(Resource.String.tv_general), GetString(Resource.String.tv_timelines_photos), GetString(Resource.String.tv_fouling), GetString(Resource.String.tv_notes), GetString(Resource.String.tv_photos) };
            new TabLayoutMediator(_IRTabLayout, _IRViewPager, new TabFullFilterConfigurationStrategy(Activity, tabsTitles)).Attach();
            // The callback gets the current value of _mPreviousPage, not a reference to it, and
            // tracks later page changes in its own copy.
            OnPageChangeCallback onPageChangeCallback = new OnPageChangeCallback(_IRViewPager, _mPreviousPage, sequentialInspection, _IRAdapter, context);
            _IRViewPager.RegisterOnPageChangeCallback(onPageChangeCallback);
        }
        public void SetUpViewPager(ViewPager2 iR_ViewPager)
        {
            // The child fragment manager and the view lifecycle tie the rows to this fragment's
            // view rather than to the activity.
            _IRAdapter = new AdapterClass(ChildFragmentManager, ViewLifecycleOwner.Lifecycle);
            // All five rows share afpController, so an edit made in any tab acts on the same
            // record. RowPhotos also receives this fragment.
            _IRAdapter.AddFragment(new RowGeneral(context, afpController), GetString(Resource.String.tv_general));
            _IRAdapter.AddFragment(new RowInspectionTimelines(context, afpController), GetString(Resource.String.tv_timelines_photos));
            _IRAdapter.AddFragment(new RowFoulingCondition(context, afpController), GetString(Resource.String.tv_fouling));
            _IRAdapter.AddFragment(new RowNotesAudio(context, afpController), GetString(Resource.String.tv_notes));
            _IRAdapter.AddFragment(new RowPhotos(context, afpController, this), GetString(Resource.String.tv_photos));
            iR_ViewPager.Adapter = _IRAdapter;
            _IRAdapter.NotifyDataSetChanged();
        }

        private void DisplayPictogram()
        {
            string vesselPositionNameValue = "";

            vesselPositionName = afpView.FindViewById<TextView>(Resource.Id.vessel_position_name);
            multiPositionViewPager = afpView.FindViewById<ViewPager2>(Resource.Id.MultiPullDown_ViewPager);

            if (!isHull)
            {
                // When isOtherPositions is set, the method returns before the multi-position pager
                // is shown or set up.
                if (isOtherPositions)
                    return;
                // The name is the reference code value for the position, a space, then the tank
                // name. For example, code value "A" with tank "T1" and notes "N" gives "A T1 (N)",
                // and without notes it gives "A T1".
                vesselPositionNameValue = hLV_LLVController.GetReferenceCodesId(SequentialInspectionProcess.systemPositions.Position).Value + " " + SequentialInspectionProcess.TankName;


                if (!string.IsNullOrEmpty(SequentialInspectionProcess.systemPositions.Notes))
                {
                    vesselPositionNameValue = vesselPositionNameValue + " " + "(" + SequentialInspectionProcess.systemPositions.Notes + ")";
                }

            }

            multiPositionViewPager.Visibility = ViewStates.Visible;
            // The pager is set up only while it has no adapter, so the position name built above
            // is used only on the first call.
            if (multiPositionViewPager.Adapter == null)
            {
                SetUpMultiPositionViewPager(multiPositionViewPager, vesselPositionNameValue);
            }
        }
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            // Only the change to visible does any work: the camera state is set again, the current
            // row is refreshed once the view exists, and then UpdateDiscardedUIChanges runs.
            if (menuVisible)
            {
                SetCameraStatus();
                if (afpView != null)
                {
                    RefreshViewsAfterDiscardingChanges();
                }

                UpdateDiscardedUIChanges();
            }
        }

        /// <summary>
        /// A published record always disables the camera, and so does NoPhotoAvailable being true,
        /// while null counts as false. Otherwise the host decides from
        /// EnableOrDisableCamerasBasedOnCount. Nothing happens while the controller is null.
        /// </summary>
        private void SetCameraStatus()
        {
            if (afpController != null)
            {
                if (afpController.sM_IR_InspectionRecords.IsPublished == true)
                {
                    sequentialInspection.DisableCamera();
                }
                else if (!afpController.sM_IR_InspectionRecords.NoPhotoAvailable.GetValueOrDefault(false))
                {
                    if (sequentialInspection.EnableOrDisableCamerasBasedOnCount(afpController.sM_IR_InspectionRecords, afpController))
                    {
                        sequentialInspection.EnableCamera();
                    }
                    else
                    {
                        sequentialInspection.DisableCamera();
                    }
                }
                else
                {
                    sequentialInspection.DisableCamera();
                }
            }
        }

        private void RefreshViewsAfterDiscardingChanges()
        {
            // The row for the current tab is taken from the adapter. Only the general and
            // timelines rows are told they are visible again, and the other three tabs get no
            // refresh here.
            var fragment = _IRAdapter.CreateFragment(_IRViewPager.CurrentItem) as BaseFragment;

            if (fragment is RowGeneral)
                (fragment as RowGeneral).SetMenuVisibility(true);
            else if (fragment is RowInspectionTimelines)
                (fragment as RowInspectionTimelines).SetMenuVisibility(true);

        }

        public override void OnResume()
        {
            base.OnResume();
            SetCustomHeader(_IRTabLayout, context, afpController);
            SetCameraStatus();
        }

        public override void ValidateSave()
        {
            // A record that has never been saved (id 0) is marked as progressed at 100 before
            // validation, while existing records keep their progress. Without a controller the
            // method returns without saving.
            int inspectionProgress = 100;
            if (afpController == null)
                return;
            if (afpController.sM_IR_InspectionRecords.InspectionRecordsID == 0)
            {
                afpController.sM_IR_InspectionRecords.WorkstepProgressed = true;
                afpController.sM_IR_InspectionRecords.InspectionProgress = inspectionProgress;
            }

            afpController.ValidateAndSave();
        }

        public override void OnScreenVisible()
        {
            if (afpController == null)
            {
                afpController = new AFPController(this, InspectionRecordId, EditType);
            }
            // DataContainer.baseController is a shared slot that is reassigned to this controller
            // each time the screen becomes visible.
            DataContainer.baseController = afpController;

            if (!afpController.sM_IR_InspectionRecords.Equals(0))
            {
                // The task type code is looked up for the IRUtility.AFP inspection kind and stored
                // on the record.
                afpController.sM_IR_InspectionRecords.TaskTypeCode = afpController.iRCommonDL.GetTaskTypeCodesForInpsections(IRUtility.AFP);
            }
        }

        public override void DeletePhoto()
        {

        }

        public override void OnBackBtnClick()
        {
         
        }

        public void UpdateInspectionRecordsOnClickOfDiscardButton()
        {
            // An unsaved record (id 0) is reset to copyByValue of the base record when one exists,
            // and stays unchanged otherwise. A saved record is reloaded by its id instead.
            if (afpController.sM_IR_InspectionRecords.InspectionRecordsID == 0)
            {
                if (afpController.baseInspectionRecord != null)
                {
                    afpController.sM_IR_InspectionRecords = afpController.baseInspectionRecord.copyByValue();
                }
            }
            else
            {
                // An empty EditType is filled from the record by SetEditType before the reload.
                // The result is kept for later discards.
                if (EditType == string.Empty)
                    EditType = SetEditType(afpController.sM_IR_InspectionRecords);
                afpController.GetRecordDetail(afpController.sM_IR_InspectionRecords.InspectionRecordsID, EditType);
            }
        }

        #endregion
        /// <summary>
        /// Registered on the tab pager by InitializeViewPager. It holds its own references to the
        /// pager, the adapter and the host rather than going through the fragment.
        /// </summary>
        public class OnPageChangeCallback : ViewPager2.OnPageChangeCallback
        {
            private readonly Android.App.Activity context;
            private ViewPager2 _IRViewPager;
            private int _mPreviousPage;
            private SequentialInspectionProcess sequentialInspection;
            private AdapterClass _IRAdapter;

            public OnPageChangeCallback(ViewPager2 _IRViewPager, int _mPreviousPage, SequentialInspectionProcess sequentialInspection, AdapterClass _IRAdapter, Android.App.Activity context)
            {
                this.context = context;
                this._IRViewPager = _IRViewPager;
                this._mPreviousPage = _mPreviousPage;
                this.sequentialInspection = sequentialInspection;
                this._IRAdapter = _IRAdapter;
            }

            public override void OnPageScrollStateChanged(int state)
            {
                base.OnPageScrollStateChanged(state);
                var position = _IRViewPager.CurrentItem;
                try
                {
                    // Scroll state changes several times during a single swipe, so the position
                    // check lets OnScreenVisible run once per page change. For example, moving
                    // from tab 0 to tab 2 calls it for the fouling row once, and later state
                    // changes with CurrentItem still 2 skip it.
                    if (_mPreviousPage != position)
                    {
                        _mPreviousPage = position;
                        var fragment = _IRAdapter.CreateFragment(_mPreviousPage) as BaseFragment;
                        fragment.OnScreenVisible();
                    }

                    // The keyboard is hidden using the focused view's window token, or the
                    // window's root view token when nothing has focus.
                    if (context != null && context.CurrentFocus != null)
                    {
                        Android.Views.InputMethods.InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)context.GetSystemService(Android.Content.Context.InputMethodService);
                        if (imm != null)
                        {
                            imm.HideSoftInputFromWindow(context.CurrentFocus.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
                        }
                    }
                    else if (context != null)
                    {
                        Android.Views.InputMethods.InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)context.GetSystemService(Android.Content.Context.InputMethodService);
                        if (imm != null)
                        {
                            imm.HideSoftInputFromWindow(context.Window?.DecorView?.RootView?.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
                        }
                    }

                    // The host's delete header is removed on every scroll state change, even when
                    // the page stays the same. Any exception in this handler is swallowed.
                    sequentialInspection.RemoveDeleteHeader();
                }
                catch (Exception ex)
                {
                }
            }

            public override void OnPageSelected(int position)
            {

                base.OnPageSelected(position);
            }
        }
    }
}
