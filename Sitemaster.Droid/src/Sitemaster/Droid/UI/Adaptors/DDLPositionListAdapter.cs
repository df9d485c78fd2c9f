/*
 * Lists every position of every site-spec positional group in the current project, and opens the
 * screen for a position when it is tapped. The constructor flattens the positions of all groups
 * into one list in group order. OnBindViewHolder fills each row and stores its index in the
 * holder. OnItemClick looks up the tapped position's group code and branches. A plain SPGHU
 * position opens LLVFlatBottomActivity. SPGCT, SPGCH and SPGBT tanks open a tank activity, but
 * only after the tank's LLV assignment is checked. Other-position and minor-system entries open
 * SecondarySystemLLVActivity. Before the group-specific screens start, the chosen ids are written
 * into DataFlowClass.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Controllers;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using Sitemaster.DataBase;
using Android.Content.Res;
using Sitemaster.Constants;
using Sitemaster.Droid.UI.Views;
using static AndroidX.RecyclerView.Widget.RecyclerView;
using SQLite;

namespace Sitemaster.Droid.UI.Adaptors
{
    public class DDLPositionListAdapter : RecyclerView.Adapter
    {

        Activity _mActivity;
        List<PositionsLLVBO> position;
        HLV_LLVController hlv_llvController;
        long PositionalGrpId;
        long CurrentSysPos;
        /// <summary>
        /// Flat list behind every row: index n is the n-th position across all groups, in the order
        /// the groups were returned.
        /// </summary>
        List<PositionsLLVBO> positionData = new List<PositionsLLVBO>();
        PopupWindow Popup;
        DDLPosHolder dDLPosHolder;
        static List<PositionalGroupTabsBO> positionalGroup;
        List<TankMapHLVBO> data;


        public override int ItemCount => positionData.Count;

        public DDLPositionListAdapter() { }

        public DDLPositionListAdapter(Activity _activity, HLV_LLVController _hlvllvController,
            long positionGrpId, long currentSysPos, PopupWindow popup = null)
        {
            _mActivity = _activity;
            hlv_llvController = _hlvllvController;
            PositionalGrpId = positionGrpId;
            CurrentSysPos = currentSysPos;
            Popup = popup;
            // Each group's positions are appended in turn. For groups G1 with 2 positions and G2
            // with 3, rows 0–1 are G1 and rows 2–4 are G2.
            positionalGroup = hlv_llvController.GetSitespecPosGroupNames(DataFlowClass.ProjectId);
            foreach (var grp in positionalGroup)
            {
                position = hlv_llvController.GetPositionsByGroupId(grp.PositionalGroup, DataFlowClass.ProjectId);
                foreach (var pos in position)
                {
                    positionData.Add(pos);
                }

            }
        }


        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            dDLPosHolder = holder as DDLPosHolder;
            dDLPosHolder.textView.Text = positionData[position].PositionName;
            // Stored so OnItemClick can find the data item for this holder.
            dDLPosHolder.position = position;
            dDLPosHolder.container.Tag = dDLPosHolder;
            // Any earlier handler is removed before adding, so a recycled row runs OnItemClick
            // once. The holder is put in Tag so the handler can read the current position.
            dDLPosHolder.container.Click -= OnItemClick;
            dDLPosHolder.container.Click += OnItemClick;

        }



        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View tankView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.DDLPositionListItem, parent, false);
            return new DDLPosHolder(tankView);
        }

        private void OnItemClick(object sender, EventArgs e)
        {
            // The index comes from the holder kept in the tapped view's Tag, so it matches the row
            // the view was last bound to.
            int position = ((DDLPosHolder)((View)sender).Tag).position;
            var selectedPosition = positionData[position];
            if (selectedPosition == null)
                return;
            long selectedPositionGroup = hlv_llvController.GetPositionalGroup(positionData[position].SystemPosId);
            // The group id is turned into its reference code, for example "SPGHU", and that code
            // decides which screen opens.
            string positionalGroupCode = RCDL.GetReferenceCodeObject(selectedPositionGroup).ReferenceCode;
            // Tapping the position already being shown skips every branch and only dismisses the
            // popup at the end.
            if (selectedPosition.SystemPosId != CurrentSysPos)
            {
                // Positions flagged neither as other positions nor as minor systems are routed by
                // group code. Flagged ones all go to the secondary-system screen below.
                if (!selectedPosition.IsOtherPosFlag && !selectedPosition.IsMinorSysFlag)
                {
                    if (positionalGroupCode == "SPGHU")
                    {
                        // The ids are written to DataFlowClass before the activity starts, as well
                        // as being passed in the intent extras.
                        DataFlowClass.PositionId = (long)selectedPosition.PositionId;
                        DataFlowClass.SystemId = selectedPosition.SystemPosId;
                        Intent intent = new Intent(_mActivity, typeof(LLVFlatBottomActivity));
                        intent.PutExtra("PositionalGroup", selectedPositionGroup);
                        intent.PutExtra("PositionalGroupCode", positionalGroupCode);
                        intent.PutExtra("ParentActivity", nameof(DDLPositionListAdapter));
                        _mActivity.StartActivity(intent);
                        return;
                    }
                    else if (positionalGroupCode == "SPGCT" || positionalGroupCode == "SPGCH" || positionalGroupCode == "SPGBT")
                    {
                        Intent intent;
                        // SPGBT opens the ballast tank screen; SPGCT and SPGCH share the
                        // flat-bottom tank screen.
                        if (positionalGroupCode.Equals("SPGBT"))
                        {
                            intent = new Intent(_mActivity, typeof(LLVBallastTankActivity));
                        }
                        else
                        {
                            intent = new Intent(_mActivity, typeof(LLVFlatBottomTankActivity));
                        }
                        TankPositionBO selectedTank = hlv_llvController.GetTankName(DataFlowClass.ProjectId, selectedPositionGroup, selectedPosition.SystemPosId);
                        data = hlv_llvController.GetTankMapHLV(DataFlowClass.ProjectId, selectedPositionGroup, null);
                        // A tap stops with an error dialog, and the popup closes, if any tank-map
                        // entry for the selected tank has no LLVId. When no entry matches the
                        // tank, navigation goes ahead.
                        foreach (TankMapHLVBO tankPos in data)
                        {
                            if (tankPos.TankId == selectedPosition.TankId)
                            {
                                if (!tankPos.LLVId.HasValue)
                                {
                                    DialogViews dialogView = new DialogViews(_mActivity);
                                    string errorMsg = Utility.GetLocalizedString(_mActivity, ResourceConstants.LLVPropertyMap_NotAssigned);
                                    dialogView.ShowError(errorMsg, false);
                                    Popup.Dismiss();
                                    return;
                                }
                            }
                        }
                        intent.PutExtra("PositionID", (long)selectedPosition.PositionId);
                        intent.PutExtra("SystemPositionID", selectedPosition.SystemPosId);
                        intent.PutExtra("PositionGroupID", selectedPositionGroup);
                        intent.PutExtra("TankName", selectedTank.TankName);
                        intent.PutExtra("IsAPT", selectedTank.IsAPT);                       
                        intent.PutExtra("PositionalGroupCode", positionalGroupCode);
                        intent.PutExtra("ParentActivity", nameof(DDLPositionListAdapter));
                        DataFlowClass.PositionId = (long)selectedPosition.PositionId;
                        DataFlowClass.SystemId = selectedPosition.SystemPosId;
                        DataFlowClass.TankId = selectedPosition.TankId;
                        _mActivity.StartActivity(intent);
                        return;
                    }
                    else
                    {
                        // Unflagged positions in any other group do nothing, and the popup stays
                        // open.
                        return;
                    }
                }
                else
                {
                    string SPHeader = string.Empty;
                    // Only reached when at least one flag is set. If both are set, the
                    // other-positions header wins.
                    if (selectedPosition.IsOtherPosFlag)
                        SPHeader = _mActivity.GetString(Resource.String.otherpositions);
                    else if (selectedPosition.IsMinorSysFlag)
                        SPHeader = _mActivity.GetString(Resource.String.minorsystem);
                    Intent intent = new Intent(_mActivity, typeof(SecondarySystemLLVActivity));
                    intent.PutExtra("SubHeader", SPHeader);
                    intent.PutExtra("PositionalGroupID", selectedPositionGroup);
                    // Sends 0 when PositionId has no value, whereas the (long) casts in the other
                    // branches need a value to be present.
                    intent.PutExtra("position", selectedPosition.PositionId.GetValueOrDefault());
                    intent.PutExtra(BELRANIXConstants.IR_SYS_POS_ID, selectedPosition.SystemPosId);
                    intent.PutExtra(BELRANIXConstants.IS_OTHER_POSITION, selectedPosition.IsOtherPosFlag);
                    intent.PutExtra("PositionalGroupCode", positionalGroupCode);
                    intent.PutExtra("ParentActivity", nameof(DDLPositionListAdapter));
                    _mActivity.StartActivity(intent);
                    return;
                }
            }
            // Only reached when the selected SystemPosId equals CurrentSysPos, because every other
            // path returns first.
            Popup.Dismiss();
        }

    }

    class DDLPosHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// Row index written by OnBindViewHolder and read back through the container's Tag when the
        /// row is tapped.
        /// </summary>
        public int position;
        public View container { get; set; }

        public TextView textView { get; set; }

        public DDLPosHolder(View convertView) : base(convertView)
        {
            container = convertView;

            textView = convertView?.FindViewById<TextView>(Resource.Id.textView);
        }
    }
}
