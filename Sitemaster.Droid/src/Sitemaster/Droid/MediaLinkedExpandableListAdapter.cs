/*
 * Supplies an expandable list with four fixed sections, each holding exactly one child row.
 * Section titles come from the caller's header list, and each child is a RowHull built with the
 * activity and stored by group position when the adapter is constructed. GetGroupView inflates or
 * reuses a header, sets its title, arrow and background for the expanded state, and hides its
 * indicators. GetChildView takes the stored row's view and then lets the row refresh itself
 * against this adapter.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Row;
using Java.Lang;

namespace Sitemaster.Droid
{
    public class MediaLinkedExpandableListAdapter : BasExpandableAdapter
    {
        public Activity activity;
        private List<string> listGroupHeader;
        Dictionary<int, RowBase> childView;

        /// <summary>
        /// Leaves every field null, so only the two-argument constructor yields a usable adapter.
        /// </summary>
        private MediaLinkedExpandableListAdapter()
        { }

        public MediaLinkedExpandableListAdapter(Activity _activity, List<string> _listGroupHeader)
        {
            activity = _activity;
            listGroupHeader = _listGroupHeader;
            // Must run after activity is assigned, because each RowHull is created with that
            // activity.
            PrepareChildView();
        }

        void PrepareChildView()
        {
            childView = new Dictionary<int, RowBase>();
            // Keys 0 to 3 must cover every group, because GroupCount is fixed at 4.
            childView.Add(0, new RowHull(activity));
            childView.Add(1, new RowHull(activity));
            childView.Add(2, new RowHull(activity));
            childView.Add(3, new RowHull(activity));
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // Only the group position is used. With one child per group, childPosition is always
            // 0.
            return childView[groupPosition];
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // Every child id is therefore 0, which is unique within its group.
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // Returns 1 for every group, so GetChildView runs for all four positions and depends
            // on keys 0 to 3 existing.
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
                // Fixed at 4, so the header list must hold at least four entries or GetGroup goes
                // out of range.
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
                // Ids are plain positions and do not follow items if the header list changes.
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
                // Inflated with no parent, so the header's layout parameters come from the list
                // when it attaches the view.
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.headerview, null);
            }

            TextView textViewHeader = (TextView)convertView.FindViewById(Resource.Id.tvHeading);
            string headerText = (string)GetGroup(groupPosition);
            textViewHeader.Text = headerText;

            RelativeLayout rlMainViewhead = convertView.FindViewById<RelativeLayout>(Resource.Id.rlMainView);
            ImageView ivExpand = (ImageView)convertView.FindViewById(Resource.Id.ivExpand);

            // Both branches set the arrow and the background, so a recycled header always shows
            // its current expanded state.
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

            // All header indicators are hidden on every call, including on recycled views.
            imgview.Visibility = ViewStates.Gone;
            txtAudioCount.Visibility = ViewStates.Gone;
            txtImage.Visibility = ViewStates.Gone;
            txtmedialinked.Visibility = ViewStates.Gone;

            return convertView;

        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // The indexer throws for any position outside 0 to 3.
            RowBase row = childView[groupPosition];
            // The passed convertView is ignored, and the row's own view is returned each time.
            // UpDateView runs after GetView so the row refreshes the view it just handed out.
            convertView = row.GetView();
            row.UpDateView(this);
            return convertView;
        }
    }
}
