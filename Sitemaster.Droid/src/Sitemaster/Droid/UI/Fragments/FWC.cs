/*
 * Shows a fresh water cleaning record as a fragment with six tabs in a ViewPager2. All six child
 * fragments share one FWCController built from the record id and edit type. When the page becomes
 * visible, OnScreenVisible makes this controller the shared DataContainer.baseController and sets
 * its task type. Screens that edit the record, such as the extent picker, reach it through that
 * shared field. The camera is switched on or off each time the fragment resumes or its menu
 * becomes visible, and ValidateSave hands saving to the controller.
 */
using Android.OS;
using Android.Views;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Droid.Utils;
using Sitemaster.Interfaces;
using Sitemaster.Utility;

namespace Sitemaster.Droid.UI.Fragments
{
    /// <summary>
    /// Fresh water cleaning record: general, timelines, method and extent, assessment, notes and
    /// photo tabs over one FWCController.
    /// </summary>
    public class FWC : BaseFragment, IUpdateScreen
    {
        /// <summary>
        /// The controller is created in OnCreate or OnScreenVisible, whichever runs first, then
        /// reused so every tab edits the same record object.
        /// </summary>
        private FWCController fwcController;
        private Android.App.Activity context;
        private long inspectionRecordId;
        private string editType = string.Empty;
        private TabLayout _IRTabLayout;
        private int _mPreviousPage;
        public string[] tabsTitles;

        /// <summary>
        /// Android uses the parameterless constructor when it recreates a fragment. In that case
        /// context is null, the record id is 0 and the edit type is empty.
        /// </summary>
        public FWC()
        {
        }

        public FWC(Android.App.Activity _context, long _inspectionRecordId, string _editType)
        {
            context = _context;
            inspectionRecordId = _inspectionRecordId;
            editType = _editType;
            // sequentialInspection is null when the host is not a SequentialInspectionProcess, and
            // SetCameraStatus then does nothing.
            sequentialInspection = _context as SequentialInspectionProcess;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (fwcController == null)
            {
                fwcController = new FWCController(this, inspectionRecordId, editType);
            }
            // IsPublished is refreshed from the work-step edit status on each OnCreate, before any
            // tab reads it.
            fwcController.sM_IR_InspectionRecords.IsPublished = fwcController.GetWorkStepEditStatus();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var fwcView = inflater.Inflate(Resource.Layout.fragment_fwc, container, false);
            // Building the tabs is not an edit, so the changed flag is put back afterwards.
            var hasChangedFlag = fwcController.GetHasChangedFromBaseController();
            _IRViewPager = fwcView.FindViewById<ViewPager2>(Resource.Id.irViewPager);
            _IRTabLayout = fwcView.FindViewById<TabLayout>(Resource.Id.tabLayout);
            InitializeViewPager();
            Intialise(fwcView, fwcController, context, editType);
            fwcController.UpdateHasChanged(hasChangedFlag);
            SetCustomHeader(_IRTabLayout, context, fwcController);
            return fwcView;
        }

        public void UpdateCustomHeader()
        {
            SetCustomHeader(_IRTabLayout, context, fwcController);
        }

        private void InitializeViewPager()
        {
            // If the pager already has an adapter, its pages are refreshed instead of rebuilt. The
            // mediator and the page callback are attached in both cases.
            if (_IRViewPager.Adapter == null)
            {
                SetUpViewPager();
                // Keeps one page on each side of the current tab alive.
                _IRViewPager.OffscreenPageLimit = 1;
            }
            else
            {
                _IRViewPager.Adapter.NotifyDataSetChanged();
            }
            new TabLayoutMediator(_IRTabLayout, _IRViewPager, new TabFullFilterConfigurationStrategy(Activity, tabsTitles)).Attach();
            // The callback receives _mPreviousPage's current value; later changes to the field do
            // not reach it.
            _IRViewPager.RegisterOnPageChangeCallback(new AFP.OnPageChangeCallback(_IRViewPager, _mPreviousPage, sequentialInspection, _IRAdapter, context));
        }

        private void SetUpViewPager()
        {
            // Titles and fragments in the same order: the mediator names tabs by position.
            tabsTitles = new string[] { GetString(Resource.String.Tab_General), GetString(Resource.String.Tab_Timelines), GetString(Resource.String.tab_method_extent), GetString(Resource.String.assessment), GetString(Resource.String.Tab_Notes), GetString(Resource.String.Tab_Photos) };
            // The child fragment manager and the view's lifecycle tie the tab fragments to this
            // fragment's view rather than to the activity.
            _IRAdapter = new AdapterClass(ChildFragmentManager, ViewLifecycleOwner.Lifecycle);
            _IRAdapter.AddFragment(new RowGeneral(context, fwcController), tabsTitles[0]);
            _IRAdapter.AddFragment(new RowInspectionTimelines(context, fwcController), tabsTitles[1]);
            _IRAdapter.AddFragment(new RowMethosAndExtents(context, fwcController), tabsTitles[2]);
            _IRAdapter.AddFragment(new RowAssessment(context, fwcController), tabsTitles[3]);
            _IRAdapter.AddFragment(new RowNotesAudio(context, fwcController), tabsTitles[4]);
            // Only the photo tab also receives this fragment.
            _IRAdapter.AddFragment(new RowPhotos(context, fwcController, this), tabsTitles[5]);
            _IRViewPager.Adapter = _IRAdapter;
            _IRAdapter.NotifyDataSetChanged();
        }

        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            // The camera state and discarded changes are refreshed only when the menu becomes
            // visible; hiding it does nothing here.
            if (menuVisible)
            {
                SetCameraStatus();
                UpdateDiscardedUIChanges();
            }
        }

        /// <summary>
        /// The camera is on only for an unpublished record that allows photos and has room for
        /// another one.
        /// </summary>
        private void SetCameraStatus()
        {
            // Without a controller or a SequentialInspectionProcess host, the camera is left as it
            // was.
            if (fwcController == null || sequentialInspection == null)
            {
                return;
            }
            // A null IsPublished counts as unpublished and a null NoPhotoAvailable counts as
            // false. The photo count check runs last, and only when the first two pass.
            if (fwcController.sM_IR_InspectionRecords.IsPublished != true
                && !fwcController.sM_IR_InspectionRecords.NoPhotoAvailable.GetValueOrDefault(false)
                && sequentialInspection.EnableOrDisableCamerasBasedOnCount(fwcController.sM_IR_InspectionRecords, fwcController))
            {
                sequentialInspection.EnableCamera();
            }
            else
            {
                sequentialInspection.DisableCamera();
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // On every resume, the header and camera state are set again from the controller's
            // current record.
            SetCustomHeader(_IRTabLayout, context, fwcController);
            SetCameraStatus();
        }

        public override void ValidateSave()
        {
            // Nothing is saved before a controller exists.
            if (fwcController == null)
            {
                return;
            }
            fwcController.ValidateAndSave();
        }

        public override void OnScreenVisible()
        {
            if (fwcController == null)
            {
                fwcController = new FWCController(this, inspectionRecordId, editType);
            }
            // From here on, the shared baseController points at this record's controller, which
            // other screens such as the extent picker use to edit it.
            DataContainer.baseController = fwcController;
            // The task type code for FWC is looked up again each time the page becomes visible.
            fwcController.sM_IR_InspectionRecords.TaskTypeCode = fwcController.iRCommonDL.GetTaskTypeCodesForInpsections(IRUtility.FWC);
        }

        /// <summary>
        /// Deleting a photo and pressing back do nothing in this fragment.
        /// </summary>
        public override void DeletePhoto()
        {
        }

        public override void OnBackBtnClick()
        {
        }
    }
}
