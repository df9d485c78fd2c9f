/*
 * Builds and runs one editable row of an inspection record's ambient conditions. It inflates the
 * row layout, fills it from the AmbientConditionsBO at position index of the record's
 * AmbientCondition collection, and writes user edits straight back into that same object. The
 * reference code looked up for the record's position picks the layout once: either day/night
 * weather and wind spinners, or a single air-ventilation spinner. Each setup step repeats that
 * same test. Typed dry-bulb and wet-bulb temperatures drive a chain that computes relative
 * humidity, dew point and steel-minus-dew-point, storing each on the model and showing it in the
 * row. The constructor's order matters: views and adapters must exist before saved values are
 * restored, and listeners are attached only afterwards, so restoring neither writes back nor flags
 * the record as changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AutoMapper;
using Sitemaster.Controllers;
using Sitemaster.Controllers.Sync;
using Sitemaster.Droid.Utils;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;


namespace Sitemaster.Droid.UI.Row
{
    /// <summary>
    /// Despite the attribute, the class does not derive from Activity. One instance is created per
    /// row with the hosting activity and controller, and GetView hands its inflated layout to the
    /// caller. The parameterless constructor leaves the views, model and controller unset, so only
    /// the three-argument constructor produces a usable row.
    /// </summary>
    [Activity(Label = "RowAmbientCondition")]
    public class RowAmbientCondition
    {
        /// <summary>
        /// Root of the inflated row_ambient_condition layout; every FindViewById in FindViews
        /// searches under it.
        /// </summary>
        View view;
        /// <summary>
        /// Position of this row's model in lstAmbientConditions; model reads and writes go through
        /// lstAmbientConditions[index].
        /// </summary>
        public int index;

        Button btnTimeUp, btnTimeDown, btnMinuteUp, btnMinuteDown, dayButton, nightButton, btnDaysUp, btnDaysDown;
        CheckBox thirdPartyCheckBox;
        Spinner WeatherSpinner, WindSpinner, _mSpinnerAirVentilation;
        EditText txtTime, txtMinutes, txtDT, txtST, txtRH, txtWt, txtDays;
        TextView txtWTModuloText, txtSTModuloText, txtDTModuloText, txtRHModuloText, txtDP, txtDeltaT, txtAsteriekST, txtAsteriekRH, txtAsteriekDT;
        LinearLayout _mLayoutWeatherWind, _mLayoutAirVentilation,DayNightLayout;
        /// <summary>
        /// Drawable IDs shown beside each spinner entry. Position 0 is a placeholder, so image i
        /// lines up with reference entry i, whose position 0 is the inserted "Select" entry.
        /// </summary>
        List<int> weatherConditionDayImage = new List<int>();
        List<int> weatherConditionNightImage = new List<int>();
        List<int> windConditionImage = new List<int>();
        List<int> _mAIrVentilationImage = new List<int>();
        private Activity activity;
        private BaseController baseController;
        private HourAndMinutes hoursandmins;
        private InspectionRecordBO sM_IR_InspectionRecords;
        SpinnerAdapterAmbientCondition weatherConditionAdaptarDay, weatherConditionAdaptarNight, scaleAdapter, _mAirVentilationAdapter;
        private List<SM_SYS_ReferenceCodes> weatherConditionDay, weatherConditionNight, windCondition, _mAirVentilation;
        /// <summary>
        /// Assigned from the record's AmbientCondition property, so it refers to the same
        /// collection instance and changes made here land on the record the controller holds.
        /// </summary>
        ObservableCollection<AmbientConditionsBO> lstAmbientConditions;
        List<SM_SYS_ReferenceCodes> Attendance;
        /// <summary>
        /// Supplies the default hours and minutes that PopulateDefaultData writes when no time is
        /// stored.
        /// </summary>
        private DefaultStartTime defaultStartTime = new DefaultStartTime();
        Android.OS.Handler handler = new Android.OS.Handler();
        /// <summary>
        /// Looked up once from the record's SSISystemPositionId. Matching either of the two codes
        /// tested throughout the class selects the weather/wind layout; any other value, including
        /// null, selects air ventilation.
        /// </summary>
        string referenceCode;
        /// <summary>
        /// Scratch values shared by the calculation methods. DP is overwritten by
        /// RelativeHumidityCalculations, TemperatureCalculation and CalculateDeltaT alike, so it
        /// holds whatever the last of them set.
        /// </summary>
        double DT, WT, RelH, DP;

        public RowAmbientCondition()
        {
        }

        public RowAmbientCondition(Activity _activity, BaseController _baseController, int _index)
        {
            index = _index;

            activity = _activity;
            baseController = _baseController;
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            lstAmbientConditions = sM_IR_InspectionRecords.AmbientCondition;
            referenceCode = DataBase.ACIRDL.GetWeatherWindConditionForAC(sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault());
            // Reference lists must be loaded before SetAdapterData, which wraps them in adapters.
            SetRferenceCodeData();
            view = activity.LayoutInflater.Inflate(Resource.Layout.row_ambient_condition, null);
            hoursandmins = new HourAndMinutes();

            // Attendance codes, used by SetMandatoryBasedOnAttendance to resolve the record's
            // Attendance ID into a code.
            Attendance = baseController.AttendanceList();

            FindViews();
            // Image lists are filled before SetAdapterData pairs them with the reference lists by
            // position.
            SetImageData();
            SetAdapterData();
            // Saved values are pushed into the views before OnCLickEvents attaches the text
            // listeners. The restore therefore does not re-run parsing and calculations or write
            // back into the model.
            if (lstAmbientConditions[index] != null)
            {
                PopulateDataOnEditMode();
            }
            SetMandatoryBasedOnAttendance();
            OnCLickEvents();

            // Subscribed only after restoring, so model writes made during setup, such as
            // defaulting MeasuredDuringDayNight, do not set the controller's hasChanged flag.
            lstAmbientConditions[index].PropertyChanged += Handle_PropertyChanged;

            FocusChangeEvent();
            // The check box handler is attached after PopulateDataOnEditMode may have set Checked,
            // so restoring a third-party row neither clears its time nor loads default time.
            ThirdPartyFunction();
            // Applies the initial enabled state and opacity from the record's NoSurvey flag and
            // this row's third-party flag.
            IfNotObservedChecked();
        }

        /// <summary>
        /// Shows the DT, RH and ST asterisks only when the record's Attendance ID resolves to the
        /// one code checked below. A different or unmatched ID hides them. With no Attendance value
        /// at all, the asterisks keep the visibility the layout gave them.
        /// </summary>
        private void SetMandatoryBasedOnAttendance()
        {
            if (sM_IR_InspectionRecords.Attendance.HasValue)
            {
                SM_SYS_ReferenceCodes selectedAttendance = Attendance.Where(x => x.ReferenceCodeId == sM_IR_InspectionRecords.Attendance).FirstOrDefault();
                if (selectedAttendance != null)
                {
                    if (selectedAttendance.ReferenceCode == "FA001")
                    {
                        DisplayAsteriek();
                    }
                    else
                    {
                        HideAstereik();
                    }
                }

                else
                {
                    HideAstereik();
                }
            }
        }

        /// <summary>
        /// Hides all three required-field markers together; the chained assignment gives each of
        /// them the same state.
        /// </summary>
        private void HideAstereik()
        {
            txtAsteriekDT.Visibility =
              txtAsteriekRH.Visibility =
              txtAsteriekST.Visibility = ViewStates.Gone;
        }

        private void DisplayAsteriek()
        {
            txtAsteriekDT.Visibility =
             txtAsteriekRH.Visibility =
             txtAsteriekST.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Runs on any property change of this row's model. It sets hasChanged on the base
        /// controller when that controller is one of these two types; any other controller type is
        /// left untouched.
        /// </summary>
        void Handle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var CoatApplyController = baseController as CoatApplyController;
            if (CoatApplyController != null)
                CoatApplyController.hasChanged = true;

            var FinalInspectionController = baseController as FinalInspectionController;
            if (FinalInspectionController != null)
                FinalInspectionController.hasChanged = true;
        }

        /// <summary>
        /// Fills only the image lists for the active layout; the others stay empty, matching the
        /// same branch in SetRferenceCodeData and SetAdapterData. Each list begins with
        /// placeholder_20x20 so image position i belongs to reference entry i, and the "Select" row
        /// at position 0 gets the placeholder.
        /// </summary>
        private void SetImageData()
        {
            if (referenceCode == "SPGHU" || referenceCode == "SPGEI")
            {
                weatherConditionDayImage.Add(Resource.Drawable.placeholder_20x20);
                weatherConditionDayImage.Add(Resource.Drawable.ic_weather_condition_clr);
                weatherConditionDayImage.Add(Resource.Drawable.ic_WeatherCondition_Partcloud);
                weatherConditionDayImage.Add(Resource.Drawable.ic_weather_condition_cloudd);
                weatherConditionDayImage.Add(Resource.Drawable.ic_weather_condition_light_rainwss);
                weatherConditionDayImage.Add(Resource.Drawable.ic_weather_condition_rainw);
                weatherConditionNightImage.Add(Resource.Drawable.placeholder_20x20);
                weatherConditionNightImage.Add(Resource.Drawable.ic_weather_condition_clearq);
                weatherConditionNightImage.Add(Resource.Drawable.ic_weather_condition_partcloudq);
                weatherConditionNightImage.Add(Resource.Drawable.ic_WeatherConditionq_CloudySystem);
                weatherConditionNightImage.Add(Resource.Drawable.ic_WeatherCondition_LightRaindroup);
                weatherConditionNightImage.Add(Resource.Drawable.ic_weather_condition_rainwq);
                windConditionImage.Add(Resource.Drawable.placeholder_20x20);
                windConditionImage.Add(Resource.Drawable.ic_wind_condition_calm);
                windConditionImage.Add(Resource.Drawable.ic_wind_condition_lightb);
                windConditionImage.Add(Resource.Drawable.ic_wind_condition_moderateb);
                windConditionImage.Add(Resource.Drawable.ic_wind_condition_stormb);
            }
            else
            {
                _mAIrVentilationImage.Add(Resource.Drawable.placeholder_20x20);
                _mAIrVentilationImage.Add(Resource.Drawable.img_air_ventilation_concealed);
                _mAIrVentilationImage.Add(Resource.Drawable.img_air_ventilation_natural_ventilation);
                _mAIrVentilationImage.Add(Resource.Drawable.img_air_ventilation_sandblast_team);
            }

        }

        /// <summary>
        /// Loads the reference lists from the controller and inserts a "Select" entry at position 0
        /// of each. The spinner handlers treat that entry as no choice and store null.
        /// </summary>
        private void SetRferenceCodeData()
        {
            if (referenceCode == "SPGHU" || referenceCode == "SPGEI")
            {
                weatherConditionDay = baseController.GetDayWeatherCondition();
                weatherConditionNight = baseController.GetNightweatherCondition();
                windCondition = baseController.GetWindConditions();
                weatherConditionDay.Insert(0, new SM_SYS_ReferenceCodes { Value = "Select" });
                weatherConditionNight.Insert(0, new SM_SYS_ReferenceCodes { Value = "Select" });
                windCondition.Insert(0, new SM_SYS_ReferenceCodes { Value = "Select" });
            }
            else
            {
                _mAirVentilation = baseController.GetVentilationCondition();
                _mAirVentilation.Insert(0, new SM_SYS_ReferenceCodes { Value = "Select" });
            }
        }

        /// <summary>
        /// Pairs each reference list with its image list by position. Adapters are created only for
        /// the active layout, so the other adapter fields stay null.
        /// </summary>
        private void SetAdapterData()
        {
            if (referenceCode == "SPGHU" || referenceCode == "SPGEI")
            {
                weatherConditionAdaptarDay = new SpinnerAdapterAmbientCondition(weatherConditionDay, weatherConditionDayImage, activity);
                weatherConditionAdaptarNight = new SpinnerAdapterAmbientCondition(weatherConditionNight, weatherConditionNightImage, activity);
                scaleAdapter = new SpinnerAdapterAmbientCondition(windCondition, windConditionImage, activity);
            }
            else
            {
                _mAirVentilationAdapter = new SpinnerAdapterAmbientCondition(_mAirVentilation, _mAIrVentilationImage, activity);
            }
        }

        /// <summary>
        /// Looks up every control under view, then shows exactly one of the two condition layouts.
        /// </summary>
        private void FindViews()
        {
            btnTimeUp = view.FindViewById<Button>(Resource.Id.btnTimeUp);
            btnTimeDown = view.FindViewById<Button>(Resource.Id.btnTimeDown);
            btnMinuteUp = view.FindViewById<Button>(Resource.Id.btnMinuteUp);
            btnMinuteDown = view.FindViewById<Button>(Resource.Id.btnMinuteDown);
            dayButton = view.FindViewById<Button>(Resource.Id.btnDay);
            nightButton = view.FindViewById<Button>(Resource.Id.btnNight);
            thirdPartyCheckBox = view.FindViewById<CheckBox>(Resource.Id.chkboxThirdPartyMeasurer);
            WeatherSpinner = view.FindViewById<Spinner>(Resource.Id.spinnerWeather);
            WindSpinner = view.FindViewById<Spinner>(Resource.Id.spinnerWind);
            _mSpinnerAirVentilation = view.FindViewById<Spinner>(Resource.Id.spinnerairventilation);
            txtTime = view.FindViewById<EditText>(Resource.Id.txtTime);
            txtMinutes = view.FindViewById<EditText>(Resource.Id.txtMinutes);
            txtDT = view.FindViewById<EditText>(Resource.Id.txtDT);
            txtRH = view.FindViewById<EditText>(Resource.Id.txtRH);
            txtST = view.FindViewById<EditText>(Resource.Id.txtST);
            txtWt = view.FindViewById<EditText>(Resource.Id.txtWt);
            txtDP = view.FindViewById<TextView>(Resource.Id.txtDP);
            txtDeltaT = view.FindViewById<TextView>(Resource.Id.txtDeltaT);
            btnDaysUp = view.FindViewById<Button>(Resource.Id.btn_noofdays_plus);
            btnDaysDown = view.FindViewById<Button>(Resource.Id.btn_noofdays_minus);
            txtDays = view.FindViewById<EditText>(Resource.Id.txt_noofdays);
            txtWTModuloText = view.FindViewById<TextView>(Resource.Id.txtWTModuloText);
            txtSTModuloText = view.FindViewById<TextView>(Resource.Id.txtSTModuloText);
            txtDTModuloText = view.FindViewById<TextView>(Resource.Id.txtDTModuloText);
            txtRHModuloText = view.FindViewById<TextView>(Resource.Id.txtRHModuloText);
            txtAsteriekDT = view.FindViewById<TextView>(Resource.Id.tvAsterisk);
            txtAsteriekRH = view.FindViewById<TextView>(Resource.Id.tvAsterisk2);
            txtAsteriekST = view.FindViewById<TextView>(Resource.Id.tvAsterisk3);


            _mLayoutWeatherWind = view.FindViewById<LinearLayout>(Resource.Id.layoutWeatherWind);
            _mLayoutAirVentilation = view.FindViewById<LinearLayout>(Resource.Id.layoutAirVentilation);

            DayNightLayout = view.FindViewById<LinearLayout>(Resource.Id.DayNightLayout);

            // Both layouts are hidden first, so exactly one ends up visible whichever branch runs.
            _mLayoutWeatherWind.Visibility = ViewStates.Gone;
            _mLayoutAirVentilation.Visibility = ViewStates.Gone;
            if (referenceCode == "SPGHU" || referenceCode == "SPGEI")
            {
                _mLayoutWeatherWind.Visibility = ViewStates.Visible;
            }
            else
            {
                _mLayoutAirVentilation.Visibility = ViewStates.Visible;
            }

        }
        /// <summary>
        /// On each focus change of the four measurement fields, the unit label beside that field is
        /// hidden while it is being edited and shown again afterwards.
        /// </summary>
        private void FocusChangeEvent()
        {

            txtDT.FocusChange += (sender, e) => SetUIOnFocusChange(txtDT, txtDTModuloText);
            txtWt.FocusChange += (sender, e) => SetUIOnFocusChange(txtWt, txtWTModuloText);
            txtRH.FocusChange += (sender, e) => SetUIOnFocusChange(txtRH, txtRHModuloText);
            txtST.FocusChange += (sender, e) => SetUIOnFocusChange(txtST, txtSTModuloText);
        }

        private void SetUIOnFocusChange(EditText currentText, TextView txtCurrentModulo)
        {
            if (currentText.HasFocus)
                txtCurrentModulo.Visibility = ViewStates.Invisible;
            else
                SetModuloVisible(currentText, txtCurrentModulo);
        }

        /// <summary>
        /// Shows and positions the unit label only when the field has text; an empty field leaves
        /// the label's visibility unchanged.
        /// </summary>
        private void SetModuloVisible(EditText currentText, TextView txtCurrentModulo)
        {
            if (currentText.Text.Length > 0)
            {
                txtCurrentModulo.Visibility = ViewStates.Visible;
                SetTextViewPosition(currentText, txtCurrentModulo);
            }
        }

        /// <summary>
        /// Places the unit label right after the typed text. It measures the field's text with the
        /// label's Paint and uses that width plus 15 pixels as the label's left margin; text 40 px
        /// wide gives a 55 px margin. The new RelativeLayout parameters replace any the label had
        /// before.
        /// </summary>
        private void SetTextViewPosition(EditText edtCurrent, TextView txtCurrent)
        {
            Rect textsize = new Rect();
            //Find the length of text
            txtCurrent.Paint.GetTextBounds(edtCurrent.Text, 0, edtCurrent.Text.Length, textsize);
            int pixels = textsize.Width() + 15;

            RelativeLayout.LayoutParams testParams = new RelativeLayout.LayoutParams(
                    RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);

            testParams.SetMargins(pixels, 0, 0, 0);
            txtCurrent.LayoutParameters = testParams;
        }

        /// <summary>
        /// Hour up and down share BtnTimeUpClick, and minute up and down share BtnMinuteUpClick;
        /// each handler tells its two buttons apart by ID. Both time fields feed SaveStartTime on
        /// every text change.
        /// </summary>
        private void OnCLickEvents()
        {
            btnTimeUp.Click += BtnTimeUpClick;
            btnTimeDown.Click += BtnTimeUpClick;
            btnMinuteUp.Click += BtnMinuteUpClick;
            btnMinuteDown.Click += BtnMinuteUpClick;
            btnDaysUp.Click += OnClickDaysUp;
            btnDaysDown.Click += OnClickDaysDown;
            txtDays.TextChanged += TxtDays_TextChanged;
            txtTime.TextChanged += TxtMinutes_TextChanged;
            txtMinutes.TextChanged += TxtMinutes_TextChanged;

            // These four listeners run the parsing and calculation chain on each keystroke, and
            // also whenever code sets those fields' text.
            DTtextChangeListener();
            WTtextChangeListener();
            STtextChangeListener();
            RHtextChangeListener();

            // Day/night, weather and wind listeners are attached only for the weather layout, and
            // the ventilation listener only otherwise, so controls of the hidden layout get no
            // handlers.
            if (referenceCode == "SPGHU" || referenceCode == "SPGEI")
            {
                DayBtnClickListener();
                NightBtnClickListener();
                WeatherConditionSpinner_ItemSelectListener();
                WindConditionSpinner_ItemSelectListener();
            }
            else
            {
                AirVentilation_ItemSelectedListener();
            }
        }

        private void DTtextChangeListener()
        {
            // Dry-bulb and wet-bulb share one handler, which tells the two fields apart by view
            // ID.
            txtDT.TextChanged += (a, b) => TextChangedDTWT(txtDT);
        }

        private void WTtextChangeListener()
        {
            txtWt.TextChanged += (a, b) => TextChangedDTWT(txtWt);
        }

        private void STtextChangeListener()
        {
            txtST.TextChanged += (a, b) => STValueChanged(txtST);
        }

        private void RHtextChangeListener()
        {
            txtRH.TextChanged += (a, b) => RHValueUpdated(txtRH);
        }

        /// <summary>
        /// The day button stores 2289 in MeasuredDuringDayNight, the value the weather handler and
        /// SetDataToWeatherAndWind compare against. It then highlights the day button and swaps the
        /// weather spinner to the day adapter.
        /// </summary>
        private void DayBtnClickListener()
        {
            dayButton.Click += (a, b) =>
            {
                lstAmbientConditions[index].MeasuredDuringDayNight = 2289;
                dayButton.SetBackgroundResource(Resource.Drawable.To_2);
                nightButton.SetBackgroundResource(Resource.Drawable.from_1);
                DayNightTextColorSelection();
                WeatherSpinner.Adapter = weatherConditionAdaptarDay;
            };
        }

        /// <summary>
        /// The night button stores 2291, highlights itself and swaps to the night adapter. This
        /// click does not change the stored weather ID; that changes only when the spinner's
        /// ItemSelected handler runs.
        /// </summary>
        private void NightBtnClickListener()
        {
            nightButton.Click += (a, b) =>
            {
                lstAmbientConditions[index].MeasuredDuringDayNight = 2291;
                DayNightTextColorSelection();
                dayButton.SetBackgroundResource(Resource.Drawable.To_1);
                nightButton.SetBackgroundResource(Resource.Drawable.from_2);
                WeatherSpinner.Adapter = weatherConditionAdaptarNight;

            };
        }
        /// <summary>
        /// Parses dry-bulb or wet-bulb text into the model on each change, then recomputes
        /// humidity, dew point and delta T. The model value is cleared first, so any branch that
        /// does not store a number leaves it null. Branches that rewrite edtTxt.Text raise
        /// TextChanged again, so this method re-enters and the nested call parses the corrected
        /// text.
        /// </summary>
        private void TextChangedDTWT(EditText edtTxt)
        {
            // Text containing the " °C" suffix skips parsing, but the calculations at the end
            // still run.
            if (edtTxt.Id == txtDT.Id && !edtTxt.Text.Contains(" °C"))
            {
                lstAmbientConditions[index].DryBulbTemp = null;
                // A lone "." or "-." is wiped. A lone "-" is kept so a negative number can be
                // typed, with the value left null meanwhile.
                if (edtTxt.Text.Length == 1 && edtTxt.Text.StartsWith(".", StringComparison.CurrentCulture))
                {
                    edtTxt.Text = "";
                }
                else if (edtTxt.Text.Length == 2 && edtTxt.Text == "-.")
                {
                    edtTxt.Text = "";
                }
                else if (edtTxt.Text == "-")
                {
                    lstAmbientConditions[index].DryBulbTemp = null;
                }
                else if (edtTxt.Text.Length > 0 && decimal.Parse(edtTxt.Text) <= 1000)
                {
                    string txtDTValue = txtDT.Text;
                    // Keeps at most two decimals: "12.345" has three digits after the dot, so the
                    // last is dropped, giving "12.34". A negative without a dot keeps at most
                    // three digits after "-", so "-1234" becomes "-123".
                    if (txtDTValue.Contains(".") && txtDTValue.Substring(txtDTValue.IndexOf(".", StringComparison.CurrentCulture) + 1).Length == 3)
                    {
                        txtDTValue = txtDTValue.Substring(0, txtDTValue.Length - 1);
                        edtTxt.Text = txtDTValue;
                    }
                    else if (txtDTValue.Contains("-") && txtDTValue.Substring(txtDTValue.IndexOf("-", StringComparison.CurrentCulture) + 1).Length == 4 && !txtDTValue.Contains("."))
                    {
                        txtDTValue = txtDTValue.Substring(0, txtDTValue.Length - 1);
                        edtTxt.Text = txtDTValue;
                    }
                    // Stores the trimmed string, which is the same text the re-entered call will
                    // parse.
                    lstAmbientConditions[index].DryBulbTemp = Convert.ToDecimal(txtDTValue);

                    // Replacing the text moves the cursor, so it is put back at the end for
                    // continued typing.
                    edtTxt.SetSelection(edtTxt.Text.Length);
                }
                else if (edtTxt.Text.Length > 0)
                {
                    string txtDTValue = edtTxt.Text.ToString();
                    txtDTValue = txtDTValue.Substring(0, txtDTValue.Length - 1);
                    edtTxt.Text = txtDTValue;
                }
                else
                {
                    // Emptying the field clears humidity, dew point and delta T, which all depend
                    // on it.
                    SetAllValueToNull();
                }

            }
            // Same rules as the dry-bulb block, applied to WetBulbTemp.
            if (edtTxt.Id == txtWt.Id && !edtTxt.Text.Contains(" °C"))
            {
                lstAmbientConditions[index].WetBulbTemp = null;
                if (edtTxt.Text.Length == 1 && edtTxt.Text.StartsWith(".", StringComparison.CurrentCulture))
                {
                    edtTxt.Text = "";
                }
                else if (edtTxt.Text.Length == 2 && edtTxt.Text == "-.")
                {
                    edtTxt.Text = "";
                }
                else if (edtTxt.Text == "-")
                {
                    lstAmbientConditions[index].WetBulbTemp = null;
                }
                else if (edtTxt.Text.Length > 0 && decimal.Parse(edtTxt.Text) <= 1000)
                {
                    string wtValue = edtTxt.Text;
                    if (wtValue.Contains(".") && wtValue.Substring(wtValue.IndexOf(".", StringComparison.CurrentCulture) + 1).Length == 3)
                    {
                        wtValue = wtValue.Substring(0, wtValue.Length - 1);
                        edtTxt.Text = wtValue;
                    }
                    else if (wtValue.Contains("-") && wtValue.Substring(wtValue.IndexOf("-", StringComparison.CurrentCulture) + 1).Length == 4 && !wtValue.Contains("."))
                    {
                        wtValue = wtValue.Substring(0, wtValue.Length - 1);
                        edtTxt.Text = wtValue;
                    }
                    lstAmbientConditions[index].WetBulbTemp = Convert.ToDecimal(wtValue);
                    edtTxt.SetSelection(txtWt.Text.Length);
                }

                else if (edtTxt.Text.Length > 0)
                {
                    string wtValue = edtTxt.Text.ToString();
                    wtValue = wtValue.Substring(0, wtValue.Length - 1);
                    edtTxt.Text = wtValue;
                }
                else
                {
                    SetAllValueToNull();
                }
            }
            // Order matters. Humidity is computed from DT and WT first; TemperatureCalculation
            // then recomputes dew point from the rounded humidity, and delta T uses that dew
            // point.
            RelativeHumidityCalculations();
            TemperatureCalculation();
            CalculateDeltaT();
        }

        /// <summary>
        /// Clearing txtRH raises RHValueUpdated, which nulls RelHumidity and calls CalculateDeltaT.
        /// The model fields are then nulled directly here as well.
        /// </summary>
        private void SetAllValueToNull()
        {
            txtRH.Text = "";
            txtDP.Text = "";
            txtDeltaT.Text = "";
            txtRHModuloText.Visibility = ViewStates.Invisible;
            lstAmbientConditions[index].RelHumidity = null;
            lstAmbientConditions[index].DewPoint = null;
            lstAmbientConditions[index].DeltaTemp = null;

        }

        /// <summary>
        /// Handles humidity typed by the user as well as humidity written by
        /// RelativeHumidityCalculations, and focus tells the two apart. With focus, the text is
        /// capped at 100 and trimmed like the temperatures. Without focus, the text is stored as it
        /// stands.
        /// </summary>
        private void RHValueUpdated(EditText edtRH)
        {
            if (edtRH.Id == txtRH.Id && !edtRH.Text.Contains(" %"))
            {
                lstAmbientConditions[index].RelHumidity = null;
                if (edtRH.Text.Length == 1 && edtRH.Text.StartsWith(".", StringComparison.CurrentCulture))
                {
                    edtRH.Text = "";
                }
                else if (edtRH.Text.Length == 2 && edtRH.Text == "-.")
                {
                    edtRH.Text = "";
                }
                else if (edtRH.Text == "-")
                {
                    lstAmbientConditions[index].RelHumidity = null;
                }
                else if (edtRH.HasFocus && txtRH.Text.Length > 0 && decimal.Parse(edtRH.Text) > 100)
                {
                    edtRH.Text = edtRH.Text.Substring(0, edtRH.Text.Length - 1);
                }
                else if (edtRH.HasFocus && txtRH.Text.Length > 0 && decimal.Parse(edtRH.Text) <= 100)
                {
                    string txtRHValue = edtRH.Text;
                    if (txtRHValue.Contains(".") && txtRHValue.Substring(txtRHValue.IndexOf(".", StringComparison.CurrentCulture) + 1).Length == 3)
                    {
                        txtRHValue = txtRHValue.Substring(0, txtRHValue.Length - 1);
                        edtRH.Text = txtRHValue;
                    }
                    else if (txtRHValue.Contains("-") && txtRHValue.Substring(txtRHValue.IndexOf("-", StringComparison.CurrentCulture) + 1).Length == 4 && !txtRHValue.Contains("."))
                    {
                        txtRHValue = txtRHValue.Substring(0, txtRHValue.Length - 1);
                        edtRH.Text = txtRHValue;
                    }
                    lstAmbientConditions[index].RelHumidity = Convert.ToDecimal(txtRHValue);
                    edtRH.SetSelection(txtRH.Text.Length);
                    // Dew point is recomputed straight from the typed humidity, since that formula
                    // needs only DT and RH.
                    TemperatureCalculation();
                }
                else if (!edtRH.HasFocus && txtRH.Text.Length > 0)
                {
                    lstAmbientConditions[index].RelHumidity = Convert.ToDecimal(txtRH.Text);
                }
                else if (txtRH.Text.Length > 0)
                {
                    string rhValue = txtRH.Text.ToString();
                    rhValue = rhValue.Substring(0, rhValue.Length - 1);
                    txtRH.Text = rhValue;

                }
            }
            // Delta T is refreshed after every humidity change, including clears.
            CalculateDeltaT();
        }

        /// <summary>
        /// Same parsing rules as the dry-bulb field, applied to SteelTemp. An emptied field only
        /// leaves SteelTemp null and does not clear the derived values; CalculateDeltaT then blanks
        /// the delta T text because SteelTemp has no value.
        /// </summary>
        private void STValueChanged(EditText edtTxt)
        {
            if (edtTxt.Id == txtST.Id && !edtTxt.Text.Contains(" °C"))
            {
                lstAmbientConditions[index].SteelTemp = null;
                if (edtTxt.Text.Length == 1 && edtTxt.Text.StartsWith(".", StringComparison.CurrentCulture))
                {
                    edtTxt.Text = "";
                }
                else if (edtTxt.Text.Length == 2 && edtTxt.Text == "-.")
                {
                    edtTxt.Text = "";
                }
                else if (edtTxt.Text == "-")
                {
                    lstAmbientConditions[index].SteelTemp = null;
                }
                else if (edtTxt.Text.Length > 0 && decimal.Parse(edtTxt.Text) <= 1000)
                {
                    string stValue = txtST.Text;
                    if (stValue.Contains(".") && stValue.Substring(stValue.IndexOf(".", StringComparison.CurrentCulture) + 1).Length == 3)
                    {
                        stValue = stValue.Substring(0, stValue.Length - 1);
                        edtTxt.Text = stValue;
                    }
                    else if (stValue.Contains("-") && stValue.Substring(stValue.IndexOf("-", StringComparison.CurrentCulture) + 1).Length == 4 && !stValue.Contains("."))
                    {
                        stValue = stValue.Substring(0, stValue.Length - 1);
                        edtTxt.Text = stValue;
                    }
                    lstAmbientConditions[index].SteelTemp = Convert.ToDecimal(stValue);
                    edtTxt.SetSelection(txtST.Text.Length);
                }
                else if (edtTxt.Text.Length > 0)
                {

                    string stValue = edtTxt.Text.ToString();
                    stValue = stValue.Substring(0, stValue.Length - 1);
                    edtTxt.Text = stValue;
                }
            }
            CalculateDeltaT();
        }

        private void ValueUpdated(EditText edtTxt)
        {

        }

        /// <summary>
        /// Runs only when both dry-bulb and wet-bulb values are stored. It evaluates an exponential
        /// vapour-pressure term for each temperature. It then subtracts a wet-bulb depression term
        /// from the wet-bulb value and divides by the dry-bulb value to get humidity in percent.
        /// Example with DT 20 and WT 15: the terms are about 23.37 and 17.05 and the depression
        /// term about 3.40, so rh ≈ (17.05 − 3.40) × 100 / 23.37 ≈ 58.4.
        /// </summary>
        private void RelativeHumidityCalculations()
        {
            if (lstAmbientConditions[index].DryBulbTemp.HasValue && lstAmbientConditions[index].WetBulbTemp.HasValue)
            {
                double rh = 0;
                DT = Convert.ToDouble(lstAmbientConditions[index].DryBulbTemp);
                WT = Convert.ToDouble(lstAmbientConditions[index].WetBulbTemp);
                double esat = 6.112 * (Math.Exp(17.502 * (DT) / (240.97 + (DT))));
                double eOut = 6.112 * (Math.Exp(17.502 * (WT) / (240.97 + (WT))));
                if (esat != 0)
                {
                    rh = ((eOut - (0.66875 * (1 + (0.00115 * (WT))) * ((DT) - (WT)))) * 100) / esat;
                }
                else
                {
                    rh = 0;
                }

                double e, m, b;
                // A negative humidity has no logarithm, so dew point is set to 0. Otherwise dew
                // point comes from ln(rh/100) and DT; rh 58.4 with DT 20 gives about 11.6. An rh
                // of exactly 0 gives NaN, which is handled below.
                if (rh < 0)
                {
                    DP = 0;
                }
                else
                {
                    double relH = Math.Log(rh / 100);
                    e = 17.27 * (DT);
                    m = 237.3 + (DT);
                    b = (relH + (e / m)) / 17.27;
                    DP = 237.3 * b / (1 - b);
                }
                // Convert.ToDecimal throws for NaN, infinity or doubles outside decimal's range;
                // humidity then falls back to 0.
                try
                {
                    lstAmbientConditions[index].RelHumidity = Convert.ToDecimal(Math.Round(rh, 1));
                }
                catch (Exception)
                {
                    rh = 0;
                    lstAmbientConditions[index].RelHumidity = Convert.ToDecimal(rh);
                }
                lstAmbientConditions[index].DewPoint = 0;
                // Writing txtRH fires RHValueUpdated. When txtRH does not have focus, that handler
                // stores this text directly and refreshes delta T.
                txtRH.Text = lstAmbientConditions[index].RelHumidity.ToString();
                // A NaN dew point leaves DewPoint at 0 and shows "0" without the unit.
                if (DP.ToString() != "NaN")
                {
                    lstAmbientConditions[index].DewPoint = Convert.ToDecimal(Math.Round(DP, 1));
                    txtDP.Text = lstAmbientConditions[index].DewPoint.ToString() + "°C";

                }
                else
                {
                    txtDP.Text = "0";
                }
                // Re-shows and repositions the humidity unit label after the text changed.
                SetModuloVisible(txtRH, txtRHModuloText);
            }
        }

        /// <summary>
        /// Recomputes dew point from the stored dry-bulb and humidity with the same logarithmic
        /// formula, so it also covers humidity typed directly. A humidity of 0 gives ln(0) and a
        /// NaN result, which leaves DewPoint at 0 and the shown dew point text unchanged.
        /// </summary>
        private void TemperatureCalculation()
        {
            if (lstAmbientConditions[index].DryBulbTemp.HasValue && lstAmbientConditions[index].RelHumidity.HasValue)
            {
                DT = Convert.ToDouble(lstAmbientConditions[index].DryBulbTemp);
                RelH = Convert.ToDouble(lstAmbientConditions[index].RelHumidity);
                double ph = Math.Log(RelH / 100);
                double q = 17.27 * (DT);
                double p = 237.3 + (DT);
                double n = ((ph + (q / p)) / 17.27);
                DP = 237.3 * (n) / (1 - n);
                lstAmbientConditions[index].DewPoint = 0;
                if (DP.ToString() != "NaN")
                {
                    lstAmbientConditions[index].DewPoint = Convert.ToDecimal(Math.Round(DP, 1));
                    txtDP.Text = lstAmbientConditions[index].DewPoint.ToString() + "°C";
                }

            }
        }

        /// <summary>
        /// Delta T is steel temperature minus dew point, rounded to one decimal; ST 14.5 and DP
        /// 11.6 give 2.9. Without both inputs the text is cleared, but the stored DeltaTemp keeps
        /// its previous value.
        /// </summary>
        private void CalculateDeltaT()
        {
            if (lstAmbientConditions[index].SteelTemp.HasValue && lstAmbientConditions[index].DewPoint.HasValue)
            {
                double ST = Convert.ToDouble(lstAmbientConditions[index].SteelTemp);
                DP = Convert.ToDouble(lstAmbientConditions[index].DewPoint);
                double deltaT = ST - DP;
                lstAmbientConditions[index].DeltaTemp = 0;
                if (Math.Round(deltaT, 1).ToString() != "NaN")
                {
                    lstAmbientConditions[index].DeltaTemp = Convert.ToDecimal(Math.Round(deltaT, 1));
                    SetDeltaTempTextColor();
                    txtDeltaT.Text = lstAmbientConditions[index].DeltaTemp.ToString() + "°C";
                }
                else
                {
                    txtDeltaT.Text = "0";
                }
            }
            else
            {
                txtDeltaT.Text = "";
            }
        }

        /// <summary>
        /// Values below 3 get the error colour, so 2.9 is flagged and 3.0 is not. A null DeltaTemp
        /// compares false and gets the normal colour.
        /// </summary>
        private void SetDeltaTempTextColor()
        {
            if (lstAmbientConditions[index].DeltaTemp < 3)
            {
                txtDeltaT.SetTextColor(ContextCompat.GetColorStateList(activity, Resource.Color.chart_temp_line_error));
            }
            else
            {
                txtDeltaT.SetTextColor(ContextCompat.GetColorStateList(activity, Resource.Color.chart_temp_line));
            }
        }

        /// <summary>
        /// Checking marks the row as third-party measured and, for a row whose InspectionRecordId
        /// is 0, clears both time fields and Hrs. Unchecking clears the flag and refills the
        /// default time through PopulateDefaultData. Only for a NoSurvey record does the box also
        /// enable or dim the fields, with checked meaning enabled at full opacity.
        /// </summary>
        private void ThirdPartyFunction()
        {
            thirdPartyCheckBox.CheckedChange += (sender, e) =>
            {
                float currentChange = 1f;
                if (e.IsChecked)
                {
                    lstAmbientConditions[index].ThirdPartyMeasurer = true;
                    if (sM_IR_InspectionRecords.AmbientCondition[index].InspectionRecordId == 0)
                    {
                        txtTime.Text = "";
                        txtMinutes.Text = "";
                        sM_IR_InspectionRecords.AmbientCondition[index].Hrs = null;
                    }
                    currentChange = 1f;
                }
                else
                {
                    lstAmbientConditions[index].ThirdPartyMeasurer = false;
                    PopulateDefaultData();
                    currentChange = 0.5f;
                }

                if (sM_IR_InspectionRecords.NoSurvey)
                {
                    EnableAllFields(thirdPartyCheckBox.Checked, currentChange);
                }
            };
        }

        private void TxtDays_TextChanged(object sender, TextChangedEventArgs e)
        {
            SaveDays();
        }

        #region SpinnerClickEvents

        /// <summary>
        /// Binds the wind adapter and preselects the entry whose ReferenceCodeId equals the stored
        /// wind ID. It then stores each later choice, with the "Select" entry storing null.
        /// </summary>
        private void WindConditionSpinner_ItemSelectListener()
        {
            WindSpinner.Adapter = scaleAdapter;
            if (lstAmbientConditions != null)
            {
                for (int i = 0; i < windCondition.Count; i++)
                {
                    if (windCondition[i].ReferenceCodeId == lstAmbientConditions[index].Weather_Conditions_and_Wind_2)
                    {
                        WindSpinner.SetSelection(i);
                        break;
                    }
                }
            }
            WindSpinner.ItemSelected += (sender, e) =>
            {
                var lastAdabter = (SpinnerAdapterAmbientCondition)WindSpinner.Adapter;
                if (windCondition[e.Position].Value == "Select")
                {
                    WindSpinner.SetSelection(e.Position);
                    lstAmbientConditions[index].Weather_Conditions_and_Wind_2 = null;
                }
                else
                {
                    lstAmbientConditions[index].Weather_Conditions_and_Wind_2 = windCondition[e.Position].ReferenceCodeId;
                }
            };
        }

        /// <summary>
        /// SetDataToWeatherAndWind binds the day or night adapter and preselects the stored entry
        /// before the handler is attached. The handler records the position on the adapter, then
        /// stores the chosen entry's ID from the list matching MeasuredDuringDayNight, falling back
        /// to the day list for any other value. Position 0 stores null.
        /// </summary>
        private void WeatherConditionSpinner_ItemSelectListener()
        {
            SetDataToWeatherAndWind();
            WeatherSpinner.ItemSelected += (sender, e) =>
            {
                ((SpinnerAdapterAmbientCondition)WeatherSpinner.Adapter).selectedPosition = e.Position;
                if (e.Position != 0)
                {
                    if (lstAmbientConditions[index].MeasuredDuringDayNight == 2289)
                    {
                        lstAmbientConditions[index].Weather_Conditions_and_Wind_1 = weatherConditionDay[e.Position].ReferenceCodeId;
                    }
                    else if (lstAmbientConditions[index].MeasuredDuringDayNight == 2291)
                    {
                        lstAmbientConditions[index].Weather_Conditions_and_Wind_1 = weatherConditionNight[e.Position].ReferenceCodeId;
                    }
                    else
                    {
                        lstAmbientConditions[index].Weather_Conditions_and_Wind_1 = weatherConditionDay[e.Position].ReferenceCodeId;
                    }
                }
                else
                {
                    lstAmbientConditions[index].Weather_Conditions_and_Wind_1 = null;
                }
            };
        }

        /// <summary>
        /// The stored ID is cleared first and then set from the chosen entry, so position 0
        /// ("Select") leaves it null. Ventilation shares the Weather_Conditions_and_Wind_1 field
        /// with the weather spinner; only one of the two layouts is wired up.
        /// </summary>
        private void AirVentilation_ItemSelectedListener()
        {
            _mSpinnerAirVentilation.ItemSelected += (sender, e) =>
            {
                ((SpinnerAdapterAmbientCondition)_mSpinnerAirVentilation.Adapter).selectedPosition = e.Position;
                lstAmbientConditions[index].Weather_Conditions_and_Wind_1 = null;
                if (e.Position != 0)
                {
                    lstAmbientConditions[index].Weather_Conditions_and_Wind_1 = _mAirVentilation[e.Position].ReferenceCodeId;
                }

            };
        }
        #endregion

        /// <summary>
        /// Empty text or a lone "-" counts as 0, so pressing minus on an empty field shows -1;
        /// there is no lower bound. Setting the text fires TxtDays_TextChanged, which saves the new
        /// count.
        /// </summary>
        void OnClickDaysDown(object sender, EventArgs e)
        {
            int value;
            if (txtDays.Text != "" && txtDays.Text != "-")
            {
                value = Convert.ToInt32(txtDays.Text);
            }
            else
            {
                value = 0;
            }
            value -= 1;
            txtDays.Text = value.ToString();
        }

        /// <summary>
        /// Mirror of OnClickDaysDown that adds one; an empty field becomes 1.
        /// </summary>
        void OnClickDaysUp(object sender, EventArgs e)
        {
            int value;
            if (txtDays.Text != "" && txtDays.Text != "-")
            {
                value = Convert.ToInt32(txtDays.Text);
            }
            else
            {
                value = 0;
            }
            value += 1;
            txtDays.Text = value.ToString();

        }

        /// <summary>
        /// Empty text or a lone "-" stores 0 rather than null; anything else is converted as an
        /// integer.
        /// </summary>
        private void SaveDays()
        {
            var days = txtDays.Text.ToString().Trim();
            if (days == "" || days == "-")
            {
                lstAmbientConditions[index].Days = 0;
            }
            else
            {
                lstAmbientConditions[index].Days = Convert.ToInt32(days);
            }
        }

        #region Textview Hour and Minute format

        /// <summary>
        /// Fills the time fields from DefaultStartTime only when no time is stored; the array holds
        /// hours at [0] and minutes at [1]. Each text assignment already runs SaveStartTime through
        /// the listeners, and the final call saves whatever the fields show, even when nothing was
        /// filled.
        /// </summary>
        public void PopulateDefaultData()
        {
            string[] defaultHoursandMinsArray = defaultStartTime.DefaultHoursandMins();

            if (lstAmbientConditions[index].Hrs == null)
            {
                txtMinutes.Text = defaultHoursandMinsArray[1];
                txtTime.Text = defaultHoursandMinsArray[0];
            }

            SaveStartTime();
        }

        /// <summary>
        /// Writes the stored Hrs into the fields padded to two digits, so 7:05 becomes "07" and
        /// "05". During construction this runs before the text listeners exist, so it does not
        /// re-save.
        /// </summary>
        private void SetAmbientHrs()
        {
            if (lstAmbientConditions[index].Hrs != null)
            {
                TimeSpan hrs = (TimeSpan)lstAmbientConditions[index].Hrs;
                txtMinutes.Text = hrs.Minutes.ToString();
                if (txtMinutes.Text.Length == 1)
                {
                    txtMinutes.Text = "0" + hrs.Minutes.ToString();
                }
                txtTime.Text = hrs.Hours.ToString();
                if (txtTime.Text.Length == 1)
                {
                    txtTime.Text = "0" + hrs.Hours.ToString();
                }
            }
        }

        void TxtMinutes_TextChanged(object sender, EventArgs e)
        {
            SaveStartTime();
        }

        /// <summary>
        /// If both fields are empty, null is stored. Otherwise a missing part counts as 0, so hours
        /// "7" with empty minutes store 07:00.
        /// </summary>
        private void SaveStartTime()
        {
            var minutes = txtMinutes.Text.ToString().Trim();
            var hours = txtTime.Text.ToString().Trim();

            int i = 0;
            int j = 0;
            if (minutes.Equals("") && hours.Equals(""))
            {
                lstAmbientConditions[index].Hrs = null;
            }
            else
            {
                if (minutes != "")
                {
                    i = int.Parse(minutes);
                    // Out-of-range minutes reset the field to "00". That raises TextChanged and
                    // re-runs this method before this call goes on to store its own reset value of
                    // 0.
                    if (i > 59 || i < 0)
                    {
                        i = 0;
                        txtMinutes.Text = "00";
                        txtMinutes.SetSelection(txtMinutes.Text.Length);
                    }
                }

                if (hours != "")
                {
                    j = int.Parse(hours);
                    // Hours outside 0–23 are reset the same way; "25" becomes "00" and is stored
                    // as hour 0.
                    if (j > 23 || j < 0)
                    {
                        j = 0;
                        txtTime.Text = "00";
                        txtTime.SetSelection(txtTime.Text.Length);
                    }
                }

                TimeSpan hrs = new TimeSpan(j, i, 0);
                lstAmbientConditions[index].Hrs = hrs;
            }
        }

        /// <summary>
        /// Serves both minute buttons, telling them apart by ID, and steps by 15 through
        /// HourAndMinutes.ChangeTime, whose result holds hours at [0] and minutes at [1]. Minutes
        /// are written first; each write fires SaveStartTime, so Hrs ends up built from both new
        /// values.
        /// </summary>
        void BtnMinuteUpClick(object sender, EventArgs e)
        {
            View currentView = sender as Button;

            string[] hoursandminsArray;
            var minutes = txtMinutes.Text.ToString().Trim();
            var hours = txtTime.Text.ToString().Trim();
            if (currentView.Id == Resource.Id.btnMinuteUp)
            {
                hoursandminsArray = hoursandmins.ChangeTime(hours, minutes, true, 15);
                txtMinutes.Text = hoursandminsArray[1];
                txtTime.Text = hoursandminsArray[0];
            }

            if (currentView.Id == Resource.Id.btnMinuteDown)
            {
                hoursandminsArray = hoursandmins.ChangeTime(hours, minutes, false, 15);
                txtMinutes.Text = hoursandminsArray[1];
                txtTime.Text = hoursandminsArray[0];
            }
        }

        /// <summary>
        /// Serves both hour buttons the same way through TimeHourChangeInspection, which takes no
        /// step size here. The returned minutes are written back too, so that method may change
        /// them along with the hour.
        /// </summary>
        void BtnTimeUpClick(object sender, EventArgs e)
        {
            View currentView = sender as Button;

            string[] hoursandminsArray;
            var hours = txtTime.Text.ToString().Trim();
            var minutes = txtMinutes.Text.ToString().Trim();
            if (currentView.Id == Resource.Id.btnTimeUp)
            {
                hoursandminsArray = hoursandmins.TimeHourChangeInspection(hours, minutes, true);
                txtMinutes.Text = hoursandminsArray[1];
                txtTime.Text = hoursandminsArray[0];
            }

            if (currentView.Id == Resource.Id.btnTimeDown)
            {
                hoursandminsArray = hoursandmins.TimeHourChangeInspection(hours, minutes, false);
                txtMinutes.Text = hoursandminsArray[1];
                txtTime.Text = hoursandminsArray[0];
            }
        }
        #endregion

        /// <summary>
        /// Returns the layout built in the constructor; the caller adds it to its list.
        /// </summary>
        public View GetView()
        {
            return view;
        }

        public void UpDateView(BasExpandableAdapter basExpandableAdapter)
        {
        }

        /// <summary>
        /// Copies stored values into the views while the parsing handlers are not yet attached.
        /// Each numeric field is therefore shown as stored, without trimming or recalculation.
        /// </summary>
        private void PopulateDataOnEditMode()
        {

            SetTextToDryBulbTemp();
            SetTextToWetBulbTemp();
            SetTextToRelHumidity();
            SetTextToDewPoint();
            SetTextToSteelTemp();
            SetTextToDeltaTemp();
            if (referenceCode == "SPGHU" || referenceCode == "SPGEI")
            {
                SetDataToWeatherAndWind();
            }
            else
            {
                _mSpinnerAirVentilation.Adapter = _mAirVentilationAdapter;
                // Preselects the stored ventilation entry, comparing a null stored ID as 0.
                for (int i = 0; i < _mAirVentilation.Count; i++)
                {
                    if (_mAirVentilation[i].ReferenceCodeId == lstAmbientConditions[index].Weather_Conditions_and_Wind_1.GetValueOrDefault())
                    {
                        _mSpinnerAirVentilation.SetSelection(i);
                        break;
                    }
                }
                // The day/night listeners are attached only for the weather layout, so in this
                // layout the day/night fields are cleared on the model.
                if (lstAmbientConditions != null && lstAmbientConditions.Count > 0 && lstAmbientConditions[index] != null)
                {
                    lstAmbientConditions[index].MeasuredDuringDayNight = null;
                    lstAmbientConditions[index].MeasuredDuringDayNightValue = string.Empty;
                }
            }
            if (lstAmbientConditions[index].Days != null)
            {
                txtDays.Text = lstAmbientConditions[index].Days.ToString();
            }
            // Only a true flag checks the box; false and null both leave it as the layout set it.
            if (lstAmbientConditions[index].ThirdPartyMeasurer != null)
            {
                if (lstAmbientConditions[index].ThirdPartyMeasurer == true)
                {
                    thirdPartyCheckBox.Checked = true;
                }
            }
            // Without a stored time both fields are emptied, which also clears any text the layout
            // supplied.
            if (lstAmbientConditions[index].Hrs != null)
            {
                SetAmbientHrs();
            }
            else
            {
                txtMinutes.Text = "";
                txtTime.Text = "";
            }
        }
        /// <summary>
        /// Both buttons get white text, once a day/night value is chosen.
        /// </summary>
        private void DayNightTextColorSelection()
        {
            dayButton.SetTextColor(ContextCompat.GetColorStateList(activity, Resource.Color.white));
            nightButton.SetTextColor(ContextCompat.GetColorStateList(activity, Resource.Color.white));
        }

        /// <summary>
        /// With no stored day/night value, a new record (InspectionRecordsID 0) defaults to the day
        /// value 2289, while an existing record keeps null and greys both buttons. Either way the
        /// day adapter is bound, the stored weather is preselected and the ranked background
        /// applied. The second part then restyles and rebinds for whatever value is now stored, so
        /// a new record passes through both parts.
        /// </summary>
        private void SetDataToWeatherAndWind()
        {
            if (lstAmbientConditions[index].MeasuredDuringDayNight == null)
            {
                if (sM_IR_InspectionRecords.InspectionRecordsID == 0)
                {
                    lstAmbientConditions[index].MeasuredDuringDayNight = 2289;
                    dayButton.SetBackgroundResource(Resource.Drawable.To_2);
                    nightButton.SetBackgroundResource(Resource.Drawable.from_1);
                }
                else
                {
                    dayButton.SetTextColor(ContextCompat.GetColorStateList(activity, Resource.Color.grey));
                    nightButton.SetTextColor(ContextCompat.GetColorStateList(activity, Resource.Color.grey));
                }
                WeatherSpinner.Adapter = weatherConditionAdaptarDay;
                for (int i = 0; i < weatherConditionDay.Count; i++)
                {
                    if (lstAmbientConditions[index].Weather_Conditions_and_Wind_1.GetValueOrDefault() == weatherConditionDay[i].ReferenceCodeId)
                    {
                        WeatherSpinner.SetSelection(i);
                        break;
                    }
                }
                DayNightLayout.SetBackgroundResource(Resource.Drawable.ranked);
            }

            if (lstAmbientConditions[index].MeasuredDuringDayNight == 2289)
            {
                dayButton.SetBackgroundResource(Resource.Drawable.To_2);
                nightButton.SetBackgroundResource(Resource.Drawable.from_1);
                DayNightTextColorSelection();
                WeatherSpinner.Adapter = weatherConditionAdaptarDay;
                for (int i = 0; i < weatherConditionDay.Count; i++)
                {
                    if (lstAmbientConditions[index].Weather_Conditions_and_Wind_1.GetValueOrDefault() == weatherConditionDay[i].ReferenceCodeId)
                    {
                        WeatherSpinner.SetSelection(i);
                        break;
                    }
                }
            }
            else if (lstAmbientConditions[index].MeasuredDuringDayNight == 2291)
            {
                nightButton.SetBackgroundResource(Resource.Drawable.from_2);
                dayButton.SetBackgroundResource(Resource.Drawable.To_1);
                DayNightTextColorSelection();
                // Night entries come from their own list, so the stored weather ID is searched in
                // weatherConditionNight rather than the day list.
                WeatherSpinner.Adapter = weatherConditionAdaptarNight;
                for (int i = 0; i < weatherConditionNight.Count; i++)
                {
                    if (lstAmbientConditions[index].Weather_Conditions_and_Wind_1.GetValueOrDefault() == weatherConditionNight[i].ReferenceCodeId)
                    {
                        WeatherSpinner.SetSelection(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Restores the dry-bulb text and positions its unit label; the text listeners are not
        /// attached yet, so no calculation runs.
        /// </summary>
        private void SetTextToDryBulbTemp()
        {
            if (lstAmbientConditions[index].DryBulbTemp != null)
            {
                txtDT.Text = lstAmbientConditions[index].DryBulbTemp.ToString();
                SetModuloVisible(txtDT, txtDTModuloText);
            }
        }

        private void SetTextToSteelTemp()
        {
            if (lstAmbientConditions[index].SteelTemp != null)
            {
                txtST.Text = lstAmbientConditions[index].SteelTemp.ToString();
                SetModuloVisible(txtST, txtSTModuloText);
            }
        }

        private void SetTextToWetBulbTemp()
        {
            if (lstAmbientConditions[index].WetBulbTemp != null)
            {
                txtWt.Text = lstAmbientConditions[index].WetBulbTemp.ToString();
                SetModuloVisible(txtWt, txtWTModuloText);
            }
        }

        private void SetTextToRelHumidity()
        {
            if (lstAmbientConditions[index].RelHumidity != null)
            {
                txtRH.Text = lstAmbientConditions[index].RelHumidity.ToString();
                SetModuloVisible(txtRH, txtRHModuloText);
            }
        }

        /// <summary>
        /// Dew point and delta T are display-only, so the unit is appended to the text instead of
        /// shown in a separate label.
        /// </summary>
        private void SetTextToDewPoint()
        {
            if (lstAmbientConditions[index].DewPoint != null)
            {
                txtDP.Text = lstAmbientConditions[index].DewPoint.ToString() + "°C";

            }
        }

        private void SetTextToDeltaTemp()
        {
            if (lstAmbientConditions[index].DeltaTemp != null)
            {
                txtDeltaT.Text = lstAmbientConditions[index].DeltaTemp.ToString() + "°C";
                SetDeltaTempTextColor();
            }
        }

        /// <summary>
        /// Records not marked NoSurvey are always fully enabled. For NoSurvey records the fields
        /// are enabled only when this row is third-party measured; otherwise they are disabled and
        /// drawn at half opacity.
        /// </summary>
        private void IfNotObservedChecked()
        {
            if (sM_IR_InspectionRecords.NoSurvey)
            {
                if (sM_IR_InspectionRecords.AmbientCondition[index].ThirdPartyMeasurer.GetValueOrDefault())
                    EnableAllFields(true, 1f);
                else
                    EnableAllFields(false, 0.5f);
            }
            else
                EnableAllFields(true, 1f);
        }

        /// <summary>
        /// Applies one enabled state and opacity to the input and result views, including controls
        /// of the hidden layout. The four unit labels only get the opacity.
        /// </summary>
        private void EnableAllFields(bool isEnabled, float alphaVal)
        {
            btnTimeUp.Enabled = isEnabled;
            btnTimeDown.Enabled = isEnabled;
            btnMinuteUp.Enabled = isEnabled;
            btnMinuteDown.Enabled = isEnabled;
            btnDaysUp.Enabled = isEnabled;
            btnDaysDown.Enabled = isEnabled;
            dayButton.Enabled = isEnabled;
            nightButton.Enabled = isEnabled;
            WeatherSpinner.Enabled = isEnabled;
            WindSpinner.Enabled = isEnabled;
            _mSpinnerAirVentilation.Enabled = isEnabled;
            txtTime.Enabled = isEnabled;
            txtMinutes.Enabled = isEnabled;
            txtDays.Enabled = isEnabled;
            txtDT.Enabled = isEnabled;
            txtWt.Enabled = isEnabled;
            txtRH.Enabled = isEnabled;
            txtDP.Enabled = isEnabled;
            txtST.Enabled = isEnabled;
            txtDeltaT.Enabled = isEnabled;

            btnTimeUp.Alpha = alphaVal;
            btnTimeDown.Alpha = alphaVal;
            btnMinuteUp.Alpha = alphaVal;
            btnMinuteDown.Alpha = alphaVal;
            btnDaysUp.Alpha = alphaVal;
            btnDaysDown.Alpha = alphaVal;
            dayButton.Alpha = alphaVal;
            nightButton.Alpha = alphaVal;
            WeatherSpinner.Alpha = alphaVal;
            WindSpinner.Alpha = alphaVal;
            _mSpinnerAirVentilation.Alpha = alphaVal;
            txtTime.Alpha = alphaVal;
            txtMinutes.Alpha = alphaVal;
            txtDays.Alpha = alphaVal;
            txtDT.Alpha = alphaVal;
            txtWt.Alpha = alphaVal;
            txtRH.Alpha = alphaVal;
            txtDP.Alpha = alphaVal;
            txtST.Alpha = alphaVal;
            txtDeltaT.Alpha = alphaVal;
            txtDTModuloText.Alpha = alphaVal;
            txtRHModuloText.Alpha = alphaVal;
            txtSTModuloText.Alpha = alphaVal;
            txtWTModuloText.Alpha = alphaVal;
        }
    }
}
