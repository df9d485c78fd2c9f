/*
 * Drives one inspection row for the immersion and service time of an application, reading and
 * writing the shared sM_IR_InspectionRecords held by the BaseController. The first
 * ActualImmersionFI entry decides the layout. When it is immersed, the row shows the application
 * date, an actual immersion date and time, and a temperature spinner that derives a recommended
 * immersion date and time from the recoat details. Otherwise it shows only the active position and
 * a popup button. OnResume fills the fields from the record, and the text, spinner and picker
 * handlers write edits back, refresh the AG validation notes and the status icon, and mirror
 * values into the active entry of MultiPositionList. Text and spinner handlers act only between
 * OnResume and OnPause, and the multi-position popup edits every position through
 * RowMultiImmersionTimeAdapter before its save copies the active position back into the record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.Utils;
using Sitemaster.Models.BusinessModel;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Dialog = Android.App.Dialog;
using View = Android.Views.View;

namespace Sitemaster.Droid.UI.Row
{
    /// <summary>
    /// Row whose view comes from OnCreateView and GetView; OnResume and OnPause switch its edit
    /// handlers on and off through isResumeCalled.
    /// </summary>
    [Activity(Label = "RowImmersionAndServiceTime")]
    public class RowImmersionAndServiceTime : BaseRow
    {
        readonly Activity _mActivity;
        readonly BaseController _mBaseController;
        View immersionView;
        /// <summary>
        /// Per-position immersion data. Every method reads index 0, and CbCopyToAll_CheckedChange
        /// also indexes it in step with MultiPositionList.
        /// </summary>
        List<ActualImmersionFI> _mActualImmersionFI;
        TextView _mTxtFullApplicationDate;
        TextView _mTxtRecomText;
        TextView _mTxtRecomendedDate;
        TextView _mTxtActualImmersion;

        Spinner _mSpinnerTempreture;
        Button _mBtnSelectDate;
        TextView _mtxtRecomImmValidation;
        ImageView _mImgImmersionStatus;

        /// <summary>
        /// Temperature reference per spinner position: index 0 holds 0 for no selection, index 1
        /// the recoat MinImmersionTimeFrom and index 2 MinImmersionTimeTo, each taken as 0 when
        /// null. The spinner handler compares the stored MinImmersionTemp with the entry at the
        /// selected position to tell a real change from a restored selection.
        /// </summary>
        List<long> ImmersionReference = new List<long>();
        Button _mBtnHourUP;
        Button _mBtnHourDown;
        Button _mBtnMinUp;
        Button _mBtnMinDown;
        Button btnPopupImmersion;
        /// <summary>
        /// Posts the spinner restyling after a 100 ms delay.
        /// </summary>
        readonly Handler h = new Handler();

        EditText _mEdtHour;
        EditText _mEdtMin;
        Button openRecommDateCalender;
        Button _mBtnRecommHourUp;
        Button _mBtnRecommHourDown;
        Button _mBtnRecommMinuteUp;
        Button _mBtnRecommMinuteDown;
        EditText _medtRecommHour;
        EditText _medtRecommMinute;
        Button cancelbutton;
        Button saveButton;
        Button btnPopupNonImmersion;
        TextView txtApplicationheader;
        public TextView txtNonImmersedPos;
        TextView txtDoubleDagger;
        LinearLayout _mLayoutMultiPosImmersion;
        LinearLayout _mImmersionLayout3;

        /// <summary>
        /// Shared helper for the up and down buttons; its result holds the new hour at index 0 and
        /// the new minute at index 1.
        /// </summary>
        HourAndMinutes _mHourAndMinutes;
        CheckBox cbCopyToAll;
        LinearLayout _mRowImmersionRecom;
        LinearLayout _mLayoutImmersion;

        /// <summary>
        /// Adapter for the multi-position popup. A new one is made each time the popup opens, and
        /// its list becomes MultiPositionList when Save is pressed.
        /// </summary>
        RowMultiImmersionTimeAdapter multiZoneCoatingDefectsAdapter;

        /// <summary>
        /// True only between OnResume and OnPause. Text and spinner handlers check it, so events
        /// raised while the row is not resumed write nothing to the record.
        /// </summary>
        private bool isResumeCalled = false;
        /// <summary>
        /// Alpha for the recommended time step buttons while no temperature is chosen; they get 1
        /// when enabled.
        /// </summary>
        const float alphaVal = 0.5f;
        /// <summary>
        /// Last recommended date and time derived by the spinner handler. It starts at the
        /// application date before any offset is added.
        /// </summary>
        private DateTime recomDateTime;
        private FIIRDL fIIRDL;
        /// <summary>
        /// Result of the last GetAGNotes call. It is recomputed only when recoat details exist, so
        /// otherwise the value from an earlier call, or null, stays in use.
        /// </summary>
        private AGValidationNotes aGValidationNotes;

        /// <summary>
        /// Leaves the activity, controller and immersion list unset, while OnCreateView
        /// dereferences all three.
        /// </summary>
        public RowImmersionAndServiceTime()
        {

        }

        /// <summary>
        /// Expects a non-empty list, since index 0 supplies the immersion flag, dates and recoat
        /// details used throughout. ImmersionReference ends with one entry when there are no recoat
        /// details and three otherwise; for example, From 10 and To 20 give [0, 10, 20].
        /// </summary>
        public RowImmersionAndServiceTime(Activity _Activity, BaseController _BaseController, List<ActualImmersionFI> _ActualImmersionFI)
        {
            _mActivity = _Activity;
            _mActualImmersionFI = _ActualImmersionFI;
            _mBaseController = _BaseController;
            fIIRDL = new FIIRDL();
            _mHourAndMinutes = new HourAndMinutes();
            ImmersionReference.Add(0);
            if (_mActualImmersionFI[0].recoatTimeDetails?.Count > 0)
            {
                ImmersionReference.Add(_mActualImmersionFI[0].recoatTimeDetails[0].MinImmersionTimeFrom.GetValueOrDefault());
                ImmersionReference.Add(_mActualImmersionFI[0].recoatTimeDetails[0].MinImmersionTimeTo.GetValueOrDefault());
            }
        }
        /// <summary>
        /// Builds the view for one of two layouts, chosen by ConditionImmersed of the first entry.
        /// The controller's changed flag is read before the setup and handed back to
        /// UpdateHasChanged after it.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            bool tempBool = _mBaseController.GetHasChangedFromBaseController();
            immersionView = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.sub_row_immersion_and_servicetime, null);
            if (_mActualImmersionFI[0].ConditionImmersed)
            {
                // FindViews must run before the two text-change hookups, because they attach to
                // the EditTexts it finds.
                FindViews();
                SetTimeTextChangeEvent();
                SetRecommTimeTextChangeEvent();
            }
            else
            {
                // Non-immersed case: the time block and recommended row are hidden, and only the
                // active position name and the popup button remain.
                _mImmersionLayout3 = immersionView.FindViewById<LinearLayout>(Resource.Id.layout3);
                _mRowImmersionRecom = immersionView.FindViewById<LinearLayout>(Resource.Id.rowRecomImmersion);
                btnPopupNonImmersion = immersionView.FindViewById<Button>(Resource.Id.btnPopupNonImmersion);
                txtApplicationheader = immersionView.FindViewById<TextView>(Resource.Id.txtApplicationheader);
                _mTxtFullApplicationDate = immersionView.FindViewById<TextView>(Resource.Id.txtFullApplicationDate);
                _mImmersionLayout3.Visibility = ViewStates.Gone;
                _mRowImmersionRecom.Visibility = ViewStates.Gone;
                btnPopupNonImmersion.Visibility = ViewStates.Visible;
                string text = GetString(Resource.String.SelectPosText);
                // Keeps only the first 21 characters of the localized SelectPosText, so that
                // string must be at least 21 characters long.
                txtApplicationheader.Text = string.Format("{0}:", text.Substring(0, 21));
                // The active position is the first one with IsActive set. Its index is then used
                // to read the name from the same list, so one active position must exist.
                var multipos = _mBaseController.sM_IR_InspectionRecords.MultiPositionList.FirstOrDefault(x => x.IsActive);
                int index = _mBaseController.sM_IR_InspectionRecords.MultiPositionList.IndexOf(multipos);
                _mTxtFullApplicationDate.Text = _mBaseController.sM_IR_InspectionRecords.MultiPositionList[index].PositionName;
                btnPopupNonImmersion.Click += MultiPositionImmersionTime;
            }
            _mBaseController.UpdateHasChanged(tempBool);
            // CurrentView is set for BaseRow, and GetView later returns the same view.
            CurrentView = immersionView;
            return immersionView;
        }

        /// <summary>
        /// Both recommended time fields share one handler, so typing in either one saves the hour
        /// and minute together.
        /// </summary>
        private void SetRecommTimeTextChangeEvent()
        {
            _medtRecommHour.TextChanged += OnTextChangeOfRecommTime;
            _medtRecommMinute.TextChanged += OnTextChangeOfRecommTime;
        }

        /// <summary>
        /// Saves the recommended hour and minute, then recomputes the AG notes and the status icon
        /// from them. Programmatic text sets also fire it, including those from
        /// PopulateRecomendedTime and the recommended up and down buttons.
        /// </summary>
        private void OnTextChangeOfRecommTime(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (isResumeCalled)
            {
                SaveRecommendedTime();
                DisplayImmersionValidationOnDateChange();
                EnableDisableStatusIcon();
            }
        }

        /// <summary>
        /// isResumeCalled is set before PopulateData, so the text handlers that PopulateData fires
        /// do run and write the same values back to the record. The changed flag read at the start
        /// is handed back at the end.
        /// </summary>
        public override void OnResume()
        {
            bool tempBool = _mBaseController.GetHasChangedFromBaseController();
            base.OnResume();
            isResumeCalled = true;
            if (_mActualImmersionFI[0].ConditionImmersed)
            {
                PopulateData(); 
            }
            _mBaseController.UpdateHasChanged(tempBool);
        }

        /// <summary>
        /// Looks up every view of the immersed layout and wires its handlers. Because handlers are
        /// added with +=, this must run once per inflated view, or each event would be handled more
        /// than once.
        /// </summary>
        private void FindViews()
        {
            _mTxtFullApplicationDate = immersionView.FindViewById<TextView>(Resource.Id.txtFullApplicationDate);
            _mTxtRecomText = immersionView.FindViewById<TextView>(Resource.Id.txtRecomText);
            _mTxtRecomendedDate = immersionView.FindViewById<TextView>(Resource.Id.txtRecomImmersionDate);
            _mTxtActualImmersion = immersionView.FindViewById<TextView>(Resource.Id.txtActualImmersion);
            _mEdtHour = immersionView.FindViewById<EditText>(Resource.Id.edtHour);
            _mEdtMin = immersionView.FindViewById<EditText>(Resource.Id.edtMin);
            _mRowImmersionRecom = immersionView.FindViewById<LinearLayout>(Resource.Id.rowRecomImmersion);
            _mSpinnerTempreture = immersionView.FindViewById<Spinner>(Resource.Id.spinnerFISurfaceTempreture);
            _mBtnSelectDate = immersionView.FindViewById<Button>(Resource.Id.btnSelectDate);
            _mBtnHourUP = immersionView.FindViewById<Button>(Resource.Id.btnHourUp);
            _mBtnHourDown = immersionView.FindViewById<Button>(Resource.Id.btnHourDown);
            _mBtnMinUp = immersionView.FindViewById<Button>(Resource.Id.btnMinUp);
            _mBtnMinDown = immersionView.FindViewById<Button>(Resource.Id.btnMinDown);
            _mLayoutImmersion = immersionView.FindViewById<LinearLayout>(Resource.Id.layout3);
            btnPopupImmersion = immersionView.FindViewById<Button>(Resource.Id.btnPopupImmersion);
            openRecommDateCalender = immersionView.FindViewById<Button>(Resource.Id.btnOpenRecommDateCalender);
            _mBtnRecommHourUp = immersionView.FindViewById<Button>(Resource.Id.btnRecommHourUp);
            _mBtnRecommHourDown = immersionView.FindViewById<Button>(Resource.Id.btnRecommHourDown);
            _mBtnRecommMinuteUp = immersionView.FindViewById<Button>(Resource.Id.btnRecommMinuteUp);
            _mBtnRecommMinuteDown = immersionView.FindViewById<Button>(Resource.Id.btnRecommMinuteDown);
            _medtRecommHour = immersionView.FindViewById<EditText>(Resource.Id.edtRecommHour);
            _medtRecommMinute = immersionView.FindViewById<EditText>(Resource.Id.edtRecommMinute);
            _mtxtRecomImmValidation = immersionView.FindViewById<TextView>(Resource.Id.txtRecomImmValition);
            _mImgImmersionStatus = immersionView.FindViewById<ImageView>(Resource.Id.imgImmersionStatus);
            txtDoubleDagger = immersionView.FindViewById<TextView>(Resource.Id.txtDoubleDagger);
            _mSpinnerTempreture.ItemSelected += _mSpinnerTempreture_ItemSelected;
            // The spinner gets an adapter only when recoat details exist, which keeps its
            // positions in line with the three ImmersionReference entries.
            if (_mActualImmersionFI[0].recoatTimeDetails?.Count > 0)
            {
                RecoatTimesBOAdaptor recoatTimesBOAdaptor = new RecoatTimesBOAdaptor(_mActualImmersionFI[0].recoatTimeDetails[0]);
                _mSpinnerTempreture.Adapter = recoatTimesBOAdaptor;
            }
            _mBtnSelectDate.Click += _mBtnSelectDate_Click;
            _mBtnHourUP.Click += _mBtnHourUP_Click;
            _mBtnHourDown.Click += _mBtnHourDown_Click;
            _mBtnMinUp.Click += _mBtnMinUp_Click;
            _mBtnMinDown.Click += _mBtnMinDown_Click;
            openRecommDateCalender.Click += OpenRecommDateCalender;
            // Each pair of up and down buttons shares one handler, which reads the direction from
            // the sender's Id.
            _mBtnRecommHourUp.Click += ChangeRecommTimeHour;
            _mBtnRecommHourDown.Click += ChangeRecommTimeHour;
            _mBtnRecommMinuteUp.Click += ChangeRecommTimeMin;
            _mBtnRecommMinuteDown.Click += ChangeRecommTimeMin;
            
            // The multi-position popup button appears only with two or more positions. With a null
            // list or a single position it is hidden and not wired.
            if (_mBaseController.sM_IR_InspectionRecords.MultiPositionList == null || _mBaseController.sM_IR_InspectionRecords.MultiPositionList.Count <= 1)
            {
                btnPopupImmersion.Visibility = ViewStates.Gone;
            }
            else
            {
                btnPopupImmersion.Visibility = ViewStates.Visible;
                btnPopupImmersion.Click += MultiPositionImmersionTime;
            }
        }

        /// <summary>
        /// Steps the recommended time by 15 minutes, up or down depending on the button Id. Any
        /// carry into the hour is left to HourAndMinutes.ChangeTime. The minute is written before
        /// the hour, and each write fires OnTextChangeOfRecommTime, so the save runs twice and only
        /// the second run sees both new values.
        /// </summary>
        private void ChangeRecommTimeMin(object sender, EventArgs e)
        {
            Button button = sender as Button;
            string[] timeResult;
            string str_min = _medtRecommMinute.Text.ToString().Trim();
            string str_hour = _medtRecommHour.Text.ToString().Trim();
            if (button.Id == Resource.Id.btnRecommMinuteUp)
            {
                timeResult = _mHourAndMinutes.ChangeTime(str_hour, str_min, true, 15);
            }
            else
            {
                timeResult = _mHourAndMinutes.ChangeTime(str_hour, str_min, false, 15);
            }
            _medtRecommMinute.Text = timeResult[1];
            _medtRecommHour.Text = timeResult[0];
        }


        /// <summary>
        /// Same pattern as ChangeRecommTimeMin, but it steps the hour through
        /// TimeHourChangeInspection.
        /// </summary>
        private void ChangeRecommTimeHour(object sender, EventArgs e)
        {
            Button button = sender as Button;
            string[] timeResult;
            string str_min = _medtRecommMinute.Text.ToString().Trim();
            string str_hour = _medtRecommHour.Text.ToString().Trim();
            if (button.Id == Resource.Id.btnRecommHourUp)
            {
                timeResult = _mHourAndMinutes.TimeHourChangeInspection(str_hour, str_min, true);
            }
            else
            {
                timeResult = _mHourAndMinutes.TimeHourChangeInspection(str_hour, str_min, false);
            }
            _medtRecommMinute.Text = timeResult[1];
            _medtRecommHour.Text = timeResult[0];
        }

        /// <summary>
        /// Opens a date picker for the recommended date. Its minimum is the full application date,
        /// which is DateTime.MinValue when that date is null.
        /// </summary>
        private void OpenRecommDateCalender(object sender, EventArgs e)
        {
            // The picker callback stores only the date part of the picked value, the precision
            // that DateFormat shows.
            DatePickerFragment datePickerFragment = DatePickerFragment.NewInstance(delegate (DateTime time)
            {
                _mTxtRecomendedDate.Text = time.ToString(ResourceConstants.DateFormat);
                _mBaseController.sM_IR_InspectionRecords.RecomImmersionDate = time.Date;
                DisplayImmersionValidationOnDateChange();
                EnableDisableStatusIcon();
            });
            datePickerFragment.SetMinimumDate(_mActualImmersionFI[0].FullApplicationSystemDate.GetValueOrDefault());
            // The picker starts at today when no date is shown; otherwise it starts at the shown
            // text parsed back with Convert.ToDateTime, so DateFormat output has to parse in the
            // current culture.
            if (string.IsNullOrEmpty(_mTxtRecomendedDate.Text))
            {
                datePickerFragment.UpdateSelectedDate(DateTime.Now);
            }
            else 
            {
                datePickerFragment.UpdateSelectedDate(System.Convert.ToDateTime(_mTxtRecomendedDate.Text));
            }
            datePickerFragment.Show(_mActivity.FragmentManager, DatePickerFragment.TAG);
        }

        /// <summary>
        /// to update the SM_IR_InspectionRecords.AGValidaitonDate value when inspection recommended immersion date and time is changed
        /// </summary>

        private void DisplayImmersionValidationOnDateChange()
        {
            // Null inputs fall back to defaults: Convert.ToDateTime gives DateTime.MinValue for a
            // null date, the temperature becomes 0, and a missing recommended time becomes
            // TimeSpan.Zero.
            DateTime applicationSystemDate = Convert.ToDateTime(_mActualImmersionFI[0].FullApplicationSystemDate);
            long surfaceTemp = _mBaseController.sM_IR_InspectionRecords.MinImmersionTemp != null ? (long)_mBaseController.sM_IR_InspectionRecords.MinImmersionTemp : 0;
            var recoatTimesBO = _mActualImmersionFI[0].recoatTimeDetails?.Count > 0 ? _mActualImmersionFI[0].recoatTimeDetails[0] : null;
            DateTime recoatDate = Convert.ToDateTime(_mBaseController.sM_IR_InspectionRecords.RecomImmersionDate);
            TimeSpan recoatTime = _mBaseController.sM_IR_InspectionRecords.RecomImmersionTime != null ? (TimeSpan)_mBaseController.sM_IR_InspectionRecords.RecomImmersionTime : TimeSpan.Zero;

            // Without recoat details GetAGNotes is not called, and the notes from the previous
            // call stay in aGValidationNotes.
            if (recoatTimesBO != null)
            {
                aGValidationNotes = fIIRDL.GetAGNotes(applicationSystemDate, surfaceTemp, recoatTimesBO, recoatDate, recoatTime);
            }
            // AGValidaitonDate becomes null whenever no notes object exists.
            _mBaseController.sM_IR_InspectionRecords.AGValidaitonDate = aGValidationNotes?.AgCalApplicationDate;


            // With more than one position, the AG date and the recommended date and time are
            // mirrored into the active position, so the popup and a later save see them.
            if (_mBaseController.sM_IR_InspectionRecords.MultiPositionList?.Count > 1)
            {
                MultiPositionBO multipos = _mBaseController.sM_IR_InspectionRecords.MultiPositionList.FirstOrDefault(x => x.IsActive);
                multipos.AGValidaitonDate = _mBaseController.sM_IR_InspectionRecords.AGValidaitonDate;
                multipos.RecomImmersionDate = _mBaseController.sM_IR_InspectionRecords.RecomImmersionDate;
                multipos.RecomImmersionTime = _mBaseController.sM_IR_InspectionRecords.RecomImmersionTime;
            }

            // Each note is appended after a newline, so the text starts with a line break; for
            // example, notes A and B give a newline, A, a newline, then B. With no notes the view
            // is hidden.
            _mtxtRecomImmValidation.Text = string.Empty;
            if (aGValidationNotes?.AgNotesList?.Count > 0)
            {
                _mtxtRecomImmValidation.Visibility = ViewStates.Visible;
                foreach (string str in aGValidationNotes.AgNotesList)
                {
                    _mtxtRecomImmValidation.Text = _mtxtRecomImmValidation.Text + "\n" + str;
                }
            }
            else
            {
                _mtxtRecomImmValidation.Visibility = ViewStates.Gone;
            }
        }

        private void SetTimeTextChangeEvent()
        {
            _mEdtHour.TextChanged += OnTextChangeOfTime;
            _mEdtMin.TextChanged += OnTextChangeOfTime;
        }

        /// <summary>
        /// Handles a temperature choice. Position 0 clears the temperature and the recommended
        /// values. Positions 1 and 2 store MinImmersionTimeFrom or MinImmersionTimeTo and derive
        /// the recommended date and time from the application date plus that option's offset.
        /// </summary>
        private void _mSpinnerTempreture_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (isResumeCalled)
            {
                // Acts only when the reference at the chosen position differs from the stored
                // temperature, with null counted as 0. When PopulateSppinerData restores a saved
                // selection the two match, so the saved recommended values are kept.
                if (_mBaseController.sM_IR_InspectionRecords.MinImmersionTemp.GetValueOrDefault() != ImmersionReference[e.Position])
                {
                    DateTime startDate = _mActualImmersionFI[0].FullApplicationSystemDate.GetValueOrDefault();
                    recomDateTime = startDate;
                    // No temperature: the recommended fields are disabled and dimmed, and their
                    // values are cleared.
                    if (e.Position == 0)
                    {
                        _mBaseController.sM_IR_InspectionRecords.MinImmersionTemp = null;
                        EnableRecommendedFields(false, alphaVal); 
                        SetRecommDataToEmpty();
                    }
                    else if (e.Position == 1)
                    {
                        _mBaseController.sM_IR_InspectionRecords.MinImmersionTemp = _mActualImmersionFI[0].recoatTimeDetails[0].MinImmersionTimeFrom;
                        // An empty unit clears the recommended values. Otherwise the trimmed value
                        // string is added to the application date as days for D, hours for H, and
                        // minutes for any other unit, and an empty value string leaves the
                        // application date itself. For example, an application at 10:00 with 16
                        // and H gives 02:00 the next day.
                        if (!string.IsNullOrEmpty(_mActualImmersionFI[0].recoatTimeDetails[0].MinImmTimeFromUnit))
                        {
                            string time = _mActualImmersionFI[0].recoatTimeDetails[0].MinImmersionFromValueString.Trim();
                            if (time.Length > 0)
                            {
                                if (_mActualImmersionFI[0].recoatTimeDetails[0].MinImmTimeFromUnit.ToUpper().Equals("D"))
                                {
                                    recomDateTime = startDate.AddDays(Convert.ToDouble(time));
                                }
                                else if (_mActualImmersionFI[0].recoatTimeDetails[0].MinImmTimeFromUnit.ToUpper().Equals("H"))
                                {
                                    recomDateTime = startDate.AddHours(Convert.ToDouble(time));
                                }
                                else
                                {
                                    recomDateTime = startDate.AddMinutes(Convert.ToDouble(time));
                                }
                            }
                            SetRecommendedData(recomDateTime);
                        }
                        else
                        {
                            SetRecommDataToEmpty();
                        }
                        // The recommended fields are enabled at full alpha whether or not a value
                        // was derived.
                        EnableRecommendedFields(true, 1);
                    }
                    else
                    {
                        // Same derivation as position 1, using the To value and unit.
                        _mBaseController.sM_IR_InspectionRecords.MinImmersionTemp = _mActualImmersionFI[0].recoatTimeDetails[0].MinImmersionTimeTo;
                        if (!string.IsNullOrEmpty(_mActualImmersionFI[0].recoatTimeDetails[0].MinImmTimeToUnit))
                        {
                            string time = _mActualImmersionFI[0].recoatTimeDetails[0].MinImmersionToValueString.Trim();
                            if (time.Length > 0)
                            {
                                if (_mActualImmersionFI[0].recoatTimeDetails[0].MinImmTimeToUnit.ToUpper().Equals("D"))
                                {
                                    recomDateTime = startDate.AddDays(Convert.ToDouble(time));
                                }
                                else if (_mActualImmersionFI[0].recoatTimeDetails[0].MinImmTimeToUnit.ToUpper().Equals("H"))
                                {
                                    recomDateTime = startDate.AddHours(Convert.ToDouble(time));
                                }
                                else
                                {
                                    recomDateTime = startDate.AddMinutes(Convert.ToDouble(time));
                                }
                            }
                            SetRecommendedData(recomDateTime);
                        }
                        else
                        {
                            SetRecommDataToEmpty();
                        }
                        EnableRecommendedFields(true, 1);
                    }
                    // Refreshes the AG notes after any temperature change. The status icon is
                    // refreshed by the text handlers that SetRecommendedData and
                    // SetRecommDataToEmpty fire.
                    DisplayImmersionValidationOnDateChange();
                }
            }
            // Runs on every selection, resumed or not: after 100 ms the spinner's first child view
            // gets the edittextborder background again.
            Action action = new Action(() => {
                _mSpinnerTempreture.GetChildAt(0).SetBackgroundResource(Resource.Drawable.edittextborder);
            });
            h.PostDelayed(action, 100);

        }

        /// <summary>
        /// To enable and disable the recom immersion date and time field and icons based on temperature selection
        /// </summary>
        /// <param name="_enabled"></param>
        /// <param name="_alphaValue"></param>
        private void EnableRecommendedFields(bool _enabled, float _alphaValue)
        {
            // Only the four step buttons take the alpha value; the calendar button and the two
            // text fields change only Enabled.
            openRecommDateCalender.Enabled = _enabled;
            _mBtnRecommHourUp.Enabled = _enabled;
            _mBtnRecommHourDown.Enabled = _enabled;
            _mBtnRecommMinuteUp.Enabled = _enabled;
            _mBtnRecommMinuteDown.Enabled = _enabled;
            _medtRecommHour.Enabled = _enabled;
            _medtRecommMinute.Enabled = _enabled;
            _mBtnRecommHourUp.Alpha = _alphaValue;
            _mBtnRecommHourDown.Alpha = _alphaValue;
            _mBtnRecommMinuteUp.Alpha = _alphaValue;
            _mBtnRecommMinuteDown.Alpha = _alphaValue;
        }

        /// <summary>
        /// Clears the recommended date and time in the record and on screen. Clearing the text
        /// fields fires OnTextChangeOfRecommTime, which stores a null time, and the icon is then
        /// set to icon_completed.
        /// </summary>
        private void SetRecommDataToEmpty()
        {
            _mBaseController.sM_IR_InspectionRecords.RecomImmersionDate = null;
            _mBaseController.sM_IR_InspectionRecords.RecomImmersionTime = null;
            _mTxtRecomendedDate.Text = string.Empty;
            _medtRecommHour.Text = string.Empty;
            _medtRecommMinute.Text = string.Empty;
            _mImgImmersionStatus.SetBackgroundResource(Resource.Drawable.icon_completed); 
        }

        /// <summary>
        /// Stores the full derived value, time of day included, as RecomImmersionDate, whereas the
        /// date picker stores only the date part. The time also goes to RecomImmersionTime and into
        /// the hour and minute fields, whose text handlers then recompute the icon.
        /// </summary>
        private void SetRecommendedData(DateTime recomDateTimeNow)
        {
            _mImgImmersionStatus.SetBackgroundResource(Resource.Drawable.icon_completed);
            _mBaseController.sM_IR_InspectionRecords.RecomImmersionDate = recomDateTimeNow;
            _mBaseController.sM_IR_InspectionRecords.RecomImmersionTime = recomDateTimeNow.TimeOfDay;
            _mTxtRecomendedDate.Text = recomDateTimeNow.ToString(ResourceConstants.DateFormat);
            PopulateRecomendedTime(recomDateTimeNow.TimeOfDay);
        }

        /// <summary>
        /// Enable or disable the start icon based on recom time
        /// </summary>
        private void EnableDisableStatusIcon()
        {
            // These locals hold only the year and shadow the recomDateTime field. A year equal to
            // DateTime.MinValue.Year means the date is null, because GetValueOrDefault returns
            // DateTime.MinValue.
            int recomDateTime, actualDateTime;
            recomDateTime = _mBaseController.sM_IR_InspectionRecords.RecomImmersionDate.GetValueOrDefault().Year;
            actualDateTime = _mBaseController.sM_IR_InspectionRecords.ActualImmersionDate.GetValueOrDefault().Year;
            TimeSpan? recomTime = _mBaseController.sM_IR_InspectionRecords.RecomImmersionTime;
            TimeSpan? actualTime = _mBaseController.sM_IR_InspectionRecords.ActualImmersionTime;
            // With both dates and both times, the icon is blocked when the recommended day is
            // after the actual day, or when it is the same day and the recommended time is later;
            // it is upcoming otherwise. For example, recommended 14:00 and actual 13:30 on one day
            // give blocked, and actual 14:00 gives upcoming.
            if (recomDateTime != DateTime.MinValue.Year && actualDateTime != DateTime.MinValue.Year && (recomTime.HasValue && actualTime.HasValue))
            {
                if (((DateTime)_mBaseController.sM_IR_InspectionRecords.RecomImmersionDate).Date > ((DateTime)_mBaseController.sM_IR_InspectionRecords.ActualImmersionDate).Date)
                {
                    _mImgImmersionStatus.SetBackgroundResource(Resource.Drawable.icon_blocked);
                }
                else
                {
                    // The same-day test compares the two dates as DateFormat strings.
                    if (Convert.ToDateTime(_mBaseController.sM_IR_InspectionRecords.RecomImmersionDate).ToString(ResourceConstants.DateFormat) == Convert.ToDateTime(_mBaseController.sM_IR_InspectionRecords.ActualImmersionDate).ToString(ResourceConstants.DateFormat))
                    {
                        if (_mBaseController.sM_IR_InspectionRecords.RecomImmersionTime > _mBaseController.sM_IR_InspectionRecords.ActualImmersionTime)
                        {
                            _mImgImmersionStatus.SetBackgroundResource(Resource.Drawable.icon_blocked);
                        }
                        else
                        {
                            _mImgImmersionStatus.SetBackgroundResource(Resource.Drawable.icon_upcoming);
                        }
                    }
                    else
                    {
                        _mImgImmersionStatus.SetBackgroundResource(Resource.Drawable.icon_upcoming);
                    }
                }

            }
            else if (actualTime == null && recomTime != null && recomDateTime != DateTime.MinValue.Year && actualDateTime != DateTime.MinValue.Year)
            {

                if (_mBaseController.sM_IR_InspectionRecords.RecomImmersionDate?.Date >= _mBaseController.sM_IR_InspectionRecords.ActualImmersionDate?.Date)
                {
                    _mImgImmersionStatus.SetBackgroundResource(Resource.Drawable.icon_blocked);
                    if (_mBaseController.sM_IR_InspectionRecords.RecomImmersionTime == DateTime.MinValue.TimeOfDay)
                    {
                        _mImgImmersionStatus.SetBackgroundResource(Resource.Drawable.icon_upcoming);
                    }
                }
                else
                {
                    _mImgImmersionStatus.SetBackgroundResource(Resource.Drawable.icon_upcoming);
                }
            }
            else
            {
                // Every other case, including a missing date or a missing recommended time, shows
                // icon_completed.
                _mImgImmersionStatus.SetBackgroundResource(Resource.Drawable.icon_completed);
            }
        }

        /// <summary>
        /// Fills the immersed layout from the record and does nothing when the first entry has no
        /// full application date. Its text sets fire the text handlers, which save the same values
        /// back and refresh the icon.
        /// </summary>
        private void PopulateData()
        {
            if (_mActualImmersionFI[0].FullApplicationSystemDate != null && _mActualImmersionFI[0].FullApplicationSystemDate.HasValue)
            {
                DateTime dateTime = (DateTime)_mActualImmersionFI[0].FullApplicationSystemDate;
                // Shows the application date and 24-hour time with the localized HourFormat
                // suffix. The actual date text starts as the application date and is replaced
                // further down.
                _mTxtFullApplicationDate.Text = dateTime.ToString(ResourceConstants.DateFormat) + "   " + dateTime.ToString(ResourceConstants.TimeFormat_24) + " " + Utility.GetLocalizedString(_mActivity, "HourFormat");
                _mTxtActualImmersion.Text = dateTime.ToString(ResourceConstants.DateFormat);
                // The recommended row appears only with recoat details whose ShowMinImmersion is
                // true, with null counted as false.
                if (_mActualImmersionFI[0].recoatTimeDetails == null || _mActualImmersionFI[0].recoatTimeDetails.Count == 0)
                {
                    _mRowImmersionRecom.Visibility = ViewStates.Gone;
                }
                else
                {
                    if (_mActualImmersionFI[0].recoatTimeDetails[0].ShowMinImmersion.GetValueOrDefault())
                    {
                        _mRowImmersionRecom.Visibility = ViewStates.Visible;
                        _mTxtRecomText.Text = "Recom. " + _mActualImmersionFI[0].recoatTimeDetails[0].MinImmersionTypeName;
                    }
                    else
                    {
                        _mRowImmersionRecom.Visibility = ViewStates.Gone;
                    }
                }
                if (_mBaseController.sM_IR_InspectionRecords.RecomImmersionDate != null && _mBaseController.sM_IR_InspectionRecords.RecomImmersionDate.HasValue)
                {
                    dateTime = (DateTime)_mBaseController.sM_IR_InspectionRecords.RecomImmersionDate;
                    _mTxtRecomendedDate.Text = dateTime.ToString(ResourceConstants.DateFormat);
                }
                else
                {
                    _mTxtRecomendedDate.Text = "";
                }
               
                if (_mBaseController.sM_IR_InspectionRecords.RecomImmersionTime != null && _mBaseController.sM_IR_InspectionRecords.RecomImmersionTime.HasValue)
                {
                    TimeSpan timeSpan = (TimeSpan)_mBaseController.sM_IR_InspectionRecords.RecomImmersionTime;
                    PopulateRecomendedTime(timeSpan);
                }
                else
                {
                    _medtRecommHour.Text = string.Empty;
                    _medtRecommMinute.Text = string.Empty;
                }
                // Notes and icon are refreshed here, before the actual date default below. Setting
                // the actual time fields afterwards fires OnTextChangeOfTime, which refreshes the
                // icon again with the final date.
                DisplayImmersionValidationOnDateChange();
                EnableDisableStatusIcon();
                if (_mBaseController.sM_IR_InspectionRecords.ActualImmersionDate != null && _mBaseController.sM_IR_InspectionRecords.ActualImmersionDate.HasValue)
                {
                    dateTime = (DateTime)_mBaseController.sM_IR_InspectionRecords.ActualImmersionDate;
                    _mTxtActualImmersion.Text = dateTime.ToString(ResourceConstants.DateFormat);
                }
                else
                {
                    // A missing actual date defaults to now and is written into the record, not
                    // only shown.
                    dateTime = DateTime.Now;
                    _mTxtActualImmersion.Text = dateTime.ToString(ResourceConstants.DateFormat);
                    _mBaseController.sM_IR_InspectionRecords.ActualImmersionDate = dateTime;
                }
                if (_mBaseController.sM_IR_InspectionRecords.ActualImmersionTime != null && _mBaseController.sM_IR_InspectionRecords.ActualImmersionTime.HasValue)
                {
                    // Hours and minutes are padded to two digits; for example, 7:05 shows as 07
                    // and 05.
                    int Hours = (_mBaseController.sM_IR_InspectionRecords.ActualImmersionTime.Value).Hours;
                    int Minutes = (_mBaseController.sM_IR_InspectionRecords.ActualImmersionTime.Value).Minutes;
                    if (Hours < 10)
                    {
                        _mEdtHour.Text = "0" + Hours.ToString();
                    }
                    else
                    {
                        _mEdtHour.Text = Hours.ToString();
                    }
                    if (Minutes < 10)
                    {
                        _mEdtMin.Text = "0" + Minutes.ToString();
                    }
                    else
                    {
                        _mEdtMin.Text = Minutes.ToString();
                    }
                }
                else
                {
                    _mEdtHour.Text = string.Empty;
                    _mEdtMin.Text = string.Empty;
                }
                // The spinner selection is restored last, after the recommended and actual values
                // are in place, so the reference check in the spinner handler finds them matching.
                DoubleDaggerStatus();
                PopulateSppinerData();
            }
        }

        /// <summary>
        /// Pads each part to two digits; for example, 9:30 gives 09 and 30. Only Hours and Minutes
        /// are read, so whole days in the span are dropped. The hour is written first, and each
        /// write fires OnTextChangeOfRecommTime.
        /// </summary>
        private void PopulateRecomendedTime(TimeSpan timeSpan)
        {
            string hours = timeSpan.Hours.ToString();
            string minutes = timeSpan.Minutes.ToString();
            if (hours.Length < 2)
            {
                hours = "0" + hours;
            }
            if (minutes.Length < 2)
            {
                minutes = "0" + minutes;
            }
            _medtRecommHour.Text = hours;
            _medtRecommMinute.Text = minutes;
        }

        /// <summary>
        /// Selects the spinner position whose recoat value equals the stored MinImmersionTemp,
        /// checking From before To, so equal values select position 1. No match selects 0 and
        /// disables the recommended fields. Without recoat details nothing changes.
        /// </summary>
        private void PopulateSppinerData()
        {
            if (_mActualImmersionFI[0].recoatTimeDetails?.Count > 0)
            {
                if (_mActualImmersionFI[0].recoatTimeDetails[0].MinImmersionTimeFrom.Equals(_mBaseController.sM_IR_InspectionRecords.MinImmersionTemp))
                {
                    _mSpinnerTempreture.SetSelection(1);
                    EnableRecommendedFields(true, 1);
                }
                else if (_mActualImmersionFI[0].recoatTimeDetails[0].MinImmersionTimeTo.Equals(_mBaseController.sM_IR_InspectionRecords.MinImmersionTemp))
                {
                    _mSpinnerTempreture.SetSelection(2);
                    EnableRecommendedFields(true, 1);
                }
                else 
                {
                    _mSpinnerTempreture.SetSelection(0);
                    EnableRecommendedFields(false, alphaVal);
                }
                
            }
        }


        /// <summary>
        /// Opens the multi-position popup. In the immersed layout, the current record values are
        /// first copied into the active position so the popup starts from the latest edits.
        /// </summary>
        private void MultiPositionImmersionTime(object sender, EventArgs e)
        {

            var multipos = _mBaseController.sM_IR_InspectionRecords.MultiPositionList.FirstOrDefault(x => x.IsActive);
            int index = _mBaseController.sM_IR_InspectionRecords.MultiPositionList.IndexOf(multipos);
            if (_mActualImmersionFI[0].ConditionImmersed)
            {
                _mBaseController.sM_IR_InspectionRecords.MultiPositionList[index].ActualImmersionDate = _mBaseController.sM_IR_InspectionRecords.ActualImmersionDate;
                _mBaseController.sM_IR_InspectionRecords.MultiPositionList[index].ActualImmersionTime = _mBaseController.sM_IR_InspectionRecords.ActualImmersionTime;
                _mBaseController.sM_IR_InspectionRecords.MultiPositionList[index].RecomImmersionDate = _mBaseController.sM_IR_InspectionRecords.RecomImmersionDate;
                _mBaseController.sM_IR_InspectionRecords.MultiPositionList[index].RecomImmersionTime = _mBaseController.sM_IR_InspectionRecords.RecomImmersionTime;
                _mBaseController.sM_IR_InspectionRecords.MultiPositionList[index].MinImmersionTemp = _mBaseController.sM_IR_InspectionRecords.MinImmersionTemp;
            }
            // The popup views are looked up fresh on every open, so the handlers added in
            // AddListViewFoterHeader belong to that dialog only.
            View view = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.sub_row_immersion_time_multi_popup, null);
            AlertDialog.Builder builder = new AlertDialog.Builder(_mActivity);
            builder.SetView(view);
            AlertDialog alert = builder.Create();
            alert.Window.SetBackgroundDrawableResource(Resource.Drawable.layoutborderwhitefor_popups);
            _mLayoutMultiPosImmersion = view.FindViewById<LinearLayout>(Resource.Id.multiPosImmersionlayout);
            cancelbutton = view.FindViewById<Button>(Resource.Id.btnMultiPosImmersionCancel);
            saveButton = view.FindViewById<Button>(Resource.Id.btnMultiPosImmersionOk);
            txtNonImmersedPos = view.FindViewById<TextView>(Resource.Id.txtNonImmersedPos);
            cbCopyToAll = view.FindViewById<CheckBox>(Resource.Id.chkbox);
            TextView textView = view.FindViewById<TextView>(Resource.Id.multipos);
            textView.Text = _mActivity.GetString(Resource.String.Inspection_MultiImmersion_Positiom);
            cbCopyToAll.Visibility = ViewStates.Visible;
            multiZoneCoatingDefectsAdapter = new RowMultiImmersionTimeAdapter(_mActivity, _mBaseController.sM_IR_InspectionRecords.MultiPositionList, _mActualImmersionFI, this);
            multiZoneCoatingDefectsAdapter.PrepareImmersionView(_mLayoutMultiPosImmersion);
            AddListViewFoterHeader(alert);
            alert.Show();
        }

        /// <summary>
        /// Wires the popup. Save makes the adapter's list the record's MultiPositionList and, when
        /// immersed, copies the active position back into the record and repopulates the row;
        /// Cancel only closes the dialog. The copy-to-all checkbox starts in whatever state the
        /// adapter's CheckBoxEnableDisable sets.
        /// </summary>
        private void AddListViewFoterHeader(AlertDialog alert)
        {
            cbCopyToAll.CheckedChange += CbCopyToAll_CheckedChange;
            saveButton.Click += (
            delegate
            {
                _mBaseController.sM_IR_InspectionRecords.MultiPositionList = multiZoneCoatingDefectsAdapter._mMultiPositionList;
                var multipos = _mBaseController.sM_IR_InspectionRecords.MultiPositionList.FirstOrDefault(x => x.IsActive);
                int index = _mBaseController.sM_IR_InspectionRecords.MultiPositionList.IndexOf(multipos);
                if (_mActualImmersionFI[0].ConditionImmersed)
                {
                    _mBaseController.sM_IR_InspectionRecords.ActualImmersionDate = _mBaseController.sM_IR_InspectionRecords.MultiPositionList[index].ActualImmersionDate;
                    _mBaseController.sM_IR_InspectionRecords.ActualImmersionTime = _mBaseController.sM_IR_InspectionRecords.MultiPositionList[index].ActualImmersionTime;
                    _mBaseController.sM_IR_InspectionRecords.RecomImmersionDate = _mBaseController.sM_IR_InspectionRecords.MultiPositionList[index].RecomImmersionDate;
                    _mBaseController.sM_IR_InspectionRecords.RecomImmersionTime = _mBaseController.sM_IR_InspectionRecords.MultiPositionList[index].RecomImmersionTime;
                    _mBaseController.sM_IR_InspectionRecords.MinImmersionTemp = _mBaseController.sM_IR_InspectionRecords.MultiPositionList[index].MinImmersionTemp;
                }
                if (_mActualImmersionFI[0].ConditionImmersed)
                {
                    PopulateData();
                }
                DismissAlert(alert);
            });
            cancelbutton.Click += (
            delegate
            {
                DismissAlert(alert);
            });
            multiZoneCoatingDefectsAdapter.CheckBoxEnableDisable();
        }

        /// <summary>
        /// Dismisses only a dialog that is showing, so a second call does nothing.
        /// </summary>
        void DismissAlert(AlertDialog alert)
        {
            if (alert != null && alert.IsShowing)
            {
                alert.Dismiss();
            }
        }
        /// <summary>
        /// Copy-to-all is offered only when exactly one position has an actual time, which is the
        /// value that would be copied. For example, three positions with one time enable it, and
        /// two times or none disable it.
        /// </summary>
        public void CbEnabledDisabled()
        {
            if (multiZoneCoatingDefectsAdapter._mMultiPositionList.Where(x => x.ActualImmersionTime != null).ToList().Count == 1)
            {
                cbCopyToAll.Enabled = true;
            }
            else
            {
                cbCopyToAll.Enabled = false;
            }
        }

        /// <summary>
        /// Copies the actual date and time of the first position that has a time to every position
        /// whose ActualImmersionFI at the same index is immersed, so the two lists must line up and
        /// the immersion list must be at least as long. It runs on check and uncheck alike, then
        /// disables the checkbox.
        /// </summary>
        private void CbCopyToAll_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var multiPos = multiZoneCoatingDefectsAdapter._mMultiPositionList.FirstOrDefault(x => x.ActualImmersionTime != null);
            for (var x = 0; x < multiZoneCoatingDefectsAdapter._mMultiPositionList.Count; x++)
            {
                if (_mActualImmersionFI[x].ConditionImmersed)
                {
                    multiZoneCoatingDefectsAdapter._mMultiPositionList[x].ActualImmersionDate = multiPos.ActualImmersionDate;
                    multiZoneCoatingDefectsAdapter._mMultiPositionList[x].ActualImmersionTime = multiPos.ActualImmersionTime;
                }
            }
            cbCopyToAll.Enabled = false;
            // Refreshes the popup views with the copied values.
            multiZoneCoatingDefectsAdapter.PopulateCopiedValue();
        }

        #region Actions 
        /// <summary>
        /// Saves the actual time, then refreshes the status icon and the incomplete-time marker.
        /// </summary>
        private void OnTextChangeOfTime(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (isResumeCalled)
            {
                SaveStartTime();
                EnableDisableStatusIcon();
                DoubleDaggerStatus();
            }
        }
        /// <summary>
        /// The double dagger marks the actual time as incomplete and shows while either field is
        /// empty.
        /// </summary>
        private void DoubleDaggerStatus()
        {
            if (string.IsNullOrEmpty(_mEdtMin.Text) || string.IsNullOrEmpty(_mEdtHour.Text))
            {
                txtDoubleDagger.Visibility = ViewStates.Visible;
            }
            else
            {
                txtDoubleDagger.Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// Parses the actual time fields. A value out of range, such as hour 25 or minute 75, is
        /// reset to 00 with the cursor at the end, and that text change fires this handler again.
        /// Non-numeric text counts as 0 and is still stored, while an empty field stores a null
        /// time and skips the multi-position copy.
        /// </summary>
        private void SaveStartTime()
        {
            string strMin = _mEdtMin.Text.Trim();
            string strHour = _mEdtHour.Text.Trim();
            int min = 0, hour = 0;
            if (int.TryParse(strMin, out min))
            {
                min = int.Parse(strMin);
                if (min > 59 || min < 0)
                {
                    min = 0;
                    _mEdtMin.Text = "00";
                    _mEdtMin.SetSelection(_mEdtMin.Text.Length);
                }
            }
            if (int.TryParse(strHour, out hour))
            {
                hour = int.Parse(strHour);
                if (hour > 23 || hour < 0)
                {
                    hour = 0;
                    _mEdtHour.Text = "00";
                    _mEdtHour.SetSelection(_mEdtHour.Text.Length);
                }
            }
            if (strMin.Equals("") || strHour.Equals(""))
            {
                _mBaseController.sM_IR_InspectionRecords.ActualImmersionTime = null;
                return;
            }
            TimeSpan time = new TimeSpan(hour, min, 0);
            _mBaseController.sM_IR_InspectionRecords.ActualImmersionTime = time;
            // The active position gets the new time only when there are two or more positions.
            if (_mBaseController.sM_IR_InspectionRecords.MultiPositionList?.Count > 1)
            {
                var multipos = _mBaseController.sM_IR_InspectionRecords.MultiPositionList.FirstOrDefault(x => x.IsActive);
                multipos.ActualImmersionTime = _mBaseController.sM_IR_InspectionRecords.ActualImmersionTime;
            }
            
        }
        /// <summary>
        /// Same parsing as SaveStartTime, for the recommended fields. The multi-position copy
        /// happens in DisplayImmersionValidationOnDateChange, which OnTextChangeOfRecommTime calls
        /// next.
        /// </summary>
        private void SaveRecommendedTime()
        {
            string strMin = _medtRecommMinute.Text.Trim();
            string strHour = _medtRecommHour.Text.Trim();
            int min = 0, hour = 0;
            if (int.TryParse(strMin, out min))
            {
                min = int.Parse(strMin);
                if (min > 59 || min < 0)
                {
                    min = 0;
                    _medtRecommMinute.Text = "00";
                    _medtRecommMinute.SetSelection(_medtRecommMinute.Text.Length);
                }
            }
            if (int.TryParse(strHour, out hour))
            {
                hour = int.Parse(strHour);
                if (hour > 23 || hour < 0)
                {
                    hour = 0;
                    _medtRecommHour.Text = "00";
                    _medtRecommHour.SetSelection(_medtRecommHour.Text.Length);
                }
            }
            if (strMin.Equals("") || strHour.Equals(""))
            {
                _mBaseController.sM_IR_InspectionRecords.RecomImmersionTime = null;
                return;
            }
            TimeSpan time = new TimeSpan(hour, min, 0);
            _mBaseController.sM_IR_InspectionRecords.RecomImmersionTime = time;

        }
        /// <summary>
        /// Steps the actual time 15 minutes down. The minute and then the hour are written, and
        /// each write fires OnTextChangeOfTime.
        /// </summary>
        private void _mBtnMinDown_Click(object sender, EventArgs e)
        {
            string[] valuePair;
            string str_min = _mEdtMin.Text.ToString().Trim();
            string str_hour = _mEdtHour.Text.ToString().Trim();
            valuePair = _mHourAndMinutes.ChangeTime(str_hour, str_min, false, 15);
            _mEdtMin.Text = valuePair[1];
            _mEdtHour.Text = valuePair[0];

        }

        /// <summary>
        /// Steps the actual time 15 minutes up, the same way as the down button.
        /// </summary>
        private void _mBtnMinUp_Click(object sender, EventArgs e)
        {
            string[] valuePair;
            string str_min = _mEdtMin.Text.ToString().Trim();
            string str_hour = _mEdtHour.Text.ToString().Trim();
            valuePair = _mHourAndMinutes.ChangeTime(str_hour, str_min, true, 15);
            _mEdtMin.Text = valuePair[1];
            _mEdtHour.Text = valuePair[0];
        }
        private void _mBtnHourDown_Click(object sender, EventArgs e)
        {
            SetActualServiceTime(false);
        }
        private void _mBtnHourUP_Click(object sender, EventArgs e)
        {
            SetActualServiceTime(true);
        }
        /// <summary>
        /// Steps the actual hour up or down through TimeHourChangeInspection, then writes the
        /// minute and the hour.
        /// </summary>
        void SetActualServiceTime(bool isIncreased)
        {
            string[] valuePair;
            string str_min = _mEdtMin.Text.ToString().Trim();
            string str_hour = _mEdtHour.Text.ToString().Trim();
            valuePair = _mHourAndMinutes.TimeHourChangeInspection(str_hour, str_min, isIncreased);
            _mEdtMin.Text = valuePair[1];
            _mEdtHour.Text = valuePair[0];
        }
        /// <summary>
        /// Parses the two fields joined as hours:minutes, so 07 and 30 give 07:30, and stores the
        /// result as the actual time.
        /// </summary>
        private void SetActualTime()
        {
            TimeSpan timespan = TimeSpan.Parse(_mEdtHour.Text + ":" + _mEdtMin.Text);
            _mBaseController.sM_IR_InspectionRecords.ActualImmersionTime = timespan;
        }

        /// <summary>
        /// Opens a date picker for the actual immersion date with no minimum date. It starts at the
        /// shown date parsed back, or at today when the field is blank.
        /// </summary>
        private void _mBtnSelectDate_Click(object sender, EventArgs e)
        {
            DatePickerFragment datePickerFragment = DatePickerFragment.NewInstance(delegate (DateTime time)
            {
                _mTxtActualImmersion.Text = time.ToString(ResourceConstants.DateFormat);
                // The actual date is stored at day precision, the date part of the picked value.
                // The time lives in ActualImmersionTime.
                _mBaseController.sM_IR_InspectionRecords.ActualImmersionDate = time.Date;
                // The status icon is refreshed and, when there is more than one position, the
                // active one gets the new date.
                EnableDisableStatusIcon();
                if (_mBaseController.sM_IR_InspectionRecords.MultiPositionList?.Count > 1)
                {
                    var multipos = _mBaseController.sM_IR_InspectionRecords.MultiPositionList.FirstOrDefault(x => x.IsActive);
                    multipos.ActualImmersionDate = _mBaseController.sM_IR_InspectionRecords.ActualImmersionDate;
                }

            });
            if (!string.IsNullOrWhiteSpace(_mTxtActualImmersion.Text))
            {
                datePickerFragment.UpdateSelectedDate(System.Convert.ToDateTime(_mTxtActualImmersion.Text));
            }
            else
            {
                datePickerFragment.UpdateSelectedDate(System.DateTime.Now);
            }
            datePickerFragment.Show(_mActivity.FragmentManager, DatePickerFragment.TAG);
        }
        #endregion
        /// <summary>
        /// From here until the next OnResume, text and spinner events leave the record unchanged.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            isResumeCalled = false;
        }

        /// <summary>
        /// Returns the view made by OnCreateView, which is null before it has run.
        /// </summary>
        public override View GetView()
        {
            return immersionView;
        }

        /// <summary>
        /// These BaseRow hooks are empty for this row.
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
    }
}
