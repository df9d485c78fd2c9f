/*
 * Supplies the group headers and child rows of an ExpandableListView for the CCS screen, backed by
 * a CCSController. The constructor keeps the activity, headers and controller, makes the
 * controller the static DataContainer.baseController, and creates an empty map from group position
 * to RowBase. GetGroupView inflates or reuses the header view, sets its title and expanded
 * styling, then decorates the "Notes" and "Photos" headers using the controller's
 * sM_IR_InspectionRecords and DataContainer.isNotObserved_Ckd_Unckd. Child lookups go through the
 * map and let each RowBase provide and update its view.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Sitemaster.Controllers;
using Android.Views;
using Sitemaster.Utility;
using Android.Content;
using Android.Widget;
using Java.Lang;
using Sitemaster.Droid.UI.Row;
using Android.Support.V4.App;
using Android.Graphics.Drawables;
using Android.Util;
using Sitemaster.Models.BusinessModel;
using Java.IO;
using Android.Graphics;
using Android.Text;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Expandable list for the CCS sections: four group headers, each with the one child row that
    /// childView holds for it, or none.
    /// </summary>
    public class CCSExpandableListAdapter : BasExpandableAdapter
    {
        Activity activity;
        CCSController ccsController;
        List<string> listGroupHeader;
        /// <summary>
        /// One RowBase per group position at most, which is why the child count is either 0 or 1.
        /// </summary>
        Dictionary<int, RowBase> childView;

        public CCSExpandableListAdapter(Activity _activity, List<string> _listGroupHeader, CCSController _ccsController)
        {
            this.activity = _activity;
            this.listGroupHeader = _listGroupHeader;
            this.ccsController = _ccsController;
            // Overwrites a static field that every adapter of this kind sets, so the controller
            // found there belongs to whichever adapter was built last.
            DataContainer.baseController = (BaseController)ccsController;
            PrepareChildView();
        }

        /// <summary>
        /// Forwards straight to the base class, so refreshing behaves exactly as the base adapter
        /// defines.
        /// </summary>
        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
        }

        private void PrepareChildView()
        {
            // An empty map, so every group starts with no children.
            childView = new Dictionary<int, RowBase>();
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // Looks up by group only; a group without a row throws KeyNotFoundException.
            return this.childView[groupPosition];
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // Unique only within one group; the single child of each group gets 0.
            return childPosition;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {

            // The recycled convertView is not used. The row returns its own view, then UpDateView
            // is called with this adapter.
            var row = childView[groupPosition];
            convertView = row.GetView();
            row.UpDateView(this);

            return convertView;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // A group is expandable only when childView has a key for its position.
            return childView.ContainsKey(groupPosition) ? 1 : 0;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return this.listGroupHeader[groupPosition];
        }

        public override int GroupCount
        {
            get
            {
                // A constant four, independent of listGroupHeader, which must therefore hold at
                // least four strings for GetGroup to succeed.
                return 4;
            }
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;

        }
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {

            string grouphedername = (string)GetGroup(groupPosition);
            if (convertView == null)
            {
                // Only inflates when the list has no view to recycle.
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.Expandablelistview_GroupHeader, null);
            }

            Android.Widget.TextView title_text = (Android.Widget.TextView)convertView.FindViewById(Resource.Id.tv_sidemenu_name);
            title_text.Text = grouphedername;         
            RelativeLayout header_layout = convertView.FindViewById<RelativeLayout>(Resource.Id.tv_sidemenu_addbag_layout);
            ImageView header_img = (ImageView)convertView.FindViewById(Resource.Id.img_sidemenu);

            // Sets the arrow and background in both states, because a recycled header could still
            // carry the opposite ones.
            if (isExpanded == true)
            {
                header_img.SetBackgroundResource(Resource.Drawable.arrow_up_ios);
                header_layout.SetBackgroundResource(Resource.Color.CustomRed);
            }
            else
            {
                header_img.SetBackgroundResource(Resource.Drawable.arrow_down_ios);
                header_layout.SetBackgroundResource(Resource.Color.CustomMidBlue);
            }

            // The same four widgets are fetched for every group, so each branch below must set
            // their visibility again.
            var separator_Photo = convertView.FindViewById<TextView>(Resource.Id.txt_separator_Images);
            var txt_separator_Audios = convertView.FindViewById<TextView>(Resource.Id.txt_separator_Audios);
             var audioIcon = (ImageView)convertView.FindViewById(Resource.Id.icon_audio);
            var txt_audioCount = convertView.FindViewById<TextView>(Resource.Id.txt_audioCount);

            // Exact text comparison; a header spelled differently gets the plain layout.
            if (grouphedername == "Notes")
            {
                audioIcon.Visibility = ViewStates.Visible;
                audioIcon.SetImageResource(Resource.Drawable.mic);
                txt_audioCount.Visibility = ViewStates.Visible;
                // Example: two audios render "(2)". Null records, a null Audios list or an empty
                // list render an empty string.
                if (ccsController.sM_IR_InspectionRecords != null && ccsController.sM_IR_InspectionRecords.Audios != null && ccsController.sM_IR_InspectionRecords.Audios.Count > 0)
                {
                    txt_audioCount.Text = "(" + ccsController.sM_IR_InspectionRecords.Audios.Count + ")";
                }
                else
                {
                    txt_audioCount.Text = "";
                }
            }
            else
            {
                // The icon keeps its space while the count is collapsed.
                audioIcon.Visibility = ViewStates.Invisible;
                txt_audioCount.Visibility = ViewStates.Gone;
            }
            if (grouphedername == "Photos")
            {
                separator_Photo.Visibility = ViewStates.Visible;
                txt_separator_Audios.Visibility = ViewStates.Visible;
                // No records, no photo or no survey: the image separator is hidden and the count
                // text cleared.
                if (ccsController.sM_IR_InspectionRecords == null || ccsController.sM_IR_InspectionRecords.NoPhotoAvailable == true || ccsController.sM_IR_InspectionRecords.NoSurvey)
                {
                    separator_Photo.Visibility = ViewStates.Gone;
                    txt_separator_Audios.Text = "";

                    // A record with a survey, reached here only because it has no photo, brings
                    // the image separator back when DataContainer.isNotObserved_Ckd_Unckd is true.
                    if (ccsController.sM_IR_InspectionRecords != null && !ccsController.sM_IR_InspectionRecords.NoSurvey && DataContainer.isNotObserved_Ckd_Unckd)
                    {
                        separator_Photo.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    // NoPhotoAvailable cannot be true here, so this test reduces to the
                    // DataContainer flag.
                    if (ccsController.sM_IR_InspectionRecords.NoPhotoAvailable == false && DataContainer.isNotObserved_Ckd_Unckd)
                    {
                        separator_Photo.Visibility = ViewStates.Visible;
                    }
                    else if (ccsController.sM_IR_InspectionRecords.TaskMediaMapping != null && ccsController.sM_IR_InspectionRecords.TaskMediaMapping.Count > 0)
                    {
                        // Example: four TaskMediaMapping entries give "(4)" and collapse the image
                        // separator.
                        txt_separator_Audios.Text = "(" + ccsController.sM_IR_InspectionRecords.TaskMediaMapping.Count + ")";
                        separator_Photo.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        txt_separator_Audios.Text = "";
                    }


                }
            }
            else
            {
                // Non-Photos headers hide both separators, which clears any left from recycling.
                separator_Photo.Visibility = ViewStates.Gone;
                txt_separator_Audios.Visibility = ViewStates.Invisible;
            }

            return convertView;
        }

        public override bool HasStableIds
        {
            get
            {
                // Ids are positions, not content keys.
                return false;
            }
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }
        class ViewHolderItem : Java.Lang.Object
        {

        }
    }
}
