/*
 * Shows the inspection records of one hull map or tank zone in a RecyclerView, where swiping a row
 * reveals Edit/View, multi-zone and multi-position buttons that open SequentialInspectionProcess
 * for that record. OnCreateView and OnResume load the record list from IRCommonDL and build a
 * fresh ZoneFragmentAdapter, and OnViewCreated attaches the swipe helper to the same RecyclerView.
 * A button press comes back to onSwipeButtonClick with the button's index constant. Before the
 * activity starts, that method writes the record's context into the static DataFlowClass and
 * BaseFragment fields. Deletions go from the adapter to Deleted_IR, which reloads the list and can
 * ask the host activity to rebuild its view pager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using SwipeMenuDemo.SwipeToMore;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Models;
using Android.App;
using Fragment = AndroidX.Fragment.App.Fragment;
using Android.Content;
using Sitemaster.Utility;
using Sitemaster.Constants;
using Android.OS;
using Sitemaster.Controllers;
using Sitemaster.Models.BusinessModel;
using Sitemaster.DataBase;

namespace Sitemaster.Droid.UI.Fragments
{
    /// <summary>
    /// Acts as the listener for three callbacks: underlay swipe buttons (onSwipeButtonClick),
    /// record deletion requested by the adapter (Deleted_IR) and the button of the error dialog
    /// (OnButtonClicked).
    /// </summary>
    public class ZoneFragment : Fragment, SwipeHelper.UnderlayButtonClickListener, DeleteIR_Interface, IDialogUpdate
    {
        /// <summary>
        /// Index values carried by the three underlay buttons and handed back as the index argument
        /// of onSwipeButtonClick: 0 multi-position edit, 1 multi-zone edit, 2 single edit or view.
        /// </summary>
        private const int SWIPE_MP_EDIT = 0;
        private const int SWIPE_MZ_EDIT = 1;
        internal const int SWIPE_EDIT = 2;
        private RecyclerView zone13LV;
        /// <summary>
        /// Current list of records shown; replaced by a new list on every reload, so the adapter
        /// and swipe helper hold whichever list they were given when created.
        /// </summary>
        private List<InspectionRecordBO> sM_IR_InspectionRecords;
        public bool isHull;
        public bool isTank;
        public bool IsSystemDeleted;
        public bool IsSystemCancelled;
        /// <summary>
        /// Set to true after a successful delete in Deleted_IR; never reset in this class.
        /// </summary>
        public bool IsRecordDeleted;
        private string tankName;
        HLVLLVDL hLVLLVDL;
        string edit_view;
        string m_Zone;
        string m_Pos;
        private int position;
        /// <summary>
        /// Parameterless constructor used when Android recreates the fragment; only the data-layer
        /// helpers are built here, and the other fields come back from Arguments in OnCreate.
        /// </summary>
        public ZoneFragment()
        {
            iRCommonDL = new IRCommonDL();
            hLVLLVDL = new HLVLLVDL();
        }
        private long _hullMapId;
        IRCommonDL iRCommonDL;
        ZoneFragmentAdapter zoneDataAdapter;
        HLV_LLVController hLV_LLVController;
        List<HLVLLVHullMapBO> systemHull;
        /// <summary>
        /// Stores the values in fields for immediate use and also copies the primitive ones into
        /// Arguments so they survive recreation; the controller and systemHull are not put in the
        /// bundle, so a recreated fragment has them null.
        /// </summary>
        public ZoneFragment(long HullMapId, bool _isHull, bool _isTank, bool _IsSystemDeleted, bool _IsSystemCancelled, string _tankName = "", HLV_LLVController _hLV_LLVController = null, List<HLVLLVHullMapBO> _systemHull = null)
        {
            _hullMapId = HullMapId;
            isHull = _isHull;
            isTank = _isTank;
            IsSystemDeleted = _IsSystemDeleted;
            IsSystemCancelled = _IsSystemCancelled;
            iRCommonDL = new IRCommonDL();
            hLVLLVDL = new HLVLLVDL();
            tankName = _tankName;
            hLV_LLVController = _hLV_LLVController;
            systemHull = _systemHull;
            // Key names written here must match the ones read back in OnCreate.
            var args = new Bundle();
            args.PutLong("HullMapId", HullMapId);
            args.PutBoolean("IsHull", _isHull);
            args.PutBoolean("IsTank", _isTank);
            args.PutBoolean("IsSystemDeleted", _IsSystemDeleted);
            args.PutBoolean("IsSystemCancelled", _IsSystemCancelled);
            args.PutString("TankName", _tankName);
            Arguments = args;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Reads Arguments only on recreation; on a first creation the fields were already set
            // by the parameterized constructor.
            if (savedInstanceState != null && Arguments != null)
            {
                _hullMapId = Arguments.GetLong("HullMapId");
                isHull = Arguments.GetBoolean("IsHull");
                isTank = Arguments.GetBoolean("IsTank");
                IsSystemDeleted = Arguments.GetBoolean("IsSystemDeleted");
                IsSystemCancelled = Arguments.GetBoolean("IsSystemCancelled");
                tankName = Arguments.GetString("TankName");
            }
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Swiping is only enabled for a system that is neither deleted nor cancelled, so those
            // records are read-only in this list.
            if (IsSystemDeleted == false && IsSystemCancelled == false)
            {
                SwipeListViewInitialize();
            }
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.TreeRowKit, container, false);
            // Initial load so the swipe helper attached in OnViewCreated has a list; OnResume
            // loads it again.
            sM_IR_InspectionRecords = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, _hullMapId, DataFlowClass.SystemId, true);

            zone13LV = view.FindViewById<RecyclerView>(Resource.Id.dataexportview);

            return view;
        }
        public override void OnResume()
        {
            base.OnResume();

            // Reloading on every resume picks up changes made in the edit activity started from
            // onSwipeButtonClick.
            sM_IR_InspectionRecords = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, _hullMapId, DataFlowClass.SystemId, true);

            // The final false argument and the flags are passed straight to the adapter; a new
            // adapter is made on each resume rather than updating the old one.
            zoneDataAdapter = new ZoneFragmentAdapter(sM_IR_InspectionRecords, Context, Activity, isHull, isTank, IsSystemDeleted, IsSystemCancelled, false);
            var mLayoutManager = new LinearLayoutManager(Activity);
            zone13LV.SetLayoutManager(mLayoutManager);
            zone13LV?.AddItemDecoration(new DividerItemDecoration(zone13LV.Context, DividerItemDecoration.Vertical));
            zone13LV.SetAdapter(zoneDataAdapter);
            // The adapter can only call back Deleted_IR when the system is active; otherwise
            // deleteIR stays unset.
            if (IsSystemDeleted == false && IsSystemCancelled == false)
            {
                zoneDataAdapter.deleteIR = this;
            }
        }
        public void SwipeListViewInitialize()
        {
            // Swipe to the left only (no drag); this fragment is the click listener, and the
            // helper gets the record list loaded in OnCreateView.
            SwipeHelperChild swipeHelper = new SwipeHelperChild(0, ItemTouchHelper.Left, Activity, zoneDataAdapter, zone13LV, this, sM_IR_InspectionRecords);
            swipeHelper.attachToRecyclerView(zone13LV);

        }

        /// <summary>
        /// Handles a tap on an underlay button: position is the row and index is one of the SWIPE_
        /// constants. The zone name is computed first, then the branch for the index sets shared
        /// static state and starts the edit activity with the edit mode string.
        /// </summary>
        public void onSwipeButtonClick(int position, int index)
        {
            var ZoneName = string.Empty;
            if (isHull)
            {
                ZoneName = hLVLLVDL.GetSystemPositionZoneName(sM_IR_InspectionRecords[position].SSISystemPositionId, sM_IR_InspectionRecords[position].HullMapId, sM_IR_InspectionRecords[position].TaskTypeCode.GetValueOrDefault());
                // For a name with a slash only the second segment is kept, e.g. "DECK/Z3" gives
                // "Z3" and "A/B/C" gives "B".
                if (ZoneName.Contains('/'))
                {
                    ZoneName = Enumerable.ToList(hLVLLVDL.GetSystemPositionZoneName(sM_IR_InspectionRecords[position].SSISystemPositionId, sM_IR_InspectionRecords[position].HullMapId, sM_IR_InspectionRecords[position].TaskTypeCode.GetValueOrDefault()).Split('/'))[1];
                }
            }
            else
            {
                // Non-hull rows (tanks) take the zone name from the tank lookup keyed by system
                // position and LLV image id, with null ids treated as 0.
                ZoneName = HLVLLVDL.GetSystemPositionTanksZoneNames(sM_IR_InspectionRecords[position].SSISystemPositionId.GetValueOrDefault(), sM_IR_InspectionRecords[position].IRLLVImageId.GetValueOrDefault());
                if (ZoneName.Contains("/"))
                {
                    ZoneName = Enumerable.ToList(HLVLLVDL.GetSystemPositionTanksZoneNames(sM_IR_InspectionRecords[position].SSISystemPositionId.GetValueOrDefault(), sM_IR_InspectionRecords[position].IRLLVImageId.GetValueOrDefault()).Split('/'))[1];
                }
            }

            // Single edit needs no grouping; the multi-zone and multi-position branches below also
            // require the matching grouping id to be non-null and non-zero, otherwise the tap does
            // nothing.
            if (index == SWIPE_EDIT)
            {
                if (sM_IR_InspectionRecords.Count != 0)
                {
                    ((InspectionRecordsActivity)Activity).isResumeFromEdit = true;

                    // A null task type code is stored as 0.
                    DataFlowClass.TaskTypeCode = sM_IR_InspectionRecords[position].TaskTypeCode != null ? sM_IR_InspectionRecords[position].TaskTypeCode : 0;
                    if (sM_IR_InspectionRecords[position].HullMapId != null && sM_IR_InspectionRecords[position].HullMapId != 0)
                    {
                        DataFlowClass.HullMapId = sM_IR_InspectionRecords[position].HullMapId;
                    }
                    // For tank records the IRLLVImageId overrides any HullMapId set just above,
                    // since this check runs second.
                    if (sM_IR_InspectionRecords[position].TankID != null && sM_IR_InspectionRecords[position].TankID != 0)
                    {
                        DataFlowClass.HullMapId = sM_IR_InspectionRecords[position].IRLLVImageId;
                    }

                    DataFlowClass.TypeOfEdit = "Edit";

                    // The IS_EDIT extra and DataFlowClass.TypeOfEdit carry the same mode string
                    // ("Edit", "MZoneEdit" or "MPosEdit").
                    var single_edit_1 = new Intent(Context, typeof(SequentialInspectionProcess));
                    single_edit_1.PutExtra(BELRANIXConstants.IS_HULL, isHull);
                    single_edit_1.PutExtra(BELRANIXConstants.IS_TANK, isTank);
                    single_edit_1.PutExtra(BELRANIXConstants.IS_OTHER_POSITION, false);
                    single_edit_1.PutExtra(BELRANIXConstants.INSPECTION_RECORD_KEY, sM_IR_InspectionRecords[position].InspectionRecordsID);
                    single_edit_1.PutExtra(BELRANIXConstants.IS_EDIT, "Edit");
                    single_edit_1.PutExtra(BELRANIXConstants.TANK_NAME, tankName);
                    single_edit_1.PutExtra("ZoneName", ZoneName);
                    // BaseFragment static flags are set for the activity being started; only this
                    // single-edit branch also clears isNonSpecCCS.
                    BaseFragment.isOtherPositions = false;
                    BaseFragment.isHull = isHull;
                    BaseFragment.isTank = isTank;
                    BaseFragment.isNonSpecCCS = false;
                    Context.StartActivity(single_edit_1);

                }
            }
            else if (index == SWIPE_MZ_EDIT)
            {
                // Multi-zone edit is offered only for records belonging to a zone group
                // (GroupingID non-zero).
                if (sM_IR_InspectionRecords[position].GroupingID != null && sM_IR_InspectionRecords[position].GroupingID != 0)
                {
                    if (sM_IR_InspectionRecords.Count != 0)
                    {
                        ((InspectionRecordsActivity)Activity).isResumeFromEdit = true;

                        DataFlowClass.TaskTypeCode = sM_IR_InspectionRecords[position].TaskTypeCode != null ? sM_IR_InspectionRecords[position].TaskTypeCode : 0;
                        if (sM_IR_InspectionRecords[position].HullMapId != null && sM_IR_InspectionRecords[position].HullMapId != 0)
                        {
                            DataFlowClass.HullMapId = sM_IR_InspectionRecords[position].HullMapId;
                        }
                        if (sM_IR_InspectionRecords[position].TankID != null && sM_IR_InspectionRecords[position].TankID != 0)
                        {
                            DataFlowClass.HullMapId = sM_IR_InspectionRecords[position].IRLLVImageId;
                        }
                        DataFlowClass.TypeOfEdit = "MZoneEdit";

                        Intent multi_ZoneEdit = new Intent(Context, typeof(SequentialInspectionProcess));
                        multi_ZoneEdit.PutExtra(BELRANIXConstants.IS_HULL, isHull);
                        multi_ZoneEdit.PutExtra(BELRANIXConstants.IS_TANK, isTank);
                        multi_ZoneEdit.PutExtra(BELRANIXConstants.IS_OTHER_POSITION, false);
                        multi_ZoneEdit.PutExtra(BELRANIXConstants.INSPECTION_RECORD_KEY, sM_IR_InspectionRecords[position].InspectionRecordsID);

                        multi_ZoneEdit.PutExtra(BELRANIXConstants.IS_EDIT, "MZoneEdit");
                        multi_ZoneEdit.PutExtra(BELRANIXConstants.TANK_NAME, tankName);
                        multi_ZoneEdit.PutExtra("ZoneName", ZoneName);
                        BaseFragment.isOtherPositions = false;
                        BaseFragment.isHull = isHull;
                        BaseFragment.isTank = isTank;
                        Context.StartActivity(multi_ZoneEdit);

                    }
                }
            }
            else if (index == SWIPE_MP_EDIT)
            {
                // Multi-position edit is offered only for records belonging to a position group
                // (MultiPosGroupingID non-zero).
                if (sM_IR_InspectionRecords[position].MultiPosGroupingID != null && sM_IR_InspectionRecords[position].MultiPosGroupingID != 0)
                {
                    if (sM_IR_InspectionRecords.Count != 0)
                    {
                        DataFlowClass.TypeOfEdit = "MPosEdit";

                        ((InspectionRecordsActivity)Activity).isResumeFromEdit = true;

                        DataFlowClass.TaskTypeCode = sM_IR_InspectionRecords[position].TaskTypeCode != null ? sM_IR_InspectionRecords[position].TaskTypeCode : 0;
                        if (sM_IR_InspectionRecords[position].HullMapId != null && sM_IR_InspectionRecords[position].HullMapId != 0)
                        {
                            DataFlowClass.HullMapId = sM_IR_InspectionRecords[position].HullMapId;
                        }
                        if (sM_IR_InspectionRecords[position].TankID != null && sM_IR_InspectionRecords[position].TankID != 0)
                        {
                            DataFlowClass.HullMapId = sM_IR_InspectionRecords[position].IRLLVImageId;
                        }

                        Intent multi_PosEdit = new Intent(Context, typeof(SequentialInspectionProcess));
                        multi_PosEdit.PutExtra(BELRANIXConstants.IS_HULL, isHull);
                        multi_PosEdit.PutExtra(BELRANIXConstants.IS_TANK, isTank);
                        multi_PosEdit.PutExtra(BELRANIXConstants.IS_OTHER_POSITION, false);
                        multi_PosEdit.PutExtra(BELRANIXConstants.INSPECTION_RECORD_KEY, sM_IR_InspectionRecords[position].InspectionRecordsID);
                        multi_PosEdit.PutExtra(BELRANIXConstants.IS_EDIT, "MPosEdit");
                        multi_PosEdit.PutExtra(BELRANIXConstants.TANK_NAME, tankName);
                        multi_PosEdit.PutExtra("ZoneName", ZoneName);
                        BaseFragment.isOtherPositions = false;
                        BaseFragment.isHull = isHull;
                        BaseFragment.isTank = isTank;
                        Context.StartActivity(multi_PosEdit);
                    }
                }
            }

        }
        /// <summary>
        /// Called by the adapter with the row to delete, or -1 when no row is involved. Rows are
        /// deleted only if IRCommonDL allows it; then the list and adapter are rebuilt. In every
        /// case the hull-map count is checked afterwards to see if the host's pages must be
        /// rebuilt.
        /// </summary>
        public void Deleted_IR(int indexes)
        {
            // Captured before any delete, so it reflects the hull maps the fragment was created
            // with.
            List<long> sharedHullMapIds = null;
            if (systemHull != null)
            {
                sharedHullMapIds = systemHull.Select(x => x.SharedHullMapId).ToList();
            }

            // -1 skips the delete and goes straight to the hull-map check below.
            if (indexes != -1)
            {
                var _SelectedCell = sM_IR_InspectionRecords[indexes].InspectionRecordsID;
                // Looks the record up again by InspectionRecordsID and takes the first match.
                var iRToBeDeleted = sM_IR_InspectionRecords.Where(inspectionRecord => inspectionRecord.InspectionRecordsID == _SelectedCell).FirstOrDefault();
                if (iRToBeDeleted == null)
                    return;
                // When deletion is refused, the record stays and an error dialog is shown instead.
                var r = iRCommonDL.checkIRcanbeDeleted(iRToBeDeleted);
                if (r)
                {
                    iRCommonDL.DeleteIR(iRToBeDeleted, 0);
                    // Reloads using the deleted record's ProjectId, and the new adapter gets this
                    // fragment as delete listener again.
                    sM_IR_InspectionRecords = IRCommonDL.GetLLVIRLog(iRToBeDeleted.ProjectId, _hullMapId, DataFlowClass.SystemId, true);
                    zoneDataAdapter = new ZoneFragmentAdapter(sM_IR_InspectionRecords, Context, Activity, isHull, isTank, IsSystemDeleted, IsSystemCancelled, false);
                    zoneDataAdapter.deleteIR = this;
                    zone13LV.SetAdapter(zoneDataAdapter);

                    IsRecordDeleted = true;
                }
                else
                {
                    // The dialog reports its button press to OnButtonClicked on this fragment.
                    var displayView = new DialogViews(Activity);
                    displayView.AddButtonClick(this);
                    displayView.ShowError(Utility.GetLocalizedString(Context, "IR_DELETE_ALERT_TITLE"), false);
                }
            }
            //get hull map details.
            if (hLV_LLVController != null)
            {
                // Present only when a controller was passed to the constructor.
                var hullMapDetails = hLV_LLVController.GetHullMapDetails(DataFlowClass.ProjectId, DataFlowClass.PositionId);

                // A change in count means the set of hull maps changed, e.g. systemHull held 3
                // entries and the lookup now returns 2, so the host activity rebuilds its view
                // pager; tanks never trigger this.
                if (isHull && hullMapDetails != null && sharedHullMapIds != null && hullMapDetails.Count != sharedHullMapIds.Count)
                {
                    //setup view pager in main activity.
                    ((InspectionRecordsActivity)Activity).SetupViewPager();
                }
            }
        }

        /// <summary>
        /// Clears the adapter's selected row (-1) and redraws the list after the delete-refused
        /// dialog is dismissed.
        /// </summary>
        public void OnButtonClicked(int type)
        {
            zoneDataAdapter.CurrentIndexPath = -1;
            zoneDataAdapter.NotifyDataSetChanged();
        }
        public void SetItemPosition(int position)
        {
            this.position = position;
        }
        /// <summary>
        /// Swipe helper that builds the three underlay buttons for each row from the record at that
        /// position.
        /// </summary>
        public class SwipeHelperChild : SwipeHelper
        {
            ZoneFragmentAdapter itemAdapter;
            RecyclerView itemsContainerRV;
            SwipeHelper.UnderlayButtonClickListener underlayButtonClickListener;
            Context context;
            List<InspectionRecordBO> sM_IR_InspectionRecords;
            string edit_view;
            string m_Zone;
            string m_Pos;
            public SwipeHelperChild(int dragDirs, int swipeDirs, Context context, ZoneFragmentAdapter itemAdapter, RecyclerView itemsContainerRV, SwipeHelper.UnderlayButtonClickListener underlayButtonClickListener, List<InspectionRecordBO> sM_IR_InspectionRecords) : base(dragDirs, swipeDirs, context)
            {
                this.itemAdapter = itemAdapter;
                this.itemsContainerRV = itemsContainerRV;
                this.underlayButtonClickListener = underlayButtonClickListener;
                this.sM_IR_InspectionRecords = sM_IR_InspectionRecords;
                this.context = context;
            }
            /// <summary>
            /// Always adds three buttons in the same order (edit or view, multi-zone,
            /// multi-position), so their indexes match the SWIPE_ constants handled in
            /// onSwipeButtonClick.
            /// </summary>
            public override void instantiateUnderlayButton(RecyclerView.ViewHolder viewHolder, List<SwipeHelper.UnderlayButton> underlayButtons, int position)
            {
                // Clears the shared multi-zone id selection whenever buttons are built for a row.
                DataFlowClass.MultiZoneIds = null;
                // Published records get a "view" label instead of "edit"; both use SWIPE_EDIT, and
                // the other two labels are the same in either case.
                if (sM_IR_InspectionRecords[position].IsPublished == true)
                {
                    edit_view = context.GetString(Resource.String.view);
                    m_Pos = context.GetString(Resource.String.menu_mpos);
                    m_Zone = context.GetString(Resource.String.menu_mzone);

                }
                else
                {
                    edit_view = context.GetString(Resource.String.edit);
                    m_Pos = context.GetString(Resource.String.menu_mpos);
                    m_Zone = context.GetString(Resource.String.menu_mzone);

                }

                // The four branches only change colors: the multi-zone button uses
                // splashscreen_color when GroupingID is set and colorLight otherwise, and the
                // multi-position button does the same for MultiPosGroupingID.
                if (sM_IR_InspectionRecords[position].MultiPosGroupingID != null && sM_IR_InspectionRecords[position].MultiPosGroupingID != 0)
                {
                    if (sM_IR_InspectionRecords[position].GroupingID != null && sM_IR_InspectionRecords[position].GroupingID != 0)
                    {
                        System.Console.WriteLine("Index is {0} BBB", position);
                        // Both group ids set: all three buttons use splashscreen_color.
                        underlayButtons.Add(new SwipeHelper.UnderlayButton(edit_view, Resource.Drawable.edit_svg, (int)Android.Graphics.Color.White, AndroidX.Core.Content.ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.splashscreen_color), underlayButtonClickListener, SWIPE_EDIT, true));
                        underlayButtons.Add(new SwipeHelper.UnderlayButton(m_Zone, Resource.Drawable.delete_icon, (int)Android.Graphics.Color.White, AndroidX.Core.Content.ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.splashscreen_color), underlayButtonClickListener, SWIPE_MZ_EDIT, true));
                        underlayButtons.Add(new SwipeHelper.UnderlayButton(m_Pos, Resource.Drawable.delete_icon, (int)Android.Graphics.Color.White, AndroidX.Core.Content.ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.splashscreen_color), underlayButtonClickListener, SWIPE_MP_EDIT, true));

                    }
                    else
                    {
                        System.Console.WriteLine("Index is {0} BGB", position);
                        underlayButtons.Add(new SwipeHelper.UnderlayButton(edit_view, Resource.Drawable.edit_svg, (int)Android.Graphics.Color.White, AndroidX.Core.Content.ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.splashscreen_color), underlayButtonClickListener, SWIPE_EDIT, true));
                        // No zone group, so the multi-zone button is drawn with colorLight;
                        // tapping it does nothing in onSwipeButtonClick.
                        underlayButtons.Add(new SwipeHelper.UnderlayButton(m_Zone, Resource.Drawable.delete_icon, (int)Android.Graphics.Color.White, AndroidX.Core.Content.ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.colorLight), underlayButtonClickListener, SWIPE_MZ_EDIT, true));
                        underlayButtons.Add(new SwipeHelper.UnderlayButton(m_Pos, Resource.Drawable.delete_icon, (int)Android.Graphics.Color.White, AndroidX.Core.Content.ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.splashscreen_color), underlayButtonClickListener, SWIPE_MP_EDIT, true));
                    }
                }
                else
                {
                    if (sM_IR_InspectionRecords[position].GroupingID != null && sM_IR_InspectionRecords[position].GroupingID != 0)
                    {
                        System.Console.WriteLine("Index is {0} GBB", position);
                        underlayButtons.Add(new SwipeHelper.UnderlayButton(edit_view, Resource.Drawable.edit_svg, (int)Android.Graphics.Color.White, AndroidX.Core.Content.ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.splashscreen_color), underlayButtonClickListener, SWIPE_EDIT, true));
                        underlayButtons.Add(new SwipeHelper.UnderlayButton(m_Zone, Resource.Drawable.delete_icon, (int)Android.Graphics.Color.White, AndroidX.Core.Content.ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.splashscreen_color), underlayButtonClickListener, SWIPE_MZ_EDIT, true));
                        // No position group, so the multi-position button is drawn with
                        // colorLight.
                        underlayButtons.Add(new SwipeHelper.UnderlayButton(m_Pos, Resource.Drawable.delete_icon, (int)Android.Graphics.Color.White, AndroidX.Core.Content.ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.colorLight), underlayButtonClickListener, SWIPE_MP_EDIT, true));
                    }
                    else
                    {

                        // Neither group id set: only the edit/view button keeps
                        // splashscreen_color.
                        System.Console.WriteLine("Index is {0} GGB", position);
                        underlayButtons.Add(new SwipeHelper.UnderlayButton(edit_view, Resource.Drawable.edit_svg, (int)Android.Graphics.Color.White, AndroidX.Core.Content.ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.splashscreen_color), underlayButtonClickListener, SWIPE_EDIT, true));
                        underlayButtons.Add(new SwipeHelper.UnderlayButton(m_Zone, Resource.Drawable.delete_icon, (int)Android.Graphics.Color.White, AndroidX.Core.Content.ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.colorLight), underlayButtonClickListener, SWIPE_MZ_EDIT, true));
                        underlayButtons.Add(new SwipeHelper.UnderlayButton(m_Pos, Resource.Drawable.delete_icon, (int)Android.Graphics.Color.White, AndroidX.Core.Content.ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.colorLight), underlayButtonClickListener, SWIPE_MP_EDIT, true));

                    }
                }
            }

        }
    }
}
