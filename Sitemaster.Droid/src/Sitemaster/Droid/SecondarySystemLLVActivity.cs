using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using SwipeMenuDemo.SwipeToMore;

namespace Sitemaster.Droid
{
    /// <summary>
    /// The map of an other position or secondary system: a position without zones, so it shows
    /// the position's inspection records. The create button offers the position's next task
    /// types (CreateInspectionActivity) and a row's swipe menu edits its record, as a zone's
    /// map and record list do. A long press selects a record, which can be deleted after a
    /// confirmation.
    /// </summary>
    [Activity(Label = "SecondarySystemLLVActivity", Theme = "@style/PopMenuTheme", MainLauncher = false, ScreenOrientation = ScreenOrientation.Landscape)]
    public class SecondarySystemLLVActivity : BaseActivity, IUpdateScreen, DeleteIR_Interface, SwipeHelper.UnderlayButtonClickListener
    {
        HLV_LLVController hLV_LLVController;
        IRCommonDL iRCommonDL;
        RecyclerView recordsView;
        Button deleteRecordButton;
        ImageButton createInspectionbtn;
        /// <summary>
        /// One list for the screen's life: the swipe menu keeps the list it was given.
        /// </summary>
        readonly List<InspectionRecordBO> records = new List<InspectionRecordBO>();
        ZoneFragmentAdapter recordsAdapter;
        ZoneFragmentAdapter selectedAdapter;
        SystemPositionsBO systemPosition;
        bool isOtherPosition;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_secondary_system_llv);
            hLV_LLVController = new HLV_LLVController(this);
            iRCommonDL = new IRCommonDL();
            isOtherPosition = Intent.GetBooleanExtra(BELRANIXConstants.IS_OTHER_POSITION, false);
            DataFlowClass.SystemId = Intent.GetLongExtra(BELRANIXConstants.IR_SYS_POS_ID, 0);
            systemPosition = hLV_LLVController.GetSystemPositionDetails(DataFlowClass.ProjectId, DataFlowClass.SystemId);
            recordsView = FindViewById<RecyclerView>(Resource.Id.rvSecondarySystemRecords);
            recordsView.SetLayoutManager(new LinearLayoutManager(this));
            deleteRecordButton = FindViewById<Button>(Resource.Id.btnDeleteRecord);
            deleteRecordButton.Click += DeleteRecordButton_Click;
            createInspectionbtn = FindViewById<ImageButton>(Resource.Id.createInspectionbtn);
            createInspectionbtn.Click += CreateInspectionbtn_Click;
            // Records of a deleted or cancelled system are read-only, as on a zone's record list.
            if (systemPosition == null || (!systemPosition.IsDeleted && !systemPosition.IsCancelled.GetValueOrDefault()))
            {
                new ZoneFragment.SwipeHelperChild(0, ItemTouchHelper.Left, this, null, recordsView, this, records).attachToRecyclerView(recordsView);
            }
            InitializeToolBar(systemPosition?.SystemName, Intent.GetStringExtra("SubHeader"));
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Screens opened from here set the position of their own.
            DataFlowClass.SystemId = Intent.GetLongExtra(BELRANIXConstants.IR_SYS_POS_ID, 0);
            LoadRecords();
            InitializeReminderCount();
        }

        void LoadRecords()
        {
            OnSelectionOfInspectionRecord(false, null);
            records.Clear();
            records.AddRange(IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, 0, DataFlowClass.SystemId, true));
            recordsAdapter = new ZoneFragmentAdapter(records, this, this, false, false, systemPosition != null && systemPosition.IsDeleted, systemPosition != null && systemPosition.IsCancelled.GetValueOrDefault(), isOtherPosition);
            recordsAdapter.deleteIR = this;
            recordsView.SetAdapter(recordsAdapter);
        }

        /// <summary>
        /// Offers the task types that may follow on the position, once the phases before
        /// the inspections are done.
        /// </summary>
        void CreateInspectionbtn_Click(object sender, System.EventArgs e)
        {
            if (!HLV_LLVController.GetInspectionStatus(DataFlowClass.ProjectId))
            {
                new DialogViews(this).ShowError(Utility.GetLocalizedString(this, "IncompletePreceedingSubPh"), false);
                return;
            }
            // An other position's records are stored with no map id (null, as
            // IRCommonDL.AddPendingDetailsInIR stores them); a new one starts so too, as the
            // previous step's times are matched on it.
            DataFlowClass.HullMapId = isOtherPosition ? null : 0;
            DataFlowClass.TankId = 0;
            // An other position's next steps come from its work steps, as its list took them.
            DataFlowClass.SelectedZones = isOtherPosition
                ? hLV_LLVController.GetSystemWorksteps(DataFlowClass.ProjectId, 0, DataFlowClass.SystemId).FirstOrDefault()?.NextInspectionSteps
                : hLV_LLVController.GetSecondaryPositions(DataFlowClass.ProjectId).Find(x => x.IrSysPosId == DataFlowClass.SystemId)?.NextInspectionSteps;
            var intent = new Intent(this, typeof(CreateInspectionActivity));
            intent.PutExtra(CreateInspectionActivity.SELECTED_ZONE, systemPosition?.SystemName);
            intent.PutExtra(BELRANIXConstants.IS_HULL, false);
            intent.PutExtra(BELRANIXConstants.IS_TANK, false);
            intent.PutExtra(BELRANIXConstants.IS_OTHER_POSITION, isOtherPosition);
            StartActivity(intent);
        }

        /// <summary>
        /// The edit button of a row's swipe menu opens its record in the editor.
        /// </summary>
        public void onSwipeButtonClick(int position, int index)
        {
            if (index != ZoneFragment.SWIPE_EDIT)
            {
                return;
            }
            var record = records[position];
            DataFlowClass.TaskTypeCode = record.TaskTypeCode ?? 0;
            DataFlowClass.HullMapId = 0;
            DataFlowClass.TankId = 0;
            DataFlowClass.TypeOfEdit = "Edit";
            var intent = new Intent(this, typeof(SequentialInspectionProcess));
            intent.PutExtra(BELRANIXConstants.IS_HULL, false);
            intent.PutExtra(BELRANIXConstants.IS_TANK, false);
            intent.PutExtra(BELRANIXConstants.IS_OTHER_POSITION, isOtherPosition);
            intent.PutExtra(BELRANIXConstants.INSPECTION_RECORD_KEY, record.InspectionRecordsID);
            intent.PutExtra(BELRANIXConstants.IS_EDIT, "Edit");
            intent.PutExtra("ZoneName", systemPosition?.SystemName);
            BaseFragment.isOtherPositions = isOtherPosition;
            BaseFragment.isHull = false;
            BaseFragment.isTank = false;
            BaseFragment.isNonSpecCCS = false;
            StartActivity(intent);
        }

        /// <summary>
        /// Called by the list when a record is selected (long press) or unselected; the delete
        /// button shows while one is selected.
        /// </summary>
        public void OnSelectionOfInspectionRecord(bool isSelected, ZoneFragmentAdapter adapter)
        {
            selectedAdapter = isSelected ? adapter : null;
            deleteRecordButton.Visibility = isSelected ? ViewStates.Visible : ViewStates.Gone;
        }

        void DeleteRecordButton_Click(object sender, System.EventArgs e)
        {
            var adapter = selectedAdapter;
            if (adapter == null)
            {
                return;
            }
            var builder = new AlertDialog.Builder(this);
            builder.SetMessage(GetString(Resource.String.delete_record_message));
            builder.SetPositiveButton(GetString(Resource.String.yes), (s, args) => adapter.DeletingIR());
            builder.SetNegativeButton(GetString(Resource.String.no), (s, args) => { });
            builder.Show();
        }

        /// <summary>
        /// Deletes the record at the index when the data layer allows it, else tells why not.
        /// </summary>
        public void Deleted_IR(int indexes)
        {
            if (indexes < 0)
            {
                return;
            }
            var record = recordsAdapter.sM_IR_InspectionRecords[indexes];
            if (iRCommonDL.checkIRcanbeDeleted(record))
            {
                iRCommonDL.DeleteIR(record, 0);
                LoadRecords();
            }
            else
            {
                new DialogViews(this).ShowError(Utility.GetLocalizedString(this, "IR_DELETE_ALERT_TITLE"), false);
            }
        }

        public override void OnBackPress()
        {
            if (selectedAdapter != null)
            {
                selectedAdapter.onBackBtnClick();
                OnSelectionOfInspectionRecord(false, null);
            }
            else
            {
                Finish();
            }
        }
    }
}
