/*
 * Builds one zone's collapsible section of additional-operation checkboxes, plus a free-text box
 * for the "other" operation, inside a multi-zone adapter. The constructor loads the reference
 * operation list, inflates the header layout, wires events and ticks each box whose operation
 * already exists on that zone's MultiPositionBO. A static list of flags shared by all zone rows
 * records which zones have "other" ticked with no text. After each checkbox or text change, those
 * flags decide whether the shared popup Save button in RowAdditionalOperationCarried is enabled.
 * Changes are also reported to the adapter so it can update its copy-all checkbox.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Android.Resource;

namespace Sitemaster.Droid.UI.Row
{
    /// <summary>
    /// One instance per zone, which the constructor picks by the index into the zone list; GetView
    /// hands the inflated header layout to the adapter.
    /// </summary>
    [Activity(Label = "RowMultiZoneCoatingDefectObserved")]
    public class RowMultiZoneAdditionalOperationCarried : RowBase, IUpdateScreen
    {
        private ImageView _dropdownIcon;
        private TextView _mtxtGroupHeader;
        private RelativeLayout _relativeLayoutGroupHeader;
        private LinearLayout AdditionalMultizoneview;
        private View additionalOperationHeaderView;
        public EditText othersfreetext;
        public LinearLayout layoutOtherAddiOper;
        private LinearLayout layoutMutiPosOperation;
        private Activity activity;
        /// <summary>
        /// Filled in the order of AdditionalOperationsList, so each box's Tag (its index) maps
        /// straight back to its reference code.
        /// </summary>
        public List<CheckBox> allOperationCheckboxes = new List<CheckBox>();
        private List<MultiPositionBO> _multiPositionBOs;
        private int position;
        private bool isExpanded;
        /// <summary>
        /// True only while the constructor runs, so that setting Checked or Text during setup does
        /// not call back into the adapter or change the save flags.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// ReferenceCodeId of the "other" operation (code ADO05); it stays 0 when that code is not
        /// in the list.
        /// </summary>
        private long otherReferenceCodeId;
        public static bool CheckVal;
        public List<SM_SYS_ReferenceCodes> AdditionalOperationsList;
        private MultiZoneAdditionalOperationCarriedAdapter multiZoneAdditionalOperationCarried;
        /// <summary>
        /// Shared by every zone row: index i is zone i, and true means that zone has "other" ticked
        /// with no text yet. It is sized again whenever its length differs from the zone list.
        /// </summary>
        public static List<bool> isOthersCheckBoxSelected;


        public RowMultiZoneAdditionalOperationCarried() { }
        public RowMultiZoneAdditionalOperationCarried(Activity _activity, List<MultiPositionBO> multiPositionBOs, int _position, MultiZoneAdditionalOperationCarriedAdapter multiZoneAdditionalOperation)
        {
            // Set before anything is built; the constructor's last step clears it to re-enable the
            // change handlers.
            isLoading = true;
            multiZoneAdditionalOperationCarried = multiZoneAdditionalOperation;
            activity = _activity;
            _multiPositionBOs = multiPositionBOs;
            position = _position;
            // Must run before PopulateCheckBox, which needs both the operation list and
            // otherReferenceCodeId.
            FetchAllRequiredData();
            additionalOperationHeaderView = LayoutInflater.From(activity).Inflate(Resource.Layout.layout_additional_operation_header, null);
            // FindViews also sizes the shared flag list, which PopulateCheckBox then indexes by
            // position.
            FindViews();
            PopulateCheckBox();
            SetGroupHeader();
            isLoading = false;
        }

        private void FetchAllRequiredData()
        {
            if (AdditionalOperationsList == null)
            {
                AdditionalOperationsList = new List<SM_SYS_ReferenceCodes>();
            }
            // SingleOrDefault below throws if the list has two entries with the ADO05 code.
            AdditionalOperationsList = DataBase.RCDL.GetReferenceSortList(DataBase.RCDL.ADDITIONAL_OPN_DC);

            otherReferenceCodeId = AdditionalOperationsList.Where(additionalOp => additionalOp.ReferenceCode == "ADO05")
                                              .Select(additionalOp => additionalOp.ReferenceCodeId).SingleOrDefault();
        }
        private void FindViews()
        {
            _dropdownIcon = additionalOperationHeaderView.FindViewById<ImageView>(Resource.Id.imgGroupIcon);
            _mtxtGroupHeader = additionalOperationHeaderView.FindViewById<TextView>(Resource.Id.txtVwGroupHeader);
            _relativeLayoutGroupHeader = additionalOperationHeaderView.FindViewById<RelativeLayout>(Resource.Id.RlGroupHeader);
            AdditionalMultizoneview = additionalOperationHeaderView.FindViewById<LinearLayout>(Resource.Id.AdditionalMultizoneview);
            layoutOtherAddiOper = additionalOperationHeaderView.FindViewById<LinearLayout>(Resource.Id.layoutOtherAddiOper);
            othersfreetext = additionalOperationHeaderView.FindViewById<EditText>(Resource.Id.othersfreetext);
            layoutMutiPosOperation = additionalOperationHeaderView.FindViewById<LinearLayout>(Resource.Id.layoutMutiPosOperation);
            // Sets the input type without changing the key listener, so the box takes plain text.
            othersfreetext.SetRawInputType(InputTypes.ClassText);
            // Rows start collapsed, which matches isExpanded starting false.
            layoutMutiPosOperation.Visibility = ViewStates.Gone;

            _relativeLayoutGroupHeader.Click += CollapseAndExpandGroup;
            othersfreetext.TextChanged += Othersfreetext_TextChanged;
            // The first row built for a zone list of a new length fills the list; later rows reuse it.
            if (isOthersCheckBoxSelected == null || isOthersCheckBoxSelected.Count != _multiPositionBOs.Count)
            {
                isOthersCheckBoxSelected = new List<bool>();
                foreach (MultiPositionBO temp in _multiPositionBOs)
                {
                    isOthersCheckBoxSelected.Add(false);
                }
            }
            
           
            additionalOperationHeaderView.Click += (object sender, System.EventArgs e) =>
            {
                HideKeyboarAndClearFocus();
            };
            AdditionalMultizoneview.Click += (object sender, System.EventArgs e) =>
            {
                HideKeyboarAndClearFocus();
            };
        }

        /// <summary>
        /// Tapping the header layout or the checkbox container dismisses the keyboard and takes
        /// focus off the free-text box.
        /// </summary>
        private void HideKeyboarAndClearFocus()
        {
            othersfreetext.ClearFocus();
            InputMethodManager manager = (InputMethodManager)activity.GetSystemService(Activity.InputMethodService);
            if (manager != null)
            {
                manager.HideSoftInputFromWindow(othersfreetext.ApplicationWindowToken, HideSoftInputFlags.NotAlways);
            }
        }

        /// <summary>
        /// Hides the keyboard first, then toggles the section 200 ms later; async void is needed
        /// because this runs as a click handler.
        /// </summary>
        private async void CollapseAndExpandGroup(object sender, EventArgs e)
        {
            if (activity != null && othersfreetext != null)
            {
                InputMethodManager manager = (InputMethodManager)activity.GetSystemService(Activity.InputMethodService);
                if (manager != null)
                {
                    manager.HideSoftInputFromWindow(othersfreetext.ApplicationWindowToken, HideSoftInputFlags.NotAlways);
                }

                await Task.Delay(200);
            }

            if (!isExpanded)
            {
                layoutMutiPosOperation.Visibility = ViewStates.Visible;
                _dropdownIcon.SetBackgroundResource(Resource.Drawable.expandablegrouparrow);
                _relativeLayoutGroupHeader.SetBackgroundResource(Resource.Color.buttonPressed);
                isExpanded = true;
            }
            else
            {
                layoutMutiPosOperation.Visibility = ViewStates.Gone;
                _dropdownIcon.SetBackgroundResource(Resource.Drawable.template_entry_collapsed);
                _relativeLayoutGroupHeader.SetBackgroundResource(Resource.Color.HeaderGray);
                isExpanded = false;
            }
        }

        private void SetGroupHeader()
        {
            _mtxtGroupHeader.Text = _multiPositionBOs[position].PositionName;
        }

        /// <summary>
        /// Rebuilds the checkboxes from scratch and works out this zone's "other" flag. It starts
        /// the flag at false and sets it when the stored operations include "other".
        /// SetOtherFreeText clears it again if the stored text is non-empty.
        /// </summary>
        private void PopulateCheckBox()
        {
            AdditionalMultizoneview.RemoveAllViews();
            allOperationCheckboxes.Clear();
            isOthersCheckBoxSelected[position] = false;
            for (int i = 0; i < AdditionalOperationsList.Count; i++)
            {
                View view = LayoutInflater.From(activity).Inflate(Resource.Layout.layout_additional_operation_checkbox, null);
                CheckBox checkBox = (CheckBox)view;
                LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent,
                                                    LinearLayout.LayoutParams.WrapContent);
                // 20 px top margin separates the stacked checkboxes.
                lp.SetMargins(0, 20, 0, 0);
                checkBox.LayoutParameters = lp;
                checkBox.Tag = i;
                checkBox.Text = AdditionalOperationsList[i].Value;
                // True when the zone already has this operation; an empty match yields false from
                // FirstOrDefault.
                bool isChecked = _multiPositionBOs[position].AdditionalOperations.Where(addOpn => addOpn.OperationId == AdditionalOperationsList[i].ReferenceCodeId).Select(addOpn => true).FirstOrDefault();
                if (isChecked)
                {
                    checkBox.Checked = true;
                }
                allOperationCheckboxes.Add(checkBox);
                // Setting Checked above does not raise Click, so the handler fires only for user
                // taps.
                checkBox.Click += OnClickOfCheckBox;
                AdditionalMultizoneview.AddView(view);

                if (isChecked && AdditionalOperationsList[(int)checkBox.Tag].ReferenceCodeId == otherReferenceCodeId)
                {
                    isOthersCheckBoxSelected[position] = true;
                }
            }
            SetOtherFreeText();
        }

        /// <summary>
        /// Shows the free-text box only when the zone already stores an "other" operation. The
        /// TextChanged this raises is ignored because isLoading is still true.
        /// </summary>
        private void SetOtherFreeText()
        {
            AdditionalOperationsBO additionalOperationsBO = _multiPositionBOs[position].AdditionalOperations.Where(x => x.OperationId == otherReferenceCodeId).FirstOrDefault();
            if (additionalOperationsBO != null)
            {
                layoutOtherAddiOper.Visibility = ViewStates.Visible;
                othersfreetext.Text = additionalOperationsBO.OthersFreeText;
                if (!string.IsNullOrEmpty(additionalOperationsBO.OthersFreeText))
                {
                    isOthersCheckBoxSelected[position] = false;
                }
            }
        }

        /// <summary>
        /// Runs after the user taps a box. Unticking "other" hides and empties its text and clears
        /// the zone's flag. Ticking it sets the flag, because the text box is empty at that point
        /// until the user types. Example: zone 1 ticks "other" and its flag becomes true, so Save
        /// is disabled until text is typed.
        /// </summary>
        private void OnClickOfCheckBox(object sender, EventArgs e)
        {
            if (!isLoading)
            {
                // Skipped during setup so the adapter is not asked to recompute while rows are
                // still being built.
                multiZoneAdditionalOperationCarried.EnableOrDisableCopyAllCheckBox();
            }
            HideKeyboarAndClearFocus();
            CheckBox checkBox = sender as CheckBox;
            if (checkBox.Checked)
            {
                if (AdditionalOperationsList[(int)checkBox.Tag].ReferenceCodeId == otherReferenceCodeId)
                {
                    layoutOtherAddiOper.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                if (AdditionalOperationsList[(int)checkBox.Tag].ReferenceCodeId == otherReferenceCodeId)
                {
                    layoutOtherAddiOper.Visibility = ViewStates.Gone;
                    othersfreetext.Text = "";
                    isOthersCheckBoxSelected[position] = false;
                }
            }

            if (checkBox.Checked)
            {
                if (AdditionalOperationsList[(int)checkBox.Tag].ReferenceCodeId == otherReferenceCodeId && layoutOtherAddiOper.Visibility == ViewStates.Visible)
                {
                    isOthersCheckBoxSelected[position] = true;
                }
                else if (!isOthersCheckBoxSelected.Contains(true))
                {
                    isOthersCheckBoxSelected[position] = false;
                }
            }
            EnableDisableSaveButton();
        }

        /// <summary>
        /// Walks the flags of all zones. The first true disables Save and stops the loop, and each
        /// false before it enables Save. Example: [false, true, false] leaves Save disabled, while
        /// [false, false] leaves it enabled. An empty list leaves the button untouched.
        /// </summary>
        private void EnableDisableSaveButton()
        {
            foreach (bool temp in isOthersCheckBoxSelected)
            {
                if (temp)
                {
                    DisableSaveButton();
                    return;
                }
                else
                    EnableSaveButton();
            }
        }

        /// <summary>
        /// The Save button is a static shared with RowAdditionalOperationCarried and may not exist
        /// yet, hence the null check.
        /// </summary>
        private void DisableSaveButton()
        {
            if (RowAdditionalOperationCarried.additionalPopupSaveButton != null)
            {
                RowAdditionalOperationCarried.additionalPopupSaveButton.Enabled = false;
            }
        }

        /// <summary>
        /// Typing in the free-text box clears this zone's flag, and emptying it sets the flag
        /// again, so Save stays disabled while any zone has "other" ticked with no text.
        /// </summary>
        private void Othersfreetext_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!isLoading)
            {
                multiZoneAdditionalOperationCarried.EnableOrDisableCopyAllCheckBox();

                // Emptying the text through the uncheck path in OnClickOfCheckBox also lands here
                // and briefly sets the flag to true. OnClickOfCheckBox then clears the flag again
                // straight after.
                if (string.IsNullOrEmpty(othersfreetext.Text))
                {
                    isOthersCheckBoxSelected[position] = true;
                }
                else
                {
                    isOthersCheckBoxSelected[position] = false;
                }
                EnableDisableSaveButton();
            }
        }

        private void EnableSaveButton()
        {
            if (RowAdditionalOperationCarried.additionalPopupSaveButton != null)
            {
                RowAdditionalOperationCarried.additionalPopupSaveButton.Enabled = true;
            }
        }

        /// <summary>
        /// Returns the same inflated header view every time; the view is built once in the
        /// constructor.
        /// </summary>
        public override View GetView()
        {
            return additionalOperationHeaderView;
        }

        /// <summary>
        /// Does nothing; this row keeps its state in its views and in the zone objects passed to
        /// the constructor.
        /// </summary>
        public override void UpDateView(BasExpandableAdapter basExpandableAdapter)
        {
        }

        public override void DeleteRowData()
        {
        }

        public override void OnBackBtnClick()
        {
        }

        /// <summary>
        /// The IUpdateScreen callbacks here have empty bodies.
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
    }
}
