/*
 * Feeds an expandable list with one header per title in groupList and at most one child row per
 * group, taken from a map keyed by group position. Headers are inflated only when no recycled view
 * is given and are restyled on every call: the arrow and background follow the expanded state, and
 * the exact titles "Notes" and "Photos" add counts read from the controller's inspection record.
 * Child rows are prebuilt RowBase objects whose own views are returned and then passed this
 * adapter through UpDateView. The constructor creates the map empty, so a group has a child only
 * once a row is stored under its position.
 */
namespace Sitemaster.Droid
{
    using System;
    using System.Collections.Generic;
    using Android.App;
    using Android.Views;
    using Android.Widget;
    using Java.Lang;
    using Sitemaster.Controllers;
    using Sitemaster.Models;
    using Sitemaster.Models.BusinessModel;
    using Sitemaster.Droid.UI.Row;

    /// <summary>
    /// expandables list adapter.
    /// </summary>
    [Activity(Label = "SecondarySystem_SPAC_Adapter")]
    public class SecondarySystem_SPAC_Adapter : BasExpandableAdapter
    {
        public Activity activity;
        /// <summary>
        /// Keyed by group position, with at most one row per group; GetChildrenCount, GetChild and
        /// GetChildView all read it.
        /// </summary>
        private Dictionary<int, RowBase> childView;
        /// <summary>
        /// Holds the inspection record whose audio list, photo flag and task media mapping supply
        /// the header counts.
        /// </summary>
        private SecondarySystem_SP_AController sP_AController;
        /// <summary>
        /// Header titles in display order; a title's index is both its group position and its id.
        /// </summary>
        private List<string> groupList;

        /// <summary>
        /// The list is kept by reference, so later changes to the caller's list change GroupCount
        /// and the titles on the next redraw.
        /// </summary>
        public SecondarySystem_SPAC_Adapter(Activity _activity, SecondarySystem_SP_AController _sP_AController, List<string> groupList)
        {
            activity = _activity;
            sP_AController = _sP_AController;
            this.groupList = groupList;
            PrepareChildView();
        }

        void PrepareChildView()
        {
            childView = new Dictionary<int, RowBase>();
        }

        /// <summary>
        /// Throws KeyNotFoundException for any group with no stored row, and the map starts empty.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
           => childView[groupPosition];

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // Only the child position is used, so the single child of every group reports id 0.
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // With rows stored only at keys 0 and 2, for example, groups 0 and 2 report one child
            // and group 1 reports none.
            return childView.ContainsKey(groupPosition) ? 1 : 0;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return groupList[groupPosition];
        }

        public override int GroupCount
        {
            get { return groupList.Count; }
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        /// <summary>
        /// Ids are positions, which shift whenever groupList changes, so they are not declared
        /// stable.
        /// </summary>
        public override bool HasStableIds
        {
            get { return false; }
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            // A recycled header keeps whatever was set on it before, so each field below is set on
            // every branch to avoid showing an old value.
            if (convertView == null)
            {
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.inspection_result_row_layout, null);
            }

            TextView rowName = convertView.FindViewById<TextView>(Resource.Id.tvRowName);
            RelativeLayout rowLayout = convertView.FindViewById<RelativeLayout>(Resource.Id.RowLayout);
            ImageView ivExpandedState = convertView.FindViewById<ImageView>(Resource.Id.iv_row_expanded_state);
            ImageView ivNotes = convertView.FindViewById<ImageView>(Resource.Id.ivNotes);
             
            TextView Notescount = convertView.FindViewById<TextView>(Resource.Id.tvnotescount);
            TextView Photoscount = convertView.FindViewById<TextView>(Resource.Id.tvphotocount);
            TextView VoiceNoteTitle = convertView.FindViewById<TextView>(Resource.Id.tvVoiceNote);
            var rowTitle = (string)GetGroup(groupPosition);
            rowName.Text = rowTitle;
            // Expanded headers get an up arrow on orange, collapsed ones a down arrow on white.
            if (isExpanded)
            {
                ivExpandedState.SetBackgroundResource(Resource.Mipmap.up);
                rowLayout.SetBackgroundResource(Resource.Color.sm_orange);
            }
            else
            {
                ivExpandedState.SetBackgroundResource(Resource.Mipmap.down);
                rowLayout.SetBackgroundResource(Resource.Color.sm_white);
            }

            // The title is matched by exact text, so a group whose text differs from "Notes" gets
            // no icon or count.
            if (rowTitle == "Notes")
            {
                ivNotes.Visibility = ViewStates.Visible;
                ivNotes.SetImageResource(Resource.Mipmap.notes);
                Notescount.Visibility = ViewStates.Visible;
                // Null checks guard both the record and the audio list; with no audio the count
                // text is cleared so a recycled header does not show an old number.
                if (sP_AController.sM_IR_InspectionRecords != null && sP_AController.sM_IR_InspectionRecords.Audios != null && sP_AController.sM_IR_InspectionRecords.Audios.Count > 0)
                {
                    Notescount.Text = "(" + sP_AController.sM_IR_InspectionRecords.Audios.Count.ToString() + ")";
                }
                else
                {
                    // The notes count comes from recorded audio, so "(2)" means two audios.
                    Notescount.Text = "";
                }

            }
            else
            {
                // Invisible keeps the icon's space in the row, while Gone removes the count from
                // the layout.
                ivNotes.Visibility = ViewStates.Invisible;
                Notescount.Visibility = ViewStates.Gone;
            }

            // For a Photos header the prompt shows only while the record is not marked as having
            // no photo and no photo is mapped.
            if (rowTitle == "Photos")
            {
                VoiceNoteTitle.Visibility = ViewStates.Visible;
                Photoscount.Visibility = ViewStates.Visible;
                // Unlike the notes branch, this reads the record without a null check, so a Photos
                // header needs a loaded record.
                if (sP_AController.sM_IR_InspectionRecords.NoPhotoAvailable == true)
                {
                    // Marking the record as having no photo available hides both the prompt and
                    // the count.
                    VoiceNoteTitle.Visibility = ViewStates.Gone;
                    Photoscount.Text = string.Empty;

                }
                else
                {
                    VoiceNoteTitle.Visibility = ViewStates.Visible;
                    if (sP_AController.sM_IR_InspectionRecords.TaskMediaMapping !=null && sP_AController.sM_IR_InspectionRecords.TaskMediaMapping.Count > 0)
                    {
                        // Once any photo is mapped, the count such as "(1)" replaces the prompt,
                        // which is hidden.
                        Photoscount.Text = "(" + sP_AController.sM_IR_InspectionRecords.TaskMediaMapping.Count.ToString() + ")";
                        VoiceNoteTitle.Visibility = ViewStates.Gone;

                    }
                    else
                    {
                        // With no mapped photos the count is cleared and the prompt stays visible.
                        Photoscount.Text = "";
                    }
                }

            }
            else
            {
                // Other headers hide the prompt fully but only make the count invisible, leaving
                // its space in the row.
                VoiceNoteTitle.Visibility = ViewStates.Gone;
                Photoscount.Visibility = ViewStates.Invisible;
            }



            return convertView;
        }

        /// <summary>
        /// No key check here, so expanding a group with no stored row throws.
        /// </summary>
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {

            var childRow = childView[groupPosition];
            // The incoming convertView is discarded; each group always shows the same prebuilt row
            // view, so row views are not shared between groups.
            convertView = childRow.GetView();
            // UpDateView is called each time the child is displayed, after its view has been
            // fetched, and receives this adapter.
            childRow.UpDateView(this);
            return convertView;
        }
    }
}
