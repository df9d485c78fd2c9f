/*
 * Shows and edits the coating products and paint volumes of the inspection record held by the
 * BaseController. OnCreateView loads the products, from the record or from the site specification,
 * builds one row per product and attaches listeners. OnResume fills the inputs and sets
 * isResumeCalled, which the handlers check before writing, and OnPause clears it. Edits go to the
 * first product whose CoatType is not SC. A change to any value that feeds the volume clears the
 * entered actual volume and recomputes the recommended volume through GetRecommendVolume. Records
 * with more than one zone get a dialog that splits an entered total volume across zones by each
 * zone's inspection progress.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.Utils;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace Sitemaster.Droid.UI.Row
{
    [Activity(Label = "RowProductAndVolume")]
    public class RowProductAndVolume : BaseRow, Android.Text.ITextWatcher
    {
        Activity activity;
        BaseController baseController;
        /// <summary>
        /// Products shown in the rows. This is either a new list over the record's own ProductInfo
        /// entries or the products loaded from the site specification by GetProductData.
        /// ClearMultiZoneActualVolume, SetMultiZoneDetails and SetMultiZoneData take its first
        /// entry whose CoatType is not SC as the product that owns the zone list.
        /// </summary>
        private List<BELRANIXProductsInfoBO> productData;
        private ReferenceCodeCheck referenceCodeCheck;

        InspectionRecordBO sM_IR_InspectionRecords;
        /// <summary>
        /// Reference codes for the drying temperature spinner. PopulateData inserts a "Select"
        /// entry at index 0, so spinner positions match this list's indexes, and
        /// AvgSurfaceSpinner_ItemSelected treats that entry as no choice.
        /// </summary>
        List<SM_SYS_ReferenceCodes> avgSurface;
        /// <summary>
        /// Extent reference codes offered by both extent drop-downs. A typed extent that equals one
        /// of their Value strings is stored as that code's id. Any other number is stored as a free
        /// value.
        /// </summary>
        List<SM_SYS_ReferenceCodes> ExtentReferenceList;
        View view;
        /// <summary>
        /// coatTypeWhenNotSC is not looked up in FindViews. PopulatingProductData points it at the
        /// coat type label of the last non-SC product row, and AfterTextChanged rewrites that label
        /// from the actual extent.
        /// </summary>
        TextView SinceHrs, coatTypeWhenNotSC, productWFTDFT, productCoatSpec,
            dryingoflastcoatlayout, recommendedVolume, imgDaggerActualText,
            imgDaggerActualLossText, imgDaggerActualThinning, imgDaggerActualVolume;
        EditText actualVolume, actualThinning, actualLossFactor;
        TextView txtInspectedArea;
        Button btnProductVolumepopup;
        ImageView infobutton;
        LinearLayout layoutProductData, rowProductVolume;
        AutoCompleteTextView actualExtentPercentage, recommExtentPercentage;
        Spinner avgSurfaceSpinner, recommExtentSpinner;
        ImageButton _mImgBtnDropDownExt, dropdownImgBtn1, _mImgBtnDropDownRecommExt;
        EditText edtMultiZoneTotalVolume;
        CheckBox cbCopyToall;
        /// <summary>
        /// Upper limit for loss factor and thinning. A parsed value above it is cut back to its
        /// first two characters.
        /// </summary>
        int maxValue = 100;
        /// <summary>
        /// Actual-volume inputs of the open zone dialog. They are added in MultizoneList order, so
        /// index i here matches zone i there. The list is emptied when the dialog is saved with
        /// every zone filled or is closed.
        /// </summary>
        private List<EditText> multiZoneEditTexts = new List<EditText>();
        HLV_LLVController sHLVController;
        /// <summary>
        /// Sum of every zone's weight, computed by GetTotalInspectionProgressAllZones when the zone
        /// dialog opens. EdtMultiZoneTotalVolume_TextChanged divides by it, and it does not split a
        /// total while this is zero.
        /// </summary>
        public decimal totalInspecProgressAllZones = 0;
        int recommExtPosition;
        IRCommonController iRCommonController;

        /// <summary>
        /// True between OnResume and OnPause. The text and selection handlers skip their writes to
        /// the product while it is false, so values set while the view is being built do not reach
        /// the record.
        /// </summary>
        bool isResumeCalled = false;
        /// <summary>
        /// True only inside the copy-to-all fill loop. EdtmultiZoneActualVol_TextChanged checks it
        /// before calling SetCheckBoxStatus.
        /// </summary>
        bool cbCopyToallistrue = false;
        /// <summary>
        /// Sum of the per-zone recommended volumes from the last SetMultiZoneData run. The info
        /// popup shows it.
        /// </summary>
        decimal sTotalRecommValue = 0;
        /// <summary>
        /// The zone list captured in the constructor. The zone dialog puts it back into the record
        /// on save or close, replacing the sorted list that GetTotalInspectionProgressAllZones
        /// installs.
        /// </summary>
        public List<MultizoneBO> objOriginalList;
        /// <summary>
        /// Set by SetRecommendedExtentValueOnEdit just before it writes the stored extent into the
        /// field. The recommended extent handler consumes it by skipping one change event, so
        /// showing a saved value does not clear the actual volume.
        /// </summary>
        bool isSetMode = false;

        public RowProductAndVolume() : base()
        {
        }

        /// <summary>
        /// Takes the record from the controller and keeps its current MultizoneList as
        /// objOriginalList. The HLV controller receives the controller's updateScreen callback.
        /// </summary>
        public RowProductAndVolume(Activity _activity, BaseController _baseController) : base()
        {
            activity = _activity;
            baseController = _baseController;
            referenceCodeCheck = new ReferenceCodeCheck();
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            objOriginalList = sM_IR_InspectionRecords.MultizoneList;
            sHLVController = new HLV_LLVController(_baseController.updateScreen);
            iRCommonController = new IRCommonController(this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = activity.LayoutInflater.Inflate(Resource.Layout.row_product_and_volume_layout, null);
            // The changed flag is read before setup and restored at the end, so work done while
            // building the view does not leave the record marked as changed.
            var hasChangedStatus = baseController.GetHasChangedFromBaseController();
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;

            FindViews();


            // Records of the AC1 task type get a disabled drying temperature spinner. Every other
            // task type gets it enabled.
            var acTypeID = RCDL.GetReferenceCodeByCode(IRUtility.AC1);
            if (baseController.sM_IR_InspectionRecords.TaskTypeCode == acTypeID.ReferenceCodeId)
            {
                DisableDryingCoat();
            }
            else
            {
                EnableDryingCoat();
            }
            // Products must be loaded before the mapping below and before PopulatingProductData,
            // which builds the rows from productData.
            GetProductData();
            sM_IR_InspectionRecords = IRCommonDL.MappingProductInfo(sM_IR_InspectionRecords, productData);
            // An empty product list gets one blank entry, so the handlers' lookups of the first
            // non-SC product have an entry to work on.
            if ((baseController.sM_IR_InspectionRecords.ProductInfo != null) && (baseController.sM_IR_InspectionRecords.ProductInfo.Count == 0))
                baseController.sM_IR_InspectionRecords.ProductInfo.Add(new BELRANIXProductsInfoBO { IsDeleted = false });
            if (sM_IR_InspectionRecords.ProductInfo != null)
            {
                // Every product is watched, so edits reach the controller's change flags through
                // ProductInfo_PropertyChanged.
                foreach (var productInfo in sM_IR_InspectionRecords.ProductInfo)
                {
                    productInfo.PropertyChanged += ProductInfo_PropertyChanged;
                }

                // The order matters. PopulateData loads ExtentReferenceList and attaches the
                // listeners. PopulatingProductData builds the rows and sets coatTypeWhenNotSC. The
                // two popup setups use the buttons found by FindViews, and SetMultiZoneDetails
                // needs productData.
                PopulateData();
                PopulatingProductData();

                PopupClick();
                Multizoneltrspopup();

                SetMultiZoneDetails();
            }
            else
            {
                // Without any product information the row shows an empty view.
                view = new View(activity);
            }

            baseController.UpdateHasChanged(hasChangedStatus);
            CurrentView = this.view;
            return view;
        }

        private void Multizoneltrspopup()
        {
            // The info button opens a popup with the multizone text and sTotalRecommValue, the sum
            // last computed by SetMultiZoneData. Touching outside or pressing OK closes it.
            infobutton.Click += delegate
            {
                var popupView = LayoutInflater.From(activity).Inflate(Resource.Layout.popup_multizone_ltrs, null);
                TextView text1 = popupView.FindViewById<TextView>(Resource.Id.tvValEr1);
                TextView text2 = popupView.FindViewById<TextView>(Resource.Id.tvtotvalzone);
                text2.Visibility = ViewStates.Visible;
                text1.SetText(Resource.String.multizone_info);
                text2.Text = sTotalRecommValue.ToString();
                PopupWindow window = new PopupWindow(popupView, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, true)
                {
                    OutsideTouchable = true,
                    Focusable = true,
                };
                popupView.FindViewById<Button>(Resource.Id.btnOk).Click += delegate
                {
                    window.Dismiss();
                };
                // The popup is placed at the left edge, at the screen height of the drying label.
                int[] arrOfPos = new int[2];
                dryingoflastcoatlayout.GetLocationOnScreen(arrOfPos);
                var xcoord = arrOfPos[0];
                var ycoord = arrOfPos[1];
                window.ShowAtLocation(infobutton, GravityFlags.NoGravity, 0, ycoord);
            };
        }

        /// <summary>
        /// Attached to products in OnCreateView and PopulatingProductData, and to zone objects in
        /// the zone dialog. A change to ActualVolume sets only hasMediaChanged. Any other property
        /// marks the record changed through UpdateHasChanged(true).
        /// </summary>
        private void ProductInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ActualVolume")
            {
                baseController.hasMediaChanged = true;
            }
            else
            {
                baseController.UpdateHasChanged(true);
            }
        }

        /// <summary>
        /// Fills the inputs from the record each time the row resumes. isResumeCalled is set first,
        /// so every text assignment below already runs through the listeners and is written back to
        /// the product.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            var hasChangedStatus = baseController.GetHasChangedFromBaseController();
            isResumeCalled = true;
            // The default loss factor comes from the first non-SC product in productData.
            // PopulatingProductDataIfNotSC uses it only when the record's own product has no loss
            // factor.
            var nonSCProduct = productData.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
            if (nonSCProduct != null)
                PopulatingProductDataIfNotSC(nonSCProduct);
            if (sM_IR_InspectionRecords.ProductInfo != null)
            {
                SetProductValue();
            }

            // Tapping the row background clears focus from the four inputs and hides the keyboard.
            rowProductVolume.Click += delegate
            {
                actualExtentPercentage.ClearFocus();
                actualVolume.ClearFocus();
                actualThinning.ClearFocus();
                actualLossFactor.ClearFocus();
                DismissKeyBoard();
            };
            var productInfo = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
            if (productInfo.ActualVolume.HasValue)
            {
                actualVolume.Text = productInfo.ActualVolume.ToString();
            }
            // The inspected area, the recommended extent and the hours-since label are refreshed
            // on every resume. The changed flag then goes back to its value from before the
            // resume.
            UpdateInspectedArea();
            SetRecommendedExtentValueOnEdit();
            SetHrsSince();
            baseController.UpdateHasChanged(hasChangedStatus);
        }

        /// <summary>
        /// Looks up every widget this row uses. It must run after the layout is inflated and before
        /// any other method touches a widget. The two extent drop-down buttons are wired here.
        /// </summary>
        private void FindViews()
        {
            rowProductVolume = view.FindViewById<LinearLayout>(Resource.Id.rowProductVolume);
            layoutProductData = view.FindViewById<LinearLayout>(Resource.Id.layoutProductData);
            productCoatSpec = view.FindViewById<TextView>(Resource.Id.productCoatSpec);
            productWFTDFT = view.FindViewById<TextView>(Resource.Id.productWFTDFT);
            avgSurfaceSpinner = view.FindViewById<Spinner>(Resource.Id.avgSurfaceSpinner);
            actualExtentPercentage = view.FindViewById<AutoCompleteTextView>(Resource.Id.actualExtentPercentage);
            recommExtentPercentage = view.FindViewById<AutoCompleteTextView>(Resource.Id.recommExtentPercentage);
            actualLossFactor = view.FindViewById<EditText>(Resource.Id.actualLossFactor);
            actualThinning = view.FindViewById<EditText>(Resource.Id.actualThinning);
            SinceHrs = view.FindViewById<TextView>(Resource.Id.SinceHrs);
            recommendedVolume = view.FindViewById<TextView>(Resource.Id.recommendedVolume);
            actualVolume = view.FindViewById<EditText>(Resource.Id.actualVolume);
            txtInspectedArea = view.FindViewById<TextView>(Resource.Id.txtInspectedArea);
            btnProductVolumepopup = view.FindViewById<Button>(Resource.Id.btnProductVolumepopup);
            infobutton = view.FindViewById<ImageView>(Resource.Id.infobutton);
            imgDaggerActualText = view.FindViewById<TextView>(Resource.Id.imgDaggerActualText);
            imgDaggerActualLossText = view.FindViewById<TextView>(Resource.Id.imgDaggerActualLossText);
            imgDaggerActualThinning = view.FindViewById<TextView>(Resource.Id.imgDaggerActualThinning);
            imgDaggerActualVolume = view.FindViewById<TextView>(Resource.Id.imgDaggerActualVolume);
            dropdownImgBtn1 = view.FindViewById<ImageButton>(Resource.Id.dropdownImgBtn1);
            _mImgBtnDropDownExt = view.FindViewById<ImageButton>(Resource.Id.dropdownImgButton);
            _mImgBtnDropDownRecommExt = view.FindViewById<ImageButton>(Resource.Id.recommdropdownImgButton);
            dryingoflastcoatlayout = view.FindViewById<TextView>(Resource.Id.dryingoflastcoatlayout);
            _mImgBtnDropDownExt.Click += OnClickDropDownBtn;
            _mImgBtnDropDownRecommExt.Click += OnClickRecommDropDownBtn;
        }

        /// <summary>
        /// Hides the keyboard and clears focus from the actual extent field, then shows
        /// ExtentReferenceList in a CustomePopupMenuView anchored to that field.
        /// </summary>
        private void OnClickDropDownBtn(object sender, EventArgs e)
        {
            DismissKeyBoard();

            actualExtentPercentage.ClearFocus();
            CustomePopupMenuView customePopupMenu = new CustomePopupMenuView(actualExtentPercentage, ExtentReferenceList, activity);
            customePopupMenu.DisplayPopupMenu();

        }

        /// <summary>
        /// Same as OnClickDropDownBtn, anchored to the recommended extent field.
        /// </summary>
        private void OnClickRecommDropDownBtn(object sender, EventArgs e)
        {
            DismissKeyBoard();

            recommExtentPercentage.ClearFocus();
            CustomePopupMenuView customePopupMenu = new CustomePopupMenuView(recommExtentPercentage, ExtentReferenceList, activity);
            customePopupMenu.DisplayPopupMenu();
        }

        /// <summary>
        /// Loads products from the site specification in three cases: the record has none, the list
        /// is empty, or the record is unsaved (InspectionRecordsID 0) and at least one product has
        /// Productid 0. Otherwise productData becomes a new list over the record's own ProductInfo
        /// entries.
        /// </summary>
        private void GetProductData()
        {
            if (sM_IR_InspectionRecords.ProductInfo == null || (sM_IR_InspectionRecords.ProductInfo.Count == 0) || (sM_IR_InspectionRecords.InspectionRecordsID == 0 && !sM_IR_InspectionRecords.ProductInfo.All(x => x.Productid != 0)))
            {
                // The site lookup uses HullMapId when it is set and TankID otherwise.
                long HullID = Convert.ToInt32(sM_IR_InspectionRecords.HullMapId != null ? sM_IR_InspectionRecords.HullMapId : sM_IR_InspectionRecords.TankID);
                productData = CoatApplyController.GetSiteSpecDataForAppyCoat(sM_IR_InspectionRecords.ProjectId,
                    sM_IR_InspectionRecords.SSISystemPositionId.Value, HullID, Convert.ToInt32(baseController.sM_IR_InspectionRecords.TaskTypeCode));
                sM_IR_InspectionRecords = IRCommonDL.MappingProductInfo(sM_IR_InspectionRecords, productData);
            }
            else
            {
                productData = new List<BELRANIXProductsInfoBO>();
                foreach (var productInfo in sM_IR_InspectionRecords.ProductInfo)
                    productData.Add(productInfo);
            }
        }

        /// <summary>
        /// Returns the recommended paint volume as text. Each non-SC product is processed, and the
        /// last one wins. The result is empty when productData is null, has no non-SC product, or X
        /// is zero. It is "0" when progress or the recommended extent is not positive, or when DFT
        /// or LossFactor is missing. With activeStatus true the record's InspectionProgress is used
        /// and inspecProgess is ignored.
        /// </summary>
        public string GetRecommendVolume(decimal inspecProgess, bool activeStatus, int sHull_TankId)
        {
            string recVol = string.Empty;
            decimal recomm = 0;
            decimal inspecProgress = 0;
            // HullMapId counts only when it is positive and TankID is null or 0. Otherwise TankID
            // is used. The result selects the system area returned by GetSystemArea.
            var hullOrTankId = baseController.sM_IR_InspectionRecords.HullMapId > 0 && (baseController.sM_IR_InspectionRecords.TankID == null || baseController.sM_IR_InspectionRecords.TankID == 0) ? baseController.sM_IR_InspectionRecords.HullMapId : baseController.sM_IR_InspectionRecords.TankID;

            var getSyfArea = iRCommonController.GetSystemArea(baseController.sM_IR_InspectionRecords.ProjectId, hullOrTankId.GetValueOrDefault(), baseController.sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault());

            // For an inactive zone, progress is first set to 100, so the positive check below
            // depends only on the recommended extent. The caller's inspecProgess replaces it
            // inside the loop.
            if (activeStatus)
            {
                if (sM_IR_InspectionRecords.InspectionProgress != null)
                    inspecProgress = (decimal)sM_IR_InspectionRecords.InspectionProgress;
            }
            else
                inspecProgress = 100;
            // The recommended extent is read from the on-screen field, not from the stored
            // product, so the result follows what is currently typed.
            if (!string.IsNullOrEmpty(recommExtentPercentage.Text))
                recomm = Convert.ToDecimal(recommExtentPercentage.Text);
            if (productData != null)
            {
                for (int i = 0; i < productData.Count; i++)
                {
                    if (productData[i].CoatType != AppConstants.SC)
                    {
                        if ((inspecProgress > 0) && (recomm > 0))
                        {
                            if (productData[i].DFT != null && productData[i].LossFactor != null)
                            {
                                if (!activeStatus)
                                {
                                    inspecProgress = inspecProgess;
                                }
                                decimal inspProgress = Convert.ToDecimal(inspecProgress);
                                decimal LossFactor = Convert.ToDecimal(productData[i].LossFactor);
                                decimal DFT = Convert.ToDecimal(productData[i].DFT);
                                decimal VolSolids = Convert.ToDecimal(productData[i].VolumeSolids) * 10;
                                // VolSolids is VolumeSolids times 10, and X = VolSolids / DFT × (1
                                // − LossFactor / 100). Example: VolumeSolids 50, DFT 100 and
                                // LossFactor 20 give X = 500 / 100 × 0.8 = 4.
                                decimal X = (VolSolids / DFT) * (1 - (LossFactor / 100));
                                decimal Y = Convert.ToDecimal(recomm / 100);
                                decimal Z = decimal.One;
                                // Z is the area. A hull record uses the hull zone area. A tank
                                // record uses the system area times the zone's percentage share,
                                // rounded to a whole number away from zero: a 25 share of 350
                                // gives 87.5, then 88. Any other record uses the area stored for
                                // the position.
                                if (sM_IR_InspectionRecords.HullMapId > 0 && (sM_IR_InspectionRecords.TankID == null || sM_IR_InspectionRecords.TankID == 0))
                                {
                                    Z = getSyfArea.ZoneArea;
                                }
                                else if (sM_IR_InspectionRecords.TankID > 0)
                                {
                                    var zoneArea = IRCommonDL.GetTankZoneAreValue((long)sM_IR_InspectionRecords.SSISystemPositionId, sHull_TankId);

                                    Z = Math.Round(getSyfArea.SystemArea * zoneArea / 100, 0, MidpointRounding.AwayFromZero);
                                }
                                else
                                {
                                    Z = IRCommonDL.GetAreaByOtherPosition(sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault());
                                }

                                inspProgress = inspProgress / 100;
                                if (X != decimal.Zero)
                                {
                                    // Result = Y × progress / 100 × Z / X, rounded to two places.
                                    // Continuing the example with extent 50, progress 80 and Z
                                    // 200: 0.5 × 0.8 × 200 / 4 = 20.
                                    decimal total = Convert.ToDecimal((Y * inspProgress * Z) / X);
                                    total = Convert.ToDecimal(Math.Round(total, 2));
                                    recVol = total.ToString();
                                }
                                else
                                {
                                    recVol = string.Empty;
                                }
                            }
                            else
                            {
                                recVol = "0";
                            }
                        }
                        else
                        {
                            recVol = "0";
                        }
                    }
                }
            }
            return recVol;
        }

        /// <summary>
        /// Loads both reference lists and attaches the input listeners. This row is itself the
        /// actual extent's text watcher, so that field's edits arrive in AfterTextChanged. The
        /// other inputs use TextChanged lambdas.
        /// </summary>
        private void PopulateData()
        {
            ExtentReferenceList = baseController.GetExtentReferenceList();
            actualExtentPercentage.AddTextChangedListener(this);
            avgSurface = baseController.GetAvgSurface();
            avgSurface.Insert(0, new SM_SYS_ReferenceCodes { Value = "Select" });
            SpinerAdapterAverageTemp adapter = new SpinerAdapterAverageTemp(avgSurface, activity);
            avgSurfaceSpinner.Adapter = adapter;
            avgSurfaceSpinner.ItemSelected += AvgSurfaceSpinner_ItemSelected;
            recommendedExtentListener();
            ActualLossFactorListener();
            ActualThinningListener();
            ActualVolumeListener();
        }

        private void recommendedExtentListener()
        {
            // After any accepted edit, the stored and shown actual volume, including every zone's,
            // is cleared. SaveRecommendedExtent then stores the value and refreshes the
            // recommended volume.
            recommExtentPercentage.TextChanged += (object sender, Android.Text.TextChangedEventArgs e) =>
            {
                // One event is skipped after SetRecommendedExtentValueOnEdit writes the field, and
                // the flag is reset.
                if (isSetMode)
                {
                    isSetMode = false;
                    return;
                }
                var nonSCProduct = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
                if (isResumeCalled)
                {
                    if (recommExtentPercentage.Text != "")
                    {
                        try
                        {
                            string currentValue = recommExtentPercentage.Text;
                            // Only one digit after the point is kept: typing "12.34" leaves
                            // "12.3". The exact value "0.05" is let through. The nested change
                            // event raised by this assignment handles the shortened text.
                            if (currentValue.Contains(".") && currentValue.Trim() != "0.05" && currentValue.Substring(currentValue.IndexOf(".", StringComparison.CurrentCulture) + 1).Length == 2)
                            {
                                recommExtentPercentage.Text = (currentValue.Substring(0, currentValue.Length - 1));
                                recommExtentPercentage.SetSelection(recommExtentPercentage.Text.Length);
                            }
                            else
                            {
                                decimal parsedValue = decimal.Parse(recommExtentPercentage.Text);
                                // Values over 100 are cut to their first two characters, so "150"
                                // becomes "15". The value 1000 keeps three and becomes "100".
                                if (parsedValue > 100)
                                {
                                    recommExtentPercentage.Text = parsedValue.ToString().Substring(0, 2);
                                    if (parsedValue == 1000)
                                    {
                                        recommExtentPercentage.Text = parsedValue.ToString().Substring(0, 3);
                                    }
                                    recommExtentPercentage.SetSelection(recommExtentPercentage.Text.Length);
                                }
                            }
                            nonSCProduct.ActualVolume = null;
                            actualVolume.Text = string.Empty;
                            ClearMultiZoneActualVolume();
                            SaveRecommendedExtent();
                        }
                        catch
                        {
                            recommExtentPercentage.Text = string.Empty;
                        }
                    }
                    else
                    {
                        // An empty field removes both stored forms of the extent and the actual
                        // volume, then recomputes the recommended volume, which comes out empty.
                        nonSCProduct.RecomExtent = null;
                        nonSCProduct.OtherRecomExtent = null;
                        nonSCProduct.ActualVolume = null;
                        actualVolume.Text = string.Empty;
                        ClearMultiZoneActualVolume();
                        SetRecommendedValueText();
                    }
                }
            };
        }

        private void ActualLossFactorListener()
        {
            // Loss factor edits are stored on the first non-SC product. A value that differs from
            // the stored one clears the actual volume, including every zone's, as does emptying a
            // field that had a value.
            actualLossFactor.TextChanged += (object sender, Android.Text.TextChangedEventArgs e) =>
            {
                if (isResumeCalled)
                {
                    var productVolume = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
                    if (actualLossFactor.Text.Length > 0 && decimal.TryParse(actualLossFactor.Text, out decimal lossFactorValue))
                    {
                        if (lossFactorValue <= maxValue)
                        {
                            if (lossFactorValue != productVolume.LossFactor)
                            {
                                productVolume.ActualVolume = null;
                                actualVolume.Text = string.Empty;
                                ClearMultiZoneActualVolume();
                            }
                            productVolume.LossFactor = Convert.ToDecimal(actualLossFactor.Text);
                            imgDaggerActualLossText.Visibility = ViewStates.Invisible;
                        }
                        else
                        {
                            // Over 100, the text is cut to two characters, so "150" becomes "15".
                            // The nested event then stores 15.
                            actualLossFactor.Text = actualLossFactor.Text.Substring(0, 2);
                            actualLossFactor.SetSelection(actualLossFactor.Text.Length);
                        }
                    }
                    else if (actualLossFactor.Text.Length == 0)
                    {
                        if (productVolume.LossFactor != null)
                        {
                            productVolume.ActualVolume = null;
                            actualVolume.Text = string.Empty;
                            ClearMultiZoneActualVolume();
                        }
                        productVolume.LossFactor = null;
                        imgDaggerActualLossText.Visibility = ViewStates.Visible;
                    }
                }
                // This part runs even when isResumeCalled is false. With more than one zone,
                // HullMapId is pointed at the active zone's ZoneId (0 when no zone is active)
                // before the recommended volume is recomputed.
                if (baseController.sM_IR_InspectionRecords.MultizoneList != null && baseController.sM_IR_InspectionRecords.MultizoneList.Count > 1)
                {
                    baseController.sM_IR_InspectionRecords.HullMapId =
                    baseController.sM_IR_InspectionRecords.MultizoneList.ToList().Where(a => a.Active).Select(a => a.ZoneId).FirstOrDefault();
                }
                SetRecommendedValueText();
            };
        }

        private void ActualThinningListener()
        {
            // Thinning is only stored. Unlike the loss factor, it neither clears the actual volume
            // nor recomputes the recommended volume.
            actualThinning.TextChanged += (object sender, Android.Text.TextChangedEventArgs e) =>
            {
                if (isResumeCalled)
                {
                    var productVolume = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();


                    if (actualThinning.Text.Length > 0 && decimal.TryParse(actualThinning.Text, out decimal thinningValue))
                    {
                        if (thinningValue <= maxValue)
                        {
                            productVolume.ActualThinning = Convert.ToDecimal(actualThinning.Text);
                            imgDaggerActualThinning.Visibility = ViewStates.Invisible;
                        }
                        else
                        {
                            actualThinning.Text = actualThinning.Text.Substring(0, 2);
                            actualThinning.SetSelection(actualThinning.Text.Length);
                        }
                    }
                    else if (actualThinning.Text.Length == 0)
                    {
                        productVolume.ActualThinning = null;
                        imgDaggerActualThinning.Visibility = ViewStates.Visible;
                    }
                }
            };
        }

        private void ActualVolumeListener()
        {
            // A typed actual volume is stored on the first non-SC product. With more than one zone
            // it is also copied to every active zone. An empty field clears both. Text that does
            // not parse changes nothing.
            actualVolume.TextChanged += (object sender, Android.Text.TextChangedEventArgs e) =>
            {
                if (isResumeCalled)
                {
                    var productVolume = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
                    if (actualVolume.Text.Length > 0 && decimal.TryParse(actualVolume.Text, out decimal actualVolumeValue))
                    {
                        productVolume.ActualVolume = actualVolumeValue;
                        if (sM_IR_InspectionRecords.MultizoneList != null && sM_IR_InspectionRecords.MultizoneList.Count > 1)
                        {
                            foreach (MultizoneBO multizoneBO in sM_IR_InspectionRecords.MultizoneList)
                            {
                                if (multizoneBO.Active)
                                {
                                    multizoneBO.ActualVolume = productVolume.ActualVolume.Value;
                                }
                            }
                        }
                        imgDaggerActualVolume.Visibility = ViewStates.Invisible;
                    }
                    else if (actualVolume.Text.Length == 0)
                    {
                        productVolume.ActualVolume = null;
                        if (sM_IR_InspectionRecords.MultizoneList != null && sM_IR_InspectionRecords.MultizoneList.Count > 1)
                        {
                            foreach (MultizoneBO multizoneBO in sM_IR_InspectionRecords.MultizoneList)
                            {
                                if (multizoneBO.Active)
                                {
                                    multizoneBO.ActualVolume = productVolume.ActualVolume;
                                }
                            }
                        }
                        imgDaggerActualVolume.Visibility = ViewStates.Visible;
                    }
                }
            };
        }

        /// <summary>
        /// Spinner form of the recommended extent. Position 0 clears the stored extent and the
        /// recommended volume text. Any other position stores
        /// ExtentReferenceList[position].ReferenceCodeId. Choosing a different extent, or clearing
        /// a set one, first clears the actual volume.
        /// </summary>
        private void RecommExtentSpinner_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            if (isResumeCalled)
            {
                var nonSCProduct = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
                recommExtPosition = e.Position;
                if (e.Position > 0)
                {
                    if (nonSCProduct.RecomExtent != ExtentReferenceList[e.Position].ReferenceCodeId)
                    {
                        nonSCProduct.ActualVolume = null;
                        actualVolume.Text = string.Empty;
                        ClearMultiZoneActualVolume();
                    }
                    nonSCProduct.RecomExtent = ExtentReferenceList[e.Position].ReferenceCodeId;

                    if (baseController.sM_IR_InspectionRecords.MultizoneList != null && baseController.sM_IR_InspectionRecords.MultizoneList.Count > 1)
                    {
                        baseController.sM_IR_InspectionRecords.HullMapId =
                        baseController.sM_IR_InspectionRecords.MultizoneList.ToList().Where(a => a.Active).Select(a => a.ZoneId).FirstOrDefault();
                    }
                    SetRecommendedValueText();

                }
                else
                {
                    if (nonSCProduct.RecomExtent != null)
                    {
                        nonSCProduct.ActualVolume = null;
                        actualVolume.Text = string.Empty;
                        ClearMultiZoneActualVolume();
                    }
                    nonSCProduct.RecomExtent = null;
                    recommendedVolume.Text = "";
                }
            }
        }

        /// <summary>
        /// Recomputes the recommended volume for the record's own zone, then updates the zone
        /// buttons. The 0 passed as progress is unused because activeStatus is true. zoneId matters
        /// only for the tank share lookup.
        /// </summary>
        private void SetRecommendedValueText()
        {
            long zoneId = Convert.ToInt32(sM_IR_InspectionRecords.HullMapId != null ? sM_IR_InspectionRecords.HullMapId : sM_IR_InspectionRecords.TankID);
            if (!string.IsNullOrEmpty(recommExtentPercentage.Text))
            {
                string recomVal = GetRecommendVolume(0, true, (int)zoneId);
                recommendedVolume.Text = recomVal;
            }
            else
            {
                recommendedVolume.Text = null;
            }
            MultiZonePopupBtnEnabled();
        }

        /// <summary>
        /// The zone dialog and info buttons appear only when three things hold: the record has
        /// inspection progress, a recommended extent is set in either form, and there is more than
        /// one zone. Showing them also refreshes the per-zone recommended volumes through
        /// SetMultiZoneData.
        /// </summary>
        private void MultiZonePopupBtnEnabled()
        {
            var productDetails = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
            if (sM_IR_InspectionRecords.InspectionProgress != null && (productDetails.RecomExtent != null || productDetails.OtherRecomExtent != null))
            {
                if (sM_IR_InspectionRecords.MultizoneList != null && sM_IR_InspectionRecords.MultizoneList.Count > 1)
                {
                    btnProductVolumepopup.Visibility = ViewStates.Visible;
                    infobutton.Visibility = ViewStates.Visible;
                    SetMultiZoneData();
                }
                else
                {
                    btnProductVolumepopup.Visibility = ViewStates.Gone;
                    infobutton.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                btnProductVolumepopup.Visibility = ViewStates.Gone;
                infobutton.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Index 0 is the inserted "Select" entry and clears the stored temperature. Any other
        /// index stores that code's id.
        /// </summary>
        private void AvgSurfaceSpinner_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            if (isResumeCalled)
            {
                var nonSCProduct = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
                if (avgSurface[e.Position].Value == "Select")
                {
                    avgSurfaceSpinner.SetSelection(e.Position);
                    nonSCProduct.DryingAvgSurfaceTemp = null;
                }
                else
                    nonSCProduct.DryingAvgSurfaceTemp = avgSurface[e.Position].ReferenceCodeId;
            }
        }

        /// <summary>
        /// Rebuilds the product rows from productData, one inflated row per product, replacing any
        /// rows already shown.
        /// </summary>
        private void PopulatingProductData()
        {
            layoutProductData.RemoveAllViews();
            // Thinner numbers found in this list are shown as they are. Any other gets the "Th "
            // prefix, so 12 shows as "Th 12".
            var jsonData = "[\"FW\",\"-\",\"JWS\",\"STY\"]";
            var values = JsonConvert.DeserializeObject<List<string>>(jsonData);
            if (productData != null)
            {
                for (int i = 0; i < productData.Count; i++)
                {
                    var productView = LayoutInflater.From(activity).Inflate(Resource.Layout.row_product_layout, null);
                    var productSNo = productView.FindViewById<TextView>(Resource.Id.productSNo);
                    var productCoatTypeWhenNotSC = productView.FindViewById<TextView>(Resource.Id.productCoatTypeWhenNotSC);
                    var productBoardFamilyDetail = productView.FindViewById<TextView>(Resource.Id.productBoardFamilyDetail);
                    var productColor = productView.FindViewById<TextView>(Resource.Id.productColor);
                    var productThinnerNo = productView.FindViewById<TextView>(Resource.Id.productThinnerNo);
                    productCoatTypeWhenNotSC.Text = productData[i].CoatType;
                    productBoardFamilyDetail.Text = productData[i].BrandFamilyDetail;
                    productColor.Text = productData[i].Colour;
                    if (values.Contains(productData[i].ThinnerNo))
                        productThinnerNo.Text = productData[i].ThinnerNo;
                    else
                        productThinnerNo.Text = ("Th " + productData[i].ThinnerNo);


                    // SC products show no number and leave the shared WFT/DFT labels alone. Each
                    // non-SC product overwrites those labels, so with several the last one wins.
                    if (productData[i].CoatType == AppConstants.SC)
                    {
                        productSNo.Text = string.Empty;
                    }
                    else
                    {
                        productSNo.Text = "#" + productData[i].SNo.ToString();
                        coatTypeWhenNotSC = productCoatTypeWhenNotSC;
                        productWFTDFT.Text = productData[i].WFT.ToString() + activity.GetString(Resource.String.microns) + "/" + productData[i].DFT.ToString() + activity.GetString(Resource.String.microns);
                        SetCoatTypeForWFTandDFT(productData[i].CoatType);
                    }

                    layoutProductData.AddView(productView);

                    productData[i].PropertyChanged += ProductInfo_PropertyChanged;
                }
            }
        }

        private void SetCoatTypeForWFTandDFT(string coatType)
        {
            productCoatSpec.Text = coatType + " " + activity.GetString(Resource.String.coat_spec) + " " + activity.GetString(Resource.String.wft) + "/" + activity.GetString(Resource.String.dft);
        }

        /// <summary>
        /// Fills the loss factor and thinning. When the record's product has no loss factor, the
        /// given default product's loss factor is shown and thinning is emptied. Otherwise both
        /// come from the record. Since isResumeCalled is already true, the listeners store these
        /// values, and a changed loss factor clears the actual volume.
        /// </summary>
        private void PopulatingProductDataIfNotSC(BELRANIXProductsInfoBO belraNixProductsInfoBO)
        {
            if (sM_IR_InspectionRecords.ProductInfo.Count > 0)
            {
                var productData = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
                if (!productData.LossFactor.HasValue)
                {
                    actualLossFactor.Text = belraNixProductsInfoBO.LossFactor.ToString();
                    actualThinning.Text = string.Empty;
                }
                else
                {
                    actualLossFactor.Text = productData.LossFactor.ToString();
                    actualThinning.Text = productData.ActualThinning.ToString();
                }
            }
        }

        /// <summary>
        /// Copies the stored values of the first non-SC product into the widgets: recommended
        /// extent, temperature spinner (index 0 when none is stored), actual extent and actual
        /// volume.
        /// </summary>
        private void SetProductValue()
        {
            if (sM_IR_InspectionRecords.ProductInfo != null && (sM_IR_InspectionRecords.ProductInfo.Count > 0))
            {
                var nonSCProduct = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
                SetRecommendedExtentValueOnEdit();
                if (nonSCProduct.DryingAvgSurfaceTemp != null)
                {
                    for (int i = 0; i < avgSurface.Count; i++)
                    {
                        if (avgSurface[i].ReferenceCodeId == nonSCProduct.DryingAvgSurfaceTemp)
                        {
                            avgSurfaceSpinner.SetSelection(i);
                            break;
                        }
                    }
                }
                else
                    avgSurfaceSpinner.SetSelection(0);
                // The actual extent is shown as the matching reference Value, else as the free
                // OtherExtent number. Setting the text runs AfterTextChanged, which saves it back
                // in the same form.
                if (nonSCProduct.ActualExtent != null)
                {
                    for (int i = 0; i < ExtentReferenceList.Count; i++)
                    {
                        if (nonSCProduct.ActualExtent == ExtentReferenceList[i].ReferenceCodeId)
                        {
                            actualExtentPercentage.Text = ExtentReferenceList[i].Value;
                            imgDaggerActualText.Visibility = ViewStates.Invisible;
                        }
                    }
                }
                else if (nonSCProduct.OtherExtent != null)
                {
                    actualExtentPercentage.Text = nonSCProduct.OtherExtent.ToString();
                    imgDaggerActualText.Visibility = ViewStates.Invisible;
                }
                else
                {
                    actualExtentPercentage.Text = string.Empty;
                    imgDaggerActualText.Visibility = ViewStates.Visible;
                }
                if (nonSCProduct.ActualVolume != null)
                {
                    actualVolume.Text = nonSCProduct.ActualVolume.ToString();
                }
                else
                    actualVolume.Text = string.Empty;

            }
        }

        /// <summary>
        /// Shows the stored recommended extent, either as a reference Value or as the free
        /// OtherRecomExtent, then recomputes the recommended volume directly. isSetMode makes the
        /// field's handler skip the resulting change, so the stored actual volume is kept.
        /// </summary>
        private void SetRecommendedExtentValueOnEdit()
        {
            var nonSCProduct = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
            isSetMode = true;
            if (nonSCProduct.RecomExtent != null)
            {
                if (ExtentReferenceList != null)
                {
                    for (int i = 0; i < ExtentReferenceList.Count; i++)
                    {
                        if (ExtentReferenceList[i].ReferenceCodeId == nonSCProduct.RecomExtent)
                        {
                            recommExtentPercentage.Text = ExtentReferenceList[i].Value;
                            break;
                        }
                    }
                }
            }
            else if (nonSCProduct.OtherRecomExtent != null)
            {
                recommExtentPercentage.Text = nonSCProduct.OtherRecomExtent.ToString();
            }
            else
            {
                recommExtentPercentage.Text = string.Empty;
            }
            SetRecommendedValueText();
        }

        /// <summary>
        /// The spinner's item view may not exist yet, so the grey text colour is posted to a
        /// Handler 50 ms later. If there is still no child view then, nothing is recoloured.
        /// </summary>
        private void DisableDryingCoat()
        {
            avgSurfaceSpinner.Enabled = false;
            dropdownImgBtn1.Enabled = false;
            Handler handler = new Handler();
            Action myAction = () =>
            {
                var spinlayout = avgSurfaceSpinner.GetChildAt(0);
                if (spinlayout != null)
                {
                    spinlayout.FindViewById<TextView>(Resource.Id.text1).SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(activity, Resource.Color.color_gray_light));
                }
            };
            handler.PostDelayed(myAction, 50);
        }

        private void EnableDryingCoat()
        {
            avgSurfaceSpinner.Enabled = true;
            dropdownImgBtn1.Enabled = true;
        }

        /// <summary>
        /// With more than one zone, the record's zone list is attached to the first non-SC product
        /// in productData, and every zone's actual volume, active or not, is set to null. With one
        /// zone or none, nothing happens.
        /// </summary>
        private void ClearMultiZoneActualVolume()
        {
            if (baseController.sM_IR_InspectionRecords.MultizoneList != null && baseController.sM_IR_InspectionRecords.MultizoneList.Count > 1)
            {
                var multizoneProduct = productData.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
                multizoneProduct.MultiZonelist = baseController.sM_IR_InspectionRecords.MultizoneList;

                foreach (var item in multizoneProduct.MultiZonelist)
                {
                    item.ActualVolume = null;
                }
            }
        }

        /// <summary>
        /// The zone dialog. Opening it recomputes the split divisor and re-sorts MultizoneList,
        /// then builds one row per zone in that order. Each actual-volume input is recorded in
        /// multiZoneEditTexts at its zone's index.
        /// </summary>
        private void PopupClick()
        {
            btnProductVolumepopup.Click += delegate
            {
                GetTotalInspectionProgressAllZones();
                var alertDialogView = LayoutInflater.From(activity).Inflate(Resource.Layout.layout_multiple_zone_actualVolume, null);
                LinearLayout popUpLayout = alertDialogView.FindViewById<LinearLayout>(Resource.Id.popUpLayout);
                LinearLayout changecategorylayout = alertDialogView.FindViewById<LinearLayout>(Resource.Id.changecategorylayout);
                edtMultiZoneTotalVolume = alertDialogView.FindViewById<EditText>(Resource.Id.edtMultiZoneTotalVolume);
                Button closePopupBtn = alertDialogView.FindViewById<Button>(Resource.Id.closePopupBtn);
                Button savePopupBtn = alertDialogView.FindViewById<Button>(Resource.Id.savePopupBtn);
                cbCopyToall = alertDialogView.FindViewById<CheckBox>(Resource.Id.cbCopyToall);
                // The copy box starts disabled. SetCheckBoxStatus enables it once exactly one zone
                // has a value.
                cbCopyToall.Enabled = false;

                AlertDialog.Builder alertDialog = new AlertDialog.Builder(activity);

                alertDialog.SetView(alertDialogView);
                AlertDialog alert = alertDialog.Create();
                alert.Window.SetBackgroundDrawableResource(Resource.Drawable.popupRoundedCorner);
                alert.Show();
                // Back and outside taps do not close the dialog. Only Save with every zone filled,
                // or Close, ends it.
                alert.SetCancelable(false);
                alert.SetCanceledOnTouchOutside(false);
                // total sums the stored zone actual volumes for the total field, which is filled
                // only when the sum is not zero.
                decimal? total = decimal.Zero;
                for (int i = 0; i < sM_IR_InspectionRecords.MultizoneList.Count; i++)
                {
                    var alertDialogRowView = LayoutInflater.From(activity).Inflate(Resource.Layout.layout_available_zones_popup, null);
                    var divider = alertDialogRowView.FindViewById<View>(Resource.Id.divider);
                    var zoneNameTxtView = alertDialogRowView.FindViewById<TextView>(Resource.Id.zoneNameTxtView);
                    var recommVolTxtView = alertDialogRowView.FindViewById<TextView>(Resource.Id.recommVolTxtView);
                    var edtmultiZoneActualVol = alertDialogRowView.FindViewById<EditText>(Resource.Id.edtmultiZoneActualVol);
                    divider.Visibility = ViewStates.Visible;
                    recommVolTxtView.Tag = i;
                    edtmultiZoneActualVol.Tag = i;
                    zoneNameTxtView.Text = sM_IR_InspectionRecords.MultizoneList[i].ZoneName;
                    recommVolTxtView.Text = sM_IR_InspectionRecords.MultizoneList[i].RecommVolume.ToString();
                    edtmultiZoneActualVol.Text = sM_IR_InspectionRecords.MultizoneList[i].ActualVolume.ToString();
                    // Empty inputs are drawn in italic, filled ones in normal style.
                    // EdtmultiZoneActualVol_TextChanged keeps this style up to date as the user
                    // types.
                    if (edtmultiZoneActualVol.Text.Length > 0)
                    {
                        edtmultiZoneActualVol.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);
                    }
                    else
                    {
                        edtmultiZoneActualVol.SetTypeface(null, Android.Graphics.TypefaceStyle.Italic);
                    }
                    multiZoneEditTexts.Add(edtmultiZoneActualVol);
                    edtmultiZoneActualVol.TextChanged += EdtmultiZoneActualVol_TextChanged;
                    if (sM_IR_InspectionRecords.MultizoneList[i].ActualVolume != null)
                    {
                        total = total + sM_IR_InspectionRecords.MultizoneList[i].ActualVolume;
                    }
                    // Each zone object on the first non-SC product is watched, so edits made in
                    // the dialog reach the controller's change flags.
                    if (productData[0] != null)
                        productData.Where(a => a.CoatType != AppConstants.SC).ToList()[0].MultiZonelist[i].PropertyChanged += ProductInfo_PropertyChanged;
                    changecategorylayout.AddView(alertDialogRowView);
                }

                popUpLayout.Click += delegate (object sender, EventArgs e)
                {
                    InputMethodManager inputManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                    if (inputManager != null)
                        inputManager.HideSoftInputFromWindow(popUpLayout.WindowToken, HideSoftInputFlags.NotAlways);
                };
                SetCheckBoxStatus();
                // Checking copies the first non-empty zone value into every zone field, recomputes
                // the total, and leaves the box checked and disabled. Unchecking does nothing.
                cbCopyToall.CheckedChange += (sender1, e1) =>
                {
                    string copyVlaue = "";
                    if (e1.IsChecked)
                    {

                        for (int i = 0; i < multiZoneEditTexts.Count; i++)
                        {
                            if (multiZoneEditTexts[i].Text.Length > 0)
                            {
                                copyVlaue = multiZoneEditTexts[i].Text;
                                break;
                            }
                        }
                        // The zone handlers leave the box as it is while the copy fills the zones.
                        cbCopyToallistrue = true;
                        for (int i = 0; i < multiZoneEditTexts.Count; i++)
                        {
                            multiZoneEditTexts[i].Text = copyVlaue;
                        }
                        cbCopyToallistrue = false;
                        SetTotalVolumeCalculated();
                        cbCopyToall.Checked = true;
                        cbCopyToall.Enabled = false;
                    }
                };

                if (total != decimal.Zero)
                {
                    edtMultiZoneTotalVolume.Text = total.ToString();
                }
                edtMultiZoneTotalVolume.TextChanged += EdtMultiZoneTotalVolume_TextChanged;
                // Save writes every filled field into its zone, and the active zone's value into
                // the product. Only when all fields are filled is the main actual volume updated,
                // the list attached to the product and the dialog closed. Otherwise the dialog
                // stays open. In both cases MultizoneList is set back to objOriginalList.
                savePopupBtn.Click += (sender1, e1) =>
                  {
                      bool status = true;
                      var nonSCProduct = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
                      for (int i = 0; i < sM_IR_InspectionRecords.MultizoneList.Count; i++)
                      {
                          if (multiZoneEditTexts[i].Text.Length > 0)
                          {
                              sM_IR_InspectionRecords.MultizoneList[i].ActualVolume = Convert.ToDecimal(multiZoneEditTexts[i].Text);
                              if (sM_IR_InspectionRecords.MultizoneList[i].Active)
                              {
                                  nonSCProduct.ActualVolume = Convert.ToDecimal(multiZoneEditTexts[i].Text);
                              }
                          }
                          else
                          {
                              status = false;
                          }
                      }
                      if (status)
                      {
                          actualVolume.Text = nonSCProduct.ActualVolume.ToString();
                          nonSCProduct.MultiZonelist = sM_IR_InspectionRecords.MultizoneList;
                          multiZoneEditTexts.Clear();
                          DismissAlert(alert);
                      }
                      sM_IR_InspectionRecords.MultizoneList = objOriginalList;
                  };
                // Close discards the typed values, restores objOriginalList, empties the input
                // list and closes the dialog.
                closePopupBtn.Click += (a, b) =>
                {
                    sM_IR_InspectionRecords.MultizoneList = objOriginalList;
                    multiZoneEditTexts.Clear();
                    DismissAlert(alert);
                };
            };
        }

        private void DismissAlert(AlertDialog alert)
        {
            if (alert != null && alert.IsShowing)
            {
                alert.Dismiss();
            }
        }

        /// <summary>
        /// Enables copy-to-all only when exactly one zone field has text. "5", "", "" enables it,
        /// while "5", "6", "" does not. The box is unchecked in both cases.
        /// </summary>
        private void SetCheckBoxStatus()
        {
            int dataSetCount = 0;
            for (int i = 0; i < multiZoneEditTexts.Count; i++)
            {
                if (multiZoneEditTexts[i].Text.Length > 0)
                {
                    dataSetCount++;
                }
            }
            cbCopyToall.Enabled = false;
            if (dataSetCount == 1)
            {
                cbCopyToall.Checked = false;
                cbCopyToall.Enabled = true;
            }
            else
            {
                cbCopyToall.Checked = false;
                cbCopyToall.Enabled = false;
            }
        }

        /// <summary>
        /// Keeps a zone input's style and length. While the field has focus, text longer than four
        /// characters loses its last character, so "12345" becomes "1234". Otherwise the total is
        /// recomputed. Fields without focus are only restyled.
        /// </summary>
        private void EdtmultiZoneActualVol_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (isResumeCalled)
            {
                EditText currentText = sender as EditText;
                int tagvalue = (int)currentText.Tag;
                if (currentText.Text.Length > 0)
                {
                    currentText.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);
                }
                else
                {
                    currentText.SetTypeface(null, Android.Graphics.TypefaceStyle.Italic);
                }
                if (currentText.HasFocus)
                {
                    if (currentText.Text.Length > 0 && currentText.Text.Length > 4)
                    {
                        currentText.Text = currentText.Text.Substring(0, currentText.Text.Length - 1);
                        currentText.SetSelection(currentText.Text.Length);
                    }
                    else
                    {
                        SetTotalVolumeCalculated();
                    }
                }
                if (!cbCopyToallistrue)
                    SetCheckBoxStatus();
            }
        }

        /// <summary>
        /// Sums every non-empty zone field into the total field: "12", "" and "8" give 20. The
        /// total field's handler acts only while that field has focus, so this write does not split
        /// the total again.
        /// </summary>
        private void SetTotalVolumeCalculated()
        {
            decimal total = decimal.Zero;

            for (int i = 0; i < multiZoneEditTexts.Count; i++)
            {
                if (!string.IsNullOrEmpty(multiZoneEditTexts[i].Text))
                {
                    total = total + decimal.Parse(multiZoneEditTexts[i].Text.Trim());
                }
            }
            edtMultiZoneTotalVolume.Text = total.ToString();
        }

        /// <summary>
        /// Splits a typed total across zones in proportion to each zone's weight. These are the
        /// same weights GetTotalInspectionProgressAllZones summed into totalInspecProgressAllZones.
        /// It runs only while the total field has focus and the divisor is not zero. Emptying the
        /// focused total field empties every zone field.
        /// </summary>
        private void EdtMultiZoneTotalVolume_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            EditText currentView = sender as EditText;
            if (currentView.Text.Length > 0 && currentView.HasFocus && totalInspecProgressAllZones != decimal.Zero)
            {
                currentView.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);
                decimal zoneArea = sM_IR_InspectionRecords.ZoneArea * sM_IR_InspectionRecords.MultizoneList.Count;
                int total = 0;
                int diff;
                InspectionRecordBO iRBusinessObject = new InspectionRecordBO();
                for (int i = 0; i < sM_IR_InspectionRecords.MultizoneList.Count; i++)
                {
                    // Hull record weights: the record's progress for the active zone, surface
                    // preparation minus inspection progress from the database for an unsaved zone,
                    // and the zone's stored progress otherwise. Each share is rounded to a whole
                    // number with Math.Round's default to-even rule.
                    if (sM_IR_InspectionRecords.HullMapId > 0 && (sM_IR_InspectionRecords.TankID == null || sM_IR_InspectionRecords.TankID == 0))
                    {
                        if (sM_IR_InspectionRecords.MultizoneList[i].Active)
                        {
                            multiZoneEditTexts[i].Text = Convert.ToString(System.Math.Round(Convert.ToDecimal(((sM_IR_InspectionRecords.InspectionProgress) / totalInspecProgressAllZones) * Convert.ToDecimal(currentView.Text)), 0), null);
                        }
                        else
                        {
                            if (sM_IR_InspectionRecords.MultizoneList[i].InspectionRecordId == 0)
                            {
                                iRBusinessObject.HullMapId = sM_IR_InspectionRecords.MultizoneList[i].ZoneId;
                                iRBusinessObject.SSISystemPositionId = sM_IR_InspectionRecords.SSISystemPositionId;
                                iRBusinessObject.TaskTypeCode = sM_IR_InspectionRecords.TaskTypeCode;
                                decimal surfaceVal = IRCommonDL.GetSurfacePreparationInspectionProcessDetails(iRBusinessObject);
                                decimal InspectionVal = IRCommonDL.GetTotalInspectionProgressDetails(iRBusinessObject);
                                decimal inspectVal = Convert.ToDecimal(surfaceVal - InspectionVal);
                                multiZoneEditTexts[i].Text = Convert.ToString(System.Math.Round(Convert.ToDecimal(((inspectVal) / totalInspecProgressAllZones) * Convert.ToDecimal(currentView.Text)), 0), null);
                            }
                            else
                            {
                                multiZoneEditTexts[i].Text = Convert.ToString(System.Math.Round(Convert.ToDecimal(((sM_IR_InspectionRecords.MultizoneList[i].InspectionProgress) / totalInspecProgressAllZones) * Convert.ToDecimal(currentView.Text)), 0), null);
                            }
                        }
                    }
                    else if (sM_IR_InspectionRecords.TankID > 0)
                    {
                        // Tank record weights use the same progress values multiplied by an area.
                        // The active zone uses the record's ZoneArea. Every other zone uses its
                        // percentage share of the position's area, rounded away from zero.
                        if (sM_IR_InspectionRecords.MultizoneList[i].Active) //Most active inspection record
                        {
                            decimal? userspecInspectionProgress = (sM_IR_InspectionRecords.InspectionProgress * sM_IR_InspectionRecords.ZoneArea);
                            decimal perzone = Convert.ToDecimal(Convert.ToDecimal(userspecInspectionProgress) * Convert.ToDecimal(currentView.Text));
                            decimal finalValue = Convert.ToDecimal(perzone / totalInspecProgressAllZones);
                            multiZoneEditTexts[i].Text = Convert.ToString(System.Math.Round(finalValue, 0), null);
                        }
                        else
                        {
                            decimal zoneSharePercent = IRCommonDL.GetTankZoneAreValue(sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault(), sM_IR_InspectionRecords.MultizoneList[i].ZoneId);
                            decimal otherInspArea = IRCommonDL.GetAreaByOtherPosition(sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault());
                            decimal ARea = System.Math.Round(zoneSharePercent / 100 * otherInspArea, 0, MidpointRounding.AwayFromZero);
                            if (sM_IR_InspectionRecords.MultizoneList[i].InspectionRecordId == 0)
                            {
                                iRBusinessObject.HullMapId = sM_IR_InspectionRecords.MultizoneList[i].ZoneId;
                                iRBusinessObject.SSISystemPositionId = sM_IR_InspectionRecords.SSISystemPositionId;
                                iRBusinessObject.TaskTypeCode = sM_IR_InspectionRecords.TaskTypeCode;
                                decimal surfaceVal = IRCommonDL.GetSurfacePreparationInspectionProcessDetails(iRBusinessObject);
                                decimal InspectionVal = IRCommonDL.GetTotalInspectionProgressDetails(iRBusinessObject);
                                decimal inspectVal = Convert.ToDecimal(Convert.ToDecimal((surfaceVal - InspectionVal)) * ARea);
                                multiZoneEditTexts[i].Text = Convert.ToString(System.Math.Round(Convert.ToDecimal((inspectVal) * Convert.ToDecimal(currentView.Text) / totalInspecProgressAllZones), 0), null);
                            }
                            else
                            {
                                decimal spectionVal = Convert.ToDecimal(Convert.ToDecimal(sM_IR_InspectionRecords.MultizoneList[i].InspectionProgress) * ARea);
                                decimal finalValue = Convert.ToDecimal(Convert.ToDecimal((spectionVal) * Convert.ToDecimal(currentView.Text) / totalInspecProgressAllZones));
                                multiZoneEditTexts[i].Text = Convert.ToString(System.Math.Round(finalValue, 0), null);
                            }
                        }
                    }
                    // Shares are summed as integers to find what the rounding left over.
                    if (multiZoneEditTexts[i].Text != string.Empty)
                    {
                        total = total + Convert.ToInt32(multiZoneEditTexts[i].Text);
                    }
                }
                // The rounding remainder is spread one unit at a time, from the last zone
                // backwards. Example: a total of 10 over three equal weights gives 3, 3, 3 (sum 9,
                // diff 1), so the last zone becomes 4. A negative difference takes units away in
                // the same way.
                diff = Convert.ToInt32(currentView.Text) - total;
                if (diff > 0)
                {
                    do
                    {
                        for (int j = sM_IR_InspectionRecords.MultizoneList.Count - 1; j >= 0; j--)
                        {
                            if (diff > 0)
                            {
                                if (multiZoneEditTexts[j].Text != string.Empty)
                                {
                                    multiZoneEditTexts[j].Text = Convert.ToString(Convert.ToInt32(multiZoneEditTexts[j].Text) + 1);
                                }
                                diff = diff - 1;
                            }
                        }
                    } while (diff != 0);
                }
                else
                {
                    while (diff != 0)
                    {
                        for (int j = sM_IR_InspectionRecords.MultizoneList.Count - 1; j >= 0; j--)
                        {
                            if (diff < 0)
                            {
                                if (multiZoneEditTexts[j].Text != string.Empty)
                                {
                                    multiZoneEditTexts[j].Text = Convert.ToString(Convert.ToInt32(multiZoneEditTexts[j].Text) - 1);
                                }
                                diff = diff + 1;
                            }
                        }
                    }
                }



            }
            else if (currentView.Text.Length == 0 && currentView.HasFocus)
            {
                for (int i = 0; i < multiZoneEditTexts.Count; i++)
                {
                    multiZoneEditTexts[i].Text = "";
                }
            }
        }

        /// <summary>
        /// Text watcher for the actual extent. It keeps one digit after the point (except for
        /// "0.05") and cuts values over 100 as the recommended field does. The non-SC coat type
        /// label becomes "FC" for exactly 100 and "TU" below that, and the coat spec heading
        /// follows. Unlike the recommended extent, it does not clear the actual volume.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
            if (isResumeCalled)
            {
                if (actualExtentPercentage.Text != "")
                {
                    try
                    {
                        string currentValue = actualExtentPercentage.Text;
                        if (currentValue.Contains(".") && currentValue.Trim() != "0.05" && currentValue.Substring(currentValue.IndexOf(".", StringComparison.CurrentCulture) + 1).Length == 2)
                        {
                            actualExtentPercentage.Text = (currentValue.Substring(0, currentValue.Length - 1));
                            actualExtentPercentage.SetSelection(actualExtentPercentage.Text.Length);
                        }
                        else
                        {
                            decimal parsedValue = decimal.Parse(s.ToString());
                            if (parsedValue > 100)
                            {
                                actualExtentPercentage.Text = parsedValue.ToString().Substring(0, 2);
                                if (parsedValue == 1000)
                                {
                                    actualExtentPercentage.Text = parsedValue.ToString().Substring(0, 3);
                                }
                                actualExtentPercentage.SetSelection(actualExtentPercentage.Text.Length);
                            }
                            else if (parsedValue == 100)
                            {
                                coatTypeWhenNotSC.Text = "FC";
                            }
                            else
                                coatTypeWhenNotSC.Text = "TU";
                            SetCoatTypeForWFTandDFT(coatTypeWhenNotSC.Text);
                        }
                        imgDaggerActualText.Visibility = ViewStates.Invisible;
                        SaveActualExtent();
                    }
                    catch
                    {
                        actualExtentPercentage.Text = string.Empty;
                        imgDaggerActualText.Visibility = ViewStates.Visible;
                    }

                }
                else
                {
                    // An empty field removes both stored forms of the actual extent.
                    var productVolume = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
                    productVolume.ActualExtent = null;
                    productVolume.OtherExtent = null;
                    imgDaggerActualText.Visibility = ViewStates.Visible;

                }

            }
        }

        /// <summary>
        /// Text equal to a reference Value is stored as ActualExtent, with that code's id and value
        /// text. Anything else is stored as the number OtherExtent, with ActualExtent cleared. Only
        /// one form is kept at a time.
        /// </summary>
        private void SaveActualExtent()
        {
            if (actualExtentPercentage.Text.Length > 0)
            {
                bool contain = false;
                var productVolume = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
                for (int i = 0; i < ExtentReferenceList.Count; i++)
                {
                    if (ExtentReferenceList[i].Value == actualExtentPercentage.Text.Trim())
                    {
                        contain = true;
                        productVolume.ActualExtent = ExtentReferenceList[i].ReferenceCodeId;
                        productVolume.ActualValueOfExtent = ExtentReferenceList[i].Value;
                        productVolume.OtherExtent = null;
                        break;
                    }
                }
                if (!contain)
                {
                    productVolume.OtherExtent = Convert.ToDecimal(actualExtentPercentage.Text);
                    productVolume.ActualExtent = null;
                    productVolume.ActualValueOfExtent = "";
                }
            }
        }

        /// <summary>
        /// Stores the recommended extent the same way as SaveActualExtent: a reference id, or else
        /// the free OtherRecomExtent number. It then points HullMapId at the active zone and
        /// recomputes the recommended volume.
        /// </summary>
        private void SaveRecommendedExtent()
        {
            if (recommExtentPercentage.Text.Length > 0)
            {
                bool contain = false;
                var nonSCProduct = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
                for (int i = 0; i < ExtentReferenceList.Count; i++)
                {
                    if (ExtentReferenceList[i].Value == recommExtentPercentage.Text.Trim())
                    {
                        contain = true;
                        nonSCProduct.RecomExtent = ExtentReferenceList[i].ReferenceCodeId;
                        nonSCProduct.OtherRecomExtent = null;
                        break;
                    }
                }
                if (!contain)
                {
                    nonSCProduct.OtherRecomExtent = Convert.ToDecimal(recommExtentPercentage.Text);
                    nonSCProduct.RecomExtent = null;
                }


                if (baseController.sM_IR_InspectionRecords.MultizoneList != null && baseController.sM_IR_InspectionRecords.MultizoneList.Count > 1)
                {
                    baseController.sM_IR_InspectionRecords.HullMapId =
                        baseController.sM_IR_InspectionRecords.MultizoneList.ToList().Where(a => a.Active).Select(a => a.ZoneId).FirstOrDefault();
                }
                SetRecommendedValueText();
            }
        }

        /// <summary>
        /// Recomputes the divisor used to split a total volume. MultizoneList is replaced by a
        /// sorted copy: descending by ZoneId for a hull record whose TankID is 0, ascending
        /// otherwise. The dialog rows follow this order.
        /// </summary>
        public void GetTotalInspectionProgressAllZones()
        {
            totalInspecProgressAllZones = decimal.Zero;
            if (sM_IR_InspectionRecords.HullMapId > 0 && sM_IR_InspectionRecords.TankID == 0)
            {
                sM_IR_InspectionRecords.MultizoneList = sM_IR_InspectionRecords.MultizoneList.OrderByDescending(x => x.ZoneId).ToList();
            }
            else
            {
                sM_IR_InspectionRecords.MultizoneList = sM_IR_InspectionRecords.MultizoneList.OrderBy(x => x.ZoneId).ToList();
            }

            foreach (MultizoneBO multizoneBO in sM_IR_InspectionRecords.MultizoneList)
            {
                decimal surfacePrepZone = decimal.Zero;
                decimal inspProgressZone = decimal.Zero;
                InspectionRecordBO iRBusinessObject = new InspectionRecordBO();
                // Hull weights add raw progress values. Example: an active zone at 40, an unsaved
                // zone with 70 − 30 from the database, and a saved zone at 20 give a divisor of
                // 100.
                if (sM_IR_InspectionRecords.HullMapId > 0 && (sM_IR_InspectionRecords.TankID == null || sM_IR_InspectionRecords.TankID == 0))
                {
                    if (!multizoneBO.Active)
                    {
                        if (multizoneBO.InspectionRecordId == 0)
                        {
                            iRBusinessObject.HullMapId = multizoneBO.ZoneId;
                            iRBusinessObject.SSISystemPositionId = sM_IR_InspectionRecords.SSISystemPositionId;
                            iRBusinessObject.TaskTypeCode = sM_IR_InspectionRecords.TaskTypeCode;
                            surfacePrepZone = IRCommonDL.GetSurfacePreparationInspectionProcessDetails(iRBusinessObject);
                            inspProgressZone = IRCommonDL.GetTotalInspectionProgressDetails(iRBusinessObject);
                            totalInspecProgressAllZones += Convert.ToDecimal(surfacePrepZone - inspProgressZone);
                        }
                        else
                        {
                            totalInspecProgressAllZones += Convert.ToDecimal(multizoneBO.InspectionProgress); //zone percentage all as entered currently
                        }
                    }
                    else
                    {

                        totalInspecProgressAllZones += Convert.ToDecimal(sM_IR_InspectionRecords.InspectionProgress); //zone percentage all as entered currently
                    }

                }
                else if (sM_IR_InspectionRecords.TankID > 0)
                {
                    if (!multizoneBO.Active)
                    {
                        decimal zoneSharePercent = IRCommonDL.GetTankZoneAreValue(sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault(), multizoneBO.ZoneId);
                        decimal otherInspArea = IRCommonDL.GetAreaByOtherPosition(sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault());
                        // Area for another tank zone is its percentage share of the position area,
                        // rounded away from zero: 30 percent of 125 is 37.5, which gives 38. The
                        // unsaved-zone or stored progress is multiplied by it.
                        decimal ARea = System.Math.Round(zoneSharePercent / 100 * otherInspArea, 0, MidpointRounding.AwayFromZero);
                        if (multizoneBO.InspectionRecordId == 0)
                        {
                            iRBusinessObject.HullMapId = multizoneBO.ZoneId;
                            iRBusinessObject.SSISystemPositionId = sM_IR_InspectionRecords.SSISystemPositionId;
                            iRBusinessObject.TaskTypeCode = sM_IR_InspectionRecords.TaskTypeCode;
                            surfacePrepZone = IRCommonDL.GetSurfacePreparationInspectionProcessDetails(iRBusinessObject);
                            inspProgressZone = IRCommonDL.GetTotalInspectionProgressDetails(iRBusinessObject);
                            totalInspecProgressAllZones += Convert.ToDecimal(surfacePrepZone - inspProgressZone) * ARea;
                        }
                        else
                        {
                            this.totalInspecProgressAllZones += Convert.ToDecimal(multizoneBO.InspectionProgress) * ARea;

                        }

                    }
                    else
                    {
                        this.totalInspecProgressAllZones += Convert.ToDecimal(sM_IR_InspectionRecords.InspectionProgress) * sM_IR_InspectionRecords.ZoneArea;
                    }

                }


            }
        }
        /// <summary>
        /// Required by ITextWatcher. All work for the actual extent field happens in
        /// AfterTextChanged.
        /// </summary>
        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
        }

        public override View GetView()
        {
            return view;
        }

        /// <summary>
        /// Refreshes the hours-since label when the row becomes visible. SinceHrs is null until
        /// FindViews has run.
        /// </summary>
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            if (menuVisible && SinceHrs != null)
            {
                SetHrsSince();
            }
        }

        /// <summary>
        /// HrsSince is computed only while it is null: for coat apply and coat dry controllers that
        /// have a start time. Every other case stores the not-available string. The not-available
        /// text is shown as it is, and any other non-empty value gets the localized hour unit.
        /// </summary>
        private void SetHrsSince()
        {
            if (sM_IR_InspectionRecords.HrsSince == null)
            {
                if (this.baseController.GetType() == typeof(CoatApplyController) || this.baseController.GetType() == typeof(CoatDryController))
                {
                    if (sM_IR_InspectionRecords.StartTime != null)
                    {
                        sM_IR_InspectionRecords.HrsSince = new IRCommonController(this).CalculateHoursSince(Convert.ToInt32(sM_IR_InspectionRecords.TaskTypeCode), sM_IR_InspectionRecords);
                    }
                    else
                        sM_IR_InspectionRecords.HrsSince = activity.GetString((Resource.String.string_value_na));
                }
                else
                {
                    sM_IR_InspectionRecords.HrsSince = activity.GetString((Resource.String.string_value_na));
                }

            }
            if (sM_IR_InspectionRecords.HrsSince == activity.GetString((Resource.String.string_value_na)))
            {
                SinceHrs.Text = sM_IR_InspectionRecords.HrsSince;
            }
            else if (!string.IsNullOrEmpty(sM_IR_InspectionRecords.HrsSince))
            {
                SinceHrs.Text = string.Format("{0} {1}", sM_IR_InspectionRecords.HrsSince, Utility.GetLocalizedString(activity, "HourFormat"));
            }
            else
            {
                SinceHrs.Text = string.Empty;
            }
        }

        /// <summary>
        /// Example: ZoneArea 250 and progress 33 give 82.5, rounded up to "Inspected Area (83 m2)".
        /// Without progress only the label is shown.
        /// </summary>
        private void UpdateInspectedArea()
        {
            txtInspectedArea.Text = "Inspected Area ";


            if (sM_IR_InspectionRecords.InspectionProgress != null)
                txtInspectedArea.Text = "Inspected Area (" + Java.Lang.Math.Ceil(Convert.ToDouble((sM_IR_InspectionRecords.ZoneArea * sM_IR_InspectionRecords.InspectionProgress) / 100)).ToString() + " m2)";


        }

        /// <summary>
        /// Names each zone as the system position name followed by the zone name. It then attaches
        /// the record's zone list to the first non-SC product. The position is looked up once per
        /// zone, with the same arguments each time.
        /// </summary>
        private void SetMultiZoneDetails()
        {
            if (sM_IR_InspectionRecords.MultizoneList != null && productData.Count > 0)
            {
                foreach (MultizoneBO multiZoneBo in baseController.sM_IR_InspectionRecords.MultizoneList)
                {
                    SystemPositionsBO sHLVData = sHLVController.GetSystemPositionDetails(sM_IR_InspectionRecords.ProjectId, (long)sM_IR_InspectionRecords.SSISystemPositionId);
                    multiZoneBo.PositionName = string.Format("{0} {1}", sHLVData.PositionName, (multiZoneBo == null ? "" : multiZoneBo.ZoneName));
                }

                var multizoneProduct = productData.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
                multizoneProduct.MultiZonelist = sM_IR_InspectionRecords.MultizoneList;
            }
        }

        /// <summary>
        /// Sets the multi zone data.
        /// </summary>
        private void SetMultiZoneData()
        {
            // The total is reset first, so repeated calls do not add up. Saved records (id above
            // 0) attach the zone list to the first non-SC product and compute every zone from its
            // stored progress. For the active zone, GetRecommendVolume uses the record's own
            // progress instead.
            sTotalRecommValue = decimal.Zero;
            if (sM_IR_InspectionRecords.InspectionRecordsID > 0)
            {
                var acProduct = productData.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
                acProduct.MultiZonelist = sM_IR_InspectionRecords.MultizoneList;

                SM_SYS_ReferenceCodes tempAvgSurface;
                string recommVolume;
                if (ExtentReferenceList != null)
                {
                    tempAvgSurface = ExtentReferenceList.Where(z => z.ReferenceCodeId == acProduct.RecomExtent).FirstOrDefault();
                    if (tempAvgSurface != null)
                    {
                        ExtentReferenceList.IndexOf(tempAvgSurface);
                    }
                }

                foreach (var item in acProduct.MultiZonelist)
                {
                    var inspectionRecordsID = item.InspectionProgress;
                    // Each zone's progress is cut to a whole number before the calculation. A null
                    // progress counts as 0.
                    recommVolume = GetRecommendVolume((int)inspectionRecordsID.GetValueOrDefault(), item.Active, (int)item.ZoneId);
                    if (!string.IsNullOrEmpty(recommVolume))
                    {
                        item.RecommVolume = Convert.ToDecimal(recommVolume);
                        sTotalRecommValue = sTotalRecommValue + Convert.ToDecimal(recommVolume);
                    }

                }
            }
            else
            {
                // Unsaved records compute zones only when the record has positive progress. An
                // inactive zone's progress is surface preparation minus inspection progress from
                // the database. The active zone passes 0, which GetRecommendVolume ignores for an
                // active zone.
                if (sM_IR_InspectionRecords.InspectionProgress != null && sM_IR_InspectionRecords.InspectionProgress > 0)
                {
                    InspectionRecordBO iRBusinessObject = new InspectionRecordBO();
                    foreach (MultizoneBO multizoneBO in sM_IR_InspectionRecords.MultizoneList)
                    {
                        decimal surfacePrepZone = decimal.Zero;
                        decimal inspProgressZone = decimal.Zero;
                        decimal finalVal = decimal.Zero;
                        if (!multizoneBO.Active)
                        {
                            iRBusinessObject.HullMapId = multizoneBO.ZoneId;
                            iRBusinessObject.SSISystemPositionId = baseController.sM_IR_InspectionRecords.SSISystemPositionId;
                            iRBusinessObject.TaskTypeCode = baseController.sM_IR_InspectionRecords.TaskTypeCode;
                            surfacePrepZone = IRCommonDL.GetSurfacePreparationInspectionProcessDetails(iRBusinessObject);
                            inspProgressZone = IRCommonDL.GetTotalInspectionProgressDetails(iRBusinessObject);
                        }

                        finalVal = surfacePrepZone - inspProgressZone;
                        string recomValue = GetRecommendVolume(finalVal, multizoneBO.Active, (int)multizoneBO.ZoneId);
                        // An empty result from GetRecommendVolume is skipped, as in the
                        // saved-record branch above.
                        if (!string.IsNullOrEmpty(recomValue))
                        {
                            multizoneBO.RecommVolume = Convert.ToDecimal(recomValue);
                            sTotalRecommValue = sTotalRecommValue + Convert.ToDecimal(recomValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clearing isResumeCalled stops the handlers from writing to the record while the row is
        /// paused.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            isResumeCalled = false;
        }

        /// <summary>
        /// These overrides do nothing for this row.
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

        /// <summary>
        /// Hides the keyboard using the focused view's window token, or the root decor view's token
        /// when nothing has focus.
        /// </summary>
        private void DismissKeyBoard()
        {
            if (this.activity != null && this.activity.CurrentFocus != null)
            {
                InputMethodManager imm = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                if (imm != null)
                    imm.HideSoftInputFromWindow(this.activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
            }
            else if (this.activity != null)
            {
                InputMethodManager imm = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                if (imm != null)
                    imm.HideSoftInputFromWindow(this.activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
            }
        }
    }
}
