/*
 * Shows and edits a vessel's schedule: estimated and actual dates for arrival, dry-dock entry and
 * exit, and tech-service start and finish, plus estimated and actual tech-service man-days.
 * OnCreateView finds the views and fills them from the schedule model through BindingData, and
 * only afterwards attaches the change handlers, so the first fill does not run input validation or
 * the no-dry-docking reset. Each calendar button goes through SetScheduleTech, whose picker
 * callback writes the date to both the text view and the model, greys out any estimate replaced by
 * an actual date, enables the dependent pickers and recomputes the inclusive day counts. The
 * day-count helpers pick their branch by checking which text views are empty, so the text views
 * and the model dates must stay in step. Every PropertyChanged event from the model raises the
 * shared changed flags.
 */
using System;
using System.Linq;
using Android.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Sitemaster.Interfaces;
using Sitemaster.Constants;
using Sitemaster.Models.BusinessModel;
using AndroidX.Fragment.App;

namespace Sitemaster.Droid.UI.Fragments
{
    /// <summary>
    /// The IUpdateScreen and IErrorMessage members near the end have empty bodies. All of the
    /// screen's behaviour comes from the view handlers and from the schedule model given to the
    /// constructor.
    /// </summary>
    public class CDIScheduleAndTechService : AndroidX.Fragment.App.Fragment, IUpdateScreen, IErrorMessage
    {
        /// <summary>
        /// Activity from the two-argument constructor. It supplies colours, strings, the keyboard
        /// service, dialogs and the fragment manager, so every helper here depends on that
        /// constructor having run.
        /// </summary>
        Activity _mActivity;
        CheckBox _mcbNoDryDocking;
        TextView _mtxtVesselArrivalEST;
        TextView _mtxtTSStartEST;
        TextView _mtxtVesselIntoEst;
        TextView _mtxtVesselOutEst;
        TextView _mtxtDaysInEst;
        TextView _mtxtTSFinishEst;
        TextView _mtxtVesselArrivalACT;
        TextView _mtxtTSStartACT;
        TextView _mtxtVesselIntoAct;
        TextView _mtxtVesselOutAct;
        TextView _mtxtDaysInAct;
        TextView _mtxtTSFinishAct;
        Button _mbtnCalanderVesselArrEST;
        Button _mbtnTSStartEST;
        Button _mbtnVesselIntoEst;
        Button _mbtnVesselOutEst;
        Button _mbtnTSFinishEst;
        Button _mbtnCalanderVesselArrACT;
        Button _mbtnTSStartACT;
        Button _mbtnVesselIntoAct;
        Button _mbtnVesselOutAct;
        Button _mbtnTSFinishAct;
        EditText _medtEstimatedTSManDays;
        TextView _mtxtActualTSManDays;
        TextView _mtxtMaxTsManDays;
        TextView _mtxtTotalDaysEst;
        TextView _mtxtTotalDaysFinish;
        /// <summary>
        /// These markers are hidden once the matching actual date exists.
        /// </summary>
        TextView _mMandatoryTSStart;
        TextView _mMandatoryVesselInto;
        TextView _mMandatoryVesselOut;
        TextView _mMandatoryTSFinish;
        TextView _mMandatoryEstimatedTSManDays;
        /// <summary>
        /// Labels beside each estimate. SetDisableDataField turns them light grey and
        /// SetEnabledDateField sets them back to medium grey.
        /// </summary>
        TextView _mEstimatedVesselArrival;
        TextView _mEstimatedTSStart;
        TextView _mEstimatedVesselInto;
        TextView _mEstimatedVesselOut;
        TextView _mEstimatedTSFinish;
        TextView _mActualVesselOut;
        TextView _mActualTSFinish;
        /// <summary>
        /// Once an actual TS start exists, the start dagger is hidden and the finish dagger is
        /// shown. The finish dagger is hidden again once an actual finish exists.
        /// </summary>
        TextView _doubleDaggerTSStart;
        TextView _doubleDaggerTSFinish;
        TextView txtEstimatedDays;
        TextView txtActualDays;
        LinearLayout _mLayoutScheduleAndTech;
        LinearLayout _mLayoutDaysInDryDock;
        LinearLayout _mLayoutEstimatedVesselOutDryDock;
        LinearLayout _mLayoutEstimatedVesselIntoDryDock;
        LinearLayout _mNoDryImmersedLayout;
        View viewVesselOut;
        View viewVesselIn;
        View viewEstimatedTSManDays;
        /// <summary>
        /// The most recently built confirmation dialog. DismissAlert acts on this instance only.
        /// </summary>
        Android.App.AlertDialog alert;
        /// <summary>
        /// These point into the latest confirmation dialog's views and are reassigned each time
        /// TSFinishActualConfirmation builds one.
        /// </summary>
        TextView _mtxtLCAName;
        TextView _mtxtLCAManDays;
        LinearLayout _mlayoutCoCaDetails;
        CDIProjectVesselScheduleBO _mCDIProjectVesselScheduleBO;
        DashBoardController dashBoardController;
        CDICAExtraTaskBO _mcDICAExtraTaskBO;
        bool phaseNo;
        /// <summary>
        /// When false, OnCreateView calls DisableAllFields after the handlers are wired.
        /// </summary>
        bool _mIsEnabled;
        /// <summary>
        /// Scratch total used only inside SetTsManDaysActual. That method zeroes it at the end, so
        /// a second call starts again from zero instead of adding to the old total.
        /// </summary>
        decimal _TSManDaysActual;
        /// <summary>
        /// Changed flag taken from the live record. The model's PropertyChanged handler sets it to
        /// true.
        /// </summary>
        ValueWrapper<bool> _mHasChanged;
        public View CurrentView { get; set; }
        public View ViewForScroll { get; set; }
        /// <summary>
        /// Leaves every field unset. The activity, model and task data that the view code reads
        /// come only from the two-argument constructor.
        /// </summary>
        public CDIScheduleAndTechService()
        {
        }
        /// <summary>
        /// Copies the schedule model, the tech-service task data, the enabled flag and the changed
        /// flag out of the live record. It also subscribes to the model's PropertyChanged here,
        /// before any view exists, so model writes made while the view is being filled are caught
        /// too.
        /// </summary>
        public CDIScheduleAndTechService(Activity activity, CDILiveBO cDILive)
        {
            this._mActivity = activity;
            dashBoardController = new DashBoardController(this);
            phaseNo = DataBase.CDIDL.IsCurrentPhase(DataBase.RCDL.CDI_LIVE);
            _mCDIProjectVesselScheduleBO = cDILive.CDIProjectVesselScheduleBO;
            _mcDICAExtraTaskBO = cDILive.CDICAExtraTaskBOData;
            _mIsEnabled = cDILive.IsEnabled;
            _mHasChanged = cDILive.HasChanged;
            _mCDIProjectVesselScheduleBO.PropertyChanged += _mCDIProjectVesselScheduleBO_PropertyChanged;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Inflated without attaching to the container; the framework adds the returned view
            // itself.
            View view = inflater.Inflate(Resource.Layout.CDI_Live_ScheduleAndTechService, container, false);
            _mcbNoDryDocking = view.FindViewById<CheckBox>(Resource.Id.cbNoDryDocking);
            _mtxtVesselArrivalEST = view.FindViewById<TextView>(Resource.Id.txtVesselArrived);
            _mtxtVesselArrivalACT = view.FindViewById<TextView>(Resource.Id.txtVesselArrivedAct);
            _mbtnCalanderVesselArrEST = view.FindViewById<Button>(Resource.Id.btnCalanderVesselArrEST);
            _mbtnCalanderVesselArrACT = view.FindViewById<Button>(Resource.Id.btnCalanderVesselArrACT);
            _mtxtTSStartEST = view.FindViewById<TextView>(Resource.Id.txtTSStartEST);
            _mtxtTSStartACT = view.FindViewById<TextView>(Resource.Id.txtTSStartActual);
            _mbtnTSStartEST = view.FindViewById<Button>(Resource.Id.btnTSStartEST);
            _mbtnTSStartACT = view.FindViewById<Button>(Resource.Id.btnTSStartACT);
            _mtxtVesselIntoEst = view.FindViewById<TextView>(Resource.Id.txtVesselIntoEST);
            _mtxtVesselIntoAct = view.FindViewById<TextView>(Resource.Id.txtVesselIntoAct);
            _mbtnVesselIntoEst = view.FindViewById<Button>(Resource.Id.btnVesselIntoEst);
            _mbtnVesselIntoAct = view.FindViewById<Button>(Resource.Id.btnVesselIntoAct);
            _mtxtVesselOutEst = view.FindViewById<TextView>(Resource.Id.txtVesselOutEST);
            _mtxtVesselOutAct = view.FindViewById<TextView>(Resource.Id.txtVesselOutAct);
            _mbtnVesselOutEst = view.FindViewById<Button>(Resource.Id.btnVesselOutEst);
            _mbtnVesselOutAct = view.FindViewById<Button>(Resource.Id.btnVesselOutAct);
            _mtxtDaysInEst = view.FindViewById<TextView>(Resource.Id.txtDaysInEST);
            _mtxtDaysInAct = view.FindViewById<TextView>(Resource.Id.txtDaysInAct);
            _mtxtTSFinishEst = view.FindViewById<TextView>(Resource.Id.txtTSFinishEST);
            _mtxtTSFinishAct = view.FindViewById<TextView>(Resource.Id.txtTSFinishAct);
            _mbtnTSFinishEst = view.FindViewById<Button>(Resource.Id.btnTsFinishEst);
            _mbtnTSFinishAct = view.FindViewById<Button>(Resource.Id.btnTsFinishAct);
            _mtxtTotalDaysEst = view.FindViewById<TextView>(Resource.Id.txtTotalDaysEST);
            _mtxtTotalDaysFinish = view.FindViewById<TextView>(Resource.Id.txtTotalDaysFinish);
            _medtEstimatedTSManDays = view.FindViewById<EditText>(Resource.Id.edtEstimatedTSManDays);
            _mtxtActualTSManDays = view.FindViewById<TextView>(Resource.Id.txtActualTSManDays);
            _mtxtMaxTsManDays = view.FindViewById<TextView>(Resource.Id.txtMaxTsManDays);
            _mEstimatedVesselArrival = view.FindViewById<TextView>(Resource.Id.txtestimatedVesselArrival);
            _mEstimatedTSStart = view.FindViewById<TextView>(Resource.Id.txtEstimatedTSStart);
            _mEstimatedVesselInto = view.FindViewById<TextView>(Resource.Id.txtEstimatedVesselInto);
            _mEstimatedVesselOut = view.FindViewById<TextView>(Resource.Id.txtEstimatedVesselOut);
            _mEstimatedTSFinish = view.FindViewById<TextView>(Resource.Id.txtEstimatedTSFinish);
            _mActualVesselOut = view.FindViewById<TextView>(Resource.Id.txtActualVesselOut);
            _mActualTSFinish = view.FindViewById<TextView>(Resource.Id.txtActualTSFinish);
            _mMandatoryTSStart = view.FindViewById<TextView>(Resource.Id.txtMandatoryTSStart);
            _mMandatoryVesselInto = view.FindViewById<TextView>(Resource.Id.txtMandatoryVesselInto);
            _mMandatoryVesselOut = view.FindViewById<TextView>(Resource.Id.txtMandatoryVesselOut);
            _mMandatoryTSFinish = view.FindViewById<TextView>(Resource.Id.txtMandatoryTSFinish);
            _mLayoutScheduleAndTech = view.FindViewById<LinearLayout>(Resource.Id.CDIScheduleAndTech);
            _mLayoutDaysInDryDock = view.FindViewById<LinearLayout>(Resource.Id.LayoutDaysInDryDock);
            _mLayoutEstimatedVesselOutDryDock = view.FindViewById<LinearLayout>(Resource.Id.LayoutEstimatedVesselOutDryDock);
            _mLayoutEstimatedVesselIntoDryDock = view.FindViewById<LinearLayout>(Resource.Id.LayoutEstimatedVesselIntoDryDock);
            _doubleDaggerTSStart = view.FindViewById<TextView>(Resource.Id.txtDoubleDaggerTSStart);
            _doubleDaggerTSFinish = view.FindViewById<TextView>(Resource.Id.txtDoubleDaggerTSFinish);
            _mNoDryImmersedLayout = view.FindViewById<LinearLayout>(Resource.Id.noDryImmersedLayout);
            viewVesselIn = view.FindViewById<View>(Resource.Id.viewVesselIn);
            viewVesselOut = view.FindViewById<View>(Resource.Id.viewVesselOut);
            txtEstimatedDays = view.FindViewById<TextView>(Resource.Id.txtEstimatedDays);
            txtActualDays = view.FindViewById<TextView>(Resource.Id.txtActualDays);
            _mMandatoryEstimatedTSManDays = view.FindViewById<TextView>(Resource.Id.txtMandatoryEstimatedTSManDays);
            viewEstimatedTSManDays = view.FindViewById<View>(Resource.Id.viewEstimatedTSManDays);
            // Values are filled before TextChanged and CheckedChange are attached below. Setting
            // the man-days text and the checkbox here therefore does not run EdtEstimatedTSMandays
            // or NoDryDockingCheckedEvent, and the second of those would clear the dry-dock dates.
            BindingData();
            // Runs after BindingData. It only sets whether the checkbox is enabled and can show
            // the immersed layout, but never hides it.
            NoDryDockingChanges();
            _mbtnCalanderVesselArrEST.Click += delegate
            {
                SetScheduleTech(_mtxtVesselArrivalEST);
            };
            _mbtnCalanderVesselArrACT.Click += delegate
            {
                SetScheduleTech(_mtxtVesselArrivalACT);
            };
            _mbtnTSStartEST.Click += delegate
            {
                SetScheduleTech(_mtxtTSStartEST);
            };
            _mbtnTSStartACT.Click += delegate
            {
                SetScheduleTech(_mtxtTSStartACT);
            };
            _mbtnTSFinishEst.Click += delegate
            {
                SetScheduleTech(_mtxtTSFinishEst);
            };
            // The first actual-finish entry goes through a confirmation dialog that lists the
            // logged man-days. Once an actual finish date is shown, the picker opens directly.
            _mbtnTSFinishAct.Click += delegate
            {
                if (string.IsNullOrEmpty(_mtxtTSFinishAct.Text))
                {
                    TSFinishActualConfirmation();
                }
                else
                {
                    SetScheduleTech(_mtxtTSFinishAct);
                }
            };
            _mbtnVesselIntoEst.Click += delegate
            {
                SetScheduleTech(_mtxtVesselIntoEst);
            };
            _mbtnVesselIntoAct.Click += delegate
            {
                SetScheduleTech(_mtxtVesselIntoAct);
            };
            _mbtnVesselOutEst.Click += delegate
            {
                SetScheduleTech(_mtxtVesselOutEst);
            };
            _mbtnVesselOutAct.Click += delegate
            {
                SetScheduleTech(_mtxtVesselOutAct);
            };

            // From here on, every edit of the man-days box is validated and copied into the model.
            _medtEstimatedTSManDays.TextChanged += EdtEstimatedTSMandays;
            _mcbNoDryDocking.CheckedChange += NoDryDockingCheckedEvent;
            _mLayoutScheduleAndTech.Click += CloseKeyBoard;

            // Runs after the handlers are attached. The controls are disabled rather than having
            // their handlers removed.
            if (!_mIsEnabled)
            {
                DisableAllFields();
            }

            // Kept on the property so code outside this fragment can reach the inflated view.
            this.CurrentView = view;
            return view;
        }
        /// <summary>
        /// The checkbox's enabled state comes from the model's NoDrydockingState, not from
        /// _mIsEnabled. DisableAllFields, which runs later when editing is off, disables it anyway.
        /// </summary>
        private void NoDryDockingChanges()
        {
            _mcbNoDryDocking.Enabled = _mCDIProjectVesselScheduleBO.NoDrydockingState;
            if (_mCDIProjectVesselScheduleBO.IsImmersedPosition)
            {
                _mNoDryImmersedLayout.Visibility = ViewStates.Visible;
            }
        }
        /// <summary>
        /// Limits the estimated man-days to values below 1000 with at most one fractional digit,
        /// and that digit must be 5. Accepted text is copied into TSManDaysEstimated. Rejected text
        /// is shortened and written back, and because assigning Text raises TextChanged again, the
        /// shortened text passes through this method once more. For example, "12" and "12.5" are
        /// stored, "12.3" is cut to "12.", and typing a second decimal after "12.5" cuts "12.55"
        /// back to "12.5".
        /// </summary>
        private void EdtEstimatedTSMandays(object sender, Android.Text.TextChangedEventArgs e)
        {
            //Validation for ManDays 
            if (_medtEstimatedTSManDays.Text.Length > 0 && _medtEstimatedTSManDays.Text != ".")
            {
                // The text is parsed with the invariant culture. The "." checks below assume "." is
                // the decimal separator.
                decimal TSManDays = System.Convert.ToDecimal(_medtEstimatedTSManDays.Text, System.Globalization.CultureInfo.InvariantCulture);
                // A value of 1000 or more skips every branch that stores it and goes to the
                // truncation at the end.
                if (TSManDays < 1000)
                {
                    // Exactly one digit after the point. Only 5 is accepted, so the field holds
                    // whole or half days.
                    if (_medtEstimatedTSManDays.Text.Contains(".") && _medtEstimatedTSManDays.Text.Substring(_medtEstimatedTSManDays.Text.IndexOf(".", System.StringComparison.CurrentCulture) + 1).Length == 1)
                    {
                        if ((_medtEstimatedTSManDays.Text.Substring(_medtEstimatedTSManDays.Text.IndexOf(".", System.StringComparison.CurrentCulture) + 1) != "5"))
                        {
                            // Drops the last typed character and moves the cursor to the end of
                            // the shortened text. The model keeps its previous value until the
                            // re-raised TextChanged accepts something.
                            _medtEstimatedTSManDays.Text = _medtEstimatedTSManDays.Text.Substring(0, e.Text.ToString().Length - 1);
                            _medtEstimatedTSManDays.SetSelection(e.Text.ToString().Length - 1);
                        }
                        else
                        {
                            _mCDIProjectVesselScheduleBO.TSManDaysEstimated = TSManDays;
                        }
                    }
                    else if (_medtEstimatedTSManDays.Text.Contains(".") && _medtEstimatedTSManDays.Text.Substring(_medtEstimatedTSManDays.Text.IndexOf(".", System.StringComparison.CurrentCulture) + 1).Length > 1)
                    {
                        _medtEstimatedTSManDays.Text = e.Text.ToString().Substring(0, e.Text.ToString().Length - 1);
                        _medtEstimatedTSManDays.SetSelection(e.Text.ToString().Length - 1);
                    }
                    else
                    {
                        // No decimal point, or a trailing point with no digits after it, is stored
                        // as typed.
                        _mCDIProjectVesselScheduleBO.TSManDaysEstimated = TSManDays;
                    }
                }
                else
                {
                    // Keeps only the first three characters, so "1000" becomes "100" and "1234"
                    // becomes "123". Each result is below 1000 and is accepted on the next pass.
                    _medtEstimatedTSManDays.Text = e.Text.ToString().Substring(0, 3);
                    _medtEstimatedTSManDays.SetSelection(_medtEstimatedTSManDays.Text.Length);
                }
            }
            else
            {
                // An empty box or a lone "." sets the model value to null, and the lone point is
                // also removed from the box.
                if (_medtEstimatedTSManDays.Text == ".")
                {
                    _medtEstimatedTSManDays.Text = "";
                }
                _mCDIProjectVesselScheduleBO.TSManDaysEstimated = null;
            }
        }
        /// <summary>
        /// Attached to the outer layout's click. It hides the soft keyboard using the focused
        /// view's window token. When nothing has focus, it uses the token of the window's root view
        /// instead. Either way it then clears focus from the man-days box.
        /// </summary>
        private void CloseKeyBoard(object sender, EventArgs e)
        {

            if (_mActivity != null && _mActivity.CurrentFocus != null)
            {

                InputMethodManager manager = (InputMethodManager)_mActivity.GetSystemService(Android.Content.Context.InputMethodService);
                if (manager != null)
                    manager.HideSoftInputFromWindow(_mActivity.CurrentFocus.WindowToken,
                        HideSoftInputFlags.NotAlways);

            }
            else
            {
                if (_mActivity != null)
                {
                    InputMethodManager im = (InputMethodManager)_mActivity.GetSystemService(Android.Content.Context.InputMethodService);
                    if (im != null)
                        im.HideSoftInputFromWindow(_mActivity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                }
            }
            _medtEstimatedTSManDays.ClearFocus();

        }
        /// <summary>
        /// Stores the flag in the model. Checking the box shows the not-applicable text in the four
        /// dry-dock fields, hides their controls and clears their model dates. Both the checked and
        /// unchecked paths reset the dry-dock day counts.
        /// </summary>
        private void NoDryDockingCheckedEvent(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            _mCDIProjectVesselScheduleBO.No_Drydocking = e.IsChecked;
            if (e.IsChecked)
            {
                SetDataOnNoDryDocking(_mActivity.GetString(Resource.String.NA), false);
                // Convert.ToDateTime(null) gives DateTime.MinValue. Its year is 1, and the Year !=
                // 1 checks elsewhere treat that as "no date".
                _mCDIProjectVesselScheduleBO.VesselIntoDryDockEstimatedDate = Convert.ToDateTime(null);
                _mCDIProjectVesselScheduleBO.VesselIntoDryDockActualDate = Convert.ToDateTime(null);
                _mCDIProjectVesselScheduleBO.VesselOutOfDryDockEstimatedDate = Convert.ToDateTime(null);
                _mCDIProjectVesselScheduleBO.VesselOutOfDryDockActualDate = Convert.ToDateTime(null);
            }
            else
            {
                // Unchecking blanks the four dry-dock texts and shows their controls again. The
                // dates cleared earlier are not restored, so the user starts over from empty
                // fields.
                SetDataOnNoDryDocking(string.Empty, true);
            }
            // Both day counts return to null in the model whichever way the box moves. The
            // estimate label shows "0 days" and the actual label is blanked.
            _mCDIProjectVesselScheduleBO.DaysInDryDockActual = null;
            _mCDIProjectVesselScheduleBO.DaysInDryDockEstimated = null;
            _mtxtDaysInAct.Text = string.Empty;
            _mtxtDaysInEst.Text = "0 days";
        }
        /// <summary>
        /// Writes setString into all four dry-dock date texts and toggles every dry-dock control
        /// with _isEnabled. Invisible is used rather than Gone, so the row layout keeps its space.
        /// </summary>
        private void SetDataOnNoDryDocking(string setString, bool _isEnabled)
        {
            _mtxtVesselIntoEst.Text = setString;
            _mtxtVesselIntoAct.Text = setString;
            _mtxtVesselOutEst.Text = setString;
            _mtxtVesselOutAct.Text = setString;
            if (!_isEnabled)
            {
                _mLayoutEstimatedVesselOutDryDock.Visibility = ViewStates.Invisible;
                _mLayoutEstimatedVesselIntoDryDock.Visibility = ViewStates.Invisible;
                _mtxtDaysInEst.Visibility = ViewStates.Invisible;
                _mtxtDaysInAct.Visibility = ViewStates.Invisible;
                _mbtnVesselIntoEst.Visibility = ViewStates.Invisible;
                _mbtnVesselOutEst.Visibility = ViewStates.Invisible;
                _mbtnVesselIntoAct.Visibility = ViewStates.Invisible;
                _mbtnVesselOutAct.Visibility = ViewStates.Invisible;
                viewVesselIn.Visibility = ViewStates.Invisible;
                viewVesselOut.Visibility = ViewStates.Invisible;
                txtActualDays.Visibility = ViewStates.Invisible;
                txtEstimatedDays.Visibility = ViewStates.Invisible;
            }
            else
            {
                _mLayoutEstimatedVesselOutDryDock.Visibility = ViewStates.Visible;
                _mLayoutEstimatedVesselIntoDryDock.Visibility = ViewStates.Visible;
                _mtxtDaysInEst.Visibility = ViewStates.Visible;
                _mtxtDaysInAct.Visibility = ViewStates.Visible;
                _mbtnVesselIntoEst.Visibility = ViewStates.Visible;
                _mbtnVesselOutEst.Visibility = ViewStates.Visible;
                _mbtnVesselIntoAct.Visibility = ViewStates.Visible;
                _mbtnVesselOutAct.Visibility = ViewStates.Visible;
                viewVesselIn.Visibility = ViewStates.Visible;
                viewVesselOut.Visibility = ViewStates.Visible;
                txtActualDays.Visibility = ViewStates.Visible;
                txtEstimatedDays.Visibility = ViewStates.Visible;
                // Only the into-dock estimate button is enabled again. Both out-of-dock buttons
                // are disabled until an into-dock date is picked, and picking one enables the
                // matching out button in SetScheduleTech.
                SetEnabledDateField(_mbtnVesselIntoEst, _mtxtVesselIntoEst);
                _mbtnVesselOutEst.Enabled = false;
                _mbtnVesselOutAct.Enabled = false;
            }
        }
        /// <summary>
        /// Opens a date picker for the given text view. When the user picks a date, the callback
        /// finds the field by its resource id and updates the model and the dependent controls. The
        /// picker's starting date and its bounds are set before it is shown.
        /// </summary>
        private void SetScheduleTech(TextView currentText)
        {

            DatePickerFragment frag = DatePickerFragment.NewInstance(delegate (DateTime time)
            {
                // The text is written before the branches run, because the day-count helpers
                // choose their branch by checking which text views are non-empty.
                currentText.Text = time.ToString(ResourceConstants.DateFormat);
                if (Resource.Id.txtVesselArrivedAct == currentText.Id)
                {
                    // An actual date replaces its estimate. SetDisableDataField blanks the
                    // estimate text and disables its button, but the estimated date stays in the
                    // model.
                    SetDisableDataField(_mtxtVesselArrivalEST, _mbtnCalanderVesselArrEST, _mEstimatedVesselArrival);
                    _mCDIProjectVesselScheduleBO.VesselArrivalActualDate = time;
                }
                else if (Resource.Id.txtTSStartActual == currentText.Id)
                {
                    // With the estimated start text now blank,
                    // SetTotalDaysBtwTsStartANdTsFinishEstimted falls through to its branch that
                    // counts from the actual start date.
                    SetDisableDataField(_mtxtTSStartEST, _mbtnTSStartEST, _mEstimatedTSStart);
                    _mMandatoryTSStart.Visibility = ViewStates.Invisible;
                    _doubleDaggerTSStart.Visibility = ViewStates.Invisible;
                    _doubleDaggerTSFinish.Visibility = ViewStates.Visible;
                    _mCDIProjectVesselScheduleBO.TSStartActualDate = time;
                    SetTotalDaysBtwTsStartANdTsFinishActual();
                }
                else if (Resource.Id.txtVesselIntoAct == currentText.Id)
                {
                    SetDisableDataField(_mtxtVesselIntoEst, _mbtnVesselIntoEst, _mEstimatedVesselInto);
                    _mMandatoryVesselInto.Visibility = ViewStates.Invisible;
                    _mCDIProjectVesselScheduleBO.VesselIntoDryDockActualDate = time;
                    SetActualDaysInDryDock();
                    // An actual into-dock date is what allows the actual out-of-dock date to be
                    // picked.
                    SetEnabledDateField(_mbtnVesselOutAct, _mActualVesselOut);
                }
                else if (Resource.Id.txtVesselOutAct == currentText.Id)
                {
                    SetDisableDataField(_mtxtVesselOutEst, _mbtnVesselOutEst, _mEstimatedVesselOut);
                    _mMandatoryVesselOut.Visibility = ViewStates.Invisible;
                    // Once both actual dry-dock dates exist, the estimated days text is hidden and
                    // only the actual count is shown.
                    _mtxtDaysInEst.Visibility = ViewStates.Invisible;
                    _mCDIProjectVesselScheduleBO.VesselOutOfDryDockActualDate = time;
                    SetActualDaysInDryDock();
                }
                else if (Resource.Id.txtTSFinishAct == currentText.Id)
                {
                    SetDisableDataField(_mtxtTSFinishEst, _mbtnTSFinishEst, _mEstimatedTSFinish);
                    _mMandatoryTSFinish.Visibility = ViewStates.Invisible;
                    // The estimated total is hidden once an actual finish exists, so the actual
                    // count, which also rewrites the man-days suffix, is what remains visible.
                    _mtxtTotalDaysEst.Visibility = ViewStates.Invisible;
                    _doubleDaggerTSFinish.Visibility = ViewStates.Invisible;
                    _mCDIProjectVesselScheduleBO.TSFinishActualDate = time;
                    SetTotalDaysBtwTsStartANdTsFinishActual();
                }
                else if (Resource.Id.txtVesselArrived == currentText.Id)
                {
                    _mCDIProjectVesselScheduleBO.VesselArrivalEstimatedDate = time;
                }
                else if (Resource.Id.txtTSStartEST == currentText.Id)
                {
                    _mCDIProjectVesselScheduleBO.TSStartEstimatedDate = time;
                    SetTotalDaysBtwTsStartANdTsFinishEstimted();
                    // The estimated finish picker stays disabled until an estimated start has been
                    // chosen.
                    SetEnabledDateField(_mbtnTSFinishEst, _mEstimatedTSFinish);
                }
                else if (Resource.Id.txtVesselIntoEST == currentText.Id)
                {
                    _mCDIProjectVesselScheduleBO.VesselIntoDryDockEstimatedDate = time;
                    SetEstimatedDaysInDryDock();
                    // Likewise, an estimated into-dock date unlocks the estimated out-of-dock
                    // picker.
                    SetEnabledDateField(_mbtnVesselOutEst, _mEstimatedVesselOut);
                }
                else if (Resource.Id.txtVesselOutEST == currentText.Id)
                {
                    _mCDIProjectVesselScheduleBO.VesselOutOfDryDockEstimatedDate = time;
                    SetEstimatedDaysInDryDock();
                }
                else if (Resource.Id.txtTSFinishEST == currentText.Id)
                {
                    _mCDIProjectVesselScheduleBO.TSFinishEstimatedDate = time;
                    SetTotalDaysBtwTsStartANdTsFinishEstimted();
                }
            });
            // Starts the picker on today. An existing entry in the text view overrides that,
            // parsed back with Convert.ToDateTime, so text produced with
            // ResourceConstants.DateFormat must be parseable in the current culture.
            frag.UpdateSelectedDate(DateTime.Now);
            // if a date has already been selected then update the selected date
            if (currentText.Text.Length > 0)
            {
                frag.UpdateSelectedDate(Convert.ToDateTime(currentText.Text));
            }
            // Bounds are applied last, after the starting date has been chosen.
            SetMinimumAndMaximumDate(frag, currentText);
            frag.Show(_mActivity.FragmentManager, "date");
        }
        /// <summary>
        /// Sets bounds on the picker for each field so the date order is kept: arrival, then into
        /// dock, then out of dock, with TS start before TS finish. Actual dates cannot lie in the
        /// future. A stored date counts as present only when its year is not 1.
        /// </summary>
        private void SetMinimumAndMaximumDate(DatePickerFragment frag, TextView currentText)
        {
            if (Resource.Id.txtVesselArrived == currentText.Id)
            {
                // The estimated arrival is capped by the estimated into-dock date. It has no bound
                // when that date is absent.
                if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselIntoDryDockEstimatedDate).Year != 1)
                {
                    frag.SetMaximumDate((DateTime)_mCDIProjectVesselScheduleBO.VesselIntoDryDockEstimatedDate);
                }
            }
            else if (Resource.Id.txtVesselArrivedAct == currentText.Id)
            {
                // The actual arrival is capped by the actual into-dock date, or by today when
                // there is none.
                if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselIntoDryDockActualDate).Year != 1)
                {
                    frag.SetMaximumDate((DateTime)_mCDIProjectVesselScheduleBO.VesselIntoDryDockActualDate);
                }
                else
                {
                    frag.SetMaximumDate(DateTime.Now);
                }
            }
            else if (Resource.Id.txtTSStartEST == currentText.Id)
            {
                // The estimated start is capped by the estimated finish. With no estimated finish,
                // it cannot be earlier than today instead.
                if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.TSFinishEstimatedDate).Year != 1)
                {
                    frag.SetMaximumDate((DateTime)_mCDIProjectVesselScheduleBO.TSFinishEstimatedDate);
                }
                else
                {
                    frag.SetMinimumDate(DateTime.Now);
                }
            }
            else if (Resource.Id.txtTSStartActual == currentText.Id)
            {
                // The actual start is capped by the actual finish if one exists. Otherwise it is
                // capped by the earlier of the estimated finish and today, or by today alone.
                if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.TSFinishActualDate).Year != 1)
                {
                    frag.SetMaximumDate((DateTime)_mCDIProjectVesselScheduleBO.TSFinishActualDate);
                }
                else
                {
                    if ((Convert.ToDateTime(_mCDIProjectVesselScheduleBO.TSFinishEstimatedDate)).Year != 1)
                    {
                        if (_mCDIProjectVesselScheduleBO.TSFinishEstimatedDate < DateTime.Now)
                        {
                            frag.SetMaximumDate((DateTime)_mCDIProjectVesselScheduleBO.TSFinishEstimatedDate);
                        }
                        else
                        {
                            frag.SetMaximumDate(DateTime.Now);
                        }
                    }
                    else
                    {
                        frag.SetMaximumDate(DateTime.Now);
                    }
                }
            }
            else if (Resource.Id.txtTSFinishEST == currentText.Id)
            {
                // The minimum from the estimated start, or today, is set first. The actual start,
                // when present, is set after it and so becomes the last minimum applied.
                if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.TSStartEstimatedDate).Year != 1)
                {
                    frag.SetMinimumDate((DateTime)_mCDIProjectVesselScheduleBO.TSStartEstimatedDate);
                }
                else
                {
                    frag.SetMinimumDate(DateTime.Now);
                }

                if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.TSStartActualDate).Year != 1)
                {
                    frag.SetMinimumDate((DateTime)_mCDIProjectVesselScheduleBO.TSStartActualDate);
                }
            }
            else if (Resource.Id.txtTSFinishAct == currentText.Id)
            {
                // Casts TSStartActualDate directly, so this branch expects an actual start to be
                // stored. The result falls between that start and today.
                frag.SetMinimumDate((DateTime)_mCDIProjectVesselScheduleBO.TSStartActualDate);
                frag.SetMaximumDate(DateTime.Now);
            }
            else if (Resource.Id.txtVesselIntoEST == currentText.Id)
            {
                // The estimated into-dock date cannot be before the estimated arrival. With no
                // estimated arrival, it gets a maximum of today instead. A stored estimated
                // out-of-dock date then sets the maximum.
                if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselArrivalEstimatedDate).Year != 1)
                {
                    frag.SetMinimumDate((DateTime)_mCDIProjectVesselScheduleBO.VesselArrivalEstimatedDate);
                }
                else
                {
                    frag.SetMaximumDate(DateTime.Now);
                }
                if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselOutOfDryDockEstimatedDate).Year != 1)
                {
                    frag.SetMaximumDate((DateTime)_mCDIProjectVesselScheduleBO.VesselOutOfDryDockEstimatedDate);
                }
            }
            else if (Resource.Id.txtVesselIntoAct == currentText.Id)
            {
                // The actual into-dock date cannot be before the actual arrival. Its maximum is
                // the actual out-of-dock date, else the earlier of the estimated out-of-dock date
                // and today, else today.
                if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselArrivalActualDate).Year != 1)
                {
                    frag.SetMinimumDate((DateTime)_mCDIProjectVesselScheduleBO.VesselArrivalActualDate);
                }

                if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselOutOfDryDockActualDate).Year != 1)
                {
                    frag.SetMaximumDate((DateTime)_mCDIProjectVesselScheduleBO.VesselOutOfDryDockActualDate);
                }
                else
                {
                    if ((Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselOutOfDryDockEstimatedDate)).Year != 1)
                    {
                        if (_mCDIProjectVesselScheduleBO.VesselOutOfDryDockEstimatedDate < DateTime.Now)
                        {
                            frag.SetMaximumDate((DateTime)_mCDIProjectVesselScheduleBO.VesselOutOfDryDockEstimatedDate);
                        }
                        else
                        {
                            frag.SetMaximumDate(DateTime.Now);
                        }
                    }
                    else
                    {
                        frag.SetMaximumDate(DateTime.Now);
                    }
                }

                // If the actual arrival falls after the estimated into-dock date, the maximum is
                // reset to today. For example, an arrival on 10 March against an estimate of 5
                // March gives a maximum of today. An absent estimate converts to year 1, so any
                // stored actual arrival also triggers this.
                if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselArrivalActualDate).Date > (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselIntoDryDockEstimatedDate).Date))
                {
                    frag.SetMaximumDate(DateTime.Now);
                }
            }
            else if (Resource.Id.txtVesselOutEST == currentText.Id)
            {
                // Both minimums can be set. The actual into-dock date is applied second, so it is
                // the one that holds when both exist.
                if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselIntoDryDockEstimatedDate).Year != 1)
                {
                    frag.SetMinimumDate((DateTime)_mCDIProjectVesselScheduleBO.VesselIntoDryDockEstimatedDate);
                }

                if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselIntoDryDockActualDate).Year != 1)
                {
                    frag.SetMinimumDate((DateTime)_mCDIProjectVesselScheduleBO.VesselIntoDryDockActualDate);
                }
            }
            else if (Resource.Id.txtVesselOutAct == currentText.Id)
            {
                // Casts VesselIntoDryDockActualDate directly. This button is enabled only after an
                // actual into-dock date has been picked or loaded.
                frag.SetMinimumDate((DateTime)_mCDIProjectVesselScheduleBO.VesselIntoDryDockActualDate);
                frag.SetMaximumDate(DateTime.Now);
            }
        }
        /// <summary>
        /// Blanks the text, disables its calendar button and greys both the text and its label. The
        /// model's date is left unchanged.
        /// </summary>
        private void SetDisableDataField(TextView currentTextView, Button currentButton, TextView estimatedTextView)
        {
            currentButton.Enabled = false;
            currentTextView.Text = "";
            currentTextView.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.lightGrey));
            estimatedTextView.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.lightGrey));
        }
        /// <summary>
        /// Re-enables the button and returns the label to medium grey. The date text itself is not
        /// changed.
        /// </summary>
        private void SetEnabledDateField(Button currentButton, TextView estimatedTextView)
        {
            currentButton.Enabled = true;
            estimatedTextView.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.mediumGrey));
        }
        /// <summary>
        /// Copies the model into the views and sets the enabled and greyed state of each date
        /// button to match which dates already exist. It then computes every day count and both
        /// man-days figures.
        /// </summary>
        private void BindingData()
        {
            // The no-dry-docking path runs first. A later stored dry-dock date would overwrite its
            // not-applicable text, although checking the box clears those dates.
            if (_mCDIProjectVesselScheduleBO.No_Drydocking != null)
            {
                _mcbNoDryDocking.Checked = (bool)_mCDIProjectVesselScheduleBO.No_Drydocking;
                if (_mcbNoDryDocking.Checked)
                {
                    SetDataOnNoDryDocking(_mActivity.GetString(Resource.String.NA), false);
                }
            }

            // null converts to DateTime.MinValue, so a null date and a MinValue date both leave
            // the text empty.
            if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselArrivalEstimatedDate).Year != 1)
            {
                _mtxtVesselArrivalEST.Text = Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselArrivalEstimatedDate).ToString(ResourceConstants.DateFormat);
            }

            if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselArrivalActualDate).Year != 1)
            {
                _mtxtVesselArrivalACT.Text = Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselArrivalActualDate).ToString(ResourceConstants.DateFormat);
                SetDisableDataField(_mtxtVesselArrivalEST, _mbtnCalanderVesselArrEST, _mEstimatedVesselArrival);
            }

            if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.TSStartEstimatedDate).Year != 1)
            {
                _mtxtTSStartEST.Text = Convert.ToDateTime(_mCDIProjectVesselScheduleBO.TSStartEstimatedDate).ToString(ResourceConstants.DateFormat);
                SetEnabledDateField(_mbtnTSFinishEst, _mEstimatedTSFinish);
            }

            // Mirrors the actual-start branch of the picker callback, and also unlocks the
            // estimated finish picker.
            if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.TSStartActualDate).Year != 1)
            {
                _mtxtTSStartACT.Text = Convert.ToDateTime(_mCDIProjectVesselScheduleBO.TSStartActualDate).ToString(ResourceConstants.DateFormat);
                SetDisableDataField(_mtxtTSStartEST, _mbtnTSStartEST, _mEstimatedTSStart);
                _mMandatoryTSStart.Visibility = ViewStates.Invisible;
                _doubleDaggerTSStart.Visibility = ViewStates.Invisible;
                _doubleDaggerTSFinish.Visibility = ViewStates.Visible;
                SetEnabledDateField(_mbtnTSFinishEst, _mEstimatedTSFinish);
            }

            if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselIntoDryDockEstimatedDate).Year != 1)
            {
                _mtxtVesselIntoEst.Text = Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselIntoDryDockEstimatedDate).ToString(ResourceConstants.DateFormat);
                SetEnabledDateField(_mbtnVesselOutEst, _mEstimatedVesselOut);
            }

            // A stored actual into-dock date enables both out-of-dock pickers and blanks the
            // into-dock estimate.
            if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselIntoDryDockActualDate).Year != 1)
            {
                _mtxtVesselIntoAct.Text = Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselIntoDryDockActualDate).ToString(ResourceConstants.DateFormat);
                SetDisableDataField(_mtxtVesselIntoEst, _mbtnVesselIntoEst, _mEstimatedVesselInto);
                _mMandatoryVesselInto.Visibility = ViewStates.Invisible;
                SetEnabledDateField(_mbtnVesselOutEst, _mEstimatedVesselOut);
                SetEnabledDateField(_mbtnVesselOutAct, _mActualVesselOut);
            }

            if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselOutOfDryDockEstimatedDate).Year != 1)
            {
                _mtxtVesselOutEst.Text = Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselOutOfDryDockEstimatedDate).ToString(ResourceConstants.DateFormat);
            }

            if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselOutOfDryDockActualDate).Year != 1)
            {
                _mtxtVesselOutAct.Text = Convert.ToDateTime(_mCDIProjectVesselScheduleBO.VesselOutOfDryDockActualDate).ToString(ResourceConstants.DateFormat);
                SetDisableDataField(_mtxtVesselOutEst, _mbtnVesselOutEst, _mEstimatedVesselOut);
                _mMandatoryVesselOut.Visibility = ViewStates.Invisible;
            }

            if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.TSFinishEstimatedDate).Year != 1)
            {
                _mtxtTSFinishEst.Text = Convert.ToDateTime(_mCDIProjectVesselScheduleBO.TSFinishEstimatedDate).ToString(ResourceConstants.DateFormat);
            }

            // With an actual finish, the estimated man-days box is hidden along with its marker
            // and separator. Its model value is still loaded below.
            if (Convert.ToDateTime(_mCDIProjectVesselScheduleBO.TSFinishActualDate).Year != 1)
            {
                _mtxtTSFinishAct.Text = Convert.ToDateTime(_mCDIProjectVesselScheduleBO.TSFinishActualDate).ToString(ResourceConstants.DateFormat);
                SetDisableDataField(_mtxtTSFinishEst, _mbtnTSFinishEst, _mEstimatedTSFinish);
                _mMandatoryTSFinish.Visibility = ViewStates.Invisible;
                _doubleDaggerTSFinish.Visibility = ViewStates.Invisible;
                _medtEstimatedTSManDays.Visibility = ViewStates.Invisible;
                _mMandatoryEstimatedTSManDays.Visibility = ViewStates.Gone;
                viewEstimatedTSManDays.Visibility = ViewStates.Gone;
            }

            // The actual-finish button depends only on the model flag, not on whether an actual
            // start exists.
            if (!_mCDIProjectVesselScheduleBO.IsTSFinishActualEnabled)
            {
                SetDisableDataField(_mtxtTSFinishAct, _mbtnTSFinishAct, _mActualTSFinish);
            }
            else
            {
                SetEnabledDateField(_mbtnTSFinishAct, _mActualTSFinish);
            }

            // Both actual dry-dock dates present means the estimated days text is removed from the
            // layout.
            if ((_mCDIProjectVesselScheduleBO.VesselIntoDryDockActualDate != null && ((DateTime)_mCDIProjectVesselScheduleBO.VesselIntoDryDockActualDate).Year != 1) && (_mCDIProjectVesselScheduleBO.VesselOutOfDryDockActualDate != null && ((DateTime)_mCDIProjectVesselScheduleBO.VesselOutOfDryDockActualDate).Year != 1))
            {
                _mtxtDaysInEst.Visibility = ViewStates.Gone;
            }

            if ((_mCDIProjectVesselScheduleBO.TSStartActualDate != null && ((DateTime)_mCDIProjectVesselScheduleBO.TSStartActualDate).Year != 1) && (_mCDIProjectVesselScheduleBO.TSFinishActualDate != null && ((DateTime)_mCDIProjectVesselScheduleBO.TSFinishActualDate).Year != 1))
            {
                _mtxtTotalDaysEst.Visibility = ViewStates.Gone;
            }
            // Runs only after every text view is filled, because each helper branches on which
            // texts are non-empty.
            SetTotalDaysBtwTsStartANdTsFinishEstimted();
            SetTotalDaysBtwTsStartANdTsFinishActual();
            SetEstimatedDaysInDryDock();
            SetActualDaysInDryDock();
            // Uses the invariant culture to match the parsing in EdtEstimatedTSMandays. The
            // TextChanged handler is not attached yet, so this assignment is not validated.
            _medtEstimatedTSManDays.Text = _mCDIProjectVesselScheduleBO.TSManDaysEstimated?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty;
            SetTsManDaysActual();
            _mtxtMaxTsManDays.Text = _mCDIProjectVesselScheduleBO.MaxTSManDaysRequestedByEstimated.ToString();
        }
        /// <summary>
        /// Sums ManDaysLogged over the tech-service entries, skipping nulls, and stores the total
        /// as TSManDaysActual. For example, logged values 2.5, null and 3 give 5.5. It then writes
        /// the total with a suffix that depends on the actual TS dates.
        /// </summary>
        private void SetTsManDaysActual()
        {
            for (int count = 0; count < _mcDICAExtraTaskBO.TechServiceSpecificMobileBOList.Count; count++)
            {
                if (_mcDICAExtraTaskBO.TechServiceSpecificMobileBOList[count].ManDaysLogged != null)
                {
                    _TSManDaysActual = _TSManDaysActual + (decimal)_mcDICAExtraTaskBO.TechServiceSpecificMobileBOList[count].ManDaysLogged;
                }
            }
            _mCDIProjectVesselScheduleBO.TSManDaysActual = _TSManDaysActual;

            // The text is padded to one decimal place when it has no "." in it. A total written as
            // "5" is shown as "5.0", while "5.5" is left as it is.
            if (!_mCDIProjectVesselScheduleBO.TSManDaysActual.ToString().Contains("."))
            {
                _mtxtActualTSManDays.Text = _mCDIProjectVesselScheduleBO.TSManDaysActual + ".0";
            }
            else
            {
                _mtxtActualTSManDays.Text = _mCDIProjectVesselScheduleBO.TSManDaysActual.ToString();
            }
            // The plain man-days suffix is used when both actual TS dates are present or both are
            // absent. The running/ongoing suffix is used when exactly one is present.
            if (((_mCDIProjectVesselScheduleBO.TSStartActualDate != null && ((DateTime)_mCDIProjectVesselScheduleBO.TSStartActualDate).Year != 1) && (_mCDIProjectVesselScheduleBO.TSFinishActualDate != null && ((DateTime)_mCDIProjectVesselScheduleBO.TSFinishActualDate).Year != 1)) || (_mCDIProjectVesselScheduleBO.TSStartActualDate.GetValueOrDefault().Year == 1 && _mCDIProjectVesselScheduleBO.TSFinishActualDate.GetValueOrDefault().Year == 1))
            {
                _mtxtActualTSManDays.Text += Utility.GetLocalizedString(_mActivity, "CDIManDays");
            }
            else
            {
                _mtxtActualTSManDays.Text += Utility.GetLocalizedString(_mActivity, "DaysRunningOROnGoing");
            }
            // Reset so the next call starts again from zero.
            _TSManDaysActual = new decimal();
        }
        /// <summary>
        /// Counts estimated TS days inclusively, from the estimated start, or from the actual start
        /// once the estimated start text has been blanked, to the estimated finish. The matching
        /// model dates must have values whenever these texts are non-empty, because .Value is read
        /// directly.
        /// </summary>
        private void SetTotalDaysBtwTsStartANdTsFinishEstimted()
        {
            if ((_mtxtTSStartEST.Text.Length > 0) && (_mtxtTSFinishEst.Text.Length > 0))
            {
                // For example, a start of 1 March and a finish of 10 March give 9 days of
                // difference plus 1, which is 10 days.
                _mCDIProjectVesselScheduleBO.TotalDaysBetweenTSStartAndTSFinishEstimated = (int)(_mCDIProjectVesselScheduleBO.TSFinishEstimatedDate.Value - _mCDIProjectVesselScheduleBO.TSStartEstimatedDate.Value).TotalDays + 1;
                _mtxtTotalDaysEst.Text = Convert.ToString(_mCDIProjectVesselScheduleBO.TotalDaysBetweenTSStartAndTSFinishEstimated) + " days";
            }
            else if ((_mtxtTSStartACT.Text.Length > 0) && (_mtxtTSFinishEst.Text.Length > 0))
            {
                _mCDIProjectVesselScheduleBO.TotalDaysBetweenTSStartAndTSFinishEstimated = (int)(_mCDIProjectVesselScheduleBO.TSFinishEstimatedDate.Value - _mCDIProjectVesselScheduleBO.TSStartActualDate.Value).TotalDays + 1;
                _mtxtTotalDaysEst.Text = Convert.ToString(_mCDIProjectVesselScheduleBO.TotalDaysBetweenTSStartAndTSFinishEstimated) + " days";
            }
            else
            {
                _mtxtTotalDaysEst.Text = string.Empty;
            }
        }
        /// <summary>
        /// With an actual start but no actual finish, it counts up to now and labels the result
        /// running/ongoing. With an actual finish, it counts from the actual start to the actual
        /// finish, and that branch also reads TSStartActualDate.Value.
        /// </summary>
        private void SetTotalDaysBtwTsStartANdTsFinishActual()
        {
            if (_mtxtTSFinishAct.Text.Length == 0 && _mtxtTSStartACT.Text.Length > 0)
            {
                // DateTime.Now carries the time of day, and the cast truncates. A start at 1 March
                // 00:00 with the clock at 3 March 15:00 gives 2.625, truncated to 2, plus 1, which
                // is 3.
                _mCDIProjectVesselScheduleBO.TotalDaysBetweenTSStartAndTSFinishActual = (int)(DateTime.Now - _mCDIProjectVesselScheduleBO.TSStartActualDate.Value).TotalDays + 1;
                _mtxtTotalDaysFinish.Text = Convert.ToString(_mCDIProjectVesselScheduleBO.TotalDaysBetweenTSStartAndTSFinishActual) + " days running/ongoing";
            }
            else if (_mtxtTSFinishAct.Text.Length > 0)
            {
                _mCDIProjectVesselScheduleBO.TotalDaysBetweenTSStartAndTSFinishActual = (int)(_mCDIProjectVesselScheduleBO.TSFinishActualDate.Value - _mCDIProjectVesselScheduleBO.TSStartActualDate.Value).TotalDays + 1;
                _mtxtTotalDaysFinish.Text = Convert.ToString(_mCDIProjectVesselScheduleBO.TotalDaysBetweenTSStartAndTSFinishActual) + " days";

                // Once an actual finish exists, this replaces any running suffix that
                // SetTsManDaysActual wrote with the plain man-days suffix.
                string getTsManDays = string.Empty;
                if (!_mCDIProjectVesselScheduleBO.TSManDaysActual.ToString().Contains("."))
                {
                    getTsManDays = _mCDIProjectVesselScheduleBO.TSManDaysActual + ".0";
                }
                else
                {
                    getTsManDays = _mCDIProjectVesselScheduleBO.TSManDaysActual.ToString();
                }
                _mtxtActualTSManDays.Text = getTsManDays + Utility.GetLocalizedString(_mActivity, "CDIManDays");
            }
            else
            {
                _mtxtTotalDaysFinish.Text = string.Empty;
            }
        }
        /// <summary>
        /// Counts estimated dry-dock days inclusively, from the estimated into-dock date, or from
        /// the actual one once its estimate text is blank, to the estimated out-of-dock date. When
        /// no dry docking applies or no end date is shown, the label reads "0 days" and the model
        /// value is left unchanged.
        /// </summary>
        private void SetEstimatedDaysInDryDock()
        {
            if (!_mCDIProjectVesselScheduleBO.No_Drydocking.GetValueOrDefault())
            {
                if ((_mtxtVesselIntoEst.Text.Length > 0) && (_mtxtVesselOutEst.Text.Length > 0))
                {
                    _mCDIProjectVesselScheduleBO.DaysInDryDockEstimated = (int)(_mCDIProjectVesselScheduleBO.VesselOutOfDryDockEstimatedDate.Value - _mCDIProjectVesselScheduleBO.VesselIntoDryDockEstimatedDate.Value).TotalDays + 1;
                    _mtxtDaysInEst.Text = Convert.ToString(_mCDIProjectVesselScheduleBO.DaysInDryDockEstimated) + " days";
                }
                else if ((_mtxtVesselIntoAct.Text.Length > 0) && (_mtxtVesselOutEst.Text.Length > 0))
                {
                    _mCDIProjectVesselScheduleBO.DaysInDryDockEstimated = (int)(_mCDIProjectVesselScheduleBO.VesselOutOfDryDockEstimatedDate.Value - _mCDIProjectVesselScheduleBO.VesselIntoDryDockActualDate.Value).TotalDays + 1;
                    _mtxtDaysInEst.Text = Convert.ToString(_mCDIProjectVesselScheduleBO.DaysInDryDockEstimated) + " days";
                }
                else
                {
                    _mtxtDaysInEst.Text = "0 days";
                }
            }
            else
            {
                _mtxtDaysInEst.Text = "0 days";
            }
        }
        /// <summary>
        /// Counts actual dry-dock days inclusively. With no actual exit yet, it counts from the
        /// actual entry up to now and marks the count as running/ongoing. The model dates must
        /// match the non-empty texts, because .Value is read directly.
        /// </summary>
        private void SetActualDaysInDryDock()
        {
            if (!_mCDIProjectVesselScheduleBO.No_Drydocking.GetValueOrDefault())
            {
                if (_mtxtVesselOutAct.Text.Length == 0 && _mtxtVesselIntoAct.Text.Length > 0)
                {
                    _mCDIProjectVesselScheduleBO.DaysInDryDockActual = (int)(DateTime.Now - _mCDIProjectVesselScheduleBO.VesselIntoDryDockActualDate.Value).TotalDays + 1;
                    _mtxtDaysInAct.Text = Convert.ToString(_mCDIProjectVesselScheduleBO.DaysInDryDockActual) + " days running/ongoing";
                }
                else if (_mtxtVesselOutAct.Text.Length > 0)
                {
                    _mCDIProjectVesselScheduleBO.DaysInDryDockActual = (int)(_mCDIProjectVesselScheduleBO.VesselOutOfDryDockActualDate.Value - _mCDIProjectVesselScheduleBO.VesselIntoDryDockActualDate.Value).TotalDays + 1;
                    _mtxtDaysInAct.Text = Convert.ToString(_mCDIProjectVesselScheduleBO.DaysInDryDockActual) + " days";
                }
                else
                {
                    _mtxtDaysInAct.Text = string.Empty;
                }
            }
            else
            {
                _mtxtDaysInAct.Text = string.Empty;
            }
        }
        /// <summary>
        /// Read-only mode: disables the checkbox, every calendar button and the man-days box, and
        /// greys every date text. Controls already hidden or greyed by BindingData remain so.
        /// </summary>
        private void DisableAllFields()
        {
            _mcbNoDryDocking.Enabled = false;

            //Estiamted Buttons
            _mbtnCalanderVesselArrEST.Enabled = false;
            _mbtnTSStartEST.Enabled = false;
            _mbtnVesselIntoEst.Enabled = false;
            _mbtnVesselOutEst.Enabled = false;
            _mbtnTSFinishEst.Enabled = false;

            //Actual Buttons
            _mbtnCalanderVesselArrACT.Enabled = false;
            _mbtnTSStartACT.Enabled = false;
            _mbtnVesselIntoAct.Enabled = false;
            _mbtnVesselOutAct.Enabled = false;
            _mbtnTSFinishAct.Enabled = false;

            //Fore Color
            _mtxtVesselArrivalEST.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.lightGrey));
            _mtxtTSStartEST.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.lightGrey));
            _mtxtVesselIntoEst.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.lightGrey));
            _mtxtVesselOutEst.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.lightGrey));
            _mtxtDaysInEst.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.lightGrey));
            _mtxtTSFinishEst.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.lightGrey));
            _mtxtVesselArrivalACT.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.lightGrey));
            _mtxtTSStartACT.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.lightGrey));
            _mtxtVesselIntoAct.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.lightGrey));
            _mtxtVesselOutAct.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.lightGrey));
            _mtxtDaysInAct.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.lightGrey));
            _mtxtTSFinishAct.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.lightGrey));
            _medtEstimatedTSManDays.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.lightGrey));

            _medtEstimatedTSManDays.Enabled = false;
            _medtEstimatedTSManDays.Clickable = false;
        }
        /// <summary>
        /// Any property change on the schedule model raises both the live record's changed flag and
        /// the model's own ScheduleHasChanged. This includes the values this fragment computes,
        /// such as day counts.
        /// </summary>
        void _mCDIProjectVesselScheduleBO_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _mHasChanged.Value = true;
            _mCDIProjectVesselScheduleBO.ScheduleHasChanged = true;
        }
        /// <summary>
        /// These interface members have empty bodies, so any call to them leaves the screen
        /// unchanged.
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

        /// <summary>
        /// Returns no control to highlight.
        /// </summary>
        public View HighlightExceptionControl()
        {
            return null;
        }
        /// <summary>
        /// Builds and shows a dialog, before the first actual-finish date, that lists the man-days
        /// logged by each user. Yes opens the actual-finish picker and No closes the dialog. Each
        /// call inflates a new view, attaches fresh handlers and replaces the alert field.
        /// </summary>
        private void TSFinishActualConfirmation()
        {
            View view = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.CDI_TechService_Required_Confirmation_Layout, null);
            AlertDialog.Builder alertDialogBUilder = new AlertDialog.Builder(_mActivity);
            alertDialogBUilder.SetView(view);
            alert = alertDialogBUilder.Create();
            alert.Window.SetBackgroundDrawableResource(Resource.Drawable.alert_dialog_black);

            Button _mbtnYesTSFinishAct = view.FindViewById<Button>(Resource.Id.btnCOActTSFinishYes);
            Button _mbtnNoTSFinishAct = view.FindViewById<Button>(Resource.Id.btnCOActTSFinishNo);
            _mtxtLCAName = view.FindViewById<TextView>(Resource.Id.txtCOLCAName);
            _mtxtLCAManDays = view.FindViewById<TextView>(Resource.Id.txtCOLCAManDays);
            LinearLayout _mlayoutLCA = view.FindViewById<LinearLayout>(Resource.Id.layoutCOLCA);
            _mlayoutCoCaDetails = view.FindViewById<LinearLayout>(Resource.Id.layoutCoCaDetails);

            // The dialog's view fields must be assigned above before this call, since
            // SetLCADetails writes into them.
            SetLCADetails();
            // The LCA row is made visible only when an entry with the CO/CA role exists. Otherwise
            // it keeps the visibility set in the layout.
            if (IsCoCaExists())
            {
                _mlayoutLCA.Visibility = ViewStates.Visible;
            }

            _mbtnNoTSFinishAct.Click += (object sender, EventArgs e) =>
            {
                DismissAlert();
            };
            _mbtnYesTSFinishAct.Click += OnClickOfYesButton;
            alert.Show();
        }
        private void DismissAlert()
        {
            if (alert != null && alert.IsShowing)
            {
                alert.Dismiss();
            }
        }
        /// <summary>
        /// Splits the entries by localized role name. Entries that match the localized LCA or
        /// project-manager value fill the single LCA row, and when several match, the last one
        /// wins. Every other entry gets its own row added through SetCoCaDetails. A null
        /// ManDaysLogged leaves the days text as the layout had it.
        /// </summary>
        private void SetLCADetails()
        {
            // Cleared first so the rows for each entry are added only once to this container.
            _mlayoutCoCaDetails.RemoveAllViews();
            for (int count = 0; count < _mcDICAExtraTaskBO.TechServiceSpecificMobileBOList.Count; count++)
            {
                if ((Utility.GetLocalizedString(_mActivity, _mcDICAExtraTaskBO.TechServiceSpecificMobileBOList[count].CARoleName) == Utility.GetLocalizedString(_mActivity, "CDILCAVal")) || Utility.GetLocalizedString(_mActivity, _mcDICAExtraTaskBO.TechServiceSpecificMobileBOList[count].CARoleName) == Utility.GetLocalizedString(_mActivity, "CDIProjectMgr"))
                {
                    _mtxtLCAName.Text = _mcDICAExtraTaskBO.TechServiceSpecificMobileBOList[count].UserName;
                    if (_mcDICAExtraTaskBO.TechServiceSpecificMobileBOList[count].ManDaysLogged != null)
                    {
                        _mtxtLCAManDays.Text = _mcDICAExtraTaskBO.TechServiceSpecificMobileBOList[count].ManDaysLogged.ToString();
                    }

                }
                else
                {
                    SetCoCaDetails(count);
                }

            }
        }
        /// <summary>
        /// Inflates one name and man-days row for the entry at index and appends it to the CO/CA
        /// container.
        /// </summary>
        private void SetCoCaDetails(int index)
        {

            View view = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.CDI_TechService_Required_Confirmation_Coca_Details_Layout, null);
            TextView txtCoName = view.FindViewById<TextView>(Resource.Id.txtCOLCAName);
            TextView txtCoManDays = view.FindViewById<TextView>(Resource.Id.txtCOLCAManDays);
            txtCoName.Text = _mcDICAExtraTaskBO.TechServiceSpecificMobileBOList[index].UserName;
            if (_mcDICAExtraTaskBO.TechServiceSpecificMobileBOList[index].ManDaysLogged != null)
            {
                txtCoManDays.Text = _mcDICAExtraTaskBO.TechServiceSpecificMobileBOList[index].ManDaysLogged.ToString();
            }
            _mlayoutCoCaDetails.AddView(view);

        }
        /// <summary>
        /// True when any entry's role name equals "CDICOCAVal", ignoring case. It compares the raw
        /// role name, whereas SetLCADetails compares localized strings.
        /// </summary>
        private bool IsCoCaExists()
        {
            bool result = _mcDICAExtraTaskBO.TechServiceSpecificMobileBOList.Where(x => x.CARoleName.ToUpper() == "CDICOCAVal".ToUpper()).ToList().Any() ? true : false;
            return result;
        }
        /// <summary>
        /// Opens the picker for the actual finish, then closes the confirmation dialog.
        /// </summary>
        private void OnClickOfYesButton(object sender, EventArgs e)
        {
            SetScheduleTech(_mtxtTSFinishAct);
            DismissAlert();
        }
    }
}
