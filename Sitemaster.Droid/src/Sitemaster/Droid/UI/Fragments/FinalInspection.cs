/*
 * Shows one final inspection record as a pager of tabs with titles. Every tab row and the
 * page-change callback share one FinalInspectionController. That controller is created in OnCreate
 * or OnScreenVisible, whichever runs first, and is then reused. OnCreateView builds the tabs and
 * then puts back the controller's changed flag, so filling the tabs does not count as an edit.
 * Whenever the screen becomes visible or resumes, the header is refreshed and the camera is
 * switched on or off from the record's state. Saving builds both rework exception lists before the
 * controller validates and saves.
 */
using Android.OS;
using Android.Views;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Droid.Utils;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid.UI.Fragments
{
    /// <summary>
    /// Final inspection record: general, timelines, coating system, immersion and service time,
    /// assessment, notes and photo tabs over one FinalInspectionController; a rework record also
    /// gets the rework description tab.
    /// </summary>
    public class FinalInspection : BaseFragment, IUpdateScreen
    {
        /// <summary>
        /// Holds the record that every tab edits, so it must stay the same instance for as long as
        /// the tabs live.
        /// </summary>
        private FinalInspectionController finalInspectionController;
        private Android.App.Activity context;
        private long inspectionRecordId;
        private string editType = string.Empty;
        private TabLayout _IRTabLayout;
        private int _mPreviousPage;
        /// <summary>
        /// Filled only when the tab set is built. The mediator reads it by position, so entry i is
        /// the title of page i.
        /// </summary>
        private List<string> tabsTitles;

        public FinalInspection()
        {
        }

        public FinalInspection(Android.App.Activity _context, long _inspectionRecordId, string _editType)
        {
            context = _context;
            inspectionRecordId = _inspectionRecordId;
            editType = _editType;
            // This stays null when the host activity is not a SequentialInspectionProcess. In that
            // case the rework tab is never added and SetCameraStatus does nothing.
            sequentialInspection = _context as SequentialInspectionProcess;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // OnScreenVisible may already have created the controller, and replacing it would drop
            // any edits it holds.
            if (finalInspectionController == null)
            {
                finalInspectionController = new FinalInspectionController(this, inspectionRecordId, editType);
            }
            // Reset on every OnCreate. SetCameraStatus treats any value other than true as
            // unpublished.
            finalInspectionController.sM_IR_InspectionRecords.IsPublished = finalInspectionController.GetWorkStepEditStatus();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var finalView = inflater.Inflate(Resource.Layout.fragment_finalinspection, container, false);
            // Building the tabs is not an edit, so the changed flag is put back afterwards.
            var hasChangedFlag = finalInspectionController.GetHasChangedFromBaseController();
            // Both views must be found before InitializeViewPager, which attaches the adapter and
            // the mediator to them.
            _IRViewPager = finalView.FindViewById<ViewPager2>(Resource.Id.irViewPager);
            _IRTabLayout = finalView.FindViewById<TabLayout>(Resource.Id.tabLayout);
            InitializeViewPager();
            Intialise(finalView, finalInspectionController, context, editType);
            // Runs after both InitializeViewPager and Intialise, so any change either one flags
            // while building is undone.
            finalInspectionController.UpdateHasChanged(hasChangedFlag);
            SetCustomHeader(_IRTabLayout, context, finalInspectionController);
            return finalView;
        }

        /// <summary>
        /// The pager of the record's tabs, switched to a tab when its error is shown.
        /// </summary>
        public ViewPager2 GetViewPager()
        {
            return _IRViewPager;
        }

        public void UpdateCustomHeader()
        {
            SetCustomHeader(_IRTabLayout, context, finalInspectionController);
        }

        private void InitializeViewPager()
        {
            // A pager without an adapter gets the full tab set built. One that already has an
            // adapter is only refreshed, and its existing tabs and titles are kept.
            if (_IRViewPager.Adapter == null)
            {
                SetUpViewPager();
                // Keeps one page on each side of the current page created, next to the visible
                // one.
                _IRViewPager.OffscreenPageLimit = 1;
            }
            else
            {
                _IRViewPager.Adapter.NotifyDataSetChanged();
            }
            // The mediator must attach after the adapter is set, because TabLayoutMediator refuses
            // to attach to a ViewPager2 that has no adapter.
            new TabLayoutMediator(_IRTabLayout, _IRViewPager, new TabFullFilterConfigurationStrategy(Activity, tabsTitles.ToArray())).Attach();
            // A new callback is registered each time this runs. It is given the pager, the
            // adapter, the previous page index and the sequential process.
            _IRViewPager.RegisterOnPageChangeCallback(new AFP.OnPageChangeCallback(_IRViewPager, _mPreviousPage, sequentialInspection, _IRAdapter, context));
        }

        private void SetUpViewPager()
        {
            // Tab fragments belong to this fragment's child manager and to its view lifecycle, so
            // they live and die with this view.
            _IRAdapter = new AdapterClass(ChildFragmentManager, ViewLifecycleOwner.Lifecycle);
            tabsTitles = new List<string>();
            AddTab(new RowGeneral(context, finalInspectionController), Resource.String.Tab_General);
            AddTab(new RowInspectionTimelines(context, finalInspectionController), Resource.String.Tab_Timelines);
            AddTab(new RowCoatingSystem(context, finalInspectionController), Resource.String.tab_coating_system);
            // Immersion applies to immersed positions; a record over several positions picks them.
            var actualImmersion = GetActualImmersion();
            // For example, a single non-immersed position gives no tab, while a record over two
            // positions always gets the tab. The order then runs General, Timelines, Coating,
            // Immersion, Assessment, Notes, Photos.
            if (actualImmersion[0].ConditionImmersed || finalInspectionController.sM_IR_InspectionRecords.MultiPositionList?.Count > 1)
            {
                AddTab(new RowImmersionAndServiceTime(context, finalInspectionController, actualImmersion), Resource.String.tab_immersion_service_time);
            }
            AddTab(new RowAssessment(context, finalInspectionController), Resource.String.assessment);
            // With this tab the count becomes 7, or 8 when the immersion tab is also present. It
            // always sits just before Notes.
            if (sequentialInspection != null && sequentialInspection._mIsRework)
            {
                AddTab(new RowReworkFI(context, finalInspectionController), Resource.String.tab_rework);
            }
            AddTab(new RowNotesAudio(context, finalInspectionController), Resource.String.Tab_Notes);
            AddTab(new RowPhotos(context, finalInspectionController, this), Resource.String.Tab_Photos);
            // Assigned only after every tab is added, so the pager's first count already includes
            // all pages.
            _IRViewPager.Adapter = _IRAdapter;
            _IRAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Fragments and titles go in together, since the mediator names tabs by position.
        /// </summary>
        private void AddTab(AndroidX.Fragment.App.Fragment row, int titleId)
        {
            // The title is added first, so the last index is this tab's title and the adapter
            // stores it with the fragment.
            tabsTitles.Add(GetString(titleId));
            _IRAdapter.AddFragment(row, tabsTitles[tabsTitles.Count - 1]);
        }

        /// <summary>
        /// Immersion data of each position of the record: a stored multi-position record reads it
        /// from its group, otherwise it is worked out for the record's positions and zones.
        /// </summary>
        private List<ActualImmersionFI> GetActualImmersion()
        {
            var record = finalInspectionController.sM_IR_InspectionRecords;
            // A saved record has a non-zero id. One over two or more positions reads its stored
            // immersion by project and record id.
            if (record.InspectionRecordsID != 0 && record.MultiPositionList?.Count > 1)
            {
                return FIIRDL.RetrieveDataForActualImmersionMultiPosEdit(record.ProjectId, record.InspectionRecordsID);
            }
            // Zone ids come from the multizone list when it has entries, otherwise from the hull
            // map id as a single item, otherwise null. For example, zones 5 and 9 give [5, 9], and
            // no zones with hull map 3 gives [3].
            List<long> zones = record.MultizoneList?.Count > 0 ? record.MultizoneList.Select(zone => zone.ZoneId).ToList() : record.HullMapId.HasValue ? new List<long> { record.HullMapId.Value } : null;
            // A multi-position list with exactly one entry falls to this branch, and so does no
            // list at all. That case uses SSISystemPositionId, or 0 when it is unset.
            List<long> positions = record.MultiPositionList?.Count > 1 ? record.MultiPositionList.Select(position => position.IrSysPosId).ToList() : new List<long> { record.SSISystemPositionId.GetValueOrDefault() };
            // One request is made per position, and all requests share the same zone list and
            // record id. An unsaved record passes id 0.
            return FIIRDL.RetrieveDataForActualImmersion(positions.Select(position => new ActualImmersionFI { ProjectId = record.ProjectId, IRSysPosId = position, ZoneList = zones, inspectionRecordsId = record.InspectionRecordsID }).ToList());
        }

        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            // Only showing the screen refreshes anything. Hiding it leaves the camera and any
            // edits as they are.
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
            if (finalInspectionController == null || sequentialInspection == null)
            {
                return;
            }
            // The checks run in order, so the count check in the sequential process runs only for
            // an unpublished record that allows photos. A null NoPhotoAvailable counts as allowing
            // photos.
            if (finalInspectionController.sM_IR_InspectionRecords.IsPublished != true
                && !finalInspectionController.sM_IR_InspectionRecords.NoPhotoAvailable.GetValueOrDefault(false)
                && sequentialInspection.EnableOrDisableCamerasBasedOnCount(finalInspectionController.sM_IR_InspectionRecords, finalInspectionController))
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
            // The header and the camera are refreshed on every resume, not only when the menu
            // visibility changes.
            SetCustomHeader(_IRTabLayout, context, finalInspectionController);
            SetCameraStatus();
        }

        /// <summary>
        /// A rework record is first checked against its stored rework steps and coating system.
        /// </summary>
        public override void ValidateSave()
        {
            if (finalInspectionController == null)
            {
                return;
            }
            // The two rework lists are built before ValidateAndSave runs.
            finalInspectionController.ReworkExceptionList();
            finalInspectionController.ReworkCoatingSystemExceptionList();
            finalInspectionController.ValidateAndSave();
        }

        public override void OnScreenVisible()
        {
            // The screen can be shown before OnCreate has run, so the controller is created here
            // in that case.
            if (finalInspectionController == null)
            {
                finalInspectionController = new FinalInspectionController(this, inspectionRecordId, editType);
            }
            // Publishes this record's controller as the app's current controller each time the
            // screen is shown.
            DataContainer.baseController = finalInspectionController;
        }

        public override void DeletePhoto()
        {
        }

        public override void OnBackBtnClick()
        {
        }
    }
}
