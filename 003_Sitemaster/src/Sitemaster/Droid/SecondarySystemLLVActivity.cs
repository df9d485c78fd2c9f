using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// The map of an other position or secondary system: a position without zones, so it shows
    /// the position's inspection records. A long press selects a record, which can be deleted
    /// after a confirmation.
    /// </summary>
    [Activity(Label = "SecondarySystemLLVActivity", Theme = "@style/PopMenuTheme", MainLauncher = false, ScreenOrientation = ScreenOrientation.Landscape)]
    public class SecondarySystemLLVActivity : BaseActivity, IUpdateScreen, DeleteIR_Interface
    {
        HLV_LLVController hLV_LLVController;
        IRCommonDL iRCommonDL;
        RecyclerView recordsView;
        Button deleteRecordButton;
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
            InitializeToolBar(systemPosition?.SystemName, Intent.GetStringExtra("SubHeader"));
        }

        protected override void OnResume()
        {
            base.OnResume();
            LoadRecords();
            InitializeReminderCount();
        }

        void LoadRecords()
        {
            OnSelectionOfInspectionRecord(false, null);
            List<InspectionRecordBO> records = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, 0, DataFlowClass.SystemId, true);
            recordsAdapter = new ZoneFragmentAdapter(records, this, this, false, false, systemPosition != null && systemPosition.IsDeleted, systemPosition != null && systemPosition.IsCancelled.GetValueOrDefault(), isOtherPosition);
            recordsAdapter.deleteIR = this;
            recordsView.SetAdapter(recordsAdapter);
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
