/*
 * Lists the quality verification test requirements for an inspection record's project, system
 * position and site spec as numbered rows. The row reads its record once from the controller, or
 * rebuilds a minimal record from Arguments when the system recreates it. OnCreateView then
 * inflates the layout and fills it from the SPDL query. The delete, back and visibility overrides
 * do nothing, and GetView returns null.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Sitemaster.Droid.UI.Row;
using Sitemaster.DataBase;
using Sitemaster.Controllers;
using Android.Widget;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using AndroidX.RecyclerView.Widget;
using AndroidX.AppCompat.App;
using Android.Content;
using Plugin.CurrentActivity;
using Android.Graphics;

namespace Sitemaster.Droid.UI.Row
{
    [Activity(Label = "RowTestQuality")]
    public class RowTestQuality : BaseRow
    {
        private Activity _mActivity;

        private InspectionRecordBO sM_IR_InspectionRecords;

        private BaseController _mBaseController;

        private List<SSQualityVerificationBO> qualityVerificationList;

        private LinearLayout testLayout;

        /// <summary>
        /// Each row builds its own SPDL instance when it is constructed, and it is used only for
        /// the requirement query.
        /// </summary>
        private SPDL sPDL = new SPDL();


        public RowTestQuality() { }

        /// <summary>
        /// The record is read from the controller once here, so a record replaced on the controller
        /// later is not seen by this row. Its project and position ids are also kept in Arguments,
        /// so a row that the system recreates through the parameterless constructor gets them back
        /// in OnCreate.
        /// </summary>
        public RowTestQuality(Activity activity, BaseController baseController)
        {
            this._mActivity = activity;
            this._mBaseController = baseController;
            this.sM_IR_InspectionRecords = this._mBaseController.sM_IR_InspectionRecords;
            var args = new Bundle();
            args.PutLong("projectId", sM_IR_InspectionRecords.ProjectId);
            args.PutLong("positionId", sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault());
            Arguments = args;
        }

        #region Overridden Methods
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A null activity means the row was recreated through the parameterless constructor.
            // The host activity and a record holding only the stored project and position ids are
            // restored, so SiteSpecId stays null and the query uses 0 for it. The controller is
            // not restored.
            if (_mActivity == null && Arguments != null)
            {
                _mActivity = Activity;
                sM_IR_InspectionRecords = new InspectionRecordBO { ProjectId = Arguments.GetLong("projectId"), SSISystemPositionId = Arguments.GetLong("positionId") };
            }
        }

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The layout is inflated from the stored activity with no parent, and the inflater and
            // container passed in are not used.
            var view = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.row_test_quality,null);
            testLayout = view.FindViewById<LinearLayout>(Resource.Id.testQuality_layout);
            DisplayQualityVerificationList();
            return view;
        }

        private void DisplayQualityVerificationList()
        {
            // The requirements are read fresh on each view creation. Null SSISystemPositionId and
            // SiteSpecId values are passed as 0.
            qualityVerificationList = sPDL.GetTestRequirement(sM_IR_InspectionRecords.ProjectId, sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault(), sM_IR_InspectionRecords.SiteSpecId.GetValueOrDefault());
            // The container is cleared before it is filled, so building the view again does not
            // duplicate the rows. A null or empty list leaves it empty.
            testLayout.RemoveAllViews();

            if(qualityVerificationList?.Count > 0)
            {
                for (int i = 0; i < qualityVerificationList.Count; i++)
                {
                    View view = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.listitem_l3_keytoscreening_tests, null);

                    var leftText = view.FindViewById<TextView>(Resource.Id.left_text);

                    var rightText = view.FindViewById<TextView>(Resource.Id.right_text);

                    // The numbering is 1-based, so the first requirement, at index 0, shows "1"
                    // with its verification text beside it.
                    leftText.Text = (i+1).ToString();
                    rightText.Text = qualityVerificationList[i].QualityVerifiactionText;

                    testLayout.AddView(view);
                }
            }
        }

        public override void DeletePhoto()
        {

        }

        public override void DeleteRowData()
        {

        }

        public override View GetView()
        {
            return null;
        }

        public override void OnBackBtnClick()
        {

        }

        public override void OnScreenVisible()
        {

        }
        #endregion
    }
}
