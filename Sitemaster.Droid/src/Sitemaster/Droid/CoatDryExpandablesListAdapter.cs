/*
 * Backs an ExpandableListView with one header per string in the given list, where each group's
 * child is drawn by a RowBase kept in the childView dictionary. Construction stores the activity,
 * the headers and the CoatDryController, and assigns the controller to the shared
 * DataContainer.baseController. GetGroupView sets the expand arrow and header colour. For the
 * "Notes" and "Photos" groups it also shows audio and media counts from the controller's
 * sM_IR_InspectionRecords, and a missing record is handled in both groups. Every group claims one
 * child, so childView must hold a row for any group the list opens.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Sitemaster.Controllers;
using Android.Content.Res;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    [Activity(Label = "CoatDryExpandablesListAdapter")]
    public class CoatDryExpandablesListAdapter : BasExpandableAdapter
    {
        /// <summary>
        /// Used only for its layout inflater when a header view has to be created.
        /// </summary>
        public Activity activity;
        CoatDryController coatDryController;
        List<string> listGroupHeader;
        /// <summary>
        /// Rows keyed by group position, which PrepareChildView starts empty.
        /// </summary>
        Dictionary<int, RowBase> childView;

        public CoatDryExpandablesListAdapter(Activity _activity, CoatDryController _coatDryController, List<string> _listGroupHeader)
        {
            activity = _activity;
            listGroupHeader = _listGroupHeader;
            coatDryController = _coatDryController;
            // A shared value: the adapter constructed last decides what it holds.
            DataContainer.baseController = coatDryController;
            PrepareChildView();
        }

        void PrepareChildView()
        {
            childView = new Dictionary<int, RowBase>();
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // The indexer throws KeyNotFoundException when the group has no row, and childPosition
            // plays no part.
            return childView[groupPosition];
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        /// <summary>
        /// Reports one child for every group without checking childView. A row must therefore exist
        /// for each group before it is expanded, or the lookup in GetChildView throws.
        /// </summary>
        public override int GetChildrenCount(int groupPosition)
        {
            return 1;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return listGroupHeader[groupPosition];
        }

        public override int GroupCount
        {
            get
            {
                return listGroupHeader.Count;
            }
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override bool HasStableIds
        {
            // False because ids are positions, which change if the header list is reordered.
            get
            {
                return false;
            }
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            // A recycled header is reused as it is, so each indicator below is set again on every
            // call.
            if (convertView == null)
            {
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.headerview, null);
            }

            TextView textViewHeader = (TextView)convertView.FindViewById(Resource.Id.tvHeading);
            string headerText = (string)GetGroup(groupPosition);
            textViewHeader.Text = headerText;

            RelativeLayout rlMainViewhead = convertView.FindViewById<RelativeLayout>(Resource.Id.rlMainView);
            ImageView ivExpand = (ImageView)convertView.FindViewById(Resource.Id.ivExpand);

            // The arrow and background colour follow the expanded state. Opening a group here does
            // not touch the soft keyboard.
            if (isExpanded)
            {
                ivExpand.SetBackgroundResource(Resource.Drawable.product_top_arrow);
                rlMainViewhead.SetBackgroundResource(Resource.Color.blue);
            }
            else
            {
                ivExpand.SetBackgroundResource(Resource.Drawable.product_bottom_arrow);
                rlMainViewhead.SetBackgroundResource(Resource.Color.lightNavyblue);
            }

            ImageView imgview = (ImageView)convertView.FindViewById(Resource.Id.imgChecked);
            TextView txtAudioCount = convertView.FindViewById<TextView>(Resource.Id.txtAudioCount);
            TextView txtImage = convertView.FindViewById<TextView>(Resource.Id.txtImageCount);
            TextView txtmedialinked = convertView.FindViewById<TextView>(Resource.Id.txtMediaLinked);

            // Exact text match. For example, two audio records show "(2)", and a missing record or
            // list leaves the count empty.
            if (headerText == "Notes")
            {
                imgview.Visibility = ViewStates.Visible;
                imgview.SetImageResource(Resource.Drawable.accept_notes);
                txtAudioCount.Visibility = ViewStates.Visible;
                if (coatDryController.sM_IR_InspectionRecords != null && coatDryController.sM_IR_InspectionRecords.Audios != null && coatDryController.sM_IR_InspectionRecords.Audios.Count > 0)
                {
                    txtAudioCount.Text = "(" + coatDryController.sM_IR_InspectionRecords.Audios.Count.ToString() + ")";
                }
                else
                {
                    txtAudioCount.Text = "";
                }
            }
            else
            {
                // Invisible keeps the icon's space, while Gone removes the audio count from the
                // layout.
                imgview.Visibility = ViewStates.Invisible;
                txtAudioCount.Visibility = ViewStates.Gone;
            }

            if (headerText == "Photos")
            {
                // Both photo labels start visible, and the branches below hide or fill them.
                txtmedialinked.Visibility = ViewStates.Visible;
                txtImage.Visibility = ViewStates.Visible;

                // First match wins: no record, no photo or no survey, then the not-observed flag,
                // then the media count, e.g. 1 mapping shows "(1)".
                if (coatDryController.sM_IR_InspectionRecords == null || coatDryController.sM_IR_InspectionRecords.NoPhotoAvailable == true || coatDryController.sM_IR_InspectionRecords.NoSurvey)
                {
                    txtmedialinked.Visibility = ViewStates.Gone;
                    txtImage.Text = "";
                    // The null check covers the case where the first condition matched only
                    // because the record is missing. Otherwise, a record with no survey flag
                    // brings the label back when the not-observed flag is set.
                    if (coatDryController.sM_IR_InspectionRecords != null && !coatDryController.sM_IR_InspectionRecords.NoSurvey && DataContainer.isNotObserved_Ckd_Unckd)
                    {
                        txtmedialinked.Visibility = ViewStates.Visible;
                    }
                }
                else if (coatDryController.sM_IR_InspectionRecords.NoPhotoAvailable == false && DataContainer.isNotObserved_Ckd_Unckd)
                {
                    // Only the label is shown here, and the count text is left as it was.
                    txtmedialinked.Visibility = ViewStates.Visible;
                }
                else if (coatDryController.sM_IR_InspectionRecords.TaskMediaMapping != null && coatDryController.sM_IR_InspectionRecords.TaskMediaMapping.Count > 0)
                {
                    txtImage.Text = "(" + coatDryController.sM_IR_InspectionRecords.TaskMediaMapping.Count.ToString() + ")";
                    txtmedialinked.Visibility = ViewStates.Gone;
                }
                else
                {
                    // With no mappings the count is blank and the media-linked label stays visible
                    // from the start of this block.
                    txtImage.Text = "";
                }
            }
            else
            {
                // For every group other than "Photos", both photo labels are hidden.
                txtmedialinked.Visibility = ViewStates.Gone;
                txtImage.Visibility = ViewStates.Invisible;
            }

            return convertView;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // The row, not the list's recycled convertView, supplies the view, and UpDateView then
            // receives this adapter.
            RowBase row = childView[groupPosition];
            convertView = row.GetView();
            row.UpDateView(this);
            return convertView;
        }
    }
}
