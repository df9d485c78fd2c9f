/*
 * Shows and edits the measured DFT values (minimum, average, maximum), the average surface
 * temperature and a product summary for one product of an inspection record, inside a row
 * fragment. OnCreateView loads or maps the product data and wires the views and handlers. OnResume
 * then fills the fields from the model, and the handlers write back to the model only while
 * isResumeCalled is set, between OnResume and OnPause. A value typed in the main row goes to the
 * product at index position and then to the active zones of the multi-position list when it has
 * more than one entry, or else to the active entries of the multizone list. A dialog built by
 * PopulatePopUpData keeps parallel lists of per-row views indexed by a running row number, and its
 * Save handler walks them in the same order to write each zone or position. Model edits raise
 * PropertyChanged and set the controller's HasChanged flag, which the refresh paths save and
 * restore around their own writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace Sitemaster.Droid.UI.Row
{
	/// <summary>
	/// Row fragment bound to the inspection record held by the controller. It implements
	/// IDCProduct, so SetProductData and UpdateActiveZoneOrPositionDFTPopup can be called from
	/// outside. The two-argument constructor also stores the instance in
	/// RowInspectionTimelines.isetDCProduct.
	/// </summary>
	[Activity(Label = "RowProduct")]
	public class RowProduct : BaseRow, Sitemaster.Interfaces.IUpdateScreen, IDCProduct
	{
		Activity activity;
		Sitemaster.Controllers.BaseController baseController;
		SpinnerAdaptor spinnerAdaptor;
		/// <summary>
		/// Products shown in the row list. The list is either fetched from site spec data or built
		/// as a new list holding the same objects as ProductInfo, and it is read by index in step
		/// with ProductInfo.
		/// </summary>
		List<BELRANIXProductsInfoBO> productData;
		EditText edtMaxValue_1;
		EditText edtAvgValue_1;
		EditText edtMinValue_1;
		TextView txtMinValue;
		TextView txtMaxValue;
		TextView txtAvgValue;
		TextView imgDaggerActualAccumulatedDFT;
		TextView imgDaggerselectedZoneName;
		/// <summary>
		/// Parallel per-row lists for the popup dialog, cleared and refilled by PopulatePopUpData.
		/// Index n in every list belongs to the same dialog row, and each row checkbox's Tag holds
		/// that index.
		/// </summary>
		List<EditText> edtMinDft_1 = new List<EditText>();
		List<EditText> edtAvgDft_1 = new List<EditText>();
		List<EditText> edtMaxDft_1 = new List<EditText>();
		List<TextView> txtMinDft_1 = new List<TextView>();
		List<TextView> txtAvgDft_1 = new List<TextView>();
		List<TextView> txtMaxDft_1 = new List<TextView>();
		List<TextView> imgDaggerZoneName = new List<TextView>();
		List<CheckBox> multiZoneCheckbox = new List<CheckBox>();
		LinearLayout _mLayoutOuterView;
		LinearLayout drycoatDialogLayout;
		TextView ProductIndex;
		TextView ProductCoatType;
		TextView ProductName;
		TextView ProductColor;
		TextView DFT;
		TextView AppliedExtent;
		TextView SinceHrs;
		List<SM_SYS_ReferenceCodes> NotObserved;
		/// <summary>
		/// Row index of the dialog checkbox whose values copy-to-all spreads to every row. It is
		/// set by OnClickOfMeasuredCheckBox and by SetCopyToallEnable_Disabled.
		/// </summary>
		int selectedCBTag = 0;
		/// <summary>
		/// Both counts are the list size minus one, so they are positive only when a list has two
		/// or more entries; SetMultiPosProductBtnVisibility uses them to decide whether the popup
		/// button shows.
		/// </summary>
		int MultiZoneCount = 0;
		int MultiPositionCount = 0;
		CheckBox cbCopyToall;
		LinearLayout layoutMeasuredChecked;
		LinearLayout ProductInfoLayout;
		LinearLayout layout;
		CheckBox cbProductMeasured;
		Button imgpopupProductsRow;
		Button popupSaveBtn;
		Button btnProductVolumepopup;
		Spinner spinnerAvgTemp;
		View view;
		List<SM_SYS_ReferenceCodes> listAvgSurfacetemp;
		Sitemaster.Models.BusinessModel.InspectionRecordBO inspectionRecordBO;
		Sitemaster.Controllers.HLV_LLVController hLV_LLVController;
		SystemPositionsBO systemPositions;
		bool cbCopyToallistrue;
		/// <summary>
		/// Set while the copy-to-all loop runs, so a CheckedChange raised on cbCopyToall inside
		/// that loop does not start a second copy.
		/// </summary>
		bool isCopyingToAll;
		/// <summary>
		/// Index into ProductInfo of the product whose DFT, temperature and extent this row edits.
		/// OnCreateView chooses it, and it is 0 by default.
		/// </summary>
		int position;
		/// <summary>
		/// True between OnResume and OnPause. The spinner, checkbox and text handlers write to the
		/// model only while it is set, so events raised while the views are first built are
		/// ignored.
		/// </summary>
		bool isResumeCalled;
		LinearLayout layoutPopup;
		public RowProduct()
		{

		}
		/// <summary>
		/// Needs the controller's inspection record to exist. The temperature list gets a "Select"
		/// entry with id -1 at index 0, which the spinner handler turns back into a null
		/// temperature.
		/// </summary>
		public RowProduct(Activity _activity, Sitemaster.Controllers.BaseController _baseController)
		{
			activity = _activity;
			baseController = _baseController;
			// Stores this instance in a static field, so the last row built through this
			// constructor replaces any earlier one.
			RowInspectionTimelines.isetDCProduct = this;
			hLV_LLVController = new Sitemaster.Controllers.HLV_LLVController(this);
			inspectionRecordBO = baseController.sM_IR_InspectionRecords;

			listAvgSurfacetemp = new List<SM_SYS_ReferenceCodes>();
			listAvgSurfacetemp = DataBase.RCDL.GetReferenceList(DataBase.RCDL.AC_AVG_SURFACE_TEMP);
			listAvgSurfacetemp.Insert(0, new SM_SYS_ReferenceCodes { Value = "Select", ReferenceCodeId = -1 });
		}
		/// <summary>
		/// The order of steps matters. Views must be found before GetProductData and SetZoneData
		/// run. SetZoneData sets the counts that SetMultiPosProductBtnVisibility reads. position
		/// must be chosen before PopulatingProductData reads ProductInfo[position]. The HasChanged
		/// value read at the start is written back at the end, so the mappings and subscriptions
		/// made here do not leave the record marked as changed.
		/// </summary>
		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			position = 0;
			// Inflates with a null parent, so the layout is not attached to container; GetView
			// returns this same view.
			view = activity.LayoutInflater.Inflate(Resource.Layout.RowDC_Product, null);
			_mLayoutOuterView = view.FindViewById<LinearLayout>(Resource.Id.dcproduct_row_mLayoutOuterView);
			inspectionRecordBO = baseController.sM_IR_InspectionRecords;
			var hasChanged = baseController.GetHasChangedFromBaseController();
			FindAllViews();
			GetProductData();
			SetZoneData();
			inspectionRecordBO = DataBase.IRCommonDL.MappingProductInfo(inspectionRecordBO, productData);
			SetMultiPosProductBtnVisibility();
			// With no products nothing is wired: the spinner gets no adapter, and the checkbox,
			// text and popup handlers are never attached.
			if (inspectionRecordBO.ProductInfo.Count > 0)
			{
				if (productData.Count > 0)
				{
					//get first product except SC, if SC the first row does not have AppliedExtent field,throws null exception
					BELRANIXProductsInfoBO obj = productData.Where(x => x.CoatTypeRefCode != "CTSC1").FirstOrDefault();
					// Example: coat type codes [CTSC1, A, B] give position 1. If every product is
					// CTSC1, obj is null and position stays 0.
					if (obj != null)
						position = productData.IndexOf(obj);
				}
				PopulatingProductData();
				PopulateTemperatureRange();
				MeasuredCheckBox();
				MeasuredTextChangeListener();
				PopupInfo();
				DialogPopupInfo();
			}
			// Touching anywhere on the outer layout hides the soft keyboard.
			_mLayoutOuterView.Touch += (a, b) =>
			{
				HideKeyBoard();
			};
			// CheckBoxDisable, reached from OnResume and SetMenuVisibility, iterates this list, so
			// it has to be loaded here.
			NotObserved = baseController.FetchingNotObservedReferneceValues();
			baseController.UpdateHasChanged(hasChanged);

			return view;
		}
		/// <summary>
		/// Shows the dialog button only when there are two or more positions or two or more zones.
		/// Example: a MultizoneList of 3 gives MultiZoneCount 2, so the button is visible. A list
		/// of 1 gives 0 and, with no multi-position list, hides the button.
		/// </summary>
		private void SetMultiPosProductBtnVisibility()
		{
			if (MultiZoneCount > 0 || MultiPositionCount > 0)
			{
				btnProductVolumepopup.Visibility = ViewStates.Visible;
			}
			else
			{
				btnProductVolumepopup.Visibility = ViewStates.Gone;
			}
		}
		/// <summary>
		/// Subscribes to PropertyChanged on the zones of non-sub positions, on every multizone
		/// entry and on every product, so any later model edit marks the controller as changed. It
		/// also sets the two counts. The position objects themselves are not subscribed.
		/// </summary>
		private void SetZoneData()
		{
			//Multi Position
			if (inspectionRecordBO.MultiPositionList != null)
			{
				// An empty list gives -1, which still counts as having no extra positions.
				MultiPositionCount = inspectionRecordBO.MultiPositionList.Count - 1;
				foreach (var multiPos in inspectionRecordBO.MultiPositionList)
				{
					if (!multiPos.IsSubPosition)
					{
						if (multiPos.Zonelist != null && multiPos.Zonelist.Any())
						{
							foreach (var zone in multiPos.Zonelist)
							{
								//subscribe to the PropertyChanged event
								zone.PropertyChanged += Zone_PropertyChanged;
							}
						}
					}
				}
			}

			//Multizone
			if (inspectionRecordBO.MultizoneList != null)
			{
				MultiZoneCount = inspectionRecordBO.MultizoneList.Count - 1;
				foreach (var zone in inspectionRecordBO.MultizoneList)
				{
					//subscribe to the PropertyChanged event
					zone.PropertyChanged += Zone_PropertyChanged;
				}
			}

			//Products
			if (inspectionRecordBO.ProductInfo != null)
			{
				foreach (var product in inspectionRecordBO.ProductInfo)
				{
					//subscribe to the PropertyChanged event of the EntityBase
					product.PropertyChanged += ProductInfo_PropertyChanged;
				}
			}
		}
		private void Zone_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			//when the PropertyChanged event of the EntityBase is raised, update the HasChanged flag
			baseController.UpdateHasChanged(true);
		}
		/// <summary>
		/// isResumeCalled is set before the refresh, so the checkbox and text changes made by
		/// PopulateDFTMeasuredData pass through the handlers and write the same values back to the
		/// model. The saved HasChanged value is restored afterwards to undo the flag those writes
		/// raise through PropertyChanged.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();
			var hasChanged = baseController.GetHasChangedFromBaseController();

			isResumeCalled = true;
			// Same guard as in OnCreateView: with no products, the checkbox and spinner were never
			// wired and position points at no product.
			if (inspectionRecordBO.ProductInfo.Count > 0)
			{

				PopulateDFTMeasuredData();
				DisableEnableMeasuredCheckBox();
				populateTemperatureRangeData();
			}
			SetHrsSince();
			baseController.UpdateHasChanged(hasChanged);
		}

		/// <summary>
		/// Selects the spinner entry whose ReferenceCodeId equals the stored temperature; if no
		/// entry matches, the selection is left unchanged. Example: a stored id matching the entry
		/// at index 3 calls SetSelection(3). A null temperature selects the "Select" entry at index
		/// 0.
		/// </summary>
		private void populateTemperatureRangeData()
		{
			if (inspectionRecordBO.ProductInfo != null && inspectionRecordBO.ProductInfo[position].DryingAvgSurfaceTemp != null)
			{
				for (int i = 0; i < listAvgSurfacetemp.Count; i++)
				{
					if (listAvgSurfacetemp[i].ReferenceCodeId == inspectionRecordBO.ProductInfo[position].DryingAvgSurfaceTemp)
					{
						spinnerAvgTemp.SetSelection(i);
					}
				}
			}
			else
			{
				spinnerAvgTemp.SetSelection(0);
			}
		}
		/// <summary>
		/// Looks up the main row's views inside view, so it must run after view is inflated. It
		/// also attaches the focus handlers for the three measured fields.
		/// </summary>
		private void FindAllViews()
		{
			btnProductVolumepopup = view.FindViewById<Button>(Resource.Id.btn_dc_product);
			imgpopupProductsRow = view.FindViewById<Button>(Resource.Id.row_product_popup_btn);
			spinnerAvgTemp = view.FindViewById<Spinner>(Resource.Id.spinner_dct_product_avg_surface_temp);
			cbProductMeasured = view.FindViewById<CheckBox>(Resource.Id.cb_dc_product_row_measuredasapplied);
			DFT = view.FindViewById<TextView>(Resource.Id.tv_dct_product_dft);
			AppliedExtent = view.FindViewById<TextView>(Resource.Id.tv_dct_product_applied_extent);
			layoutMeasuredChecked = view.FindViewById<LinearLayout>(Resource.Id.layout_dc_product_meassured);
			layout = view.FindViewById<LinearLayout>(Resource.Id.dctProductLayout);
			edtMinValue_1 = view.FindViewById<EditText>(Resource.Id.edt_measured_minvalue_1);
			edtAvgValue_1 = view.FindViewById<EditText>(Resource.Id.edt_measured_avgvalue_1);
			edtMaxValue_1 = view.FindViewById<EditText>(Resource.Id.edt_measured_maxvalue_1);
			SinceHrs = view.FindViewById<TextView>(Resource.Id.tv_labour_row_dry_product_hrsSince);
			txtMinValue = view.FindViewById<TextView>(Resource.Id.tv_measured_minvalue);
			txtAvgValue = view.FindViewById<TextView>(Resource.Id.tv_measured_avgvalue);
			txtMaxValue = view.FindViewById<TextView>(Resource.Id.tv_measured_maxvalue);
			imgDaggerActualAccumulatedDFT = view.FindViewById<TextView>(Resource.Id.img_dc_accumulatedd_dft);
			SetFocusChangeListener();
		}
		private void SetFocusChangeListener()
		{
			edtMinValue_1.FocusChange += EdtMinValue_1_FocusChange;
			edtAvgValue_1.FocusChange += EdtAvgValue_1_FocusChange;
			edtMaxValue_1.FocusChange += EdtMaxValue_1_FocusChange;
		}

		private void EdtMinValue_1_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			SetUIOnFocusChange(edtMinValue_1, txtMinValue);
		}

		private void EdtAvgValue_1_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			SetUIOnFocusChange(edtAvgValue_1, txtAvgValue);
		}
		private void EdtMaxValue_1_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			SetUIOnFocusChange(edtMaxValue_1, txtMaxValue);
		}
		/// <summary>
		/// Hides the label beside the field while the field has focus. When focus is lost, the
		/// label is shown after the text, or set to Gone if the field is empty.
		/// </summary>
		private void SetUIOnFocusChange(EditText currentText, TextView txtCurrentModulo)
		{
			if (currentText.HasFocus)
			{
				txtCurrentModulo.Visibility = ViewStates.Invisible;
			}
			else
			{
				SetModuloVisible(currentText, txtCurrentModulo);
			}
		}
		/// <summary>
		/// With text, the label is made visible and moved to just past the text; with no text it is
		/// set to Gone, so no label trails an empty field.
		/// </summary>
		private void SetModuloVisible(EditText currentText, TextView txtCurrentModulo)
		{
			if (currentText.Text.Length > 0)
			{
				txtCurrentModulo.Visibility = ViewStates.Visible;
				SetTextViewPosition(currentText, txtCurrentModulo);
			}
			else
			{
				txtCurrentModulo.Visibility = ViewStates.Gone;
			}
		}
		/// <summary>
		/// The dagger marks an incomplete measurement. It shows only when the measured checkbox is
		/// checked and at least one of minimum, average or maximum is empty. Example: checked with
		/// min "10", average "" and max "20" shows it; an unchecked box always hides it.
		/// </summary>
		private void SetDaggerVisibility()
		{
			if (cbProductMeasured.Checked)
			{
				if (edtMinValue_1.Text != "" && edtAvgValue_1.Text != "" && edtMaxValue_1.Text != "")
				{
					imgDaggerActualAccumulatedDFT.Visibility = ViewStates.Gone;
				}
				else
				{
					imgDaggerActualAccumulatedDFT.Visibility = ViewStates.Visible;
				}
			}
			else
			{
				imgDaggerActualAccumulatedDFT.Visibility = ViewStates.Gone;
			}
		}
		/// <summary>
		/// Measures the field's text width with the label's Paint and sets the label's left margin
		/// to that width plus 15 px, so the label sits just after the typed digits. Example: text
		/// 40 px wide gives a margin of 55. The variable named height holds this width-based
		/// margin.
		/// </summary>
		private void SetTextViewPosition(EditText edtCurrent, TextView txtCurrent)
		{
			Rect bounds = new Rect();
			txtCurrent.Paint.GetTextBounds(edtCurrent.Text, 0, edtCurrent.Text.Length, bounds);
			int height = bounds.Width() + 15;
			RelativeLayout.LayoutParams buttonLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
			buttonLayoutParams.SetMargins(height, 0, 0, 0);
			txtCurrent.LayoutParameters = buttonLayoutParams;
		}
		/// <summary>
		/// Fetches product rows from CoatDryController when the record has no products, or when
		/// InspectionRecordsID is 0 and at least one product has Productid 0. Otherwise productData
		/// becomes a new list holding the same product objects as ProductInfo.
		/// </summary>
		private void GetProductData()
		{
			if (inspectionRecordBO.ProductInfo == null || inspectionRecordBO.ProductInfo.Count == 0 ||
				(inspectionRecordBO.InspectionRecordsID == 0 &&
				!inspectionRecordBO.ProductInfo.All(x => x.Productid != 0)))
			{
				// Uses HullMapId when it has a value and TankID otherwise as the zone reference
				// passed to the fetch.
				long zoneRefID = Convert.ToInt32(inspectionRecordBO.HullMapId != null ? inspectionRecordBO.HullMapId : inspectionRecordBO.TankID);
				productData = CoatDryController.GetSiteSpecDataForDryCoat(inspectionRecordBO.ProjectId, (long)inspectionRecordBO.SSISystemPositionId, zoneRefID, Convert.ToInt32(baseController.sM_IR_InspectionRecords.TaskTypeCode), baseController.sM_IR_InspectionRecords.InspectionRecordsID);
				inspectionRecordBO = DataBase.IRCommonDL.MappingProductInfo(inspectionRecordBO, productData);
			}
			else
			{
				productData = new List<BELRANIXProductsInfoBO>();
				foreach (var product in inspectionRecordBO.ProductInfo)
				{
					productData.Add(product);
				}
			}
		}
		private void MeasuredTextChangeListener()
		{
			MinValueTextChangeListener();
			AvgValueTextChangeListener();
			MaxValueTextChangeListener();
		}
		/// <summary>
		/// Rebuilds the product list, inflating one Row_product per product. It then shows the
		/// extent and DFT of the product at position and subscribes to that product's
		/// PropertyChanged. ProductInfo and productData are read with the same index i, so both
		/// lists must have the same length and order.
		/// </summary>
		private void PopulatingProductData()
		{
			int hc_sc_fc = 100;
			layout.RemoveAllViews();
			if (inspectionRecordBO.ProductInfo != null && inspectionRecordBO.ProductInfo.Count != 0)
			{
				for (int i = 0; i < inspectionRecordBO.ProductInfo.Count; i++)
				{
					View convertView = LayoutInflater.From(activity).Inflate(Resource.Layout.Row_product, null);
					ProductInfoLayout = convertView.FindViewById<LinearLayout>(Resource.Id.product_row_layout);
					ProductIndex = convertView.FindViewById<TextView>(Resource.Id.dc_product_row_index);
					ProductCoatType = convertView.FindViewById<TextView>(Resource.Id.dc_product_row_coattype);
					ProductName = convertView.FindViewById<TextView>(Resource.Id.dc_product_row_name);
					ProductColor = convertView.FindViewById<TextView>(Resource.Id.dc_product_row_color);
					decimal? d_appliedextent = null;
					if (inspectionRecordBO.ProductInfo[i].AppliedExtent != null)
					{
						// AppliedExtent is a nullable double; going through its string form gives
						// a decimal that can be compared with hc_sc_fc.
						d_appliedextent = decimal.Parse(inspectionRecordBO.ProductInfo[i].AppliedExtent.ToString());
					}

					// Choosing the label: a non-SC product whose applied extent equals 100 shows
					// "FC", any other non-SC product shows "TU", and an SC product shows "SC".
					// Example: extent 100 gives "FC"; extent 60 or null gives "TU".
					if (d_appliedextent == hc_sc_fc && inspectionRecordBO.ProductInfo[i].CoatType != "SC")
					{
						ProductCoatType.Text = "FC";
					}
					else if (inspectionRecordBO.ProductInfo[i].CoatType != "SC")
					{
						ProductCoatType.Text = "TU";
					}
					else
					{
						ProductCoatType.Text = "SC";
					}
					ProductName.Text = inspectionRecordBO.ProductInfo[i].BrandFamilyDetail;
					ProductColor.Text = productData[i].Colour;
					// SC products show no index number; the others show "#" followed by their SNo,
					// for example "#2".
					if (inspectionRecordBO.ProductInfo[i].CoatType == "SC")
					{
						ProductIndex.Text = string.Empty;
					}
					else
					{
						ProductIndex.Text = "#" + inspectionRecordBO.ProductInfo[i].SNo.ToString();
					}
					layout.AddView(convertView);
				}
				// A null extent prints as an empty string, so the label stays empty instead of
				// showing a lone "%". Example: 75 shows "75%".
				double? appliedExtent = inspectionRecordBO.ProductInfo[position].AppliedExtent;
				AppliedExtent.Text = string.IsNullOrEmpty(appliedExtent.ToString()) ? string.Empty : appliedExtent.ToString() + "%";
				DFT.Text = inspectionRecordBO.ProductInfo[position].DFTSpecified.ToString() + " μm";
				inspectionRecordBO.ProductInfo[position].PropertyChanged += Handle_PropertyChanged;
			}
			else
			{
				// With no products, the list container is hidden.
				layout.Visibility = ViewStates.Gone;
			}
		}
		/// <summary>
		/// Raised by any product in ProductInfo; SetZoneData subscribes it.
		/// </summary>
		private void ProductInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			//when the PropertyChanged event of the product info changes, update the HasChanged flag
			baseController.UpdateHasChanged(true);
		}
		/// <summary>
		/// Acts only when the controller is a CoatDryController, setting its hasChanged field
		/// directly; with any other controller type the event is ignored.
		/// </summary>
		void Handle_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var coatDryController = baseController as CoatDryController;
			if (coatDryController != null)
				coatDryController.hasChanged = true;
		}

		/// <summary>
		/// Each tap builds a new popup. It compares the expected paint volume for all products,
		/// which DCIRDL computes from zone area and inspection progress, with the actual volume of
		/// the product at position.
		/// </summary>
		private void PopupInfo()
		{
			imgpopupProductsRow.Click += (sender, e) =>
			{
				View popupView = LayoutInflater.From(activity).Inflate(Resource.Layout.Popup_Product, null);
				LinearLayout layout = popupView.FindViewById<LinearLayout>(Resource.Id.product_layout);
				layout.Visibility = ViewStates.Visible;
				TextView ProductTitle = popupView.FindViewById<TextView>(Resource.Id.tv_product_withcolor);
				TextView ExpectedValue = popupView.FindViewById<TextView>(Resource.Id.tv_expected_value);
				TextView AccumulatedVolume = popupView.FindViewById<TextView>(Resource.Id.tv_accumulated_volume);
				TextView btnClose = popupView.FindViewById<TextView>(Resource.Id.tv_popup_close);
				ImageView img_VolumeStatus = popupView.FindViewById<ImageView>(Resource.Id.img_dc_volume_staus);
				ProductTitle.Text = Utility.GetLocalizedString(activity, "ProductTitile");
				List<BELRANIXProductsInfoBO> lstBelranix = inspectionRecordBO.ProductInfo.ToList();
				var zoneArea = inspectionRecordBO.ZoneArea;
				decimal expectedvolume;
				expectedvolume = DataBase.DCIRDL.GetDCPaintUsedDetails(lstBelranix, zoneArea, (decimal)inspectionRecordBO.InspectionProgress, inspectionRecordBO.InspectionRecordsID);
				var AccumulatedvolumeValue = inspectionRecordBO.ProductInfo[position].ActualVolume;
				// Rounds the actual volume to two decimals for display and comparison. Example:
				// 12.3456 becomes 12.35.
				AccumulatedvolumeValue = Math.Round(Convert.ToDecimal(AccumulatedvolumeValue), 2);
				ExpectedValue.Text = string.Format("{0} {1}", expectedvolume, this.activity.GetString(Resource.String.myButtonText));
				AccumulatedVolume.Text = string.Format("{0} {1}", AccumulatedvolumeValue.ToString(), this.activity.GetString(Resource.String.myButtonText));
				// A cross shows when the rounded actual volume is below the expected volume;
				// otherwise a tick shows, including when the two are equal.
				if (AccumulatedvolumeValue < expectedvolume)
				{
					img_VolumeStatus.SetBackgroundResource(Resource.Drawable.largecrossmark);
				}
				else
				{
					img_VolumeStatus.SetBackgroundResource(Resource.Drawable.LargeTickIcon);
				}
				// The popup fills the parent's width, is 700 px high and is focusable; it is shown
				// anchored below the row button.
				PopupWindow window = new PopupWindow(popupView, RelativeLayout.LayoutParams.MatchParent, 700, true);
				window.SetBackgroundDrawable(new BitmapDrawable());
				window.Focusable = true;
				window.OutsideTouchable = true;
				Button info_btnClose = popupView.FindViewById<Button>(Resource.Id.btn_popup_close);
				info_btnClose.Click += (a, b) =>
				{
					window.Dismiss();
				};
				window.ShowAsDropDown(imgpopupProductsRow);

			};
		}
		/// <summary>
		/// Attaches the adapter and the selection handler once, from OnCreateView. Setting the
		/// adapter can raise ItemSelected before OnResume; the isResumeCalled check keeps such
		/// events from overwriting the stored temperature.
		/// </summary>
		private void PopulateTemperatureRange()
		{
			spinnerAdaptor = new SpinnerAdaptor(listAvgSurfacetemp, activity);
			spinnerAvgTemp.Adapter = spinnerAdaptor;
			spinnerAvgTemp.ItemSelected += (sender, e) =>
			{
				if (isResumeCalled)
				{
					// The "Select" entry (id -1) clears the temperature; any other entry stores
					// its ReferenceCodeId.
					if (listAvgSurfacetemp[e.Position].ReferenceCodeId == -1)
					{
						inspectionRecordBO.ProductInfo[position].DryingAvgSurfaceTemp = null;
					}
					else
					{
						inspectionRecordBO.ProductInfo[position].DryingAvgSurfaceTemp = listAvgSurfacetemp[e.Position].ReferenceCodeId;
					}


					// Posts a background reset for the spinner's shown view, run 50 ms later.
					// GetChildAt(0) can return null, so the action checks for it first.
					Handler h = new Handler();
					Action myAction = () =>
					{
						View shownView = spinnerAvgTemp.GetChildAt(0);
						if (shownView != null)
						{
							shownView.SetBackgroundResource(Resource.Color.app_color_white);
						}
					};
					h.PostDelayed(myAction, 50);
				}
			};
		}

		/// <summary>
		/// Checking marks the product and every active zone or active sub-position as measured and
		/// shows the input fields. Unchecking clears those flags and the values through
		/// CheckBoxUnCheckedMethod. The dagger is refreshed after either branch.
		/// </summary>
		private void MeasuredCheckBox()
		{
			cbProductMeasured.CheckedChange += (sender, e) =>
			{
				if (isResumeCalled)
				{
					if (e.IsChecked)
					{
						var cb = (CheckBox)sender;

						cb.Checked = true;
						layoutMeasuredChecked.Visibility = ViewStates.Visible;
						inspectionRecordBO.ProductInfo[position].DFTMeasured = true;

						// The multi-position fan-out is used only when that list has more than one
						// entry; otherwise the multizone list, if present, gets the flag. Inactive
						// positions and zones are left unchanged.
						if (inspectionRecordBO.MultiPositionList != null && inspectionRecordBO.MultiPositionList.Count > 1)
						{
							foreach (var multiPos in inspectionRecordBO.MultiPositionList)
							{
								if (multiPos.IsActive && !multiPos.IsSubPosition)
								{
									if (multiPos.Zonelist != null && multiPos.Zonelist.Any())
									{
										foreach (var zone in multiPos.Zonelist)
										{

											if (zone.Active)
												zone.DFTMeasured = true;
										}
									}
								}
								else if (multiPos.IsActive && multiPos.IsSubPosition)
								{
									multiPos.DFTMeasured = true;
								}

							}
						}
						else if (inspectionRecordBO.MultizoneList != null)
						{
							foreach (var zone in inspectionRecordBO.MultizoneList)
							{
								if (zone.Active)
									zone.DFTMeasured = true;
							}
						}
					}
					else
					{
						var cb = (CheckBox)sender;

						cb.Checked = false;
						HideKeyBoard();
						layoutMeasuredChecked.Visibility = ViewStates.Gone;
						CheckBoxUnCheckedMethod();
					}
					SetDaggerVisibility();
				}
			};
		}

		/// <summary>
		/// Finds the not-observed reason whose id equals the record's reasonCodeForNoSurvey. Codes
		/// DCNO1 and DCNO2 disable the checkbox, dim the popup button to half alpha and clear the
		/// main fields; any other matched code enables them. If no entry matches, the current
		/// enabled state is kept. NotObserved must already be loaded.
		/// </summary>
		private void CheckBoxDisable()
		{
			for (int i = 0; i < NotObserved.Count; i++)
			{
				if (NotObserved[i].ReferenceCodeId == inspectionRecordBO.reasonCodeForNoSurvey)
				{
					string referenceCode = NotObserved[i].ReferenceCode;
					if (referenceCode == "DCNO1" || referenceCode == "DCNO2")
					{
						cbProductMeasured.Enabled = false;
						btnProductVolumepopup.Enabled = false;
						btnProductVolumepopup.Alpha = 0.5f;
						// WhenCBIsFalse unchecks the box and empties the fields. While
						// isResumeCalled is set, those changes reach the handlers and clear the
						// stored values too.
						WhenCBIsFalse();
					}
					else
					{
						cbProductMeasured.Enabled = true;
						btnProductVolumepopup.Enabled = true;
						btnProductVolumepopup.Alpha = 1f;
					}
				}
			}
		}
		/// <summary>
		/// Clears focus from the measured fields' layout, then hides the keyboard. It uses the
		/// focused view's window token, or the decor root's token when nothing has focus.
		/// </summary>
		private void HideKeyBoard()
		{
			layoutMeasuredChecked.ClearFocus();
			if (activity != null && activity.CurrentFocus != null)
			{
				InputMethodManager inputMethodManager = activity.GetSystemService(Context.InputMethodService) as InputMethodManager;
				if (inputMethodManager != null)
				{
					inputMethodManager.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
				}
			}
			else if (activity != null)
			{
				InputMethodManager inputMethodManager = activity.GetSystemService(Context.InputMethodService) as InputMethodManager;
				if (inputMethodManager != null)
				{
					inputMethodManager.HideSoftInputFromWindow(activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
				}
			}
		}
		/// <summary>
		/// Unlike the checked branch, this also clears an active position that has no zones,
		/// whether or not it is a sub-position. Emptying the fields runs the text handlers, and the
		/// three product values are then set to null explicitly.
		/// </summary>
		private void CheckBoxUnCheckedMethod()
		{
			inspectionRecordBO.ProductInfo[position].DFTMeasured = false;
			if (inspectionRecordBO.MultiPositionList != null && inspectionRecordBO.MultiPositionList.Count > 1)
			{
				foreach (var multiPos in inspectionRecordBO.MultiPositionList)
				{
					if (multiPos.IsActive)
					{
						if (multiPos.Zonelist != null && multiPos.Zonelist.Any())
						{
							foreach (var zone in multiPos.Zonelist)
							{
								if (zone.Active)
									zone.DFTMeasured = false;
							}
						}
						else
						{
							multiPos.DFTMeasured = false;
						}
					}
				}
			}
			else if (inspectionRecordBO.MultizoneList != null)
			{
				foreach (var zone in inspectionRecordBO.MultizoneList)
				{
					if (zone.Active)
						zone.DFTMeasured = false;
				}
			}
			SetAllTextInvisible();
			inspectionRecordBO.ProductInfo[position].DFTMin = null;
			inspectionRecordBO.ProductInfo[position].DFTAvg = null;
			inspectionRecordBO.ProductInfo[position].DFTMax = null;
		}
		/// <summary>
		/// Flow for each text change: clear the stored minimum first, so empty or unparsable text
		/// leaves null; trim a third decimal; parse; then copy the value to the active zones or
		/// sub-positions. Empty text instead sets italic and pushes the null product values to the
		/// first active zone or position through UpdateActiveZoneOrPositionDFTPopup.
		/// </summary>
		private void MinValueTextChangeListener()
		{
			edtMinValue_1.TextChanged += (sender, e) =>
			{
				if (isResumeCalled)
				{
					try
					{
						inspectionRecordBO.ProductInfo[position].DFTMin = null;
						string minValue = edtMinValue_1.Text;
						if (edtMinValue_1.Text.Length > 0)
						{
							edtMinValue_1.SetTypeface(null, TypefaceStyle.Normal);
							// Keeps at most two decimals by dropping the last character. Assigning
							// Text raises TextChanged again, and that run sees the shortened text.
							// Example: typing "12.345" leaves "12.34".
							if (minValue.Contains(".") && minValue.Substring(minValue.IndexOf(".", StringComparison.CurrentCulture) + 1).Length > 2)
							{
								edtMinValue_1.Text = minValue.Substring(0, minValue.Length - 1);
								edtMinValue_1.SetSelection(edtMinValue_1.Text.Length);
							}
							// A leading dot is parsed with "0" put in front, so ".5" stores 0.5.
							if (edtMinValue_1.Text.StartsWith(".", StringComparison.CurrentCulture))
							{
								inspectionRecordBO.ProductInfo[position].DFTMin = decimal.Parse("0" + edtMinValue_1.Text);
							}
							else
							{
								inspectionRecordBO.ProductInfo[position].DFTMin = decimal.Parse(edtMinValue_1.Text);
							}
							if (inspectionRecordBO.MultiPositionList != null && inspectionRecordBO.MultiPositionList.Count > 1)
							{
								foreach (var multiPos in inspectionRecordBO.MultiPositionList)
								{
									if (multiPos.IsActive && !multiPos.IsSubPosition)
									{
										if (multiPos.Zonelist != null && multiPos.Zonelist.Any())
										{
											foreach (var zone in multiPos.Zonelist)
											{
												if (zone.Active)
												{
													zone.DFTMin = decimal.Parse(edtMinValue_1.Text);
												}
											}
										}
									}
									else if (multiPos.IsActive && multiPos.IsSubPosition)
									{
										multiPos.DFTMin = decimal.Parse(edtMinValue_1.Text);
									}
								}
							}
							else if (inspectionRecordBO.MultizoneList != null)
							{
								foreach (var zone in inspectionRecordBO.MultizoneList)
								{
									if (zone.Active)
									{
										zone.DFTMin = decimal.Parse(edtMinValue_1.Text);
									}
								}
							}
						}
						else
						{
							edtMinValue_1.SetTypeface(null, TypefaceStyle.Italic);
							UpdateActiveZoneOrPositionDFTPopup();
						}
					}
					catch (Exception ex)
					{
						System.Console.WriteLine("Exception Occured " + ex.Message);
					}
				}
				// Runs even before OnResume, so the dagger always follows the field text.
				SetDaggerVisibility();
			};

		}
		/// <summary>
		/// Same flow as MinValueTextChangeListener, for the average field and DFTAvg.
		/// </summary>
		private void AvgValueTextChangeListener()
		{
			edtAvgValue_1.TextChanged += (sender, e) =>
			{
				if (isResumeCalled)
				{
					try
					{
						inspectionRecordBO.ProductInfo[position].DFTAvg = null;
						string avgValue = edtAvgValue_1.Text;
						if (edtAvgValue_1.Text.Length > 0)
						{
							edtAvgValue_1.SetTypeface(null, TypefaceStyle.Normal);
							if (avgValue.Contains(".") && avgValue.Substring(avgValue.IndexOf(".", StringComparison.CurrentCulture) + 1).Length > 2)
							{
								edtAvgValue_1.Text = avgValue.Substring(0, avgValue.Length - 1);
								edtAvgValue_1.SetSelection(edtAvgValue_1.Text.Length);
							}
							if (edtAvgValue_1.Text.StartsWith(".", StringComparison.CurrentCulture))
							{
								inspectionRecordBO.ProductInfo[position].DFTAvg = decimal.Parse("0" + edtAvgValue_1.Text);
							}
							else
							{
								inspectionRecordBO.ProductInfo[position].DFTAvg = decimal.Parse(edtAvgValue_1.Text);
							}
							if (inspectionRecordBO.MultiPositionList != null && inspectionRecordBO.MultiPositionList.Count > 1)
							{
								foreach (var multiPos in inspectionRecordBO.MultiPositionList)
								{
									if (multiPos.IsActive && !multiPos.IsSubPosition)
									{
										if (multiPos.Zonelist != null && multiPos.Zonelist.Any())
										{
											foreach (var zone in multiPos.Zonelist)
											{
												if (zone.Active)
												{
													zone.DFTAvg = decimal.Parse(edtAvgValue_1.Text);
												}
											}
										}
									}
									else if (multiPos.IsActive && multiPos.IsSubPosition)
									{
										multiPos.DFTAvg = decimal.Parse(edtAvgValue_1.Text);
									}
								}
							}
							else if (inspectionRecordBO.MultizoneList != null)
							{
								foreach (var zone in inspectionRecordBO.MultizoneList)
								{
									if (zone.Active)
									{
										zone.DFTAvg = decimal.Parse(edtAvgValue_1.Text);
									}
								}
							}
						}
						else
						{
							edtAvgValue_1.SetTypeface(null, TypefaceStyle.Italic);
							UpdateActiveZoneOrPositionDFTPopup();
						}
					}
					catch (Exception ex)
					{
						System.Console.WriteLine("Exception Occured " + ex.Message);
					}
				}
				SetDaggerVisibility();
			};
		}
		/// <summary>
		/// Same flow as MinValueTextChangeListener, for the maximum field and DFTMax.
		/// </summary>
		private void MaxValueTextChangeListener()
		{
			edtMaxValue_1.TextChanged += (sender, e) =>
			{
				if (isResumeCalled)
				{
					try
					{
						inspectionRecordBO.ProductInfo[position].DFTMax = null;
						string maxValue = edtMaxValue_1.Text;
						if (edtMaxValue_1.Text.Length > 0)
						{
							edtMaxValue_1.SetTypeface(null, TypefaceStyle.Normal);
							if (maxValue.Contains(".") && maxValue.Substring(maxValue.IndexOf(".", StringComparison.CurrentCulture) + 1).Length > 2)
							{
								edtMaxValue_1.Text = maxValue.Substring(0, maxValue.Length - 1);
								edtMaxValue_1.SetSelection(edtMaxValue_1.Text.Length);
							}
							if (edtMaxValue_1.Text.StartsWith(".", StringComparison.CurrentCulture))
							{
								inspectionRecordBO.ProductInfo[position].DFTMax = decimal.Parse("0" + edtMaxValue_1.Text);
							}
							else
							{
								inspectionRecordBO.ProductInfo[position].DFTMax = decimal.Parse(edtMaxValue_1.Text);
							}
							if (inspectionRecordBO.MultiPositionList != null && inspectionRecordBO.MultiPositionList.Count > 1)
							{
								foreach (var multiPos in inspectionRecordBO.MultiPositionList)
								{
									if (multiPos.IsActive && !multiPos.IsSubPosition)
									{
										if (multiPos.Zonelist != null && multiPos.Zonelist.Any())
										{
											foreach (var zone in multiPos.Zonelist)
											{
												if (zone.Active)
												{
													zone.DFTMax = decimal.Parse(edtMaxValue_1.Text);
												}
											}
										}
									}
									else if (multiPos.IsActive && multiPos.IsSubPosition)
									{
										multiPos.DFTMax = decimal.Parse(edtMaxValue_1.Text);
									}
								}
							}
							else if (inspectionRecordBO.MultizoneList != null)
							{
								foreach (var zone in inspectionRecordBO.MultizoneList)
								{
									if (zone.Active)
									{
										zone.DFTMax = decimal.Parse(edtMaxValue_1.Text);
									}
								}
							}
						}
						else
						{
							edtMaxValue_1.SetTypeface(null, TypefaceStyle.Italic);
							UpdateActiveZoneOrPositionDFTPopup();
						}
					}
					catch (Exception ex)
					{
						System.Console.WriteLine("Exception Occured " + ex.Message);
					}
				}
				SetDaggerVisibility();
			};
		}
		/// <summary>
		/// Fills the main row from the product at position when there is something to measure. With
		/// more than one position, that means an active sub-position or an active zone of an active
		/// position; with more than one zone, at least one active zone; with neither list in use,
		/// always. When nothing qualifies, the fields are left as they are.
		/// </summary>
		private void PopulateDFTMeasuredData()
		{
			//Populate in case of multiposition
			if (inspectionRecordBO.MultiPositionList != null && inspectionRecordBO.MultiPositionList.Count > 1)
			{
				foreach (var multiPos in inspectionRecordBO.MultiPositionList)
				{
					if (multiPos.IsActive && !multiPos.IsSubPosition)
					{
						if (multiPos.Zonelist != null && multiPos.Zonelist.Any())
						{
							foreach (var zone in multiPos.Zonelist)
							{
								if (zone.Active)
								{
									WhenCBIsTrue();
									// This break leaves only the zone loop, so WhenCBIsTrue can
									// run again for a later active position; it sets the same
									// values each time.
									break;
								}

							}
						}
					}
					else if (multiPos.IsActive && multiPos.IsSubPosition)
					{
						WhenCBIsTrue();
						// An active sub-position ends the whole position loop.
						break;
					}
				}
			}
			//Populate in case of multizone
			else if (inspectionRecordBO.MultizoneList != null && inspectionRecordBO.MultizoneList.Count > 1)
			{
				foreach (var zone in inspectionRecordBO.MultizoneList)
				{
					if (zone.Active)
					{
						WhenCBIsTrue();
						break;
					}
				}
			}
			//Populate in case of zone type = None
			else
			{
				WhenCBIsTrue();
			}
		}
		/// <summary>
		/// Shows stored values only when the product's DFTMeasured is true; null counts as false.
		/// Each field is filled only if its value is non-null, and the label beside it is placed
		/// unless the field has focus. Otherwise the checkbox is cleared and the fields are
		/// emptied.
		/// </summary>
		private void WhenCBIsTrue()
		{
			if (inspectionRecordBO.ProductInfo[position].DFTMeasured.GetValueOrDefault())
			{
				cbProductMeasured.Checked = true;
				if (inspectionRecordBO.ProductInfo[position].DFTMin != null)
				{
					edtMinValue_1.SetText(inspectionRecordBO.ProductInfo[position].DFTMin.ToString(), TextView.BufferType.Normal);
					if (edtMinValue_1.Text.Length > 0)
					{
						edtMinValue_1.SetTypeface(null, TypefaceStyle.Normal);
					}
					else
					{
						edtMinValue_1.SetTypeface(null, TypefaceStyle.Italic);
					}
					if (!edtMinValue_1.HasFocus)
					{
						SetModuloVisible(edtMinValue_1, txtMinValue);
					}
				}
				if (inspectionRecordBO.ProductInfo[position].DFTAvg != null)
				{
					edtAvgValue_1.SetText(inspectionRecordBO.ProductInfo[position].DFTAvg.ToString(), TextView.BufferType.Normal);
					if (edtAvgValue_1.Text.Length > 0)
					{
						edtAvgValue_1.SetTypeface(null, TypefaceStyle.Normal);
					}
					else
					{
						edtAvgValue_1.SetTypeface(null, TypefaceStyle.Italic);
					}
					if (!edtAvgValue_1.HasFocus)
					{
						SetModuloVisible(edtAvgValue_1, txtAvgValue);
					}
				}
				if (inspectionRecordBO.ProductInfo[position].DFTMax != null)
				{
					edtMaxValue_1.SetText(inspectionRecordBO.ProductInfo[position].DFTMax.ToString(), TextView.BufferType.Normal);
					if (edtMaxValue_1.Text.Length > 0)
					{
						edtMaxValue_1.SetTypeface(null, TypefaceStyle.Normal);
					}
					else
					{
						edtMaxValue_1.SetTypeface(null, TypefaceStyle.Italic);
					}
					if (!edtMaxValue_1.HasFocus)
					{
						SetModuloVisible(edtMaxValue_1, txtMaxValue);
					}
				}

				layoutMeasuredChecked.Visibility = ViewStates.Visible;
			}
			else
			{
				WhenCBIsFalse();
			}
		}
		/// <summary>
		/// While isResumeCalled is set, unchecking here reaches MeasuredCheckBox's handler, which
		/// clears the model values as well.
		/// </summary>
		private void WhenCBIsFalse()
		{
			cbProductMeasured.Checked = false;
			SetAllTextInvisible();
		}
		/// <summary>
		/// Empties the three main fields and hides their labels. Emptying the text raises
		/// TextChanged, which clears the matching product values while isResumeCalled is set.
		/// </summary>
		private void SetAllTextInvisible()
		{
			edtMinValue_1.Text = "";
			edtAvgValue_1.Text = "";
			edtMaxValue_1.Text = "";
			txtMinValue.Visibility = ViewStates.Gone;
			txtAvgValue.Visibility = ViewStates.Gone;
			txtMaxValue.Visibility = ViewStates.Gone;
		}
		/// <summary>
		/// Attaches the popup button handler. Like the other handlers, it is added once, from
		/// OnCreateView.
		/// </summary>
		public void DialogPopupInfo()
		{
			btnProductVolumepopup.Click += (a, b) =>
			{
				HideKeyBoard();
				PopulatePopUpData();
			};
		}
		/// <summary>
		/// Builds and shows the per-zone dialog, rebuilding the view lists on every open. Row
		/// order, which the Save handler repeats when it walks the lists, is: for each position in
		/// turn, one row per zone of a non-sub position or one row for a sub-position with no zone
		/// list; otherwise one row per multizone entry. Example: position A with two zones, then
		/// sub-position B, gives rows 0 and 1 for A and row 2 for B.
		/// </summary>
		public void PopulatePopUpData()
		{
			//Build the per popup data
			View layout = LayoutInflater.From(activity).Inflate(Resource.Layout.DryingProductMeasure_MultiZone_Row, null);
			drycoatDialogLayout = layout.FindViewById<LinearLayout>(Resource.Id.main_layout);
			AlertDialog.Builder builder = new AlertDialog.Builder(activity);
			builder.SetView(layout);
			AlertDialog alert = builder.Create();
			alert.Window.SetBackgroundDrawableResource(Resource.Drawable.popup_window);
			alert.Show();
			// These window flags are cleared after Show so the dialog's edit fields can take focus
			// and bring up the soft keyboard.
			alert.Window.ClearFlags(WindowManagerFlags.NotFocusable | WindowManagerFlags.AltFocusableIm);
			Button cancelBtn = layout.FindViewById<Button>(Resource.Id.btn_multi_cancel);
			popupSaveBtn = layout.FindViewById<Button>(Resource.Id.btn_multi_save);


			// Save starts disabled; any text, checkbox or copy-to-all change in the dialog enables
			// it.
			popupSaveBtn.Enabled = false;
			cbCopyToall = layout.FindViewById<CheckBox>(Resource.Id.cb_copytoall_zones);

			layoutPopup = layout.FindViewById<LinearLayout>(Resource.Id.dc_multizone_layout);
			layoutPopup.Touch += (a, b) =>
			{
				HideKeyPadFromDialog(alert);

			};
			//check if multiposition is present
			if (inspectionRecordBO.MultiPositionList != null && inspectionRecordBO.MultiPositionList.Count > 1)
			{
				drycoatDialogLayout.RemoveAllViews();
				// All eight lists are cleared together so their indexes stay aligned with the new
				// rows.
				edtMinDft_1.Clear();
				edtAvgDft_1.Clear();
				edtMaxDft_1.Clear();
				txtMinDft_1.Clear();
				txtAvgDft_1.Clear();
				txtMaxDft_1.Clear();
				imgDaggerZoneName.Clear();
				multiZoneCheckbox.Clear();
				int j = 0;
				for (int i = 0; i < inspectionRecordBO.MultiPositionList.Count; i++)
				{
					systemPositions = hLV_LLVController.GetSystemPositionDetails(inspectionRecordBO.ProjectId, inspectionRecordBO.MultiPositionList[i].IrSysPosId);
					if (!inspectionRecordBO.MultiPositionList[i].IsSubPosition)
					{
						if (inspectionRecordBO.MultiPositionList[i].Zonelist != null)
						{
							for (int k = 0; k < inspectionRecordBO.MultiPositionList[i].Zonelist.Count; k++)
							{
								var ItemRowLayout = LayoutInflater.From(activity).Inflate(Resource.Layout.DryingProductMeasureRow, null);
								CheckBox cbIsZoneMeasured = ItemRowLayout.FindViewById<CheckBox>(Resource.Id.cb_multizone_measured_as_applied);
								EditText edtMinValue = ItemRowLayout.FindViewById<EditText>(Resource.Id.edt_measured_minvalue_1);
								EditText edtAvgValue = ItemRowLayout.FindViewById<EditText>(Resource.Id.edt_measured_avgvalue_1);
								EditText edtMaxValue = ItemRowLayout.FindViewById<EditText>(Resource.Id.edt_measured_maxvalue_1);
								TextView txtNorthZone = ItemRowLayout.FindViewById<TextView>(Resource.Id.tx_dc_multizone_product_northZone);
								TextView txtSelectedZoneName = ItemRowLayout.FindViewById<TextView>(Resource.Id.tv_no_zone);
								TextView txtMinValue_1 = ItemRowLayout.FindViewById<TextView>(Resource.Id.tv_measured_minvalue);
								TextView txtAvgValue_1 = ItemRowLayout.FindViewById<TextView>(Resource.Id.tv_measured_avgvalue);
								TextView txtMaxValue_1 = ItemRowLayout.FindViewById<TextView>(Resource.Id.tv_measured_maxvalue);
								ItemRowLayout.Touch += (_a, _b) =>
								{
									HideKeyPadFromDialog(alert);

								};

								txtNorthZone.Text = string.Format("{0} {1}", inspectionRecordBO.MultiPositionList[i].PositionName, inspectionRecordBO.MultiPositionList[i].Zonelist[k].ZoneName.ToString());
								// The checkbox Tag is the running row index j, which
								// OnClickOfMeasuredCheckBox uses to find this row in the lists.
								// The edit fields' Tag is the position index i followed by the
								// zone index k, as a string, and PopulateDataInMultiPosition
								// splits it back.
								cbIsZoneMeasured.Tag = j;
								edtMinValue.Tag = i.ToString() + k.ToString();
								edtAvgValue.Tag = i.ToString() + k.ToString();
								edtMaxValue.Tag = i.ToString() + k.ToString();
								edtMinValue.FocusChange += (_a, _b) =>
								{
									SetUIOnFocusChange(edtMinValue, txtMinValue_1);
								};
								edtAvgValue.FocusChange += (_a, _b) =>
								{
									SetUIOnFocusChange(edtAvgValue, txtAvgValue_1);
								};
								edtMaxValue.FocusChange += (_a, _b) =>
								{
									SetUIOnFocusChange(edtMaxValue, txtMaxValue_1);
								};
								// The initial checked state is set before CheckedChange is
								// subscribed, so OnClickOfMeasuredCheckBox does not run for it.
								// The text handlers are likewise attached after filling, so
								// filling the fields does not enable Save.
								if (inspectionRecordBO.MultiPositionList[i].Zonelist[k].DFTMeasured)
								{
									cbIsZoneMeasured.Checked = true;
								}
								else
								{
									cbIsZoneMeasured.Checked = false;
								}
								// Each row's views are added to the lists before
								// PopulateDataInMultiPosition runs, because it reads them by index
								// j.
								edtMinDft_1.Add(edtMinValue);
								edtAvgDft_1.Add(edtAvgValue);
								edtMaxDft_1.Add(edtMaxValue);
								txtMinDft_1.Add(txtMinValue_1);
								txtAvgDft_1.Add(txtAvgValue_1);
								txtMaxDft_1.Add(txtMaxValue_1);
								imgDaggerZoneName.Add(txtSelectedZoneName);
								multiZoneCheckbox.Add(cbIsZoneMeasured);

								PopulateDataInMultiPosition(edtMinValue, inspectionRecordBO.MultiPositionList[i], j);
								// The row index j is captured by the TextChanged handlers below,
								// which pass it to SetMultipositionDaggerVisibility.
								int currentRow = j;
								cbIsZoneMeasured.CheckedChange += OnClickOfMeasuredCheckBox;
								drycoatDialogLayout.AddView(ItemRowLayout);
								ItemRowLayout = null;
								edtMinValue.TextChanged += (a, b) =>
								{
									// Any typing in the row enables Save and refreshes that row's
									// dagger.
									popupSaveBtn.Enabled = true;
									SetMultipositionDaggerVisibility(currentRow);
								};
								edtAvgValue.TextChanged += (a, b) =>
								{
									popupSaveBtn.Enabled = true;
									SetMultipositionDaggerVisibility(currentRow);
								};
								edtMaxValue.TextChanged += (a, b) =>
								{
									popupSaveBtn.Enabled = true;
									SetMultipositionDaggerVisibility(currentRow);
								};
								j++;
							}
						}
					}
					else
					{
						// Only sub-positions without a zone list get a row, and the Save handler's
						// row counter has to advance in the same way.
						if (inspectionRecordBO.MultiPositionList[i].IsSubPosition && inspectionRecordBO.MultiPositionList[i].Zonelist == null)
						{
							var ItemRowLayout = LayoutInflater.From(activity).Inflate(Resource.Layout.DryingProductMeasureRow, null);
							CheckBox cbIsZoneMeasured = ItemRowLayout.FindViewById<CheckBox>(Resource.Id.cb_multizone_measured_as_applied);
							EditText edtMinValue = ItemRowLayout.FindViewById<EditText>(Resource.Id.edt_measured_minvalue_1);
							EditText edtAvgValue = ItemRowLayout.FindViewById<EditText>(Resource.Id.edt_measured_avgvalue_1);
							EditText edtMaxValue = ItemRowLayout.FindViewById<EditText>(Resource.Id.edt_measured_maxvalue_1);
							TextView txtNorthZone = ItemRowLayout.FindViewById<TextView>(Resource.Id.tx_dc_multizone_product_northZone);
							// This field is overwritten for each row; later code uses the per-row
							// reference kept in imgDaggerZoneName.
							imgDaggerselectedZoneName = ItemRowLayout.FindViewById<TextView>(Resource.Id.tv_no_zone);
							TextView txtMinValue_1 = ItemRowLayout.FindViewById<TextView>(Resource.Id.tv_measured_minvalue);
							TextView txtAvgValue_1 = ItemRowLayout.FindViewById<TextView>(Resource.Id.tv_measured_avgvalue);
							TextView txtMaxValue_1 = ItemRowLayout.FindViewById<TextView>(Resource.Id.tv_measured_maxvalue);
							ItemRowLayout.Touch += (_a, _b) =>
							{
								HideKeyPadFromDialog(alert);
							};
							// Sub-position rows are labelled with the position name only.
							txtNorthZone.Text = string.Format("{0} ", inspectionRecordBO.MultiPositionList[i].PositionName);
							cbIsZoneMeasured.Tag = j;
							edtMinValue.Tag = i.ToString();
							edtAvgValue.Tag = i.ToString();
							edtMaxValue.Tag = i.ToString();
							edtMinValue.FocusChange += (_a, _b) =>
							{
								SetUIOnFocusChange(edtMinValue, txtMinValue_1);
							};
							edtAvgValue.FocusChange += (_a, _b) =>
							{
								SetUIOnFocusChange(edtAvgValue, txtAvgValue_1);
							};
							edtMaxValue.FocusChange += (_a, _b) =>
							{
								SetUIOnFocusChange(edtMaxValue, txtMaxValue_1);
							};
							if (inspectionRecordBO.MultiPositionList[i].DFTMeasured)
							{
								cbIsZoneMeasured.Checked = true;
							}
							else
							{
								cbIsZoneMeasured.Checked = false;
							}
							edtMinDft_1.Add(edtMinValue);
							edtAvgDft_1.Add(edtAvgValue);
							edtMaxDft_1.Add(edtMaxValue);
							txtMinDft_1.Add(txtMinValue_1);
							txtAvgDft_1.Add(txtAvgValue_1);
							txtMaxDft_1.Add(txtMaxValue_1);
							imgDaggerZoneName.Add(imgDaggerselectedZoneName);
							multiZoneCheckbox.Add(cbIsZoneMeasured);

							PopulateDataInMultiPosition(edtMinValue, inspectionRecordBO.MultiPositionList[i], j);
							// The handlers below capture the row index j of this sub-position row.
							int currentRow = j;
							cbIsZoneMeasured.CheckedChange += OnClickOfMeasuredCheckBox;
							drycoatDialogLayout.AddView(ItemRowLayout);
							ItemRowLayout = null;
							edtMinValue.TextChanged += (a, b) =>
							{
								popupSaveBtn.Enabled = true;
								SetMultipositionDaggerVisibility(currentRow);
							};
							edtAvgValue.TextChanged += (a, b) =>
							{
								popupSaveBtn.Enabled = true;
								SetMultipositionDaggerVisibility(currentRow);
							};
							edtMaxValue.TextChanged += (a, b) =>
							{
								popupSaveBtn.Enabled = true;
								SetMultipositionDaggerVisibility(currentRow);
							};
							j++;
						}
					}
				}
			}
			//Check if MultiZone is present
			else if (inspectionRecordBO.MultizoneList != null)
			{
				// Multizone rows are labelled with the reference value for the system position
				// followed by the zone name.
				systemPositions = hLV_LLVController.GetSystemPositionDetails(inspectionRecordBO.ProjectId, (long)inspectionRecordBO.SSISystemPositionId);
				drycoatDialogLayout.RemoveAllViews();
				edtMinDft_1.Clear();
				edtAvgDft_1.Clear();
				edtMaxDft_1.Clear();
				txtMinDft_1.Clear();
				txtAvgDft_1.Clear();
				txtMaxDft_1.Clear();
				imgDaggerZoneName.Clear();
				multiZoneCheckbox.Clear();
				for (int i = 0; i < inspectionRecordBO.MultizoneList.Count; i++)
				{
					var ItemRowLayout = LayoutInflater.From(activity).Inflate(Resource.Layout.DryingProductMeasureRow, null);
					CheckBox cbIsZoneMeasured = ItemRowLayout.FindViewById<CheckBox>(Resource.Id.cb_multizone_measured_as_applied);
					EditText edtMinValue = ItemRowLayout.FindViewById<EditText>(Resource.Id.edt_measured_minvalue_1);
					EditText edtAvgValue = ItemRowLayout.FindViewById<EditText>(Resource.Id.edt_measured_avgvalue_1);
					EditText edtMaxValue = ItemRowLayout.FindViewById<EditText>(Resource.Id.edt_measured_maxvalue_1);
					TextView txtNorthZone = ItemRowLayout.FindViewById<TextView>(Resource.Id.tx_dc_multizone_product_northZone);
					imgDaggerselectedZoneName = ItemRowLayout.FindViewById<TextView>(Resource.Id.tv_no_zone);
					TextView txtMinValue_1 = ItemRowLayout.FindViewById<TextView>(Resource.Id.tv_measured_minvalue);
					TextView txtAvgValue_1 = ItemRowLayout.FindViewById<TextView>(Resource.Id.tv_measured_avgvalue);
					TextView txtMaxValue_1 = ItemRowLayout.FindViewById<TextView>(Resource.Id.tv_measured_maxvalue);
					ItemRowLayout.Touch += (_a, _b) =>
					{
						HideKeyPadFromDialog(alert);
					};
					string z = hLV_LLVController.GetReferenceCodesId(systemPositions.Position).Value;
					string spoolText = inspectionRecordBO.MultizoneList[i].ZoneName;
					txtNorthZone.Text = string.Format("{0} {1}", z, spoolText);
					// Here every Tag is the zone index i as an int, so the row index and the zone
					// index are the same.
					cbIsZoneMeasured.Tag = i;
					edtMinValue.Tag = i;
					edtAvgValue.Tag = i;
					edtMaxValue.Tag = i;
					edtMinValue.FocusChange += (_a, _b) =>
					{
						SetUIOnFocusChange(edtMinValue, txtMinValue_1);
					};
					edtAvgValue.FocusChange += (_a, _b) =>
					{
						SetUIOnFocusChange(edtAvgValue, txtAvgValue_1);
					};
					edtMaxValue.FocusChange += (_a, _b) =>
					{
						SetUIOnFocusChange(edtMaxValue, txtMaxValue_1);
					};
					if (inspectionRecordBO.MultizoneList[i].DFTMeasured)
					{
						cbIsZoneMeasured.Checked = true;
					}
					else
					{
						cbIsZoneMeasured.Checked = false;
					}
					edtMinDft_1.Add(edtMinValue);
					edtAvgDft_1.Add(edtAvgValue);
					edtMaxDft_1.Add(edtMaxValue);
					txtMinDft_1.Add(txtMinValue_1);
					txtAvgDft_1.Add(txtAvgValue_1);
					txtMaxDft_1.Add(txtMaxValue_1);
					imgDaggerZoneName.Add(imgDaggerselectedZoneName);
					multiZoneCheckbox.Add(cbIsZoneMeasured);
					// Called once per row while the lists are still growing; its
					// SetCopyToallEnable_Disabled call after the last row sees every row.
					PopulateDataInMultizone(cbIsZoneMeasured);
					cbIsZoneMeasured.CheckedChange += OnClickOfMeasuredCheckBox;

					// The handlers below capture the row index i of this zone row.
					int currentRow = i;

					edtMinValue.TextChanged += (a, b) =>
					{
						popupSaveBtn.Enabled = true;
						SetMultipositionDaggerVisibility(currentRow);
					};
					edtAvgValue.TextChanged += (a, b) =>
					{
						popupSaveBtn.Enabled = true;
						SetMultipositionDaggerVisibility(currentRow);
					};
					edtMaxValue.TextChanged += (a, b) =>
					{
						popupSaveBtn.Enabled = true;
						SetMultipositionDaggerVisibility(currentRow);
					};
					drycoatDialogLayout.AddView(ItemRowLayout);
				}
			}
			// Copy-to-all takes the minimum, average and maximum text of row selectedCBTag and
			// writes it into every row, enabling and checking each row and setting its typeface,
			// labels and dagger. Checking a row runs OnClickOfMeasuredCheckBox, which can move
			// selectedCBTag to that row; that row already holds the copied values, so later rows
			// still get the same text. Unchecking does nothing here.
			cbCopyToall.CheckedChange += (sender, e) =>
			{
				popupSaveBtn.Enabled = true;
				int tag = selectedCBTag;
				if (cbCopyToall.Checked && !isCopyingToAll)
				{
					isCopyingToAll = true;
					for (int i = 0; i < edtMinDft_1.Count; i++)
					{
						edtMinDft_1[i].Enabled = true;
						edtAvgDft_1[i].Enabled = true;
						edtMaxDft_1[i].Enabled = true;

						edtMinDft_1[i].Text = edtMinDft_1[selectedCBTag].Text;
						if (edtMinDft_1[i].Text.Length == 0)
						{
							edtMinDft_1[i].SetTypeface(null, TypefaceStyle.Italic);
						}
						else
						{
							edtMinDft_1[i].SetTypeface(null, TypefaceStyle.Normal);
						}

						edtAvgDft_1[i].Text = edtAvgDft_1[selectedCBTag].Text;
						if (edtAvgDft_1[i].Text.Length == 0)
						{
							edtAvgDft_1[i].SetTypeface(null, TypefaceStyle.Italic);
						}
						else
						{
							edtAvgDft_1[i].SetTypeface(null, TypefaceStyle.Normal);
						}

						edtMaxDft_1[i].Text = edtMaxDft_1[selectedCBTag].Text;
						if (edtMaxDft_1[i].Text.Length == 0)
						{
							edtMaxDft_1[i].SetTypeface(null, TypefaceStyle.Italic);
						}
						else
						{
							edtMaxDft_1[i].SetTypeface(null, TypefaceStyle.Normal);
						}
						// Places the labels beside the copied values for row i.
						SetUMToEditField(i);
						multiZoneCheckbox[i].Enabled = true;
						multiZoneCheckbox[i].Checked = true;
						// The box is locked in the checked state after the copy; a later
						// SetCopyToallEnable_Disabled call unchecks it and re-enables it only when
						// exactly one row is checked.
						cbCopyToall.Enabled = false;
						cbCopyToall.Checked = true;
						SetMultipositionDaggerVisibility(i);
					}
					isCopyingToAll = false;
				}
			};
			cancelBtn.Click += (a, b) =>
			{
				DismissAlert(alert);
			};
			// Walks the positions in the order the rows were built, with i1 as the row index. Rows
			// for active zones and active sub-positions also write the product at position, so
			// when several such rows exist the last one walked sets the product values. Unchecked
			// zone rows and inactive sub-position rows clear DFTMeasured but keep their old
			// values; an active sub-position row always copies its text.
			popupSaveBtn.Click += (a, b) =>
			{
				if (inspectionRecordBO.MultiPositionList != null && inspectionRecordBO.MultiPositionList.Count > 1)
				{
					int i1 = 0;
					foreach (var multiPos in inspectionRecordBO.MultiPositionList)
					{
						if (multiPos.IsActive)
						{
							if (!multiPos.IsSubPosition && multiPos.Zonelist != null && multiPos.Zonelist.Any())
							{
								for (int j = 0; j < multiPos.Zonelist.Count; j++)
								{
									if (multiPos.Zonelist[j].Active)
									{
										if (multiZoneCheckbox[i1].Checked)
										{
											multiPos.Zonelist[j].DFTMeasured = true;
											inspectionRecordBO.ProductInfo[position].DFTMeasured = true;
											inspectionRecordBO.ProductInfo[position].DFTMin = SetEdtMinDft(i1);
											inspectionRecordBO.ProductInfo[position].DFTAvg = SetEdtAvgDft(i1);
											inspectionRecordBO.ProductInfo[position].DFTMax = SetEdtMaxDft(i1);
											multiPos.Zonelist[j].DFTMin = SetEdtMinDft(i1);
											multiPos.Zonelist[j].DFTAvg = SetEdtAvgDft(i1);
											multiPos.Zonelist[j].DFTMax = SetEdtMaxDft(i1);
										}
										else
										{
											multiPos.Zonelist[j].DFTMeasured = false;
											inspectionRecordBO.ProductInfo[position].DFTMeasured = false;
										}
									}
									else if (multiZoneCheckbox[i1].Checked)
									{
										multiPos.Zonelist[j].DFTMeasured = true;
										multiPos.Zonelist[j].DFTMin = SetEdtMinDft(i1);
										multiPos.Zonelist[j].DFTAvg = SetEdtAvgDft(i1);
										multiPos.Zonelist[j].DFTMax = SetEdtMaxDft(i1);
									}
									else
									{
										multiPos.Zonelist[j].DFTMeasured = false;
									}
									i1++;
								}
							}
							else if (multiPos.IsSubPosition)
							{
								// This branch handles an active entry that is a sub-position.
								// Its single row drives both the product-level
								// DFT values and the position's own values.
								inspectionRecordBO.ProductInfo[position].DFTMeasured = multiZoneCheckbox[i1].Checked;
								inspectionRecordBO.ProductInfo[position].DFTMin = SetEdtMinDft(i1);
								inspectionRecordBO.ProductInfo[position].DFTAvg = SetEdtAvgDft(i1);
								inspectionRecordBO.ProductInfo[position].DFTMax = SetEdtMaxDft(i1);
								multiPos.DFTMeasured = multiZoneCheckbox[i1].Checked;
								multiPos.DFTMin = inspectionRecordBO.ProductInfo[position].DFTMin;
								multiPos.DFTAvg = inspectionRecordBO.ProductInfo[position].DFTAvg;
								multiPos.DFTMax = inspectionRecordBO.ProductInfo[position].DFTMax;
								i1++;
							}
						}
						else if (multiPos.IsSubPosition)
						{
							if (multiZoneCheckbox[i1].Checked)
							{
								multiPos.DFTMeasured = true;
								multiPos.DFTMin = SetEdtMinDft(i1);
								multiPos.DFTAvg = SetEdtAvgDft(i1);
								multiPos.DFTMax = SetEdtMaxDft(i1);
							}
							else
							{
								multiPos.DFTMeasured = false;
							}
							i1++;
						}
						else if (multiPos.Zonelist != null)
						{
							for (int j = 0; j < multiPos.Zonelist.Count; j++)
							{
								if (multiZoneCheckbox[i1].Checked)
								{
									multiPos.Zonelist[j].DFTMeasured = true;
									multiPos.Zonelist[j].DFTMin = SetEdtMinDft(i1);
									multiPos.Zonelist[j].DFTAvg = SetEdtAvgDft(i1);
									multiPos.Zonelist[j].DFTMax = SetEdtMaxDft(i1);
								}
								else
								{
									multiPos.Zonelist[j].DFTMeasured = false;
								}
								i1++;
							}
						}

					}
				}
				else if (inspectionRecordBO.MultizoneList != null)
				{
					// Multizone rows map one-to-one to MultizoneList by index i, with active
					// entries also writing the product.
					for (int i = 0; i < inspectionRecordBO.MultizoneList.Count; i++)
					{
						if (inspectionRecordBO.MultizoneList[i].Active)
						{
							if (multiZoneCheckbox[i].Checked)
							{
								inspectionRecordBO.MultizoneList[i].DFTMeasured = true;
								inspectionRecordBO.MultizoneList[i].DFTMin = SetEdtMinDft(i);
								inspectionRecordBO.MultizoneList[i].DFTAvg = SetEdtAvgDft(i);
								inspectionRecordBO.MultizoneList[i].DFTMax = SetEdtMaxDft(i);
								inspectionRecordBO.ProductInfo[position].DFTMeasured = true;
								inspectionRecordBO.ProductInfo[position].DFTMin = SetEdtMinDft(i);
								inspectionRecordBO.ProductInfo[position].DFTAvg = SetEdtAvgDft(i);
								inspectionRecordBO.ProductInfo[position].DFTMax = SetEdtMaxDft(i);
							}
							else
							{
								inspectionRecordBO.MultizoneList[i].DFTMeasured = false;
								inspectionRecordBO.ProductInfo[position].DFTMeasured = false;
							}
						}
						else
						{
							if (multiZoneCheckbox[i].Checked)
							{
								inspectionRecordBO.MultizoneList[i].DFTMeasured = true;
								inspectionRecordBO.MultizoneList[i].DFTMin = SetEdtMinDft(i);
								inspectionRecordBO.MultizoneList[i].DFTAvg = SetEdtAvgDft(i);
								inspectionRecordBO.MultizoneList[i].DFTMax = SetEdtMaxDft(i);
							}
							else
							{
								inspectionRecordBO.MultizoneList[i].DFTMeasured = false;
							}
						}
					}
				}
				// Refreshes the main row from the updated product values before closing the
				// dialog.
				PopulateDFTMeasuredData();
				DismissAlert(alert);
			};
		}
		/// <summary>
		/// Hides the keyboard using the dialog's focused view and then asks the popup layout for
		/// focus.
		/// </summary>
		private void HideKeyPadFromDialog(AlertDialog alert)
		{
			InputMethodManager inputMethodManager = activity.GetSystemService(Context.InputMethodService) as InputMethodManager;
			if (inputMethodManager != null)
			{
				inputMethodManager?.HideSoftInputFromWindow(alert?.CurrentFocus?.WindowToken, HideSoftInputFlags.NotAlways);
			}
			layoutPopup.RequestFocus();
		}
		private void DismissAlert(AlertDialog alert)
		{
			if (alert != null && alert.IsShowing)
			{
				alert.Dismiss();
			}

		}
		/// <summary>
		/// Shows or hides the label beside each of a dialog row's three fields according to that
		/// field's text.
		/// </summary>
		private void SetUMToEditField(int _currentPos)
		{
			SetModuloVisible(edtMinDft_1[_currentPos], txtMinDft_1[_currentPos]);
			SetModuloVisible(edtAvgDft_1[_currentPos], txtAvgDft_1[_currentPos]);
			SetModuloVisible(edtMaxDft_1[_currentPos], txtMaxDft_1[_currentPos]);
		}

		/// <summary>
		/// Empty text, or text that does not parse as a decimal, is stored as null.
		/// </summary>
		public decimal? SetEdtMinDft(int i)
		{
			// Example: "12.5" returns 12.5, while "abc" and "" return null.
			if (edtMinDft_1[i].Text != "" && decimal.TryParse(edtMinDft_1[i].Text, out decimal value))
				return value;
			else
				return null;
		}

		/// <summary>
		/// Same rule as SetEdtMinDft, for the average field of row i.
		/// </summary>
		public decimal? SetEdtAvgDft(int i)
		{
			if (edtAvgDft_1[i].Text != "" && decimal.TryParse(edtAvgDft_1[i].Text, out decimal value))
				return value;
			else
				return null;
		}
		/// <summary>
		/// Same rule as SetEdtMinDft, for the maximum field of row i.
		/// </summary>
		public decimal? SetEdtMaxDft(int i)
		{
			if (edtMaxDft_1[i].Text != "" && decimal.TryParse(edtMaxDft_1[i].Text, out decimal value))
				return value;
			else
				return null;
		}

		/// <summary>
		/// Per-row form of SetDaggerVisibility: the row's dagger shows only when its checkbox is
		/// checked and any of its three fields is empty.
		/// </summary>
		private void SetMultipositionDaggerVisibility(int i)
		{
			if (multiZoneCheckbox[i].Checked)
			{
				if (edtMaxDft_1[i].Text != "" && edtAvgDft_1[i].Text != "" && edtMinDft_1[i].Text != "")
				{
					imgDaggerZoneName[i].Visibility = ViewStates.Gone;
				}
				else
				{
					imgDaggerZoneName[i].Visibility = ViewStates.Visible;
				}
			}
			else
			{
				imgDaggerZoneName[i].Visibility = ViewStates.Gone;
			}
		}
		/// <summary>
		/// Fills the dialog row given by the checkbox Tag from MultizoneList. A measured zone gets
		/// its stored values, and a null value prints as empty text in italic; an unmeasured zone
		/// has its fields disabled.
		/// </summary>
		private void PopulateDataInMultizone(CheckBox _cbMeasured)
		{
			if (inspectionRecordBO.MultizoneList != null)
			{
				// The Tag was set to the zone index as an int, so this cast unboxes it.
				int i = (int)_cbMeasured.Tag;
				if (inspectionRecordBO.MultizoneList[i].DFTMeasured)
				{
					edtMinDft_1[i].Text = inspectionRecordBO.MultizoneList[i].DFTMin.ToString();
					edtAvgDft_1[i].Text = inspectionRecordBO.MultizoneList[i].DFTAvg.ToString();
					edtMaxDft_1[i].Text = inspectionRecordBO.MultizoneList[i].DFTMax.ToString();
					if (edtMinDft_1[i].Text.Length > 0)
					{
						edtMinDft_1[i].SetTypeface(null, TypefaceStyle.Normal);
					}
					else
					{
						edtMinDft_1[i].SetTypeface(null, TypefaceStyle.Italic);
					}
					if (edtAvgDft_1[i].Text.Length > 0)
					{
						edtAvgDft_1[i].SetTypeface(null, TypefaceStyle.Normal);
					}
					else
					{
						edtAvgDft_1[i].SetTypeface(null, TypefaceStyle.Italic);
					}
					if (edtMaxDft_1[i].Text.Length > 0)
					{
						edtMaxDft_1[i].SetTypeface(null, TypefaceStyle.Normal);
					}
					else
					{
						edtMaxDft_1[i].SetTypeface(null, TypefaceStyle.Italic);
					}
					SetUMToEditField(i);
				}
				else
				{
					edtMinDft_1[i].Enabled = false;
					edtAvgDft_1[i].Enabled = false;
					edtMaxDft_1[i].Enabled = false;
				}
				SetMultipositionDaggerVisibility(i);

			}
			SetCopyToallEnable_Disabled();
		}
		/// <summary>
		/// Fills dialog row Row from a position. For a non-sub position the values come from the
		/// zone found through the edit field's Tag; for a sub-position they come from the position
		/// itself. Unmeasured entries have their fields disabled. Apart from the copy-to-all
		/// update, it acts only when the list has more than one entry, which is the only case in
		/// which PopulatePopUpData calls it.
		/// </summary>
		private void PopulateDataInMultiPosition(EditText _cbMeasured, MultiPositionBO Item, int Row)
		{
			if (inspectionRecordBO.MultiPositionList != null && inspectionRecordBO.MultiPositionList.Count > 1)
			{
				if (!Item.IsSubPosition)
				{
					// Recovers the zone index k from the part of the "ik" tag after the position
					// index set while building the row. Item.Zonelist is indexed by k, while the
					// edit-field lists are indexed by Row.
					int i = Convert.ToInt16(_cbMeasured.Tag.ToString().Substring(inspectionRecordBO.MultiPositionList.IndexOf(Item).ToString().Length));
					// Example: position index 1 and zone index 12 give Tag "112"; removing the one
					// character of "1" leaves "12".
					if (Item.Zonelist[i].DFTMeasured)
					{

						edtMinDft_1[Row].Text = Item.Zonelist[i].DFTMin.ToString();
						edtAvgDft_1[Row].Text = Item.Zonelist[i].DFTAvg.ToString();
						edtMaxDft_1[Row].Text = Item.Zonelist[i].DFTMax.ToString();
						if (edtMinDft_1[Row].Text.Length > 0)
						{
							edtMinDft_1[Row].SetTypeface(null, TypefaceStyle.Normal);
						}
						else
						{
							edtMinDft_1[Row].SetTypeface(null, TypefaceStyle.Italic);
						}
						if (edtAvgDft_1[Row].Text.Length > 0)
						{
							edtAvgDft_1[Row].SetTypeface(null, TypefaceStyle.Normal);
						}
						else
						{
							edtAvgDft_1[Row].SetTypeface(null, TypefaceStyle.Italic);
						}
						if (edtMaxDft_1[Row].Text.Length > 0)
						{
							edtMaxDft_1[Row].SetTypeface(null, TypefaceStyle.Normal);
						}
						else
						{
							edtMaxDft_1[Row].SetTypeface(null, TypefaceStyle.Italic);
						}
						SetUMToEditField(Row);
					}
					else
					{
						edtMinDft_1[Row].Enabled = false;
						edtAvgDft_1[Row].Enabled = false;
						edtMaxDft_1[Row].Enabled = false;
					}
					SetMultipositionDaggerVisibility(Row);
				}
				else
				{
					if (Item.DFTMeasured)
					{
						// Sub-position rows keep their existing typeface; only the text and the
						// labels are updated.
						edtMinDft_1[Row].Text = Item.DFTMin.ToString();
						edtAvgDft_1[Row].Text = Item.DFTAvg.ToString();
						edtMaxDft_1[Row].Text = Item.DFTMax.ToString();
						SetUMToEditField(Row);
					}
					else
					{
						edtMinDft_1[Row].Enabled = false;
						edtAvgDft_1[Row].Enabled = false;
						edtMaxDft_1[Row].Enabled = false;
					}
					SetMultipositionDaggerVisibility(Row);
				}
			}
			SetCopyToallEnable_Disabled();
		}
		/// <summary>
		/// Checking a row makes it the copy source, enables its fields, attaches handlers that keep
		/// the typeface, dagger and copy-to-all state in step with the text, and focuses its
		/// minimum field. Unchecking disables and empties the three fields. Either way, Save is
		/// enabled.
		/// </summary>
		private void OnClickOfMeasuredCheckBox(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			popupSaveBtn.Enabled = true;
			var checkBoxMeasured = sender as CheckBox;
			if (e.IsChecked)
			{
				selectedCBTag = (int)checkBoxMeasured.Tag;
				edtMinDft_1[(int)checkBoxMeasured.Tag].Enabled = true;
				edtMinDft_1[(int)checkBoxMeasured.Tag].TextChanged += (sender1, e1) =>
				{
					if (edtMinDft_1[(int)checkBoxMeasured.Tag].Length() == 0)
					{
						edtMinDft_1[(int)checkBoxMeasured.Tag].SetTypeface(null, TypefaceStyle.Italic);
					}
					else
					{
						edtMinDft_1[(int)checkBoxMeasured.Tag].SetTypeface(null, TypefaceStyle.Normal);
					}

					SetMultipositionDaggerVisibility((int)checkBoxMeasured.Tag);
					SetCopyToallEnable_Disabled();
				};
				edtAvgDft_1[(int)checkBoxMeasured.Tag].Enabled = true;
				edtAvgDft_1[(int)checkBoxMeasured.Tag].TextChanged += (sender1, e1) =>
				{
					if (edtAvgDft_1[(int)checkBoxMeasured.Tag].Length() == 0)
					{
						edtAvgDft_1[(int)checkBoxMeasured.Tag].SetTypeface(null, TypefaceStyle.Italic);
					}
					else
					{
						edtAvgDft_1[(int)checkBoxMeasured.Tag].SetTypeface(null, TypefaceStyle.Normal);
					}
					SetMultipositionDaggerVisibility((int)checkBoxMeasured.Tag);
					SetCopyToallEnable_Disabled();
				};
				edtMaxDft_1[(int)checkBoxMeasured.Tag].Enabled = true;
				edtMaxDft_1[(int)checkBoxMeasured.Tag].TextChanged += (sender1, e1) =>
				{
					if (edtMaxDft_1[(int)checkBoxMeasured.Tag].Length() == 0)
					{
						edtMaxDft_1[(int)checkBoxMeasured.Tag].SetTypeface(null, TypefaceStyle.Italic);
					}
					else
					{
						edtMaxDft_1[(int)checkBoxMeasured.Tag].SetTypeface(null, TypefaceStyle.Normal);
					}
					SetMultipositionDaggerVisibility((int)checkBoxMeasured.Tag);
					SetCopyToallEnable_Disabled();
				};

				edtMinDft_1[(int)checkBoxMeasured.Tag].RequestFocus();
				edtMinDft_1[(int)checkBoxMeasured.Tag].Focusable = true;
			}
			else
			{
				edtMinDft_1[(int)checkBoxMeasured.Tag].Enabled = false;
				edtAvgDft_1[(int)checkBoxMeasured.Tag].Enabled = false;
				edtMaxDft_1[(int)checkBoxMeasured.Tag].Enabled = false;
				edtMinDft_1[(int)checkBoxMeasured.Tag].Text = "";
				edtAvgDft_1[(int)checkBoxMeasured.Tag].Text = "";
				edtMaxDft_1[(int)checkBoxMeasured.Tag].Text = "";
				SetUMToEditField((int)checkBoxMeasured.Tag);
			}

			SetMultipositionDaggerVisibility((int)checkBoxMeasured.Tag);
		}
		/// <summary>
		/// Counts the checked dialog rows, and copy-to-all is enabled only when exactly one row is
		/// checked; selectedCBTag is set to the last checked row seen. Example: only row 2 checked
		/// enables it with selectedCBTag 2; rows 0 and 2 checked disable it. Either way the box is
		/// left unchecked.
		/// </summary>
		private void SetCopyToallEnable_Disabled()
		{
			int cnt = 0;
			for (int i = 0; i < multiZoneCheckbox.Count; i++)
			{

				if (multiZoneCheckbox[i].Checked)
				{
					selectedCBTag = (int)multiZoneCheckbox[i].Tag;
					cnt = cnt + 1;
				}
			}
			if (cnt == 1)
			{
				cbCopyToall.Enabled = true;
				cbCopyToall.Checked = false;
			}
			else
			{
				cbCopyToall.Enabled = false;
				cbCopyToall.Checked = false;
			}
		}
		/// <summary>
		/// Returns the view inflated in OnCreateView, or null if OnCreateView has not run.
		/// </summary>
		public override View GetView()
		{
			return view;
		}
		/// <summary>
		/// SinceHrs is non-null only after FindAllViews, so this refresh is skipped until the view
		/// exists.
		/// </summary>
		public override void SetMenuVisibility(bool menuVisible)
		{
			base.SetMenuVisibility(menuVisible);
			if (menuVisible && SinceHrs != null)
			{
				SetHrsSince();
				DisableEnableMeasuredCheckBox();
			}
		}

		/// <summary>
		/// NoSurvey equal to true applies the not-observed reason through CheckBoxDisable; false or
		/// null re-enables the checkbox and the popup button.
		/// </summary>
		private void DisableEnableMeasuredCheckBox()
		{
			if (inspectionRecordBO.NoSurvey == true)
				CheckBoxDisable();
			else
			{
				cbProductMeasured.Enabled = true;
				btnProductVolumepopup.Enabled = true;
				btnProductVolumepopup.Alpha = 1f;
			}
		}

		/// <summary>
		/// Computes HrsSince once, while it is null, and stores it on the record. A controller
		/// whose exact type is CoatApplyController or CoatDryController and a record with a
		/// StartTime use IRCommonController; every other case gets the localized undetermined text.
		/// The label then shows that text as is, a non-empty value followed by the localized hour
		/// suffix (for example "5" then the suffix), or nothing.
		/// </summary>
		private void SetHrsSince()
		{
			if (inspectionRecordBO.HrsSince == null)
			{
				// GetType() == typeof compares exact types, so subclasses of these controllers
				// take the undetermined branch.
				if (baseController.GetType() == typeof(CoatApplyController) || baseController.GetType() == typeof(CoatDryController))
				{
					if (inspectionRecordBO.StartTime != null)
					{
						IRCommonController iRCommonController = new IRCommonController(this);
						inspectionRecordBO.HrsSince = iRCommonController.CalculateHoursSince(Convert.ToInt32(inspectionRecordBO.TaskTypeCode), inspectionRecordBO);
					}
					else
					{
						inspectionRecordBO.HrsSince = activity.GetString(Resource.String.Time_Undetermined);
					}
				}
				else
				{
					inspectionRecordBO.HrsSince = activity.GetString(Resource.String.Time_Undetermined);
				}
			}
			if (inspectionRecordBO.HrsSince == activity.GetString(Resource.String.Time_Undetermined))
			{
				SinceHrs.Text = inspectionRecordBO.HrsSince;
			}
			else if ((!String.IsNullOrEmpty(inspectionRecordBO.HrsSince)))
			{
				SinceHrs.Text = string.Format("{0} {1}", inspectionRecordBO.HrsSince, Utility.GetLocalizedString(activity, "HourFormat"));
			}
			else
			{
				SinceHrs.Text = string.Empty;
			}
		}

		/// <summary>
		/// Clearing the flag stops the handlers from writing to the model until the next OnResume.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();
			isResumeCalled = false;
		}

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
		/// Clears and re-enables the main row when the record has no no-survey reason code. The
		/// null checks make it do nothing when called before the views exist.
		/// </summary>
		public void SetProductData()
		{
			if (inspectionRecordBO.reasonCodeForNoSurvey == null && cbProductMeasured != null && btnProductVolumepopup != null)
			{
				WhenCBIsFalse();
				cbProductMeasured.Enabled = true;
				btnProductVolumepopup.Enabled = true;
				btnProductVolumepopup.Alpha = 1f;
			}

		}
		/// <summary>
		/// Copies the product's minimum, average and maximum to the first active position and its
		/// first active zone, and to the first active multizone entry. Any exception is swallowed,
		/// which also skips every step after the one that threw.
		/// </summary>
		public void UpdateActiveZoneOrPositionDFTPopup()
		{
			try
			{
				if (inspectionRecordBO?.ProductInfo != null)
				{
					if (inspectionRecordBO?.MultiPositionList != null)
					{
						var activeMultiPos = inspectionRecordBO.MultiPositionList.FirstOrDefault(x => x.IsActive)?.Zonelist?.FirstOrDefault(x => x.Active);
						var activeMultiPositionIndex = inspectionRecordBO.MultiPositionList.IndexOf(inspectionRecordBO.MultiPositionList.FirstOrDefault(x => x.IsActive));
						var activeZoneIndex = inspectionRecordBO.MultiPositionList[activeMultiPositionIndex].Zonelist.IndexOf(activeMultiPos);
						if (activeMultiPos != null && activeMultiPositionIndex >= 0)
						{
							// The position itself is updated only when it has an active zone.
							inspectionRecordBO.MultiPositionList[activeMultiPositionIndex].DFTMin = inspectionRecordBO.ProductInfo[position].DFTMin;
							inspectionRecordBO.MultiPositionList[activeMultiPositionIndex].DFTAvg = inspectionRecordBO.ProductInfo[position].DFTAvg;
							inspectionRecordBO.MultiPositionList[activeMultiPositionIndex].DFTMax = inspectionRecordBO.ProductInfo[position].DFTMax;
						}
						//Update the active zone DFT measured
						if (activeMultiPos != null && activeMultiPositionIndex >= 0 && activeZoneIndex >= 0)
						{
							inspectionRecordBO.MultiPositionList[activeMultiPositionIndex].Zonelist[activeZoneIndex].DFTMin = inspectionRecordBO.ProductInfo[position].DFTMin;
							inspectionRecordBO.MultiPositionList[activeMultiPositionIndex].Zonelist[activeZoneIndex].DFTAvg = inspectionRecordBO.ProductInfo[position].DFTAvg;
							inspectionRecordBO.MultiPositionList[activeMultiPositionIndex].Zonelist[activeZoneIndex].DFTMax = inspectionRecordBO.ProductInfo[position].DFTMax;
						}
					}
					// Runs separately from the multi-position step, so both lists can be updated
					// in one call.
					if (inspectionRecordBO?.MultizoneList != null)
					{
						var activeMultizone = inspectionRecordBO.MultizoneList.FirstOrDefault(x => x.Active);
						var activeMultiIndex = inspectionRecordBO.MultizoneList.IndexOf(activeMultizone);
						if (activeMultizone != null && activeMultiIndex >= 0)
						{
							inspectionRecordBO.MultizoneList[activeMultiIndex].DFTMin = inspectionRecordBO.ProductInfo[position].DFTMin;
							inspectionRecordBO.MultizoneList[activeMultiIndex].DFTAvg = inspectionRecordBO.ProductInfo[position].DFTAvg;
							inspectionRecordBO.MultizoneList[activeMultiIndex].DFTMax = inspectionRecordBO.ProductInfo[position].DFTMax;
						}
					}
				}
			}
			catch (Exception)
			{
				//do nothing
			}
		}
	}
}
