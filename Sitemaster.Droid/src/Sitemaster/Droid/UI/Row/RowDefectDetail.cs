/*
 * Lets the inspector say whether coating defects were rectified and, if not, pick which recorded
 * defect applies, writing the answer straight into the controller's inspection record. The
 * constructor builds the spinner list with a "Select" placeholder at position 0. OnCreateView
 * finds the views, attaches the adapter and click handlers, and may preset the unrectified choice
 * for a new record. OnResume then copies the record's values back onto the radio buttons and the
 * spinner. DefectsObservedRemoved is true when the unrectified button is checked.
 * DefectsRemovedReason holds the chosen defect's ReferenceCodeId, or null for the placeholder.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Sitemaster.Controllers;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.UI.Row
{
    
    public class RowDefectDetail : BaseRow 
    {
        #region Object References

        Activity _mActivity = null;
        SequentialInspectionProcess sequentialInspectionProcess;
        BaseController _mBaseController = null;

        #endregion

        #region Variables

        View _mDefectDetailView;
        RadioButton _mRectifiedBtn;
        RadioButton _mUnRectifiedBtn;
        Spinner _mDefectDetailSpinner;
        LinearLayout _mSpinnerLayout;
        SpinnerAdapterNotObserved defectRecordedSpinner;
        List<SM_SYS_ReferenceCodes> _mRecordedDefects;
        InspectionRecordBO sM_IR_InspectionRecords;
        bool isResumeCalled = false;

        #endregion

        #region Constructors

        public RowDefectDetail() { }

        public RowDefectDetail(Activity activity, BaseController baseController)
        {
            _mActivity = activity;

            sequentialInspectionProcess = _mActivity as SequentialInspectionProcess;
            _mBaseController = baseController;
            sM_IR_InspectionRecords = _mBaseController.sM_IR_InspectionRecords;

            _mRecordedDefects = _mBaseController.GetDefectRecorded();
            // Position 0 is the placeholder, so list indexes line up with spinner positions. The
            // ItemSelected handler recognises this entry by its "Select" text.
            _mRecordedDefects.Insert(0, new SM_SYS_ReferenceCodes { Value = "Select" });
            defectRecordedSpinner = new SpinnerAdapterNotObserved(_mRecordedDefects);
           
        }

        #endregion

        #region Methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _mDefectDetailView = _mActivity.LayoutInflater.Inflate(
                Resource.Layout.DefectDetail,
                null);

            // Taken again from the controller here, so the handlers below write to the record the
            // controller holds now rather than the one seen in the constructor.
            sM_IR_InspectionRecords = _mBaseController.sM_IR_InspectionRecords;

            FindViews();
            DisplayUnrectifiedDefect();
            UnrectifiedCheckChange();
            SetDefaultRadioCheckOnCreate();
            CurrentView = _mDefectDetailView;

            return _mDefectDetailView;
        }

        /// <summary>
        /// Presets the unrectified choice only for a record not yet saved (ID 0) that has coating
        /// defects and no answer yet. Setting DefectsObservedRemoved to true here means the
        /// OnResume that follows keeps that choice.
        /// </summary>
        void SetDefaultRadioCheckOnCreate()
        {
            if (sM_IR_InspectionRecords.IsCoatingDefectsExist && sM_IR_InspectionRecords.InspectionRecordsID == 0)
            {
                if (sM_IR_InspectionRecords.DefectsObservedRemoved == null)
                {
                    OnUnRectifiedChecked();
                }
            }
        }


        public override void OnResume()
        {
            base.OnResume();
            isResumeCalled = true;
            SetData();
        }

        void SetData()
        {
            // A null DefectsObservedRemoved counts as false: the rectified button is checked, the
            // spinner is hidden and false is written back. After this step the flag is never null.
            if (sM_IR_InspectionRecords.DefectsObservedRemoved.GetValueOrDefault() == true)
            {
                _mRectifiedBtn.Checked = false;
                _mUnRectifiedBtn.Checked = true;
                _mSpinnerLayout.Visibility = ViewStates.Visible;
                sM_IR_InspectionRecords.DefectsObservedRemoved = true;
            }
            else
            {
                _mRectifiedBtn.Checked = true;
                _mUnRectifiedBtn.Checked = false;
                _mSpinnerLayout.Visibility = ViewStates.Gone;
                sM_IR_InspectionRecords.DefectsObservedRemoved = false;
            }
            if (_mRecordedDefects != null && sM_IR_InspectionRecords.DefectsRemovedReason != null)
            {
                // Finds the spinner position whose ReferenceCodeId equals the saved reason. For
                // the list [Select, A id 5, B id 9] and reason 9 it selects position 2. With no
                // match the selection stays as it was. The loop does not stop at a match, so a
                // later equal id would win.
                for (int i = 0; i < _mRecordedDefects.Count; i++)
                {
                    long _mReferenceCodeID = _mRecordedDefects[i].ReferenceCodeId;
                    if (_mReferenceCodeID == sM_IR_InspectionRecords.DefectsRemovedReason.GetValueOrDefault())
                    {
                        _mDefectDetailSpinner.SetSelection(i);
                        continue;
                    }
                }
            }
            else
            {
                _mDefectDetailSpinner.SetSelection(0);
            }
        }

        void FindViews()
        {
            _mRectifiedBtn = _mDefectDetailView.FindViewById<RadioButton>(Resource.Id.RectifiedRadioBtn);
            _mUnRectifiedBtn = _mDefectDetailView.FindViewById<RadioButton>(Resource.Id.UnRectifiedRadioBtn);
            _mDefectDetailSpinner = _mDefectDetailView.FindViewById<Spinner>(Resource.Id.DefectDetailSpinner);
            _mSpinnerLayout = _mDefectDetailView.FindViewById<LinearLayout>(Resource.Id.SpinnerLayout2);
        }

        void DisplayUnrectifiedDefect()
        {
            _mDefectDetailSpinner.Adapter = defectRecordedSpinner;
            _mDefectDetailSpinner.ItemSelected += DefectDetailSpinner_ItemSelected;
        }

        void UnrectifiedCheckChange()
        {
            _mRectifiedBtn.Click += delegate
            {
                // Choosing rectified hides the spinner and moves it back to the placeholder. When
                // that changes the selection, the ItemSelected handler clears
                // DefectsRemovedReason.
                if (_mRectifiedBtn.Checked)
                {
                    _mRectifiedBtn.Checked = true;
                    _mUnRectifiedBtn.Checked = false;
                    sM_IR_InspectionRecords.DefectsObservedRemoved = false;
                    _mSpinnerLayout.Visibility = ViewStates.Gone;
                    _mDefectDetailSpinner.SetSelection(0);
                }
            };

            _mUnRectifiedBtn.Click += delegate
            {
                if (_mUnRectifiedBtn.Checked)
                {   
                    OnUnRectifiedChecked();
                }
            };
        }

        void OnUnRectifiedChecked()
        {
            _mUnRectifiedBtn.Checked = true;
            _mRectifiedBtn.Checked = false;
            sM_IR_InspectionRecords.DefectsObservedRemoved = true;
            _mSpinnerLayout.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Keeps DefectsRemovedReason in step with the spinner. The placeholder, found by its
        /// "Select" text, stores null, and any other entry stores its ReferenceCodeId.
        /// </summary>
        void DefectDetailSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (_mRecordedDefects[e.Position].Value == "Select")
            {
                _mDefectDetailSpinner.SetSelection(e.Position);
                sM_IR_InspectionRecords.DefectsRemovedReason = null;
            }
            else
            {
                sM_IR_InspectionRecords.DefectsRemovedReason = _mRecordedDefects[e.Position].ReferenceCodeId;
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            isResumeCalled = false;
        }

        public override void OnScreenVisible()
        {
        }

        public override void DeletePhoto()
        {
        }
        public override void DeleteRowData()
        {
        }

        /// <summary>
        /// Returns null; the inflated view is exposed through CurrentView, set in OnCreateView,
        /// instead.
        /// </summary>
        public override View GetView()
        {
            return null;
        }

        public override void OnBackBtnClick()
        {

        }
        #endregion
    }
}
