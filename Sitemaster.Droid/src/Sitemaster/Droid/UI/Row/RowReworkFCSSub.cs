/*
 * Builds and runs one list row for a product's rework inspection. It inflates the row layout,
 * fills the observed switch, inspection date, extent and volume fields from the product record,
 * and writes user edits back onto that record. Product property changes set the change flag on
 * final-inspection or secondary-system controllers, and the constructor passes back the flag it
 * read before filling the views. The row also lists the inspection record's ambient conditions for
 * this product, lets the user add new ones at the top, and has a long-press selection mode whose
 * selected ids DeleteRowData removes along with their error messages, renumbering the rest.
 * UpDateView must run before the batch and ambient sections show anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Droid.Utils;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using static Android.App.DatePickerDialog;

namespace Sitemaster.Droid.UI.Row
{
    /// <summary>
    /// Implements ITextWatcher for the extent field only, registered in InitialiseExtent. It is
    /// also passed to ExtentAndDispersionController as its IUpdateScreen.
    /// </summary>
    [Activity(Label = "RowReworkFCSSub")]
    public class RowReworkFCSSub : RowBase, Android.Text.ITextWatcher, IUpdateScreen
    {
        private Activity _mActivity;
        private BaseController _mBaseController;
        private View _mRowReworkCSAdaptor;
        private Switch _mSwitchObserved;

        private Button _mBtnSelectInspectionDate;
        private AutoCompleteTextView _mEdtExtent;       
        private EditText _mEdtVolume;
        private TextView _mTxtInspectionDateTime;
        private TextView _mTxtInspectionDate_Asterisk, _mTxtExtentPercentage_Asterisk;
        private TextView _mTxtVolumeUsed_Asterisk;
        private Button _mBtnSelectMultiposition;
        private BELRANIXProductsInfoBO _mProductData;
        /// <summary>
        /// Extent reference codes, loaded once in InitialiseExtent; both the drop-down popup and
        /// the step check in OnTextChanged read this list.
        /// </summary>
        private List<SM_SYS_ReferenceCodes> Extent;
        /// <summary>
        /// Static, so it holds the product of the most recently constructed row and is shared by
        /// every instance.
        /// </summary>
        public static BELRANIXProductsInfoBO selectedProduct;
        public static bool isFromFinalInspection;
        private LinearLayout _mLayoutAmbientConditions;
        private LinearLayout _mLayoutBatchNumbers;
        /// <summary>
        /// Static hook that is notified when the observed switch changes on an exact
        /// SecondarySystem_SP_AController; when it is null, nothing is notified.
        /// </summary>
        public static ICoreAssessment isetCoreAssessment { get; set; }



        private ReferenceCodeCheck referenceCodeCheck;

        private ImageButton _mbtnExtDropDown;


        LinearLayout _mlayoutReworkAmbient;
        private ScrollView scrollView;
        public RowReworkFCSSub()
        {

        }

        /// <summary>
        /// Holds AmbientConditionsid values of the ambient entries selected for deletion, not view
        /// positions; the list is created on the first long press.
        /// </summary>
        private List<Int64> selectedViewsIndex;
        /// <summary>
        /// True while selection mode is on. A long press turns it on, and it turns off when the
        /// selection empties, after a delete, or on back.
        /// </summary>
        private bool isSelected;
        /// <summary>
        /// Taken from the controller in the constructor; the ambient add, selection and delete code
        /// reads this reference.
        /// </summary>
        private InspectionRecordBO sM_IR_InspectionRecords;
        private ProductsDetailActivity productsDetailActivity;
        /// <summary>
        /// Wind-condition reference code for the record's system position, looked up once in the
        /// constructor.
        /// </summary>
        private string referenceCode;
        private RowReworkBatchNumber rowBatchNumber;

        public RowReworkFCSSub(Activity _activity, BaseController baseController, BELRANIXProductsInfoBO _ProductData)
        {
            _mActivity = _activity;
            _mBaseController = baseController;
            // The controller's change flag is read before any view is filled and passed back at
            // the end. Filling the fields runs change handlers that write to the product, such as
            // the volume parser, and those writes can raise PropertyChanged.
            var before = _mBaseController.GetHasChangedFromBaseController();
            _mProductData = _ProductData;
            // Subscribed before the views are populated, so writes made while filling them also
            // reach the handler until the flag is passed back.
            _mProductData.PropertyChanged += _mProductData_PropertyChanged;
            selectedProduct = _ProductData;
            productsDetailActivity = _mActivity as ProductsDetailActivity;
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            referenceCodeCheck = new ReferenceCodeCheck();
            // Inflated without a parent; GetView returns this view for the adapter to place.
            _mRowReworkCSAdaptor = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.rowData_reworkCS, null);

            // FindViews must run first: the Populate steps use the views it looks up, and it
            // registers the handlers that their writes trigger.
            FindViews();
            PopulateObserved();
            PopulateIRDate();
            PopulateExtent();
            PopulateVolume();
            // A null SSISystemPositionId is looked up as 0.
            referenceCode = ACIRDL.GetWeatherWindConditionForAC(sM_IR_InspectionRecords.SSISystemPositionId ?? 0);
            _mBaseController.UpdateHasChanged(before);
        }

        /// <summary>
        /// Only the two controller types below have their hasChanged flag set here; for any other
        /// controller, a product change is not flagged by this row.
        /// </summary>
        void _mProductData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var finalInspector = _mBaseController as FinalInspectionController;
            if (finalInspector != null)
            {
                finalInspector.hasChanged = true;
            }
            else
            {
                var seceondaryInspector = _mBaseController as SecondarySystem_SP_AController;
                if (seceondaryInspector != null)
                    seceondaryInspector.hasChanged = true;
            }
        }

        private void FindViews()
        {

            _mSwitchObserved = _mRowReworkCSAdaptor.FindViewById<Switch>(Resource.Id.switch_Observed);
            _mSwitchObserved.CheckedChange += _mSwitchObserved_CheckedChange;
            _mEdtVolume = _mRowReworkCSAdaptor.FindViewById<EditText>(Resource.Id.edt_Volume);
            _mEdtVolume.TextChanged += _mEdtVolume_TextChanged;
            _mTxtInspectionDateTime = _mRowReworkCSAdaptor.FindViewById<TextView>(Resource.Id.txt_InspectionDateTime);
            _mBtnSelectMultiposition = _mRowReworkCSAdaptor.FindViewById<Button>(Resource.Id.btn_SelectMultiposition);
            _mBtnSelectMultiposition.Click += _mBtnSelectMultiposition_Click;
            _mBtnSelectInspectionDate = _mRowReworkCSAdaptor.FindViewById<Button>(Resource.Id.btn_SelectInspectionDate);
            _mBtnSelectInspectionDate.Click += _mBtnSelectInspectionDate_Click;
            _mTxtInspectionDate_Asterisk = _mRowReworkCSAdaptor.FindViewById<TextView>(Resource.Id.txt_InspectionDate_Asterisk);
            _mTxtExtentPercentage_Asterisk = _mRowReworkCSAdaptor.FindViewById<TextView>(Resource.Id.txt_ExtentPercentage_Asterisk);
            _mTxtVolumeUsed_Asterisk = _mRowReworkCSAdaptor.FindViewById<TextView>(Resource.Id.txt_VolumeUsed_Asterisk);

            _mlayoutReworkAmbient = _mRowReworkCSAdaptor.FindViewById<LinearLayout>(Resource.Id.layout_ReworkAmbient);
            scrollView = _mRowReworkCSAdaptor.FindViewById<ScrollView>(Resource.Id.scrollView1);

            var txtAddAmbientCondition = _mRowReworkCSAdaptor.FindViewById<TextView>(Resource.Id.txt_AddAmbientCondition);

            // Uses is, so derived controller types also hide the add link; the switch handler
            // instead compares the exact type.
            if (_mBaseController is SecondarySystem_SP_AController)
                txtAddAmbientCondition.Visibility = ViewStates.Gone;
            else
            {
                txtAddAmbientCondition.Visibility = ViewStates.Visible;
                txtAddAmbientCondition.Click += TxtAddAmbientCondition_Click;
            }

            _mLayoutBatchNumbers = _mRowReworkCSAdaptor.FindViewById<LinearLayout>(Resource.Id.layout_BatchSummary);
            _mLayoutAmbientConditions = _mRowReworkCSAdaptor.FindViewById<LinearLayout>(Resource.Id.layout_AmbientCondition);

            InitialiseExtent();
        }

        private void InitialiseExtent()
        {
            _mEdtExtent = _mRowReworkCSAdaptor.FindViewById<AutoCompleteTextView>(Resource.Id.edtExtent);
            _mbtnExtDropDown = _mRowReworkCSAdaptor.FindViewById<ImageButton>(Resource.Id.btnExtDropDown);
            var extentAndDispersionController = new ExtentAndDispersionController(this);
            Extent = extentAndDispersionController.GetExtentReferenceList();
            // The row itself watches the extent text, so OnTextChanged validates each edit,
            // including text set by PopulateExtent.
            _mEdtExtent.AddTextChangedListener(this);
            _mbtnExtDropDown.Click += OnClickDropDownBtn;

        }

        private void OnClickDropDownBtn(object sender, EventArgs e)
        {
            _mEdtExtent.ClearFocus();
            var _popupMenuExtent = new CustomePopupMenuView(_mEdtExtent, Extent, _mActivity);
            _popupMenuExtent.DisplayPopupMenu();
        }
        public override View GetView()
        {
            return _mRowReworkCSAdaptor;
        }

        public override void UpDateView(BasExpandableAdapter basExpandableAdapter)
        {
            // The batch layout is emptied before a new RowReworkBatchNumber is added, so repeated
            // UpDateView calls do not stack rows; the ambient section clears itself.
            _mLayoutBatchNumbers.RemoveAllViews();
            AddBatchSummary();
            AddAmbientConditionView();
        }

        private void AddAmbientConditionView()
        {
            // The whole list is rebuilt on each call, which also refreshes the indexes captured by
            // each view's click handlers after an insert or delete.
            _mLayoutAmbientConditions.RemoveAllViews();

            if (_mBaseController.sM_IR_InspectionRecords.AmbientCondition == null)
            {
                // A missing collection is created here so the count checks and later inserts have
                // a list to work on.
                _mBaseController.sM_IR_InspectionRecords.AmbientCondition = new System.Collections.ObjectModel.ObservableCollection<AmbientConditionsBO>();
            }

            if (_mBaseController.sM_IR_InspectionRecords.AmbientCondition.Count > 0)
            {
                // The section is visible only when at least one entry belongs to this product;
                // entries for other products share the same record collection.
                if (_mBaseController.sM_IR_InspectionRecords.AmbientCondition.Where(x => x.ProductId == _mProductData.Productid).ToList().Count() > 0)
                {
                    _mlayoutReworkAmbient.Visibility = ViewStates.Visible;
                }
                else
                {
                    _mlayoutReworkAmbient.Visibility = ViewStates.Gone;
                }


                // i is the position in the shared collection, not among this product's entries.
                // Example: entries A(p1), B(p2), C(p1) on product p1 give AddAmbientView(0) and
                // AddAmbientView(2), shown as children 0 and 1.
                for (int i = 0; i < _mBaseController.sM_IR_InspectionRecords.AmbientCondition.Count; i++)
                {
                    if (_mBaseController.sM_IR_InspectionRecords.AmbientCondition[i].ProductId == _mProductData.Productid)
                    {
                        AddAmbientView(i);
                    }
                }
            }
            else
            {
                _mlayoutReworkAmbient.Visibility = ViewStates.Gone;
            }
        }

        private void PopulateExtent()
        {
            if (_mProductData.ActualExtent != null)
            {
                // ActualExtent holds a reference-code id, and the field shows that code's Value
                // text. Assigning Text fires OnTextChanged, which checks the value against Extent
                // again.
                var _sM_SYS_ReferenceCodes = _mBaseController.GetReferenceCodeModel(_mProductData.ActualExtent.Value);
                _mEdtExtent.Text = _sM_SYS_ReferenceCodes.Value;
            }
            else
            {
                if (_mProductData.OtherExtent != null)
                {
                    // The false argument stops the AutoCompleteTextView from filtering and opening
                    // suggestions; the text watcher still runs.
                    _mEdtExtent.SetText(_mProductData.OtherExtent.ToString(), false);
                }
                else
                {
                    _mEdtExtent.SetText(string.Empty, false);
                }

            }

            _mEdtExtent.FilterTouchesWhenObscured = true;
        }

        private void PopulateVolume()
        {

            if (_mProductData.ActualVolume != null)
            {
                // Setting the text fires _mEdtVolume_TextChanged, which parses it back into
                // ActualVolume. Both directions use the current culture, so 12.5 round-trips as
                // 12.5.
                _mEdtVolume.Text = _mProductData.ActualVolume.ToString();
            }
            else
            {
                _mEdtVolume.Text = "";

            }


        }

        private void PopulateIRDate()
        {
            if (_mProductData.InspectionDate != null)
            {
                DateTime dateTime;
                dateTime = default(DateTime);
                dateTime = _mProductData.InspectionDate.Value;

                // Shown in ResourceConstants.DateFormat; the date picker later parses this label
                // back with Convert.ToDateTime.
                _mTxtInspectionDateTime.Text = dateTime.ToString(ResourceConstants.DateFormat);
            }
            else
            {
                _mTxtInspectionDateTime.Text = string.Empty;
                // InspectionDateDDMMYYYY is set, to the empty label text, only when there is no
                // date.
                _mProductData.InspectionDateDDMMYYYY = _mTxtInspectionDateTime.Text;
            }



        }

        private void PopulateObserved()
        {
            if (_mProductData.ObservedByValdalor != null)
            {
                // Setting Checked can raise CheckedChange, but the handler sees that the switch
                // already matches the stored value and does nothing, so the mandatory markers are
                // set explicitly below.
                _mSwitchObserved.Checked = _mProductData.ObservedByValdalor.Value;
            }
            else
            {
                _mSwitchObserved.Checked = false;
            }

            SetMandatoryFields(_mSwitchObserved.Checked);
        }

        private void AddBatchSummary()
        {
            // Each call replaces rowBatchNumber, so GetRowReworkBatchNumber returns null until
            // UpDateView has run once, and after that it returns the most recent row.
            rowBatchNumber = new RowReworkBatchNumber(_mActivity, _mBaseController);
            _mLayoutBatchNumbers.AddView(rowBatchNumber.GetView());
        }

        public RowReworkBatchNumber GetRowReworkBatchNumber()
        {
            return rowBatchNumber;
        }

        private void AddAmbientView(int index)
        {
            var AmbientView = new RowAmbientCondition(_mActivity, _mBaseController, index);
            _mLayoutAmbientConditions.AddView(AmbientView.GetView());
            // Ambient entries are deleted through long-press selection and DeleteRowData, so each
            // ambient view's own delete button is hidden.
            AmbientView.GetView().FindViewById<Button>(Resource.Id.btnDelete).Visibility = ViewStates.Gone;
            // Must follow AddView, because the long-press wiring looks up the new view by its
            // child position.
            OnLongPressOfAmbientView(index);

        }

        /// <summary>
        /// Any non-empty text is converted with the current culture. Text that is not a number
        /// leaves the volume empty.
        /// </summary>
        private void _mEdtVolume_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Whitespace-only text counts as empty because of the trim, and it clears the volume.
            if (_mEdtVolume.Text.Trim().Length > 0)
            {
                decimal volume;
                _mProductData.ActualVolume = decimal.TryParse(_mEdtVolume.Text.Trim(), out volume) ? volume : (decimal?)null;
            }
            else
            {
                _mProductData.ActualVolume = null;
            }

        }

        private void _mBtnSelectMultiposition_Click(object sender, EventArgs e)
        {

        }

        private void _mBtnSelectInspectionDate_Click(object sender, EventArgs e)
        {
            // The callback runs once the user confirms a date; it updates the label and the
            // product together.
            var dailogFragment = DatePickerFragment.NewInstance((time) =>
            {
                _mTxtInspectionDateTime.Text = time.ToString(ResourceConstants.DateFormat);
                // Only the date part of the picked value is stored, so it keeps only what
                // ResourceConstants.DateFormat shows. A time part that is not in the format is
                // lost.
                _mProductData.InspectionDate = time.Date;
            });

            // Today is the preset for an empty label; a filled label overrides it below.
            dailogFragment.UpdateSelectedDate(DateTime.Now);
            if (_mTxtInspectionDateTime.Text.Length > 0)
            {
                // The label is parsed with the current culture, which wrote it.
                dailogFragment.UpdateSelectedDate(System.Convert.ToDateTime(_mTxtInspectionDateTime.Text));
            }

            // Dates after the current moment cannot be picked.
            dailogFragment.SetMaximumDate(DateTime.Now);

            dailogFragment.Show(_mActivity.FragmentManager, DatePickerFragment.TAG);
        }


        void _mSwitchObserved_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {

            // A null stored value counts as false, so the handler acts only on a real change; a
            // programmatic set that matches the record, as in PopulateObserved, does nothing.
            if (_mSwitchObserved.Checked != _mProductData.ObservedByValdalor.GetValueOrDefault())
            {
                _mProductData.ObservedByValdalor = _mSwitchObserved.Checked;
                // This compares the exact type, so a subclass of SecondarySystem_SP_AController
                // does not take this branch, unlike the is check in FindViews.
                if (_mBaseController.GetType() == typeof(SecondarySystem_SP_AController))
                {
                    // Resets the record's core assessment to its default, then tells the static
                    // listener, if one is set.
                    _mBaseController.sM_IR_InspectionRecords.CoreAssessment = default;
                    if (isetCoreAssessment != null)
                    {
                        isetCoreAssessment.SetCoreAssessmentOnSwitchChange();
                    }
                }
                // Turning observed on keeps an existing date or stamps the current time; turning
                // it off clears both the label and the stored date.
                if (e.IsChecked)
                {
                    SetInspectionDate();
                }

                else
                {

                    _mTxtInspectionDateTime.Text = string.Empty;
                    // default on the nullable date sets it to null.
                    _mProductData.InspectionDate = default;

                }

                SetMandatoryFields(_mSwitchObserved.Checked);

            }

        }

        private void SetMandatoryFields(bool ischecked)
        {
            if (ischecked)
            {
                // When observed, the asterisks mark date, extent and volume as mandatory; this
                // only changes visibility, and no value is checked here.
                _mTxtInspectionDate_Asterisk.Visibility = ViewStates.Visible;
                _mTxtExtentPercentage_Asterisk.Visibility = ViewStates.Visible;
                _mTxtVolumeUsed_Asterisk.Visibility = ViewStates.Visible;
            }
            else
            {
                _mTxtInspectionDate_Asterisk.Visibility = ViewStates.Gone;
                _mTxtExtentPercentage_Asterisk.Visibility = ViewStates.Gone;
                _mTxtVolumeUsed_Asterisk.Visibility = ViewStates.Gone;
            }
        }

        private void TxtAddAmbientCondition_Click(object sender, EventArgs e)
        {
            if (_mBaseController.sM_IR_InspectionRecords.AmbientCondition == null)
            {
                _mBaseController.sM_IR_InspectionRecords.AmbientCondition = new System.Collections.ObjectModel.ObservableCollection<AmbientConditionsBO>();

            }

            // The new entry's id is a Random.Next value, a non-negative int; selection and
            // deletion match entries by this id.
            Random s = new Random();
            long answerSheetId = s.Next();
            long? measuredDayNight = null;

            // For the two listed wind-condition codes, the day/night field gets a fixed reference
            // value; for any other code it stays null.
            if (referenceCode == "SPGHU" || referenceCode == "SPGEI")
            {
                measuredDayNight = 2289;
            }
            // Inserted at index 0 so the newest entry comes first; Hrs is the current hour and
            // minute with seconds set to zero. The insert goes through the record taken in the
            // constructor.
            sM_IR_InspectionRecords.AmbientCondition.Insert(0,
            new AmbientConditionsBO()
            {
                AmbientConditionsid = answerSheetId,
                ProductId = _mProductData.Productid,
                Hrs = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0),
                MeasuredDuringDayNight = measuredDayNight,
                ProductOtherColor = _mProductData.ProductOtherColor
            });

            // Rebuilding re-creates every ambient view with fresh indexes, since the insert
            // shifted every existing entry by one.
            AddAmbientConditionView();
            _mlayoutReworkAmbient.Visibility = ViewStates.Visible;
            scrollView.RequestFocus();
            scrollView.ScrollBy(0, 0);

        }

        public void AfterTextChanged(Android.Text.IEditable s)
        {

        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {

        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            // Empty text clears both ActualExtent and OtherExtent in the else branch below.
            if (_mEdtExtent.Text != "")
            {
                try
                {
                    // Java's Float.ParseFloat throws on text that is not a number, such as a lone
                    // '.', and the catch below then empties the field.
                    float Numbers = Float.ParseFloat(s.ToString());
                    // Values over 100 are cut to their first two characters: typing 150 leaves 15,
                    // and 101.5 leaves 10. Assigning Text runs this method again on the shortened
                    // text before this call goes on.
                    if (Numbers > 100)
                    {
                        _mEdtExtent.Text = Numbers.ToString().Substring(0, 2);
                    }

                    else
                    {
                        string shownText = _mEdtExtent.Text;
                        // A value with two digits after the point loses its last digit, so 12.34
                        // becomes 12.3, and the caret moves to the end; 0.05 is the only value
                        // that keeps two decimals.
                        if (shownText.Contains(".") && shownText.Trim() != "0.05" && shownText.Substring(shownText.IndexOf(".", StringComparison.CurrentCulture) + 1).Length == 2)
                        {

                            shownText = shownText.Substring(0, shownText.Length - 1);
                            _mEdtExtent.Text = shownText;
                            _mEdtExtent.SetSelection(shownText.Length);

                        }

                    }
                    // The current text is matched against the Extent list, and the returned
                    // product replaces _mProductData, so the row keeps whatever object the check
                    // returns.
                    _mProductData = referenceCodeCheck.CheckStepExtentInArray(_mProductData, _mEdtExtent.Text, this.Extent);

                }
                catch
                {
                    // Any failure, from parsing or from the step check, clears the field; the
                    // method then runs again on empty text and clears both extent values.
                    _mEdtExtent.Text = "";
                }
            }
            else
            {
                _mProductData.ActualExtent = null;
                _mProductData.OtherExtent = null;
            }
        }

        private void SetInspectionDate()
        {
            // Unlike the picker, which stores only the date, a new date set here keeps the current
            // time of day.
            var dateTime = DateTime.Now;
            if (_mProductData.InspectionDate != null)
            {
                dateTime = _mProductData.InspectionDate.Value;
            }
            else
            {
                _mProductData.InspectionDate = dateTime;
            }

            _mTxtInspectionDateTime.Text = dateTime.ToString(ResourceConstants.DateFormat);

        }

        public void PopulateData(object obj)
        {

        }

        public void ShowError(object obj)
        {
            // The dialog is built on the UI thread, so this method can be called from other
            // threads.
            _mActivity.RunOnUiThread(() =>
            {
                DialogViews dialogViews = new DialogViews(_mActivity);
                dialogViews.ShowError(obj.ToString(), false);
            });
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

        /// <summary>
        /// index is the entry's position in the shared collection, and its position among this
        /// product's entries gives the child view. With A(p1), B(p2), C(p1), index 2 finds C at
        /// position 1 and wires child 1.
        /// </summary>
        private void OnLongPressOfAmbientView(int index)
        {
            var ambientList = sM_IR_InspectionRecords.AmbientCondition.Where(x => x.ProductId == _mProductData.Productid).ToList();
            var selected = ambientList.Where(x => x.AmbientConditionsid == sM_IR_InspectionRecords.AmbientCondition[index].AmbientConditionsid).FirstOrDefault();
            var indexOfViews = ambientList.IndexOf(selected);

            var selectedView = _mLayoutAmbientConditions.GetChildAt(indexOfViews);
            if (selectedView != null)
            {
                var linearlayout_first = selectedView.FindViewById<LinearLayout>(Resource.Id.ambientfirst_v);
                var linearlayout_second = selectedView.FindViewById<LinearLayout>(Resource.Id.ambientsecond_v);
                var linearlayout_third = selectedView.FindViewById<LinearLayout>(Resource.Id.ambientthird_v);



                // The first long press starts selection mode, highlights the view and records its
                // id; further long presses while selecting do nothing. The activity is told the
                // new count after each change.
                selectedView.LongClick += (object sender, View.LongClickEventArgs e) =>
                {

                    if (selectedViewsIndex == null)
                    {
                        selectedViewsIndex = new List<Int64>();
                    }

                    if (!isSelected)
                    {
                        isSelected = true;
                        SetBackgroundResource(linearlayout_first, linearlayout_second, linearlayout_third);
                        selectedViewsIndex.Add(sM_IR_InspectionRecords.AmbientCondition[index].AmbientConditionsid);
                        productsDetailActivity.DeletePhotoFromIR(this, selectedViewsIndex.Count);
                    }

                };

                // In selection mode, a tap toggles this entry in or out of the selection; outside
                // selection mode, a tap only drops focus and hides the soft keyboard.
                selectedView.Click += (object sender, EventArgs e) =>
                {
                    if (isSelected == true && selectedViewsIndex.Count > 0)
                    {
                        if (selectedViewsIndex.Contains(sM_IR_InspectionRecords.AmbientCondition[index].AmbientConditionsid))
                        {
                            SetBackgroundResourceNormal(linearlayout_first, linearlayout_second, linearlayout_third);
                            selectedViewsIndex.Remove(sM_IR_InspectionRecords.AmbientCondition[index].AmbientConditionsid);
                            productsDetailActivity.DeletePhotoFromIR(this, selectedViewsIndex.Count);
                        }
                        else
                        {
                            SetBackgroundResource(linearlayout_first, linearlayout_second, linearlayout_third);
                            selectedViewsIndex.Add(sM_IR_InspectionRecords.AmbientCondition[index].AmbientConditionsid);
                            productsDetailActivity.DeletePhotoFromIR(this, selectedViewsIndex.Count);
                        }
                    }
                    else
                    {
                        selectedView.ClearFocus();
                        // Get the currently focused view (if any) and hide the keyboard
                        if (_mActivity != null && _mActivity.CurrentFocus != null)
                        {
                            var inputMethodManager = (InputMethodManager)_mActivity.GetSystemService(Context.InputMethodService);
                            inputMethodManager?.HideSoftInputFromWindow(_mActivity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                        }
                        else if (_mActivity != null)
                        {
                            // If there is no currently focused view, use the window's root view to dismiss the keyboard
                            var inputMethodManager = (InputMethodManager)_mActivity.GetSystemService(Context.InputMethodService);
                            inputMethodManager?.HideSoftInputFromWindow(_mActivity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                        }

                    }

                    // Check if selectedViewsIndex is null or has no elements and set isSelected to false
                    if (selectedViewsIndex == null || selectedViewsIndex.Count == 0)
                    {
                        isSelected = false;
                    }
                };
            }
        }

        /// <summary>
        /// Restores the unselected backgrounds of an ambient view's three layouts.
        /// </summary>
        private void SetBackgroundResourceNormal(LinearLayout linearlayout_first, LinearLayout linearlayout_second, LinearLayout linearlayout_third)
        {
            linearlayout_first.SetBackgroundResource(Resource.Drawable.click_all_outer_ambient);
            linearlayout_second.SetBackgroundResource(Resource.Drawable.click_all_inner_ambient);
            linearlayout_third.SetBackgroundResource(Resource.Drawable.click_all_outerleft_ambient);

        }

        /// <summary>
        /// Gives all three layouts the selected background.
        /// </summary>
        private void SetBackgroundResource(LinearLayout linearlayout_first, LinearLayout linearlayout_second, LinearLayout linearlayout_third)
        {

            linearlayout_first.SetBackgroundResource(Resource.Drawable.selected_all_outer);
            linearlayout_second.SetBackgroundResource(Resource.Drawable.selected_all_outer);
            linearlayout_third.SetBackgroundResource(Resource.Drawable.selected_all_outer);

        }

        /// <summary>
        /// Removes each selected entry by id from the record and drops the error messages tied to
        /// it. It then repositions the error bar, ends selection mode and rebuilds the ambient
        /// views. When the activity or its error manager is missing, the list is null and only the
        /// entries are removed.
        /// </summary>
        public override void DeleteRowData()
        {
            var errorMessagesList = productsDetailActivity?.errorMessageManagement?.GetALlErrorMessages();
            for (int i = 0; i < selectedViewsIndex.Count; i++)
            {
                AmbientConditionsBO _ambientConditionsBO = sM_IR_InspectionRecords.AmbientCondition
                                    .Where(ambient => ambient.AmbientConditionsid == selectedViewsIndex[i]).FirstOrDefault();

                // Errors are dropped only when the entry was actually in the collection; an id
                // with no match gives null, which Remove does not find.
                if (sM_IR_InspectionRecords.AmbientCondition.Remove(_ambientConditionsBO))
                {
                    if (errorMessagesList?.Count > 0)
                    {
                        errorMessagesList.RemoveAll(obj => obj.AmbientErrorId == _ambientConditionsBO.AmbientConditionsid);
                    }

                }
            }
            PrepareNewErrorList(errorMessagesList);
            selectedViewsIndex.Clear();
            isSelected = false;
            AddAmbientConditionView();
        }

        private void PrepareNewErrorList(List<ErrorMessage> errorMessagesList)
        {
            if (errorMessagesList != null && errorMessagesList.Count > 0)
            {
                // The current position goes to the first remaining ambient error, or to 0 when
                // none is left. Example: with three errors and the first ambient one at 1, the
                // position is set to 1, and both previous and next are then available.
                var _errorMessage = errorMessagesList.FirstOrDefault(arg => arg.AmbientErrorId > 0);
                int index = 0;
                if (_errorMessage != null)
                {
                    index = errorMessagesList.IndexOf(_errorMessage);
                    productsDetailActivity?.errorMessageManagement.SetCurrentPosition(index);
                }
                else
                {
                    productsDetailActivity?.errorMessageManagement.SetCurrentPosition(index);
                }

                // Runs after the position is set and before the current error text is shown, so
                // the shown text carries the new numbering.
                ResetErrorMsgAfterDeleting(errorMessagesList);

                // Previous is off at the first error or when only one is left; next is off at the
                // last error or when only one is left.
                productsDetailActivity.errorMessageManagement.IsPreviousAvaiable = (index == 0 || errorMessagesList.Count == 1) ? false : true;
                productsDetailActivity.errorMessageManagement.IsNextAvaiable = (index == errorMessagesList.Count - 1 || errorMessagesList.Count == 1) ? false : true;
                productsDetailActivity.ShowErrorView(productsDetailActivity?.errorMessageManagement?.GetCurrentError()?.Text);
            }
            else
            {
                productsDetailActivity?.HideErrorView();
            }
        }

        private void ResetErrorMsgAfterDeleting(List<ErrorMessage> errorMessagesList)
        {
            try
            {
                // The errors of each remaining entry for this product are renumbered by that
                // entry's position among those entries.
                var ambientConditionsList = sM_IR_InspectionRecords.AmbientCondition
                    .Where(arg => arg.ProductId == _mProductData.productid)
                    .ToList();
                if (ambientConditionsList?.Count > 0)
                {
                    foreach (var ambient in ambientConditionsList)
                    {
                        List<ErrorMessage> errors = errorMessagesList.Where(arg => arg.AmbientErrorId == ambient.AmbientConditionsid)?.ToList();
                        if (errors?.Count > 0)
                        {
                            for (int i = 0; i < errors.Count; i++)
                            {
                                // The error Id becomes the 0-based position of its entry.
                                errors[i].Id = ambientConditionsList.IndexOf(ambient);
                                List<string> splitedtList = errors[i].Text.Split().ToList();
                                // With no numeric word, the index is -1 and the indexer throws;
                                // the empty catch then stops renumbering for every error not yet
                                // reached.
                                int index = splitedtList.IndexOf(splitedtList.FirstOrDefault(x => !string.IsNullOrEmpty(x) && int.TryParse(x, out _)));
                                // The first numeric word becomes position+1, so with the entry now
                                // second, "Ambient 3 missing" turns into "Ambient 2 missing".
                                // Replace changes every occurrence of that token in the text.
                                errors[i].Text = errors[i].Text.Replace(splitedtList[index], (errors[i].Id + 1).ToString());
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Leaves selection mode: clears the chosen ids and resets the background of every ambient
        /// view, whether selected or not.
        /// </summary>
        public override void OnBackBtnClick()
        {
            selectedViewsIndex.Clear();
            for (int i = 0; i < _mLayoutAmbientConditions.ChildCount; i++)
            {
                var selectedView = _mLayoutAmbientConditions.GetChildAt(i);
                var linearlayout_first = selectedView.FindViewById<LinearLayout>(Resource.Id.ambientfirst_v);
                var linearlayout_second = selectedView.FindViewById<LinearLayout>(Resource.Id.ambientsecond_v);
                var linearlayout_third = selectedView.FindViewById<LinearLayout>(Resource.Id.ambientthird_v);
                SetBackgroundResourceNormal(linearlayout_first, linearlayout_second, linearlayout_third);
            }
            isSelected = false;

        }
    }
}
