/*
 * Lists the inspection record's surface preparation methods, with one prebuilt RowReworkMESub row
 * per method, and runs a multi-select mode for removing them. A long press enters selection mode
 * when more than one method exists. After that, taps toggle rows by method Id, and every change
 * reports the new selection count to the host SequentialInspectionProcess. Taps refuse to select
 * the last unselected method. DeleteRowData and OnBackBtnClick both leave selection mode. Rows are
 * rebuilt whenever the list changes, so each row's handlers keep the right index.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Sitemaster.Controllers;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Droid.UI.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using Views = Android.Views;

namespace Sitemaster.Droid
{
    [Activity(Label = "RowReworkMEAdaptor")]
    public class RowReworkMEAdaptor : BaseAdapter
    {
        Activity _mActivity;
        List<BELRANIXSurfacePrepMethodBO> _mSurFacePrepMethodBO;
        List<RowBase> _mChildView;
        BaseController _mBaseController;
        /// <summary>
        /// Set by the owner and passed back unchanged in every DeletePhotoFromIR call.
        /// </summary>
        public RowReworkMethodsAndExtents rowReworkMethodsAndExtents;

        /// <summary>
        /// Null when the hosting activity is not a SequentialInspectionProcess; the selection
        /// handlers call it without a check.
        /// </summary>
        SequentialInspectionProcess sequentialInspection;
        /// <summary>
        /// Holds the Ids of the selected methods, not their positions; it is created on the first
        /// long press.
        /// </summary>
        List<long> selectedViewsIndex;
        bool isSelected;

        public RowReworkMEAdaptor(Activity _activity, BaseController baseController)
        {
            _mActivity = _activity;
            _mBaseController = baseController;
            // The changed flag is saved before the rows are built and restored afterwards, so
            // building rows leaves it as it was.
            var _isFilterApplied = _mBaseController.GetHasChangedFromBaseController();
            _mSurFacePrepMethodBO = baseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo;
            sequentialInspection = _activity as SequentialInspectionProcess;
            PrepareChildView();
            _mBaseController.UpdateHasChanged(_isFilterApplied);
        }
        /// <summary>
        /// Re-reads the method list from the controller and rebuilds every row, picking up a list
        /// object that has been replaced.
        /// </summary>
        public void UpdateDateModel()
        {
            _mSurFacePrepMethodBO = _mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo;
            _mChildView.Clear();
            PrepareChildView();
        }

        void PrepareChildView()
        {
            _mChildView = new List<RowBase>();

            for (int i = 0; i < _mSurFacePrepMethodBO.Count; i++)
            {
                _mChildView.Add(new RowReworkMESub(_mActivity, _mBaseController, _mSurFacePrepMethodBO[i]));
                // Handlers capture the position i, so rows must be rebuilt after any change to the
                // list for that index to point at the same method again.
                OnLongPressOfAmbientView(_mChildView[i].GetView(), i);
            }
        }

        public override int Count
        {
            get { return _mSurFacePrepMethodBO.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the position itself, boxed as a Java object; rows are not exposed through
            // GetItem.
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            var childRow = _mChildView[position];
            // Returns the prebuilt row view and ignores convertView, so each row keeps its own
            // view and handlers.
            convertView = childRow.GetView();
            return convertView;
        }

        /// <summary>
        /// Long press and click handling of a surface prep row
        /// </summary>
        /// <param name="selectedView">view</param>
        private void OnLongPressOfAmbientView(Views.View selectedView, int index)
        {
            selectedView.LongClick += (sender, e) =>
            {
                // A single method cannot enter selection mode; an error dialog is shown instead.
                if (_mSurFacePrepMethodBO.Count > 1)  //If more than one item , then long click works
                {
                    if (selectedViewsIndex == null)
                    {
                        selectedViewsIndex = new List<long>();
                    }
                    // Only the first long press selects a row; later long presses in selection
                    // mode do nothing, and taps take over.
                    if (!isSelected)
                    {
                        isSelected = true;
                        selectedView.SetBackgroundResource(Resource.Drawable.sm_orange);
                        selectedViewsIndex.Add(_mSurFacePrepMethodBO[index].Id);
                        sequentialInspection.DeletePhotoFromIR(rowReworkMethodsAndExtents, selectedViewsIndex.Count);
                    }
                }
                else
                {
                    DialogViews ErrorDialog = new DialogViews(_mActivity);
                    ErrorDialog.ShowError(_mActivity.GetString(Resource.String.atleastOneSPAC), false);
                }
            };

            selectedView.Click += (sender, e) =>
            {
                // In selection mode a tap toggles the row; outside it, a tap only dismisses the
                // keyboard.
                if (isSelected && (selectedViewsIndex.Count > 0))  //If more than one item selected, then on click on any view gets into the loop 
                {

                    // Deselecting is always allowed. Selecting a new row is allowed only while one
                    // method would stay unselected: with 3 methods and 2 selected, 2 + 1 <= 2
                    // fails and the error is shown.
                    if (selectedViewsIndex.Contains(_mSurFacePrepMethodBO[index].Id))
                    {
                        selectedView.SetBackgroundResource(Resource.Color.layout_customs);
                        selectedViewsIndex.Remove(_mSurFacePrepMethodBO[index].Id);
                        sequentialInspection.DeletePhotoFromIR(rowReworkMethodsAndExtents, selectedViewsIndex.Count);
                    }
                    else if (selectedViewsIndex.Count + 1 <= _mSurFacePrepMethodBO.Count - 1)
                    {
                        selectedView.SetBackgroundResource(Resource.Drawable.sm_orange);
                        selectedViewsIndex.Add(_mSurFacePrepMethodBO[index].Id);
                        sequentialInspection.DeletePhotoFromIR(rowReworkMethodsAndExtents, selectedViewsIndex.Count);
                    }
                    else
                    {
                        DialogViews ErrorDialog = new DialogViews(_mActivity);
                        ErrorDialog.ShowError(_mActivity.GetString(Resource.String.atleastOneSPAC), false);
                    }
                }
                else
                {
                    selectedView.ClearFocus();
                    // Hides the keyboard using the focused view's token, or the window root's
                    // token when nothing has focus.
                    if (_mActivity != null && _mActivity.CurrentFocus != null)
                    {
                        var im = (InputMethodManager)_mActivity.GetSystemService(Context.InputMethodService);
                        im.HideSoftInputFromWindow(_mActivity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                    else if (_mActivity != null)
                    {
                        var im = (InputMethodManager)_mActivity.GetSystemService(Context.InputMethodService);
                        im.HideSoftInputFromWindow(_mActivity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                }
                // Leaving selection mode once nothing is selected lets the next long press start
                // over.
                if (selectedViewsIndex == null || selectedViewsIndex.Count == 0)
                {
                    isSelected = false;
                }
            };
        }

        /// <summary>
        /// Delete row data
        /// </summary>
        public void DeleteRowData()
        {
            // Removal is by Id, and an Id no longer in the list gives null, which List.Remove just
            // ignores. This list is the record's own SurfacePrepMethodsInfo object, so removed
            // methods leave the inspection record too.
            for (int i = 0; i < selectedViewsIndex.Count; i++)
            {
                var surface = _mSurFacePrepMethodBO.Where(surface => surface.Id == selectedViewsIndex[i]).FirstOrDefault();
                _mSurFacePrepMethodBO.Remove(surface);
                // Only a FinalInspectionController is marked as changed; other controllers are
                // left as they are.
                var controller = _mBaseController as FinalInspectionController;
                if(controller != null)
                {
                    controller.hasChanged = true;
                }
            }
            // Rows are rebuilt after removal so that the captured indices match the shortened
            // list.
            _mChildView.Clear();
            selectedViewsIndex.Clear();
            isSelected = false;
            PrepareChildView();
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Custom Row back button click
        /// </summary>
        public void OnBackBtnClick()
        {
            // Clears the selection and resets isSelected, so the next long press starts a new
            // selection.
            selectedViewsIndex.Clear();
            isSelected = false;
            // Resets every row to the normal background, since selection highlights are set on the
            // row views themselves.
            if (_mChildView != null)
            {
                foreach (var child in _mChildView)
                {
                    var selectedView = child.GetView();
                    selectedView.SetBackgroundResource(Resource.Color.layout_customs);
                }
            }

            NotifyDataSetChanged();
        }
    }
}
