/*
 * Shows and edits the extent of a surface-preparation step in an inspection record. An
 * autocomplete field accepts either a listed reference value or a typed percentage. While the row
 * is resumed, each edit is normalized, written back to the record's StepExtentInfo, and used to
 * refresh the calculated area. OnCreateView loads the reference list and the step before it
 * inflates the layout and wires the views. When the record has more than one position, a dialog
 * gives each position its own field; Save writes the values back per position and then copies the
 * first active position's values to the step. A percent label is placed just after the typed text
 * by measuring the text's width.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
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
using Sitemaster.Controllers;
using Sitemaster.Controllers.Sync;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Droid.Utils;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

#endregion

namespace Sitemaster.Droid.UI.Row
{
    [Register("sitemaster.droid.UI.Row.RowMethosAndExtents")]
    public class RowMethosAndExtents :
    BaseRow,
    IUpdateScreen,
    ITextWatcher
    {
        /// <summary>
        /// Used as the default text when the step has no extent, and as the upper limit that typed
        /// percentages are cut back under.
        /// </summary>
        private const int FullExtent = 100;
        private Activity activity;
        private View view;
        private BaseController baseController;
        private InspectionRecordBO sM_IR_InspectionRecords;
        private SPDL sPDL;
        private StepExtentBO FWCStep;
        private TextView StepName;
        private ImageView infoimage;
        private CheckBox chkbxCopyToAll;
        private ExtentAndDispersionController FWCExtent;
        private LinearLayout layoutmultiPositionMandE;
        private LinearLayout rowfwcmethodandextentlayout;
        private AutoCompleteTextView AutoSelectExtent;
        private TextView txtCalculatedArea;
        private Button multiPosSaveBtn;
        private ImageButton multizoneedit;
        private ImageButton _mImgBtnDropDownExt;

        private List<string> ExtentString = new List<string>();
        /// <summary>
        /// One field per position in the multi-position dialog. The list index, the field's Tag and
        /// the MultiPositionList index all match, and the list is rebuilt each time the dialog
        /// opens.
        /// </summary>
        private List<AutoCompleteTextView> autoCompleteList = new List<AutoCompleteTextView>();
        /// <summary>
        /// Percent labels in the same order as autoCompleteList, so a field's Tag also indexes its
        /// label.
        /// </summary>
        private List<TextView> _mLstPercentTxt = new List<TextView>();
        /// <summary>
        /// Index of the last non-empty dialog field, set by SetCopyToAllEnabled_Disabled. It is the
        /// source that copy-to-all reads; it stays -1 until a filled field is found.
        /// </summary>
        private int selectedAutoTextTag = -1;
        private TextView txtModuloUnit;
        private ReferenceCodeCheck referenceCodeCheck;

        private List<SM_SYS_ReferenceCodes> Extent;
        /// <summary>
        /// The step being edited. PrepareData takes it from the record, and OnTextChanged replaces
        /// it with the result of CheckStepExtentInArray.
        /// </summary>
        private StepExtentBO SM_IR_Step;
        private StepExtentBO SM_IR_StepNest;
        private bool _mIsExtentEditing = false;
        private SpinnerAdaptor _mScaleAdapter;
        private AlertDialog alert;
        /// <summary>
        /// True only between OnResume and OnPause. OnTextChanged ignores edits while it is false,
        /// so the text set during view setup does not write to the record.
        /// </summary>
        private bool isResumeCalled = false;

        public RowMethosAndExtents() { }

        /// <summary>
        /// Takes the record from the controller here. OnCreateView reads it again so that each new
        /// view uses the controller's current record.
        /// </summary>
        public RowMethosAndExtents(Activity _activity, BaseController baseController)
        {
            activity = _activity;
            this.baseController = baseController;
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            SM_IR_StepNest = new StepExtentBO();
            referenceCodeCheck = new ReferenceCodeCheck();
            sPDL = new SPDL();
        }

        public override View GetView()
        {
            return view;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
           
            base.OnCreate(savedInstanceState);
            
        }

        public override View
        OnCreateView(LayoutInflater inflater, ViewGroup container,
                     Bundle savedInstanceState)
        {
            // The data must be prepared before FindViews and SetEventHandler, because those read
            // Extent, SM_IR_Step and the record.
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            PrepareData();
            view = null;
            AutoSelectExtent = null;
            // The layout is inflated without a parent, and the result is kept both as the returned
            // view and as CurrentView.
            view = activity.LayoutInflater.Inflate(Resource.Layout.rowmethodandextent, null);
            FindViews();
            SetEventHandler();
            AutoSelectExtent.FocusChange += AutoSelectExtent_FocusChange;
            // Any property change on the step marks the controller as changed. Each view creation
            // subscribes on the step that PrepareData has just produced.
            this.SM_IR_Step.PropertyChanged += SM_IR_Step_PropertyChanged;
            this.CurrentView = view;
            return view;
        }
        private void SetEventHandler()
        {
            // The same reference list also feeds the drop-down popup and the text matching in
            // SaveActualExtent.
            _mScaleAdapter = new SpinnerAdaptor(Extent, activity);
            AutoSelectExtent.Adapter = _mScaleAdapter;

            // Registers this row as the text watcher, so OnTextChanged runs on every edit of the
            // main field.
            this.AutoSelectExtent.AddTextChangedListener(this);
        }

        public override void OnResume()
        {
            base.OnResume();
            // The changed flag is read before the field is filled and written back afterwards.
            // Filling the field fires OnTextChanged, and that can set the flag through
            // PropertyChanged, so restoring it keeps the value captured before the refill.
            var hasChanged = baseController.GetHasChangedFromBaseController();
            // The flag is set before UpdateExtent so that the refill also goes through
            // OnTextChanged's normalization and store steps.
            isResumeCalled = true;
            UpdateExtent(AutoSelectExtent);
            baseController.UpdateHasChanged(hasChanged);
        }

        /// <summary>
        /// Picks the text in this order: the reference value for ActualExtent, then OtherExtent as
        /// a number, then empty when IsActualExtentNullOrEmpty is set, and otherwise "100". The
        /// last line always updates the main field's percent label, even when txt is a dialog
        /// field.
        /// </summary>
        private void UpdateExtent(AutoCompleteTextView txt)
        {
            if (SM_IR_Step.ActualExtent.HasValue)
            {
                var value = baseController.GetReferenceCodeModel(SM_IR_Step.ActualExtent.Value);
                txt.Text = value.Value;
            }
            else if (SM_IR_Step.OtherExtent.HasValue)
            {
                // SetText with filter false fills the field without filtering the suggestion list;
                // the ActualExtent branch assigns Text directly.
                txt.SetText(SM_IR_Step.OtherExtent.ToString(), false);
            }
            else if (SM_IR_Step.IsActualExtentNullOrEmpty)
            {
                txt.SetText(string.Empty, false);
            }
            else
            {
                txt.SetText(FullExtent.ToString(), false);
            }
            txt.FilterTouchesWhenObscured = true;
            SetModuloVisible(AutoSelectExtent, this.txtModuloUnit);
        }

        private void PrepareData()
        {
            // The controller gets this row as its screen callback, and it supplies the reference
            // codes that make up the extent choices.
            FWCExtent = new ExtentAndDispersionController(this);
            Extent = FWCExtent.GetExtentReferenceList();
            // Only the first entry of StepExtentInfo is edited. An empty or null list starts a
            // fresh step, which OnTextChanged later stores as the single entry.
            if (sM_IR_InspectionRecords.StepExtentInfo != null && sM_IR_InspectionRecords.StepExtentInfo.Count > 0)
            {
                SM_IR_Step = sM_IR_InspectionRecords.StepExtentInfo[0];
            }
            else
            {
                SM_IR_Step = new StepExtentBO();
            }
        }

        /// <summary>
        /// Only an FWCController is flagged; any other controller type gets no change mark from
        /// here.
        /// </summary>
        private void SM_IR_Step_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var fwcController = baseController as FWCController;
            if (fwcController != null ) {
                fwcController.hasChanged = true;
            }

        }

        private void FindViews()
        {


            multizoneedit = view.FindViewById<ImageButton>(Resource.Id.multizoneedit);
            AutoSelectExtent = view.FindViewById<AutoCompleteTextView>(Resource.Id.txtActualExtent);
            _mImgBtnDropDownExt = view.FindViewById<ImageButton>(Resource.Id.imgbtnDropDownExt);
            infoimage = view.FindViewById<ImageView>(Resource.Id.infoimage);
            txtCalculatedArea = view.FindViewById<TextView>(Resource.Id.txtCalculatedArea);
            StepName = view.FindViewById<TextView>(Resource.Id.stepname);
            rowfwcmethodandextentlayout = view.FindViewById<LinearLayout>(Resource.Id.rowfwcmethodandextentlayout);
            txtModuloUnit = view.FindViewById<TextView>(Resource.Id.txtmoduloUnit);
            // Needs SSISystemPositionId to have a value, because .Value is read directly.
            // FirstOrDefault can give null, and then StepName is set to null and the info popup
            // shows no step data.
            FWCStep = sPDL.GetSiteSpecDataForSurfacePrep(sM_IR_InspectionRecords.ProjectId, sM_IR_InspectionRecords.SSISystemPositionId.Value, 0, true).FirstOrDefault();

            var FWCMethod = FWCStep?.Method;
            StepName.Text = FWCMethod;
            rowfwcmethodandextentlayout.Click += (sender, e) => {
                CloseSoftInputKeyBoard(activity);
            };
            infoimage.Click += (object a, EventArgs b) => {
                popupbuttonClick();
            };

            // The multi-position editor is offered only for two or more positions. Its click
            // handler is attached only in that case.
            if((sM_IR_InspectionRecords.MultiPositionList!=null) && sM_IR_InspectionRecords.MultiPositionList.Count>1)
            {
                
                multizoneedit.Enabled = true;
                multizoneedit.Visibility = ViewStates.Visible;
                multizoneedit.Click += (object a, EventArgs b) => {
                    SelectExtent();
                    CloseSoftInputKeyBoard(activity);
                };
            }
            else {
                multizoneedit.Enabled = false;
                multizoneedit.Visibility = ViewStates.Gone;  
            }
            _mImgBtnDropDownExt.Click += OnClickDropDownBtn;
        }
        /// <summary>
        /// Closes the keyboard and clears focus before anchoring the reference-code popup to the
        /// main field.
        /// </summary>
        private void OnClickDropDownBtn(object sender, EventArgs e)
        {
            CloseSoftInputKeyBoard(activity);
            AutoSelectExtent.ClearFocus();
            CustomePopupMenuView customePopupMenu = new CustomePopupMenuView(AutoSelectExtent, Extent, activity);
            customePopupMenu.DisplayPopupMenu();
        }
        /// <summary>
        /// Builds the info popup from FWCStep. The notes get the first optional free text appended
        /// on a new line. The requirements block appears when either requirement list has entries,
        /// and it shows the first optional requirement followed by the first recommendation.
        /// </summary>
        private void popupbuttonClick()
        {

            CloseSoftInputKeyBoard(activity);
           
            View appearanceView = LayoutInflater.From(activity).Inflate(Resource.Layout.popupinclude, null);

            TextView tv_fwcMethodStepName = appearanceView.FindViewById<TextView>(Resource.Id.tv_fwcMethodStepName);
            TextView stepnotes = appearanceView.FindViewById<TextView>(Resource.Id.stepnotes);
            TextView requirements = appearanceView.FindViewById<TextView>(Resource.Id.requirements);
            LinearLayout layoutRequirements = appearanceView.FindViewById<LinearLayout>(Resource.Id.layoutRequirements);

            stepnotes.Visibility = ViewStates.Visible;
            tv_fwcMethodStepName.Text = Utility.GetLocalizedString(activity.BaseContext, "Requirements");

            if (FWCStep is not null)
            {
               string notes = FWCStep.Notes;
                if (FWCStep.OptionalFreeText != null && FWCStep.OptionalFreeText.Count > 0)
                {
                   notes +="\n" + FWCStep.OptionalFreeText.FirstOrDefault();
               }
                stepnotes.Text = notes;
                if (FWCStep.OptionalRequirements?.Count > 0 || FWCStep.RecomFreeText?.Count > 0)
                {
                    layoutRequirements.Visibility = ViewStates.Visible;
                }
                if (FWCStep.OptionalRequirements?.Count > 0)
                {
                    requirements.Text = FWCStep.OptionalRequirements.FirstOrDefault() + "\n";
                }
                if (FWCStep.RecomFreeText?.Count > 0 )
                {
                    requirements.Text += FWCStep.RecomFreeText.FirstOrDefault();
                }
            }

            PopupWindow window = new PopupWindow(appearanceView, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, true)
            {
                OutsideTouchable = true,
                Focusable = true,
            };

            Button BtnClose = appearanceView.FindViewById<Button>(Resource.Id.btnClose);

            BtnClose.Click += (object a, EventArgs b) => {
                window.Dismiss();
            };
            int[] location = new int[2];
            infoimage.GetLocationOnScreen(location);
            int x = location[0];
            int y = location[1];
             // Shown at the left screen edge, at the info icon's vertical screen position.
             window.ShowAtLocation(infoimage, GravityFlags.NoGravity, 0, y);

        }
        /// <summary>
        /// Creates and shows a dialog with a transparent window background around the given view.
        /// It returns the dialog so the caller can size it and dismiss it later.
        /// </summary>
        private AlertDialog ShowAttendeesDialog(View view1)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(activity);
            builder.SetView(view1);
            AlertDialog dialog = builder.Create();
            dialog.Window.SetBackgroundDrawableResource(Resource.Color.colorTransparent);
            dialog.Show();
            return dialog;
        }

        /// <summary>
        /// Opens the per-position dialog, sized to the screen minus margins; for example, a
        /// 1080x1920 display gives 1030x1620 px. Save stays disabled until a field's text changes.
        /// </summary>
        private void SelectExtent()
        {

            View view = LayoutInflater.From(activity).Inflate(Resource.Layout.multiPostionMandE, null);
            alert = ShowAttendeesDialog(view);
            DisplayMetrics displayMetrics = Resources.DisplayMetrics;
            int width = displayMetrics.WidthPixels - 50;
            int height = displayMetrics.HeightPixels - 300;
            alert.Window.SetLayout(width, height);
            var btndismiss = view.FindViewById<Button>(Resource.Id.btndismiss);
            multiPosSaveBtn = view.FindViewById<Button>(Resource.Id.multiPosSaveBtn);
            multiPosSaveBtn.Enabled = false;
            chkbxCopyToAll = view.FindViewById<CheckBox>(Resource.Id.chkbxCopyToAll);
            layoutmultiPositionMandE = view.FindViewById<LinearLayout>(Resource.Id.layoutmultiPositionMandE);
            view.Touch += (a, b) => {
                CloseSoftInputKeyBoard(activity);
            };

            // Both lists are cleared so indexes line up with this dialog's new rows only.
            autoCompleteList.Clear();
            _mLstPercentTxt.Clear();
            for (int i = 0; i < sM_IR_InspectionRecords.MultiPositionList.Count; i++)
            {
                View view1 = LayoutInflater.From(activity).Inflate(Resource.Layout.rowmultiPositionMandE, null);
                var extentautoselecttxt = view1.FindViewById<AutoCompleteTextView>(Resource.Id.txtActualExtent);
                var extentName = view1.FindViewById<TextView>(Resource.Id.extentName);
                var multizoneedit = view1.FindViewById<ImageView>(Resource.Id.multizoneedit);
                var multiPostxtModuloUnit = view1.FindViewById<TextView>(Resource.Id.txtmoduloUnit);
                extentName.Text = sM_IR_InspectionRecords.MultiPositionList[i].PositionName;
                extentautoselecttxt.Tag = i;
                multiPostxtModuloUnit.Tag = i;

                autoCompleteList.Add(extentautoselecttxt);
                _mLstPercentTxt.Add(multiPostxtModuloUnit);

                InputMethodManager imm = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                if (imm != null)
                {
                    imm.ShowSoftInput(extentautoselecttxt, ShowFlags.Forced);
                }

                // Position 0 takes the step's own values through UpdateExtent, not its list entry.
                // The other positions prefer OtherExtent, then the reference value for Extent, and
                // otherwise show empty text.
                if (i == 0)
                {
                    UpdateExtent(extentautoselecttxt);
                }
                else if (!sM_IR_InspectionRecords.MultiPositionList[i].OtherExtent.HasValue)
                {
                    if (sM_IR_InspectionRecords.MultiPositionList[i].Extent.HasValue)
                    {
                        extentautoselecttxt.Text = baseController.GetReferenceCodeModel((long)sM_IR_InspectionRecords.MultiPositionList[i].Extent).Value;
                    }
                    else
                    {
                        extentautoselecttxt.Text = "";

                    }
                }
                else {

                    extentautoselecttxt.Text = sM_IR_InspectionRecords.MultiPositionList[i].OtherExtent.ToString();
                }
                SetModuloVisible(extentautoselecttxt, multiPostxtModuloUnit);
                // Handlers are attached only after the initial text is set, so filling the rows
                // does not enable Save.
                extentautoselecttxt.FocusChange += MultiPositionExtent_FocusChange;
                extentautoselecttxt.TextChanged += MultiPositionExtent_TextChanged;
                // The edit icon carries its field in Tag so that MultiPositionExtent_Click can
                // anchor the popup to the right row.
                multizoneedit.Tag = extentautoselecttxt;
                multizoneedit.Click += MultiPositionExtent_Click;

                layoutmultiPositionMandE.AddView(view1);

            }

            // The checkbox state is set before CheckedChange is subscribed, so resetting it to
            // unchecked here runs no copy.
            SetCopyToAllEnabled_Disabled();
            chkbxCopyToAll.CheckedChange += ChkbxCopyToAll_CheckedChange;
            multiPosSaveBtn.Click += OnClickOfSave;
            btndismiss.Click += (object a, EventArgs b) => {
                DismissAlert();
            };
        }

        private void DismissAlert()
        {
            if (alert != null && alert.IsShowing)
            {
                alert.Dismiss();
            }
        }

        /// <summary>
        /// Checks every field first. An empty field, or text that is neither a listed reference
        /// value nor a decimal, shows one error and stops the save with nothing written.
        /// </summary>
        private void OnClickOfSave(object sender, EventArgs e)
        {
            bool isEmpty = false;
            for (int i = 0; i < autoCompleteList.Count; i++)
            {
                if (autoCompleteList[i].Text.Length == 0 || (!SaveActualExtent(autoCompleteList[i].Text).HasValue && !decimal.TryParse(autoCompleteList[i].Text, out _)))
                {
                    isEmpty = true;
                    DialogViews dialogViews = new DialogViews(activity);
                    dialogViews.ShowError(Utility.GetLocalizedString(activity.BaseContext, "Value"), false);
                    break;
                }
            }
          
            if (!isEmpty)
            {
                for (int i = 0; i < autoCompleteList.Count; i++)
                {

                    // Text that matches a listed reference value is saved as Extent and clears
                    // OtherExtent. Anything else is parsed as a percentage into OtherExtent. Text
                    // that is not a number is stopped by the check above.
                    long? actualExtent = SaveActualExtent(autoCompleteList[i].Text);
                    if (actualExtent.HasValue)
                    {
                        sM_IR_InspectionRecords.MultiPositionList[i].Extent = actualExtent;
                        sM_IR_InspectionRecords.MultiPositionList[i].OtherExtent = null;
                    }
                    else
                    {
                        sM_IR_InspectionRecords.MultiPositionList[i].OtherExtent = Decimal.Parse(autoCompleteList[i].Text);
                        sM_IR_InspectionRecords.MultiPositionList[i].Extent = null;
                    }
                }
                DismissAlert();
                // The step takes Extent and OtherExtent from the first active position; both
                // queries use the same filter and order, so they read the same position. With no
                // active position, both become null and the field falls to the empty or "100"
                // case.
                SM_IR_Step.ActualExtent = sM_IR_InspectionRecords.MultiPositionList.Where(x => x.IsActive == true).Select(x => x.Extent).FirstOrDefault();
                SM_IR_Step.OtherExtent = sM_IR_InspectionRecords.MultiPositionList.Where(x => x.IsActive == true).Select(x => x.OtherExtent).FirstOrDefault();
                // Refreshing the main field fires OnTextChanged, which stores the step in
                // StepExtentInfo again while the row is resumed.
                UpdateExtent(AutoSelectExtent);
            }
        }

        private void MultiPositionExtent_Click(object sender, EventArgs e)
        {
            AutoCompleteTextView extentautoselecttxt = (sender as ImageView).Tag as AutoCompleteTextView;
            CloseSoftInputKeyBoard(activity);
            CustomePopupMenuView customePopupMenu = new CustomePopupMenuView(extentautoselecttxt, Extent, activity);
            customePopupMenu.DisplayPopupMenu();
        }

        /// <summary>
        /// Only a lookup: trimmed text that exactly equals a reference Value gives that code's
        /// ReferenceCodeId, and the first match wins. Empty or unmatched text gives null.
        /// </summary>
        private long? SaveActualExtent(string value) {

            if (value.Length > 0)
            {
                for (int i = 0; i < Extent.Count; i++)
                {
                    if (Extent[i].Value == value.Trim())
                    {
                        return Extent[i].ReferenceCodeId;
                    }
                }
            }
            return null;
        }

        private void MultiPositionExtent_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Any edit in a row enables Save, including edits made by the normalization below.
            multiPosSaveBtn.Enabled = true;
            var extentautoselecttxt = sender as AutoCompleteTextView;
            if (extentautoselecttxt.Text != "")
            {
                // Text that does not parse leaves input at 0.
                decimal.TryParse(extentautoselecttxt.Text, out decimal input);
                // Above 100, exactly 1000 becomes "100" and anything else keeps its first two
                // characters; for example, "150" becomes "15" and "100.5" becomes "10". Setting
                // Text fires this handler again on the shortened value.
                if (input > FullExtent)
                {
                    if (input == 1000)
                    {
                        extentautoselecttxt.Text = "100";
                    }
                    else
                    {
                        extentautoselecttxt.Text = input.ToString().Substring(0, 2);
                    }
                }
                else if (!string.IsNullOrEmpty(extentautoselecttxt.Text) && !extentautoselecttxt.Text.Contains(".") && extentautoselecttxt.Text.Length >= 2)
                {
                    if (input == 0)
                    {
                        extentautoselecttxt.Text = "0";
                    }
                }
                else
                {
                    string mertitValue = extentautoselecttxt.Text;
                    // Drops the second decimal digit, so "12.34" becomes "12.3"; only "0.05" may
                    // keep two decimals.
                    if (mertitValue.Contains(".") && mertitValue.Trim() != "0.05" && mertitValue.Substring(mertitValue.IndexOf(".", StringComparison.CurrentCulture) + 1).Length == 2)
                    {
                        mertitValue = mertitValue.Substring(0, mertitValue.Length - 1);
                        extentautoselecttxt.Text = mertitValue;
                    }
                }
                // Moves the cursor to the end, since assigning Text resets it.
                extentautoselecttxt.SetSelection(extentautoselecttxt.Text.Length);
            }
            SetCopyToAllEnabled_Disabled();
        }

        private void MultiPositionExtent_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            var extentautoselecttxt = sender as AutoCompleteTextView;
            // The label is hidden while the field has focus or is empty; otherwise it is placed
            // after the text.
            if (extentautoselecttxt.HasFocus || extentautoselecttxt.Text.Length == 0)
            {
                _mLstPercentTxt[(int)extentautoselecttxt.Tag].Visibility = ViewStates.Gone;
            }
            else

            {
                SetModuloVisible(extentautoselecttxt, _mLstPercentTxt[(int)extentautoselecttxt.Tag]);
            }
        }

        /// <summary>
        /// Enables copy-to-all only when exactly one field has text. For example, with fields "",
        /// "40" and "", the count is 1, the source index is 1, and the box is enabled. It always
        /// resets the box to unchecked.
        /// </summary>
        private void SetCopyToAllEnabled_Disabled()
        {
            int checkEmptyCount = 0;
            for (int i = 0; i < autoCompleteList.Count; i++)
            {
                if (autoCompleteList[i].Text.Length > 0)
                {
                    selectedAutoTextTag = i;
                    checkEmptyCount++;
                }
            }

            chkbxCopyToAll.Enabled = false;
            if (checkEmptyCount == 1)
            {
                chkbxCopyToAll.Enabled = true;
            }
            chkbxCopyToAll.Checked = false;
        }

        private void ChkbxCopyToAll_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (e.IsChecked)
            {
                // Each assignment fires MultiPositionExtent_TextChanged, which recounts the filled
                // fields and unchecks the box. The two lines after the loop leave it checked and
                // disabled.
                for (int i = 0; i < autoCompleteList.Count; i++)
                {
                    autoCompleteList[i].Text = autoCompleteList[selectedAutoTextTag].Text;
                }
                checkBox.Enabled = false;
                checkBox.Checked = true;
            }
        }
        public void AfterTextChanged(IEditable s)
        {
          
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        /// <summary>
        /// Repositions the percent label on every edit. The normalizing and storing steps run only
        /// while the row is resumed.
        /// </summary>
        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            SetModuloVisible(AutoSelectExtent, this.txtModuloUnit);
            if (isResumeCalled)
            {
                if (AutoSelectExtent.Text != "")
                {
                    try
                    {
                        // More than one dot drops the last character, so "1.2." becomes "1.2".
                        int decimalCount = AutoSelectExtent.Text.Split('.').Length - 1;
                        if (decimalCount > 1)
                        {
                            AutoSelectExtent.Text = AutoSelectExtent.Text.Substring(0, AutoSelectExtent.Text.Length - 1);
                        }

                        if (AutoSelectExtent.Text != ".")
                        {
                            // Whole numbers of three or more digits, other than "100", lose their
                            // last digit; for example, "123" becomes "12".
                            if (decimalCount == 0 && AutoSelectExtent.Text.Length >= 3)
                            {
                                if (AutoSelectExtent.Text != FullExtent + "")
                                {
                                    AutoSelectExtent.Text =
                                        AutoSelectExtent.Text.Substring(0, AutoSelectExtent.Text.Length - 1);
                                    AutoSelectExtent.SetSelection(AutoSelectExtent.Text.Length);
                                }
                            }

                            // Parses the text that was passed in. Text that Float.ParseFloat
                            // rejects lands in the catch, which empties the field.
                            float input = Java.Lang.Float.ParseFloat(s.ToString());
                            if (input > 100)
                            {
                                // Above 100, exactly 1000 keeps "100" and other values keep their
                                // first two characters.
                                if (input.Equals(1000))
                                {
                                    AutoSelectExtent.Text = input.ToString().Substring(0, 3);
                                }
                                else
                                {
                                    AutoSelectExtent.Text = input.ToString().Substring(0, 2);
                                }
                                AutoSelectExtent.SetSelection(AutoSelectExtent.Text.Length);
                            }
                            else if (input.Equals(FullExtent))
                            {
                                AutoSelectExtent.SetSelection(AutoSelectExtent.Text.Length);
                            }
                            else
                            {
                                // Same rule as in the dialog: two decimals are cut to one, except
                                // for "0.05".
                                string mertitValue = AutoSelectExtent.Text;
                                if (mertitValue.Contains(".") && mertitValue.Trim() != "0.05" && mertitValue.Substring(mertitValue.IndexOf(".", StringComparison.CurrentCulture) + 1).Length == 2)
                                {
                                    mertitValue = mertitValue.Substring(0, mertitValue.Length - 1);
                                    AutoSelectExtent.Text = mertitValue;
                                    AutoSelectExtent.SetSelection(mertitValue.Length);
                                }
                            }

                            // The text is matched against the reference list to update the step. A
                            // non-null result becomes the only entry of StepExtentInfo; null
                            // leaves the record's list as it was.
                            SM_IR_Step = referenceCodeCheck.CheckStepExtentInArray(SM_IR_Step, AutoSelectExtent.Text, Extent);
                            List<StepExtentBO> step = new List<StepExtentBO>();
                            if (SM_IR_Step != null)
                            {
                                step.Add(SM_IR_Step);
                                sM_IR_InspectionRecords.StepExtentInfo = step;
                            }
                            if (txtCalculatedArea != null)
                            {
                                // The area is recomputed from the normalized text.
                                txtCalculatedArea.Text = baseController.CalculateActualArea(AutoSelectExtent.Text, sM_IR_InspectionRecords);
                            }
                            AutoSelectExtent.SetSelection(AutoSelectExtent.Text.Length);
                        }
                    }
                    catch
                    {

                        AutoSelectExtent.Text = "";
                    }
                }

                // With the editing flag false, the step is checked and stored again, and this is
                // the path that also runs when the field is empty. The adapter is then updated
                // with an empty list and the current text.
                if (_mIsExtentEditing)
                {
                    _mScaleAdapter.UpdateReferneceData(Extent, AutoSelectExtent.Text);
                }
                else
                {
                    SM_IR_Step = referenceCodeCheck.CheckStepExtentInArray(SM_IR_Step, AutoSelectExtent.Text, Extent);
                    List<StepExtentBO> step = new List<StepExtentBO>();
                    if (SM_IR_Step != null)
                    {
                        step.Add(SM_IR_Step);
                        sM_IR_InspectionRecords.StepExtentInfo = step;
                    }
                    _mScaleAdapter.UpdateReferneceData(new List<SM_SYS_ReferenceCodes>(), AutoSelectExtent.Text);
                }
            }
        }
        /// <summary>
        /// The label is hidden while typing and placed back after the text when focus leaves.
        /// </summary>
        private void AutoSelectExtent_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                txtModuloUnit.Visibility = ViewStates.Gone;
            }
            else
            {
                SetModuloVisible(AutoSelectExtent, this.txtModuloUnit);

            }
        }
        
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
        /// Measures the field's text with the label's paint and sets a left margin of that width
        /// plus 20 px; for example, text 36 px wide gives a 56 px margin. New RelativeLayout
        /// parameters replace the label's existing ones.
        /// </summary>
        private void SetTextViewPosition(EditText edtCurrent, TextView txtCurrent)
        {
            Rect bounds = new Rect();
            txtCurrent.Paint.GetTextBounds(edtCurrent.Text, 0, edtCurrent.Text.Length, bounds);
            int padding_in_px = bounds.Width() + 20;

            RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            lp.SetMargins(padding_in_px, 0, 0, 0);
            txtCurrent.LayoutParameters = lp;
        }

        public override void OnPause()
        {
            base.OnPause();
            // Cleared so that text changes made while the row is not resumed do not write to the
            // record.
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
    }
}
