/*
 * Shows the coating products for the controller's current inspection record as a list, with their
 * total dry film thickness below it. OnCreateView runs the steps in order: it loads the products
 * into _mProductData, sums their DFT into a text view, binds the adapter and then sizes the list
 * to fit every item. The controller's has-changed flag is read before these steps and written back
 * after them.
 */
using System;
using System.Collections.ObjectModel;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

using Sitemaster.Controllers;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Android.Graphics;
using Android.Content.Res;
using Android.Content;

namespace Sitemaster.Droid.UI.Row
{
    [Activity(Label = "RowCoatingSystem")]
    public class RowCoatingSystem : BaseRow
    {
        #region Member Variables
        /// <summary>
        /// Activity and controller are set only by the two-argument constructor. OnCreateView and
        /// GetProductData use both, so a row built with the parameterless constructor cannot create
        /// its view.
        /// </summary>
        private Activity activity = null;
        BaseController baseController = null;
        View coatingSsytemView = null;
        ListView coatingSystemListview = null;
        ObservableCollection<BELRANIXProductsInfoBO> _mProductData;
        #endregion

        public RowCoatingSystem()
        {

        }

        public RowCoatingSystem(Activity _activity, BaseController _baseController)
        {
            activity = _activity;
            baseController = _baseController;
            
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            bool _mIsSelected = baseController.GetHasChangedFromBaseController();

            coatingSsytemView = LayoutInflater.From(activity).Inflate(Resource.Layout.CoatingSystem, null);

            coatingSystemListview = coatingSsytemView.FindViewById<ListView>(Resource.Id.CoatingSystemList);

            // Order matters here. The total and the adapter both read _mProductData.
            // setListViewHeight needs the adapter already set, or it returns without resizing.
            GetProductData();
            PopulateTotalDFTData();
            coatingSystemListview.Adapter = new CoatingSystemListAdapter(activity, _mProductData);
            setListViewHeight(coatingSystemListview);

            baseController.UpdateHasChanged(_mIsSelected);

            return coatingSsytemView;
        }

        private void PopulateTotalDFTData()
        {
            // Adds up DFT over every product except coat type SC, counting a missing DFT as 0. For
            // example, DFT 100 and 150 plus an SC coat of 50 give "250 um".
            decimal? totalDFT = new decimal(0);
            foreach (BELRANIXProductsInfoBO productInfo in _mProductData)
            {
                if (!productInfo.CoatType.Equals("SC"))
                {
                    totalDFT = totalDFT + (productInfo.DFT ?? 0);
                }
            }
            TextView txtTotal = coatingSsytemView.FindViewById<TextView>(Resource.Id.tvToatalDFT);
            txtTotal.Text = totalDFT.ToString() + " um";
        }

        public override View GetView()
        {
            return coatingSsytemView;
        }

        /// <summary>
        /// Sizes the list so all its rows show at once. It measures each item view unconstrained,
        /// then adds one divider between each pair of items. For example, 3 items of 60 px with a 2
        /// px divider give 60*3 + 2*2 = 184.
        /// </summary>
        public static void setListViewHeight(ListView listview)
        {
            CoatingSystemListAdapter listAdapter = (CoatingSystemListAdapter)listview.Adapter;
            if (listAdapter == null)
            {
                // pre-condition
                return;
            }

            int totalHeight = 0;
            for (int i = 0; i < listAdapter.Count; i++)
            {
                View listItem = listAdapter.GetView(i, null, listview);

                listItem.Measure(0, 0);

                // Get total height of all item views
                totalHeight += listItem.MeasuredHeight;
            }

            ViewGroup.LayoutParams layoutParams = listview.LayoutParameters;
            layoutParams.Height = totalHeight + (listview.DividerHeight * (listAdapter.Count - 1));
            listview.LayoutParameters = layoutParams;
        }

        public override void DeleteRowData()
        {

        }

        public override void OnBackBtnClick()
        {

        }

        private void GetProductData()
        {
            // The parent is the hull map when HullMapId is set, otherwise the tank. If both are
            // null, Convert.ToInt32 yields 0. SSISystemPositionId must have a value, because
            // .Value throws otherwise.
            long _mParentId = Convert.ToInt32(baseController.sM_IR_InspectionRecords.HullMapId == null ? baseController.sM_IR_InspectionRecords.TankID : baseController.sM_IR_InspectionRecords.HullMapId);
            _mProductData = FinalInspectionController.GetSiteSpecDataForFI(baseController.sM_IR_InspectionRecords.ProjectId,
                                                                            baseController.sM_IR_InspectionRecords.SSISystemPositionId.Value,
                                                                            _mParentId,
                                                                            Convert.ToInt32(baseController.sM_IR_InspectionRecords.TaskTypeCode));
        }

        public override void OnScreenVisible()
        {
           
        }

        public override void DeletePhoto() { }

    }
}
