/*
 * Shows a list of advisors with their logged man-days, half-day plus and minus steppers and a
 * running total, along with optional SAR advice that collapses, optional extra info text and an
 * optional extra-task list. The two-argument constructor copies what it needs out of a CDILiveBO
 * and subscribes to each technical-service entry, so any change raised there sets the shared
 * HasChanged flag. OnCreateView binds the layout, then calls SARAccordian, SetMaxManDaysLogged,
 * SetCAData, CalculateTotalManDays and CheckIfExtraTasks in that order. Each stepper click goes
 * through ChangeMandays, which writes the new value back into the entry picked by the TextView's
 * Tag, and then the total is recomputed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics.Drawables;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content;
using Android.Views.InputMethods;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using View = Android.Views.View;

namespace Sitemaster.Droid.UI.Fragments
{
    public class CDICoatingAdvisor : AndroidX.Fragment.App.Fragment, IUpdateScreen, IErrorMessage
    {
        private Activity _mActivity;
        private TextView txtLeadCAName;
        /// <summary>
        /// Holds every man-day TextView on screen, which CalculateTotalManDays sums. The lead row
        /// is at index 0 and co-advisor rows follow in entry order.
        /// </summary>
        private List<TextView> _mListCAManDays = new List<TextView>();
        private TextView _mtxtTotalManDays;
        private TextView txtLeadCARole;
        private TextView txtLeadCOCARole;
        private Button _mBtnMinus;
        private Button _mBtnPlus;
        private TextView _mtxtManDaysLeadCA;
        private TextView _mtxtCAMoreInfo;
        private TextView _minfotxt;
        private TextView _mTxtSarAdvice;
        private TextView _mTxtTsExtent;
        private View _moreinfoView;
        /// <summary>
        /// Tracks whether the SAR advice text is shown. It starts false to match SARAccordian
        /// hiding that text.
        /// </summary>
        private bool isAccordianExpanded = false;
        private LinearLayout _mLayoutCO_CAData;
        private LinearLayout _mLayoutExtraTasks;
        private LinearLayout _mLayoutCDICAParent;
        private LinearLayout _mLayoutExtraTasksUIView;
        private LinearLayout _mLayoutCoCaVisibility;
        private LinearLayout _mLLSarAdvice;
        /// <summary>
        /// Holds the entries behind every row; ChangeMandays writes stepped values into its
        /// TechServiceSpecificMobileBOList.
        /// </summary>
        private CDICAExtraTaskBO _mCDICAExtraTaskBO;
        private bool _isAdviceFromSAR;
        private string _sarAdviceMsg;
        /// <summary>
        /// Counts the entries whose role name equals the co-advisor key, ignoring case. It is only
        /// tested for being above zero, to show or hide the co-advisor section.
        /// </summary>
        private int _mIsCoCaExist;
        private CDIProjectVesselScheduleBO _mcDIProjectVesselScheduleBO;
        /// <summary>
        /// Sets the upper bound for each advisor's man-days, derived in SetMaxManDaysLogged from
        /// the actual start and finish dates. It stays 0 while no start date is known.
        /// </summary>
        private int _mMaxManDaysLogged;
        private string _moreInfoAboutCA;
        private string _mTsExtentTextValue;
        /// <summary>
        /// This wrapper is shared with CDILiveBO, so setting Value here is seen by anything holding
        /// the same wrapper.
        /// </summary>
        private ValueWrapper<bool> _mHasChanged;
        public View CurrentView { get; set; }
        public View ViewForScroll { get; set; }
        private ImageView _mUpDownArrow;
        /// <summary>
        /// Leaves every data field unset; only the two-argument constructor fills them from a
        /// CDILiveBO.
        /// </summary>
        public CDICoatingAdvisor()
        {
        }

        public CDICoatingAdvisor(Activity activity, CDILiveBO cDILive)
        {
            _mActivity = activity;
            _moreInfoAboutCA = cDILive.moreInfoAboutCA;
            _mCDICAExtraTaskBO = cDILive.CDICAExtraTaskBOData;

            _mcDIProjectVesselScheduleBO = cDILive.CDIProjectVesselScheduleBO;
            // ToUpper on both sides makes the match case-insensitive, so a role name that differs
            // from the key only in letter case still counts.
            _mIsCoCaExist = _mCDICAExtraTaskBO.TechServiceSpecificMobileBOList.Where(x => x.CARoleName.ToUpper() == "CDICOCAVal".ToUpper()).ToList().Count();
            _mHasChanged = cDILive.HasChanged;
            _mTsExtentTextValue = cDILive.CDICAExtraTaskBOData.ExtentofTSworkRequiredText;

            // Subscribing once per fragment instance means any PropertyChanged an entry raises
            // marks both the shared flag and the extra-task object as changed.
            foreach (var tsBO in _mCDICAExtraTaskBO.TechServiceSpecificMobileBOList)
            {
                tsBO.PropertyChanged += TsBO_PropertyChanged;
            }

            // Null or empty advice hides the SAR block. Otherwise line feeds are removed, so
            // "a\nb" is stored as "ab".
            if (cDILive.AdviceFromSAR == null || cDILive.AdviceFromSAR.Equals(""))
            {
                _isAdviceFromSAR = false;
            }
            else
            {
                _isAdviceFromSAR = true;
                _sarAdviceMsg = cDILive.AdviceFromSAR;

                if (_sarAdviceMsg.Contains("\n"))
                {
                    _sarAdviceMsg = _sarAdviceMsg.Replace("\n", "");
                }
            }
        }

        private void TsBO_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _mHasChanged.Value = true;
            _mCDICAExtraTaskBO.TSHasChanged = true;
        }

        /// <summary>
        /// Fills the layout from fields set in the constructor. SetCAData must run before
        /// CalculateTotalManDays, because the total sums only the TextViews that SetCAData
        /// registers.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Each view creation registers the rows again, so the list is emptied first. Without
            // this, TextViews from an earlier view would also be summed.
            _mListCAManDays.Clear();
            var view = inflater.Inflate(Resource.Layout.CDICoatingAdvisor, container, false);

            txtLeadCARole = view.FindViewById<TextView>(Resource.Id.txtLeadCARole);
            txtLeadCAName = view.FindViewById<TextView>(Resource.Id.txtLeadCAName);
            _mtxtManDaysLeadCA = view.FindViewById<TextView>(Resource.Id.txtCAManDays);
            _mBtnMinus = view.FindViewById<Button>(Resource.Id.btnMinusMandays);
            _mBtnPlus = view.FindViewById<Button>(Resource.Id.btnPlusMandays);
            _mLayoutCO_CAData = view.FindViewById<LinearLayout>(Resource.Id.layCdiCoCaData);
            _mtxtTotalManDays = view.FindViewById<TextView>(Resource.Id.txtTotal);
            _mLayoutExtraTasks = view.FindViewById<LinearLayout>(Resource.Id.layCdiExtraTasksSubView);
            _mLayoutCDICAParent = view.FindViewById<LinearLayout>(Resource.Id.layCDICAParent);
            _mLayoutExtraTasksUIView = view.FindViewById<LinearLayout>(Resource.Id.layCdiExtraTasksUIView);
            _mLayoutCoCaVisibility = view.FindViewById<LinearLayout>(Resource.Id.layCDICOCA);
            txtLeadCOCARole = view.FindViewById<TextView>(Resource.Id.txtLeadCOCARole);
            _mtxtCAMoreInfo = view.FindViewById<TextView>(Resource.Id.txtCAMoreInfo);

            _minfotxt = view.FindViewById<TextView>(Resource.Id.minfotxt);
            _moreinfoView = view.FindViewById<View>(Resource.Id.moreinfoView);

            _mUpDownArrow = view.FindViewById<ImageView>(Resource.Id.imgUpDownArrow);
            _mLLSarAdvice = view.FindViewById<LinearLayout>(Resource.Id.layCDISARAdvice);
            _mTxtSarAdvice = view.FindViewById<TextView>(Resource.Id.txtSARAdvice);
            _mTxtTsExtent = view.FindViewById<TextView>(Resource.Id.txtTotalManDays);
            _mTxtTsExtent.Text = string.IsNullOrEmpty(_mTsExtentTextValue) ? "" : _mTsExtentTextValue;
            SARAccordian();
            // With no extra info, the label, the text and the related view are all hidden
            // together.
            if (string.IsNullOrEmpty(_moreInfoAboutCA))
            {
                _minfotxt.Visibility = ViewStates.Gone;
                _mtxtCAMoreInfo.Visibility = ViewStates.Gone;
                _moreinfoView.Visibility = ViewStates.Gone;
            }
            else
            {
                _mtxtCAMoreInfo.Text = _moreInfoAboutCA;
            }

            // The cap computed here is read later, at click time, inside the plus handlers.
            SetMaxManDaysLogged();
            if (_mIsCoCaExist > 0)
            {
                _mLayoutCoCaVisibility.Visibility = ViewStates.Visible;
            }
            else
            {
                _mLayoutCoCaVisibility.Visibility = ViewStates.Gone;
            }
            SetCAData();
            CalculateTotalManDays();

            // Tapping the background layout hides the soft keyboard.
            _mLayoutCDICAParent.Click += CloseKeyBoard;

            // The extra-task section is made visible only when RequestExtraTaskUpdate is true;
            // otherwise its visibility is left as the layout sets it.
            CheckIfExtraTasks();

            CurrentView = view;
            return view;
        }

        /// <summary>
        /// Shows the advice block only when advice exists, with its text hidden so the block opens
        /// collapsed. Tapping the block toggles it through HideShowSARAccordian.
        /// </summary>
        private void SARAccordian()
        {
            if (_isAdviceFromSAR)
            {
                _mLLSarAdvice.Visibility = ViewStates.Visible;
                _mTxtSarAdvice.Text = _sarAdviceMsg;
                _mTxtSarAdvice.Visibility = ViewStates.Gone;
            }
            else
            {
                _mLLSarAdvice.Visibility = ViewStates.Gone;
            }
            _mLLSarAdvice.Click += HideShowSARAccordian;
        }

        /// <summary>
        /// Flips isAccordianExpanded and keeps the text visibility and the arrow in step: a right
        /// chevron when collapsed, a down chevron when expanded.
        /// </summary>
        private void HideShowSARAccordian(object sender, EventArgs e)
        {
            if (isAccordianExpanded)
            {
                isAccordianExpanded = false;
                _mTxtSarAdvice.Visibility = ViewStates.Gone;
                _mUpDownArrow.SetBackgroundResource(Resource.Drawable.chevron_right);
            }
            else
            {
                isAccordianExpanded = true;
                _mTxtSarAdvice.Visibility = ViewStates.Visible;
                _mUpDownArrow.SetBackgroundResource(Resource.Drawable.chevron_down);
            }
        }

        /// <summary>
        /// Year 1 is what GetValueOrDefault returns for a null DateTime?, so here it marks a
        /// missing date. With a start but no finish, the cap runs from the start to now; with both
        /// dates, from start to finish. With no start, or if any exception is swallowed, the field
        /// keeps its previous value.
        /// </summary>
        private void SetMaxManDaysLogged()
        {
            try
            {
                if (Convert.ToDateTime(_mcDIProjectVesselScheduleBO.TSFinishActualDate.GetValueOrDefault()).Year == 1)
                {
                    if (Convert.ToDateTime(_mcDIProjectVesselScheduleBO.TSStartActualDate.GetValueOrDefault()).Year != 1)
                    {
                        // Whole days are truncated before 1 is added: a start 3.6 days ago gives
                        // (int)3.6 = 3, so the cap is 4.
                        _mMaxManDaysLogged = (int)(DateTime.Now - _mcDIProjectVesselScheduleBO.TSStartActualDate.GetValueOrDefault()).TotalDays + 1;
                    }
                }
                else if (Convert.ToDateTime(_mcDIProjectVesselScheduleBO.TSFinishActualDate.GetValueOrDefault()).Year != 1)
                {
                    if (Convert.ToDateTime(_mcDIProjectVesselScheduleBO.TSStartActualDate.GetValueOrDefault()).Year != 1)
                    {
                        // Counts both ends: a start at 08:00 and a finish at 08:00 two days later
                        // give 2 days, so the cap is 3.
                        _mMaxManDaysLogged = (int)(_mcDIProjectVesselScheduleBO.TSFinishActualDate.GetValueOrDefault() -
                                                              _mcDIProjectVesselScheduleBO.TSStartActualDate.GetValueOrDefault()).TotalDays + 1;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Entries whose localized role matches the lead advisor or the project manager fill the
        /// fixed lead row, and every other entry gets its own co-advisor row. If several entries
        /// match, only the first fills the lead row and the rest get co-advisor rows.
        /// </summary>
        private void SetCAData()
        {
            _mLayoutCO_CAData.RemoveAllViews();
            bool isLeadRowSet = false;

            for (int iCACounter = 0; iCACounter < _mCDICAExtraTaskBO.TechServiceSpecificMobileBOList.Count; iCACounter++)
            {
                // Both sides go through GetLocalizedString, so the role name is matched against
                // the localized lead and project-manager texts. Once isLeadRowSet is true, every
                // later entry falls to the co-advisor branch.
                if (!isLeadRowSet && (Utility.GetLocalizedString(_mActivity, _mCDICAExtraTaskBO.TechServiceSpecificMobileBOList[iCACounter].CARoleName) == Utility.GetLocalizedString(_mActivity, "CDILCAVal")
                    || Utility.GetLocalizedString(_mActivity, _mCDICAExtraTaskBO.TechServiceSpecificMobileBOList[iCACounter].CARoleName) == Utility.GetLocalizedString(_mActivity, "CDIProjectMgr")))
                {
                    isLeadRowSet = true;
                    txtLeadCARole.Text = Utility.GetLocalizedString(_mActivity, _mCDICAExtraTaskBO.TechServiceSpecificMobileBOList[iCACounter].CARoleName);
                    txtLeadCAName.Text = _mCDICAExtraTaskBO.TechServiceSpecificMobileBOList[iCACounter].UserName;

                    // Colors the lead role and name by IsAssign.
                    SetUnassignedCADataField(txtLeadCARole, txtLeadCAName,
                        _mCDICAExtraTaskBO.TechServiceSpecificMobileBOList[iCACounter].IsAssign.Value);

                    //Set tags to mandays
                    _mtxtManDaysLeadCA.Tag = iCACounter;

                    // A null ManDaysLogged leaves the TextView's existing text unchanged, so that
                    // text is what gets summed and stepped.
                    if (_mCDICAExtraTaskBO.TechServiceSpecificMobileBOList[iCACounter].ManDaysLogged != null)
                    {
                        _mtxtManDaysLeadCA.Text = _mCDICAExtraTaskBO.TechServiceSpecificMobileBOList[iCACounter].ManDaysLogged.ToString();
                    }
                    // Inserted at the front so the lead row comes first in the list, wherever its
                    // entry sits among the others.
                    _mListCAManDays.Insert(0, _mtxtManDaysLeadCA);

                    // Editable entries start with minus disabled when the text is exactly "0";
                    // non-editable entries get both buttons disabled and dimmed.
                    if (_mCDICAExtraTaskBO.TechServiceSpecificMobileBOList[iCACounter].IsEditManDays)
                    {
                        if (_mtxtManDaysLeadCA.Text == "0")
                        {
                            _mBtnMinus.Enabled = false;
                            _mBtnMinus.Alpha = 0.5f;
                        }

                        // Plus needs an actual start date and a current value below the cap. With
                        // a cap of 4, 3.5 steps to 4 and a further press shows the limit error.
                        // Pressing at "0" re-enables minus before stepping.
                        _mBtnPlus.Click += (a, b) =>
                        {
                            if (_mcDIProjectVesselScheduleBO.TSStartActualDate.GetValueOrDefault().Year != 1)
                            {
                                if (Convert.ToDecimal(_mtxtManDaysLeadCA.Text) < _mMaxManDaysLogged)
                                {
                                    if (_mtxtManDaysLeadCA.Text.Equals("0"))
                                    {
                                        _mBtnMinus.Enabled = true;
                                        _mBtnMinus.Alpha = 1f;
                                    }

                                    ChangeMandays(_mtxtManDaysLeadCA, true);
                                    CalculateTotalManDays();
                                }
                                else
                                {
                                    ShowError(_mActivity.GetString(Resource.String.str_valid_mandays_logged));
                                }
                            }
                            else
                            {
                                // The missing-start message for the lead row comes from a
                                // localized key, while co-advisor rows use a string resource.
                                ShowError(Utility.GetLocalizedString(_mActivity, "CDIManDaysTooltip"));
                            }
                        };

                        // Minus has no lower-bound check of its own; disabling the button once the
                        // text reads "0" is what keeps values from going below zero. ChangeMandays
                        // formats 0.0 as "0", so the comparison matches after stepping down from
                        // 0.5.
                        _mBtnMinus.Click += (a, b) =>
                        {
                            ChangeMandays(_mtxtManDaysLeadCA, false);
                            CalculateTotalManDays();
                            if (_mtxtManDaysLeadCA.Text.Equals("0"))
                            {
                                _mBtnMinus.Enabled = false;
                                _mBtnMinus.Alpha = 0.5f;
                            }
                        };
                    }
                    else
                    {
                        _mBtnMinus.Enabled = false;
                        _mBtnMinus.Alpha = 0.5f;
                        _mBtnPlus.Enabled = false;
                        _mBtnPlus.Alpha = 0.5f;
                    }
                }
                else
                {
                    DisplayCoCaData(iCACounter);
                }
            }
        }

        /// <summary>
        /// Inflates one row for entry i, registers its man-day TextView at the end of the list and
        /// adds the row to the co-advisor container. The lambdas capture the row's own locals, so
        /// each row's buttons step only that row. The role label recolored here is the single
        /// shared txtLeadCOCARole, so its color follows the last row built.
        /// </summary>
        private void DisplayCoCaData(int i)
        {
            var coCaView = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.CDI_CO_CA_Layout, null);

            TextView txtCoCaName = coCaView.FindViewById<TextView>(Resource.Id.txtLeadCAName);
            Button _mBtnCoCaMinus = coCaView.FindViewById<Button>(Resource.Id.btnMinusMandays);
            Button _mBtnCoCaPlus = coCaView.FindViewById<Button>(Resource.Id.btnPlusMandays);
            TextView _mtxtCoCaManDays = coCaView.FindViewById<TextView>(Resource.Id.txtCAManDays);

            txtCoCaName.Text = _mCDICAExtraTaskBO.TechServiceSpecificMobileBOList[i].UserName;

            SetUnassignedCADataField(txtLeadCOCARole, txtCoCaName,
                _mCDICAExtraTaskBO.TechServiceSpecificMobileBOList[i].IsAssign.Value);

            //Set tags to mandays
            _mtxtCoCaManDays.Tag = i;

            // As in the lead row, a null ManDaysLogged keeps the inflated text.
            if (_mCDICAExtraTaskBO.TechServiceSpecificMobileBOList[i].ManDaysLogged != null)
            {
                _mtxtCoCaManDays.Text = _mCDICAExtraTaskBO.TechServiceSpecificMobileBOList[i].ManDaysLogged.ToString();
            }
            _mListCAManDays.Add(_mtxtCoCaManDays);

            if (_mCDICAExtraTaskBO.TechServiceSpecificMobileBOList[i].IsEditManDays)
            {
                // As in the lead row, minus starts disabled only when the value is exactly "0".
                if (_mtxtCoCaManDays.Text == "0")
                {
                    _mBtnCoCaMinus.Enabled = false;
                    _mBtnCoCaMinus.Alpha = 0.5f;
                }

                _mBtnCoCaMinus.Click += (a, b) =>
                {
                    ChangeMandays(_mtxtCoCaManDays, false);
                    CalculateTotalManDays();
                    if (_mtxtCoCaManDays.Text.Equals("0"))
                    {
                        _mBtnCoCaMinus.Enabled = false;
                        _mBtnCoCaMinus.Alpha = 0.5f;
                    }
                };

                // Applies the same rules as the lead plus button: an actual start date is
                // required, and the value must be below _mMaxManDaysLogged before it can step up
                // by 0.5.
                _mBtnCoCaPlus.Click += (a, b) =>
                {
                    if (_mcDIProjectVesselScheduleBO.TSStartActualDate.GetValueOrDefault().Year != 1)
                    {
                        if (Convert.ToDecimal(_mtxtCoCaManDays.Text) < _mMaxManDaysLogged)
                        {
                            if (_mtxtCoCaManDays.Text.Equals("0"))
                            {
                                _mBtnCoCaMinus.Enabled = true;
                                _mBtnCoCaMinus.Alpha = 1f;
                            }
                            ChangeMandays(_mtxtCoCaManDays, true);
                            CalculateTotalManDays();
                        }
                        else
                        {
                            ShowError(_mActivity.GetString(Resource.String.str_valid_mandays_logged));
                        }
                    }
                    else
                    {
                        ShowError(_mActivity.GetString(Resource.String.str_ts_start_tooltip));
                    }
                };
            }
            else
            {
                _mBtnCoCaMinus.Enabled = false;
                _mBtnCoCaMinus.Alpha = 0.5f;
                _mBtnCoCaPlus.Enabled = false;
                _mBtnCoCaPlus.Alpha = 0.5f;
            }

            // The container is emptied at the start of SetCAData, so rows do not pile up across
            // rebuilds.
            _mLayoutCO_CAData.AddView(coCaView);
        }

        /// <summary>
        /// Rebuilds the extra-task list with one row per menu entry, showing the entry's label and
        /// value. A value equal to any of three fixed marker strings is shown as the not-available
        /// resource instead. Labels equal to two specific menu resources are replaced by other
        /// resources; anything else is shown as stored.
        /// </summary>
        private void SetExtraTasksData()
        {
            _mLayoutExtraTasks.RemoveAllViews();
            for (int etmCounter = 0; etmCounter < _mCDICAExtraTaskBO.MenuExtraTaskForTSMobileBOList.Count; etmCounter++)
            {
                var extraTaskView = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.CDIMoreInfoAdapter, null);

                TextView txtExtraTaskMenu = extraTaskView.FindViewById<TextView>(Resource.Id.minfotxt);
                TextView txtExtraTaskMenuValue = extraTaskView.FindViewById<TextView>(Resource.Id.m_mavailableTxt);

                txtExtraTaskMenu.Text = _mCDICAExtraTaskBO.MenuExtraTaskForTSMobileBOList[etmCounter].MenuOfExtraTask;
                if (string.Equals(_mCDICAExtraTaskBO.MenuExtraTaskForTSMobileBOList[etmCounter].ExtraData, "N/I") ||
                    string.Equals(_mCDICAExtraTaskBO.MenuExtraTaskForTSMobileBOList[etmCounter].ExtraData, "不适用") ||
                    string.Equals(_mCDICAExtraTaskBO.MenuExtraTaskForTSMobileBOList[etmCounter].ExtraData, "Not available"))
                {
                    txtExtraTaskMenuValue.Text = _mActivity.GetString(Resource.String.ExtraTaskNotAvailable);
                }
                else
                {
                    txtExtraTaskMenuValue.Text = _mCDICAExtraTaskBO.MenuExtraTaskForTSMobileBOList[etmCounter].ExtraData;
                }

                // The label comparison runs after the raw MenuOfExtraTask text is set, so it
                // checks the stored label.
                if (txtExtraTaskMenu.Text == _mActivity.GetString(Resource.String.str_rd_menu))
                {
                    txtExtraTaskMenu.Text = _mActivity.GetString(Resource.String.ext_cco_menu);
                }
                else if (txtExtraTaskMenu.Text == _mActivity.GetString(Resource.String.str_ftr_menu))
                {
                    txtExtraTaskMenu.Text = _mActivity.GetString(Resource.String.ext_fe_menu);
                }
                _mLayoutExtraTasks.AddView(extraTaskView);
            }
        }

        private void CalculateTotalManDays()
        {
            double _totalManDays = 0;
            for (int i = 0; i < _mListCAManDays.Count; i++)
            {
                _totalManDays = _totalManDays + Convert.ToDouble(_mListCAManDays[i].Text);
            }
            _mtxtTotalManDays.Text = _totalManDays.ToString();
        }

        /// <summary>
        /// Steps the value by 0.5 and keeps screen and data in step. The TextView gets the new
        /// value, then that text is parsed as a decimal into the ManDaysLogged of the entry whose
        /// index is in the Tag. For example, "1.5" with add becomes "2" and the entry stores 2.
        /// </summary>
        private void ChangeMandays(TextView mtxtManDaysLeadCA, bool _isAdd)
        {
            double _currentDays = 0;
            _currentDays = Convert.ToDouble(mtxtManDaysLeadCA.Text);
            if (_isAdd == true)
            {
                _currentDays = _currentDays + 0.5;
            }
            else
            {
                _currentDays = _currentDays - 0.5;
            }
            mtxtManDaysLeadCA.Text = _currentDays.ToString();
            // The Tag must be the entry index set in SetCAData or DisplayCoCaData, or the value
            // lands in the wrong entry.
            _mCDICAExtraTaskBO.TechServiceSpecificMobileBOList[(int)mtxtManDaysLeadCA.Tag].ManDaysLogged = decimal.Parse(mtxtManDaysLeadCA.Text);
        }

        private void CheckIfExtraTasks()
        {
            if (_mCDICAExtraTaskBO.RequestExtraTaskUpdate == true)
            {
                _mLayoutExtraTasksUIView.Visibility = ViewStates.Visible;
                SetExtraTasksData();
            }
        }

        /// <summary>
        /// Moves focus to the parent layout, then hides the keyboard using the focused view's
        /// window token, or the decor view's root token when nothing has focus. Nothing happens
        /// when there is no activity.
        /// </summary>
        private void CloseKeyBoard(object sender, EventArgs e)
        {
            _mLayoutCDICAParent.RequestFocus();
            if (_mActivity != null && _mActivity.CurrentFocus != null)
            {
                InputMethodManager inputManager =
                    (InputMethodManager)_mActivity.GetSystemService(Context.InputMethodService);
                if (inputManager != null)
                {
                    inputManager.HideSoftInputFromWindow(_mActivity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
            }
            else if (_mActivity != null)
            {
                InputMethodManager inputManager =
                    (InputMethodManager)_mActivity.GetSystemService(Context.InputMethodService);
                if (inputManager != null)
                {
                    inputManager.HideSoftInputFromWindow(_mActivity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                }
            }
        }

        /// <summary>
        /// PopulateData, ShowDialog, ShowSuccess and NavigateToScreen have no behavior in this
        /// class.
        /// </summary>
        public void PopulateData(object obj)
        {
        }

        /// <summary>
        /// Shows obj.ToString() in a DialogViews info popup; both the man-day limit and
        /// missing-start messages arrive here.
        /// </summary>
        public void ShowError(object obj)
        {
            DialogViews removepopup = new DialogViews(_mActivity);
            removepopup.ShowCDIInfoPopup(obj.ToString());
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
        /// Assigned advisors get blue role and name text; unassigned ones get red.
        /// </summary>
        private void SetUnassignedCADataField(TextView caRoleTextView, TextView caNameTextView, bool isAssign)
        {
            if (isAssign)
            {
                caRoleTextView.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.cdiBlue));
                caNameTextView.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.cdiBlue));
            }
            else
            {
                caRoleTextView.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.cdiRed));
                caNameTextView.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(_mActivity, Resource.Color.cdiRed));
            }
        }
    }
}
