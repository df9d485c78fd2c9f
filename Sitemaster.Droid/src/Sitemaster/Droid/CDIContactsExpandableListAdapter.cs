/*
 * Adapts two lists of the same length to an expandable list: position i of listGroupHeader gives
 * the group's title, and position i of projectMembers gives its contacts. Each group header shows
 * its title and an arrow that follows the expanded state. The group's one child is a
 * RowCDIContacts, cached in childView and reused by GetChildView.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Contacts of the CDI screen: one group per company role group, whose single child lists
    /// that group's members.
    /// </summary>
    public class CDIContactsExpandableListAdapter : BasExpandableAdapter
    {
        private Activity activity;
        private List<string> listGroupHeader;
        private List<CDIProjectMembersDisplayBO> projectMembers;
        /// <summary>
        /// Keyed by group position; an entry is made on the first GetChild call for that group and
        /// returned on every later call.
        /// </summary>
        private Dictionary<int, RowCDIContacts> childView = new Dictionary<int, RowCDIContacts>();

        /// <summary>
        /// Keeps the given lists as they are; projectMembers must have an entry for every header
        /// position.
        /// </summary>
        public CDIContactsExpandableListAdapter(Activity _activity, List<string> _listGroupHeader, List<CDIProjectMembersDisplayBO> _projectMembers)
        {
            activity = _activity;
            listGroupHeader = _listGroupHeader;
            projectMembers = _projectMembers;
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // The contact rows of a group are built once, when the group is first shown.
            if (!childView.ContainsKey(groupPosition))
            {
                childView[groupPosition] = new RowCDIContacts(activity, projectMembers[groupPosition].projectMemberDetails, listGroupHeader[groupPosition]);
            }
            return childView[groupPosition];
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // Always 0, since each group has one child.
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // The single child is the RowCDIContacts that holds all of the group's members.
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
                // The headers set the group count; projectMembers is read at the same positions.
                return listGroupHeader.Count;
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
                // Inflated without a parent only when the list has no recycled header to reuse.
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.Expandablelistview_GroupHeader, null);
            }
            convertView.FindViewById<TextView>(Resource.Id.tv_sidemenu_name).Text = listGroupHeader[groupPosition];
            // Up arrow while the group is open, down arrow while it is closed.
            convertView.FindViewById<ImageView>(Resource.Id.img_sidemenu).SetBackgroundResource(isExpanded ? Resource.Drawable.arrow_up_ios : Resource.Drawable.arrow_down_ios);
            return convertView;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // convertView is ignored: the cached row's own view is returned each time.
            return ((RowCDIContacts)GetChild(groupPosition, childPosition)).GetView();
        }
    }
}
