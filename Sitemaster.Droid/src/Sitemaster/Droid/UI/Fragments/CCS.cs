/*
 * Runs the CCS inspection screen as a fragment, showing an inspection record through five tabbed
 * child rows that all share one CCSController. OnCreate builds or reuses the controller and sets
 * the record's non-spec flag, its published state and its hull or tank image link. OnCreateView
 * then inflates the layout, wires the tab pager, fills the position header and restores the
 * record's changed flag. SetMenuVisibility and OnResume refresh the camera state on the host
 * SequentialInspectionProcess. A nested page callback calls OnScreenVisible on the fragment for
 * each newly reached page, hides the keyboard and removes the host's delete header.
 */
#nullable disable
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Google.Android.Material.Tabs;
using Java.Lang;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Interfaces;
using Sitemaster.Utility;
using System;

namespace Sitemaster.Droid.UI.Fragments
{
    /// <summary>
    /// Each member that touches the host activity goes through context or sequentialInspection, and
    /// both are set only by the three-argument constructor.
    /// </summary>
    public class CCS : BaseFragment, IUpdateScreen
    {
        /// <summary>
        /// The five row fragments all receive this one controller instance, and OnScreenVisible
        /// publishes it as DataContainer.baseController.
        /// </summary>
        private CCSController ccsController;
        private HLV_LLVController hLV_LLVController;
        private IRCommonController iRCommonController;
        /// <summary>
        /// This status is static, so it is shared by every CCS instance. OnCreate reads it only for
        /// non-spec CCS records.
        /// </summary>
        public static string NSPCCS_Status { get; set; } = "";
        private Activity context;
        private SequentialInspectionProcess sequentialInspection;
        public string[] tabTtiles;
        private string EditType = System.String.Empty;
        private long InspectionRecordId;
        private View ccsView;
        private TextView vesselPositionName;
        TabLayout _IRTabLayout;
        int _mPreviousPage;
        AndroidX.ViewPager2.Widget.ViewPager2 multiPositionViewPager;
        /// <summary>
        /// With this constructor, context and sequentialInspection stay null, InspectionRecordId
        /// stays 0 and EditType stays empty.
        /// </summary>
        public CCS()
        {
        }

        public CCS(Activity _context, long inspectionRecordId, string editType)
        {
            context = _context;
            InspectionRecordId = inspectionRecordId;
            EditType = editType;
            // The 'as' cast yields null when the activity is not a SequentialInspectionProcess.
            sequentialInspection = _context as SequentialInspectionProcess;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);



            // OnScreenVisible can create the controller before OnCreate runs, so an existing
            // instance is kept.
            if (ccsController == null)
            {
                ccsController = new CCSController(this, InspectionRecordId, EditType);
            }
            // The record's own flag is set here so that the branch below can read it from the
            // record.
            ccsController.sM_IR_InspectionRecords.NonSpecCCSFlag = isNonSpecCCS;
            hLV_LLVController = new HLV_LLVController(this);
            iRCommonController = new IRCommonController(this);

            // For a spec CCS the published state comes from the controller's work-step edit
            // status. For a non-spec CCS it is only ever switched to true, and otherwise keeps its
            // current value.
            if (!isNonSpecCCS)
            {
                ccsController.sM_IR_InspectionRecords.IsPublished = ccsController.GetWorkStepEditStatus();
            }
            else
            {
                // The comparison ignores case and surrounding spaces, so " published " becomes
                // "PUBLISHED" and matches.
                if (NSPCCS_Status.Trim().ToUpper() == "Published".Trim().ToUpper())
                {
                    ccsController.sM_IR_InspectionRecords.IsPublished = true;
                }
            }

            if (ccsController.sM_IR_InspectionRecords.NonSpecCCSFlag == true)
            {
                // DataFlowClass.HullMapId goes into IRLLVImageId for a tank and into HullMapId for
                // a hull, and the other link is cleared. When neither flag is set, the record is
                // left unchanged.
                if (isTank)
                {
                    ccsController.sM_IR_InspectionRecords.IRLLVImageId = DataFlowClass.HullMapId;
                    ccsController.sM_IR_InspectionRecords.HullMapId = null;
                }
                else if (isHull)
                {
                    ccsController.sM_IR_InspectionRecords.HullMapId = DataFlowClass.HullMapId;
                    ccsController.sM_IR_InspectionRecords.IRLLVImageId = null;
                    ccsController.sM_IR_InspectionRecords.TankID = 0;
                }
            }
            // Titles are looked up by position in TabFullFilterConfigurationStrategy, so this
            // order must match the order of AddFragment calls in SetUpViewPager.
            tabTtiles = new string[] { GetString(Resource.String.Tab_General), GetString(Resource.String.Tab_Timelines), GetString(Resource.String.Tab_Coating), GetString(Resource.String.Tab_Notes), GetString(Resource.String.Tab_Photos) };

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ccsView = inflater.Inflate(Resource.Layout.ccs_layout, container, false);
            // The changed flag is captured before setup and restored at the end, which undoes any
            // change to it made by Intialise or DisplayPictogram.
            var HasChangeStatus = ccsController.GetHasChangedFromBaseController();
            _IRViewPager = ccsView.FindViewById<AndroidX.ViewPager2.Widget.ViewPager2>(Resource.Id.irViewPager);
            _IRTabLayout = ccsView.FindViewById<TabLayout>(Resource.Id.tabLayout);
            InitializeViewPager();

            Intialise(ccsView, ccsController, context, EditType);
            DisplayPictogram();
            ccsController.UpdateHasChanged(HasChangeStatus);
            SetCustomHeader(_IRTabLayout, context, ccsController);
            return ccsView;
        }

        /// <summary>
        /// Any exception is swallowed, so a failed header refresh leaves the header as it was.
        /// </summary>
        public void UpdateCustomHeader()
        {
            try
            {
                
                SetCustomHeader(_IRTabLayout, context, ccsController);
            }
            catch (System.Exception)
            {
               
            }
        }

        public void InitializeViewPager()
        {
            // The adapter is built only on the first call, and later calls just refresh it. The
            // mediator is attached and a new callback registered on every call.
            if (_IRViewPager.Adapter == null)
            {
                SetUpViewPager(_IRViewPager);
               _IRViewPager.OffscreenPageLimit = 1;

            }
            else
            {
                _IRViewPager.Adapter.NotifyDataSetChanged();
            }
            new TabLayoutMediator(_IRTabLayout, _IRViewPager, new TabFullFilterConfigurationStrategy(Activity, tabTtiles)).Attach();
            // _mPreviousPage is an int, so it is passed by value. The callback counts pages with
            // its own copy, and this fragment's field does not follow page changes.
            OnPageChangeCallback onPageChangeCallback = new OnPageChangeCallback(_IRViewPager, _mPreviousPage, sequentialInspection, _IRAdapter,context);
            _IRViewPager.RegisterOnPageChangeCallback(onPageChangeCallback);
        }



        /// <summary>
        /// The pages are added in the order General, Timelines, Coating, Notes, Photos. RowPhotos
        /// also receives this fragment.
        /// </summary>
        public void SetUpViewPager(AndroidX.ViewPager2.Widget.ViewPager2 iR_ViewPager)
        {
            _IRAdapter = new AdapterClass(ChildFragmentManager, ViewLifecycleOwner.Lifecycle);
            _IRAdapter.AddFragment(new RowGeneral(context,ccsController), GetString(Resource.String.Tab_General));
            _IRAdapter.AddFragment(new RowInspectionTimelines(context,ccsController), GetString(Resource.String.Tab_Timelines));
            _IRAdapter.AddFragment(new RowCoatingDefects(context,ccsController), GetString(Resource.String.Tab_Coating));
            _IRAdapter.AddFragment(new RowNotesAudio(context,ccsController), GetString(Resource.String.Tab_Notes));
            _IRAdapter.AddFragment(new RowPhotos(context, ccsController,this), GetString(Resource.String.Tab_Photos));

            // The adapter is attached after all five pages are added, so the pager's first layout
            // already sees every page.
            iR_ViewPager.Adapter = _IRAdapter;
            _IRAdapter.NotifyDataSetChanged();
        }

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
                // A position outside tabTtiles throws, so the adapter must not hold more pages
                // than there are titles.
                tab.SetText(tabTtiles[position]);
            }
        }
        /// <summary>
        /// For a hull, a non-empty multizone list shows the multi-position pager with no name, and
        /// otherwise the plain position name is shown. For other positions, the label is the
        /// reference-code value plus the tank name, or the plain name for a non-spec non-tank
        /// record. Notes are appended in brackets, so value "A", tank "T1" and notes "N" give "A T1
        /// (N)". The label goes to the multi-position pager when zones exist, and to positionName
        /// otherwise.
        /// </summary>
        private void DisplayPictogram()
        {
            vesselPositionName = ccsView.FindViewById<TextView>(Resource.Id.positionName);
            multiPositionViewPager = ccsView.FindViewById<AndroidX.ViewPager2.Widget.ViewPager2>(Resource.Id.multiPositionViewPager);
            if (isHull)
            {
                if (ccsController.sM_IR_InspectionRecords.MultizoneList != null && ccsController.sM_IR_InspectionRecords.MultizoneList.Count > 0)
                {
                    multiPositionViewPager.Visibility = ViewStates.Visible;
                    if (multiPositionViewPager.Adapter == null)
                    {
                        SetUpMultiPositionViewPager(multiPositionViewPager, null);
                    }
                }
                else
                {
                    if (SequentialInspectionProcess.systemPositions != null && SequentialInspectionProcess.systemPositions.PositionName != null)
                    {
                        vesselPositionName.Text = SequentialInspectionProcess.systemPositions.PositionName;
                    }
                }
            }
            else
            {
                if (isOtherPositions && !isNonSpecCCS)
                {
                    // For other positions on a spec CCS, neither the name nor the pager is set.
                    return;
                }
                if (ccsController.sM_IR_InspectionRecords.MultizoneList.Count > 0)
                {
                    // When systemPositions or its PositionName is null, an empty name is passed to
                    // the pager.
                    string positionNameOnMultiPage = string.Empty;
                    if (SequentialInspectionProcess.systemPositions != null && SequentialInspectionProcess.systemPositions.PositionName != null)
                    {
                        if (isNonSpecCCS && !isTank)
                        {
                            positionNameOnMultiPage = SequentialInspectionProcess.systemPositions.PositionName;
                        }
                        else
                        {
                            positionNameOnMultiPage = hLV_LLVController.GetReferenceCodesId(SequentialInspectionProcess.systemPositions.Position).Value + " " + SequentialInspectionProcess.TankName;
                        }
                        if (!System.String.IsNullOrEmpty(SequentialInspectionProcess.systemPositions.Notes))
                        {
                            positionNameOnMultiPage = positionNameOnMultiPage + " (" + SequentialInspectionProcess.systemPositions.Notes + ")";
                        }
                    }
                    multiPositionViewPager.Visibility = ViewStates.Visible;
                    // The pager's adapter is built only once, so a later call does not replace the
                    // name it was given first.
                    if (multiPositionViewPager.Adapter == null)
                    {
                        SetUpMultiPositionViewPager(multiPositionViewPager, positionNameOnMultiPage);
                    }

                }
                else
                {
                    if (SequentialInspectionProcess.systemPositions != null && SequentialInspectionProcess.systemPositions.PositionName != null)
                    {
                        if (isNonSpecCCS && !isTank)
                        {
                            vesselPositionName.Text = SequentialInspectionProcess.systemPositions.PositionName;
                        }
                        else
                        {
                            vesselPositionName.Text = hLV_LLVController.GetReferenceCodesId(SequentialInspectionProcess.systemPositions.Position).Value + " " + SequentialInspectionProcess.TankName;
                        }
                        if (!System.String.IsNullOrEmpty(SequentialInspectionProcess.systemPositions.Notes))
                        {
                            vesselPositionName.Text = vesselPositionName.Text + " (" + SequentialInspectionProcess.systemPositions.Notes + ")";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Becoming visible refreshes the camera state and then discarded UI changes. Becoming
        /// hidden stops after the base call.
        /// </summary>
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            if (menuVisible)
            {
                SetCameraStatus();
            }
            else
            {
                return;
            }
            UpdateDiscardedUIChanges();
        }

        /// <summary>
        /// Published records always disable the camera. If NoPhotoAvailable is false or null, the
        /// host decides from photo counts, and if it is true the camera is disabled. When there is
        /// no controller, nothing happens.
        /// </summary>
        private void SetCameraStatus()
        {
            if (ccsController != null)
            {
                if (ccsController.sM_IR_InspectionRecords.IsPublished == true)
                {
                    sequentialInspection.DisableCamera();
                }
                else if (ccsController.sM_IR_InspectionRecords.NoPhotoAvailable == false || ccsController.sM_IR_InspectionRecords.NoPhotoAvailable == null)
                {
                    if (sequentialInspection.EnableOrDisableCamerasBasedOnCount(ccsController.sM_IR_InspectionRecords, ccsController))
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

        public override void OnResume()
        {
            base.OnResume();
            // The header and camera state are refreshed on each resume, because they may have
            // changed while another screen was in front.
            SetCustomHeader(_IRTabLayout, context, ccsController);
            SetCameraStatus();
        }


        /// <summary>
        /// This makes the controller current on DataContainer.baseController and reloads the
        /// record's task type code for the CCS inspection type.
        /// </summary>
        public override void OnScreenVisible()
        {
            if (ccsController == null)
            {
                ccsController = new CCSController(this, InspectionRecordId, EditType);
            }
            DataContainer.baseController = ccsController;
            if (!ccsController.sM_IR_InspectionRecords.Equals(0))
            {
                ccsController.sM_IR_InspectionRecords.TaskTypeCode = ccsController.iRCommonDL.GetTaskTypeCodesForInpsections(IRUtility.CCS);
            }
        }
        public override void ValidateSave()
        {
            // ValidateSave does nothing until a controller exists.
            if (ccsController == null) return;
            ccsController.ValidateAndSave();
        }

        /// <summary>
        /// There is no photo deletion or back-button handling on this screen, so both overrides are
        /// empty.
        /// </summary>
        public override void DeletePhoto()
        {
        }

        public override void OnBackBtnClick()
        {
        }

        /// <summary>
        /// A record that was never saved (ID 0) is reverted to a value copy of
        /// baseInspectionRecord, if there is one. A saved record is reloaded by ID instead. When
        /// EditType is empty, it is first derived from the record and then kept for later calls.
        /// </summary>
        public void UpdateInspectionRecordsOnClickOfDiscardButton()
        {
            if (ccsController.sM_IR_InspectionRecords.InspectionRecordsID == 0)
            {
                if (ccsController.baseInspectionRecord != null)
                {
                    ccsController.sM_IR_InspectionRecords = ccsController.baseInspectionRecord.copyByValue();
                }
            }
            else
            {
                if (EditType == System.String.Empty)
                {
                    EditType = SetEditType(ccsController.sM_IR_InspectionRecords);
                }
                ccsController.GetRecordDetail(ccsController.sM_IR_InspectionRecords.InspectionRecordsID, EditType);
            }
        }

        /// <summary>
        /// This callback keeps its own references, given to it by InitializeViewPager, and follows
        /// page changes without holding the fragment.
        /// </summary>
        public class OnPageChangeCallback : AndroidX.ViewPager2.Widget.ViewPager2.OnPageChangeCallback
        {
            private readonly Activity context;
            AndroidX.ViewPager2.Widget.ViewPager2 _IRViewPager;
            int _mPreviousPage;
            SequentialInspectionProcess sequentialInspection;
            protected AdapterClass _IRAdapter;
            public OnPageChangeCallback(AndroidX.ViewPager2.Widget.ViewPager2 _IRViewPager, int _mPreviousPage, SequentialInspectionProcess sequentialInspection, AdapterClass _IRAdapter, Activity context)
            {
                this.context = context;
                this._IRViewPager = _IRViewPager;
                this._mPreviousPage = _mPreviousPage;
                this.sequentialInspection = sequentialInspection;
                this._IRAdapter = _IRAdapter;
            }

            /// <summary>
            /// The page change is detected here, on scroll-state changes, not in OnPageSelected. On
            /// a new page it informs that page's fragment, hides the keyboard and removes the
            /// delete header. Any exception is swallowed, so the steps after a failing one are
            /// skipped.
            /// </summary>
            public override void OnPageScrollStateChanged(int state)
            {
                base.OnPageScrollStateChanged(state);
                int page = _IRViewPager.CurrentItem;
                try
                {
                    // The comparison uses the callback's own copy of the previous page. Starting
                    // from 0, scrolling to tab 2 stores 2 and signals page 2 once, and later state
                    // changes on the same page do nothing.
                    if (_mPreviousPage != page)
                    {
                        _mPreviousPage = page;
                        ((BaseFragment)_IRAdapter.CreateFragment(_mPreviousPage)).OnScreenVisible();

                    }
                    // The keyboard is hidden using the focused view's window token. With no
                    // focused view, the token comes from the root view of the window's decor view
                    // instead.
                    if (context != null && context.CurrentFocus != null)
                    {
                        var inputMethodManager = context.GetSystemService(Context.InputMethodService) as InputMethodManager;
                        if (inputMethodManager != null)
                            inputMethodManager.HideSoftInputFromWindow(context.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                    else if(context != null)
                    {
                        var inputMethodManager = context.GetSystemService(Context.InputMethodService) as InputMethodManager;
                        if (inputMethodManager != null)
                            inputMethodManager.HideSoftInputFromWindow(context.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                    sequentialInspection.RemoveDeleteHeader();
                }
                catch (System.Exception)
                {
                }
            }
            /// <summary>
            /// Selection is passed only to the base class, and page tracking happens in
            /// OnPageScrollStateChanged.
            /// </summary>
            public override void OnPageSelected(int position)
            {
                base.OnPageSelected(position);
            }
        }
    }
}
