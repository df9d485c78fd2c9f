/*
 * Builds a tabbed inspection screen in which a ViewPager2 holds six row fragments, all sharing the
 * one SecondarySystem_SP_AController created in OnCreate, while a TabLayoutMediator labels the
 * tabs from tabTtiles. OnCreateView reads the controller's changed flag before the pager and
 * header are built and passes it back through UpdateHasChanged afterwards, so the setup steps end
 * with the flag at its earlier value. When the hosting activity is a SequentialInspectionProcess,
 * it receives camera enable or disable calls based on the record's state, and header removal calls
 * whenever paging changes state. ValidateSave and OnScreenVisible recreate the controller if it is
 * missing and publish it through DataContainer.baseController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using Sitemaster.Controllers;
using Sitemaster.Utility;
using static Google.Android.Material.Tabs.TabLayoutMediator;

namespace Sitemaster.Droid.UI.Fragments
{
    public class SecondarySystem_SP_AC : BaseFragment, Interfaces.IUpdateScreen
    {

        /// <summary>
        /// Shared by every tab fragment built in SetUpViewPager; ValidateSave and OnScreenVisible
        /// rebuild it with the same record id and edit type if it is null.
        /// </summary>
        public SecondarySystem_SP_AController secondarySystem_SP_AController;

        private long inspectionRecordId;

        private Android.App.Activity activity;
        string editType = string.Empty;


        /// <summary>
        /// Registered on the pager in InitializeViewPager; apart from calling the base methods, its
        /// only effect is asking the sequential inspection host to remove its delete header on each
        /// scroll state change.
        /// </summary>
        public class OnPageChangeCallback : ViewPager2.OnPageChangeCallback
        {
            readonly Android.App.Activity context;

            ViewPager2 _IRViewPager;
            int _mPreviousPage;
            SequentialInspectionProcess sequentialInspection;
            AdapterClass _IRAdapter;


            public OnPageChangeCallback(ViewPager2 _IRViewPager, SequentialInspectionProcess sequentialInspection, AdapterClass _IRAdapter,
                Android.App.Activity context)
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
                // The host is null when the activity passed in is not a
                // SequentialInspectionProcess, and then paging has no side effect.
                if (this.sequentialInspection != null)
                    this.sequentialInspection.RemoveDeleteHeader();
            }

            public override void OnPageSelected(int position)
            {
                base.OnPageSelected(position);
            }
        }


        public SecondarySystem_SP_AC()
        {
        }

        /// <summary>
        /// Tab labels indexed by pager position, so their order must match the order of the
        /// AddFragment calls.
        /// </summary>
        public List<String> tabTtiles = new List<string>();

        string _mZoneName = null;

        /// <summary>
        /// Supplies the activity, record id, edit type and zone name that OnCreate and
        /// SetUpViewPager read; the zone name goes only to the general tab.
        /// </summary>
        public SecondarySystem_SP_AC(Android.App.Activity _activity, long inspectionRecordId, string _editType, string zoneName)
        {
            this.activity = _activity;
            this.inspectionRecordId = inspectionRecordId;
            this.editType = _editType;
            _mZoneName = zoneName;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The controller must exist before OnCreateView runs, because that method reads its
            // changed flag first.
            this.secondarySystem_SP_AController = new SecondarySystem_SP_AController(this, inspectionRecordId, editType);
            this.sequentialInspection = activity as SequentialInspectionProcess;
        }

       Google.Android.Material.Tabs.TabLayout _IRTabLayout;

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.SecondarySystem_SP_AC, container, false);
            // Captured before any view setup so it can be restored once the tabs and header are in
            // place.
            bool hasChange = this.secondarySystem_SP_AController.GetHasChangedFromBaseController();

            _IRViewPager = view.FindViewById<ViewPager2>(Resource.Id.VPYCDI);
            _IRTabLayout = view.FindViewById<TabLayout>(Resource.Id.TBYCDI);


            InitializeViewPager();
            Intialise(view, this.secondarySystem_SP_AController, this.activity, this.editType);

            SetCustomHeader(_IRTabLayout, activity, this.secondarySystem_SP_AController);
            this.secondarySystem_SP_AController.UpdateHasChanged(hasChange);


            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Re-syncs the header and camera state each time the screen returns to the foreground.
            SetCustomHeader(_IRTabLayout, activity, this.secondarySystem_SP_AController);
            SetCameraStatus();
        }


        /// <summary>
        /// The first call builds the adapter and tabs; a later call only refreshes the existing
        /// adapter, but each call attaches a new mediator and registers another page callback.
        /// </summary>
        void InitializeViewPager()
        {
            if (_IRViewPager.Adapter == null)
            {
                SetUpViewPager();
                // Keeps one page on each side of the current tab alive instead of recreating it on
                // every swipe.
                _IRViewPager.OffscreenPageLimit = 1;
            }
            else
            {
                _IRViewPager.Adapter.NotifyDataSetChanged();
            }

            // ToArray hands the strategy a copy, so titles added to the list afterwards do not
            // reach the tabs.
            new TabLayoutMediator(_IRTabLayout, _IRViewPager, new TabFullFilterConfigurationStrategy(Activity,
             tabTtiles.ToArray())).Attach();

            OnPageChangeCallback callback = new OnPageChangeCallback(_IRViewPager, sequentialInspection,
            _IRAdapter, activity);
            _IRViewPager.RegisterOnPageChangeCallback(callback);
            
        }

        private void SetUpViewPager()
        {
            // Uses the child fragment manager and the view's lifecycle, so the tab fragments
            // belong to this fragment's view.
            _IRAdapter = new AdapterClass(ChildFragmentManager, ViewLifecycleOwner.Lifecycle);
            _IRAdapter.AddFragment(new Droid.UI.Row.RowSSFIGeneral(activity, this.secondarySystem_SP_AController,_mZoneName), GetString(Resource.String.general));
            _IRAdapter.AddFragment(new Droid.UI.Row.RowReworkMethodsAndExtents(activity, this.secondarySystem_SP_AController), GetString(Resource.String.reworkMethodsAndExtents));
            _IRAdapter.AddFragment(new Droid.UI.Row.RowReworkCoatingSystem(activity, this.secondarySystem_SP_AController), GetString(Resource.String.reworkCoatingSystem));

            _IRAdapter.AddFragment(new Droid.UI.Row.RowSecondaryAssessment(activity, this.secondarySystem_SP_AController), GetString(Resource.String.assessment));

            _IRAdapter.AddFragment(new Droid.UI.Row.RowNotesAudio(activity, this.secondarySystem_SP_AController), GetString(Resource.String.notesAndAudio));
            _IRAdapter.AddFragment(new Droid.UI.Row.RowSecsysPhotos(activity, this.secondarySystem_SP_AController), GetString(Resource.String.photos));

            // Added in the same order as the fragments above, so position 3, for example, shows
            // the assessment title over RowSecondaryAssessment.
            tabTtiles.Add(GetString(Resource.String.general));
            tabTtiles.Add(GetString(Resource.String.reworkMethodsAndExtents));
            tabTtiles.Add(GetString(Resource.String.reworkCoatingSystem));

            tabTtiles.Add(GetString(Resource.String.assessment));
            tabTtiles.Add(GetString(Resource.String.notesAndAudio));
            tabTtiles.Add(GetString(Resource.String.photos));

            _IRViewPager.Adapter = _IRAdapter;
            _IRAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Ensures a controller exists, looks up the task type code for SP, stores it in
        /// DataFlowClass and on the inspection record, and only then calls ValidateAndSave, so the
        /// record carries that code when it is saved.
        /// </summary>
        public override void ValidateSave()
        {
            if (this.secondarySystem_SP_AController == null)
            {
                this.secondarySystem_SP_AController = new SecondarySystem_SP_AController(this, inspectionRecordId, editType);
            }
            DataFlowClass.TaskTypeCode = secondarySystem_SP_AController.iRCommonDL.GetTaskTypeCodesForInpsections(IRUtility.SP);
            DataContainer.baseController = this.secondarySystem_SP_AController;
            this.secondarySystem_SP_AController.sM_IR_InspectionRecords.TaskTypeCode = DataFlowClass.TaskTypeCode;
            this.secondarySystem_SP_AController.ValidateAndSave();
        }

        /// <summary>
        /// Labels each tab by indexing the title array with its position; a position beyond the
        /// array would throw.
        /// </summary>
        public class TabFullFilterConfigurationStrategy : Java.Lang.Object, ITabConfigurationStrategy
        {
            private readonly Android.Content.Context context;
            private string[] tabTtiles;

            public TabFullFilterConfigurationStrategy(Android.Content.Context context, string[] tabTtiles)
            {
                this.tabTtiles = tabTtiles;
                this.context = context;
            }

            public void OnConfigureTab(TabLayout.Tab tab, int position)
            {
                tab.SetText(tabTtiles[position]);
            }
        }

        /// <summary>
        /// Only when the menu becomes visible are the camera state and discarded UI changes
        /// refreshed; when it is hidden, the method returns after the base call.
        /// </summary>
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            if (menuVisible)
            {
                EnableDisableCameraButton();
            }
            else
                return;
            UpdateDiscardedUIChanges();
        }
        void EnableDisableCameraButton()
        {
            if (this.secondarySystem_SP_AController != null)
            {
                SetCameraStatus();
            }
        }

        /// <summary>
        /// Checks run in order: published, then NoPhotoAvailable set to true, then exactly six
        /// media mappings; any match disables the camera. For example, an unpublished record with
        /// NoPhotoAvailable null has the camera disabled with six mappings and enabled with five.
        /// </summary>
        private void SetCameraStatus()
        {
            if (sequentialInspection != null)
            {
                if (secondarySystem_SP_AController.sM_IR_InspectionRecords.IsPublished)
                {
                    sequentialInspection.DisableCamera();
                }
                else if (secondarySystem_SP_AController.sM_IR_InspectionRecords.NoPhotoAvailable != null && (bool)secondarySystem_SP_AController.sM_IR_InspectionRecords.NoPhotoAvailable)
                {
                    sequentialInspection.DisableCamera();
                }
                else if (secondarySystem_SP_AController.sM_IR_InspectionRecords.TaskMediaMapping != null && secondarySystem_SP_AController.sM_IR_InspectionRecords.TaskMediaMapping.Count() == 6)
                {
                    sequentialInspection.DisableCamera();
                }
                else
                {
                    sequentialInspection.EnableCamera();
                }
            }
        }


        /// <summary>
        /// Makes this screen's controller the one shared save logic sees as
        /// DataContainer.baseController.
        /// </summary>
        public override void OnScreenVisible()
        {
            if (this.secondarySystem_SP_AController == null)
            {
                this.secondarySystem_SP_AController = new SecondarySystem_SP_AController(this, inspectionRecordId, editType);
            }
            DataContainer.baseController = this.secondarySystem_SP_AController;
        }

        /// <summary>
        /// Intentionally empty; this screen takes no action for photo deletion or back presses.
        /// </summary>
        public override void DeletePhoto()
        {
        }

        public override void OnBackBtnClick()
        {
        }
    }
}
