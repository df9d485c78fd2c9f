/*
 * Builds the batch number screen for the current inspection record. OnCreateView loads product
 * info, either from the record or from the coat apply or dry controllers by task type, and picks
 * the first product that is not "SC". If the record has no batch entries yet, it seeds one per
 * component (up to CMP01, CMP02 and CMP03), using the product's default batch entries where
 * present and blank ones otherwise. OnResume then builds the RowBatchNumberAdapter and attaches it
 * after a 200 ms delay. Edits to the entries and changes to the collection both set the
 * controller's changed flag. OnCreateView must run before OnResume, because only FindViews sets
 * rowBatchLayout and outerListView.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Microsoft.Identity.Client;
using Plugin.CurrentActivity;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;

namespace Sitemaster.Droid.UI.Row
{
    [Activity(Label = "RowBatchNumber")]
    public class RowBatchNumber : BaseRow, Interfaces.IUpdateScreen
    {
        Activity activity;
        BaseController baseController;
        View view;
        RecyclerView outerListView;
        BSRController bSRController;
        InspectionRecordBO sM_IR_InspectionRecordBO;
        public static List<BatchSummaryBO> componentBatchSummary;
        List<BELRANIXProductsInfoBO> productData;
        BELRANIXProductsInfoBO productData_1;
        /// <summary>
        /// The product's default batch entry for each component, or null when the product has none
        /// for it; set by CheckIfBNisDefaultChecked.
        /// </summary>
        BatchSummaryBO compNoA = null;
        BatchSummaryBO compNoB = null;
        BatchSummaryBO compNoC = null;
        /// <summary>
        /// Component IDs resolved from the codes CMP01, CMP02 and CMP03 in OnCreateView.
        /// </summary>
        long componentNoA;
        long componentNoB;
        long componentNoC;
        LinearLayout rowBatchLayout;
        RowBatchNumberAdapter batchNumberAdapter;
        Random random = new Random();

        BSRDL _bsrDL = new BSRDL();
        #region init
        public RowBatchNumber() { }
        public RowBatchNumber(Activity _activity, BaseController _baseController)
        {
            activity = _activity;
            baseController = _baseController;
            sM_IR_InspectionRecordBO = baseController.sM_IR_InspectionRecords;
            bSRController = new BSRController(this);
        }
        #endregion

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = activity.LayoutInflater.Inflate(Resource.Layout.SM_IR_Batch_Layout, null);
            if (view != null)
            {

                // Re-reads the record so the view works on the one the controller holds now, not
                // the one captured in the constructor.
                sM_IR_InspectionRecordBO = baseController.sM_IR_InspectionRecords;
                componentNoA = bSRController.GetBatchNumberID("CMP01");
                componentNoB = bSRController.GetBatchNumberID("CMP02");
                componentNoC = bSRController.GetBatchNumberID("CMP03");

                if (sM_IR_InspectionRecordBO != null)
                {
                    if (sM_IR_InspectionRecordBO.ProductInfo != null && sM_IR_InspectionRecordBO.ProductInfo.Count > 0)
                    {
                        productData = new List<BELRANIXProductsInfoBO>();
                        productData.AddRange(sM_IR_InspectionRecordBO.ProductInfo);
                    }
                    else
                    {
                        // Can also replace sM_IR_InspectionRecordBO with the result of
                        // IRCommonDL.MappingProductInfo.
                        GetProductData();//Fresh
                    }
                    if (productData != null)
                    {
                        // This product drives the component count and colours; if every product is
                        // "SC" it stays null, so no entries are seeded and no adapter is built.
                        productData_1 = productData.Where(product => product.CoatType != "SC").FirstOrDefault();
                    }

                    // Seeding runs only when the record has no batch entries, so entries already
                    // present are kept when the screen is shown again.
                    if (sM_IR_InspectionRecordBO.batchSummaryBOs == null || sM_IR_InspectionRecordBO.batchSummaryBOs.Count == 0)
                    {
                        if (sM_IR_InspectionRecordBO.batchSummaryBOs == null) { sM_IR_InspectionRecordBO.batchSummaryBOs = new ObservableCollection<BatchSummaryBO>(); }

                        // Order matters: compNoA to compNoC must be found first. The blank entries
                        // for components without a default are then added before the default ones.
                        // With ComponentCount "2" and a default only for CMP01, the collection
                        // becomes a blank CMP02 entry followed by the default CMP01 entry.
                        CheckIfBNisDefaultChecked();
                        SetDataWhenIsDefaultisNotChecked();
                        SetDataWhenIsDefaultChecked();
                    }
                    if (sM_IR_InspectionRecordBO.batchSummaryBOs != null)
                    {
                        // Adds an entry for each counted component that still has none, for
                        // example when an existing record lacks CMP02.
                        SetDataIfNoRecord();
                    }
                    FindViews();
                    // Each entry's property changes mark the record as changed.
                    foreach (BatchSummaryBO model in sM_IR_InspectionRecordBO.batchSummaryBOs)
                    {
                        if (model != null)
                        {
                            model.PropertyChanged += BatchSummary_PropertyChanged;
                        }
                    }
                }
            }

            return view;
        }

        #region Property change trigger
        private void BatchSummary_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            baseController.UpdateHasChanged(true);
        }
        #endregion

        #region override Onresume class
        public override void OnResume()
        {
            base.OnResume();
            // The changed flag is saved here and written back at the end, so the wiring in between
            // leaves it at its earlier value.
            bool res = baseController.GetHasChangedFromBaseController();
            // Tapping the layout clears focus from the list and hides the keyboard, using the
            // focused view's window token or else the decor root view's.
            rowBatchLayout.Click += delegate
            {
                outerListView.ClearFocus();
                // Hide soft keyboard if it's still showing
                if (activity != null && activity.CurrentFocus != null)
                {
                    InputMethodManager imm = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                    imm?.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
                else
                {
                    if (activity != null)
                    {
                        InputMethodManager imm1 = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                        imm1?.HideSoftInputFromWindow(activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                }
            };
            RowReworkFCSSub.isFromFinalInspection = false;
            // The adapter is built only once; a null ComponentCount is set to "0", which gives the
            // adapter zero components.
            if (batchNumberAdapter == null && productData_1 != null)
            {
                if (productData_1.ComponentCount == null)
                {
                    productData_1.ComponentCount = "0";
                }
                batchNumberAdapter = new RowBatchNumberAdapter(activity, baseController, productData_1, productData_1.ProductName, Convert.ToInt32(productData_1.ComponentCount), this);
            }
            // Subscribe to the CollectionChanged event
            baseController.sM_IR_InspectionRecords.batchSummaryBOs.CollectionChanged += BatchSummary_CollectionChanged;

            // After 200 ms the adapter is attached, given the current record and refreshed;
            // nothing happens if no adapter was built.
            new Android.OS.Handler().PostDelayed(() =>
            {

                if (batchNumberAdapter == null) return;
                outerListView.SetAdapter(batchNumberAdapter);
                batchNumberAdapter.sM_IR_InspectionRecordBO = sM_IR_InspectionRecordBO;
                batchNumberAdapter.NotifyDataSetChanged();
                setListViewHeight(outerListView);

            }, 200);
            baseController.UpdateHasChanged(res);
        }
        #endregion


        #region Subscribe to the CollectionChanged event
        private void BatchSummary_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            baseController.UpdateHasChanged(true);
        }
        #endregion


        /// <summary>
        /// errorMessage.Id is an index into batchSummaryBOs. The entry's component code picks the
        /// outer list row (CMP01 to 0, CMP02 to 1, CMP03 to 2), and its position among entries with
        /// the same CompNo picks the inner row. With entries [A1, B1, A2] and Id 2, that gives
        /// outer row 0 and inner row 1.
        /// </summary>
        public void OnContinueExceptionclicked(object sender, ErrorMessage errorMessage, bool isPrevious)
        {
            Task.Run(() =>
            {
                // The wait runs on a worker thread, so the UI thread is not blocked before the
                // focus work is posted back to it.
                Task.Delay(200).Wait(); // Delay for 200 milliseconds


                this.Activity.RunOnUiThread(() =>
                {
                    try
                    {
                        // Stays -1 for any other code. Then GetChildAt returns null, and the
                        // resulting exception is caught below.
                        int afterRemove = -1;
                        var exceptionItem = sM_IR_InspectionRecordBO.batchSummaryBOs[errorMessage.Id];
                        switch (bSRController.GetCompCode(exceptionItem.CompNo.Value))
                        {
                            case "CMP01":
                                afterRemove =
                               0;
                                break;

                            case "CMP02":
                                afterRemove = 1;
                                break;

                            case "CMP03":
                                afterRemove = 2;
                                break;
                        }

                        var Compview = outerListView.GetChildAt(afterRemove).FindViewById<RecyclerView>(Resource.Id.InrBCInnerSubRecyclerView);
                        var _indexAfterRemove = sM_IR_InspectionRecordBO.batchSummaryBOs.Where(x => x.CompNo == exceptionItem.CompNo).ToList().IndexOf(exceptionItem);
                        AutoCompleteTextView childEditText;
                        var childview = Compview.GetChildAt(_indexAfterRemove);
                        rowBatchLayout.RequestChildFocus(childview, childview);
                        // "BatchCode" targets the batch code field; any other property targets the
                        // colour field.
                        if (errorMessage.ModelProperty == "BatchCode")
                        {


                            childEditText = childview.FindViewById<AutoCompleteTextView>(Resource.Id.InrBCBatchCodeTextView);

                        }
                        else
                        {
                            childEditText = childview.FindViewById<AutoCompleteTextView>(Resource.Id.InrBCColourTextView);

                        }


                        // The cast throws if the activity is not a SequentialInspectionProcess;
                        // the catch below ignores it.
                        BackgroundBlink(childEditText, typeof(AutoCompleteTextView), false, (SequentialInspectionProcess)activity);

                    }
                    catch (System.Exception ex)
                    {

                    }

                });
            });
        }


        #region SetDataIfNoRecord
        /// <summary>
        /// Walks the first ComponentCount components, capped at three by the index checks, and adds
        /// an entry only where none with that CompNo exists. Convert.ToInt32 of a null count gives
        /// 0, so nothing is added.
        /// </summary>
        private void SetDataIfNoRecord()
        {
            if (productData_1 != null && productData_1 != null)
            {
                for (int i = 0; i < Convert.ToInt32(productData_1.ComponentCount); i++)
                {
                    if (i == 0)
                    {
                        if (sM_IR_InspectionRecordBO.batchSummaryBOs.Where(ir => ir != null && ir.CompNo == componentNoA).Select(ir => ir.CompNo).ToList().Count == 0)
                        {
                            AddDataToIR(componentNoA);
                        }
                    }
                    else if (i == 1)
                    {
                        if (sM_IR_InspectionRecordBO.batchSummaryBOs.Where(ir => ir != null && ir.CompNo == componentNoB).Select(ir => ir.CompNo).ToList().Count == 0)
                        {
                            AddDataToIR(componentNoB);
                        }
                    }
                    else if (i == 2)
                    {
                        if (sM_IR_InspectionRecordBO.batchSummaryBOs.Where(ir => ir != null && ir.CompNo == componentNoC).Select(ir => ir.CompNo).ToList().Count == 0)
                        {
                            AddDataToIR(componentNoC);
                        }
                    }
                }
            }
        }
        #endregion

        #region SetDataWhenIsDefaultisNot Checked
        /// <summary>
        /// Adds blank entries for counted components that have no default. With a null count it
        /// tries all three. int.Parse throws on a non-numeric count.
        /// </summary>
        private void SetDataWhenIsDefaultisNotChecked()
        {
            if (productData_1 != null && productData_1.ComponentCount != null)
            {
                for (int i = 0; i < int.Parse(productData_1.ComponentCount); i++)
                {
                    if (i == 0 && compNoA == null)
                    {
                        AddDataToIR(componentNoA);
                    }
                    if (i == 1 && compNoB == null)
                    {
                        AddDataToIR(componentNoB);
                    }
                    if (i == 2 && compNoC == null)
                    {
                        AddDataToIR(componentNoC);
                    }
                }
            }
            else
            {
                AddDataToIR(componentNoA);
                AddDataToIR(componentNoB);
                AddDataToIR(componentNoC);
            }
        }
        #endregion

        #region AddDataToIR
        /// <summary>
        /// Adds an unused-in-BSR, non-default entry with a random non-negative BatchId. The colour
        /// comes from the BSRDL lookup by product name, component and product colour. It does
        /// nothing while productData_1 is null.
        /// </summary>
        private void AddDataToIR(long _compNo)
        {
            if (productData_1 != null)
            {


                sM_IR_InspectionRecordBO.batchSummaryBOs.Add(new BatchSummaryBO()
                {
                    BatchId = random.Next(),
                    ProjectId = sM_IR_InspectionRecordBO.ProjectId,
                    UsedInIR = true,
                    ProductId = CoatApplyController.GetTopProductData(productData_1.BrandFamilyDetail),
                    IsDeleted = false,
                    CompNo = _compNo,
                    UsedInBSR = false,
                    DefaultChecked = false,
                    Colour = _bsrDL.GetProductColour(productData_1.ProductName, _compNo, productData_1.Colour),



                });
            }
        }
        #endregion

        #region SetDataWhen IsDefault Checked
        /// <summary>
        /// Adds one default entry each time a product batch entry's CompNo matches a found default,
        /// so two product entries for the same component add it twice.
        /// </summary>
        private void SetDataWhenIsDefaultChecked()
        {
            if (productData_1 != null && productData_1.batchSummaryBOs != null)
            {
                for (int i = 0; i < productData_1.batchSummaryBOs.Count; i++)
                {
                    if (compNoA != null && compNoA.CompNo == productData_1.batchSummaryBOs[i].CompNo)
                    {
                        // SiteId.Value requires the default entry to carry a site ID.
                        AddDefaultCheckedDataToIR(compNoA.BatchId, componentNoA, compNoA.SiteId.Value, compNoA.BatchCode, compNoA.ProductId);
                    }

                    if (compNoB != null && compNoB.CompNo == productData_1.batchSummaryBOs[i].CompNo)
                    {
                        AddDefaultCheckedDataToIR(compNoB.BatchId, componentNoB, compNoB.SiteId.Value, compNoB.BatchCode, compNoB.ProductId);
                    }

                    if (compNoC != null && compNoC.CompNo == productData_1.batchSummaryBOs[i].CompNo)
                    {
                        AddDefaultCheckedDataToIR(compNoC.BatchId, componentNoC, compNoC.SiteId.Value, compNoC.BatchCode, compNoC.ProductId);
                    }
                }
            }
        }
        #endregion

        #region AddDataWhenIsdefaultClicked
        /// <summary>
        /// Copies the default's batch ID, site, code and product, and marks the entry as used in
        /// BSR and default checked.
        /// </summary>
        private void AddDefaultCheckedDataToIR(long _batchId, long _compNo, long _siteId, string _batchCode, long? productId)
        {
            sM_IR_InspectionRecordBO.batchSummaryBOs.Add(new BatchSummaryBO
            {
                BatchId = _batchId,
                ProjectId = sM_IR_InspectionRecordBO.ProjectId,
                UsedInIR = true,
                UsedInBSR = true,
                DefaultChecked = true,
                ProductId = productId,
                SiteId = _siteId,
                BatchCode = _batchCode,
                IsDeleted = false,
                CompNo = _compNo,
                Colour = _bsrDL.GetProductColour(productData_1.ProductName, _compNo, productData_1.Colour)
            });
        }
        #endregion

        #region Check the BN item isDefault or not
        /// <summary>
        /// Takes the first product batch entry for each component; if the product has no list,
        /// compNoA to compNoC keep their earlier values.
        /// </summary>
        private void CheckIfBNisDefaultChecked()
        {
            if (productData_1 != null && productData_1.batchSummaryBOs != null)
            {
                compNoA = productData_1.batchSummaryBOs.Where(pro => pro != null && pro.CompNo == componentNoA).FirstOrDefault();
                compNoB = productData_1.batchSummaryBOs.Where(pro => pro != null && pro.CompNo == componentNoB).FirstOrDefault();
                compNoC = productData_1.batchSummaryBOs.Where(pro => pro != null && pro.CompNo == componentNoC).FirstOrDefault();
            }
        }
        #endregion

        #region Get Topcoat Product Data
        /// <summary>
        /// Reloads from the site specification when the record has no product info, or is unsaved
        /// (ID 0) with any product ID of 0. The source follows the task type's reference
        /// sub-category. Any other sub-category leaves productData unchanged before mapping.
        /// </summary>
        private void GetProductData()
        {
            if (sM_IR_InspectionRecordBO.ProductInfo == null || sM_IR_InspectionRecordBO.ProductInfo.Count == 0 || (sM_IR_InspectionRecordBO.InspectionRecordsID == 0 && !sM_IR_InspectionRecordBO.ProductInfo.All(x => x.Productid != 0)))
            {
                var _taskType = RCDL.GetReferenceCodeModel(Convert.ToInt32(sM_IR_InspectionRecordBO.TaskTypeCode)).ReferenceSubCategory;
                switch (_taskType)
                {
                    case "Apply Coat":
                        productData = CoatApplyController.GetSiteSpecDataForAppyCoat(sM_IR_InspectionRecordBO.ProjectId, sM_IR_InspectionRecordBO.SSISystemPositionId.Value, Convert.ToInt32(sM_IR_InspectionRecordBO.HullMapId), Convert.ToInt32(sM_IR_InspectionRecordBO.TaskTypeCode));
                        break;
                    case "Dry Coat":
                        productData = CoatDryController.GetSiteSpecDataForDryCoat(sM_IR_InspectionRecordBO.ProjectId, sM_IR_InspectionRecordBO.SSISystemPositionId.Value, Convert.ToInt32(sM_IR_InspectionRecordBO.HullMapId), Convert.ToInt32(sM_IR_InspectionRecordBO.TaskTypeCode), sM_IR_InspectionRecordBO.InspectionRecordsID);
                        break;
                }
                sM_IR_InspectionRecordBO = IRCommonDL.MappingProductInfo(sM_IR_InspectionRecordBO, productData);
            }
            else
            {
                productData = new List<BELRANIXProductsInfoBO>();
                foreach (var pinfo in sM_IR_InspectionRecordBO.ProductInfo)
                {
                    productData.Add(pinfo);
                }
            }
        }
        #endregion

        #region Find Views
        private void FindViews()
        {
            rowBatchLayout = view.FindViewById<LinearLayout>(Resource.Id.inrBLayout);
            outerListView = view.FindViewById<RecyclerView>(Resource.Id.inrBOuterRecyclerView);
        }
        #endregion


        public override View GetView()
        {
            return view;
        }

        /// <summary>
        /// Reassigning the existing layout parameters makes the view request a new layout. It
        /// returns early when no adapter is attached, and the cast throws for any adapter type
        /// other than RowBatchNumberAdapter.
        /// </summary>
        public static void setListViewHeight(RecyclerView listview)
        {
            RowBatchNumberAdapter listAdapter = (RowBatchNumberAdapter)listview.GetAdapter();
            if (listAdapter == null)
                // pre-condition
                return;
            int padding = listview.PaddingTop + listview.PaddingTop;
            var param = listview.LayoutParameters;
            listview.LayoutParameters = param;
        }

        #region Base Class Methods
        /// <summary>
        /// These required overrides perform no action for the batch screen.
        /// </summary>
        public override void DeleteRowData()
        {
        }

        public override void OnBackBtnClick()
        {

        }

        public override void OnScreenVisible()
        {

        }

        public override void DeletePhoto()
        {

        }
        #endregion
    }
}
