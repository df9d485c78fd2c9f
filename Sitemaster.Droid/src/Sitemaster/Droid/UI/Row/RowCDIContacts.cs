/*
 * Shows the members of one company role group in a row. The constructor inflates the row, finds
 * its title and list container, stores the members and fills the list at once. Each member gets
 * one view from a CDIContactsListAdapter. The title shows the first member's company name, except
 * for the "Other Customer Attending Docking" group, where it is hidden.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Sitemaster.Models.BusinessModel;
using System.Collections.Generic;

namespace Sitemaster.Droid.UI.Row
{
    public class RowCDIContacts : RowBase
    {

        private Activity _mActivity;
        private View _mContactsView;
        private TextView mContactTitle;
        private LinearLayout _mCdiListView;
        private List<SMMobProjectMembersBO> _mSMMobProjectMembersBOs;
        private string _mCompanyRoleGroup;

        public RowCDIContacts()
        {

        }
        public RowCDIContacts(Activity activity,List<SMMobProjectMembersBO> sMMobProjectMembersBOs, string companyRoleGroup)
        {
            _mActivity = activity;
            _mContactsView = activity.LayoutInflater.Inflate(Resource.Layout.SM_CDIRow, null);
            _mCdiListView = _mContactsView.FindViewById<LinearLayout>(Resource.Id.CdiLlContactsList);
            mContactTitle = _mContactsView.FindViewById<TextView>(Resource.Id.tvContactTitle);
            _mSMMobProjectMembersBOs = sMMobProjectMembersBOs;
            _mCompanyRoleGroup = companyRoleGroup;
            SetContactsData();

        }

        private void SetContactsData()
        {
            // Clearing first keeps member views from being added twice if the list is filled
            // again.
            _mCdiListView.RemoveAllViews();
            // A null or empty member list leaves the list empty and the title unchanged.
            if (_mSMMobProjectMembersBOs?.Count > 0)
            {
                if (_mCompanyRoleGroup == "Other Customer Attending Docking")
                    mContactTitle.Visibility = ViewStates.Gone;
                else
                    mContactTitle.Text = _mSMMobProjectMembersBOs[0].CompanyName;

                for (int i = 0; i < _mSMMobProjectMembersBOs.Count; i++)
                {
                    var model = new CDIContactsListAdapter(_mSMMobProjectMembersBOs[i], _mActivity, _mCompanyRoleGroup);
                    // Each adapter wraps one member, so GetView is called with the member's index
                    // and no recycled view.
                    _mCdiListView.AddView(model.GetView(i, null));
                }
            }
        }

        /// <summary>
        /// The delete, back and update overrides take no action for this row.
        /// </summary>
        public override void DeleteRowData()
        {
            
        }

        public override View GetView()
        {
           return _mContactsView;
        }
        public override void OnBackBtnClick()
        {
            
        }
        public override void UpDateView(BasExpandableAdapter basExpandableAdapter)
        {
            
        }
    }
}
