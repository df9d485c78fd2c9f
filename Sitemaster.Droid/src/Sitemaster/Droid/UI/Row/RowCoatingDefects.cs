/*
 * Builds and maintains the list of coating defect rows for the inspection record held by the
 * BaseController, and drives adding, editing and deleting those findings. OnResume and
 * SetMenuVisibility call ReloadLayout, which takes the no-defect finding out of the record and
 * asks the controller for the remaining extent. SortInspectionFindings then builds
 * _mSortedFoulingConditions and hands it to AddCoatingView and AddDefectView, which inflate one
 * row per entry. Each row's Tag holds its InspectionFindingsID, and its Id holds its position in
 * the sorted list; the click and long-click handlers and DeleteRowData read these back. A long
 * click starts a selection mode that collects IDs in selectedFoulings; while that mode is off, a
 * click opens the common or uncommon defect screen. FindViews must run before ReloadLayout,
 * because ReloadLayout does nothing while the buttons or the container are still null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid.UI.Row
{
    /// <summary>
    /// Row page that lists the coating defect findings, sorted by extent with the no-defect entry
    /// placed last.
    /// </summary>
    public class RowCoatingDefects : BaseRow
    {
        Activity _mActivity;
        BaseController _mBaseController;
        InspectionRecordBO _mInspectionRecordBO;
        /// <summary>
        /// InspectionFindingsID values of the rows picked in selection mode. This stays null until
        /// the first long click creates it, and DeleteRowData removes exactly these findings.
        /// </summary>
        public List<long?> selectedFoulings;
        List<SM_SYS_ReferenceCodes> _mExtentReferenceCode;
        /// <summary>
        /// Display list rebuilt on every reload. A row's view.Id is its index here, and each
        /// entry's IndexValue points back into InspectionFindings, except on the no-defect entry.
        /// </summary>
        List<SortedFoulingCondition> _mSortedFoulingConditions;
        SequentialInspectionProcess sequentialInspectionProcess;
        View _mView;
        /// <summary>
        /// True while selection mode is active. In that mode a click toggles a row's selection
        /// instead of opening its editor.
        /// </summary>
        bool isSelected = false;
        LinearLayout _mCoatigDefectsLayout;
        Button _mBtnAddCommonDefects;
        Button _mBtnAddUnCommonDefect;
        /// <summary>
        /// Id of the extent reference code "IX100", resolved in OnCreateView. Findings with this
        /// extent get the dispersion text "N/a" instead of a looked-up value.
        /// </summary>
        long fullExtentReferenceCodeId;
        /// <summary>
        /// Stays -1 until ReloadLayout finds the no-defect finding, then holds that finding's
        /// CoatingConditionTypeCode. It is compared with both type codes and IndexValue, since the
        /// no-defect entry stores its type code in IndexValue.
        /// </summary>
        long? noDefects_TypeCode = -1;
        /// <summary>
        /// Candidate extent values that RoundOff parses from the extent reference codes.
        /// </summary>
        List<float> lisExtent = new List<float>();
        public RowCoatingDefects()
        {

        }

        /// <summary>
        /// The cast gives null when the host activity is not a SequentialInspectionProcess, so
        /// every use of sequentialInspectionProcess is guarded. PrepareData needs baseController to
        /// be non-null.
        /// </summary>
        public RowCoatingDefects(Activity _activity, BaseController baseController)
        {
            this._mActivity = _activity;
            sequentialInspectionProcess = this._mActivity as SequentialInspectionProcess;
            this._mBaseController = baseController;
            PrepareData();
        }

        public override View GetView()
        {
            return this._mView;
        }

        /// <summary>
        /// Inflates the layout, wires the buttons and refreshes the record data, but adds no rows
        /// yet. The rows appear when OnResume or SetMenuVisibility calls ReloadLayout.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _mView = _mActivity.LayoutInflater.Inflate(Resource.Layout.rowCoatingDefect, null);
            this.FindViews();
            PrepareData();
            // SingleOrDefault yields 0 when no extent code is "IX100" and throws when more than
            // one is.
            fullExtentReferenceCodeId = _mExtentReferenceCode.Where(x => x.ReferenceCode == "IX100").Select(x => x.ReferenceCodeId).SingleOrDefault();
            CurrentView = _mView;
            return _mView;
        }

        /// <summary>
        /// When the page becomes visible, rows are rebuilt and the selection is cleared, so a
        /// selection never carries over between pages. The null check covers calls that arrive
        /// before OnCreateView.
        /// </summary>
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            if (menuVisible)
            {
                if (this._mView != null)
                {
                    ReloadLayout();
                    OnBackBtnClick();
                    if (_mInspectionRecordBO.IsPublished == true)
                    {
                        DisableAllFields();
                    }
                }
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // The has-changed flag is captured here and written back at the end, so it ends up as
            // it was before the resume, whatever the rebuild and the host call do to it.
            bool isValueChanged = _mBaseController.GetHasChangedFromBaseController();
            ReloadLayout();
            if (_mInspectionRecordBO.IsPublished == true)
            {
                DisableAllFields();
            }

            OnBackBtnClick();
            if (sequentialInspectionProcess != null)
            {
                // Reports a selection count of zero to the host, matching the selection that
                // OnBackBtnClick has just cleared. The click handlers pass selectedFoulings.Count
                // to the same method.
                sequentialInspectionProcess.DeletePhotoFromIR(this, 0);
            }
            _mBaseController.UpdateHasChanged(isValueChanged);

        }

        /// <summary>
        /// Rebuilds all rows from the record and sets the add buttons' state. It re-enables
        /// Clickable, which the add handlers turn off.
        /// </summary>
        private void ReloadLayout()
        {
            if (_mBtnAddCommonDefects != null && _mBtnAddUnCommonDefect != null && _mCoatigDefectsLayout != null)
            {

                decimal totalExtent = 0;
                _mBtnAddCommonDefects.Clickable = true;
                _mBtnAddUnCommonDefect.Clickable = true;
                _mCoatigDefectsLayout.RemoveAllViews();
                // Indexing with [0] throws when the no-defect reference list is empty.
                SM_SYS_ReferenceCodes NOFoulingType = RCDL.GetReferenceCodeList(RCDL.No_Defector_Contaminant)[0];
                if (_mInspectionRecordBO.InspectionFindings == null)
                {
                    _mInspectionRecordBO.InspectionFindings = new System.Collections.ObjectModel.ObservableCollection<InspectionFindingsBO>();
                }
                if (_mInspectionRecordBO.InspectionFindings != null)
                {
                    // The remaining extent is computed both before and after the no-defect finding
                    // is removed, so the record the rows are built from reflects the removal.
                    _mInspectionRecordBO = _mBaseController.GetCCSRemainingExtent(_mInspectionRecordBO);
                    InspectionFindingsBO noFoulingCondition = _mInspectionRecordBO.InspectionFindings.Where(nofouling => nofouling.CoatingConditionTypeCode == NOFoulingType.ReferenceCodeId).FirstOrDefault();
                    if (noFoulingCondition != null)
                    {
                        noDefects_TypeCode = noFoulingCondition.CoatingConditionTypeCode;
                        // The no-defect finding is removed from the record's collection itself,
                        // not only from the display. Its type code is kept in noDefects_TypeCode
                        // for later comparisons.
                        _mInspectionRecordBO.InspectionFindings.Remove(noFoulingCondition);
                    }
                    _mInspectionRecordBO = _mBaseController.GetCCSRemainingExtent(_mInspectionRecordBO);
                    SortInspectionFindings();
                }

                // Highlights again the rebuilt rows whose finding ID is still selected, and turns
                // selection mode back on.
                if (selectedFoulings != null)
                {
                    for (int i = 0; i < _mCoatigDefectsLayout.ChildCount; i++)
                    {
                        View coatingView = _mCoatigDefectsLayout.GetChildAt(i);

                        if ((selectedFoulings.Contains((long)coatingView.Tag)))
                        {
                            isSelected = true;
                            View nwView = coatingView.FindViewById<LinearLayout>(Resource.Id.llFoulingContainer);
                            nwView.SetBackgroundResource(Resource.Drawable.lightgray_selection_background);
                        }
                    }
                }
                // A record marked NoSurvey shows a single no-survey view instead of its findings,
                // and AddCoatingView(false) disables both add buttons.
                if (_mInspectionRecordBO.NoSurvey == true)
                {
                    _mCoatigDefectsLayout.RemoveAllViews();
                    AddCoatingView(false);
                }
                else
                {
                    // Sums the extent of every finding except the no-defect type. ExtentCode is
                    // resolved to its reference value and parsed as a decimal; otherwise
                    // NoFoulingExtentType is used. For example, extent values "30" and "50" plus a
                    // NoFoulingExtentType of 20 give 100, which disables the add buttons.
                    foreach (var item in _mBaseController.sM_IR_InspectionRecords.InspectionFindings)
                    {
                        if (item.CoatingConditionTypeCode != NOFoulingType.ReferenceCodeId)
                        {
                            if (item.ExtentCode != null)
                            {
                                totalExtent = totalExtent + decimal.Parse(_mBaseController.GetReferenceCodeModel((long)item.ExtentCode).Value);
                            }
                            else if (item.NoFoulingExtentType != null)
                            {
                                totalExtent = totalExtent + (decimal)item.NoFoulingExtentType;
                            }
                        }
                    }
                    // Adding stays possible only while the summed extent is below 100.
                    if (totalExtent >= 100)
                    {
                        SetAddButtonBackGroundColor(false);
                    }
                    else
                    {
                        SetAddButtonBackGroundColor(true);
                    }
                }
            }
        }

        /// <summary>
        /// Enables or disables both add buttons together: true shows the user_defined_button
        /// background, and false shows light gray.
        /// </summary>
        private void SetAddButtonBackGroundColor(bool Value)
        {
            if (Value)
            {
                _mBtnAddCommonDefects.SetBackgroundResource(Resource.Drawable.user_defined_button);
                _mBtnAddUnCommonDefect.SetBackgroundResource(Resource.Drawable.user_defined_button);
                _mBtnAddCommonDefects.Enabled = true;
                _mBtnAddUnCommonDefect.Enabled = true;
            }
            else
            {
                _mBtnAddCommonDefects.SetBackgroundResource(Resource.Color.lightgray);
                _mBtnAddUnCommonDefect.SetBackgroundResource(Resource.Color.lightgray);
                _mBtnAddCommonDefects.Enabled = false;
                _mBtnAddUnCommonDefect.Enabled = false;
            }
        }

        /// <summary>
        /// Re-reads the current record and the extent list from the controller. It runs in both the
        /// constructor and OnCreateView, so a recreated view picks up the controller's current
        /// record.
        /// </summary>
        private void PrepareData()
        {
            _mInspectionRecordBO = _mBaseController.sM_IR_InspectionRecords;
            _mExtentReferenceCode = _mBaseController.GetExtentReferenceList();
        }

        /// <summary>
        /// The Click handlers are attached to freshly found buttons each time a view is created.
        /// </summary>
        private void FindViews()
        {
            _mCoatigDefectsLayout = _mView.FindViewById<LinearLayout>(Resource.Id.llFoulingTypeCoatingDefectsContainner);

            _mBtnAddCommonDefects = _mView.FindViewById<Button>(Resource.Id.btnAddCoatingDefectsInPopUp);
            _mBtnAddCommonDefects.Click += AddCommonDefects_Click;
            _mBtnAddUnCommonDefect = _mView.FindViewById<Button>(Resource.Id.btnAddCoatingDefectsForUncommonDefect);
            _mBtnAddUnCommonDefect.Click += AddUnCommonDefect;
        }

        /// <summary>
        /// Add Common Defects Button Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddCommonDefects_Click(object sender, EventArgs e)
        {
            // Turning off Clickable stops a second tap from starting the screen again.
            // ReloadLayout turns it back on when this page resumes.
            _mBtnAddCommonDefects.Clickable = false;
            // The controller is stored in DataContainer before the next screen starts.
            DataContainer.baseController = _mBaseController;
            // Passes -1 as inspectionFindingId, whereas taps on an existing row pass that row's
            // finding ID.
            ShowCommonDefectScreen(-1);
        }

        private void AddUnCommonDefect(object sender, EventArgs e)
        {
            _mBtnAddUnCommonDefect.Clickable = false;
            DataContainer.baseController = _mBaseController;
            ShowUnCommonDefectScreen(-1);
        }

        /// <summary>
        /// Snaps an extent string to the nearest value among the extent reference codes. For
        /// example, with candidates 10, 25 and 50, "30" returns "25". An empty string is returned
        /// unchanged. On an exact tie, Aggregate keeps the later candidate.
        /// </summary>
        private string RoundOff(string value)
        {
            string roundedValue = "";
            if (value == roundedValue)
                return roundedValue;

            for (int i = 0; i < _mExtentReferenceCode.Count; i++)
                lisExtent.Add(float.Parse(_mExtentReferenceCode[i].Value));

            float number = float.Parse(value);
            // Aggregate throws when lisExtent is empty, and the float.Parse calls throw on
            // non-numeric text.
            float roundedValue1 = lisExtent.Aggregate((x, y) => Math.Abs(x - number) < Math.Abs(y - number) ? x : y);

            return roundedValue1.ToString();
        }

        /// <summary>
        /// Builds _mSortedFoulingConditions from InspectionFindings and then adds the rows. The
        /// display name, extent and dispersion are resolved through reference codes, the entries
        /// are ordered by extent, and the no-defect finding, if present, is appended last.
        /// </summary>
        private void SortInspectionFindings()
        {
            int noFoulingConditionIndex = -1;
            if (_mSortedFoulingConditions == null)
            {
                _mSortedFoulingConditions = new List<SortedFoulingCondition>();
            }
            _mSortedFoulingConditions.Clear();
            for (int i = 0; i < _mInspectionRecordBO.InspectionFindings.Count; i++)
            {
                string name = "";
                // A finding without a defect type is named after its coating condition code.
                // Otherwise the detail code is used when present, and the defect code when it is
                // not.
                if (_mBaseController.sM_IR_InspectionRecords.InspectionFindings[i].CoatingDefectsTypeCode == null)
                {
                    SM_SYS_ReferenceCodes referenceCode = _mBaseController.GetReferenceCodeModel((long)_mBaseController.sM_IR_InspectionRecords.InspectionFindings[i].CoatingConditionTypeCode);
                    if (referenceCode != null)
                    {
                        name = referenceCode.Value;
                    }
                }
                else
                {
                    SM_SYS_ReferenceCodes referenceCode = null;
                    if (_mBaseController.sM_IR_InspectionRecords.InspectionFindings[i].CoatingDefectDetailsTypeCode == null)
                    {
                        referenceCode = _mBaseController.GetReferenceCodeModel((long)_mBaseController.sM_IR_InspectionRecords.InspectionFindings[i].CoatingDefectsTypeCode);
                    }
                    else
                    {
                        referenceCode = _mBaseController.GetReferenceCodeModel((long)_mBaseController.sM_IR_InspectionRecords.InspectionFindings[i].CoatingDefectDetailsTypeCode);
                    }

                    if (referenceCode != null)
                    {
                        // For these four reference codes, the finding's own free text becomes the
                        // display name instead of the reference value.
                        if (referenceCode.ReferenceCode == "SFCN8" || referenceCode.ReferenceCode == "VDI18" || referenceCode.ReferenceCode == "DNVD8" || referenceCode.ReferenceCode == "VDAS8")
                        {
                            name = _mBaseController.sM_IR_InspectionRecords.InspectionFindings[i].CoatingDefectFreeText;
                        }
                        else
                        {
                            name = referenceCode.Value;
                        }
                    }
                }

                if (_mInspectionRecordBO.InspectionFindings[i].ExtentCode != null)
                {
                    string dispersionValue = "";
                    double extentVal;
                    // The "N/a" written here differs in case from the "N/A" tested below, so
                    // findings with the full extent still get a row.
                    if (_mInspectionRecordBO.InspectionFindings[i].ExtentCode != fullExtentReferenceCodeId)
                    {
                        dispersionValue = _mBaseController.GetReferenceCodeModel((long)_mInspectionRecordBO.InspectionFindings[i].DispersionCode).Value;
                    }
                    else
                    {
                        dispersionValue = "N/a";
                    }
                    // An extent reference value of "NA" or "N/A" counts as 0; any other value must
                    // parse as a double.
                    if (_mBaseController.GetReferenceCodeModel((long)_mBaseController.sM_IR_InspectionRecords.InspectionFindings[i].ExtentCode).Value == "NA" || _mBaseController.GetReferenceCodeModel((long)_mBaseController.sM_IR_InspectionRecords.InspectionFindings[i].ExtentCode).Value == "N/A")
                    {
                        extentVal = 0;
                    }
                    else
                    {
                        extentVal = double.Parse(_mBaseController.GetReferenceCodeModel((long)_mBaseController.sM_IR_InspectionRecords.InspectionFindings[i].ExtentCode).Value);
                    }
                    // A finding whose extent reference value is exactly "N/A" gets no row.
                    if (_mBaseController.GetReferenceCodeModel((long)_mInspectionRecordBO.InspectionFindings[i].ExtentCode).Value != "N/A" && dispersionValue != "N/A")
                    {
                        _mSortedFoulingConditions.Add(new SortedFoulingCondition { foulingCode = _mInspectionRecordBO.InspectionFindings[i].InspectionFindingsID, ExtentValue = extentVal, DispersionType = dispersionValue, FoulingName = name, IndexValue = i, CommonDefectType = _mInspectionRecordBO.InspectionFindings[i].CommonDefectType, OtherFreeText = _mInspectionRecordBO.InspectionFindings[i].CoatingDefectFreeText });
                    }
                }
                else if (_mInspectionRecordBO.InspectionFindings[i].CoatingConditionTypeCode != noDefects_TypeCode)
                {
                    // A finding without an ExtentCode takes its extent from NoFoulingExtentType,
                    // and .Value throws if that is null. Its dispersion is always looked up, with
                    // no full-extent exception.
                    _mSortedFoulingConditions.Add(new SortedFoulingCondition { foulingCode = _mInspectionRecordBO.InspectionFindings[i].InspectionFindingsID, ExtentValue = (double)_mInspectionRecordBO.InspectionFindings[i].NoFoulingExtentType.Value, DispersionType = _mBaseController.GetReferenceCodeModel((long)_mInspectionRecordBO.InspectionFindings[i].DispersionCode).Value, FoulingName = name, IndexValue = i, CommonDefectType = _mInspectionRecordBO.InspectionFindings[i].CommonDefectType, OtherFreeText = _mInspectionRecordBO.InspectionFindings[i].CoatingDefectFreeText });
                }
                else
                {
                    // Only the last matching index is kept, so at most one no-defect entry is
                    // appended.
                    noFoulingConditionIndex = i;
                }
            }
            // OrderByDescending is stable, so equal extents keep their record order. For example,
            // extents 10, 40 and 40 show as 40, 40, 10.
            _mSortedFoulingConditions = _mSortedFoulingConditions.OrderByDescending(SortedFoulingCondition => SortedFoulingCondition.ExtentValue).ToList();
            if (noFoulingConditionIndex != -1)
            {
                // The no_survey string is the fallback name, used only when the type code has no
                // reference code.
                string noFoulingConditionName = GetString(Resource.String.no_survey);
                SM_SYS_ReferenceCodes referenceCode = _mBaseController.GetReferenceCodeModel((long)_mBaseController.sM_IR_InspectionRecords.InspectionFindings[noFoulingConditionIndex].CoatingConditionTypeCode);
                if (referenceCode != null)
                {
                    noFoulingConditionName = referenceCode.Value;
                }
                // IndexValue is set to the type code instead of a list index. This lets
                // AddDefectView and childRowClick recognise the entry by comparing it with
                // noDefects_TypeCode.
                _mSortedFoulingConditions.Add(new SortedFoulingCondition { foulingCode = _mInspectionRecordBO.InspectionFindings[noFoulingConditionIndex].InspectionFindingsID, ExtentValue = (double)_mInspectionRecordBO.InspectionFindings[noFoulingConditionIndex].NoFoulingExtentType.Value, DispersionType = _mBaseController.GetReferenceCodeModel((long)_mInspectionRecordBO.InspectionFindings[noFoulingConditionIndex].DispersionCode).Value, FoulingName = noFoulingConditionName, IndexValue = Convert.ToInt32(_mInspectionRecordBO.InspectionFindings[noFoulingConditionIndex].CoatingConditionTypeCode), CommonDefectType = _mInspectionRecordBO.InspectionFindings[noFoulingConditionIndex].CommonDefectType });
            }
            AddCoatingView(true);
        }

        /// <summary>
        /// With true, adds one row per sorted entry in display order. With false, adds the
        /// no-survey placeholder and disables the add buttons.
        /// </summary>
        private void AddCoatingView(bool isFoundDefect)
        {
            if (isFoundDefect)
            {
                if (_mSortedFoulingConditions != null)
                {
                    for (int i = 0; i < _mSortedFoulingConditions.Count; i++)
                    {
                        AddDefectView(i);
                    }
                }
            }
            else
            {
                View view = _mActivity.LayoutInflater.Inflate(Resource.Layout.rowNoSurveyInCoatingDefect, null);
                _mCoatigDefectsLayout.AddView(view);
                SetAddButtonBackGroundColor(false);
            }

        }

        /// <summary>
        /// Inflates a single row for the sorted entry at index and sets up its info popup, click
        /// and long-click behaviour.
        /// </summary>
        private void AddDefectView(int index)
        {
            View view = _mActivity.LayoutInflater.Inflate(Resource.Layout.rowCoatingDefectView, null);
            // The finding ID is stored as a boxed long on the view. The click, long-click and
            // ReloadLayout code casts it back with (long)view.Tag.
            view.Tag = _mSortedFoulingConditions[index].foulingCode != null? (Java.Lang.Object)(long)(_mSortedFoulingConditions[index].foulingCode): null;
            TextView tvFoulingCondition = view.FindViewById<TextView>(Resource.Id.tvCoatingDefectFoulingCondition);
            TextView tvExtent = view.FindViewById<TextView>(Resource.Id.tvCoatingDefectExtent);
            TextView tvDispersion = view.FindViewById<TextView>(Resource.Id.tvCoatingDefectDispersion);
            ImageView _imgCoatingDefectsInfo = view.FindViewById<ImageView>(Resource.Id.ivImageCoatingDefectsInfo);
            RelativeLayout llInfoContainer1 = view.FindViewById<RelativeLayout>(Resource.Id.llInfoContainer);
            // The row's Id is its position in _mSortedFoulingConditions, which the click handler
            // uses to find its entry.
            view.Id = index;
            tvDispersion.Visibility = ViewStates.Visible;
            tvExtent.Visibility = ViewStates.Visible;
            var extentValue = _mSortedFoulingConditions[index].ExtentValue;
            tvExtent.Text = extentValue.ToString();

            tvDispersion.Text = _mSortedFoulingConditions[index].DispersionType;
            if (!string.IsNullOrEmpty(_mSortedFoulingConditions[index].OtherFreeText))
            {
                // Free text, when present, takes priority over the resolved name.
                tvFoulingCondition.Text = _mSortedFoulingConditions[index].OtherFreeText;
            }
            else
            {
                tvFoulingCondition.Text = _mSortedFoulingConditions[index].FoulingName;
            }

            _mCoatigDefectsLayout.AddView(view);
            string extext = "";
            // Extents above 0.9 are snapped to a reference value by RoundOff, and smaller ones go
            // through extdisp. The combined result from checkexdisp is the image resource that the
            // info popup displays.
            if (extentValue > 0.9)
            {
                extext = tvExtent.Text;
                extext = RoundOff(extext);
            }
            else { extext = extdisp(tvExtent.Text); }
            string dispersionText = extdisp1(tvDispersion.Text);
            int imageIdValue = checkexdisp(_mActivity, extext, dispersionText);
            ImageView infoimage = view.FindViewById<ImageView>(Resource.Id.ivImageCoatingDefectsInfo);

            SM_SYS_ReferenceCodes noFoulingType = RCDL.GetReferenceCodeList(RCDL.No_Defector_Contaminant).FirstOrDefault();
            int findingIndex = _mSortedFoulingConditions[index].IndexValue;
            // For the no-defect entry, the info icon is hidden and no handlers are attached, so
            // tapping the row does nothing.
            if (findingIndex == noDefects_TypeCode || _mInspectionRecordBO.InspectionFindings[findingIndex].CoatingConditionTypeCode == noFoulingType.ReferenceCodeId)
            {
                infoimage.Visibility = ViewStates.Invisible;
            }
            else
            {
                infoimage.Visibility = ViewStates.Visible;
                if (_mSortedFoulingConditions[index].IndexValue != noDefects_TypeCode)
                {
                    llInfoContainer1.Click += (object a, EventArgs b) => { PopUpButtonClick(_mActivity, imageIdValue, infoimage); };
                    // Published records keep the info popup but get no edit or selection handlers.
                    if (_mInspectionRecordBO.IsPublished != true)
                    {
                        OnClickOfFoulingView(view);
                        OnLongClickOfFoulingView(view);
                    }
                }
            }
        }

        /// <summary>
        /// Attaches the tap behaviour. In selection mode, a tap toggles the row's finding ID in
        /// selectedFoulings and its highlight and reports the new count to the host. Outside
        /// selection mode, a tap opens the editor.
        /// </summary>
        private void OnClickOfFoulingView(View coating)
        {
            coating.Click += (sender, e) => {
                View view = sender as View;
                if (isSelected && selectedFoulings.Count > 0)
                {
                    LinearLayout llFoulingContainer = view.FindViewById<LinearLayout>(Resource.Id.llFoulingContainer);
                    if (selectedFoulings.Contains((long)view.Tag))
                    {
                        llFoulingContainer.SetBackgroundResource(Resource.Color.gray_white_selector);
                        selectedFoulings.Remove((long)view.Tag);
                        if (sequentialInspectionProcess != null)
                        {
                            sequentialInspectionProcess.DeletePhotoFromIR(this, selectedFoulings.Count);
                        }
                    }
                    else
                    {
                        llFoulingContainer.SetBackgroundResource(Resource.Drawable.lightgray_selection_background);
                        selectedFoulings.Add((long)view.Tag);
                        if (sequentialInspectionProcess != null)
                        {
                            sequentialInspectionProcess.DeletePhotoFromIR(this, selectedFoulings.Count);
                        }
                    }
                }
                else
                {
                    SM_SYS_ReferenceCodes noFoulingType = RCDL.GetReferenceCodeList(RCDL.No_Defector_Contaminant)[0];
                    // Rows named like the no-defect reference value never open an editor.
                    if (_mSortedFoulingConditions[coating.Id].FoulingName != noFoulingType.Value)
                    {
                        childRowClick(view);
                    }
                }
                // Removing the last selected row leaves selection mode, so the next tap opens an
                // editor again.
                if (selectedFoulings == null || selectedFoulings?.Count == 0)
                {
                    isSelected = false;
                }

            };
        }

        /// <summary>
        /// Opens the editor that matches the tapped row: the common defect screen when
        /// CommonDefectType is true, and otherwise the uncommon one. The row is disabled to block
        /// repeat taps, and it is replaced with a new enabled row on the next reload.
        /// </summary>
        private void childRowClick(View v)
        {
            DataContainer.baseController = _mBaseController;
            // SingleOrDefault throws if two sorted entries share the same finding ID.
            var sortedCondition = _mSortedFoulingConditions.SingleOrDefault(_commonDefectType => _commonDefectType.foulingCode == (long)v.Tag);
            if (sortedCondition.CommonDefectType == true)
            {
                v.Enabled = false;
                ShowCommonDefectScreen((long)v.Tag);
            }
            else
            {
                if (sortedCondition.IndexValue != noDefects_TypeCode)
                {
                    v.Enabled = false;
                    ShowUnCommonDefectScreen((long)v.Tag);
                }
            }
        }

        /// <summary>
        /// A long click only starts selection mode with the pressed row. Once the mode is on,
        /// further long clicks do nothing, and taps extend the selection.
        /// </summary>
        private void OnLongClickOfFoulingView(View coating)
        {
            coating.LongClick += (sender, e) =>
            {
                View view = sender as View;
                if (selectedFoulings == null)
                {
                    selectedFoulings = new List<long?>();
                }
                if (!isSelected)
                {
                    isSelected = true;
                    LinearLayout llFoulingContainer = view.FindViewById<LinearLayout>(Resource.Id.llFoulingContainer);
                    llFoulingContainer.SetBackgroundResource(Resource.Drawable.lightgray_selection_background);
                    selectedFoulings.Add((long)view.Tag);
                    if (sequentialInspectionProcess != null)
                    {
                        sequentialInspectionProcess.DeletePhotoFromIR(this, selectedFoulings.Count);
                    }
                }
            };
        }

        private void ShowCommonDefectScreen(long _inspectionFindingId)
        {
            Intent commonDefectIntent = new Intent(_mActivity, typeof(CCSAddCommonDefectsActivity));
            // The finding ID is sent as the int extra "inspectionFindingId".
            commonDefectIntent.PutExtra("inspectionFindingId", (int)_inspectionFindingId);
            _mActivity.StartActivity(commonDefectIntent);
        }

        private void ShowUnCommonDefectScreen(long _inspectionFindingId)
        {
            Intent commonDefectIntent = new Intent(_mActivity, typeof(CCSAddUncommonDefects));
            commonDefectIntent.PutExtra("inspectionFindingId", (int)_inspectionFindingId);
            _mActivity.StartActivity(commonDefectIntent);
        }

        /// <summary>
        /// Shows the image resource id in a focusable popup centred over the window of imageView.
        /// The close button dismisses it.
        /// </summary>
        private void PopUpButtonClick(Context context, int id, ImageView imageView)
        {
            View popUpView = Android.Views.LayoutInflater.From(context).Inflate(Resource.Layout.rowCeatingDefectPopUp, null);
            popUpView.FindViewById<ImageView>(Resource.Id.ivImageCoatingDefectsInfo).SetImageResource(id);
            var displayMetrics = new DisplayMetrics();
            var window = new PopupWindow(popUpView, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, true);
            // PopupWindow is given a background drawable because, on older Android versions, a
            // popup without one ignores outside touches and would not close.
            window.SetBackgroundDrawable(new BitmapDrawable());
            window.Focusable = true;
            window.OutsideTouchable = true;
            Button btCloseCoatingDefect = popUpView.FindViewById<Button>(Resource.Id.btnCoatingDefectClose);
            ImageView imgViewCoatingDefects = popUpView.FindViewById<ImageView>(Resource.Id.imgViewCoatingDefects);
            imgViewCoatingDefects.Visibility = ViewStates.Visible;
            imgViewCoatingDefects.SetImageResource(id);
            btCloseCoatingDefect.Click += (a, b) => { window.Dismiss(); };
            window.ShowAtLocation(imageView, GravityFlags.Center, 0, 0);
        }

        /// <summary>
        /// Removes every selected finding from the record by its ID, marks the record as changed,
        /// clears the selection and rebuilds the rows. An ID with no match makes SingleOrDefault
        /// return null, and removing null leaves the collection unchanged.
        /// </summary>
        public override void DeleteRowData()
        {
            int i = 0;
            // This assumes selectedFoulings has already been created by a long click.
            while (i < selectedFoulings.Count)
            {
                var coatingToRemove = _mInspectionRecordBO.InspectionFindings.SingleOrDefault(coatingDefects => coatingDefects.InspectionFindingsID == selectedFoulings[i]);
                _mInspectionRecordBO.InspectionFindings.Remove(coatingToRemove);
                _mBaseController.UpdateHasChanged(true);

                i++;
            }
            selectedFoulings.Clear();
            isSelected = false;
            ReloadLayout();
        }

        /// <summary>
        /// Clears the selection and resets every row background without rebuilding the rows. The
        /// background is light gray on a NoSurvey record and the normal selector otherwise.
        /// </summary>
        public override void OnBackBtnClick()
        {
            if (selectedFoulings != null)
            { selectedFoulings.Clear(); }
            if (_mCoatigDefectsLayout != null)
            {

                for (int i = 0; i < _mCoatigDefectsLayout.ChildCount; i++)
                {
                    LinearLayout linearLayout = _mCoatigDefectsLayout.GetChildAt(i).FindViewById<LinearLayout>(Resource.Id.llFoulingContainer);
                    // The no-survey placeholder may lack llFoulingContainer, hence the null check.
                    if (linearLayout != null)
                    {
                        if (_mInspectionRecordBO.NoSurvey == true)
                        {
                            linearLayout.SetBackgroundResource(Resource.Color.lightgray);
                        }
                        else
                        {
                            linearLayout.SetBackgroundResource(Resource.Color.gray_white_selector);
                        }
                    }
                }
            }
            isSelected = false;
        }

        /// <summary>
        /// Only the add buttons are disabled here. Rows of a published record stay inert because
        /// AddDefectView skips their handlers.
        /// </summary>
        private void DisableAllFields()
        {
            _mBtnAddCommonDefects.Enabled = false;
            _mBtnAddUnCommonDefect.Enabled = false;
        }

        public override void OnScreenVisible()
        {

        }

        public override void DeletePhoto()
        {
        }

        /// <summary>
        /// Maps a finding's IndexValue to its position in the sorted list. For the no-defect entry,
        /// the id to pass is its type code, since that is what its IndexValue holds.
        /// </summary>
        internal int SortedIndex(int id)
        {
           return _mSortedFoulingConditions.IndexOf(_mSortedFoulingConditions.FirstOrDefault(x => x.IndexValue == id));
        }
    }
}
