/*
 * Shows the products of the current inspection record's coating system as a list of rows, lets the
 * user add a product through a dialog of cascading spinners, and lets them select rows to delete.
 * The record's ProductInfo collection on the base controller is the shared state: the constructor
 * fills it from site specification data when it is empty, AddCoatingLayouts redraws the rows from
 * it, and the add and delete paths change it, redraw, and set the controller's hasChanged flag.
 * Each row's tag is its index in ProductInfo, which ties clicks, selection and deletion to list
 * positions. In the add dialog, each choice of brand type, family, market name and colour narrows
 * the options of the next spinner, which are loaded through IRCommonDL.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Sitemaster.Controllers;
using Sitemaster.Controllers.Sync;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Double = System.Double;

namespace Sitemaster.Droid.UI.Row
{
    /// <summary>
    /// Row of an inspection screen that lists coating products and supports adding products and
    /// multi-select deletion.
    /// </summary>
    [Activity(Label = "RowFinalCoatingSystem")]
    public class RowReworkCoatingSystem : BaseRow
    {
        /// <summary>
        /// Host activity; used for inflating layouts, dialogs, starting the detail activity and
        /// running work on the UI thread.
        /// </summary>
        Activity _mActivity;
        /// <summary>
        /// Controller whose sM_IR_InspectionRecords.ProductInfo holds the products this row shows
        /// and edits.
        /// </summary>
        BaseController _mBaseController;
        /// <summary>
        /// Filter built up by the add dialog's spinners; GetAdaptor and BtnAdd_Click read it, and
        /// each spinner clears the fields of the spinners after it.
        /// </summary>
        ProductDetailsFetch _mProductDetailsFetch;
        /// <summary>
        /// Add button inside the add dialog, not the one on the main view; it stays disabled until
        /// a colour has been chosen or typed.
        /// </summary>
        Button btnAdd;
        /// <summary>
        /// The add dialog currently or last shown; DismissAlert closes it only while it is showing.
        /// </summary>
        Android.App.AlertDialog alert;
        Button cancelbutton;
        EditText _mOtherColour;
        Spinner _mFamilySpinner;
        View _mCoatingSystemView;
        Spinner _mBrandTypeSpinner;
        Spinner _mColorTypeSpinner;
        Spinner _mMarketNameSpinner;
        LinearLayout layoutCoatingList;
        LinearLayout _mOtherColourLayout;
        ImageButton _mDropdownBtnBrand,_mDropdownBtnFullMarket,_mDropdownBtnColor;
        /// <summary>
        /// Static, so it is shared by all instances; AddCoatingLayouts points it at the
        /// controller's ProductInfo, so it is the same collection rather than a copy.
        /// </summary>
        public static ObservableCollection<BELRANIXProductsInfoBO>? mProductData;
        /// <summary>
        /// Row indices (the rows' tags) chosen for deletion; created on the first long click and
        /// null until then.
        /// </summary>
        List<long?> selectedProducts;
        /// <summary>
        /// True while selection mode is on; a plain click then toggles a row instead of opening its
        /// details.
        /// </summary>
        bool isSelected;
        bool isResumeCalled = false;
        ProgressDialogViews progressDialog;
        /// <summary>
        /// Runs CallHandlerEvent's delayed text recolouring on the thread that created this row.
        /// </summary>
        Handler handler = new Handler();
        BSRDL bSRDL;
        public RowReworkCoatingSystem()
        {

        }

        /// <summary>
        /// Loads product data into the controller during construction, so ProductInfo may already
        /// be filled before any view exists.
        /// </summary>
        public RowReworkCoatingSystem(Activity _activity, BaseController baseController)
        {
            _mActivity = _activity;
            _mBaseController = baseController;
            sequentialInspection = _mActivity as SequentialInspectionProcess;
            progressDialog = new ProgressDialogViews(_mActivity);
            GetProductData();
            bSRDL = new BSRDL();
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Saves the controller's changed flag and restores it at the end, so the flag ends as
            // it was, whatever building the views does to it.
            var x = _mBaseController.GetHasChangedFromBaseController();
            _mCoatingSystemView = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.coating_system_view, null);
            layoutCoatingList = _mCoatingSystemView.FindViewById<LinearLayout>(Resource.Id.linlayout);
            // Wires the add button of the main view; the add button inside the dialog is looked up
            // separately in FindDialogViews.
            var btnAdd = _mCoatingSystemView.FindViewById<Button>(Resource.Id.btnAdd);
            btnAdd.Click += BtnAddButton_Click;
            AddCoatingLayouts();
            _mBaseController.UpdateHasChanged(x);
            return _mCoatingSystemView;
        }

        /// <summary>
        /// Keeps the controller's changed flag unchanged across the base resume call in the same
        /// way as OnCreateView.
        /// </summary>
        public override void OnResume()
        {
            var x = _mBaseController.GetHasChangedFromBaseController();
            base.OnResume();
            isResumeCalled = true;
            _mBaseController.UpdateHasChanged(x);
        }
        /// <summary>
        /// Rebuilds every row from scratch from ProductInfo, so it is called after each add, delete
        /// and visibility change instead of patching single rows.
        /// </summary>
        void AddCoatingLayouts()
        {
            layoutCoatingList.RemoveAllViews();
            mProductData = _mBaseController.sM_IR_InspectionRecords.ProductInfo;
            if (mProductData != null && mProductData.Count > 0)
            {
                // Counts the "SC" rows seen so far so they are left out of the numbering. Example:
                // coat types SC, A, B give a hidden label, then #1 (2 − 1) and #2 (3 − 1).
                int PrimeCount = 0;
                for (int i = 0; i < mProductData.Count; i++)
                {
                    View _mSubView = base.LayoutInflater.Inflate(Resource.Layout.coatingsystemrow, null);
                    TextView tvProdCountlabel = _mSubView.FindViewById<TextView>(Resource.Id.prodcountlbl);
                    TextView tvCoatTypeMsg = _mSubView.FindViewById<TextView>(Resource.Id.CoatTypeMsgLbl);
                    TextView tvFamilyMsg = _mSubView.FindViewById<TextView>(Resource.Id.familytypemsgLbl);
                    TextView tvtvColorTypeMsg = _mSubView.FindViewById<TextView>(Resource.Id.tvcolortype_lbl);

                    if (mProductData[i].CoatType == "SC")
                    {
                        tvProdCountlabel.Visibility = ViewStates.Invisible;
                        PrimeCount++;
                    }
                    else
                    {
                        tvProdCountlabel.Text = string.Format("{0}{1}", "#", (i + 1) - PrimeCount);
                    }
                    tvCoatTypeMsg.Text = mProductData[i].CoatType;
                    // The tag is the product's index in ProductInfo; selection, deletion and the
                    // detail screen all rely on it matching that position.
                    _mSubView.Tag = i;
                    tvFamilyMsg.Text = mProductData[i].BrandFamilyDetail;
                    // Shows a typed-in other colour when there is one, otherwise the standard
                    // colour.
                    if (mProductData[i].ProductOtherColor == null || mProductData[i].ProductOtherColor == string.Empty)
                    {
                        tvtvColorTypeMsg.Text = mProductData[i].Colour;
                    }
                    else
                    {
                        tvtvColorTypeMsg.Text = mProductData[i].ProductOtherColor;
                    }
                    _mSubView.Click += ShowProductDetails;
                    _mSubView.LongClick += SelectProductDetails;
                    layoutCoatingList.AddView(_mSubView);
                }
            }
        }
        /// <summary>
        /// Long click starts selection mode by selecting the pressed row. With only one product it
        /// shows the ProductValidation error instead, so at least one product is always kept.
        /// </summary>
        private void SelectProductDetails(object? sender, View.LongClickEventArgs e)
        {
            if (mProductData.Count > 1)
            {
                View tag = sender as View;
                if (selectedProducts is null)
                {
                    selectedProducts = new List<long?>();
                }

                // Only the first long click selects a row; while selection mode is on, plain
                // clicks add or remove rows.
                if (!isSelected)
                {
                    isSelected = true;
                    AllSelectedViews(tag);
                }
            }
            else
            {
                DialogViews dialog = new DialogViews(_mActivity);
                dialog.ShowError(Utility.GetLocalizedString(_mActivity, "ProductValidation"), false);
            }
        }

        /// <summary>
        /// In selection mode a click toggles the row; otherwise it opens ProductsDetailActivity for
        /// that row's index. After either path, selection mode ends once no rows remain selected.
        /// </summary>
        private void ShowProductDetails(object? sender, EventArgs e)
        {
            View tag = sender as View;
            if (isSelected && selectedProducts.Count > 0)
            {
                // The int tag is converted to long? to match the list's element type, so Contains
                // and Remove compare by value.
                if (selectedProducts.Contains((int)tag.Tag))
                {
                    tag.SetBackgroundResource(Resource.Drawable.roundedtextbackground);
                    selectedProducts.Remove((int)tag.Tag);
                    // The activity is told the new selection count after each change, both here
                    // and in AllSelectedViews.
                    sequentialInspection.DeletePhotoFromIR(this, selectedProducts.Count);
                }
                else
                {
                    // Allows at most Count − 1 selected rows. Example: with 3 products, a third
                    // selection gives 3 > 2 and shows the error, so deletion cannot empty the
                    // list.
                    if ((selectedProducts.Count + 1) <= mProductData.Count - 1)
                    {
                        AllSelectedViews(tag);
                    }
                    else
                    {
                        DialogViews dialog = new DialogViews(_mActivity);
                        dialog.ShowError(Utility.GetLocalizedString(_mActivity, "ProductValidation"), false);
                    }
                }
            }
            else
            {
                // The controller is handed over through a static field, and only the index goes
                // through the intent.
                ProductsDetailActivity.mBaseController = _mBaseController;
                Intent intent = new Intent(_mActivity, typeof(ProductsDetailActivity));
                intent.PutExtra(ProductsDetailActivity.SELECTED_INDEX, (int)tag.Tag);
                _mActivity.StartActivity(intent);
            }
            if (selectedProducts is null || selectedProducts.Count == 0)
            {
                isSelected = false;
            }
        }

        /// <summary>
        /// Marks a row as selected by giving it the card background; OnBackBtnClick and deselection
        /// restore the rounded background.
        /// </summary>
        void AllSelectedViews(View productView)
        {
            productView.SetBackgroundResource(Resource.Drawable.carddrawable);
            selectedProducts.Add((int)productView.Tag);
            sequentialInspection.DeletePhotoFromIR(this, selectedProducts.Count);
        }

        public override View GetView()
        {
            return _mCoatingSystemView;
        }

        /// <summary>
        /// Each time this row becomes visible and its view exists, it is redrawn from ProductInfo,
        /// so products changed while it was hidden show up.
        /// </summary>
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);

            if (menuVisible)
            {
                if (_mCoatingSystemView != null)
                {
                    AddCoatingLayouts();
                }
            }
        }

        /// <summary>
        /// Fills ProductInfo only when it is empty and the host is a hull, tank or other-position
        /// inspection; in every other case it leaves the record as it is.
        /// </summary>
        void GetProductData()
        {
            ObservableCollection<BELRANIXProductsInfoBO> productData;
            if (_mBaseController.sM_IR_InspectionRecords.ProductInfo != null && _mBaseController.sM_IR_InspectionRecords.ProductInfo.Count>0)
            {
                productData = _mBaseController.sM_IR_InspectionRecords.ProductInfo;
            }
            else
            {
                var data = _mActivity as SequentialInspectionProcess;
                if (data.isHull || data.isTank || data.isOtherPosition)
                {
                    // The task id is HullMapId if set, otherwise TankID if set, otherwise 0.
                    // Example: HullMapId null and TankID 7 give 7.
                    var taskId = Convert.ToInt32(_mBaseController.sM_IR_InspectionRecords.HullMapId != null ? _mBaseController.sM_IR_InspectionRecords.HullMapId : _mBaseController.sM_IR_InspectionRecords.TankID != null ? _mBaseController.sM_IR_InspectionRecords.TankID : 0);
                    productData = FinalInspectionController.GetSiteSpecDataForFI(_mBaseController.sM_IR_InspectionRecords.ProjectId, _mBaseController.sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault(), taskId, Convert.ToInt32(_mBaseController.sM_IR_InspectionRecords.TaskTypeCode));
                    _mBaseController.sM_IR_InspectionRecords.ProductInfo = productData;
                }
            }
        }
        /// <summary>
        /// Opens the add-product dialog; its spinners and buttons are bound in FindDialogViews
        /// after it is shown.
        /// </summary>
        void BtnAddButton_Click(object? sender, EventArgs e)
        {
            View _mSubView = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.add_product_layout, null);
            var builder = new AlertDialog.Builder(_mActivity);
            builder.SetView(_mSubView);
            alert = builder.Create();
            alert.Window.SetBackgroundDrawableResource(Resource.Drawable.whitebackground);
            alert.Show();
            FindDialogViews(_mSubView);
        }
        /// <summary>
        /// Disables every spinner except the first, wires the cascade handlers, then builds the
        /// brand-type options on a worker thread while a progress dialog is shown.
        /// </summary>
        async void FindDialogViews(View view)
        {
            ProductSpinnerAdaptor productSpinner;
            progressDialog.ShowProgress();
            _mBrandTypeSpinner = view.FindViewById<Spinner>(Resource.Id.brandtypespinner);
            _mFamilySpinner = view.FindViewById<Spinner>(Resource.Id.familytypespinner);
            _mMarketNameSpinner = view.FindViewById<Spinner>(Resource.Id.marketnamespinner);
            _mColorTypeSpinner = view.FindViewById<Spinner>(Resource.Id.colortypespinner);
            _mDropdownBtnBrand = view.FindViewById<ImageButton>(Resource.Id.dropdownbtnbrand);
            _mDropdownBtnFullMarket= view.FindViewById<ImageButton>(Resource.Id.dropdownbtnmarket);
            _mDropdownBtnColor= view.FindViewById<ImageButton>(Resource.Id.dropdownbtncolor);

            btnAdd = view.FindViewById<Button>(Resource.Id.btnAdd);
            cancelbutton = view.FindViewById<Button>(Resource.Id.cancelbutton);
            _mOtherColour = view.FindViewById<EditText>(Resource.Id.et_coatingother);
            _mOtherColourLayout = view.FindViewById<LinearLayout>(Resource.Id.otherlayout);
            btnAdd.Click += BtnAdd_Click;
            cancelbutton.Click += Cancelbutton_Click;
            _mFamilySpinner.Enabled = false;
            _mMarketNameSpinner.Enabled = false;
            _mColorTypeSpinner.Enabled = false;

            _mBrandTypeSpinner.ItemSelected += _mBrandTypeSpinner_ItemSelected;
            _mFamilySpinner.ItemSelected += _mFamilySpinner_ItemSelected;
            _mMarketNameSpinner.ItemSelected += _mMarketNameSpinner_ItemSelected;
            _mColorTypeSpinner.ItemSelected += _mColorTypeSpinner_ItemSelected;
            _mOtherColour.TextChanged += SetOtherColour;
            // A new, empty filter per dialog, so the first GetAdaptor call is not narrowed by any
            // earlier choice.
            _mProductDetailsFetch = new ProductDetailsFetch();

            await Task.Run(() => {
                productSpinner = GetAdaptor();
                // The adapter is set through RunOnUiThread because the view must be changed on the
                // UI thread, not on the worker.
                _mActivity.RunOnUiThread(()=> _mBrandTypeSpinner.Adapter = productSpinner);
            }).ConfigureAwait(false);
            progressDialog.Dismiss();
        }

        private void Cancelbutton_Click(object? sender, EventArgs e)
        {
            DismissAlert();
        }

        void DismissAlert()
        {
            if (alert != null && alert.IsShowing)
            { alert.Dismiss(); }
        }
        /// <summary>
        /// Every colour change first disables Add and clears the other-colour text and the chosen
        /// colour; only a real choice (position &gt; 0) enables them again.
        /// </summary>
        private void _mColorTypeSpinner_ItemSelected(object? sender, AdapterView.ItemSelectedEventArgs e)
        {
            btnAdd.Enabled = false;
            // Clearing the text also raises SetOtherColour, which sets Colour to null and disables
            // Add.
            _mOtherColour.Text = "";
            _mProductDetailsFetch.Colour = null;
            _mOtherColourLayout.Visibility = ViewStates.Gone;
            if (e.Position > 0)
            {
                ProductSpinnerAdaptor spinnerSelection = _mColorTypeSpinner.Adapter as ProductSpinnerAdaptor;
                spinnerSelection.selectedPosition = e.Position;
                // "Other" in any letter case shows the free-text field; Add stays disabled until
                // SetOtherColour receives non-empty text.
                if (spinnerSelection.GetValue(e.Position).ToUpper() == "OTHER")
                {
                    _mOtherColourLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    btnAdd.Enabled = true;
                    _mProductDetailsFetch.Colour = spinnerSelection.GetValue(e.Position);
                }
            }
        }
        /// <summary>
        /// Non-empty text becomes the colour and enables Add; empty text clears the colour and
        /// disables Add.
        /// </summary>
        void SetOtherColour(object? sender, TextChangedEventArgs e)
        {
            if (_mOtherColour.Text.Length > 0)
            {
                _mProductDetailsFetch.Colour = _mOtherColour.Text;
                if (!btnAdd.Enabled)
                {
                    btnAdd.Enabled = true;
                }
            }
            else
            {
                _mProductDetailsFetch.Colour = null;
                btnAdd.Enabled = false;
            }
        }
        /// <summary>
        /// Position 0 is the "Select" entry from GetAdaptor; choosing it disables the colour
        /// spinner and greys its shown text.
        /// </summary>
        private void _mMarketNameSpinner_ItemSelected(object? sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position == 0)
            {
                _mColorTypeSpinner.Enabled = false;
                _mDropdownBtnColor.Enabled = false;
                CallHandlerEvent(_mColorTypeSpinner);
                
            }
            else
            {
                _mColorTypeSpinner.Enabled = true;
                _mDropdownBtnColor.Enabled = true;
            }

            if (_mMarketNameSpinner.Adapter != null)
            {
                ProductSpinnerAdaptor spinnerSelection = _mMarketNameSpinner.Adapter as ProductSpinnerAdaptor;
                spinnerSelection.selectedPosition = e.Position;
                // Stores the chosen market name and clears the colour, which depends on it.
                _mProductDetailsFetch.BrandFamilyDetail = spinnerSelection.GetValue(e.Position);
                _mProductDetailsFetch.Colour = "";
            }
            // Colour options are always rebuilt from the updated filter; unlike the earlier
            // spinners, a single option is not chosen automatically here.
            _mColorTypeSpinner.Adapter = GetAdaptor();

        }
        /// <summary>
        /// Stores the chosen family, clears the market name and colour that depend on it, and
        /// rebuilds the market-name options.
        /// </summary>
        private void _mFamilySpinner_ItemSelected(object? sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position == 0)
            {
                _mMarketNameSpinner.Enabled = false;
                _mDropdownBtnFullMarket.Enabled = false;
                CallHandlerEvent(_mMarketNameSpinner);
            }
            else
            {
                _mMarketNameSpinner.Enabled = true;
                _mDropdownBtnFullMarket.Enabled = true;    
            }

            if (_mFamilySpinner.Adapter != null)
            {
                ProductSpinnerAdaptor spinnerSelection = _mFamilySpinner.Adapter as ProductSpinnerAdaptor;
                spinnerSelection.selectedPosition = e.Position;
                _mProductDetailsFetch.BrandFamily = spinnerSelection.GetValue(e.Position);
            }
            _mProductDetailsFetch.BrandFamilyDetail = "";
            _mProductDetailsFetch.Colour = "";

            _mMarketNameSpinner.Adapter = GetAdaptor();
            // A count of 2 means "Select" plus one real option, so that option is chosen
            // automatically, which raises the market-name handler and continues the cascade.
            if(_mMarketNameSpinner.Adapter.Count == 2)
            {
                _mMarketNameSpinner.SetSelection(1);
            }

        }
        /// <summary>
        /// Top of the cascade: stores the brand type, clears every field below it, and rebuilds the
        /// family options. Position 0 disables the family spinner and _mDropdownBtnBrand.
        /// </summary>
        private void _mBrandTypeSpinner_ItemSelected(object? sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position == 0)
            {
                _mFamilySpinner.Enabled = false;
                _mDropdownBtnBrand.Enabled = false;
                CallHandlerEvent(_mFamilySpinner);        
            }
            else
            {
                _mFamilySpinner.Enabled = true;
                _mDropdownBtnBrand.Enabled = true;
            }

            ProductSpinnerAdaptor spinnerSelection = _mBrandTypeSpinner.Adapter as ProductSpinnerAdaptor;
            spinnerSelection.selectedPosition = e.Position;
            _mProductDetailsFetch.BasicProductType = spinnerSelection.GetValue(e.Position);
            _mProductDetailsFetch.BrandFamily = "";
            _mProductDetailsFetch.BrandFamilyDetail = "";
            _mProductDetailsFetch.Colour = "";

            _mFamilySpinner.Adapter = GetAdaptor();
            if (_mFamilySpinner.Adapter.Count == 2)
            {
                _mFamilySpinner.SetSelection(1);
            }
        }

        /// <summary>
        /// Builds the product from the filter with a sequence id based on the current maximum (0
        /// when there are no products), adds it to ProductInfo, redraws, closes the dialog and
        /// saves it through BSRDL.
        /// </summary>
        void BtnAdd_Click(object? sender, EventArgs e)
        {
            long maxProdSeqId = 0;
            if (_mBaseController.sM_IR_InspectionRecords.ProductInfo != null && _mBaseController.sM_IR_InspectionRecords.ProductInfo.Count > 0)
            {
                // Example: existing ProductSequenceID values 3 and 5 pass 5 to
                // FetchProductDetails.
                maxProdSeqId = _mBaseController.sM_IR_InspectionRecords.ProductInfo.Max(x => x.ProductSequenceID);
            }
            var _data=IRCommonDL.FetchProductDetails(_mProductDetailsFetch, DataFlowClass.ProjectId, maxProdSeqId);
            if (_mBaseController.sM_IR_InspectionRecords.ProductInfo == null)
            {
                _mBaseController.sM_IR_InspectionRecords.ProductInfo = new ObservableCollection<BELRANIXProductsInfoBO>();
            }
            _mBaseController.sM_IR_InspectionRecords.ProductInfo.Add(_data);
            AddCoatingLayouts();
            DismissAlert();
            bSRDL.AddBSRProduct(_data, _mBaseController.sM_IR_InspectionRecords.ProjectId);

            // Only a FinalInspectionController or a SecondarySystem_SP_AController gets its
            // hasChanged flag set; any other controller type is left as it is.
            var finalInspectionController = _mBaseController as FinalInspectionController;
            if (finalInspectionController != null)
            {
                finalInspectionController.hasChanged = true;
                return;
            }

            var secondarySystem_SP_AController = _mBaseController as SecondarySystem_SP_AController;
            if (secondarySystem_SP_AController != null)
            {
                secondarySystem_SP_AController.hasChanged = true;
                return;
            }
        }
        /// <summary>
        /// Position 0 of every spinner is the "Select" placeholder and the rest come from the
        /// current filter, which is why the handlers treat position 0 as no choice.
        /// </summary>
        ProductSpinnerAdaptor GetAdaptor()
        {
            var productList = new List<string> { "Select" };
            productList.AddRange(IRCommonDL.GetSecondarySystemProductDetails(_mProductDetailsFetch));
            return new ProductSpinnerAdaptor(productList, _mActivity);
        }

        public override void DeleteRowData()
        {
            // The products are collected by index first and then removed by reference, because
            // removing by index one after another would shift the later indices.
            List<BELRANIXProductsInfoBO> SelectedProdData = new List<BELRANIXProductsInfoBO>();
            for (int i = 0; i < selectedProducts.Count; i++)
            {
                SelectedProdData.Add(_mBaseController.sM_IR_InspectionRecords.ProductInfo[(int)selectedProducts[i]]);
            }

            foreach (var item in SelectedProdData)
            {
                _mBaseController.sM_IR_InspectionRecords.ProductInfo.Remove(item);
                if (_mBaseController.sM_IR_InspectionRecords.AmbientCondition != null)
                {
                    // ToList takes a snapshot of the matching ambient-condition entries, so they
                    // can be removed from the collection while looping over them.
                    foreach (var arFormDataValue in _mBaseController.sM_IR_InspectionRecords.AmbientCondition.Where(x => x.ProductId == item.productid).ToList())
                    {
                        _mBaseController.sM_IR_InspectionRecords.AmbientCondition.Remove(arFormDataValue);
                    }
                }
            }
            SelectedProdData.Clear();
            selectedProducts.Clear();
            isSelected = false;
            // Redrawing assigns fresh tags 0..Count−1, so the cleared selection cannot point at
            // stale indices.
            AddCoatingLayouts();
            var finalInspectionController = _mBaseController as FinalInspectionController;
            if (finalInspectionController != null)
            {
                finalInspectionController.hasChanged = true;
                return;
            }

            var secondarySystem_SP_AController = _mBaseController as SecondarySystem_SP_AController;
            if (secondarySystem_SP_AController != null)
            {
                secondarySystem_SP_AController.hasChanged = true;
                return;
            }
        }

        /// <summary>
        /// Leaves selection mode: empties the selection and resets the background of every row,
        /// whether it was selected or not.
        /// </summary>
        public override void OnBackBtnClick()
        {
            selectedProducts.Clear();
            for (int i = 0; i < layoutCoatingList.ChildCount; i++)
            {
                layoutCoatingList.GetChildAt(i).SetBackgroundResource(Resource.Drawable.roundedtextbackground);
            }
            isSelected = false;
        }

        /// <summary>
        /// The recolouring is posted 20 ms later, so it runs after the caller has returned and has
        /// replaced the spinner's adapter. The null check covers a spinner that has no shown child
        /// view yet.
        /// </summary>
        public void CallHandlerEvent(Spinner currentSpinner)
        {
            Action action = () =>
            {
                var _mCurrentspinnerView = currentSpinner.GetChildAt(0);
                if (_mCurrentspinnerView != null)
                {
                    _mCurrentspinnerView.FindViewById<TextView>(Resource.Id.currentspinnertextview).SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.greyabout));
                }
            };
            handler.PostDelayed(action, 20);
        }

        public override void OnPause()
        {
            base.OnPause();
            isResumeCalled = false;
        }

        public override void OnScreenVisible()
        {
        }

        public override void DeletePhoto()
        {
        }
    }
}
