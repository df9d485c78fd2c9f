/*
 * Builds and drives one expandable row that records immersion and service times for a single zone,
 * chosen by `position` in two parallel lists. The constructor inflates the layout, binds views,
 * styles the row and fills it from the zone's stored `MultiPositionBO` and `ActualImmersionFI`.
 * Only after that are the event handlers attached, so the initial text writes do not fire them.
 * After that, spinner choices, date pickers, stepper buttons and typed hours and minutes all write
 * back into `_mMultiPositionBO[position]`. Each change then recomputes the status icon, the
 * validation notes and the missing-time marker from those stored values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Sitemaster.Constants;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.Utils;
using Sitemaster.Models.BusinessModel;
using Activity = Android.App.Activity;

namespace Sitemaster.Droid.UI.Row
{
    /// <summary>
    /// A row for one zone in a multi-zone list, returned to the hosting adapter through `GetView`.
    /// Both `_mActualImmersionFI` and `_mMultiPositionBO` are indexed by the same `position`, so
    /// they must hold an entry at that index.
    /// </summary>
    [Activity(Label = "RowImmersionAndServiceTime")]
    public class RowMultiZoneImmersionServiceTime : RowBase
    {
        private Activity _mActivity;
        private View immersionView;
        /// <summary>
        /// Source data for every zone; only the entry at `position` is read, mainly its application
        /// date and the first recoat-time detail.
        /// </summary>
        private List<ActualImmersionFI> _mActualImmersionFI;
        private TextView _mTxtFullApplicationDate;
        private TextView _mTxtRecomText;
        private TextView _mTxtRecomendedDate;
        public TextView _mTxtActualImmersion;
        private Spinner _mSpinnerTempreture;
        private Button _mBtnSelectDate;
        private TextView _mtxtRecomImmValidation;
        private TextView _mtxtGroupHeader;
        private ImageView _mImgImmersionStatus;
        private ImageView _dropdownIcon;

        private Button _mBtnHourUP;
        private Button _mBtnHourDown;
        private Button _mBtnMinUp;
        private Button _mBtnMinDown;
        public EditText _mEdtHour;
        public EditText _mEdtMin;
        private Button openRecommDateCalender;
        private Button _mBtnRecommHourUp;
        private Button _mBtnRecommHourDown;
        private Button _mBtnRecommMinuteUp;
        private Button _mBtnRecommMinuteDown;


        private EditText _medtRecommHour;
        private EditText _medtRecommMinute;

        private RelativeLayout _relativeLayoutGroupHeader;
        private LinearLayout _mLinearlayoutImmersion;
        private HourAndMinutes _mHourAndMinutes;
        /// <summary>
        /// Alpha given to the recommended-time stepper buttons while they are disabled; 1f is used
        /// when they are enabled again.
        /// </summary>
        private const float alphaVal = 0.5f;
        private int position;
        private LinearLayout _mRowImmersionRecom;

        /// <summary>
        /// Per-zone values that this row reads and writes; it is the only place user edits are
        /// stored.
        /// </summary>
        List<MultiPositionBO> _mMultiPositionBO;
        /// <summary>
        /// Holds the reference value for each spinner index: index 0 is 0 (no choice), 1 is the
        /// first detail's `MinImmersionTimeFrom` and 2 is its `MinImmersionTimeTo`. When there are
        /// no recoat details it holds only the 0 entry.
        /// </summary>
        List<long> ImmersionReference = new List<long>();

        /// <summary>
        /// Parent row that is told about every change to the actual service time.
        /// </summary>
        private RowImmersionAndServiceTime _rowImmersion;


        /// <summary>
        /// Starts false, so the first header click expands the group.
        /// </summary>
        private bool isExpanded;

        FIIRDL fIIRDL;

        /// <summary>
        /// Kept between calls; it is only reassigned when recoat details exist, so it stays null
        /// for a zone without them.
        /// </summary>
        AGValidationNotes aGValidationNotes;

        /// <summary>
        /// Marker shown while the actual hour or minute field is blank.
        /// </summary>
        TextView txtDoubleDagger;

        public RowMultiZoneImmersionServiceTime() { }
        /// <summary>
        /// The order matters: `FindViews` must run before `PopulateData` uses the bound views.
        /// `AddEventToFields` runs last so that the programmatic text assignments in `PopulateData`
        /// do not raise the text-changed handlers. The reference list is filled before any spinner
        /// event can read it.
        /// </summary>
        public RowMultiZoneImmersionServiceTime( Activity _Activity, List<ActualImmersionFI> _ActualImmersionFI, List<MultiPositionBO> multiPositionBO, int _position, RowImmersionAndServiceTime rowImmersion)
        {
            this._mActivity = _Activity;
            this._mActualImmersionFI = _ActualImmersionFI;
            this.position = _position;
            _mMultiPositionBO = multiPositionBO;
            fIIRDL = new FIIRDL();
            _rowImmersion = rowImmersion;

            ImmersionReference.Add(0);
            if (_mActualImmersionFI[position].recoatTimeDetails?.Count > 0)
            {
                ImmersionReference.Add(_mActualImmersionFI[position].recoatTimeDetails[0].MinImmersionTimeFrom.GetValueOrDefault());
                ImmersionReference.Add(_mActualImmersionFI[position].recoatTimeDetails[0].MinImmersionTimeTo.GetValueOrDefault());
            }


            _mHourAndMinutes = new HourAndMinutes();
            immersionView = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.multi_zone_immersion_and_service_time, null);

            FindViews();
            SetMultiZoneView();
            PopulateData();
            AddEventToFields();

        }

        /// <summary>
        /// Sets the header, the values group and the `lslliLayout` view to a white background with
        /// left and bottom padding in pixels.
        /// </summary>
        void SetMultiZoneView()
        {
            var headerLayout = immersionView.FindViewById<RelativeLayout>(Resource.Id.rlGroupHeader);
            var rowLayout = immersionView.FindViewById<LinearLayout>(Resource.Id.layoutGroupValues);
            View viewLayout = immersionView.FindViewById<LinearLayout>(Resource.Id.lslliLayout);




            headerLayout.SetBackgroundColor(Android.Graphics.Color.White);
            rowLayout.SetBackgroundColor(Android.Graphics.Color.White);
            viewLayout.SetBackgroundColor(Android.Graphics.Color.White);

            headerLayout.SetPadding(20, 0, 0, 30);
            rowLayout.SetPadding(20, 0, 0, 30);
            viewLayout.SetPadding(20, 0, 0, 20);


        }

        /// <summary>
        /// Binds every view from the inflated layout. It also sets the header text and, only when
        /// the zone has recoat details, attaches a spinner adapter built from the first detail. The
        /// clock button found here is hidden and not kept in a field.
        /// </summary>
        void FindViews()
        {
            _mTxtFullApplicationDate = immersionView.FindViewById<TextView>(Resource.Id.txtFullApplicationDate);
            _mTxtRecomText = immersionView.FindViewById<TextView>(Resource.Id.tvRecommText);
            _mTxtRecomendedDate = immersionView.FindViewById<TextView>(Resource.Id.tvRecommDate);
            _mTxtActualImmersion = immersionView.FindViewById<TextView>(Resource.Id.tvActualImmersion);
            _mEdtHour = immersionView.FindViewById<EditText>(Resource.Id.edtViewHour);
            _mEdtMin = immersionView.FindViewById<EditText>(Resource.Id.edtViewMin);
            _mRowImmersionRecom = immersionView.FindViewById<LinearLayout>(Resource.Id.layoutGroupValues);
            _mSpinnerTempreture = immersionView.FindViewById<Spinner>(Resource.Id.ImmSpinnerTempreture);
            _mBtnSelectDate = immersionView.FindViewById<Button>(Resource.Id.btnSelectDate);
            _mBtnHourDown = immersionView.FindViewById<Button>(Resource.Id.btnHourMinus); //Timer Hour Down
            _mBtnHourUP = immersionView.FindViewById<Button>(Resource.Id.btnHourPlus);  //Timer Hour Up
            _mBtnMinUp = immersionView.FindViewById<Button>(Resource.Id.btnMinPlus);  //Timer Min Up
            _mBtnMinDown = immersionView.FindViewById<Button>(Resource.Id.btnMinMinus);  //Timer Min Down
            Button _clockImage = immersionView.FindViewById<Button>(Resource.Id.ivClockImg);
            openRecommDateCalender = immersionView.FindViewById<Button>(Resource.Id.btnRecDateSelect);
            _mBtnRecommHourUp = immersionView.FindViewById<Button>(Resource.Id.btnRecHourPls);
            _mBtnRecommHourDown = immersionView.FindViewById<Button>(Resource.Id.btnRecHourMin);
            _mBtnRecommMinuteUp = immersionView.FindViewById<Button>(Resource.Id.btnRecMinPls);
            _mBtnRecommMinuteDown = immersionView.FindViewById<Button>(Resource.Id.btnRecMinMin);
            _medtRecommHour = immersionView.FindViewById<EditText>(Resource.Id.edtRecHour);
            _medtRecommMinute = immersionView.FindViewById<EditText>(Resource.Id.edtRecMin);
            _mtxtRecomImmValidation = immersionView.FindViewById<TextView>(Resource.Id.txtRecoImmValidation);
            _mImgImmersionStatus = immersionView.FindViewById<ImageView>(Resource.Id.imvStatus);
            _dropdownIcon = immersionView.FindViewById<ImageView>(Resource.Id.imgDropdownIcon);
            _mtxtGroupHeader = immersionView.FindViewById<TextView>(Resource.Id.tvGroupHeaderText);
            _relativeLayoutGroupHeader = immersionView.FindViewById<RelativeLayout>(Resource.Id.rlGroupHeader);
            _mLinearlayoutImmersion = immersionView.FindViewById<LinearLayout>(Resource.Id.layoutGroupSpinner);
            txtDoubleDagger = immersionView.FindViewById<TextView>(Resource.Id.txtActualImmersionAndServiceTimeDoubleDagger);

            SetGroupHeader();

            if (_mActualImmersionFI[position].recoatTimeDetails?.Count > 0)
            {
                RecoatTimesBOAdaptor pressingRequestAdapter = new RecoatTimesBOAdaptor(_mActualImmersionFI[position].recoatTimeDetails[0]);
                _mSpinnerTempreture.Adapter = pressingRequestAdapter;
            }

            _clockImage.Visibility = ViewStates.Gone;

        }

        /// <summary>
        /// Wires each control to its handler. Both recommended hour buttons share one handler, and
        /// so do both recommended minute buttons; the handler tells up from down by the sender's
        /// id.
        /// </summary>
        void AddEventToFields()
        {
            _relativeLayoutGroupHeader.Click += CollapseAndExpandGroup;
            _mSpinnerTempreture.ItemSelected += _mSpinnerTempreture_ItemSelected;
            _mBtnSelectDate.Click += _mBtnSelectDate_Click;
            _mBtnHourUP.Click += _mBtnHourUP_Click;
            _mBtnHourDown.Click += _mBtnHourDown_Click;
            _mBtnMinUp.Click += _mBtnMinUp_Click;
            _mBtnMinDown.Click += _mBtnMinDown_Click;
            openRecommDateCalender.Click += OpenRecommDateCalender;
            _mBtnRecommHourUp.Click += ChangeRecommTimeHour;
            _mBtnRecommHourDown.Click += ChangeRecommTimeHour;
            _mBtnRecommMinuteUp.Click += ChangeRecommTimeMin;
            _mBtnRecommMinuteDown.Click += ChangeRecommTimeMin;
            _mEdtHour.TextChanged += OnTextChangeOfTime;
            _mEdtMin.TextChanged += OnTextChangeOfTime;
            _medtRecommHour.TextChanged += OnTextChangeRecommTime;
            _medtRecommMinute.TextChanged += OnTextChangeRecommTime;
        }

        /// <summary>
        /// Runs on every edit of the actual hour or minute, including edits made by the stepper
        /// buttons. It stores the parsed time first, so that the status icon and marker see the new
        /// value, and then notifies the parent row.
        /// </summary>
        private void OnTextChangeOfTime(object sender, Android.Text.TextChangedEventArgs e)
        {
            SaveStartTime();
            EnableDisableStatusIcon();
            DoubleDaggerStatus();

            _rowImmersion.CbEnabledDisabled();
        }

        /// <summary>
        /// Toggles the spinner group between shown and hidden, and swaps the dropdown icon and
        /// header background to match the new state.
        /// </summary>
        private void CollapseAndExpandGroup(object sender, EventArgs e)
        {

            if (!isExpanded)
            {
                _mLinearlayoutImmersion.Visibility = ViewStates.Visible;
                _dropdownIcon.SetBackgroundResource(Resource.Drawable.ic_collap_icon);
                _relativeLayoutGroupHeader.SetBackgroundResource(Resource.Drawable.group_selected_background);
                isExpanded = true;
            }
            else
            {
                _mLinearlayoutImmersion.Visibility = ViewStates.Gone;
                _dropdownIcon.SetBackgroundResource(Resource.Drawable.ic_expand_icon);
                _relativeLayoutGroupHeader.SetBackgroundResource(Resource.Drawable.group_unselected_background);
                isExpanded = false;
            }



        }
        /// <summary>
        /// Uses the zone's `PositionName` as the group title.
        /// </summary>
        void SetGroupHeader()
        {

            _mtxtGroupHeader.Text = _mMultiPositionBO[position].PositionName;
        }
        /// <summary>
        /// Opens a date picker for the recommended date. The minimum date is the zone's full
        /// application date, so the cast requires that date to be set. A pick stores the date, then
        /// refreshes the validation notes and the status icon.
        /// </summary>
        private void OpenRecommDateCalender(object sender, EventArgs e)
        {
            DatePickerFragment frag = DatePickerFragment.NewInstance(delegate (DateTime time)
            {
                _mTxtRecomendedDate.Text = time.ToString(ResourceConstants.DateFormat);
                // Only the date part of the picked value is stored, so the stored value carries
                // no time of day. The recommended time is kept separately in
                // RecomImmersionTime.
                _mMultiPositionBO[position].RecomImmersionDate = time.Date;
                DisplayImmersionValidation();
                EnableDisableStatusIcon();
            });
            frag.SetMinimumDate((DateTime)_mActualImmersionFI[position].FullApplicationSystemDate);
            if (string.IsNullOrEmpty(_mTxtRecomendedDate.Text))
            {
                frag.UpdateSelectedDate(DateTime.Now);
            }
            else
            {
                // This parse uses the current culture and must read the DateFormat output.
                frag.UpdateSelectedDate(Convert.ToDateTime(_mTxtRecomendedDate.Text));
            }

            frag.Show(_mActivity.FragmentManager, DatePickerFragment.TAG);
        }
        /// <summary>
        /// Passes the trimmed recommended hour and minute to `TimeHourChangeInspection`, with true
        /// for the plus button. The result holds the hour at index 0 and the minute at index 1.
        /// Each of the two assignments raises `OnTextChangeRecommTime`, so the stored time is saved
        /// again after the minute and after the hour.
        /// </summary>
        private void ChangeRecommTimeHour(object sender, EventArgs e)
        {

            Button _button = sender as Button;

            string _minute = _medtRecommMinute.Text.Trim();
            string _hour = _medtRecommHour.Text.Trim();

            string[] _change;
            if (_button.Id == Resource.Id.btnRecHourPls)
                _change = _mHourAndMinutes.TimeHourChangeInspection(_hour, _minute, true);
            else
                _change = _mHourAndMinutes.TimeHourChangeInspection(_hour, _minute, false);

            _medtRecommMinute.Text = _change[1];
            _medtRecommHour.Text = _change[0];
        }
        /// <summary>
        /// Same flow as the hour handler, but uses `ChangeTime` with a step argument of 15 and
        /// direction taken from the plus or minus button id.
        /// </summary>
        private void ChangeRecommTimeMin(object sender, EventArgs e)
        {
            Button _button = sender as Button;

            string _minute = _medtRecommMinute.Text.Trim();
            string _hour = _medtRecommHour.Text.Trim();

            string[] _change;
            if (_button.Id == Resource.Id.btnRecMinPls)
                _change = _mHourAndMinutes.ChangeTime(_hour, _minute, true, 15);
            else
                _change = _mHourAndMinutes.ChangeTime(_hour, _minute, false, 15);

            _medtRecommMinute.Text = _change[1];
            _medtRecommHour.Text = _change[0];
        }

        /// <summary>
        /// Acts only when the stored `MinImmersionTemp` (null read as 0) differs from the reference
        /// value at the selected index. So when the spinner reports the selection restored by
        /// `PopulateSppinerData`, the values match and the saved recommended data is kept. Index 0
        /// clears the choice and disables the recommended fields. Indices 1 and 2 store the From or
        /// To value and require a first recoat detail.
        /// </summary>
        private void _mSpinnerTempreture_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {

            var immersionDays = _mMultiPositionBO[position].MinImmersionTemp;
            if (immersionDays.GetValueOrDefault() != ImmersionReference[e.Position])
            {
                DateTime appliesOrActualDate = (DateTime)_mActualImmersionFI[position].FullApplicationSystemDate;
                DateTime dateTime = appliesOrActualDate;

                if (e.Position == 0)
                {
                    _mMultiPositionBO[position].MinImmersionTemp = null;

                    EnableRecommendedFields(false, alphaVal);
                    SetRecommDataToEmpty();

                }
                else if (e.Position == 1)
                {
                    _mMultiPositionBO[position].MinImmersionTemp = _mActualImmersionFI[position].recoatTimeDetails[0].MinImmersionTimeFrom;

                    // With a non-empty unit, the recommended moment is the application date plus
                    // the value string. "D" adds days, "H" adds hours and any other unit adds
                    // minutes. For example, 08:00 with unit "H" and value "36" gives 20:00 on the
                    // following day. An empty value string leaves the application date itself as
                    // the recommended moment.
                    if (!string.IsNullOrEmpty(_mActualImmersionFI[position].recoatTimeDetails[0].MinImmTimeFromUnit))
                    {
                        string addDate = _mActualImmersionFI[position].recoatTimeDetails[0].MinImmersionFromValueString.Trim();

                        if (addDate.Length > 0)
                        {
                            if (_mActualImmersionFI[position].recoatTimeDetails[0].MinImmTimeFromUnit.ToUpper().Equals("D"))
                                dateTime = appliesOrActualDate.AddDays(Convert.ToDouble(addDate));
                            else if (_mActualImmersionFI[position].recoatTimeDetails[0].MinImmTimeFromUnit.ToUpper().Equals("H"))
                                dateTime = appliesOrActualDate.AddHours(Convert.ToDouble(addDate));
                            else
                                dateTime = appliesOrActualDate.AddMinutes(Convert.ToDouble(addDate));
                        }

                        SetRecommendedData(dateTime);
                    }
                    else
                    {
                        // With no unit there is nothing to add, so any earlier recommendation is
                        // cleared rather than kept.
                        SetRecommDataToEmpty();
                    }
                    EnableRecommendedFields(true, 1f);

                }
                else
                {
                    _mMultiPositionBO[position].MinImmersionTemp = _mActualImmersionFI[position].recoatTimeDetails[0].MinImmersionTimeTo;
                    // Mirrors the From branch above, using the To unit and value string.
                    if (!string.IsNullOrEmpty(_mActualImmersionFI[position].recoatTimeDetails[0].MinImmTimeToUnit))
                    {
                        string addDate = _mActualImmersionFI[position].recoatTimeDetails[0].MinImmersionToValueString.Trim();

                        if (addDate.Length > 0)
                        {
                            if (_mActualImmersionFI[position].recoatTimeDetails[0].MinImmTimeToUnit.ToUpper().Equals("D"))
                                dateTime = appliesOrActualDate.AddDays(Convert.ToDouble(addDate));
                            else if (_mActualImmersionFI[position].recoatTimeDetails[0].MinImmTimeToUnit.ToUpper().Equals("H"))
                                dateTime = appliesOrActualDate.AddHours(Convert.ToDouble(addDate));
                            else
                                dateTime = appliesOrActualDate.AddMinutes(Convert.ToDouble(addDate));
                        }

                        SetRecommendedData(dateTime);
                    }
                    else
                    {
                        SetRecommDataToEmpty();
                    }

                    EnableRecommendedFields(true, 1f);
                }

                // Runs once more after the branch so the notes reflect the new temperature choice,
                // even when the text writes above already triggered it.
                DisplayImmersionValidation();
            }
        }
        /// <summary>
        /// Stores the full date and time of day, then writes the time into the hour and minute
        /// fields. Those writes raise `OnTextChangeRecommTime`, which overwrites
        /// `RecomImmersionTime` with hours and minutes only, so any seconds are dropped.
        /// </summary>
        private void SetRecommendedData(DateTime recomDateTime)
        {
            _mMultiPositionBO[position].RecomImmersionDate = recomDateTime;
            _mMultiPositionBO[position].RecomImmersionTime = recomDateTime.TimeOfDay;
            _mTxtRecomendedDate.Text = recomDateTime.ToString(ResourceConstants.DateFormat);
            PopulateRecomendedTime(recomDateTime.TimeOfDay);
        }
        /// <summary>
        /// Enables or disables every recommended date and time control together, but changes the
        /// alpha of the four stepper buttons only.
        /// </summary>
        private void EnableRecommendedFields(bool _enabled, float _alphaValue)
        {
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
        /// Clearing the two time fields raises `OnTextChangeRecommTime`, which leaves the stored
        /// time null and refreshes the validation notes. The gray status icon is also set directly
        /// at the end.
        /// </summary>
        private void SetRecommDataToEmpty()
        {

            _mMultiPositionBO[position].RecomImmersionDate = null;
            _mMultiPositionBO[position].RecomImmersionTime = null;
            _mTxtRecomendedDate.Text = string.Empty;
            _medtRecommHour.Text = string.Empty;
            _medtRecommMinute.Text = string.Empty;

            _mImgImmersionStatus.SetBackgroundResource(Resource.Drawable.status_gray);
        }

        /// <summary>
        /// Builds the validation text from the application date, the chosen temperature value (0
        /// when none) and the first recoat detail. A missing recommended date is passed as
        /// `DateTime.MinValue` and a missing time as a zero `TimeSpan`. `GetAGNotes` is only called
        /// when a detail exists.
        /// </summary>
        private void DisplayImmersionValidation()
        {
            var appliesDate = Convert.ToDateTime(_mActualImmersionFI[position].FullApplicationSystemDate);

            var tempretureValue = _mMultiPositionBO[position].MinImmersionTemp != null ? (long)_mMultiPositionBO[position].MinImmersionTemp : 0;

            RecoatTimesBO _MinImmersionTime = null;
            if (_mActualImmersionFI[position].recoatTimeDetails?.Count > 0)
                _MinImmersionTime = _mActualImmersionFI[position].recoatTimeDetails[0];

           DateTime recomImmersionDate = (DateTime) ( _mMultiPositionBO[position].RecomImmersionDate != default ? _mMultiPositionBO[position].RecomImmersionDate : DateTime.MinValue);
           TimeSpan recomImmersionTime = _mMultiPositionBO[position].RecomImmersionTime ?? (new TimeSpan ());

            if (_MinImmersionTime != null)
            {
                aGValidationNotes = fIIRDL.GetAGNotes(appliesDate, tempretureValue, _MinImmersionTime, recomImmersionDate, recomImmersionTime);
            }

            // Each note is appended after a newline, so the shown text starts with a line break.
            // The label is hidden when there are no notes.
            _mtxtRecomImmValidation.Text = "";
            if (aGValidationNotes?.AgNotesList?.Count > 0)

            {
                _mtxtRecomImmValidation.Visibility = ViewStates.Visible;
                foreach (var _strString in aGValidationNotes.AgNotesList)
                {
                    _mtxtRecomImmValidation.Text += "\n" + _strString;
                }
            }
            else
            {
                _mtxtRecomImmValidation.Visibility = ViewStates.Gone;
            }


            // Copies the application date from the notes into the zone, or null when there are no
            // notes.
            _mMultiPositionBO[position].AGValidaitonDate = aGValidationNotes?.AgCalApplicationDate;
        }

        /// <summary>
        /// Gray means one of the four dates or times is missing, or a date falls in year 1 (the
        /// `MinValue` placeholder). Red means the recommended date is after the actual date, or
        /// both are on the same day and the recommended time is later. Otherwise the icon is green.
        /// For example, on the same day a recommended 14:00 against an actual 13:45 is red, while
        /// an actual 14:00 is green.
        /// </summary>
        private void EnableDisableStatusIcon()
        {
            if (_mMultiPositionBO[position].RecomImmersionDate == null || _mMultiPositionBO[position].RecomImmersionDate.Value.Year == DateTime.MinValue.Year || _mMultiPositionBO[position].ActualImmersionDate == null || _mMultiPositionBO[position].ActualImmersionDate.Value.Year == DateTime.MinValue.Year || _mMultiPositionBO[position].RecomImmersionTime == null || _mMultiPositionBO[position].ActualImmersionTime == null)
            {
                _mImgImmersionStatus.SetBackgroundResource(Resource.Drawable.status_gray);
                return;
            }
            else
            {
                if (_mMultiPositionBO[position].RecomImmersionDate.Value.Date > _mMultiPositionBO[position].ActualImmersionDate.Value.Date) //(recomm - actl.date > 0)
                {
                    _mImgImmersionStatus.SetBackgroundResource(Resource.Drawable.status_red);
                    return;
                }
                else
                {
                    _mImgImmersionStatus.SetBackgroundResource(Resource.Drawable.status_green);

                    // Same-day is tested by comparing the two dates formatted with `DateFormat`;
                    // the icon is already green here and only turns red on a later recommended
                    // time.
                    if (Convert.ToDateTime(_mMultiPositionBO[position].RecomImmersionDate).ToString(ResourceConstants.DateFormat) == Convert.ToDateTime(_mMultiPositionBO[position].ActualImmersionDate).ToString(ResourceConstants.DateFormat))//(recomm - actl.date = 0)
                    {
                        if (_mMultiPositionBO[position].RecomImmersionTime > _mMultiPositionBO[position].ActualImmersionTime)
                        {
                            _mImgImmersionStatus.SetBackgroundResource(Resource.Drawable.status_red);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the typed time before the status icon and notes are recomputed, since both read
        /// the stored value.
        /// </summary>
        private void OnTextChangeRecommTime(object sender, Android.Text.TextChangedEventArgs e)
        {
            SaveRecommendedTime();
            EnableDisableStatusIcon();
            DisplayImmersionValidation();
        }
        /// <summary>
        /// Parses the recommended hour and minute. A value out of range (hour above 23, minute
        /// above 59, or negative) is reset to "00", and that assignment re-enters this handler.
        /// Text that does not parse counts as 0. A blank hour or minute stores null instead of a
        /// time. For example, "7" and "5" are stored as 07:05 without reformatting the fields.
        /// </summary>
        void SaveRecommendedTime()
        {
            string minute = _medtRecommMinute.Text.Trim();
            string hour = _medtRecommHour.Text.Trim();

            int _minute = default;
            int _hour = default;
            if (int.TryParse(minute, out _minute))
            {
                _minute = int.Parse(minute);
                if (_minute > 59 || _minute < 0)
                {
                    _minute = 0;
                    _medtRecommMinute.Text = "00";
                    _medtRecommMinute.SetSelection(_medtRecommMinute.Text.Length); // moves the cursor to the end
                }
            }

            if (int.TryParse(hour, out _hour))
            {
                _hour = int.Parse(hour);
                if (_hour > 23 || _hour < 0)
                {
                    _hour = 0;
                    _medtRecommHour.Text = "00";
                    _medtRecommHour.SetSelection(_medtRecommHour.Text.Length); // moves the cursor to the end
                }
            }
            if (minute.Equals("") || hour.Equals(""))
            {
                _mMultiPositionBO[position].RecomImmersionTime = null;
                return;
            }

            TimeSpan timeSpan = new TimeSpan(_hour, _minute, 0);

            _mMultiPositionBO[position].RecomImmersionTime = timeSpan;
        }

        /// <summary>
        /// Same rules as `SaveRecommendedTime`, applied to the actual hour and minute fields and
        /// stored as `ActualImmersionTime`.
        /// </summary>
        void SaveStartTime()
        {
            string minute = _mEdtMin.Text.ToString().Trim();
            string hour = _mEdtHour.Text.ToString().Trim();

            int _minute = 0, _hour = 0;
            if (int.TryParse(minute, out _minute))
            {
                _minute = int.Parse(minute);
                if (_minute > 59 || _minute < 0)
                {
                    _minute = 0;
                    _mEdtMin.Text = "00";
                    _mEdtMin.SetSelection(_mEdtMin.Text.Length); // moves the cursor to the end
                }
            }

            if (int.TryParse(hour, out _hour))
            {
                _hour = int.Parse(hour);
                if (_hour > 23 || _hour < 0)
                {
                    _hour = 0;
                    _mEdtHour.Text = "00";
                    _mEdtHour.SetSelection(_mEdtHour.Text.Length); // moves the cursor to the end
                }
            }
            if (minute.Equals("") || hour.Equals(""))
            {
                _mMultiPositionBO[position].ActualImmersionTime = null;
                return;
            }

            TimeSpan timeSpan = new TimeSpan(_hour, _minute, 0);

            _mMultiPositionBO[position].ActualImmersionTime = timeSpan;
        }

        /// <summary>
        /// Shows the marker while either actual time field is empty and hides it once both have
        /// text, without checking that the text is valid.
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
        /// Fills the view from stored values while no handlers are attached yet. The application
        /// date is shown as date, three spaces, 24-hour time and "hrs". The recommended group is
        /// shown only when a first recoat detail exists and its `ShowMinImmersion` flag is true.
        /// </summary>
        private void PopulateData()
        {
            var appliesDate = _mActualImmersionFI[position].FullApplicationSystemDate.GetValueOrDefault();
            _mTxtFullApplicationDate.Text = appliesDate.ToString(ResourceConstants.DateFormat) + "   " + appliesDate.ToString(ResourceConstants.TimeFormat_24) + " hrs";
            _mTxtActualImmersion.Text = appliesDate.ToString(ResourceConstants.DateFormat);

            if (_mActualImmersionFI[position].recoatTimeDetails == null || _mActualImmersionFI[position].recoatTimeDetails.Count == 0)
            {
                _mRowImmersionRecom.Visibility = ViewStates.Gone;
            }
            else
            {
                if (_mActualImmersionFI[position].recoatTimeDetails[0].ShowMinImmersion.GetValueOrDefault())
                {
                    _mRowImmersionRecom.Visibility = ViewStates.Visible;
                    _mTxtRecomText.Text = "Recom. " + _mActualImmersionFI[position].recoatTimeDetails[0].MinImmersionTypeName;
                }
                else
                {
                    _mRowImmersionRecom.Visibility = ViewStates.Gone;
                }

            }


            // For these nullable values, comparing with `default` is a null check.
            if (_mMultiPositionBO[position].RecomImmersionDate != default)
            {
                appliesDate = (DateTime)_mMultiPositionBO[position].RecomImmersionDate;
                _mTxtRecomendedDate.Text = appliesDate.ToString(ResourceConstants.DateFormat);
            }
            else
            {
                _mTxtRecomendedDate.Text = "";
            }

            if (_mMultiPositionBO[position].RecomImmersionTime != default)
            {
                PopulateRecomendedTime((TimeSpan)_mMultiPositionBO[position].RecomImmersionTime);
            }
            else
            {
                _medtRecommHour.Text = string.Empty;
                _medtRecommMinute.Text = string.Empty;
            }

            // The notes and the status icon are computed from the values as stored at this point,
            // before the actual date and time below are loaded into the fields.
            DisplayImmersionValidation();

            EnableDisableStatusIcon();


            // A zone with no actual date gets the current date and time written into its model, so
            // the date is set even if the user never picks one.
            if (_mMultiPositionBO[position].ActualImmersionDate != default)
            {
                appliesDate = (DateTime)_mMultiPositionBO[position].ActualImmersionDate;
                _mTxtActualImmersion.Text = appliesDate.ToString(ResourceConstants.DateFormat);
            }
            else
            {
                appliesDate = DateTime.Now;
                _mTxtActualImmersion.Text = appliesDate.ToString(ResourceConstants.DateFormat);
                _mMultiPositionBO[position].ActualImmersionDate = appliesDate;
            }

            // Pads single digits with a leading zero, so 7:05 is shown as "07" and "05". A stored
            // zero time is still non-null and shows as "00" "00".
            if (_mMultiPositionBO[position].ActualImmersionTime != default)
            {
                int actualHour = ((TimeSpan)_mMultiPositionBO[position].ActualImmersionTime).Hours;
                int actualMinute = ((TimeSpan)_mMultiPositionBO[position].ActualImmersionTime).Minutes;

                if (actualHour < 10)
                    _mEdtHour.Text = "0" + actualHour.ToString();
                else
                    _mEdtHour.Text = actualHour.ToString();

                if (actualMinute < 10)
                    _mEdtMin.Text = "0" + actualMinute.ToString();
                else
                    _mEdtMin.Text = actualMinute.ToString();
            }
            else
            {
                _mEdtHour.Text = string.Empty;
                _mEdtMin.Text = string.Empty;
            }

            DoubleDaggerStatus();

            // Done last so that the spinner selection matches the stored temperature loaded above.
            PopulateSppinerData();
        }

        /// <summary>
        /// Maps the stored temperature back to a spinner index: 1 for the From value, 2 for the To
        /// value, otherwise 0. From is tested first, so if From and To are equal, index 1 wins.
        /// </summary>
        private void PopulateSppinerData()
        {
            if (_mActualImmersionFI[position].recoatTimeDetails?.Count > 0)
            {
                if (_mActualImmersionFI[position].recoatTimeDetails[0].MinImmersionTimeFrom.Equals(_mMultiPositionBO[position].MinImmersionTemp))
                    _mSpinnerTempreture.SetSelection(1);
                else if (_mActualImmersionFI[position].recoatTimeDetails[0].MinImmersionTimeTo.Equals(_mMultiPositionBO[position].MinImmersionTemp))
                    _mSpinnerTempreture.SetSelection(2);
                else
                    _mSpinnerTempreture.SetSelection(0);

            }

        }
        /// <summary>
        /// Writes the time's hours and minutes as two-digit strings, for example 9:05 becomes "09"
        /// and "05". The hour is written before the minute, and each write raises the text-changed
        /// handler once handlers are attached.
        /// </summary>
        private void PopulateRecomendedTime(TimeSpan timeSpan)
        {
            string hour, min;
            hour = timeSpan.Hours.ToString();
            min = timeSpan.Minutes.ToString();

            if (hour.Length < 2)
            {
                hour = "0" + hour;
            }
            if (min.Length < 2)
            {
                min = "0" + min;
            }
            _medtRecommHour.Text = hour;
            _medtRecommMinute.Text = min;
        }

        /// <summary>
        /// Returns the single view inflated in the constructor; each call returns that same
        /// instance.
        /// </summary>
        public override View GetView()
        {
            return immersionView;
        }

        /// <summary>
        /// These overrides do nothing for this row.
        /// </summary>
        public override void UpDateView(BasExpandableAdapter basExpandableAdapter) { }

        public override void DeleteRowData()
        { }

        public override void OnBackBtnClick() { }

        /// <summary>
        /// Steps the actual time down by calling `ChangeTime` with a step argument of 15. Writing
        /// the fields raises `OnTextChangeOfTime`, which stores the new time.
        /// </summary>
        private void _mBtnMinDown_Click(object sender, EventArgs e)
        {

            string[] _change;
            string minute = _mEdtMin.Text.ToString().Trim();
            string hour = _mEdtHour.Text.ToString().Trim();

            _change = _mHourAndMinutes.ChangeTime(hour, minute, false, 15);
            _mEdtMin.Text = _change[1];
            _mEdtHour.Text = _change[0];

        }

        /// <summary>
        /// Steps the actual time up by calling `ChangeTime` with a step argument of 15, with the
        /// same write-back through `OnTextChangeOfTime` as the down button.
        /// </summary>
        private void _mBtnMinUp_Click(object sender, EventArgs e)
        {
            string[] _change;
            string minute = _mEdtMin.Text.ToString().Trim();
            string hour = _mEdtHour.Text.ToString().Trim();

            _change = _mHourAndMinutes.ChangeTime(hour, minute, true, 15);
            _mEdtMin.Text = _change[1];
            _mEdtHour.Text = _change[0];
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
        /// Shared by both actual hour buttons. `TimeHourChangeInspection` returns the new hour at
        /// index 0 and minute at index 1, and the field writes store the time through the
        /// text-changed handler.
        /// </summary>
        private void SetActualServiceTime(bool isIncreased)
        {
            string[] _change;
            string minute = _mEdtMin.Text.ToString().Trim();
            string hour = _mEdtHour.Text.ToString().Trim();

            _change = _mHourAndMinutes.TimeHourChangeInspection(hour, minute, isIncreased);
            _mEdtMin.Text = _change[1];
            _mEdtHour.Text = _change[0];
        }
        /// <summary>
        /// Opens a date picker for the actual date, starting on the date currently shown (parsed
        /// with the current culture) or on today when the field is blank. A pick stores only the
        /// date part in the zone.
        /// </summary>
        private void _mBtnSelectDate_Click(object sender, EventArgs e)
        {
            DatePickerFragment frag = DatePickerFragment.NewInstance(delegate (DateTime time)
            {
                _mTxtActualImmersion.Text = time.ToString(ResourceConstants.DateFormat);
                _mMultiPositionBO[position].ActualImmersionDate = time.Date;
            });

            if (!string.IsNullOrWhiteSpace(_mTxtActualImmersion.Text))
            {
                frag.UpdateSelectedDate(Convert.ToDateTime(_mTxtActualImmersion.Text));
            }
            else
            {
                frag.UpdateSelectedDate(DateTime.Now);
            }

            frag.Show(_mActivity.FragmentManager, DatePickerFragment.TAG);
        }
    }
}
