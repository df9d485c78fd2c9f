/*
 * Builds one rework-method row for a BELRANIXSurfacePrepMethodBO and binds its widgets in both
 * directions: an observed switch, an inspection date, a method spinner with an optional free-text
 * field, and an extent entry with a dropdown. The constructor inflates the layout. FindViews then
 * looks up each widget and wires its handlers, fills the spinner and extent lists, and copies the
 * BO's current values into the widgets. User edits write straight back into the BO, and its
 * PropertyChanged handler flags the owning controller as changed. The observed switch also decides
 * which fields show mandatory markers and, under a SecondarySystem_SP_AController, resets the
 * record's core assessment and notifies isetCoreAssessment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.Controllers.Sync;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Droid.Utils;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.UI.Row
{
    [Activity(Label = "RowReworkMESub")]
    public class RowReworkMESub : RowBase, ITextWatcher, IUpdateScreen
    {
        private Activity _mActivity;
        private BaseController _mBaseController;
        private View _mRowReworkMESub;
        private BasExpandableAdapter _mBaseExpandableAdapter;
        /// <summary>
        /// Static, so one callback is shared by every instance; it is invoked only from the switch
        /// handler, and only when the controller is a SecondarySystem_SP_AController.
        /// </summary>
        public static ICoreAssessment isetCoreAssessment { get; set; }
        private List<SM_SYS_ReferenceCodes> Extent;
        /// <summary>
        /// Method steps with a Select placeholder at index 0, so each entry's index equals its
        /// spinner position; ItemSelected and PopulateMethod index this list directly.
        /// </summary>
        private List<SurfacePrepFinalBO> _mSurfacePrepFinalBOs;
        ReferenceCodeCheck referenceCodeCheck;
        SpinnerAdaptor _mScaleAdapter;
        SpinnerAdaptor _mScaleAdapterMethod;
        ImageButton _mBtnExtDropDown;
        Spinner _mSpnRework;


        Switch _mSwitchObserved;
        TextView _mTxtInspectionDateTime;
        AutoCompleteTextView _mEdtExtent;
        LinearLayout _mLayoutOtherFreeText;
        EditText _mEdt_OtherFreeText;

        private Button _mBtnSelectDateRework;
        /// <summary>
        /// Posts the delayed spinner restyling in _mSpnRework_ItemSelected.
        /// </summary>
        private Handler h = new Handler();
        TextView _txtMandatoryMethod, _txtMandatoryDate, _txtMandatoryExtent;
        private BELRANIXSurfacePrepMethodBO _mSurfacePrepMethodBO;
        /// <summary>
        /// Reference code id of the "Other: free-text" step; selecting an entry with this id shows
        /// the free-text field.
        /// </summary>
        private long _OtherFreeReferenceCodeId;

        public RowReworkMESub()
        {

        }
        public RowReworkMESub(Activity _activity, 
            BaseController baseController, 
            BELRANIXSurfacePrepMethodBO _ProductData)
        {
            {
                _mActivity = _activity;
                _mBaseController = baseController;
                // The flag is read before the layout is filled and restored after it, so values
                // set while populating widgets do not leave the controller flagged as changed.
                var hasChanged = _mBaseController.GetHasChangedFromBaseController();
                _mSurfacePrepMethodBO = _ProductData;
                _mSurfacePrepMethodBO.PropertyChanged += _mSurfacePrepMethodBO_PropertyChanged;

                referenceCodeCheck = new ReferenceCodeCheck();
                _mRowReworkMESub = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.RowReworkMESub, null);
                FindViews();
                _mBaseController.UpdateHasChanged(hasChanged);
            }
        }

        private void _mSurfacePrepMethodBO_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two controller types get their flag set; with any other controller a BO
            // change leaves the flag as it is.
            if (_mBaseController is FinalInspectionController)
            {
                (_mBaseController as FinalInspectionController).hasChanged = true;
            }
            else if (_mBaseController is SecondarySystem_SP_AController)
            {
                (_mBaseController as SecondarySystem_SP_AController).hasChanged = true;
            }
        }

        private void FindViews()
        {

            _mLayoutOtherFreeText = _mRowReworkMESub.FindViewById<LinearLayout>(Resource.Id.layoutOtherFreeTextRework);
            _mEdt_OtherFreeText = _mRowReworkMESub.FindViewById<EditText>(Resource.Id.edtDescriptionRework);
            _mEdt_OtherFreeText.TextChanged += _mEdt_OtherFreeText_TextChanged;
            _mSwitchObserved = _mRowReworkMESub.FindViewById<Switch>(Resource.Id.switchOberved_Rework);
            _mSwitchObserved.CheckedChange += _mSwitchObserved_CheckedChange;
            _mTxtInspectionDateTime = _mRowReworkMESub.FindViewById<TextView>(Resource.Id.txtInspectionDate_Rework);
            _mBtnSelectDateRework = _mRowReworkMESub.FindViewById<Button>(Resource.Id.btnSelectDateRework);
            _mBtnSelectDateRework.Click += _mBtnSelectInspectionDate_Click;

            // The mandatory markers are looked up before the populate calls because
            // PopulateObserved hands the switch state to SetMandatoryFields, which sets their
            // visibility.
            _txtMandatoryMethod = _mRowReworkMESub.FindViewById<TextView>(Resource.Id.txtmandatomethodRework);
            _txtMandatoryDate = _mRowReworkMESub.FindViewById<TextView>(Resource.Id.txtmandatodateRework);
            _txtMandatoryExtent = _mRowReworkMESub.FindViewById<TextView>(Resource.Id.txtmandatoextentRework);

            // Lists are built before the Populate calls so that PopulateMethod can find the stored
            // method's position.
            InitialiseMethod();
            InitialiseExtent();
            PopulateObserved();
            PopulateIRDate();
            PopulateMethod();
            PopulateExtent();
        }
        private void InitialiseMethod()
        {
            _mSpnRework = _mRowReworkMESub.FindViewById<Spinner>(Resource.Id.spnRework_Extent);
            _mSurfacePrepFinalBOs = FIIRDL.GetAllSurfacePrepStepsforRework();
            // FirstOrDefault yields 0 when no step has that text, which is also the id given to
            // the Select placeholder below.
            _OtherFreeReferenceCodeId = _mSurfacePrepFinalBOs.Where(surfacePrepBo => surfacePrepBo.Value == "Other: free-text").Select(surfacePrepBo => surfacePrepBo.ReferencecodeId).FirstOrDefault();
            // reworkMethods is the spinner's display list; it matches _mSurfacePrepFinalBOs entry
            // for entry once the placeholder is inserted there too.
            List<SM_SYS_ReferenceCodes> reworkMethods = new List<SM_SYS_ReferenceCodes>();
            SM_SYS_ReferenceCodes temp = new SM_SYS_ReferenceCodes();
            temp.ReferenceCodeId = 0;
            temp.Value = "Select";
            reworkMethods.Add(temp);
            foreach (var item in _mSurfacePrepFinalBOs)
            {
                temp = new SM_SYS_ReferenceCodes();
                temp.ReferenceCodeId = item.ReferencecodeId;
                temp.Value = item.Value;
                reworkMethods.Add(temp);
            }
            SurfacePrepFinalBO selectPlaceholder = new SurfacePrepFinalBO();
            selectPlaceholder.ReferencecodeId = 0;
            selectPlaceholder.Value = "Select";
            // Inserting the placeholder keeps _mSurfacePrepFinalBOs aligned with reworkMethods:
            // the step at list index 3 is the one shown at spinner position 3.
            _mSurfacePrepFinalBOs.Insert(0, selectPlaceholder);
            _mScaleAdapterMethod = new SpinnerAdaptor(reworkMethods, _mActivity);
            _mSpnRework.Adapter = _mScaleAdapterMethod;
            _mSpnRework.ItemSelected += _mSpnRework_ItemSelected;
            // Styles the first child only if the spinner already has one at this point.
            if (_mSpnRework.ChildCount > 0)
            {
                _mSpnRework.GetChildAt(0).SetBackgroundResource(Resource.Drawable.Inspection_Edittext_border_Dropdown);
            }

        }

        private void InitialiseExtent()
        {
            _mEdtExtent = _mRowReworkMESub.FindViewById<AutoCompleteTextView>(Resource.Id.edtExtent_Resurface);
            _mBtnExtDropDown = _mRowReworkMESub.FindViewById<ImageButton>(Resource.Id.btnExtDropDown_Rework);
            // The controller receives this row as its IUpdateScreen, and its reference list feeds
            // both the autocomplete adapter and the dropdown popup.
            var controller = new ExtentAndDispersionController(this);
            this.Extent = controller.GetExtentReferenceList();
            _mScaleAdapter = new SpinnerAdaptor(Extent, _mActivity);
            _mEdtExtent.Adapter = _mScaleAdapter;
            // Registers this object's ITextWatcher methods, so OnTextChanged validates every
            // change to the extent text.
            _mEdtExtent.AddTextChangedListener(this);
            _mBtnExtDropDown.Click += OnClickDropDownBtn;
        }

        private void OnClickDropDownBtn(object sender, EventArgs e)
        {
            // Hides the keyboard and drops focus before showing a popup built from the same Extent
            // list as the autocomplete.
            HideKeyboard(_mEdtExtent);
            _mEdtExtent.ClearFocus();
            var popUpMenu = new CustomePopupMenuView(_mEdtExtent, Extent, _mActivity);
            popUpMenu.DisplayPopupMenu();
        }

        public void HideKeyboard(View view)
        {
            // Does nothing for a null view; otherwise it uses that view's window token.
            if (view != null)
            {
                InputMethodManager inputMethodManager = (InputMethodManager)_mActivity.GetSystemService(Android.Content.Context.InputMethodService);
                if (inputMethodManager != null)
                {
                    inputMethodManager?.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
                }
            }
        }

        public override View GetView()
        {
            return _mRowReworkMESub;
        }

        public override void UpDateView(BasExpandableAdapter basExpandableAdapter)
        {
            // Stores the adapter that TxtAddAmbientCondition_Click refreshes, so that method needs
            // this call to have run first.
            _mBaseExpandableAdapter = basExpandableAdapter;
        }

        private void PopulateMethod()
        {
            if (_mSurfacePrepMethodBO.MethodId.HasValue)
            {
                // The loop walks the placeholder-prefixed list, so index is the matching spinner
                // position; if no step has the stored MethodId, the spinner keeps its current
                // selection.
                int index = 0;
                foreach (var item in _mSurfacePrepFinalBOs)
                {
                    if (_mSurfacePrepMethodBO.MethodId.Equals(item.ReferencecodeId))
                    {
                        _mSpnRework.SetSelection(index);
                        break;
                    }
                    index++;
                }
            }
            else
            {
                _mSpnRework.SetSelection(0);
            }
            // Free text is copied only when it is non-empty; null or empty leaves the field as
            // inflated.
            if (_mSurfacePrepMethodBO.OthersFreeText != null && _mSurfacePrepMethodBO.OthersFreeText.Length > 0)
            {
                _mEdt_OtherFreeText.Text = _mSurfacePrepMethodBO.OthersFreeText;
            }
        }

        private void _mSpnRework_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            (((sender as Spinner).Adapter as SpinnerAdaptor).selectedPosition) = e.Position;
            // Position 0 is the Select placeholder, so it clears both method fields instead of
            // storing its id 0.
            if (e.Position == 0)
            {
                _mSurfacePrepMethodBO.MethodId = null;
                _mSurfacePrepMethodBO.MethodText = null;
            }
            else
            {
                _mSurfacePrepMethodBO.MethodId = _mSurfacePrepFinalBOs[e.Position].ReferencecodeId;
                _mSurfacePrepMethodBO.MethodText = _mSurfacePrepFinalBOs[e.Position].Value;
            }
            // The free-text field appears only for the Other step; any other choice hides and
            // empties it, and the text handler then turns that empty text into a null
            // OthersFreeText.
            if (_mSurfacePrepFinalBOs[e.Position].ReferencecodeId == _OtherFreeReferenceCodeId)
            {
                _mLayoutOtherFreeText.Visibility = ViewStates.Visible;
            }
            else
            {
                _mLayoutOtherFreeText.Visibility = ViewStates.Gone;
                _mEdt_OtherFreeText.Text = "";
            }
            // Reapplies the dropdown border to the spinner's first child 100 ms after the
            // selection, through the handler h.
            h.PostDelayed(delegate {
                _mSpnRework.GetChildAt(0).SetBackgroundResource(Resource.Drawable.Inspection_Edittext_border_Dropdown);
            }, 100);
        }

        private void _mEdt_OtherFreeText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text is stored as null rather than as an empty string.
            if (_mEdt_OtherFreeText.Text.Length == 0)
            {
                _mSurfacePrepMethodBO.OthersFreeText = null;
            }
            else
            {
                _mSurfacePrepMethodBO.OthersFreeText = _mEdt_OtherFreeText.Text;
            }
            
        }

        private void PopulateExtent()
        {
            // ExtentId takes precedence: a stored reference code shows its value, and otherwise a
            // numeric OtherExtent is shown as text.
            if (_mSurfacePrepMethodBO.ExtentId.HasValue)
            {
                var data = _mBaseController.GetReferenceCodeModel(_mSurfacePrepMethodBO.ExtentId.Value);
                _mEdtExtent.Text = data.Value;
            }
            else if (_mSurfacePrepMethodBO.OtherExtent.HasValue)
            {
                // Passing false to SetText stops the AutoCompleteTextView from filtering and
                // opening suggestions for text set in code.
                _mEdtExtent.SetText(_mSurfacePrepMethodBO.OtherExtent.ToString(), false);
            }

            else
            {
                _mEdtExtent.SetText(string.Empty, false);
            }
            // Android discards touches on the field while another visible window covers it.
            _mEdtExtent.FilterTouchesWhenObscured = true;
        }
        private void PopulateIRDate()
        {
            if (_mSurfacePrepMethodBO.InspectionDate.HasValue)
            {
                DateTime dt = new DateTime();
                dt = _mSurfacePrepMethodBO.InspectionDate.Value;
                _mTxtInspectionDateTime.Text = dt.ToString(ResourceConstants.DateFormat);
            }
            else
            {
                _mTxtInspectionDateTime.Text = string.Empty;
                // The label was just emptied, so this always stores DateTime.MinValue formatted
                // with ResourceConstants.DateFormat.
                _mSurfacePrepMethodBO.InspectionDateDDMMYYYY = _mTxtInspectionDateTime.Text.Length == 0 ? DateTime.MinValue.ToString(ResourceConstants.DateFormat) : _mTxtInspectionDateTime.Text;
            }
        }
        private void PopulateObserved()
        {
            // A null ObservedByValdalor is shown as off, and the mandatory markers then follow the
            // switch state.
            if (_mSurfacePrepMethodBO.ObservedByValdalor.HasValue)
            {
                _mSwitchObserved.Checked = _mSurfacePrepMethodBO.ObservedByValdalor.Value;
            }
            else
            {
                _mSwitchObserved.Checked = false;
            }
            SetMandatoryFields(_mSwitchObserved.Checked);
        }
        public override void DeleteRowData()
        {

        }
        public override void OnBackBtnClick()
        {
        }
        private void _mBtnSelectInspectionDate_Click(object sender, EventArgs e)
        {
            DatePickerFragment fragment = DatePickerFragment.NewInstance(delegate (DateTime time)
            {
                _mTxtInspectionDateTime.Text = time.ToString(ResourceConstants.DateFormat);
                // Only the date part of the picked value is stored, so it carries only what
                // ResourceConstants.DateFormat keeps.
                _mSurfacePrepMethodBO.InspectionDate = time.Date;
            });
            // The picker starts at today unless the label holds a date, which Convert.ToDateTime
            // parses back using the current culture; dates after now cannot be chosen.
            fragment.UpdateSelectedDate(DateTime.Now);
            if (_mTxtInspectionDateTime.Text.Length > 0)
            {
                fragment.UpdateSelectedDate(Convert.ToDateTime(_mTxtInspectionDateTime.Text));
            }
            fragment.SetMaximumDate(DateTime.Now);
            fragment.Show(_mActivity.FragmentManager, DatePickerFragment.TAG);
        }
        private void _mSwitchObserved_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {

            // Acts only when the switch differs from the stored value (null counts as false), so a
            // change that already matches the BO does nothing.
            if (_mSwitchObserved.Checked != (_mSurfacePrepMethodBO.ObservedByValdalor ?? false))
            {
                // Given the outer test, this holds on every such toggle, so under a
                // SecondarySystem_SP_AController the record's core assessment is cleared each
                // time.
                if (!(_mSwitchObserved.Checked) == (_mSurfacePrepMethodBO.ObservedByValdalor ?? false))
                {
                    if (_mBaseController is SecondarySystem_SP_AController)
                    {
                        _mBaseController.sM_IR_InspectionRecords.CoreAssessment = null;
                    }
                }
                _mSurfacePrepMethodBO.ObservedByValdalor = _mSwitchObserved.Checked;
                // Turning the switch on stamps a date through SetInspectionDate; turning it off
                // clears both the label and the stored date.
                if (e.IsChecked)
                {
                    SetInspectionDate();
                }
                else
                {
                    _mTxtInspectionDateTime.Text = String.Empty;
                    _mSurfacePrepMethodBO.InspectionDate = null;
                }
                SetMandatoryFields(_mSwitchObserved.Checked);
                // The shared callback is asked to recompute the core assessment only for a
                // SecondarySystem_SP_AController.
                if (isetCoreAssessment != null)
                {
                    if (_mBaseController is SecondarySystem_SP_AController)
                    {
                        isetCoreAssessment.SetCoreAssessmentOnSwitchChange();
                    }
                }
            }
        }

        private void SetMandatoryFields(bool ischecked)
        {
            // The method, date and extent markers are shown together when observed and hidden
            // together otherwise.
            if (ischecked)
            {
                _txtMandatoryMethod.Visibility = ViewStates.Visible;
                _txtMandatoryDate.Visibility = ViewStates.Visible;
                _txtMandatoryExtent.Visibility = ViewStates.Visible;
            }
            else
            {
                _txtMandatoryMethod.Visibility = ViewStates.Gone;
                _txtMandatoryDate.Visibility = ViewStates.Gone;
                _txtMandatoryExtent.Visibility = ViewStates.Gone;
            }
        }

        private void TxtAddAmbientCondition_Click(object sender, EventArgs e)
        {
            if (sender == null || e == null)
                return;

            // Creates the ambient-condition collection on first use, appends a blank entry and
            // asks the adapter stored by UpDateView to redraw.
            if (_mBaseController.sM_IR_InspectionRecords.AmbientCondition == null)
            {
                _mBaseController.sM_IR_InspectionRecords.AmbientCondition = new System.Collections.ObjectModel.ObservableCollection<AmbientConditionsBO>();
            }

            _mBaseController.sM_IR_InspectionRecords.AmbientCondition.Add(new AmbientConditionsBO());
            _mBaseExpandableAdapter.NotifyDataSetChanged();
        }

        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }
        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            // Empty text skips parsing and goes straight to CheckStepExtentInArray.
            if (_mEdtExtent.Text != "")
            {
                try
                {
                    // If parsing fails, the field is cleared, and that assignment fires this
                    // listener again with empty text.
                    float number = Java.Lang.Float.ParseFloat(s.ToString());
                    if (number > 100)
                    {
                        // Values over 100 are cut to the first two characters of the number's
                        // string, so 150 becomes 15 and 1000 becomes 10; setting Text runs this
                        // listener again on the shortened value.
                        _mEdtExtent.Text = number.ToString().Substring(0, 2);
                    }
                    else
                    {
                        string a = _mEdtExtent.Text;
                        // Only 0.05 may keep two decimals: 12.34 is cut to 12.3 and the cursor is
                        // moved to the end.
                        if (a.Contains(".") && a.Trim() != "0.05" && a.Substring(a.IndexOf(".", StringComparison.CurrentCulture) + 1).Length == 2)
                        {
                            a = a.Substring(0, a.Length - 1);
                            _mEdtExtent.Text = a;
                            _mEdtExtent.SetSelection(a.Length);
                        }
                    }
                    // CheckStepExtentInArray returns the BO to use from here on, which replaces
                    // _mSurfacePrepMethodBO.
                    _mSurfacePrepMethodBO = referenceCodeCheck.CheckStepExtentInArray(_mSurfacePrepMethodBO, _mEdtExtent.Text, Extent);
                }
                catch (Exception)
                {
                    _mEdtExtent.Text = "";
                }
            }
            else
            {
                _mSurfacePrepMethodBO = referenceCodeCheck.CheckStepExtentInArray(_mSurfacePrepMethodBO, _mEdtExtent.Text, Extent);
            }
            // Runs on every text change, including changes made in code, so any setup that must
            // keep the old flag has to restore it afterwards.
            _mBaseController.UpdateHasChanged(true);
        }
        private void SetInspectionDate()
        {
            // An existing date is kept; only a missing one is set to now and stored.
            DateTime date = DateTime.Now;
            if (_mSurfacePrepMethodBO.InspectionDate.HasValue)
            {
                date = _mSurfacePrepMethodBO.InspectionDate.Value;
            }
            else
            {
                _mSurfacePrepMethodBO.InspectionDate = date;
            }
            _mTxtInspectionDateTime.Text = date.ToString(ResourceConstants.DateFormat);

        }
        public void ShowError(object obj)
        {
            // Shows the error dialog on the UI thread through RunOnUiThread.
            _mActivity.RunOnUiThread(() =>
            {
                DialogViews dialogViews = new DialogViews(_mActivity);
                dialogViews.ShowError(obj.ToString(), false);
            });
        }

        /// <summary>
        /// The remaining IUpdateScreen members do nothing in this row.
        /// </summary>
        public void PopulateData(object obj)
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
    }
}
