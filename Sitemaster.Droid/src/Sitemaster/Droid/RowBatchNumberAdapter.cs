/*
 * Shows one row per paint component (A, B, C) of a product, and each row holds a nested list of
 * batch codes. OnCreateViewHolder inflates the row layout. OnBindViewHolder stores the holder in a
 * shared field, then calls the Prepare method for that position. That method picks batch summaries
 * filtered by component number and, if any exist, fills the colour label and attaches an inner
 * adapter for that component. Static flags on BaseFragment and RowReworkFCSSub decide whether the
 * summaries come from the product or from the inspection record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid
{
    [Activity(Label = "RowBatchNumberAdapter")]
    public class RowBatchNumberAdapter : RecyclerView.Adapter
    {
        private Activity activity;
        public InspectionRecordBO sM_IR_InspectionRecordBO;
        private BaseController baseController = null;
        private string productName;
        /// <summary>
        /// Holder currently being bound. It is set at the top of OnBindViewHolder and read by every
        /// Prepare and SetInnerAdapter method, so those methods must only run after it is assigned.
        /// </summary>
        private RowBatchNumberAdapterHolder rowBatchNumberAdapterHolder = null;
        /// <summary>
        /// Each inner adapter is created on the first bind of its position and reused on later
        /// binds. It receives the component's filtered list before FetchBatchCodes runs.
        /// </summary>
        private RowBatchNumberInnerAdapter batchNumberInnerAdapterA = null;
        private RowBatchNumberInnerAdapter batchNumberInnerAdapterB = null;
        private RowBatchNumberInnerAdapter batchNumberInnerAdapterC = null;
        private int compCount = 0;
        private List<BatchSummaryBO> componentAData;
        private List<BatchSummaryBO> componentBData;
        private List<BatchSummaryBO> componentCData;
        private BELRANIXProductsInfoBO product = null;
        /// <summary>
        /// Only one of rowbase and baseRow is set, depending on which constructor ran, and the
        /// other stays null. The product path passes rowbase to new inner adapters, and the
        /// inspection-record path passes baseRow.
        /// </summary>
        private RowBase rowbase = null;
        private BaseRow baseRow = null;
        private BSRDL _bsrDL;
        /// <summary>
        /// With compCount 2, only the Comp A and Comp B rows appear. With values above 3, every
        /// extra position renders as Comp C.
        /// </summary>
        public override int ItemCount => compCount;

        public RowBatchNumberAdapter(Activity _activity, BaseController _baseController, BELRANIXProductsInfoBO _product, string _productName, int _compCount, RowBase _rowBase)
        {
            activity = _activity;
            baseController = _baseController;
            // The inspection record is read from the controller once, here, so a later
            // reassignment of that controller property is not seen by this adapter.
            sM_IR_InspectionRecordBO = baseController.sM_IR_InspectionRecords;
            product = _product;
            productName = _productName;
            compCount = _compCount;
            rowbase = _rowBase;

            _bsrDL = new BSRDL();
        }

        /// <summary>
        /// Same as the constructor above, but it keeps a BaseRow instead of a RowBase.
        /// </summary>
        public RowBatchNumberAdapter(Activity _activity, BaseController _baseController, BELRANIXProductsInfoBO _product, string _productName, int _compCount, BaseRow _baseRow)
        {
            activity = _activity;
            baseController = _baseController;
            sM_IR_InspectionRecordBO = baseController.sM_IR_InspectionRecords;
            product = _product;
            productName = _productName;
            compCount = _compCount;
            baseRow = _baseRow;

            _bsrDL = new BSRDL();
        }
        public override long GetItemId(int position)
        {
            // Item id equals position, so the Comp B row has id 1.
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Stored in a field so the Prepare methods below write into this row's views.
            rowBatchNumberAdapterHolder = holder as RowBatchNumberAdapterHolder;
            // Tapping the row's layout hides the soft keyboard.
            rowBatchNumberAdapterHolder.batchListLayout.Click += delegate (object? sender, EventArgs e) { KeyboardUtils.KeyboardHide(activity); };

            // Position 0 is Comp A and 1 is Comp B. Any other position falls through to Comp C.
            if (position == 0)
            {
                PrepareDataForCompA();
            }
            else if (position == 1)
            {
                PrepareDataForCompB();
            }
            else
            {
                PrepareDataForCompC();
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new RowBatchNumberAdapterHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_batch_number_listview, parent, false));
        }

        private void PrepareDataForCompA()
        {
            // A single-pack product shows the localized N/A label instead of Comp A.
            if (product.isSinglePackProduct)
            {
                rowBatchNumberAdapterHolder.txtComponentName.Text = Utility.GetLocalizedString(activity, "N/A");
            }
            else
            {
                rowBatchNumberAdapterHolder.txtComponentName.Text = "Comp A";
            }

            // Batch summaries come from the product when none of the hull, tank or other-position
            // flags is set, or when coming from final inspection. Otherwise they come from the
            // inspection record.
            if (!Sitemaster.Droid.UI.Fragments.BaseFragment.isHull && !Sitemaster.Droid.UI.Fragments.BaseFragment.isTank && !Sitemaster.Droid.UI.Fragments.BaseFragment.isOtherPositions)
            {
                SetInnerAdapterForA();
            }
            else if (Sitemaster.Droid.UI.Row.RowReworkFCSSub.isFromFinalInspection)
            {
                SetInnerAdapterForA();
            }
            else
            {
                // Inspection-record path: keeps entries with CompNo 2088, builds the inner adapter
                // with baseRow, and leaves the double-dagger view's visibility as it was.
                componentAData = sM_IR_InspectionRecordBO.batchSummaryBOs.Where(_compA => _compA?.CompNo == 2088).ToList();

                if (batchNumberInnerAdapterA == null)
                {
                    batchNumberInnerAdapterA = new RowBatchNumberInnerAdapter(activity, product, baseController, baseRow);
                }
            }

            // Null or empty data leaves the colour text and inner list unchanged. Otherwise the
            // colour is looked up by product name, component number and product colour, and the
            // inner adapter runs FetchBatchCodes before being attached.
            if (componentAData?.Count > 0)
            {
                rowBatchNumberAdapterHolder.txtColorName.Text = _bsrDL.GetProductColour(product.productName, 2088, product.Colour);
                batchNumberInnerAdapterA.batchSummaryBO = componentAData;
                batchNumberInnerAdapterA.FetchBatchCodes();
                rowBatchNumberAdapterHolder.innerListview.SetAdapter(batchNumberInnerAdapterA);
            }
        }

        private void PrepareDataForCompB()
        {
            // Unlike Comp A, the label is always Comp B, even for single-pack products. The rest
            // of the flow matches Comp A, using CompNo 2089.
            rowBatchNumberAdapterHolder.txtComponentName.Text = "Comp B";

            if (!Sitemaster.Droid.UI.Fragments.BaseFragment.isHull && !Sitemaster.Droid.UI.Fragments.BaseFragment.isTank && !Sitemaster.Droid.UI.Fragments.BaseFragment.isOtherPositions)
            {
                SetInnerAdapterForB();
            }
            else if (Sitemaster.Droid.UI.Row.RowReworkFCSSub.isFromFinalInspection)
            {
                SetInnerAdapterForB();
            }
            else
            {
                componentBData = sM_IR_InspectionRecordBO.batchSummaryBOs.Where(_compB => _compB?.CompNo == 2089).ToList();

                if (batchNumberInnerAdapterB == null)
                {
                    batchNumberInnerAdapterB = new RowBatchNumberInnerAdapter(activity, product, baseController, baseRow);
                }
            }

            if (componentBData?.Count > 0)
            {
                rowBatchNumberAdapterHolder.txtColorName.Text = _bsrDL.GetProductColour(product.productName, 2089, product.Colour);
                batchNumberInnerAdapterB.batchSummaryBO = componentBData;
                batchNumberInnerAdapterB.FetchBatchCodes();
                rowBatchNumberAdapterHolder.innerListview.SetAdapter(batchNumberInnerAdapterB);
            }
        }

        private void PrepareDataForCompC()
        {
            // Same flow as Comp B, using CompNo 2090.
            rowBatchNumberAdapterHolder.txtComponentName.Text = "Comp C";

            if (!Sitemaster.Droid.UI.Fragments.BaseFragment.isHull && !Sitemaster.Droid.UI.Fragments.BaseFragment.isTank && !Sitemaster.Droid.UI.Fragments.BaseFragment.isOtherPositions)
            {
                SetInnerAdapterForC();
            }
            else if (Sitemaster.Droid.UI.Row.RowReworkFCSSub.isFromFinalInspection)
            {
                SetInnerAdapterForC();
            }
            else
            {
                componentCData = sM_IR_InspectionRecordBO.batchSummaryBOs.Where(_compC => _compC?.CompNo == 2090).ToList();

                if (batchNumberInnerAdapterC == null)
                {
                    batchNumberInnerAdapterC = new RowBatchNumberInnerAdapter(activity, product, baseController, baseRow);
                }
            }
            if (componentCData?.Count > 0)
            {
                rowBatchNumberAdapterHolder.txtColorName.Text = _bsrDL.GetProductColour(product.productName, 2090, product.Colour);
                batchNumberInnerAdapterC.batchSummaryBO = componentCData;
                batchNumberInnerAdapterC.FetchBatchCodes();
                rowBatchNumberAdapterHolder.innerListview.SetAdapter(batchNumberInnerAdapterC);
            }
        }

        /// <summary>
        /// Product path for Comp C: filters the product's batch summaries, creates the inner
        /// adapter with rowbase on first use, and hides the double-dagger marker.
        /// </summary>
        private void SetInnerAdapterForC()
        {
            // The ?. in the filter skips null entries, because null?.CompNo gives null and never
            // equals 2090.
            componentCData = product.batchSummaryBOs.Where(_compC => _compC?.CompNo == 2090).ToList();
            if (batchNumberInnerAdapterC == null)
            {
                batchNumberInnerAdapterC = new RowBatchNumberInnerAdapter(activity, product, baseController, rowbase);
            }
            
            rowBatchNumberAdapterHolder.txtDoubleDagger.Visibility = ViewStates.Gone;
        }

        private void SetInnerAdapterForB()
        {
            // Same as SetInnerAdapterForC, but for CompNo 2089.
            componentBData = product.batchSummaryBOs.Where(_compB => _compB?.CompNo == 2089).ToList();
            if (batchNumberInnerAdapterB == null)
            {
                batchNumberInnerAdapterB = new RowBatchNumberInnerAdapter(activity, product, baseController, rowbase);
            }

            rowBatchNumberAdapterHolder.txtDoubleDagger.Visibility = ViewStates.Gone;
        }

        private void SetInnerAdapterForA()
        {
            // Same as SetInnerAdapterForC, but for CompNo 2088.
            componentAData = product.batchSummaryBOs.Where(_compA => _compA?.CompNo == 2088).ToList();
            if (batchNumberInnerAdapterA == null)
            {
                batchNumberInnerAdapterA = new RowBatchNumberInnerAdapter(activity, product, baseController, rowbase);
            }
            rowBatchNumberAdapterHolder.txtDoubleDagger.Visibility = ViewStates.Gone;
        }
    }
}
