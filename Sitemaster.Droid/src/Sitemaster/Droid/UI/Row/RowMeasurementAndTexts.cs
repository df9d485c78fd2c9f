/*
 * Shows one checkbox row per measurement test and keeps the inspection record's MeasurementsInfo
 * and MeasurementFindingsInfo lists in step with what the user checks, picks and types. OnResume
 * loads the reference code lists and rebuilds every row. Each row restores its saved values and
 * then gets a checkbox listener. Checking a test appends a paired entry to both lists, and
 * unchecking removes both entries. Every control in a row carries the row's index, so the shared
 * spinner and text handlers look up the reference code, call GetIndexValue to set cIndex, and
 * write into the entry at cIndex. The controller's change flag is saved before the rebuild and
 * restored after it.
 */
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Sitemaster.Controllers;
using Sitemaster.Controllers.Sync;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Linq;
using System.ComponentModel;
using System.Globalization;

namespace Sitemaster.Droid.UI.Row
{
    /// <summary>
    /// Fragment row for the measurement-and-texts section. It reads and edits the inspection record
    /// held by the supplied BaseController and reports errors through ShowError.
    /// </summary>
    [Activity(Label = "RowMeasurementAndTexts")]
    public class RowMeasurementAndTexts : BaseRow, IUpdateScreen
    {
        /// <summary>
        /// Host activity. It is used to inflate row layouts, get the input-method service, build
        /// spinner adapters and run dialogs on the UI thread.
        /// </summary>
        private Activity activity;
        private BaseController baseController;
        private View view;

        /// <summary>
        /// Inspection record taken from baseController. It is read again in OnCreateView, so a
        /// record swapped on the controller after construction is still picked up.
        /// </summary>
        private InspectionRecordBO sM_IR_InspectionRecords;
        private InputMethodManager inputManager;
        /// <summary>
        /// measurementView holds all inflated test rows. layoutOtherFreetext is the free-text
        /// layout of the "MTST2" row, captured while the rows are built.
        /// </summary>
        private LinearLayout measurementView, layoutOtherFreetext;
        private EditText editOtherFreeText;

        /// <summary>
        /// MeasurementList decides how many rows there are and their order. The three SP lists feed
        /// the spinners and get a "Select" entry at position 0.
        /// </summary>
        private System.Collections.Generic.List<SM_SYS_ReferenceCodes> MeasurementList, SP_SurfaceProfile, SP_DustLevel, SP_SteelEdgeRadius;
        private EditText editText;
        /// <summary>
        /// Shared position into both record lists, written only by GetIndexValue and read by every
        /// handler straight after that call. Being a field, it starts at 0.
        /// </summary>
        private int cIndex;
        /// <summary>
        /// Leaves activity and baseController unset. Only the two-argument constructor supplies
        /// them.
        /// </summary>
        public RowMeasurementAndTexts() { }

        /// <summary>
        /// Stores the host activity and controller and takes the controller's current inspection
        /// record.
        /// </summary>
        public RowMeasurementAndTexts(Activity _activity, BaseController _baseController)
        {
            activity = _activity;
            baseController = _baseController;
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
        }
        /// <summary>
        /// Inflates the row layout without a parent and publishes it as CurrentView for BaseRow.
        /// The view is kept for FindViews, PopulateCheckBox and GetView.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater,
            ViewGroup container,
            Bundle savedInstanceState)
        {
            // Use this to return your custom view for this Fragment
            view = LayoutInflater.From(activity).Inflate(Resource.Layout.row_measurement_and_texts, null);
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            CurrentView = view;
            return view;
        }

        /// <summary>
        /// Any property edit on a measurement or finding marks a SurfacePrepController as changed.
        /// Other controllers are ignored.
        /// </summary>
        void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The as-cast gives null for any other controller type, so those controllers are left
            // untouched.
            if ((baseController as SurfacePrepController) != null)
            {
                (baseController as SurfacePrepController).hasChanged = true;
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Capture the change flag before the rows are rebuilt. Restoring text, checkbox states
            // and spinner selections below fires the change handlers, and line 95 puts the flag
            // back so that only real user edits count as unsaved changes.
            bool temp = baseController.GetHasChangedFromBaseController();
            // The two lists are created only when both are null. If just one is missing, neither
            // is created.
            if (sM_IR_InspectionRecords.MeasurementFindingsInfo == null && sM_IR_InspectionRecords.MeasurementsInfo == null)
            {
                sM_IR_InspectionRecords.MeasurementFindingsInfo = new System.Collections.ObjectModel.ObservableCollection<MeasurementFindingsBO>();
                sM_IR_InspectionRecords.MeasurementsInfo = new System.Collections.Generic.List<MeasurementsBO>();
            }
            if (sM_IR_InspectionRecords.MeasurementFindingsInfo != null)
            {
                // The findings collection, whether existing or just created above, gets the
                // collection-changed handler.
                sM_IR_InspectionRecords.MeasurementFindingsInfo.CollectionChanged += MeasurementFindingsInfo_CollectionChanged;
            }

            // The input-method service is fetched before FindViews, because the click handlers set
            // up there hide the keyboard through it.
            inputManager = (InputMethodManager)activity.GetSystemService(Android.Content.Context.InputMethodService);
            // Order matters here. FindViews assigns measurementView, and PopulateReferenceCodeData
            // fills MeasurementList and the spinner lists. PopulateCheckBox needs both.
            FindViews();
            PopulateReferenceCodeData();
            PopulateCheckBox();

            // Subscribes every existing finding and measurement so that later property edits set
            // the controller's change flag.
            foreach (MeasurementFindingsBO item in sM_IR_InspectionRecords.MeasurementFindingsInfo)
            {
                item.PropertyChanged += Item_PropertyChanged;
            }

            foreach (MeasurementsBO item in sM_IR_InspectionRecords.MeasurementsInfo)
            {
                item.PropertyChanged += Item_PropertyChanged;
            }

            // Restore the flag captured at line 69, discarding any "changed" marks raised while
            // the screen was being refilled.
            baseController.UpdateHasChanged(temp);
        }

        /// <summary>
        /// Sets hit changed flag on 
        /// </summary>
        private void MeasurementFindingsInfo_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or replace in the findings collection marks the record as changed.
            // This includes the entries appended by AddDataToList and removed on uncheck.
            baseController.UpdateHasChanged(true);
        }

        private void PopulateReferenceCodeData()
        {
            // The order of this list is the row order on screen, and each row's Tag is an index
            // into it.
            MeasurementList = RCDL.GetReferenceSortList(RCDL.SP_MeasurementTest);
            SP_SurfaceProfile = RCDL.GetReferenceList(RCDL.SP_SurfaceProfile);
            SP_DustLevel = RCDL.GetReferenceList(RCDL.SP_DustLevel);
            SP_SteelEdgeRadius = RCDL.GetReferenceList(RCDL.SP_SteelEdgeRadius);

            // A "Select" placeholder with id -1 takes position 0. Spinner positions then index
            // these lists directly, and picking the placeholder stores -1.
            SP_SurfaceProfile.Insert(0, new SM_SYS_ReferenceCodes { Value = "Select", ReferenceCodeId = -1 });
            SP_DustLevel.Insert(0, new SM_SYS_ReferenceCodes { Value = "Select", ReferenceCodeId = -1 });
            SP_SteelEdgeRadius.Insert(0, new SM_SYS_ReferenceCodes { Value = "Select", ReferenceCodeId = -1 });
        }

        public void FindViews()
        {
            // Container that receives one inflated row per entry in MeasurementList.
            measurementView = view.FindViewById<LinearLayout>(Resource.Id.measurementView);
            // Tapping the background hides the soft keyboard and removes focus from the inputs.
            view.Click += delegate
            {
                // The flag makes the root able to take focus, so ClearFocus below moves focus away
                // from the input fields.
                view.Focusable = true;
                if (activity != null && activity.CurrentFocus != null)
                {
                    // ImplicitOnly hides the keyboard only when it was not opened explicitly by
                    // the user.
                    inputManager.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.ImplicitOnly);
                }
                else if (activity != null)
                {
                    // With no focused view, the window's root view token is used so the keyboard
                    // can still be hidden.
                    inputManager.HideSoftInputFromWindow(activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.ImplicitOnly);
                }
                view.ClearFocus();
            };
        }

        void PopulateCheckBox()
        {
            // OnResume runs on every return to the screen, so the rows are cleared before being
            // inflated again.
            measurementView.RemoveAllViews();
            for (int i = 0; i < MeasurementList.Count; i++)
            {
                // Each test gets a fresh copy of the child layout. All of its controls are looked
                // up inside that copy.
                View _measurementView = LayoutInflater.From(activity).Inflate(Resource.Layout.row_measurement_child_options, null);
                CheckBox cbMeasurementTest = _measurementView.FindViewById<CheckBox>(Resource.Id.cbMeasurementTest);
                Spinner spinner = _measurementView.FindViewById<Spinner>(Resource.Id.spinnerMeasurementTest);
                View _spinnerViewMT = _measurementView.FindViewById<View>(Resource.Id.viewSpinnerReadingType);
                EditText edtMeasurementTest = _measurementView.FindViewById<EditText>(Resource.Id.edtTxtMeasurementTest);
                EditText edtMeasurementFreeText = _measurementView.FindViewById<EditText>(Resource.Id.edtTxtMeasurementFreeText);
                LinearLayout measurementTestLayout = _measurementView.FindViewById<LinearLayout>(Resource.Id.layoutMeasurementTest);
                LinearLayout layoutMeasurementFreeText = _measurementView.FindViewById<LinearLayout>(Resource.Id.layoutMeasurementFreeText);
                View _measurementTest = _measurementView.FindViewById<View>(Resource.Id.viewMeasurementTest);
                TextView tvUnits = _measurementView.FindViewById<TextView>(Resource.Id.txtModuloMsTest);
                // Sets the free-text box's raw input type to plain text.
                edtMeasurementFreeText.SetRawInputType(InputTypes.ClassText);

                // Every control in a row is tagged with the row's index into MeasurementList. The
                // shared handlers use this tag to find the reference code.
                cbMeasurementTest.Tag = i;
                edtMeasurementTest.Tag = i;
                edtMeasurementFreeText.Tag = i;
                spinner.Tag = i;

                // The checkbox label is the reference code's display value.
                cbMeasurementTest.Text = MeasurementList[i].Value;
                // One handler of each kind serves all rows. It tells rows apart only through the
                // Tag set above.
                spinner.ItemSelected += SpinnerMeasurementTest_ItemSelected;
                edtMeasurementTest.TextChanged += EdtMeasurementTest_TextChanged;
                edtMeasurementFreeText.TextChanged += EdtMeasurementFreeText_TextChanged;

                // Each checkbox gets its own layout params with a 10 px left and 20 px top margin.
                LinearLayout.LayoutParams layout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                layout.SetMargins(10, 20, 0, 0);
                cbMeasurementTest.LayoutParameters = layout;
                // The units label is hidden while the field has focus and placed again once
                // editing ends.
                edtMeasurementTest.FocusChange += (sender, e) =>
                {
                    if (e.HasFocus)
                    {
                        tvUnits.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        SetModuloVisible((EditText)sender, tvUnits);
                    }
                };
                // Pressing Done on the soft keyboard ends editing of the measurement value and
                // hides the keyboard.
                edtMeasurementTest.EditorAction += (sender, e) =>
                {
                    if (e.ActionId == ImeAction.Done)
                    {
                        edtMeasurementTest.ClearFocus();
                        if (activity != null && activity.CurrentFocus != null)
                        {
                            inputManager.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.ImplicitOnly);
                        }
                        else if (activity != null)
                        {
                            inputManager.HideSoftInputFromWindow(activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.ImplicitOnly);
                        }
                    }
                };
                // A click handler is added to the shared container once per row. A click on the
                // container clears the focus of every row's two boxes.
                measurementView.Click += delegate
                {
                    edtMeasurementFreeText.ClearFocus();
                    edtMeasurementTest.ClearFocus();
                    if (activity != null && activity.CurrentFocus != null)
                    {
                        inputManager.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.ImplicitOnly);
                    }
                    else if (activity != null)
                    {
                        inputManager.HideSoftInputFromWindow(activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.ImplicitOnly);
                    }
                };
                //Other
                if (MeasurementList[i].ReferenceCode == "MTST2")
                {
                    // Keep the free-text layout and box of the "MTST2" row. The spinner handler
                    // and the checkbox listener use them later.
                    layoutOtherFreetext = layoutMeasurementFreeText;
                    editOtherFreeText = edtMeasurementFreeText;
                }

                // The "MTST1" and "MTST3" value boxes get their hint only while they are empty.
                if (MeasurementList[i].ReferenceCode == "MTST1")
                {
                    if (string.IsNullOrEmpty(edtMeasurementTest.Text))
                        edtMeasurementTest.SetHint(Resource.String.int_30);
                }

                if (MeasurementList[i].ReferenceCode == "MTST3")
                {
                    if (string.IsNullOrEmpty(edtMeasurementTest.Text))
                        edtMeasurementTest.SetHint(Resource.String.dec_50);
                    if (string.IsNullOrEmpty(edtMeasurementFreeText.Text))
                        edtMeasurementFreeText.SetHint(Resource.String.dec_49);
                }

                // Restores the saved state for this test and then attaches the checkbox listener.
                // This must happen before the row is added.
                SetCheckBoxValue(cbMeasurementTest, spinner, edtMeasurementTest, edtMeasurementFreeText, measurementTestLayout, layoutMeasurementFreeText, _measurementTest, _spinnerViewMT, tvUnits);

                // Rows are appended in MeasurementList order, matching their Tag values.
                measurementView.AddView(_measurementView);
            }
        }

        /// <summary>
        /// Chooses the units text from the row's reference code and places it after the typed
        /// value. For codes other than "MTST1" and "MTST3", the label is shown with whatever text
        /// it already had.
        /// </summary>
        private void SetModuloVisible(EditText currentText, TextView txtCurrentModulo)
        {

            // When the field is empty, the units label keeps its current state.
            if (currentText.Text.Length > 0)
            {
                // The Tag is the row's index into MeasurementList, boxed as an int when the row
                // was built.
                var _tag = (int)currentText.Tag;
                string code = MeasurementList[_tag].ReferenceCode;
                if (code == "MTST1")
                {
                    txtCurrentModulo.SetText(Resource.String.units_output_salt);
                }
                else if (code == "MTST3")
                {
                    txtCurrentModulo.SetText(Resource.String.units_surfacecheck_device);
                }
                txtCurrentModulo.Visibility = ViewStates.Visible;
                SetTextViewPosition(currentText, txtCurrentModulo);
            }
        }

        /// <summary>
        /// Moves the units label to the right of the typed text. The text is measured with the
        /// label's own Paint, not the edit box's.
        /// </summary>
        private void SetTextViewPosition(EditText edtCurrent, TextView txtCurrent)
        {
            Android.Graphics.Rect bounds = new Android.Graphics.Rect();

            txtCurrent.Paint.GetTextBounds(edtCurrent.Text, 0, edtCurrent.Text.Length, bounds);
            // The units label is offset by the rendered width of the typed text plus 15 px, so it
            // appears just after the digits. For example, text 40 px wide gives a 55 px left
            // margin.
            int width = bounds.Width() + 15;
            // New params replace any previous ones, so only the computed left margin applies.
            RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent,
                                                                                        RelativeLayout.LayoutParams.WrapContent);
            layoutParams.SetMargins(width, 0, 0, 0);
            txtCurrent.LayoutParameters = layoutParams;
        }

        /// <summary>
        /// Saves the spinner's chosen reference code id into the findings entry at cIndex. Which
        /// field is written depends on the row's code: "MTST2" is surface profile, "MTST4" is dust
        /// level and "MTST5" is radius.
        /// </summary>
        private void SpinnerMeasurementTest_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = sender as Spinner;
            var tag = (int)spinner.Tag;

            // Must run before cIndex is read below, because another row's handler may have changed
            // it.
            GetIndexValue(tag);

            string code = MeasurementList[tag].ReferenceCode;

            if (cIndex >= 0)
            {
                if (code == "MTST2")
                {
                    // e.Position indexes SP_SurfaceProfile directly, because the row's adapter is
                    // built from that same list. Position 0, the placeholder, stores -1.
                    sM_IR_InspectionRecords.MeasurementFindingsInfo[cIndex].SurfaceProfileVal = SP_SurfaceProfile[e.Position].ReferenceCodeId; ;
                    // "SuPr6" is the profile that shows the extra free-text row captured from the
                    // "MTST2" row.
                    if (SP_SurfaceProfile[e.Position].ReferenceCode == "SuPr6")
                    {
                        layoutOtherFreetext.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        layoutOtherFreetext.Visibility = ViewStates.Gone;
                        editOtherFreeText.Text = "";
                        // Choosing any profile other than "SuPr6" hides the free-text row and
                        // empties its box. Emptying the box also raises the free-text handler.
                        sM_IR_InspectionRecords.MeasurementFindingsInfo[cIndex].SurfaceProfileDeviceValFreeText = null;
                    }
                }
                else if (code == "MTST4")
                {
                    // For example, picking position 0 stores -1, and picking position 2 stores the
                    // id of the second real dust level.
                    sM_IR_InspectionRecords.MeasurementFindingsInfo[cIndex].DustLevelVal = SP_DustLevel[e.Position].ReferenceCodeId;
                }
                else if (code == "MTST5")
                {
                    // Same pattern for the steel edge radius list.
                    sM_IR_InspectionRecords.MeasurementFindingsInfo[cIndex].RadiusVal = SP_SteelEdgeRadius[e.Position].ReferenceCodeId;
                }
            }
            // The spinner's first child is the view showing the current selection. It is given the
            // rounded border again after each pick.
            View view = spinner.GetChildAt(0);
            if (view != null)
            {
                view.SetBackgroundResource(Resource.Drawable.rounded_border_bg);
            }
        }
        /// <summary>
        /// Validates the numeric value box as the user types and writes the parsed decimal to the
        /// findings entry at cIndex. "MTST1" goes to SolubleSaltVal and "MTST3" to
        /// SurfaceProfileDeviceValFreeText. Each trim assigns Text, which raises this handler again
        /// on the shorter text.
        /// </summary>
        private void EdtMeasurementTest_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            EditText edt = sender as EditText;
            var tag = (int)edt.Tag;
            GetIndexValue(tag);

            string code = MeasurementList[tag].ReferenceCode;
            // An empty box skips all checks and clears the stored value further down.
            if (edt.Text.Length > 0)
            {
                // More than one '.' means the last keystroke added a second dot, so it is removed.
                // For example, "1.2." splits into 3 parts, giving 2 dots. Assigning Text raises
                // TextChanged again with the shortened text.
                if (edt.Text.Split('.').Length - 1 > 1)
                    edt.Text = edt.Text.Substring(0, edt.Text.Length - 1);
                // A lone "." cannot be parsed as a decimal, so the stored value is cleared
                // instead.
                if (edt.Text != ".")
                {
                    // The invariant culture makes '.' the decimal separator whatever the device
                    // locale is.
                    decimal value = decimal.Parse(edt.Text, CultureInfo.InvariantCulture);
                    if (cIndex >= 0)
                    {
                        // Values must stay below 100,000,000. Anything larger loses its last typed
                        // character.
                        if (value < 100000000)
                        {
                            // Text of 10 characters or fewer is only checked for too many
                            // decimals.
                            if (edt.Text.Length <= 10)
                            {
                                // This allows at most two decimal places. For example, with
                                // "12.345" the length is 6 and the dot is at index 2, so 6 - 1 - 2
                                // = 3 digits after the point, which is more than 2. The text is
                                // trimmed to "12.34".
                                if (edt.Text.Contains(".") && (edt.Text.Length - 1) - edt.Text.Substring(0, edt.Text.IndexOf(".", StringComparison.CurrentCulture)).Length > 2)
                                {
                                    // SetActualValue removes the last character. For example,
                                    // "12.345" becomes "12.34".
                                    SetActualValue(edt);
                                }
                            }
                            else
                            {
                                // Input is capped at 10 characters, and the cursor is moved to the
                                // end after truncation.
                                edt.Text = edt.Text.Substring(0, 10);
                                edt.SetSelection(edt.Text.Length);
                            }
                            // Values at or above 100,000,000 take the else branch instead and are
                            // not stored on this pass.
                            if (code == "MTST1")
                            {
                                // The text is parsed again because the trimming above may have
                                // changed it.
                                sM_IR_InspectionRecords.MeasurementFindingsInfo[cIndex].SolubleSaltVal = decimal.Parse(edt.Text, CultureInfo.InvariantCulture);
                            }
                            else if (code == "MTST3")
                            {
                                sM_IR_InspectionRecords.MeasurementFindingsInfo[cIndex].SurfaceProfileDeviceValFreeText = decimal.Parse(edt.Text, CultureInfo.InvariantCulture);
                            }
                        }
                        else
                        {
                            // For example, "123456789" parses to 123,456,789. That is too large,
                            // so it becomes "12345678" and the re-raised event stores that value.
                            SetActualValue(edt);
                        }
                    }
                }
                else if (cIndex >= 0)
                {
                    // A lone "." clears the stored value for this test instead of being parsed.
                    SetMeasurementTextFieldEntityToNull(code);
                }
            }
            else if (cIndex >= 0)
            {
                // Emptying the box clears the stored value, so a blank field is saved as null
                // rather than 0.
                SetMeasurementTextFieldEntityToNull(code);
            }

            // Restore the hint whenever the field is emptied.
            if (code == "MTST1" && string.IsNullOrEmpty(edt.Text))
                edt.SetHint(Resource.String.int_30);

            // Matches the hint set when the "MTST3" row is built or checked.
            if (code == "MTST3" && string.IsNullOrEmpty(edt.Text))
                edt.SetHint(Resource.String.dec_50);
        }

        /// <summary>
        /// Clears the numeric field that belongs to the given code. Codes other than "MTST1" and
        /// "MTST3" change nothing.
        /// </summary>
        private void SetMeasurementTextFieldEntityToNull(string tagReferenceCode)
        {
            if (tagReferenceCode == "MTST1")
            {
                sM_IR_InspectionRecords.MeasurementFindingsInfo[cIndex].SolubleSaltVal = null;
            }
            else if (tagReferenceCode == "MTST3")
            {
                sM_IR_InspectionRecords.MeasurementFindingsInfo[cIndex].SurfaceProfileDeviceValFreeText = null;
            }
        }

        /// <summary>
        /// Removes the last typed character and moves the cursor to the end. Setting Text raises
        /// TextChanged again with the shorter value.
        /// </summary>
        private void SetActualValue(EditText editTextNumeric)
        {
            editTextNumeric.Text = editTextNumeric.Text.Substring(0, editTextNumeric.Text.Length - 1);
            editTextNumeric.SetSelection(editTextNumeric.Text.Length);
        }

        /// <summary>
        /// Copies the free-text box to the record as it is typed. "MTST2" and "MTST3" write to the
        /// findings entry at cIndex, and "MTST6" writes to the measurement entry itself. Other
        /// codes store nothing.
        /// </summary>
        private void EdtMeasurementFreeText_TextChanged(object sender, TextChangedEventArgs e)
        {
            EditText edt = sender as EditText;
            var tag = (int)edt.Tag;
            GetIndexValue(tag);
            string code = MeasurementList[tag].ReferenceCode;

            if (cIndex >= 0)
            {
                if (code == "MTST2")
                {
                    sM_IR_InspectionRecords.MeasurementFindingsInfo[cIndex].SurfaceProfileValFreeText = edt.Text;
                }
                else if (code == "MTST3")
                {
                    // The "MTST3" free-text box feeds the string field SurfaceProfileDeviceVal,
                    // while its numeric box feeds the decimal SurfaceProfileDeviceValFreeText.
                    sM_IR_InspectionRecords.MeasurementFindingsInfo[cIndex].SurfaceProfileDeviceVal = edt.Text;
                    if (string.IsNullOrEmpty(edt.Text))
                        edt.SetHint(Resource.String.dec_49);
                }
                else if (code == "MTST6")
                {
                    // "MTST6" keeps its text on MeasurementsInfo, not on the findings list.
                    sM_IR_InspectionRecords.MeasurementsInfo[cIndex].OthersFreeText = edt.Text;
                }
            }
        }

        /// <summary>
        /// Sets cIndex to the position in MeasurementsInfo whose TestId matches the row's reference
        /// code id. If nothing matches, cIndex keeps its previous value. That position is also used
        /// to index MeasurementFindingsInfo, so both lists must stay in the same order, one entry
        /// per test.
        /// </summary>
        private void GetIndexValue(int tagId)
        {
            for (int index = 0; index < sM_IR_InspectionRecords.MeasurementsInfo.Count; index++)
            {
                // The row's Tag picks the reference code, and its id is compared with each saved
                // TestId.
                if (sM_IR_InspectionRecords.MeasurementsInfo[index].TestId == MeasurementList[tagId].ReferenceCodeId)
                {
                    cIndex = index;
                    break;
                }
            }
        }

        /// <summary>
        /// Marks the checkbox when a saved measurement has this row's reference code id. The
        /// matching position i is used for both record lists while restoring.
        /// </summary>
        private void SetCheckBoxValue(CheckBox cbMeasurementTest, Spinner spinner, EditText editText, EditText editFreeText, LinearLayout linearLayout, LinearLayout linearFreeLayout, View view1, View _spinnerViewMT, TextView textView)
        {
            if (sM_IR_InspectionRecords.MeasurementsInfo != null)
            {
                for (int i = 0; i < sM_IR_InspectionRecords.MeasurementsInfo.Count; i++)
                {
                    // A test with no saved entry stays unchecked, and its controls keep their
                    // layout defaults.
                    if (sM_IR_InspectionRecords.MeasurementsInfo[i].TestId == MeasurementList[(int)cbMeasurementTest.Tag].ReferenceCodeId)
                    {
                        cbMeasurementTest.Checked = true;
                        SetOnEditMode(cbMeasurementTest, spinner, editText, editFreeText, linearLayout, linearFreeLayout, i, view1, _spinnerViewMT, textView);
                        break;
                    }
                }
            }
            // The listener is attached only after SetOnEditMode has set Checked. This way,
            // restoring a saved check does not call AddDataToList and add a duplicate entry.
            SetCheckBoxListener(cbMeasurementTest, spinner, editText, editFreeText, linearLayout, linearFreeLayout, view1, _spinnerViewMT, textView);
        }

        /// <summary>
        /// Shows the controls for an already-saved test and fills them from the entries at position
        /// i. Setting Text or a spinner selection here raises the row handlers that were attached
        /// earlier, and those write the same values back.
        /// </summary>
        private void SetOnEditMode(CheckBox cbMeasurementTest, Spinner spinner, EditText editText, EditText editFreeText, LinearLayout linearLayout, LinearLayout linearFreeLayout, int i, View view1, View _spinnerViewMT, TextView textView)
        {
            linearLayout.Visibility = ViewStates.Visible;

            var tag = (int)cbMeasurementTest.Tag;

            string code = MeasurementList[tag].ReferenceCode;
            if (code == "MTST1")
            {
                editText.Visibility = ViewStates.Visible;
                view1.Visibility = ViewStates.Visible;
                if (sM_IR_InspectionRecords.MeasurementFindingsInfo[i].SolubleSaltVal != null)
                {
                    // The decimal is written in invariant culture so the TextChanged handler can
                    // parse it back.
                    editText.Text = sM_IR_InspectionRecords.MeasurementFindingsInfo[i].SolubleSaltVal.Value.ToString(CultureInfo.InvariantCulture);
                    if (editText.Text.Length > 0)
                    {
                        SetTextViewPosition(editText, textView);
                        textView.Visibility = ViewStates.Visible;
                        textView.SetText(Resource.String.units_output_salt);
                    }
                }
            }
            else if (code == "MTST2")
            {
                _spinnerViewMT.Visibility = ViewStates.Visible;
                spinner.Visibility = ViewStates.Visible;
                // Each spinner row gets an adapter over its own reference list, so spinner
                // positions match list indexes.
                spinner.Adapter = new SpinnerAdaptor(SP_SurfaceProfile, activity);
                // SetSelection here makes the spinner fire ItemSelected, which writes the same id
                // back to the record.
                for (int index = 0; index < SP_SurfaceProfile.Count; index++)
                {
                    // Every list entry is compared with the saved id. The matching position is
                    // selected, and if none matches the selection is not set here.
                    if (sM_IR_InspectionRecords.MeasurementFindingsInfo[i].SurfaceProfileVal == SP_SurfaceProfile[index].ReferenceCodeId)
                    {
                        spinner.SetSelection(index);
                        // The "SuPr6" profile has its own free-text field, which is shown with any
                        // saved text.
                        if (SP_SurfaceProfile[index].ReferenceCode == "SuPr6")
                        {
                            linearFreeLayout.Visibility = ViewStates.Visible;
                            if (sM_IR_InspectionRecords.MeasurementFindingsInfo[i].SurfaceProfileValFreeText != null)
                            {
                                editFreeText.Text = sM_IR_InspectionRecords.MeasurementFindingsInfo[i].SurfaceProfileValFreeText;
                            }
                        }
                    }
                }
            }
            else if (code == "MTST3")
            {
                // "MTST3" uses both the numeric box and the free-text row.
                editText.Visibility = ViewStates.Visible;
                linearFreeLayout.Visibility = ViewStates.Visible;
                view1.Visibility = ViewStates.Visible;

                if (sM_IR_InspectionRecords.MeasurementFindingsInfo[i].SurfaceProfileDeviceVal != null)
                {
                    // The saved string goes into the free-text box, and the saved decimal goes
                    // into the numeric box below.
                    editFreeText.Text = sM_IR_InspectionRecords.MeasurementFindingsInfo[i].SurfaceProfileDeviceVal;
                }
                if (sM_IR_InspectionRecords.MeasurementFindingsInfo[i].SurfaceProfileDeviceValFreeText != null)
                {
                    editText.Text = sM_IR_InspectionRecords.MeasurementFindingsInfo[i].SurfaceProfileDeviceValFreeText.Value.ToString(CultureInfo.InvariantCulture);
                    if (editText.Text.Length > 0)
                    {
                        SetTextViewPosition(editText, textView);
                        textView.Visibility = ViewStates.Visible;
                        textView.SetText(Resource.String.units_surfacecheck_device);
                    }
                }
            }
            else if (code == "MTST4")
            {
                _spinnerViewMT.Visibility = ViewStates.Visible;
                spinner.Visibility = ViewStates.Visible;
                spinner.Adapter = new SpinnerAdaptor(SP_DustLevel, activity);
                for (int index = 0; index < SP_DustLevel.Count; index++)
                {
                    // A null saved dust level skips the selection step.
                    if (sM_IR_InspectionRecords.MeasurementFindingsInfo[i].DustLevelVal != null)
                    {
                        if (sM_IR_InspectionRecords.MeasurementFindingsInfo[i].DustLevelVal == SP_DustLevel[index].ReferenceCodeId)
                        {
                            spinner.SetSelection(index);
                        }
                    }
                }
            }
            else if (code == "MTST5")
            {
                _spinnerViewMT.Visibility = ViewStates.Visible;
                spinner.Visibility = ViewStates.Visible;
                spinner.Adapter = new SpinnerAdaptor(SP_SteelEdgeRadius, activity);
                for (int index = 0; index < SP_SteelEdgeRadius.Count; index++)
                {
                    if (sM_IR_InspectionRecords.MeasurementFindingsInfo[i].RadiusVal != null)
                    {
                        if (sM_IR_InspectionRecords.MeasurementFindingsInfo[i].RadiusVal == SP_SteelEdgeRadius[index].ReferenceCodeId)
                        {
                            spinner.SetSelection(index);
                        }
                    }
                }
            }
            else if (code == "MTST6")
            {
                // "MTST6" has only the free-text row.
                linearFreeLayout.Visibility = ViewStates.Visible;
                if (sM_IR_InspectionRecords.MeasurementsInfo[i].OthersFreeText != null)
                {
                    editFreeText.Text = sM_IR_InspectionRecords.MeasurementsInfo[i].OthersFreeText;
                }
            }
        }
        /// <summary>
        /// Handles later checkbox toggles. Checking shows the controls for the row's code and
        /// appends paired record entries. Unchecking hides and empties the controls and removes the
        /// entries.
        /// </summary>
        private void SetCheckBoxListener(CheckBox cbMeasurementTest, Spinner spinner, EditText editText, EditText editTextFree, LinearLayout linearLayout, LinearLayout linearFreeLayout, View view1, View _spinnerViewMT, TextView textView)
        {
            cbMeasurementTest.CheckedChange += (sender, e) =>
            {
                // editOtherFreeText is assigned only when an "MTST2" row has been built. This
                // handler relies on such a row existing.
                editOtherFreeText.ClearFocus();
                if (activity != null && activity.CurrentFocus != null)
                {
                    // The input-method service is fetched again on every toggle and null-checked
                    // before use.
                    inputManager = (InputMethodManager)activity.GetSystemService(Android.Content.Context.InputMethodService);
                    if (inputManager != null)
                        inputManager.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.ImplicitOnly);
                }
                else if (activity != null)
                {
                    inputManager = (InputMethodManager)activity.GetSystemService(Android.Content.Context.InputMethodService);
                    if (inputManager != null)
                        inputManager.HideSoftInputFromWindow(activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.ImplicitOnly);
                }
                // Moves focus to the rows container so no input keeps the keyboard open after the
                // toggle.
                measurementView.RequestFocus();
                var tagId = (int)cbMeasurementTest.Tag;
                if (e.IsChecked)
                {
                    linearLayout.Visibility = ViewStates.Visible;
                    // The entries are appended before any control is shown, so handlers fired by
                    // later input find them through GetIndexValue.
                    AddDataToList(tagId);
                    var code = MeasurementList[tagId].ReferenceCode;
                    var measurementTestCount = sM_IR_InspectionRecords.MeasurementsInfo.Count;
                    if (code == "MTST1")
                    {
                        // Remembers this "MTST1" value box so its focus can be cleared after the
                        // toggle.
                        this.editText = editText;
                        editText.SetHint(Resource.String.int_30);
                        editText.Visibility = ViewStates.Visible;
                        if (editText.Text.Length > 0)
                        {
                            SetTextViewPosition(editText, textView);
                            textView.Visibility = ViewStates.Visible;
                        }
                        view1.Visibility = ViewStates.Visible;
                    }
                    else if (code == "MTST2")
                    {
                        _spinnerViewMT.Visibility = ViewStates.Visible;
                        spinner.Visibility = ViewStates.Visible;
                        // A new adapter is set on every check, so the spinner starts again from
                        // the list built in PopulateReferenceCodeData.
                        spinner.Adapter = new SpinnerAdaptor(SP_SurfaceProfile, activity);
                    }
                    else if (code == "MTST3")
                    {
                        editText.Visibility = ViewStates.Visible;
                        // The "MTST3" hints are set again here because unchecking empties both
                        // boxes.
                        editText.SetHint(Resource.String.dec_50);
                        editTextFree.SetHint(Resource.String.dec_49);
                        if (editText.Text.Length > 0)
                        {
                            SetTextViewPosition(editText, textView);
                            textView.Visibility = ViewStates.Visible;
                        }
                        view1.Visibility = ViewStates.Visible;
                        linearFreeLayout.Visibility = ViewStates.Visible;
                    }
                    else if (code == "MTST4")
                    {
                        _spinnerViewMT.Visibility = ViewStates.Visible;
                        spinner.Visibility = ViewStates.Visible;
                        spinner.Adapter = new SpinnerAdaptor(SP_DustLevel, activity);
                    }
                    else if (code == "MTST5")
                    {
                        _spinnerViewMT.Visibility = ViewStates.Visible;
                        spinner.Visibility = ViewStates.Visible;
                        spinner.Adapter = new SpinnerAdaptor(SP_SteelEdgeRadius, activity);
                    }
                    else if (code == "MTST6")
                    {
                        // "MTST6" shows only its free-text row.
                        linearFreeLayout.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    // Unchecking a test clears its inputs and removes its entries from both lists.
                    linearLayout.Visibility = ViewStates.Gone;
                    // The boxes are emptied before the entries are removed. Their TextChanged
                    // handlers then still find the entry through GetIndexValue and write null or
                    // empty values into it.
                    editText.Text = "";
                    editTextFree.Text = "";
                    textView.Visibility = ViewStates.Gone;

                    // SingleOrDefault throws if the same TestId appears twice, so each test may be
                    // in the list at most once. Removing a null result leaves the list unchanged.
                    var measurementTest = sM_IR_InspectionRecords.MeasurementsInfo.SingleOrDefault(r => r.TestId == MeasurementList[tagId].ReferenceCodeId);
                    sM_IR_InspectionRecords.MeasurementsInfo.Remove(measurementTest);

                    // Findings are matched on MeasurementsId, which AddDataToList sets to the same
                    // reference code id as the TestId.
                    var measurementFindings = sM_IR_InspectionRecords.MeasurementFindingsInfo.SingleOrDefault(r => r.MeasurementsId == MeasurementList[tagId].ReferenceCodeId);
                    sM_IR_InspectionRecords.MeasurementFindingsInfo.Remove(measurementFindings);
                }
                // this.editText holds the last "MTST1" box that was checked, and its focus is
                // cleared after each toggle.
                if (this.editText != null)
                {
                    this.editText.ClearFocus();
                }
            };
        }

        /// <summary>
        /// Adds a new, non-deleted measurement for the test at index i in MeasurementList, together
        /// with its findings entry, both keyed by the test's reference code id.
        /// </summary>
        void AddDataToList(int i)
        {
            // Append to both lists together, so a test and its findings share the same index as
            // cIndex expects.
            sM_IR_InspectionRecords.MeasurementsInfo.Add(new MeasurementsBO { TestId = MeasurementList[i].ReferenceCodeId, IsDeleted = false });
            sM_IR_InspectionRecords.MeasurementFindingsInfo.Add(new MeasurementFindingsBO { MeasurementsId = MeasurementList[i].ReferenceCodeId, IsDeleted = false });
        }
        /// <summary>
        /// Returns the view inflated in OnCreateView, which is null until that has run.
        /// </summary>
        public override View GetView()
        {
            return view;
        }

        /// <summary>
        /// These BaseRow hooks have no work to do for this row.
        /// </summary>
        public override void DeleteRowData() { }
        public override void OnBackBtnClick()
        {
        }

        /// <summary>
        /// The dialog is shown on the UI thread, because this may be called from another thread.
        /// </summary>
        public void ShowError(object obj)
        {
            // The dialog shows the object's ToString text and is built inside the UI-thread
            // callback.
            activity.RunOnUiThread(() =>
            {
                DialogViews alertMessageFragment = new DialogViews(activity);
                alertMessageFragment.ShowError(obj.ToString(), false);
            });
        }

        public override void OnScreenVisible() { }
        public override void DeletePhoto() { }
    }
}
