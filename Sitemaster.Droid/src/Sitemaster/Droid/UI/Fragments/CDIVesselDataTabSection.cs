/*
 * Binds a vessel's measurements to a data-entry tab: length overall and breadth as whole numbers,
 * and draught plus forward, mid and aft heights as decimals with at most one decimal place and a
 * value below 100. OnCreateView inflates the layout, fills each field from the shared vessel data
 * object, and only then attaches the text and focus handlers. From then on every keystroke is
 * parsed and written back into that object, with zero or empty text stored as null. Changes to the
 * object raise the shared changed flag. Each field has a unit label that is hidden while it has
 * focus and placed just after the text once focus leaves. Whole-tab and per-field locking depend
 * on the enabled flag and the project's inspection records.
 */
using Android.App;
using Android.Runtime;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Core.Content;
using AndroidX.Core.View;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using Sitemaster.DataBase;
using Sitemaster.Utility;
using Debug = System.Diagnostics.Debug;
using AndroidX.Lifecycle;

namespace Sitemaster.Droid.UI.Fragments
{
    /// <summary>
    /// Serves as the vessel-data tab of a live screen; the IUpdateScreen and IErrorMessage members
    /// at the end are required by those interfaces.
    /// </summary>
    public class CDIVesselDataTabSection : AndroidX.Fragment.App.Fragment, IUpdateScreen, IErrorMessage
    {
        Activity _mActivity;
        EditText _medtLOA, _medtBreadth, _medtDraught, _medtfwd, _medtmid, _medtAft;
        TextView _mtxtLOA, _mtxtBreadth, _mtxtDraught, _mtxtFwd, _mtxtMid, _mtxtAft, _mtxtM, _mtxtM2, _mtxtM3, _mtxtM4, _mtxtM5, _mtxtM6, _mtxtTsStartActual, _mDoubleDaggerDraught;
        TextView _mDoubleDaggerLOA;
        RelativeLayout _mrelloa;
        Button _mTapInformationbtn;
        VesselDataBO _mCDIVesselDataBO;
        CDIProjectVesselScheduleBO _mCDIProjectVesselScheduleBO;
        LinearLayout _mVesselParent;
        Android.Views.View viewVessel, viewSchedule;
        /// <summary>
        /// Holds the digits 1 to 9 but not 0, so IndexOfAny on it returns the position of the first
        /// non-zero digit. Leading zeros are therefore left out of the digit-count limit in the
        /// integer handlers.
        /// </summary>
        char[] numericVal = new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9' };
        Android.OS.Handler handler;
        Boolean _mIsEnabled;
        /// <summary>
        /// Taken from CDILiveBO; the PropertyChanged handler sets its Value to true.
        /// </summary>
        ValueWrapper<Boolean> _mHasChanged;
        /// <summary>
        /// Holds the most recently opened information dialog, which is the one the OK handler
        /// dismisses.
        /// </summary>
        Android.App.Dialog popupDialog;
        /// <summary>
        /// Inspection records for the current project, read once at construction; SetFields checks
        /// them to decide whether LOA and draught stay editable.
        /// </summary>
        List<SM_IR_InspectionRecords> list;
        /// <summary>
        /// Leaves every field unset. OnCreateView and the handlers rely on the activity, business
        /// objects and record list that only the other constructor supplies.
        /// </summary>
        public CDIVesselDataTabSection()
        {

        }
        /// <summary>
        /// Copies the vessel data, schedule, enabled flag and changed flag out of cDILive, and
        /// loads the project's inspection records. The activity must be non-null, because dialogs,
        /// colours and the keyboard service are all taken from it.
        /// </summary>
        public CDIVesselDataTabSection(Activity activity,CDILiveBO cDILive)
        {
            _mActivity = activity;
            _mCDIVesselDataBO = cDILive.CDIVesselData;
            _mCDIProjectVesselScheduleBO = cDILive.CDIProjectVesselScheduleBO;
            list = DBHelper.GetDBHelper().GetInspectionRecords(DataFlowClass.ProjectId);
            _mIsEnabled = cDILive.IsEnabled;
            _mHasChanged = cDILive.HasChanged;
            // Subscribing here, before any view exists, means that every later write to the vessel
            // data through this fragment marks it changed.
            _mCDIVesselDataBO.PropertyChanged += _mCDIVesselDataBO_PropertyChanged;
        }

        /// <summary>
        /// Runs on any property change of the vessel data object, whatever the property. It sets
        /// both the shared changed flag and the object's own VesselDataChanged flag.
        /// </summary>
        private void _mCDIVesselDataBO_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _mHasChanged.Value = true;
            _mCDIVesselDataBO.VesselDataChanged = true;
        }

        /// <summary>
        /// Inflates and wires the tab and returns the vessel view. The steps run in order: find
        /// views, fill values, set markers and locks, attach handlers, then disable everything if
        /// the screen is read-only.
        /// </summary>
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            viewVessel = inflater.Inflate(Resource.Layout.cdi_vessel_data_tab_section, container, false);
            _mtxtLOA = viewVessel.FindViewById<TextView>(Resource.Id.txt_m);
            _mtxtBreadth = viewVessel.FindViewById<TextView>(Resource.Id.txt_m2);
            _mtxtDraught = viewVessel.FindViewById<TextView>(Resource.Id.txt_m3);
            _mtxtFwd = viewVessel.FindViewById<TextView>(Resource.Id.txt_m4);
            _mtxtMid = viewVessel.FindViewById<TextView>(Resource.Id.txt_m5);
            _mtxtAft = viewVessel.FindViewById<TextView>(Resource.Id.txt_m6);
            _mtxtM = viewVessel.FindViewById<TextView>(Resource.Id.txtM);
            _mtxtM2 = viewVessel.FindViewById<TextView>(Resource.Id.txtM2);
            _mtxtM3 = viewVessel.FindViewById<TextView>(Resource.Id.txtM3);
            _mtxtM4 = viewVessel.FindViewById<TextView>(Resource.Id.txtM4);
            _mtxtM5 = viewVessel.FindViewById<TextView>(Resource.Id.txtM5);
            _mtxtM6 = viewVessel.FindViewById<TextView>(Resource.Id.txtM6);
            _mDoubleDaggerLOA = viewVessel.FindViewById<TextView>(Resource.Id.DoubleDagger);
            _mDoubleDaggerDraught = viewVessel.FindViewById<TextView>(Resource.Id.draftdoubleDagger);
            _mTapInformationbtn = viewVessel.FindViewById<Button>(Resource.Id.tapinformation);
            _medtLOA = viewVessel.FindViewById<EditText>(Resource.Id.edt_LOA);
            _medtBreadth = viewVessel.FindViewById<EditText>(Resource.Id.edt_Breadth);
            _medtDraught = viewVessel.FindViewById<EditText>(Resource.Id.edt_Draught);
            _medtfwd = viewVessel.FindViewById<EditText>(Resource.Id.edt_fwd);
            _medtmid = viewVessel.FindViewById<EditText>(Resource.Id.edt_mid);
            _medtAft = viewVessel.FindViewById<EditText>(Resource.Id.edt_aft);
            _mVesselParent = viewVessel.FindViewById<LinearLayout>(Resource.Id.vesselparent);
            _mrelloa = viewVessel.FindViewById<RelativeLayout>(Resource.Id.relloa);
            _mTapInformationbtn.Click += TapInformation_Click;
            
            // Only the start-date text view is taken from this second inflated layout. The layout
            // itself is not returned or attached to the container.
            viewSchedule = inflater.Inflate(Resource.Layout.cdi_schedule_tab_section, container, false);
            _mtxtTsStartActual = viewSchedule.FindViewById<TextView>(Resource.Id.txt_tsstartdate);
            // Filling runs before the TextChanged handlers are attached, so setting the initial
            // text does not run the parse-and-store logic or the DB comparison for LOA and
            // draught.
            PopulateDataOnEdit();
            SetDoubleDragger();
            SetFields();
            _medtLOA.TextChanged += MedtLOA_TextChanged;
            _medtBreadth.TextChanged += MedtBreadth_TextChanged;
            _medtDraught.TextChanged += MedtDraught_TextChanged;
            _medtfwd.TextChanged += MedtFwd_TextChanged;
            _medtmid.TextChanged += MedtMid_TextChanged;
            _medtAft.TextChanged += MedtAft_TextChanged;

            _medtLOA.FocusChange += MedtLOA_FocusChange;
            _medtBreadth.FocusChange += MedtBreadth_FocusChange;
            _medtDraught.FocusChange += MedtDraught_FocusChange;
            _medtfwd.FocusChange += MedtFwd_FocusChange;
            _medtmid.FocusChange += MedtMid_FocusChange;
            _medtAft.FocusChange += MedtAft_FocusChange;

            // Tapping the background hides the soft keyboard. When a view has focus, its window
            // token is used; otherwise the decor view's root token is used, and nothing happens if
            // the activity is null.
            _mVesselParent.Click += delegate
            {
                //KeyBoard close
                if (_mActivity != null && _mActivity.CurrentFocus != null)
                {
                    InputMethodManager imm = (InputMethodManager)
                    _mActivity.GetSystemService(Android.Content.Context.InputMethodService);

                    if (imm != null)
                        imm.HideSoftInputFromWindow(_mActivity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
                else
                {
                    if (_mActivity != null)
                    {
                        InputMethodManager imm = (InputMethodManager)
                        _mActivity.GetSystemService(Android.Content.Context.InputMethodService);

                        if (imm != null)
                            imm.HideSoftInputFromWindow(_mActivity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                }
            };

            // Runs last so that the disabled colours and states override anything the earlier
            // steps set on the fields.
            if(!_mIsEnabled)
            {
                DisableAllFields();
            }
            CurrentView = viewVessel;
            return viewVessel;
        }

        /// <summary>
        /// Locks LOA and draught when at least one inspection record has a HullMapId and IsDeleted
        /// is false. Deleted records, and records without a hull map, leave those two fields
        /// editable.
        /// </summary>
        private void SetFields()
        {
            if (list.Exists(x => x.HullMapId != null && x.IsDeleted == false))
            {
                DisableLOAandDraught();
            }
        }

        /// <summary>
        /// Parses the LOA text as an integer on every change and stores it in LengthOverALL. Zero
        /// or empty text stores null. Text with seven or more digits from the first non-zero digit
        /// is rejected and reverted.
        /// </summary>
        private void MedtLOA_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Queries the stored LengthOverall for the current project on every keystroke. If no
            // row exists, FirstOrDefault yields null, which differs from any parsed value.
            int? originalValue = DBHelper._connection.Table<SM_CDI_ProjectVessel>().Where(x => 
                x.ProjectId == DataFlowClass.ProjectId).Select(x => x.LengthOverall).FirstOrDefault();
            
            if (_medtLOA.Text.Length > 0)
            {
                int currentValue = int.Parse(_medtLOA.Text);
                var indexNumericVal = _medtLOA.Text.IndexOfAny(numericVal);
                // The first test counts characters from the first non-zero digit to the end, so
                // "000123" counts as 3 and passes. The second test accepts all-zero text, where
                // IndexOfAny returns -1.
                if (_medtLOA.Text.Length - indexNumericVal < 7 || indexNumericVal < 0)
                {
                    if (currentValue == 0)
                    {
                        _mCDIVesselDataBO.LengthOverALL = null;
                    }
                    else
                    {
                        _mCDIVesselDataBO.LengthOverALL = int.Parse(_medtLOA.Text);
                    }
                }
                else
                {
                    // Keeps any leading zeros and puts back the last accepted value. Example: with
                    // 123456 stored, typing a 7 gives "1234567"; the index is 0 and 7 - 0 is not
                    // below 7, so the text becomes "123456". Setting Text raises TextChanged
                    // again, and that second pass accepts "123456".
                    _medtLOA.Text = _medtLOA.Text.Substring(0, indexNumericVal) + _mCDIVesselDataBO.LengthOverALL;
                    _medtLOA.SetSelection(_medtLOA.Text.Length);
                }

                // Compares the parsed text, even text that is about to be reverted, with the
                // stored value. The flag is only ever set to true here, never cleared.
                if (originalValue != currentValue)
                {
                    isLoaChanged = true;
                }
            }
            else
            {
                _mCDIVesselDataBO.LengthOverALL = null;
            }
        }

        /// <summary>
        /// Static, so these flags are shared across all instances of this fragment and keep their
        /// value after this one is gone.
        /// </summary>
        public static bool isLoaChanged { get; set; }
        public static bool isDraughtChanged { get; set; }
        /// <summary>
        /// On gaining focus, hides the unit label and returns without touching the keyboard. On
        /// losing focus, non-empty text that is all zeros such as "000" is cleared and keeps its
        /// label hidden; any other non-empty text shows the label after the text. The keyboard is
        /// then closed.
        /// </summary>
        private void MedtLOA_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus == true)
            {
                _mtxtM.Visibility = ViewStates.Invisible;
                return;
            }
            else
            {
                if (_medtLOA.Text.Length > 0)
                {
                    // A zero value is cleared and its unit label hidden.
                    if (_medtLOA.Text.All(c => c == '0'))
                    {
                        // Clearing the text raises TextChanged with empty text, which sets
                        // LengthOverALL to null.
                        _medtLOA.Text = "";
                        _mtxtM.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        _mtxtM.Visibility = ViewStates.Visible;
                        SetTextViewPosition(_medtLOA, _mtxtM);
                    }
                }
            }
            CloseKeyBoard();
        }

        
        /// <summary>
        /// Same integer rules as LOA: six digits at most after leading zeros, and zero or empty
        /// text stored as null. Unlike LOA, it does not compare against the database.
        /// </summary>
        private void MedtBreadth_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_medtBreadth.Text.Length > 0)
            {
                int currentValue = int.Parse(_medtBreadth.Text);
                var indexNumericVal = _medtBreadth.Text.IndexOfAny(numericVal);
                if (_medtBreadth.Text.Length - indexNumericVal < 7 || indexNumericVal < 0)
                {
                    if (currentValue == 0)
                    {
                        _mCDIVesselDataBO.Breadth = null;
                    }
                    else
                    {
                        _mCDIVesselDataBO.Breadth = int.Parse(_medtBreadth.Text);
                    }
                }
                else
                {
                    // Example: with 654321 stored, "6543210" is reverted to "654321".
                    _medtBreadth.Text = _medtBreadth.Text.Substring(0, indexNumericVal) + _mCDIVesselDataBO.Breadth;
                    _medtBreadth.SetSelection(_medtBreadth.Text.Length);
                }
            }
            else
            {
                _mCDIVesselDataBO.Breadth = null;
            }
        }

        /// <summary>
        /// Same focus behaviour as LOA, using the second unit label.
        /// </summary>
        private void MedtBreadth_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus == true)
            {
                _mtxtM2.Visibility = ViewStates.Invisible;
                return;
            }
            else
            {
                if (_medtBreadth.Text.Length > 0)
                {
                    // A zero value is cleared and its unit label hidden.
                    if (_medtBreadth.Text.All(c => c == '0'))
                    {
                        _medtBreadth.Text = "";
                        _mtxtM2.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        _mtxtM2.Visibility = ViewStates.Visible;
                        SetTextViewPosition(_medtBreadth, _mtxtM2);
                    }
                }
            }
            CloseKeyBoard();
        }

        /// <summary>
        /// Parses the draught as an invariant-culture decimal and allows values below 100 with at
        /// most one decimal digit. Input that breaks either limit loses its last character, and the
        /// handler, raised again by that edit, then stores the shortened value.
        /// </summary>
        private void MedtDraught_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Reads the stored draught for the current project on each change; null when no row
            // matches.
            decimal? originalValue = DBHelper._connection.Table<SM_CDI_ProjectVessel>().Where(x => x.ProjectId == DataFlowClass.ProjectId).Select(x => x.Draught).FirstOrDefault();
            if (_medtDraught.Text.Length > 0)
            {
                // A lone "." cannot be parsed, so it is cleared, and the raised TextChanged then
                // stores null through the empty-text branch.
                if (_medtDraught.Text != ".")
                {
                    // decimal.Parse uses the invariant culture, matching the check below that
                    // searches for '.'.
                    decimal currentValue = decimal.Parse(_medtDraught.Text, CultureInfo.InvariantCulture);

                    // Rejects text whose value is at least 100, or that has exactly two digits
                    // after the point. Example: "99" followed by "9" gives "999", which is 100 or
                    // more, and "12.3" followed by "4" gives "12.34", which has two decimals; both
                    // are trimmed.
                    if ((currentValue >= 100) || (_medtDraught.Text.Contains(".") && (_medtDraught.Text.Substring(_medtDraught.Text.IndexOf(".", StringComparison.CurrentCulture) + 1).Length == 2)))
                    {
                        // An over-limit zero such as "0.00" is stored as null and left as typed,
                        // with nothing trimmed.
                        if (currentValue == 0)
                        {
                            _mCDIVesselDataBO.Draught = null;
                        }
                        else
                        {
                            // Example: "12.34" becomes "12.3", and the raised TextChanged stores
                            // 12.3. The selection is then placed one character before the end.
                            _medtDraught.Text = _medtDraught.Text.Substring(0, _medtDraught.Text.Length - 1);
                            _medtDraught.SetSelection(_medtDraught.Text.Length - 1);
                        }
                    }
                    else
                    {
                        if (currentValue == 0)
                        {
                            _mCDIVesselDataBO.Draught = null;
                        }
                        else
                        {
                            _mCDIVesselDataBO.Draught = currentValue;
                        }
                    }

                    // Compares the typed value, before any trimming, with the stored draught. Like
                    // the LOA flag, it is only ever set to true.
                    if (originalValue != currentValue)
                    {
                        isDraughtChanged = true;
                    }
                }
                else
                {
                    // Clearing text from inside its own handler raises TextChanged again with
                    // empty text, so Draught becomes null.
                    _medtDraught.Text = "";
                }
            }
            else
            {
                _mCDIVesselDataBO.Draught = null;
            }
        }

        /// <summary>
        /// Only the exact texts "0", "00", "0.0" and "00.0" are cleared on losing focus. Any other
        /// non-empty text, including one whose value is zero, keeps its text and shows the label.
        /// </summary>
        private void MedtDraught_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus == true)
            {
                _mtxtM3.Visibility = ViewStates.Invisible;
                return;
            }
            else
            {
                if (_medtDraught.Text.Length > 0)
                {
                    // A zero value is cleared and its unit label hidden.
                    if (_medtDraught.Text == "0" || _medtDraught.Text == "00" || _medtDraught.Text == "00.0" || _medtDraught.Text == "0.0")
                    {
                        _medtDraught.Text = "";
                        _mtxtM3.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        _mtxtM3.Visibility = ViewStates.Visible;
                        SetTextViewPosition(_medtDraught, _mtxtM3);
                    }
                }
            }
            CloseKeyBoard();
        }

        /// <summary>
        /// Applies the draught rules (below 100, one decimal, "." cleared, zero or empty stored as
        /// null) to the forward height, without any database comparison.
        /// </summary>
        private void MedtFwd_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_medtfwd.Text.Length > 0)
            {
                if (_medtfwd.Text != ".")
                {
                    decimal currentValue = decimal.Parse(_medtfwd.Text, CultureInfo.InvariantCulture);
                    if ((currentValue >= 100) || (_medtfwd.Text.Contains(".") && (_medtfwd.Text.Substring(_medtfwd.Text.IndexOf(".", StringComparison.CurrentCulture) + 1).Length == 2)))
                    {
                        if (currentValue == 0 || currentValue == 0)
                        {
                            _mCDIVesselDataBO.AFHeightFwd = null;
                        }
                        else
                        {
                            _medtfwd.Text = _medtfwd.Text.Substring(0, _medtfwd.Text.Length - 1);
                            _medtfwd.SetSelection(_medtfwd.Text.Length - 1);
                        }
                    }
                    else
                    {
                        if (currentValue == 0 || currentValue == 0)
                        {
                            _mCDIVesselDataBO.AFHeightFwd = null;
                        }
                        else
                        {
                            _mCDIVesselDataBO.AFHeightFwd = currentValue;
                        }
                    }
                }
                else
                {
                    _medtfwd.Text = "";
                }
            }
            else
            {
                _mCDIVesselDataBO.AFHeightFwd = null;
            }
        }

        /// <summary>
        /// Same focus behaviour as draught, using the fourth unit label and the same four zero
        /// spellings.
        /// </summary>
        private void MedtFwd_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus == true)
            {
                _mtxtM4.Visibility = ViewStates.Invisible;
                return;
            }
            else
            {
                if (_medtfwd.Text.Length > 0)
                {
                    // A zero value is cleared and its unit label hidden.
                    if (_medtfwd.Text == "0" || _medtfwd.Text == "0.0" || _medtfwd.Text == "00" || _medtfwd.Text == "00.0")
                    {
                        _medtfwd.Text = "";
                        _mtxtM4.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        _mtxtM4.Visibility = ViewStates.Visible;
                        SetTextViewPosition(_medtfwd, _mtxtM4);
                    }
                }
            }
            CloseKeyBoard();
        }

        /// <summary>
        /// Applies the draught rules to the mid height, storing into AFHeightMid.
        /// </summary>
        private void MedtMid_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_medtmid.Text.Length > 0)
            {
                if (_medtmid.Text != ".")
                {
                    decimal currentValue = decimal.Parse(_medtmid.Text, CultureInfo.InvariantCulture);
                    if ((currentValue >= 100) || (_medtmid.Text.Contains(".") && (_medtmid.Text.Substring(_medtmid.Text.IndexOf(".", StringComparison.CurrentCulture) + 1).Length == 2)))
                    {
                        if (currentValue == 0 || currentValue == 0)
                        {
                            _mCDIVesselDataBO.AFHeightMid = null;
                        }
                        else
                        {
                            _medtmid.Text = _medtmid.Text.Substring(0, _medtmid.Text.Length - 1);
                            _medtmid.SetSelection(_medtmid.Text.Length - 1);
                        }
                    }
                    else
                    {
                        if (currentValue == 0 || currentValue == 0)
                        {
                            _mCDIVesselDataBO.AFHeightMid = null;
                        }
                        else
                        {
                            _mCDIVesselDataBO.AFHeightMid = currentValue;
                        }
                    }
                }
                else
                {
                    _medtmid.Text = "";
                }
            }
            else
            {
                _mCDIVesselDataBO.AFHeightMid = null;
            }
        }

        /// <summary>
        /// Same focus behaviour as draught, using the fifth unit label.
        /// </summary>
        private void MedtMid_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus == true)
            {
                _mtxtM5.Visibility = ViewStates.Invisible;
                return;
            }
            else
            {
                if (_medtmid.Text.Length > 0)
                {
                    // A zero value is cleared and its unit label hidden.
                    if (_medtmid.Text == "0" || _medtmid.Text == "00" || _medtmid.Text == "0.0" || _medtmid.Text == "00.0")
                    {
                        _medtmid.Text = "";
                        _mtxtM5.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        _mtxtM5.Visibility = ViewStates.Visible;
                        SetTextViewPosition(_medtmid, _mtxtM5);
                    }
                }
            }
            CloseKeyBoard();
        }

        /// <summary>
        /// Applies the draught rules to the aft height, storing into AFHeightAft.
        /// </summary>
        private void MedtAft_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_medtAft.Text.Length > 0)
            {
                if (_medtAft.Text != ".")
                {
                    decimal currentValue = decimal.Parse(_medtAft.Text, CultureInfo.InvariantCulture);
                    if ((currentValue >= 100) || (_medtAft.Text.Contains(".") && (_medtAft.Text.Substring(_medtAft.Text.IndexOf(".", StringComparison.CurrentCulture) + 1).Length == 2)))
                    {
                        if (currentValue == 0 || currentValue == 0)
                        {
                            _mCDIVesselDataBO.AFHeightAft = null;
                        }
                        else
                        {
                            _medtAft.Text = _medtAft.Text.Substring(0, _medtAft.Text.Length - 1);
                            _medtAft.SetSelection(_medtAft.Text.Length - 1);
                        }
                    }
                    else
                    {
                        if (currentValue == 0 || currentValue == 0)
                        {
                            _mCDIVesselDataBO.AFHeightAft = null;
                        }
                        else
                        {
                            _mCDIVesselDataBO.AFHeightAft = currentValue;
                        }
                    }
                }
                else
                {
                    _medtAft.Text = "";
                }

            }
            else
            {
                _mCDIVesselDataBO.AFHeightAft = null;
            }
        }

        /// <summary>
        /// Same focus behaviour as draught, using the sixth unit label.
        /// </summary>
        private void MedtAft_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus == true)
            {
                _mtxtM6.Visibility = ViewStates.Invisible;
                return;
            }
            else
            {
                if (_medtAft.Text.Length > 0)
                {
                    // A zero value is cleared and its unit label hidden.
                    if (_medtAft.Text == "0" || _medtAft.Text == "00" || _medtAft.Text == "00.0" || _medtAft.Text == "0.0")
                    {
                        _medtAft.Text = "";
                        _mtxtM6.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        _mtxtM6.Visibility = ViewStates.Visible;
                        SetTextViewPosition(_medtAft, _mtxtM6);
                    }
                }
            }
            CloseKeyBoard();
        }


        /// <summary>
        /// Shows the LOA and draught markers only when an actual TS start date exists. Invisible,
        /// unlike Gone, keeps their layout space in both cases.
        /// </summary>
        private void SetDoubleDragger()
        {
            if ((_mCDIProjectVesselScheduleBO.TSStartActualDate != null))
            {
                _mDoubleDaggerDraught.Visibility = ViewStates.Visible;
                _mDoubleDaggerLOA.Visibility = ViewStates.Visible;

            }
            else
            {
                _mDoubleDaggerDraught.Visibility = ViewStates.Invisible;
                _mDoubleDaggerLOA.Visibility = ViewStates.Invisible;
            }
        }

        private void TapInformation_Click(object sender, EventArgs e)
        {
            BtnshowPopup_Click(sender, e);
        }

        /// <summary>
        /// Each tap creates and shows a new dialog, replacing the reference in popupDialog. The OK
        /// handler is wired after Show, because the dialog's content view is set up before then.
        /// </summary>
        private void BtnshowPopup_Click(object sender, EventArgs e)
        {
            popupDialog = new Android.App.Dialog(_mActivity);
            popupDialog.SetContentView(Resource.Layout.popup);
            popupDialog.Show();
            ImageView _mImageViewPopUpOk = popupDialog.FindViewById<ImageView>(Resource.Id.imgbtnpopOK);
            _mImageViewPopUpOk.Click += BtnPopOk_Click;
        }

        /// <summary>
        /// Dismisses the dialog that popupDialog currently refers to.
        /// </summary>
        private void BtnPopOk_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }

        /// <summary>
        /// Measures the field's text with the label's own Paint, adds 25 pixels, and uses the
        /// result as the label's left margin so the label sits just after the text. Example: text
        /// bounds 60 pixels wide give a margin of 85.
        /// </summary>
        private void SetTextViewPosition(EditText edtCurrent, TextView txtCurrent)
        {
            Rect bounds = new Rect();
            txtCurrent.Paint.GetTextBounds(edtCurrent.Text, 0, edtCurrent.Text.Length, bounds);
            int width = bounds.Width() + 25;
            // New params with no rules replace whatever params the label had, so any layout rules
            // from the XML no longer apply and only this margin positions it.
            RelativeLayout.LayoutParams paramas = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            paramas.SetMargins(width, 0, 0, 0);
            txtCurrent.LayoutParameters = paramas;
        }

        /// <summary>
        /// Hides all six unit labels first, then fills each field whose value is non-null and shows
        /// its label. Null values leave their field empty with the label hidden.
        /// </summary>
        private void PopulateDataOnEdit()
        {
            _mtxtM.Visibility = ViewStates.Invisible;
            _mtxtM2.Visibility = ViewStates.Invisible;
            _mtxtM3.Visibility = ViewStates.Invisible;
            _mtxtM4.Visibility = ViewStates.Invisible;
            _mtxtM5.Visibility = ViewStates.Invisible;
            _mtxtM6.Visibility = ViewStates.Invisible;
            var LOA = _mCDIVesselDataBO.LengthOverALL;
            if (LOA != null)
            {
                _medtLOA.Text = _mCDIVesselDataBO.LengthOverALL.ToString();
                _mtxtM.Visibility = ViewStates.Visible;
                SetTextViewPosition(_medtLOA, _mtxtM);
            }
            var Breadth = _mCDIVesselDataBO.Breadth;
            if (Breadth != null)
            {
                _medtBreadth.Text = _mCDIVesselDataBO.Breadth.ToString();
                _mtxtM2.Visibility = ViewStates.Visible;
                SetTextViewPosition(_medtBreadth, _mtxtM2);
            }
            var Draught = _mCDIVesselDataBO.Draught;
            if (Draught != null)
            {
                _medtDraught.Text = _mCDIVesselDataBO.Draught.Value.ToString(CultureInfo.InvariantCulture);
                // Invariant formatting keeps "." as the separator that the text handlers look for,
                // and whole values get ".0" added. Example: a draught of 12 shows as "12.0".
                if (!_mCDIVesselDataBO.Draught.Value.ToString(CultureInfo.InvariantCulture).Contains("."))
                {
                    _medtDraught.Text = _mCDIVesselDataBO.Draught.Value.ToString(CultureInfo.InvariantCulture) + ".0";
                }
                _mtxtM3.Visibility = ViewStates.Visible;
                SetTextViewPosition(_medtDraught, _mtxtM3);
            }
            var afheightFwd = _mCDIVesselDataBO.AFHeightFwd;
            if (afheightFwd != null)
            {
                _medtfwd.Text = _mCDIVesselDataBO.AFHeightFwd.Value.ToString(CultureInfo.InvariantCulture);
                if (!_mCDIVesselDataBO.AFHeightFwd.Value.ToString(CultureInfo.InvariantCulture).Contains("."))
                {
                    _medtfwd.Text = _mCDIVesselDataBO.AFHeightFwd.Value.ToString(CultureInfo.InvariantCulture) + ".0";
                }
                _mtxtM4.Visibility = ViewStates.Visible;
                SetTextViewPosition(_medtfwd, _mtxtM4);
            }
            var afheightMid = _mCDIVesselDataBO.AFHeightMid;
            if (afheightMid != null)
            {
                _medtmid.Text = _mCDIVesselDataBO.AFHeightMid.Value.ToString(CultureInfo.InvariantCulture);
                if (!_mCDIVesselDataBO.AFHeightMid.Value.ToString(CultureInfo.InvariantCulture).Contains("."))
                {
                    _medtmid.Text = _mCDIVesselDataBO.AFHeightMid.Value.ToString(CultureInfo.InvariantCulture) + ".0";
                }
                _mtxtM5.Visibility = ViewStates.Visible;
                SetTextViewPosition(_medtmid, _mtxtM5);
            }
            var aftheightAft = _mCDIVesselDataBO.AFHeightAft;
            if (aftheightAft != null)
            {
                _medtAft.Text = _mCDIVesselDataBO.AFHeightAft.Value.ToString(CultureInfo.InvariantCulture);

                if (!_mCDIVesselDataBO.AFHeightAft.Value.ToString(CultureInfo.InvariantCulture).Contains("."))
                {
                    _medtAft.Text = _mCDIVesselDataBO.AFHeightAft.Value.ToString(CultureInfo.InvariantCulture) + ".0";
                }
                _mtxtM6.Visibility = ViewStates.Visible;
                SetTextViewPosition(_medtAft, _mtxtM6);
            }
        }

        /// <summary>
        /// Uses the vessel view's window token, so it must only run after OnCreateView has assigned
        /// viewVessel.
        /// </summary>
        private void CloseKeyBoard()
        {
            InputMethodManager imm = (InputMethodManager)
            _mActivity.GetSystemService(Android.Content.Context.InputMethodService);
            if (imm != null)
                imm.HideSoftInputFromWindow(viewVessel.WindowToken, HideSoftInputFlags.NotAlways);
        }

        /// <summary>
        /// Greys out and disables all six inputs, and greys all six unit labels. Labels are
        /// recoloured but not disabled.
        /// </summary>
        private void DisableAllFields()
        {
            _medtLOA.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));
            _medtBreadth.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));
            _medtDraught.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));
            _medtfwd.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));
            _medtmid.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));
            _medtAft.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));

            _medtLOA.Enabled = false;
            _medtBreadth.Enabled = false;
            _medtDraught.Enabled = false;
            _medtfwd.Enabled = false;
            _medtmid.Enabled = false;
            _medtAft.Enabled = false;

            _mtxtM.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));
            _mtxtM2.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));
            _mtxtM3.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));
            _mtxtM4.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));
            _mtxtM5.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));
            _mtxtM6.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));
        }

        /// <summary>
        /// Applies the locked look and disabled state only to LOA and draught and their labels;
        /// breadth and the three heights stay editable.
        /// </summary>
        private void DisableLOAandDraught()
        {
            _medtLOA.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));
            _medtDraught.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));

            _medtLOA.Enabled = false;
            _medtDraught.Enabled = false;

            _mtxtM.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));
            _mtxtM3.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabletext));
        }
        /// <summary>
        /// Has no setter and is not assigned in either constructor, so it returns null.
        /// </summary>
        public CDILiveActivity CDILiveActivity
        {
            get;
        }

        /// <summary>
        /// Set to the vessel view at the end of OnCreateView; null before that.
        /// </summary>
        public View CurrentView
        {
            get;
            set;
        }

        public View ViewForScroll { get; set; } = default;

        /// <summary>
        /// Has no effect when called; the same holds for the four members below.
        /// </summary>
        public void NavigateToScreen()
        {
        }

        public void PopulateData(object obj)
        {
        }

        public void ShowDialog(object obj)
        {
        }

        public void ShowError(object obj)
        {
        }

        public void ShowSuccess(object obj)
        {
        }
    }
}
