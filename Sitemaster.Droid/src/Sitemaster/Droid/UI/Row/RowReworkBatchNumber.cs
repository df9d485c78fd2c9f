/*
 * Builds the Android row that lists the batch entries of the selected rework product, grouped by
 * component. The constructor works on the product shared through RowReworkFCSSub.selectedProduct.
 * It drops empty entries, seeds batchSummaryBOs from the product's IRBatchSummary records when the
 * list is empty, and adds placeholder entries for components up to ComponentCount that have none.
 * All of this changes the shared product's list in place, so anything else holding that product
 * sees the same entries. UpDateView then binds a RowBatchNumberAdapter to the inner RecyclerView
 * after a short delay, and GetCompandRowIndex maps a validation error back to a component group
 * and a row within it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.UI.Row
{
    /// <summary>
    /// Implements IUpdateScreen so that the BSRController it creates can be handed this row as its
    /// screen.
    /// </summary>
    [Activity(Label = "RowBatchNumber")]
    public class RowReworkBatchNumber : RowBase, IUpdateScreen
    {
        Activity activity;
        BaseController baseController;
        Android.Views.View view;
        AndroidX.RecyclerView.Widget.RecyclerView outerListView;
        BSRController bSRController;
        InspectionRecordBO sM_IR_InspectionRecordBO;
        public static List<BatchSummaryBO> componentBatchSummary;
        List<BELRANIXProductsInfoBO> productData;
        /// <summary>
        /// The product being edited, taken by reference from RowReworkFCSSub.selectedProduct, so
        /// every add or remove below lands on that shared object.
        /// </summary>
        BELRANIXProductsInfoBO productData_1;
        /// <summary>
        /// IRBatchSummary records found per component by CheckIfBNisDefaultChecked; a null value
        /// means no record was found, and SetDataWhenIsDefaultisNotChecked then adds a placeholder
        /// for that component.
        /// </summary>
        IRBatchSummaryDetailsBO compNoA, compNoB, compNoC;
        /// <summary>
        /// Component ids looked up for the codes CMP01, CMP02 and CMP03; they become the CompNo of
        /// new entries and are matched against CompNo when checking for missing components.
        /// </summary>
        long componentNoA, componentNoB, componentNoC;
        RowBatchNumberAdapter batchNumberAdapter;
        Random random = new Random();
        /// <summary>
        /// Used by UpDateView to delay binding the adapter to the inner list.
        /// </summary>
        Handler h = new Handler();
        BSRDL _bsrDL = new BSRDL();

        public RowReworkBatchNumber()
        {

        }
        /// <summary>
        /// RowReworkFCSSub.selectedProduct must be set before this runs, because the seeding below
        /// dereferences it without a null check.
        /// </summary>
        public RowReworkBatchNumber(Activity _activity, BaseController _baseController)
        {
            activity = _activity;
            baseController = _baseController;
            sM_IR_InspectionRecordBO = baseController.sM_IR_InspectionRecords;
            bSRController = new BSRController(this);
            view = activity.LayoutInflater.Inflate(Resource.Layout.IRRework_batchnumberrow, null);
            componentNoA = bSRController.GetBatchNumberID("CMP01");
            componentNoB = bSRController.GetBatchNumberID("CMP02");
            componentNoC = bSRController.GetBatchNumberID("CMP03");
            if (sM_IR_InspectionRecordBO.ProductInfo != null)
            {
                // AddRange copies only the references, so these are the same product objects the
                // inspection record holds.
                productData = new List<BELRANIXProductsInfoBO>();
                productData.AddRange(sM_IR_InspectionRecordBO.ProductInfo);
            }
            productData_1 = RowReworkFCSSub.selectedProduct;
            // Runs before seeding so that entries with neither site nor batch code, such as
            // placeholders from AddDataToIR, are dropped first; if that leaves the list empty, it
            // is rebuilt from IRBatchSummary below.
            DeleteEmptyBatches();
            if (productData_1.IRBatchSummary != null && productData_1.IRBatchSummary.Count > 0)
            {
                // Seeding only happens on a null or empty list, so existing entries are never
                // merged with the IRBatchSummary records.
                if (productData_1.batchSummaryBOs == null || productData_1.batchSummaryBOs.Count == 0)
                {
                    if(productData_1.batchSummaryBOs == null)
                    {
                        productData_1.batchSummaryBOs = new List<BatchSummaryBO>();
                    }
                    foreach(var s in productData_1.IRBatchSummary)
                    {
                        // Each filled component of an IRBatchSummary record adds its own entry, in
                        // the order A, B, C. For example, a record with both A and B filled yields
                        // an A entry and a B entry.
                        if (s.SiteIdA != null && s.BatchCodeA?.Length > 0)
                        {
                            productData_1.batchSummaryBOs.Add(new BatchSummaryBO()
                            {
                                SiteId = s.SiteIdA,
                                CompNo = s.compNoA,
                                BatchCode = s.BatchCodeA,
                                BatchId = s.BatchId,
                                Colour = productData_1.Colour,
                                ProductId = productData_1.Productid,
                                ProjectId = baseController.sM_IR_InspectionRecords.ProjectId,
                                UsedInIR = true,
                                IsDeleted = false,
                                DefaultChecked = false,
                                UsedInBSR= false,
                                BrandFamilyDetail = productData_1.BrandFamilyDetail
                            });
                        }
                        if (s.SiteIdB != null && s.BatchCodeB?.Length > 0)
                        {
                            productData_1.batchSummaryBOs.Add(new BatchSummaryBO()
                            {
                                SiteId = s.SiteIdB,
                                CompNo = s.compNoB,
                                BatchCode = s.BatchCodeB,
                                BatchId = s.BatchId,
                                Colour = productData_1.Colour,
                                ProductId = productData_1.Productid,
                                ProjectId = baseController.sM_IR_InspectionRecords.ProjectId,
                                UsedInIR = true,
                                IsDeleted = false,
                                DefaultChecked = false,
                                UsedInBSR= false,
                                BrandFamilyDetail = productData_1.BrandFamilyDetail
                            });
                        }
                        if (s.SiteIdC != null && s.BatchCodeC?.Length > 0)
                        {
                            productData_1.batchSummaryBOs.Add(new BatchSummaryBO()
                            {
                                SiteId = s.SiteIdC,
                                CompNo = s.compNoC,
                                BatchCode = s.BatchCodeC,
                                BatchId = s.BatchId,
                                Colour = productData_1.Colour,
                                ProductId = productData_1.Productid,
                                ProjectId = baseController.sM_IR_InspectionRecords.ProjectId,
                                UsedInIR = true,
                                IsDeleted = false,
                                DefaultChecked = false,
                                UsedInBSR= false,
                                BrandFamilyDetail = productData_1.BrandFamilyDetail
                            });
                        }
                    }
                }
            }
            
            // After the seeding above, the list is still null only when IRBatchSummary was null or
            // empty; an empty list gets one placeholder per component, and a non-empty list has
            // only its missing components filled in.
            if (productData_1.batchSummaryBOs == null)
            {
                //if batchsummaybo is null
                IfbatchSummaryIsNull();
            }
            else if(productData_1.batchSummaryBOs.Count == 0)//Is Default not checked
            {
                SetDataWhenIsDefaultisNotChecked();
            }
            else if (productData_1.batchSummaryBOs[0] != null)
            {
                SetDataIfNoRecord();
            }
            // Entries kept from before may lack BrandFamilyDetail; they take the product's value,
            // which the seeded entries and placeholders already carry.
            foreach(var x in productData_1.batchSummaryBOs)
            {
                if(x != null)
                {
                    if(x.BrandFamilyDetail == null)
                    {
                        x.BrandFamilyDetail = productData_1.BrandFamilyDetail;
                    }
                }
            }
            FindViews();
            // Tapping the row clears focus in the inner list and hides the soft keyboard, using
            // the focused view's window token or, when nothing has focus, the decor root view's
            // token.
            view.Click += delegate
            {
                outerListView.ClearFocus();
                if (activity != null && activity.CurrentFocus != null)
                {
                    InputMethodManager imm = (InputMethodManager)activity.GetSystemService(Activity.InputMethodService);
                    if (imm != null)
                        imm.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
                else if (activity != null)
                {
                    InputMethodManager imm = (InputMethodManager)activity.GetSystemService(Activity.InputMethodService);
                    if (imm != null)
                        imm.HideSoftInputFromWindow(activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                }
            };
        }
        /// <summary>
        /// Removes null entries and entries whose SiteId and BatchCode are both null; an entry with
        /// just one of them set is kept. For example, [null, {SiteId 5, BatchCode null}, {null,
        /// null}] leaves only the middle entry.
        /// </summary>
        private void DeleteEmptyBatches()
        {
            int batchCount = 0;
            if (productData_1 != null && productData_1.batchSummaryBOs != null)
            {
                batchCount = productData_1.batchSummaryBOs.Count;
            }
            // Walks backwards so that RemoveAt(k) does not shift the entries still to be visited.
            // When the list is null or empty, batchCount stays 0 and the loop does not run.
            for (int k = batchCount - 1; k >= 0; k--)
            {
                if (productData_1.batchSummaryBOs[k] == null)
                {
                    productData_1.batchSummaryBOs.RemoveAt(k);
                }
                else
                {
                    if (productData_1.batchSummaryBOs[k].SiteId == null)
                    {
                        if (productData_1.batchSummaryBOs[k].BatchCode == null)
                        {
                            productData_1.batchSummaryBOs.RemoveAt(k);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reached only when IRBatchSummary was null or empty, so CheckIfBNisDefaultChecked leaves
        /// compNoA, compNoB and compNoC null. Every component up to ComponentCount then gets a
        /// placeholder, and the default-checked loop has no records to visit. The placeholders must
        /// come first because SetDataWhenIsDefaultChecked indexes batchSummaryBOs by record
        /// position.
        /// </summary>
        private void IfbatchSummaryIsNull()
        {
            productData_1.batchSummaryBOs = new List<BatchSummaryBO>();
            CheckIfBNisDefaultChecked();

            SetDataWhenIsDefaultisNotChecked();
            SetDataWhenIsDefaultChecked();
        }
        /// <summary>
        /// Adds a placeholder for each of the first ComponentCount components (A, B, C in that
        /// order) that has no entry with its CompNo. Convert.ToInt32 turns a null count into 0, so
        /// nothing is added, and counts above 3 add nothing more. For example, a count of "2" with
        /// only an A entry adds one B placeholder.
        /// </summary>
        private void SetDataIfNoRecord()
        {
            if (productData_1 != null)
            {
                for (int i = 0; i < Convert.ToInt32(productData_1.ComponentCount); i++)
                {
                    if (i == 0)
                    {
                        if (productData_1.batchSummaryBOs.Where(ir => ir.CompNo == componentNoA).Select(ir => ir.CompNo).ToList().Count == 0)
                        {
                            AddDataToIR(componentNoA);
                        }
                    }
                    else if (i == 1)
                    {
                        if (productData_1.batchSummaryBOs.Where(ir => ir.CompNo == componentNoB).Select(ir => ir.CompNo).ToList().Count == 0)
                        {
                            AddDataToIR(componentNoB);
                        }
                    }
                    else if (i == 2)
                    {
                        if (productData_1.batchSummaryBOs.Where(ir => ir.CompNo == componentNoC).Select(ir => ir.CompNo).ToList().Count == 0)
                        {
                            AddDataToIR(componentNoC);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// For each index below ComponentCount, adds a placeholder when that component's record
        /// from CheckIfBNisDefaultChecked is null. int.Parse throws on a non-numeric count, and a
        /// null count adds all three components regardless.
        /// </summary>
        private void SetDataWhenIsDefaultisNotChecked()
        {
            if (productData_1 != null && productData_1.ComponentCount != null)
            {
                for (int i = 0; i < (int.Parse(productData_1.ComponentCount)); i++)
                {
                    if (i == 0)
                    {
                        if (compNoA == null)
                        {
                            AddDataToIR(componentNoA);
                        }
                    }
                    else if (i == 1)
                    {
                        if (compNoB == null)
                        {
                            AddDataToIR(componentNoB);
                        }
                    }
                    else if (i == 2)
                    {
                        if (compNoC == null)
                        {
                            AddDataToIR(componentNoC);
                        }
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
        /// <summary>
        /// The placeholder gets a random non-negative BatchId and no SiteId or BatchCode. Unless
        /// those are filled in later, DeleteEmptyBatches removes it the next time this row is
        /// built.
        /// </summary>
        private void AddDataToIR(long _compNo)
        {
            if (productData_1 != null)
            {
                BatchSummaryBO dummyData = new BatchSummaryBO()
                {
                    BatchId = random.Next(),
                    ProjectId = baseController.sM_IR_InspectionRecords.ProjectId,
                    UsedInIR = true,
                    ProductId = CoatApplyController.GetTopProductData(productData_1.BrandFamilyDetail),
                    IsDeleted = false,
                    CompNo = _compNo,
                    UsedInBSR= false,
                    DefaultChecked = false,
                    Colour = _bsrDL.GetProductColour(productData_1.ProductName, _compNo, productData_1.Colour),
                    BrandFamilyDetail = productData_1.BrandFamilyDetail
                };
                productData_1.batchSummaryBOs.Add(dummyData);
            }
        }
        /// <summary>
        /// For each index i of IRBatchSummary, compares each component's stored record with
        /// batchSummaryBOs[i].CompNo and adds a default-checked entry on a match. The list
        /// therefore needs at least as many entries as there are records, and a matched record with
        /// a null SiteIdA, SiteIdB or SiteIdC throws at .Value.
        /// </summary>
        private void SetDataWhenIsDefaultChecked()
        {
            if (productData_1 != null && productData_1.IRBatchSummary != null)
            {
                long defaultTopProdId = ACIRDL.GetTopProductData(productData_1.BrandFamilyDetail);

                for (int i = 0; i < productData_1.IRBatchSummary.Count; i++)
                {
                    if (compNoA != null)
                    {
                        if (compNoA.compNoA == productData_1.batchSummaryBOs[i].CompNo)
                        {
                            AddDefaultCheckedDataToIR(compNoA.BatchId, componentNoA, compNoA.SiteIdA.Value, compNoA.BatchCodeA, defaultTopProdId);
                        }
                    }
                    if (compNoB != null)
                    {
                        if (compNoB.compNoB == productData_1.batchSummaryBOs[i].CompNo)
                        {
                            AddDefaultCheckedDataToIR(compNoB.BatchId, componentNoB, compNoB.SiteIdB.Value, compNoB.BatchCodeB, defaultTopProdId);
                        }
                    }
                    if (compNoC != null)
                    {
                        if (compNoC.compNoC == productData_1.batchSummaryBOs[i].CompNo)
                        {
                            AddDefaultCheckedDataToIR(compNoC.BatchId, componentNoC, compNoC.SiteIdC.Value, compNoC.BatchCodeC, defaultTopProdId);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Unlike the placeholders from AddDataToIR, these entries carry the site and batch code
        /// from the IRBatchSummary record and are flagged UsedInBSR and DefaultChecked.
        /// </summary>
        private void AddDefaultCheckedDataToIR(long _batchId, long _compNo, long _siteId, string _batchCode, long? productId)
        {
            BatchSummaryBO dummyData = new BatchSummaryBO()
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
                Colour = _bsrDL.GetProductColour(productData_1.ProductName, _compNo, productData_1.Colour),
                BrandFamilyDetail = productData_1.BrandFamilyDetail
            };
            productData_1.batchSummaryBOs.Add(dummyData);
        }
        /// <summary>
        /// Picks, per component, the first IRBatchSummary record whose compNoA, compNoB or compNoC
        /// equals 1, 2 or 3 respectively; FirstOrDefault yields null when none matches. With no
        /// IRBatchSummary, the fields keep their previous values.
        /// </summary>
        private void CheckIfBNisDefaultChecked()
        {

            if (productData_1 != null && productData_1.IRBatchSummary != null)
            {
                compNoA = productData_1.IRBatchSummary.Where(pro => pro.compNoA == 1).FirstOrDefault();


                compNoB = productData_1.IRBatchSummary.Where(pro => pro.compNoB == 2).FirstOrDefault();


                compNoC = productData_1.IRBatchSummary.Where(pro => pro.compNoC == 3).FirstOrDefault();
            }
        }
        /// <summary>
        /// Only final inspection and secondary system controllers get the adapter bound here; for
        /// any other controller the list stays empty until UpDateView is called from outside.
        /// </summary>
        private void FindViews()
        {
            outerListView = view.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.IRRow_batch_number_list_inner_ver);
            if (baseController is FinalInspectionController || baseController is SecondarySystem_SP_AController)
            {
                this.UpDateView(null);
            }
        }
        public override Android.Views.View GetView()
        {
            return view;
        }
        /// <summary>
        /// The adapter is created once and reused on later calls. A null ComponentCount is written
        /// back as "0" on the shared product before int.Parse, so the adapter gets zero components.
        /// </summary>
        public override void UpDateView(BasExpandableAdapter basExpandableAdapter)
        {
            if (batchNumberAdapter == null)
            {
                if (productData_1.ComponentCount == null)
                    productData_1.ComponentCount = "0";
                batchNumberAdapter = new RowBatchNumberAdapter(activity, baseController, productData_1, productData_1.ProductName, int.Parse(productData_1.ComponentCount), this as RowBase);
            }
            Action executionBlock = () =>
            {
                outerListView.SetAdapter(batchNumberAdapter);
                batchNumberAdapter.NotifyDataSetChanged();
                setListViewHeight(outerListView);
            };
            // Binding runs 30 ms later through the handler, so this method returns before the list
            // is attached; each call posts another bind of the same adapter.
            h.PostDelayed(executionBlock, 30);
        }
        /// <summary>
        /// Returns early when the list has no adapter. Otherwise it assigns the unchanged
        /// LayoutParameters back to the list, which makes Android request a new layout so the list
        /// measures again for its content.
        /// </summary>
        public static void setListViewHeight(AndroidX.RecyclerView.Widget.RecyclerView listview)
        {

            if ((RowBatchNumberAdapter)listview.GetAdapter() == null)
            {
                return;
            }
            int top = listview.PaddingTop;
            int bottom = listview.PaddingTop;
            ViewGroup.LayoutParams par = listview.LayoutParameters;
            listview.LayoutParameters = par;
        }
        #region IUpdateScreen interface methods implementations
        /// <summary>
        /// ErrorMessage.ParentId indexes the inspection record's ProductInfo and Id indexes that
        /// product's batchSummaryBOs. The result is the component group (0 to 2) and the entry's
        /// position among entries with the same CompNo. For example, with entries [A, B, A] and Id
        /// 2, the code CMP01 gives 0 and the filtered list [A, A] gives 1, so the result is (0, 1).
        /// </summary>
        public Tuple<int, int> GetCompandRowIndex(ErrorMessage errorMessage)
        {
            // Stays -1 when the entry's component code is none of CMP01, CMP02 or CMP03.
            int CompandRowIndex = -1;
            var exceptionItem = sM_IR_InspectionRecordBO.ProductInfo[errorMessage.ParentId].batchSummaryBOs[errorMessage.Id];
            switch (bSRController.GetCompCode(exceptionItem.CompNo.Value))
            {
                case "CMP01":
                    CompandRowIndex = 0;
                    break;

                case "CMP02":
                    CompandRowIndex = 1;
                    break;

                case "CMP03":
                    CompandRowIndex = 2;
                    break;
            }
            int rowIndex = sM_IR_InspectionRecordBO.ProductInfo[errorMessage.ParentId].batchSummaryBOs.Where(x => x.CompNo == exceptionItem.CompNo).ToList().IndexOf(exceptionItem);
            return new Tuple<int, int>(CompandRowIndex, rowIndex);
        }

        public override void DeleteRowData()
        {
            
        }

        public override void OnBackBtnClick()
        {
           
        }

        /// <summary>
        /// These IUpdateScreen callbacks have empty bodies, so any call to them, including from the
        /// BSRController created with this row, has no effect.
        /// </summary>
        public void PopulateData(object obj)
        {
            
        }

        public void ShowError(object obj)
        {
            
        }

        public void ShowDialog(object obj)
        {
            
        }

        public void ShowSuccess(object obj)
        {
            
        }

        public void NavigateToScreen()
        {
            
        }
        #endregion
    }
}
