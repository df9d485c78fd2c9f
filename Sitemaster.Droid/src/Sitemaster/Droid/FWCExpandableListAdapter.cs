/*
 * Feeds an ExpandableListView for the FWC screen. Group headers come from a string list, and
 * children are RowBase rows held per group position. Unlike the AFP and CCS adapters, the group
 * count follows the header list, and every group claims exactly one child. Construction stores the
 * activity, headers and FWCController, makes the controller the static
 * DataContainer.baseController, and starts an empty row map. Headers are restyled on each call by
 * expanded state and by their text, with audio and media counts read from the controller's
 * sM_IR_InspectionRecords.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System.Collections.Generic;

namespace Sitemaster.Droid
{
    public class FWCExpandableListAdapter : BasExpandableAdapter
    {
        Activity activity;
        List<string> listGroupHeader;
        FWCController fwcController;
        /// <summary>
        /// Maps group position to that group's single row.
        /// </summary>
        Dictionary<int, RowBase> childView;
        public FWCExpandableListAdapter(Activity _activity,List<string> _listGroupHeader, FWCController _fwcController)
        {
            this.activity = _activity;
            this.fwcController = _fwcController;
            this.listGroupHeader = _listGroupHeader;
            // Static, shared by all such adapters; the last one constructed decides what
            // DataContainer.baseController holds.
            DataContainer.baseController = (BaseController)fwcController;
            PrepareChildView();
        }

        private void PrepareChildView()
        {
            // Created empty here.
            childView = new Dictionary<int, RowBase>();

        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // Uses the group position only. The key must exist, or the dictionary throws
            // KeyNotFoundException.
            return this.childView[groupPosition];
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // Takes the row's own view rather than reusing convertView, then passes this adapter
            // to UpDateView.
            var row = childView[groupPosition];
            convertView = row.GetView();
            row.UpDateView(this);

            return convertView;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // Returns one for every group without checking childView, so expanding a group expects
            // childView to hold a row for that position.
            return 1;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return this.listGroupHeader[groupPosition];
        }

        public override int GroupCount
        {
            get
            {
                // Follows listGroupHeader, so the header list alone decides how many groups
                // appear.
                return this.listGroupHeader.Count;
            }
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            var grouphedername = (string)GetGroup(groupPosition);
            if (convertView == null)
            {
                // Inflates only when there is no recycled header to reuse.
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.Expandablelistview_GroupHeader, null);
            }

            var title_text = (Android.Widget.TextView)convertView.FindViewById(Resource.Id.tv_sidemenu_name);
            title_text.Text = grouphedername;
            RelativeLayout header_layout = convertView.FindViewById<RelativeLayout>(Resource.Id.tv_sidemenu_addbag_layout);
            ImageView header_img = (ImageView)convertView.FindViewById(Resource.Id.img_sidemenu);
            // Sets both the arrow and the colour on every call so that recycled headers match
            // their current state.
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
            var audioIcon = (ImageView)convertView.FindViewById(Resource.Id.icon_audio);
            var txt_separator_Audios = convertView.FindViewById<TextView>(Resource.Id.txt_separator_Audios);
            var txt_separator_Images = convertView.FindViewById<TextView>(Resource.Id.txt_separator_Images);

            var txt_audioCount = convertView.FindViewById<TextView>(Resource.Id.txt_audioCount);

            // Case-sensitive match on the header text.
            if (grouphedername == "Notes")
            {
                audioIcon.Visibility = ViewStates.Visible;
                audioIcon.SetImageResource(Resource.Drawable.mic);
                txt_audioCount.Visibility = ViewStates.Visible;
                // Example: one audio gives "(1)"; missing records or an empty Audios list show
                // nothing.
                if (fwcController.sM_IR_InspectionRecords != null && fwcController.sM_IR_InspectionRecords.Audios != null && fwcController.sM_IR_InspectionRecords.Audios.Count > 0)
                {
                    txt_audioCount.Text = "(" + fwcController.sM_IR_InspectionRecords.Audios.Count + ")";
                }
                else
                {
                    txt_audioCount.Text = "";
                }
            }
            else
            {
                // Invisible reserves the icon's width; Gone collapses the count.
                audioIcon.Visibility = ViewStates.Invisible;
                txt_audioCount.Visibility = ViewStates.Gone;
            }
            if (grouphedername == "Photos")
            {
                txt_separator_Images.Visibility = ViewStates.Visible;
                txt_separator_Audios.Visibility = ViewStates.Visible;
                // Absent records, NoPhotoAvailable or NoSurvey hide the image separator and empty
                // the count text.
                if (fwcController.sM_IR_InspectionRecords == null || fwcController.sM_IR_InspectionRecords.NoPhotoAvailable == true || fwcController.sM_IR_InspectionRecords.NoSurvey)
                {
                    txt_separator_Images.Visibility = ViewStates.Gone;
                    txt_separator_Audios.Text = "";
                    // Records that still have a survey show the image separator when
                    // DataContainer.isNotObserved_Ckd_Unckd is set.
                    if (fwcController.sM_IR_InspectionRecords != null && !fwcController.sM_IR_InspectionRecords.NoSurvey && DataContainer.isNotObserved_Ckd_Unckd)
                    {
                        txt_separator_Images.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    // Because NoPhotoAvailable is false throughout this branch, only the flag is
                    // really tested.
                    if (fwcController.sM_IR_InspectionRecords.NoPhotoAvailable == false && DataContainer.isNotObserved_Ckd_Unckd)
                    {
                        txt_separator_Images.Visibility = ViewStates.Visible;
                    }
                    else if (fwcController.sM_IR_InspectionRecords.TaskMediaMapping != null && fwcController.sM_IR_InspectionRecords.TaskMediaMapping.Count > 0)
                    {
                        // Prefixed with a space here. Example: six entries render " (6)" and hide
                        // the image separator.
                        txt_separator_Audios.Text = " (" + fwcController.sM_IR_InspectionRecords.TaskMediaMapping.Count + ")";
                        txt_separator_Images.Visibility = ViewStates.Gone;
                    }
                    else
                    {

                        txt_separator_Audios.Text = "";
                    }


                }
            }
            else
            {
                // Clears separators that a recycled Photos header might carry.
                txt_separator_Images.Visibility = ViewStates.Gone;
                txt_separator_Audios.Visibility = ViewStates.Invisible;
            }
            return convertView;
        }

        public override bool HasStableIds
        {
            get
            {
                return false;
            }
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {


            return true;

        }         
             

    }
}
