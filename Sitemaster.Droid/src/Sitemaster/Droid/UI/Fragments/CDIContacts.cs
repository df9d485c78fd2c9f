/*
 * Shows project members grouped in an expandable list. The two-argument constructor stores the
 * activity and the display member list from a CDILiveBO. OnCreateView builds one header per member
 * entry from CompanyRoleGroup, then passes the activity, headers and members to
 * CDIContactsExpandableListAdapter.
 */
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Android.App;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.UI.Fragments
{
    public class CDIContacts : BaseFragment
    {
        CDIContactsExpandableListAdapter listAdapter;

        /// <summary>
        /// Holds one header per member entry, in list order, with duplicates kept.
        /// </summary>
        List<string> listDataHeader;

        ExpandableListView expListView;

        private Activity _mActivity;
        List<CDIProjectMembersDisplayBO> _mCDIProjectMembersDisplayBOs;



        public CDIContacts()
        {
            
        }
        /// <summary>
        /// Keeps the activity and member list; the parameterless constructor leaves both null.
        /// </summary>
        public CDIContacts(Activity activity, CDILiveBO cDILive)
        {
            _mActivity = activity;
            _mCDIProjectMembersDisplayBOs = cDILive.CDIDisplayProjectDataMembers;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            View view    = inflater.Inflate(Resource.Layout.CDIContacts, container, false);


            FnGetListData();
            expListView = view.FindViewById<ExpandableListView>(Resource.Id.cdiContactsExpanderList);
            // Passing null removes the default expand indicator.
            expListView.SetGroupIndicator(null);
            // Falls back to the fragment's own Activity when no activity was passed in.
            listAdapter = new CDIContactsExpandableListAdapter(_mActivity ?? Activity, listDataHeader, _mCDIProjectMembersDisplayBOs);
            expListView.SetAdapter(listAdapter);

            return view;

        }

        private void FnGetListData()
        {
            // Adding headers

            listDataHeader = new List<string>();

            // A null member list yields an empty header list rather than null.
            if (_mCDIProjectMembersDisplayBOs != null)
            {
                for (int j = 0; j < _mCDIProjectMembersDisplayBOs.Count; j++)
                {
                    listDataHeader.Add(_mCDIProjectMembersDisplayBOs[j].CompanyRoleGroup);
                }
            }
        }

        /// <summary>
        /// This override and the BaseFragment overrides below add no behavior.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnScreenVisible()
        {

        }

        public override void DeletePhoto()
        {

        }

        public override void OnBackBtnClick()
        {

        }

    }
}
