/*
 * Builds one collapsible row that lets the user pick observed coating defects for a single
 * position of a multi-position list, and writes the screen's Save button state as the user edits.
 * The constructor fetches reference lists first, then binds views and the spinner, then creates
 * one checkbox per coating defect and pre-checks those already stored on the position. Checking
 * the "CDC16" defect reveals a spinner of further defects, and one spinner entry ("VDI18") also
 * reveals a free-text box. The static isOthersSelected list holds one flag per position, shared by
 * every row; a true flag means that position's extra choice is incomplete. Any true flag disables
 * the static save button on RowCoatingDefectsObserved.
 */
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.ViewPager2.Widget;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.Droid.UI.Row
{
    [Activity(Label = "RowMultiZoneCoatingDefectObserved")]
    public class RowMultiZoneCoatingDefectObserved : RowBase, IUpdateScreen
    {
        #region field

        /// <summary>
        /// Root view inflated from row_multiple_coating_observed; GetView hands it to the caller.
        /// </summary>
        private View currentDefectView;
        private RelativeLayout relativeLayoutCurrent;
        private TextView txtHeader;
        private ImageView imgDropdown;
        private LinearLayout layoutAllCheckboxes;
        public LinearLayout layoutOthers;
        private LinearLayout layoutMultiPosCoating;
        public Spinner spinnerOtherDD;
        public EditText edtOtherFreeText;
        public LinearLayout layoutOtherFreeText;
        /// <summary>
        /// Filled in the same order as _coatingDefectdata, so each box's Tag is its index into that
        /// list.
        /// </summary>
        public List<CheckBox> alldefectCheckboxes = new List<CheckBox>();
        private List<SM_SYS_ReferenceCodes> _coatingDefectdata;
        /// <summary>
        /// Spinner entries: a placeholder with ReferenceCodeId -1 at index 0, then the fetched
        /// references minus the excluded codes.
        /// </summary>
        private List<SM_SYS_ReferenceCodes> otherDefectData;
        private DCIRDL dCIRDL;
        private bool isExpanded;
        /// <summary>
        /// ReferenceCodeId of the "CDC16" coating defect, or 0 if the list lacks it.
        /// </summary>
        private long OtherscodeId;
        private Activity activity;
        /// <summary>
        /// Shared list of positions; this row reads and writes only the entry at index position.
        /// </summary>
        private List<MultiPositionBO> _mListMultiPos;
        /// <summary>
        /// Static and indexed by position, so it is created once by the first row built and reused
        /// by later rows until it is emptied.
        /// </summary>
        public static List<bool> isOthersSelected;
        /// <summary>
        /// True only while the constructor runs, so the checkbox and text handlers skip the adapter
        /// callback during setup.
        /// </summary>
        private bool isLoading;
        private int position;
        public int spinnerSelectPos;
        private MultiZoneCoatingDefectsAdapter multiZoneCoatingDefectsAdapter;
        /// <summary>
        /// Static, so a change in any row counts for the whole screen; each new row resets it to
        /// false at the end of its constructor.
        /// </summary>
        public static bool isDataChanged;
        /// <summary>
        /// ReferenceCodeId of the "VDI18" spinner entry, or 0 if absent.
        /// </summary>
        private long _OtherFreeTextId;

        #endregion

        #region Constructor
        public RowMultiZoneCoatingDefectObserved()
        {
            
        }

       
        /// <summary>
        /// The order of the calls matters: the spinner adapter needs otherDefectData from
        /// FetchRequiredData, and SetCheckBoxValue needs the views and isOthersSelected set up by
        /// FindViewsId.
        /// </summary>
        public RowMultiZoneCoatingDefectObserved(Activity _activity , List<MultiPositionBO> _listMultiPosData,int _position, MultiZoneCoatingDefectsAdapter multiZoneCoatingDefects)
        {
            isLoading = true;
            multiZoneCoatingDefectsAdapter = multiZoneCoatingDefects;
            activity = _activity;
            dCIRDL = new DCIRDL();
            _mListMultiPos = _listMultiPosData;
            position = _position;
            FetchRequiredData();
            currentDefectView = LayoutInflater.From(_activity).Inflate(Droid.Resource.Layout.row_multiple_coating_observed, null);
            FindViewsId();
            PopulateCheckBoxes();
            SetGroupHeader();
            isLoading = false;
            // Pre-checking boxes and showing stored values counts as loading, not as a user
            // change.
            isDataChanged = false;

        }
        #endregion

        #region method
        private void FetchRequiredData()
        {
            _coatingDefectdata = new List<SM_SYS_ReferenceCodes>();
            _coatingDefectdata = RCDL.GetReferenceList(RCDL.COATING_DEFECTS);
            otherDefectData = new List<SM_SYS_ReferenceCodes>();
            // The null-conditional call leaves otherDefectData null if dCIRDL is null, and the
            // block below is then skipped.
            otherDefectData = dCIRDL?.GetReferenceList();
            if (otherDefectData != null)
            {
                for (int i = 0; i < otherDefectData.Count; i++)
                {
                    // Listed codes are removed from the spinner choices.
                    if (otherDefectData[i].ReferenceCode == "VDI14"
                    || otherDefectData[i].ReferenceCode == "SFCN7"
                    || otherDefectData[i].ReferenceCode == "VDAS7"
                    || otherDefectData[i].ReferenceCode == "SFCN1"
                    || otherDefectData[i].ReferenceCode == "SFCN2"
                    || otherDefectData[i].ReferenceCode == "SFCN6"
                    || otherDefectData[i].ReferenceCode == "VDAS8"
                    || otherDefectData[i].ReferenceCode == "DNVD8"
                    || otherDefectData[i].ReferenceCode == "SFCN8")
                    {
                        otherDefectData.RemoveAt(i);
                        // Stepping back after RemoveAt keeps the next element, which has moved
                        // into index i, from being skipped.
                        i--;
                    }
                }
                // Index 0 becomes a placeholder with id -1, which the handlers read as "nothing
                // chosen yet".
                otherDefectData.Insert(0, new SM_SYS_ReferenceCodes
                {
                    Value = activity.GetString(Resource.String.select),
                    ReferenceCodeId = -1
                });

                // FirstOrDefault on the projected long gives 0 when no "VDI18" entry exists.
                _OtherFreeTextId = otherDefectData.Where(referenceData => referenceData.ReferenceCode == "VDI18").Select(referenceData => referenceData.ReferenceCodeId).FirstOrDefault();

            }
            if (_coatingDefectdata != null)
            {
                OtherscodeId = _coatingDefectdata.Where(a => a.ReferenceCode == "CDC16").Select(a => a.ReferenceCodeId).FirstOrDefault();
            }
        }

        private void FindViewsId()
        {
            relativeLayoutCurrent = currentDefectView.FindViewById<RelativeLayout>(Droid.Resource.Id.rlHeader);
            txtHeader = currentDefectView.FindViewById<TextView>(Droid.Resource.Id.tvGrpHeaderName);
            imgDropdown = currentDefectView.FindViewById<ImageView>(Droid.Resource.Id.imgDropDown);
            layoutAllCheckboxes = currentDefectView.FindViewById<LinearLayout>(Droid.Resource.Id.layoutAllCheckBoxes);
            layoutOthers = currentDefectView.FindViewById<LinearLayout>(Droid.Resource.Id.otherSpinnerlayouts);
            spinnerOtherDD = currentDefectView.FindViewById<Spinner>(Droid.Resource.Id.otherSpinnerInputScreen);
            edtOtherFreeText = currentDefectView.FindViewById<EditText>(Droid.Resource.Id.otherFreetextInputScreen);
            layoutOtherFreeText = currentDefectView.FindViewById<LinearLayout>(Droid.Resource.Id.otherFreetextlayouts);
            layoutMultiPosCoating = currentDefectView.FindViewById<LinearLayout>(Droid.Resource.Id.layoutMultiPosCoating);
            // The body starts collapsed; CollapseAndExpandGroup toggles it.
            layoutMultiPosCoating.Visibility = ViewStates.Gone;
            var Adaptor = new SpinnerAdaptor(otherDefectData, activity);
            spinnerOtherDD.Adapter = Adaptor;
            // Only the first row builds the flag list, one false entry per position, so every row
            // indexes the same list.
            if (isOthersSelected == null || isOthersSelected.Count == 0)
            {
                isOthersSelected = new List<bool>();

                foreach (MultiPositionBO multiPosition in _mListMultiPos)
                {
                    isOthersSelected.Add(false);
                }
            }
            edtOtherFreeText.SetRawInputType(InputTypes.ClassText);
            relativeLayoutCurrent.Click += CollapseAndExpandGroup;
            // Handlers are attached after the adapter is set, and SetCheckBoxValue runs later with
            // them already attached.
            spinnerOtherDD.ItemSelected += SpinnerOtherDD_ItemSelected;
            edtOtherFreeText.TextChanged += EdtOtherFreeText_TextChanged;
        }

        private void SetGroupHeader()
        {
            txtHeader.Text = _mListMultiPos[position].PositionName;
        }
        /// <summary>
        /// Rebuilds the checkbox list from scratch, so repeated calls do not duplicate boxes.
        /// </summary>
        private void PopulateCheckBoxes()
        {
            layoutAllCheckboxes.RemoveAllViews();
            alldefectCheckboxes.Clear();
            for (int i = 0; i < _coatingDefectdata.Count; i++)
            {
                View view = LayoutInflater.From(activity).Inflate(Droid.Resource.Layout.row_checkbox, null);
                CheckBox checkBox = (CheckBox)view;
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                // Margins here are raw pixel values, so the 20 top gap is not scaled for screen
                // density.
                layoutParams.SetMargins(0, 20, 0, 0);
                checkBox.LayoutParameters = layoutParams;
                checkBox.Tag = i;
                // Tag is set before this call because SetCheckBoxValue finds the matching defect
                // through it.
                SetCheckBoxValue(checkBox);

                checkBox.Text = _coatingDefectdata[i].Value;
                checkBox.Click += OnCheckBoxClick;
                alldefectCheckboxes.Add(checkBox);
                layoutAllCheckboxes.AddView(view);
            }
        }
        /// <summary>
        /// Checks the box if the position already stores a defect whose DefectId matches the box's
        /// reference; leaves the box unchanged when the position has no stored defects.
        /// </summary>
        private void SetCheckBoxValue(CheckBox checkBox)
        {
            if (_mListMultiPos[position].CoatingDefects != null && _mListMultiPos[position].CoatingDefects.Count > 0)
            {
                CoatingDefectsBO selectedCoatingDefect = _mListMultiPos[position].CoatingDefects.Where(x => x.DefectId == _coatingDefectdata[(int)checkBox.Tag].ReferenceCodeId).FirstOrDefault();
                if (selectedCoatingDefect != null)
                {
                    checkBox.Checked = true;
                    // A stored "CDC16" defect reveals the extra-choice area, marks it pending, and
                    // then lets SetOtherCheckBoxValue clear the flag if the stored choice is
                    // complete.
                    if (selectedCoatingDefect.DefectId == OtherscodeId)
                    {
                        layoutOthers.Visibility = ViewStates.Visible;
                        isOthersSelected[position] = true;
                        SetOtherCheckBoxValue(selectedCoatingDefect);
                    }
                }
                else
                {
                    checkBox.Checked = false;
                }
            }
        }
        /// <summary>
        /// Restores the stored spinner choice and free text, and clears the pending flag when the
        /// stored choice needs nothing more.
        /// </summary>
        private void SetOtherCheckBoxValue(CoatingDefectsBO OtherCoatingDefect)
        {
            if (OtherCoatingDefect.OtherCoatingDefectId != null)
            {
                SM_SYS_ReferenceCodes groupHeader = otherDefectData.Where(x => x.ReferenceCodeId == OtherCoatingDefect.OtherCoatingDefectId).FirstOrDefault();
                // The index into otherDefectData is also the spinner index, because the adapter is
                // built from the same list.
                int pos = otherDefectData.IndexOf(groupHeader);
                spinnerOtherDD.SetSelection(pos);
                spinnerSelectPos = pos;
                if (OtherCoatingDefect.OtherCoatingDefectId == _OtherFreeTextId)
                {
                    layoutOtherFreeText.Visibility = ViewStates.Visible;
                    edtOtherFreeText.Text = OtherCoatingDefect.OthersFreeText;
                    // The free-text choice counts as complete only if text was stored; empty text
                    // leaves the flag true.
                    if (!string.IsNullOrEmpty(OtherCoatingDefect.OthersFreeText))
                        isOthersSelected[position] = false;
                }
                else if (OtherCoatingDefect.OtherCoatingDefectId != null && OtherCoatingDefect.OtherCoatingDefectId != -1)
                    isOthersSelected[position] = false;
            }
        }

        /// <summary>
        /// Each click updates this position's flag and isDataChanged, then recomputes the save
        /// button from all positions' flags.
        /// </summary>
        private void OnCheckBoxClick(object sender, EventArgs e)
        {
            // During setup the adapter is not told about checkbox changes.
            if(!isLoading)
                multiZoneCoatingDefectsAdapter.EnableOrDisableCopyAllCheckBox();
            CheckBox clickedCheckBox = sender as CheckBox;

            if (clickedCheckBox.Checked == true)
            {
                // Tag maps the box back to its reference entry to test whether it is the "CDC16"
                // box.
                if (_coatingDefectdata[(int)clickedCheckBox.Tag].ReferenceCodeId == OtherscodeId)
                {
                    layoutOthers.Visibility = ViewStates.Visible;
                    isOthersSelected[position] = true;
                    isDataChanged = true;
                }
                else
                {
                    if (!isOthersSelected.Contains(true))
                    {
                        isOthersSelected[position] = false;
                    }
                    isDataChanged = true;
                }
            }
            else
            {
                // Unchecking "CDC16" hides and clears its controls and resets the spinner to the
                // placeholder. The reset raises SpinnerOtherDD_ItemSelected, which sets the flag
                // again from what is now visible.
                if (_coatingDefectdata[(int)clickedCheckBox.Tag].ReferenceCodeId == OtherscodeId)
                {
                    layoutOthers.Visibility = ViewStates.Gone;
                    layoutOtherFreeText.Visibility = ViewStates.Gone;
                    edtOtherFreeText.Text = "";
                    spinnerOtherDD.SetSelection(0);
                    isOthersSelected[position] = false;
                    isDataChanged = true;
                }
                else
                {
                    isDataChanged = true;
                }
            }
            EnableDisableSaveButton();
        }

        private void DisableSaveButton()
        {
            if (RowCoatingDefectsObserved.multiPosCoatingDefectSaveButton != null)
            {
                RowCoatingDefectsObserved.multiPosCoatingDefectSaveButton.Enabled = false;
            }
        }

        private void EnableSaveButton()
        {
            if (RowCoatingDefectsObserved.multiPosCoatingDefectSaveButton != null)
            {
                RowCoatingDefectsObserved.multiPosCoatingDefectSaveButton.Enabled = true;
            }
        }
        /// <summary>
        /// async void so it can wait without blocking the UI thread; the keyboard is hidden and
        /// given 200 ms to close before the body is shown or hidden.
        /// </summary>
        private async void CollapseAndExpandGroup(object sender, EventArgs e)
        {
            //Added for  hide softkeyboard and take back focus from Edittext  while tab collpase and opened

            if (activity != null && edtOtherFreeText != null)
            {
                InputMethodManager inputMethodManager = (InputMethodManager)activity.GetSystemService(Android.Content.Context.InputMethodService);
                inputMethodManager?.HideSoftInputFromWindow(edtOtherFreeText.ApplicationWindowToken, HideSoftInputFlags.NotAlways);
                await System.Threading.Tasks.Task.Delay(200);
            }
            if (!isExpanded)
            {
                layoutMultiPosCoating.Visibility = ViewStates.Visible;
                imgDropdown.SetBackgroundResource(Droid.Resource.Drawable.chevron_up);
                relativeLayoutCurrent.SetBackgroundResource(Droid.Resource.Color.primaryColor);
                isExpanded = true;
            }
            else
            {
                layoutMultiPosCoating.Visibility = ViewStates.Gone;
                imgDropdown.SetBackgroundResource(Droid.Resource.Drawable.chevron_down);
                relativeLayoutCurrent.SetBackgroundResource(Droid.Resource.Color.backgroundLightGrey);
                isExpanded = false;
            }
        }

        /// <summary>
        /// Worked case: with the extra area visible, picking the placeholder (-1), or the "VDI18"
        /// entry while the text box is empty, sets the flag true and disables saving. Picking any
        /// other entry clears the flag.
        /// </summary>
        private void SpinnerOtherDD_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            spinnerSelectPos = e.Position;
            if (otherDefectData[e.Position].ReferenceCodeId == _OtherFreeTextId)  
            {
                layoutOtherFreeText.Visibility = ViewStates.Visible;
            }
            else
            {
                layoutOtherFreeText.Visibility = ViewStates.Gone;
                // Leaving the free-text entry clears the text, so hidden text is not kept.
                edtOtherFreeText.Text = "";
            }
            // The flag is set only while the extra area is visible; when it is hidden the flag is
            // always cleared.
            if (layoutOthers.Visibility == ViewStates.Visible && (otherDefectData[e.Position].ReferenceCodeId == -1 || otherDefectData[e.Position].ReferenceCodeId == _OtherFreeTextId))
            {
                if(string.IsNullOrEmpty(edtOtherFreeText.Text))
                    isOthersSelected[position] = true;
                else
                    isOthersSelected[position] = false;
            }
            else
                isOthersSelected[position] = false;
              EnableDisableSaveButton();
            // Compares the new choice with the stored "CDC16" defect, if there is one, to decide
            // whether this is a real change.
            var coatingDefects = _mListMultiPos[position].CoatingDefects?.Where(x => x.DefectId == OtherscodeId)
                                                                       .FirstOrDefault();

            if (coatingDefects != null)
            {
                int position2 = _mListMultiPos[position].CoatingDefects.IndexOf(coatingDefects);
                // A different, non-placeholder choice marks the screen changed. Reselecting the
                // stored choice, or the placeholder, disables saving only if nothing else has
                // changed.
                if (_mListMultiPos[position].CoatingDefects[position2].OtherCoatingDefectId != otherDefectData[e.Position].ReferenceCodeId &&
                    otherDefectData[e.Position].ReferenceCodeId != -1)
                {
                    EnableDisableSaveButton();
                    isDataChanged = true;
                }
                else
                {
                    if (isDataChanged==false)
                        DisableSaveButton();
                }
                    
            }
            else
            {
                EnableDisableSaveButton();
            }
        }

        /// <summary>
        /// Example: flags [false, true, false] disable saving; [false, false] enable it. An empty
        /// list leaves the button untouched. A missing button is skipped by both helpers.
        /// </summary>
        private void EnableDisableSaveButton()
        {
                if(isOthersSelected.Where(a=>a==true).Select(a=>a).Count()>0)
                {
                    DisableSaveButton();
                    return;
                }
                else if (isOthersSelected.Count > 0)
                    EnableSaveButton();

        }
        /// <summary>
        /// While the free-text box is visible, empty text marks this position pending and any text
        /// clears the flag and marks a change. Text changes while the box is hidden leave the flag
        /// as it is.
        /// </summary>
        private void EdtOtherFreeText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (!isLoading)
            {
                multiZoneCoatingDefectsAdapter.EnableOrDisableCopyAllCheckBox();
                if (edtOtherFreeText.Text.Length == 0
                               && layoutOtherFreeText.Visibility == ViewStates.Visible)
                {
                    isOthersSelected[position] = true;
                }
                else if (layoutOtherFreeText.Visibility == ViewStates.Visible)
                {
                    isOthersSelected[position] = false;
                    isDataChanged = true;
                }
                EnableDisableSaveButton();
            }
        }

        #endregion
        #region Interface Method

        /// <summary>
        /// Left empty; this row does nothing when these IUpdateScreen methods are called.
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

        /// <summary>
        /// Returns the view built in the constructor; the parameterless constructor leaves it null.
        /// </summary>
        public override View GetView()
        {
            return currentDefectView;
        }

        /// <summary>
        /// Left empty; this row does nothing on these RowBase calls.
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
    }
}
