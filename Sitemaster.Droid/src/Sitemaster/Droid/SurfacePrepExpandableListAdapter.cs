/*
 * Supplies an ExpandableListView with one header per string in the given list and at most one
 * child per group, taken from the RowBase rows in childView. The constructor keeps the activity
 * and the SurfacePrepController and assigns that controller to the shared
 * DataContainer.baseController. GetGroupView draws each header: arrow and colour by expanded
 * state, the soft keyboard hidden on expand, and audio or media counts from the controller's
 * sM_IR_InspectionRecords for the "Notes" and "Photos" groups. GetChildView lets the group's
 * RowBase build its view and then update it with this adapter.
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
    [Activity(Label = "SurfacePrepExpandableListAdapter")]
    public class SurfacePrepExpandableListAdapter : BasExpandableAdapter
    {
        /// <summary>
        /// Provides the inflater for new headers and the window token used to hide the keyboard.
        /// </summary>
        public Activity activity;
        SurfacePrepController surfacePrepController;
        List<string> listGroupHeader;
        /// <summary>
        /// Row for each group, keyed by group position. It starts empty, and a group without an
        /// entry reports no children.
        /// </summary>
        Dictionary<int, RowBase> childView;

        public SurfacePrepExpandableListAdapter(Activity _activity, SurfacePrepController _surfacePrepController, List<string> _listGroupHeader)
        {
            activity = _activity;
            surfacePrepController = _surfacePrepController;
            // Overwrites a shared value, so the adapter built last decides it.
            DataContainer.baseController = surfacePrepController;
            listGroupHeader = _listGroupHeader;
            PrepareChildView();
        }

        void PrepareChildView()
        {
            childView = new Dictionary<int, RowBase>();
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // childPosition is unused. A group with no row makes the indexer throw
            // KeyNotFoundException.
            return childView[groupPosition];
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // A group counts a child only when childView has a row for it, so the list never asks
            // GetChildView for a missing key.
            return childView.ContainsKey(groupPosition) ? 1 : 0;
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

        /// <summary>
        /// Ids are positions, which move if the header list changes.
        /// </summary>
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

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                // A recycled header is reused without being reset, so every indicator below is set
                // on each call. A new one is inflated with a null root.
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.headerview, null);
            }

            TextView textViewHeader = (TextView)convertView.FindViewById(Resource.Id.tvHeading);
            string headerText = (string)GetGroup(groupPosition);
            textViewHeader.Text = headerText;

            RelativeLayout rlMainViewhead = convertView.FindViewById<RelativeLayout>(Resource.Id.rlMainView);
            ImageView ivExpand = (ImageView)convertView.FindViewById(Resource.Id.ivExpand);

            if (isExpanded)
            {
                ivExpand.SetBackgroundResource(Resource.Drawable.product_top_arrow);
                rlMainViewhead.SetBackgroundResource(Resource.Color.blue);

                // Expanding a group hides the soft keyboard, through the focused view's token when
                // there is one and otherwise the root view's token. NotAlways leaves a keyboard
                // shown with the forced flag in place.
                if (activity != null && activity.CurrentFocus != null)
                {
                    InputMethodManager inputMgr = (InputMethodManager)activity.GetSystemService(Android.App.Application.InputMethodService);
                    inputMgr.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);

                }
                else if (activity != null)
                {
                    InputMethodManager inputMgr = (InputMethodManager)activity.GetSystemService(Android.App.Application.InputMethodService);
                    // The ?. chain gives a null token when the window, decor view or root view is
                    // missing.
                    inputMgr.HideSoftInputFromWindow(activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                }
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

            // Exact match on the header text. For example, 4 audio records show "(4)", while a
            // missing record or no audio leaves the count blank.
            if (headerText == "Notes")
            {
                imgview.Visibility = ViewStates.Visible;
                imgview.SetImageResource(Resource.Drawable.accept_notes);
                txtAudioCount.Visibility = ViewStates.Visible;

                if (surfacePrepController.sM_IR_InspectionRecords != null && surfacePrepController.sM_IR_InspectionRecords.Audios != null && surfacePrepController.sM_IR_InspectionRecords.Audios.Count > 0)
                {
                    txtAudioCount.Text = "(" + surfacePrepController.sM_IR_InspectionRecords.Audios.Count.ToString() + ")";
                }
                else
                {
                    txtAudioCount.Text = "";
                }
            }
            else
            {
                // Invisible keeps the icon's space, while Gone takes the audio count out of the
                // layout.
                imgview.Visibility = ViewStates.Invisible;
                txtAudioCount.Visibility = ViewStates.Gone;
            }

            if (headerText == "Photos")
            {
                txtmedialinked.Visibility = ViewStates.Visible;
                txtImage.Visibility = ViewStates.Visible;

                // First match wins. No photo or no survey blanks the count and hides the label,
                // which returns only when NoSurvey is false and
                // DataContainer.isNotObserved_Ckd_Unckd is set.
                if (surfacePrepController.sM_IR_InspectionRecords.NoPhotoAvailable == true || surfacePrepController.sM_IR_InspectionRecords.NoSurvey)
                {
                    txtmedialinked.Visibility = ViewStates.Gone;
                    txtImage.Text = "";
                    if (!surfacePrepController.sM_IR_InspectionRecords.NoSurvey && DataContainer.isNotObserved_Ckd_Unckd)
                    {
                        txtmedialinked.Visibility = ViewStates.Visible;
                    }
                }
                else if (surfacePrepController.sM_IR_InspectionRecords.NoPhotoAvailable == false && DataContainer.isNotObserved_Ckd_Unckd)
                {
                    // Photos are expected and the not-observed flag is set, so the label shows and
                    // the count text is left as it was.
                    txtmedialinked.Visibility = ViewStates.Visible;
                }
                else if (surfacePrepController.sM_IR_InspectionRecords.TaskMediaMapping != null && surfacePrepController.sM_IR_InspectionRecords.TaskMediaMapping.Count > 0)
                {
                    // Example: 5 mappings with the record flags clear and the not-observed flag
                    // unset show "(5)" and hide the label.
                    txtImage.Text = "(" + surfacePrepController.sM_IR_InspectionRecords.TaskMediaMapping.Count.ToString() + ")";
                    txtmedialinked.Visibility = ViewStates.Gone;
                }
                else
                {
                    // No mappings: the count is blank and the label stays visible from the start
                    // of this block.
                    txtImage.Text = "";
                }
            }
            else
            {
                // Groups other than "Photos" hide both photo labels.
                txtmedialinked.Visibility = ViewStates.Gone;
                txtImage.Visibility = ViewStates.Invisible;
            }


            return convertView;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // Each group has a single row, so childPosition is ignored. The row builds its own
            // view in place of convertView, and UpDateView then receives this adapter.
            RowBase row = childView[groupPosition];
            convertView = row.GetView();
            row.UpDateView(this);

            return convertView;
        }
    }
}
