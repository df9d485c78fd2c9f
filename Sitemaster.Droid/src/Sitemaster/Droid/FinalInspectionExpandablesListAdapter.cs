/*
 * Turns a list of group titles into an expandable list where every group has exactly one child, a
 * RowBase kept in a dictionary keyed by group position. Group headers are built from the title
 * strings, and extra icons and counters appear only for the exact titles "Notes" and "Photos".
 * Child views come from the stored RowBase, which is refreshed through UpDateView only while its
 * group is expanded. The constructor stores its arguments and creates an empty row dictionary.
 * Group rendering therefore works at once, while child lookups depend on rows being present in
 * that dictionary.
 */
namespace Sitemaster.Droid
{
    using System;
    using System.Collections.Generic;
    using Android.App;
    using Android.Views;
    using Android.Widget;
    using Java.Lang;
    using Models;
    using Models.BusinessModel;
    using UI.Row;
    using Controllers;

    /// <summary>
    /// expandables list adapter.
    /// </summary>
    [Activity(Label = "FinalInspectionExpandablesListAdapter")]
    public class FinalInspectionExpandablesListAdapter : BasExpandableAdapter
    {
        public Android.App.Activity _mActivity;        
        FinalInspectionController _mFinalInspectionController;
        private List<string> listGroupHeader;
        /// <summary>
        /// Child rows keyed by group position; both GetChild and GetChildView read from it.
        /// </summary>
        private Dictionary<int, RowBase> childView;
        private bool isReworkChecked;
        List<ActualImmersionFI> _mActualImmersionFI;
   
        ExpandableListView _mExpandableListView;

        public FinalInspectionExpandablesListAdapter(Android.App.Activity _activity, ExpandableListView expListView, FinalInspectionController _FinalInspectionController, List<string> _groupData, bool _isReworkChecked, List<ActualImmersionFI> _ActualImmersionFI)

        {
            _mActivity = _activity;
            _mFinalInspectionController = _FinalInspectionController;
            _mActualImmersionFI = _ActualImmersionFI;
            _mExpandableListView = expListView;
            listGroupHeader = _groupData;
            isReworkChecked = _isReworkChecked;
            PrepareChildView();            
        }

        void PrepareChildView()
        {
            childView = new Dictionary<int, RowBase>();
        }

        /// <summary>
        /// Looks up by group only and ignores childPosition; a group with no entry makes the
        /// dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
           => childView[groupPosition];

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // With one child per group this is always 0.
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // Each group holds a single child row, whose own view carries all of the group's
            // content.
            return 1;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return listGroupHeader[groupPosition];
        }

        public override int GroupCount
        {
            get { return listGroupHeader.Count; }
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override bool HasStableIds
        {
            // Ids are plain positions, which shift when the title list changes, so they are
            // reported as unstable.
            get { return false; }
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            // The list hands back recycled headers, so only the first use of a header inflates the
            // layout.
            if (convertView == null)
            {
                convertView = _mActivity.LayoutInflater.Inflate(Resource.Layout.inspection_result_row_layout, null);
            }
            var rowName = (TextView)convertView.FindViewById(Resource.Id.tvRowName);
            var rowTitle = (string)GetGroup(groupPosition);
            rowName.Text = rowTitle;
            var rowLayout = convertView.FindViewById<RelativeLayout>(Resource.Id.RowLayout);
            var ivExpandedState = (ImageView)convertView.FindViewById(Resource.Id.iv_row_expanded_state);

            // Expanded groups get the up arrow and an orange row; collapsed groups get the down
            // arrow and a white row.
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

            ImageView ivNotes = (ImageView)convertView.FindViewById(Resource.Id.ivNotes);
            TextView Notescount = convertView.FindViewById<TextView>(Resource.Id.tvnotescount);
            TextView Photoscount = convertView.FindViewById<TextView>(Resource.Id.tvphotocount);
            TextView VoiceNoteTitle = convertView.FindViewById<TextView>(Resource.Id.tvVoiceNote);

            // Titles are matched exactly, so any other spelling takes the else branch. Both
            // branches set every widget because a recycled header may still show another group's
            // state.
            if(rowTitle == "Notes")
            {
                ivNotes.Visibility = ViewStates.Visible;
                ivNotes.SetImageResource(Resource.Mipmap.notes);
                Notescount.Visibility = ViewStates.Visible;
            }
            else
            {
                // Invisible keeps the icon's space in the layout, while Gone removes the count
                // entirely.
                ivNotes.Visibility = ViewStates.Invisible;
                Notescount.Visibility = ViewStates.Gone;
            }


            // Only the "Photos" header shows the voice note title and the photo count.
            if (rowTitle == "Photos")
            {
                VoiceNoteTitle.Visibility = ViewStates.Visible;
                Photoscount.Visibility = ViewStates.Visible;
            }
            else
            {
                VoiceNoteTitle.Visibility = ViewStates.Gone;
                Photoscount.Visibility = ViewStates.Invisible;
            }


            return convertView;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // The stored row supplies its own view, so the recycled convertView from the list is
            // discarded.
            if (childView.ContainsKey(groupPosition))
            {
                var childRow = childView[groupPosition];
                convertView = childRow.GetView();
                // Rows are refreshed only while their group is open.
                if (_mExpandableListView.IsGroupExpanded(groupPosition))
                {
                    childRow.UpDateView(this);
                }
                return convertView;
            }

            // A group without a stored row yields no child view.
            return null;
        }
    }
}
