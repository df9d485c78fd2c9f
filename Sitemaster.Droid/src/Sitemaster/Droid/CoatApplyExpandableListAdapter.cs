/*
 * Supplies an ExpandableListView with one header per string in the given list and at most one
 * child per group, drawn by a RowBase held in the childView dictionary. The constructor stores the
 * activity, the headers and the CoatApplyController, and assigns that controller to the shared
 * DataContainer.baseController. GetGroupView draws each header with its expand arrow and colour,
 * and hides the soft keyboard when a group opens. For the "Notes" and "Photos" groups it adds
 * audio and media counts read from the controller's sM_IR_InspectionRecords. GetChildView hands
 * each child slot to its RowBase, which builds and then refreshes its own view.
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
    [Activity(Label = "CoatApplyExpandableListAdapter")]
    public class CoatApplyExpandableListAdapter : BasExpandableAdapter
    {
        /// <summary>
        /// Supplies the layout inflater for new headers and the window tokens used to hide the soft
        /// keyboard.
        /// </summary>
        public Activity activity;
        CoatApplyController coatApplyController;
        List<string> listGroupHeader;
        /// <summary>
        /// Child rows keyed by group position. PrepareChildView starts the dictionary empty, and a
        /// group with no entry reports no children.
        /// </summary>
        Dictionary<int, RowBase> childView;

        public CoatApplyExpandableListAdapter(Activity _activity, CoatApplyController _coatApplyController, List<string> _listGroupHeader)
        {
            activity = _activity;
            listGroupHeader = _listGroupHeader;
            coatApplyController = _coatApplyController;
            // Overwrites a shared value, so the adapter constructed last decides what
            // DataContainer.baseController holds.
            DataContainer.baseController = coatApplyController;
            PrepareChildView();
        }

        void PrepareChildView()
        {
            childView = new Dictionary<int, RowBase>();
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // childPosition plays no part here. The Dictionary indexer throws KeyNotFoundException
            // for a group that has no row.
            return childView[groupPosition];
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // At most one child per group, the row childView holds for it, so childPosition is
            // always 0 and is ignored by GetChild.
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
        /// Ids are plain positions, which shift if the header list changes, so they are reported as
        /// unstable.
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
            // A recycled header is reused as it is. A new one is inflated with a null root, so the
            // layout's root layout parameters are not applied at this point.
            if (convertView == null)
            {
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.headerview, null);
            }

            // Both branches of each check below set visibility, because a recycled header may
            // still show another group's state.
            TextView textViewHeader = (TextView)convertView.FindViewById(Resource.Id.tvHeading);
            string headerText = (string)GetGroup(groupPosition);
            textViewHeader.Text = headerText;

            RelativeLayout rlMainViewhead = convertView.FindViewById<RelativeLayout>(Resource.Id.rlMainView);
            ImageView ivExpand = (ImageView)convertView.FindViewById(Resource.Id.ivExpand);

            if (isExpanded)
            {
                ivExpand.SetBackgroundResource(Resource.Drawable.product_top_arrow);
                rlMainViewhead.SetBackgroundResource(Resource.Color.blue);

                // Opening a group hides the soft keyboard. It uses the focused view's window token
                // when a view has focus, and otherwise the root view's token. NotAlways leaves the
                // keyboard up if it was shown with the forced flag.
                if (activity != null && activity.CurrentFocus != null)
                {
                    InputMethodManager inputMgr = (InputMethodManager)activity.GetSystemService(Android.App.Application.InputMethodService);
                    inputMgr.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
                else if (activity != null)
                {
                    InputMethodManager inputMgr = (InputMethodManager)activity.GetSystemService(Android.App.Application.InputMethodService);
                    // The ?. chain yields a null token if the window, decor view or root view is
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

            // Header text is matched exactly, so only a group titled "Notes" shows the check icon
            // and the audio count. For example, 3 audio records show "(3)", and a missing record
            // or an empty list leaves the count blank.
            if (headerText == "Notes")
            {
                imgview.Visibility = ViewStates.Visible;
                imgview.SetImageResource(Resource.Drawable.accept_notes);
                txtAudioCount.Visibility = ViewStates.Visible;
                if (coatApplyController.sM_IR_InspectionRecords != null && coatApplyController.sM_IR_InspectionRecords.Audios != null && coatApplyController.sM_IR_InspectionRecords.Audios.Count > 0)
                {
                    txtAudioCount.Text = "(" + coatApplyController.sM_IR_InspectionRecords.Audios.Count.ToString() + ")";
                }
                else
                {
                    txtAudioCount.Text = "";
                }
            }
            else
            {
                // Invisible keeps the icon's space in the header, while Gone removes the audio
                // count from the layout.
                imgview.Visibility = ViewStates.Invisible;
                txtAudioCount.Visibility = ViewStates.Gone;
            }

            if (headerText == "Photos")
            {
                txtmedialinked.Visibility = ViewStates.Visible;
                txtImage.Visibility = ViewStates.Visible;

                // Branches are tried in order. If NoPhotoAvailable is true or NoSurvey is set, the
                // media-linked label is hidden and the count blanked. The label comes back only
                // when NoSurvey is false and DataContainer.isNotObserved_Ckd_Unckd is set.
                if (coatApplyController.sM_IR_InspectionRecords.NoPhotoAvailable == true || coatApplyController.sM_IR_InspectionRecords.NoSurvey)
                {
                    txtmedialinked.Visibility = ViewStates.Gone;
                    txtImage.Text = "";
                    if (!coatApplyController.sM_IR_InspectionRecords.NoSurvey && DataContainer.isNotObserved_Ckd_Unckd)
                    {
                        txtmedialinked.Visibility = ViewStates.Visible;
                    }
                }
                else if (coatApplyController.sM_IR_InspectionRecords.NoPhotoAvailable == false && DataContainer.isNotObserved_Ckd_Unckd)
                {
                    // Photos are expected and the not-observed flag is set, so the label shows and
                    // the count text is not touched.
                    txtmedialinked.Visibility = ViewStates.Visible;
                }
                else if (coatApplyController.sM_IR_InspectionRecords.TaskMediaMapping != null && coatApplyController.sM_IR_InspectionRecords.TaskMediaMapping.Count > 0)
                {
                    // Example: 2 mappings with both record flags clear and the not-observed flag
                    // unset show "(2)" and hide the label. With no mappings the last branch blanks
                    // the count and leaves the label visible from the start of this block.
                    txtImage.Text = "(" + coatApplyController.sM_IR_InspectionRecords.TaskMediaMapping.Count.ToString() + ")";
                    txtmedialinked.Visibility = ViewStates.Gone;
                }
                else
                {
                    txtImage.Text = "";
                }
            }
            else
            {
                txtmedialinked.Visibility = ViewStates.Gone;
                txtImage.Visibility = ViewStates.Invisible;
            }

            return convertView;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // childPosition is ignored because each group has one row. The row supplies its own
            // view, so the list's convertView is not reused, and UpDateView is then passed this
            // adapter.
            RowBase row = childView[groupPosition];
            convertView = row.GetView();
            row.UpDateView(this);

            return convertView;
        }
    }
}
