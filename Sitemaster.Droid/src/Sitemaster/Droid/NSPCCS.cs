using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Non-spec CCS: lists the CCS records on positions outside the site spec and adds such a
    /// position with its zone. A saved position opens a new CCS record on it; NSPCCSController
    /// holds the rules.
    /// </summary>
    [Activity(Label = "NSPCCS", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class NSPCCS : BaseActivity, IndexActivity.ItemClickListener
    {
        /// <summary>
        /// The record picked by a long click, or -1 when none is.
        /// </summary>
        public int selectedMiscIndex = -1;

        /// <summary>
        /// Set by a tap on a record; the tap opens the record only while it is set.
        /// </summary>
        public bool hasClicked;

        private NSPCCSController nSPCCSController;
        private RecyclerView nspccsListView;
        private List<MiscCCSListBO> miscCCSListBOs;
        private Spinner spinnerPositionalGroup, spinnerMainPosition, spinnerZone;
        private Button btnSaveNSPCCS, btnDeleteNSPCCS;
        private List<ReferenceCodesBO> positionalGroups, mainPositions, zones;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            nSPCCSController = new NSPCCSController(this);
            SetContentView(Resource.Layout.activity_nspccs);
            InitializeToolBar(GetString(Resource.String.NonSpecificCCS), null, false);
            nspccsListView = FindViewById<RecyclerView>(Resource.Id.nspccsListView);
            spinnerPositionalGroup = FindViewById<Spinner>(Resource.Id.spinnerPositionalGroup);
            spinnerMainPosition = FindViewById<Spinner>(Resource.Id.spinnerMainPosition);
            spinnerZone = FindViewById<Spinner>(Resource.Id.spinnerZone);
            btnSaveNSPCCS = FindViewById<Button>(Resource.Id.btnSaveNSPCCS);
            btnDeleteNSPCCS = FindViewById<Button>(Resource.Id.btnDeleteNSPCCS);

            positionalGroups = WithSelect(nSPCCSController.GetAllPositionalGroupDropdownDetails());
            spinnerPositionalGroup.Adapter = new SpinnerNSPCCSAdapter(positionalGroups, this);
            SetMainPositionsAndZones(0);
            spinnerPositionalGroup.ItemSelected += (sender, e) => SetMainPositionsAndZones(positionalGroups[e.Position].ReferenceCodeId);
            btnSaveNSPCCS.Click += BtnSaveNSPCCS_Click;
            btnDeleteNSPCCS.Click += BtnDeleteNSPCCS_Click;
        }

        protected override void OnResume()
        {
            base.OnResume();
            InitializeReminderCount();
            // Also on the way back from the record editor, which may have saved a record.
            LoadRecords();
        }

        public override void OnBackPress()
        {
            base.OnBackPress();
            Finish();
        }

        private void LoadRecords()
        {
            selectedMiscIndex = -1;
            btnDeleteNSPCCS.Visibility = ViewStates.Gone;
            miscCCSListBOs = nSPCCSController.GetNonSpecCCSRecordsByProjectId(DataFlowClass.ProjectId);
            nspccsListView.SetAdapter(new NSPCCSAdapter(this, miscCCSListBOs, this, nspccsListView));
        }

        /// <summary>
        /// The "Select" entry (id 0) goes first, so an untouched spinner means nothing chosen.
        /// </summary>
        private List<ReferenceCodesBO> WithSelect(List<ReferenceCodesBO> referenceCodes)
        {
            var list = new List<ReferenceCodesBO> { new ReferenceCodesBO { ReferenceCodeId = 0, Value = GetString(Resource.String.select) } };
            list.AddRange(referenceCodes ?? new List<ReferenceCodesBO>());
            return list;
        }

        /// <summary>
        /// Offers the main positions and the free zones of the chosen positional group.
        /// </summary>
        private void SetMainPositionsAndZones(long positionalGroupId)
        {
            var groupZones = positionalGroupId == 0 ? new List<ZoneBO>() : nSPCCSController.FilterZoneByPositionalGroup(positionalGroupId, DataFlowClass.ProjectId);
            mainPositions = WithSelect(positionalGroupId == 0 ? null : nSPCCSController.GetMainPositionDropDownDetailsByScopeId(DataFlowClass.ProjectId, positionalGroupId));
            zones = WithSelect(groupZones.Select(zone => new ReferenceCodesBO { ReferenceCodeId = zone.SharedHullMapID ?? zone.TankId, Value = zone.ZoneName }).ToList());
            spinnerMainPosition.Adapter = new SpinnerNSPCCSAdapter(mainPositions, this);
            spinnerZone.Adapter = new SpinnerNSPCCSAdapter(zones, this);
        }

        private void BtnSaveNSPCCS_Click(object sender, EventArgs e)
        {
            long positionalGroupId = positionalGroups[spinnerPositionalGroup.SelectedItemPosition].ReferenceCodeId;
            long positionId = mainPositions[spinnerMainPosition.SelectedItemPosition].ReferenceCodeId;
            long zoneId = zones[spinnerZone.SelectedItemPosition].ReferenceCodeId;
            var positionData = new SystemPositionsBO
            {
                ProjectId = DataFlowClass.ProjectId,
                PositionalGroup = positionalGroupId,
                Position = positionId,
                Zones = zoneId == 0 ? null : new List<long> { zoneId }
            };
            // Zones are only asked for when the group offers some.
            bool isZoneDisabled = zones.Count == 1;
            List<string> errors = nSPCCSController.SavePositionData(positionData, DataFlowClass.ProjectId, isZoneDisabled);
            if (errors.Count > 0)
            {
                new DialogViews(this).ShowError(Utility.GetLocalizedString(this, errors[0]), false);
                return;
            }
            // The position stays hidden until a record is saved on it, so a new CCS record on it
            // is opened next.
            DataFlowClass.SystemId = positionData.IrSysPosId;
            DataFlowClass.PositionId = positionId;
            DataFlowClass.HullMapId = zoneId;
            DataFlowClass.TankId = 0;
            DataFlowClass.TypeOfEdit = string.Empty;
            nSPCCSController.SetTaskTypeCode();
            OpenRecord(0, zoneId != 0, false, zoneId == 0, null);
        }

        private void BtnDeleteNSPCCS_Click(object sender, EventArgs e)
        {
            if (selectedMiscIndex == -1)
            {
                return;
            }
            var record = miscCCSListBOs[selectedMiscIndex];
            nSPCCSController.DeleteSystemPositionAndIr(DataFlowClass.ProjectId, record.SystemPositionId.GetValueOrDefault(), record.InspectionRecordsID);
            LoadRecords();
        }

        /// <summary>
        /// Called by the list when a record is picked (index) or let go (-1).
        /// </summary>
        public void SelectedData(int index, View selectedView)
        {
            selectedMiscIndex = index;
            btnDeleteNSPCCS.Visibility = index == -1 ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// A tapped record opens in the record editor.
        /// </summary>
        public void onRecyclerviewItemClick(View view, int position)
        {
            // The row keeps its index, so the list lets the record go when it is the one picked.
            view.Tag = position;
            if (!hasClicked || position < 0)
            {
                return;
            }
            hasClicked = false;
            var record = miscCCSListBOs[position];
            DataFlowClass.SystemId = record.SystemPositionId.GetValueOrDefault();
            DataFlowClass.TankId = record.IsTank ? record.TankId : 0;
            DataFlowClass.TypeOfEdit = "Edit";
            OpenRecord(record.InspectionRecordsID, record.IsHull, record.IsTank, record.IsOtherPosition, "Edit");
        }

        private void OpenRecord(long inspectionRecordId, bool isHull, bool isTank, bool isOtherPosition, string editType)
        {
            Intent intent = new Intent(this, typeof(SequentialInspectionProcess));
            intent.PutExtra(BELRANIXConstants.IS_HULL, isHull);
            intent.PutExtra(BELRANIXConstants.IS_TANK, isTank);
            intent.PutExtra(BELRANIXConstants.IS_OTHER_POSITION, isOtherPosition);
            intent.PutExtra(BELRANIXConstants.INSPECTION_RECORD_KEY, inspectionRecordId);
            intent.PutExtra(BELRANIXConstants.IS_NONSPECCS, true);
            if (editType != null)
            {
                intent.PutExtra(BELRANIXConstants.IS_EDIT, editType);
            }
            BaseFragment.isNonSpecCCS = true;
            BaseFragment.isHull = isHull;
            BaseFragment.isTank = isTank;
            BaseFragment.isOtherPositions = isOtherPosition;
            StartActivity(intent);
        }
    }
}
