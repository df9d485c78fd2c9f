/*
 * Hosts three tabs for one inspection record in a ViewPager2: general, notes and photos. All three
 * child rows share one SecondarySystem_FI_Controller. The record id, edit type and zone name are
 * saved in the instance state and read back on recreation. The camera button on a
 * SequentialInspectionProcess host follows the record's published flag, its NoPhotoAvailable flag
 * and its count of media mappings. When the screen becomes visible or is saved, the controller is
 * published as DataContainer.baseController. Saving first sets the FI task type code on the
 * record.
 */
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Droid.Utils;
using Sitemaster.Interfaces;
using Sitemaster.Utility;
using System.Linq;
using static Sitemaster.Droid.UI.Fragments.SecondarySystem_FI;

namespace Sitemaster.Droid.UI.Fragments
{
    public class SecondarySystem_FI : BaseFragment, IUpdateScreen
    {
        private TabLayout _IRTabLayout;
        private Activity activity;
        private SecondarySystem_FI_Controller secondarySystem_FI_Controller;
        public string[] tabsTitles;
        private string editType = string.Empty;

        private long inspectionRecordId;
        private string _mZoneName;

        public SecondarySystem_FI()
        {
        }

        /// <summary>
        /// Builds a controller at once. OnCreate later replaces it with one built from the same
        /// values.
        /// </summary>
        public SecondarySystem_FI(Activity _activity, long _inspectionRecordId, string _editType, string zoneName)
        {
            activity = _activity;
            inspectionRecordId = _inspectionRecordId;
            editType = _editType;
            _mZoneName = zoneName;
            secondarySystem_FI_Controller = new SecondarySystem_FI_Controller(this, inspectionRecordId, editType);
            // The pager shows the page before OnCreate runs, and showing it sets the camera.
            sequentialInspection = _activity as SequentialInspectionProcess;
        }

        /// <summary>
        /// After recreation through the parameterless constructor, the three values come back from
        /// the bundle. A missing record id reads as 0. The controller is rebuilt on every OnCreate,
        /// so the child rows created in OnCreateView receive this one.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (savedInstanceState != null)
            {
                inspectionRecordId = savedInstanceState.GetLong("inspectionRecordId");
                editType = savedInstanceState.GetString("editType", string.Empty);
                _mZoneName = savedInstanceState.GetString("zoneName");
            }
            if (activity == null)
            {
                activity = Activity;
            }
            secondarySystem_FI_Controller = new SecondarySystem_FI_Controller(this, inspectionRecordId, editType);
            // null when the host is not a SequentialInspectionProcess; the camera methods below
            // skip the camera in that case.
            sequentialInspection = activity as SequentialInspectionProcess;
        }

        /// <summary>
        /// These keys must match the ones read in OnCreate.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutLong("inspectionRecordId", inspectionRecordId);
            outState.PutString("editType", editType);
            outState.PutString("zoneName", _mZoneName);
        }

        /// <summary>
        /// The pager and its adapter are set up first, then the base initialisation and the header
        /// are built with the same controller.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_secondarysystem_fi, container, false);
            _IRViewPager = view.FindViewById<ViewPager2>(Resource.Id.viewpager);
            _IRTabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
            InitializeViewPager();
            Intialise(view, secondarySystem_FI_Controller, activity, editType);
            SetCustomHeader(_IRTabLayout, activity, secondarySystem_FI_Controller);
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            SetCustomHeader(_IRTabLayout, activity, secondarySystem_FI_Controller);
            EnableDisableCameraButton();
        }
        private void InitializeViewPager()
        {
            if (_IRViewPager.Adapter == null)
            {
                SetUpViewPager();
                // Keeps one page on each side of the current page alive.
                _IRViewPager.OffscreenPageLimit = 1;
            }
            else
            {
                _IRViewPager.Adapter.NotifyDataSetChanged();
            }
            // The titles must be in the same order as the AddFragment calls in SetUpViewPager.
            tabsTitles = new string[] { GetString(Resource.String.tab_title_generaltype1), GetString(Resource.String.tab_title_notes), GetString(Resource.String.tab_title_photo) };
            new TabLayoutMediator(_IRTabLayout, _IRViewPager, new TabFullFilterConfigurationStrategy(Activity, tabsTitles)).Attach();
            var pagecallback = new OnPageChangeCallback(this);
            _IRViewPager.RegisterOnPageChangeCallback(pagecallback);
        }

        private void SetUpViewPager()
        {
            // Uses ChildFragmentManager and the view lifecycle, so the pages are owned by this
            // fragment's view.
            _IRAdapter = new AdapterClass(ChildFragmentManager, ViewLifecycleOwner.Lifecycle);
            _IRAdapter.AddFragment(new RowSSFIGeneral(activity, secondarySystem_FI_Controller, _mZoneName), GetString(Resource.String.tab_title_generaltype1));
            _IRAdapter.AddFragment(new RowNotesAudio(activity, secondarySystem_FI_Controller), GetString(Resource.String.tab_title_notes));
            _IRAdapter.AddFragment(new RowSecsysPhotos(activity, secondarySystem_FI_Controller), GetString(Resource.String.tab_title_photo));
            _IRViewPager.Adapter = _IRAdapter;
            _IRAdapter.NotifyDataSetChanged();
        }
        /// <summary>
        /// Called on every scroll state change, so any swipe between tabs removes the host's delete
        /// header.
        /// </summary>
        public void iRViewPager_PageScrollStateChanged()
        {
            if (sequentialInspection != null)
            {
                sequentialInspection.RemoveDeleteHeader();
            }
        }
        public class OnPageChangeCallback : ViewPager2.OnPageChangeCallback
        {
            private SecondarySystem_FI context;
            public OnPageChangeCallback(SecondarySystem_FI context)
            {
                this.context = context;
            }
            public override void OnPageScrollStateChanged(int state)
            {
                base.OnPageScrollStateChanged(state);
                if (context != null)
                {
                    context.iRViewPager_PageScrollStateChanged();
                }
            }
            public override void OnPageSelected(int position)
            {
                base.OnPageSelected(position);
            }
        }

        public override void DeletePhoto()
        {

        }


        /// <summary>
        /// When the tab becomes visible, it refreshes the camera button and then calls
        /// UpdateDiscardedUIChanges. A hidden tab returns before either.
        /// </summary>
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            if (menuVisible)
            {
                EnableDisableCameraButton();
            }
            else
            {
                return;
            }
            UpdateDiscardedUIChanges();
        }

        /// <summary>
        /// Does nothing without both a controller and a SequentialInspectionProcess host. A
        /// published record or NoPhotoAvailable set to true disables the camera. Otherwise the
        /// camera is disabled at exactly 6 media mappings and enabled for any other count. For
        /// example, 5 mappings enable it and 6 disable it. A null mapping list gives null from
        /// Count(), which is not 6, so the camera is enabled. NoPhotoAvailable null and false lead
        /// to the same result.
        /// </summary>
        private void EnableDisableCameraButton()
        {
            if (secondarySystem_FI_Controller != null && sequentialInspection != null)
            {
                if (secondarySystem_FI_Controller.sM_IR_InspectionRecords.IsPublished)
                {
                    sequentialInspection.DisableCamera();
                }
                else
                {

                    if (secondarySystem_FI_Controller.sM_IR_InspectionRecords.NoPhotoAvailable != null)
                    {

                        if (secondarySystem_FI_Controller.sM_IR_InspectionRecords.NoPhotoAvailable == true)
                        {

                            sequentialInspection.DisableCamera();
                        }
                        else
                        {

                            if (secondarySystem_FI_Controller.sM_IR_InspectionRecords.TaskMediaMapping?.Count() == 6)
                            {

                                sequentialInspection.DisableCamera();
                            }
                            else
                            {

                                sequentialInspection.EnableCamera();
                            }
                        }

                    }
                    else
                    {

                        if (secondarySystem_FI_Controller.sM_IR_InspectionRecords.TaskMediaMapping?.Count() == 6)
                        {

                            sequentialInspection.DisableCamera();
                        }

                        else
                        {

                            sequentialInspection.EnableCamera();
                        }
                    }
                }
            }
        }

        public override void OnBackBtnClick()
        {
        }

        /// <summary>
        /// Creates the controller if needed and publishes it as DataContainer.baseController, where
        /// other screens read it, for example the user lookup in MediaUnlinkedFragment.DeletePhoto.
        /// </summary>
        public override void OnScreenVisible()
        {
            if (secondarySystem_FI_Controller == null)
            {
                secondarySystem_FI_Controller = new SecondarySystem_FI_Controller(this, inspectionRecordId, editType);
            }
            DataContainer.baseController = secondarySystem_FI_Controller;
        }
        public override void ValidateSave()
        {
            if (secondarySystem_FI_Controller == null)
            {
                secondarySystem_FI_Controller = new SecondarySystem_FI_Controller(this, inspectionRecordId, editType);
            }
            // The FI task type code is stored in DataFlowClass and set on the record before
            // ValidateAndSave runs.
            DataFlowClass.TaskTypeCode = secondarySystem_FI_Controller.iRCommonDL.GetTaskTypeCodesForInpsections(IRUtility.FI);
            DataContainer.baseController = secondarySystem_FI_Controller;
            secondarySystem_FI_Controller.sM_IR_InspectionRecords.TaskTypeCode = DataFlowClass.TaskTypeCode;
            secondarySystem_FI_Controller.ValidateAndSave();
        }
    }
}
