/*
 * Drives an Android ExpandableListView for the AFP screen. Group headers come from a list of
 * strings, and child rows come from RowBase objects stored per group position. The constructor
 * stores the activity, the AFPController and the headers, then publishes the controller through
 * the static DataContainer.baseController and creates an empty child map. GetGroupView styles each
 * header by its text and by counts read from the controller's sM_IR_InspectionRecords. Child
 * requests hand drawing over to the RowBase for that group.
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
using Android.Content.PM;
using Android.Support.V7.Widget;
using Android.Support.V7.App;
using Sitemaster.Models.BusinessModel;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Graphics;
using Android.Text;
using Android.Support.V4.App;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Expandable list for the AFP sections: four group headers, each with the one child row that
    /// childView holds for it, or none.
    /// </summary>
    public class AFPExpandableListAdapter : BasExpandableAdapter
    {
        /// <summary>
        /// Public, unlike the other fields; its LayoutInflater builds the group headers.
        /// </summary>
        public Activity activity;
        AFPController aFPController;
        List<string> listGroupHeader;
        /// <summary>
        /// Keyed by group position, with at most one row per key, so GetChildrenCount can answer 0
        /// or 1 from key presence alone.
        /// </summary>
        Dictionary<int, RowBase> childView;

        /// <summary>
        /// Private, so callers outside the class must supply the activity, controller and headers.
        /// </summary>
        private AFPExpandableListAdapter() { }
        public AFPExpandableListAdapter(Activity _activity, AFPController _aFPController, List<string> _listGroupHeader)
        {
            this.activity = _activity;
            this.aFPController = _aFPController;
            this.listGroupHeader = _listGroupHeader;
            // Static shared state: building any of these adapters overwrites it, so it refers to
            // this controller only until another adapter is constructed.
            DataContainer.baseController = (BaseController)aFPController;
            PrepareChildView();
        }

        private void PrepareChildView()
        {
            // Starts empty, so each group reports no children until childView gets an entry for
            // its position.
            childView = new Dictionary<int, RowBase>();
            
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // childPosition is ignored because a group holds a single row; a group with no entry
            // makes the dictionary indexer throw KeyNotFoundException.
            return this.childView[groupPosition];
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // Every group's single child gets id 0.
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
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
                // Fixed at four, so listGroupHeader needs at least four entries, or GetGroup
                // throws ArgumentOutOfRangeException.
                return 4;
            }
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override bool HasStableIds
        {
            get
            {
                // Ids are bare positions and are not tied to the content behind them.
                return false;
            }
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            // A header handed back for recycling is reused; only a null convertView triggers an
            // inflate.
            if (convertView == null)
            {
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.Expandablelistview_GroupHeader, null);
            }

            Android.Widget.TextView title_text = (Android.Widget.TextView)convertView.FindViewById(Resource.Id.tv_sidemenu_name);
            string grouphedername = (string)GetGroup(groupPosition);
            title_text.Text = grouphedername;
            RelativeLayout header_layout = convertView.FindViewById<RelativeLayout>(Resource.Id.tv_sidemenu_addbag_layout);
            ImageView header_img = (ImageView)convertView.FindViewById(Resource.Id.img_sidemenu);
            // Both branches set the arrow and the colour because a recycled header may still show
            // the other state.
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
            var txt_audioCount = convertView.FindViewById<TextView>(Resource.Id.txt_audioCount);
            var txt_separator_Images = convertView.FindViewById<TextView>(Resource.Id.txt_separator_Images);




            // Matching is by exact, case-sensitive header text, so renaming the string in
            // listGroupHeader drops this decoration.
            if (grouphedername == "Notes")
            {
                audioIcon.Visibility = ViewStates.Visible;
                audioIcon.SetImageResource(Resource.Drawable.mic);
                txt_audioCount.Visibility = ViewStates.Visible;
                // Example: three audios give "(3)". Null records, a null Audios list or an empty
                // list leave the count blank.
                if (aFPController.sM_IR_InspectionRecords != null && aFPController.sM_IR_InspectionRecords.Audios != null && aFPController.sM_IR_InspectionRecords.Audios.Count > 0)
                {
                    txt_audioCount.Text = "(" + aFPController.sM_IR_InspectionRecords.Audios.Count + ")";
                }
                else {
                    txt_audioCount.Text = "";
                }
            }
            else
            {
                // Invisible keeps the icon's space in the row; Gone removes the count completely.
                audioIcon.Visibility = ViewStates.Invisible;
                txt_audioCount.Visibility = ViewStates.Gone;
            }
            if (grouphedername == "Photos")
            {
                txt_separator_Images.Visibility = ViewStates.Visible;
                txt_separator_Audios.Visibility = ViewStates.Visible;
                // Covers missing records, records with NoPhotoAvailable, and records with
                // NoSurvey. All three hide the image separator and blank the count text.
                if (aFPController.sM_IR_InspectionRecords == null || aFPController.sM_IR_InspectionRecords.NoPhotoAvailable == true || aFPController.sM_IR_InspectionRecords.NoSurvey)
                {
                    txt_separator_Images.Visibility = ViewStates.Gone;
                    txt_separator_Audios.Text = "";
                    // Exception: a record that has a survey but no photo shows the image separator
                    // again when DataContainer.isNotObserved_Ckd_Unckd is set.
                    if (aFPController.sM_IR_InspectionRecords != null && !aFPController.sM_IR_InspectionRecords.NoSurvey && DataContainer.isNotObserved_Ckd_Unckd)
                    {
                        txt_separator_Images.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    // NoPhotoAvailable is already false in this branch, so only the flag decides.
                    // When the flag is set, the count text keeps whatever the view already held.
                    if (aFPController.sM_IR_InspectionRecords.NoPhotoAvailable == false && DataContainer.isNotObserved_Ckd_Unckd)
                    {
                        txt_separator_Images.Visibility = ViewStates.Visible;
                    }
                    else if (aFPController.sM_IR_InspectionRecords.TaskMediaMapping != null && aFPController.sM_IR_InspectionRecords.TaskMediaMapping.Count > 0)
                    {
                        // Example: five TaskMediaMapping entries show "(5)" beside the header and
                        // hide the image separator.
                        txt_separator_Audios.Text = "(" + aFPController.sM_IR_InspectionRecords.TaskMediaMapping.Count + ")";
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
                // Resets both separators so that a recycled Photos header loses them.
                txt_separator_Images.Visibility = ViewStates.Gone;
                txt_separator_Audios.Visibility = ViewStates.Invisible;
            }

            return convertView;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // convertView is discarded in favour of the row's own view, and UpDateView receives
            // this adapter only after that view is taken.
            var row = childView[groupPosition];
            convertView = row.GetView();
            row.UpDateView(this);

            return convertView;
        }
    }
}
