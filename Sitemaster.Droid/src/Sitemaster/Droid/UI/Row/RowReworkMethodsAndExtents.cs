/*
 * Shows the record's surface preparation method entries as a stack of RowReworkMESub sub-rows,
 * lets the user append entries (hull, tank and other-position inspections only) and pick entries
 * for deletion. OnResume makes sure the list on the controller's inspection record holds at least
 * one entry and then rebuilds every sub-row from it. A long press starts selection mode, later
 * taps add or remove entries, and each change reports the selected count to the owning
 * SequentialInspectionProcess. DeleteRowData removes the selected entries by Id and rebuilds.
 * OnBackBtnClick leaves selection mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Core.Widget;
using Sitemaster.Controllers;
using Sitemaster.Controllers.Sync;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.UI.Row
{
    [Activity(Label = "RowReworkMethodsAndExtents")]
    public class RowReworkMethodsAndExtents : BaseRow
    {
        /// <summary>
        /// Kept from the constructor; it is used for inflating views, showing dialogs and reaching
        /// the input method service.
        /// </summary>
        Activity _mActivity;
        BaseController _mBaseController;
        View _mReworkMethodAndExtentView;
        /// <summary>
        /// Container that holds one sub-row view per entry in SurfacePrepMethodsInfo, in list
        /// order.
        /// </summary>
        LinearLayout _mLVReworkExtent;
        Button btnAddSurfacePreparation;
        /// <summary>
        /// Parallel to the container: position i holds the sub-row for SurfacePrepMethodsInfo[i].
        /// AddViewToPage depends on this.
        /// </summary>
        List<RowBase> _mChildView;
        /// <summary>
        /// True while selection mode is on. Taps then toggle selection instead of hiding the
        /// keyboard.
        /// </summary>
        bool isSelected;
        /// <summary>
        /// Holds the Ids of the selected entries, not their positions. It stays null until the
        /// first long press.
        /// </summary>
        List<long> selectedViewsIndex;
        public RowReworkMethodsAndExtents rowReworkMethodsAndExtents;
        private LinearLayout _parentLayout;
        private NestedScrollView _nestedScrollView;

        public RowReworkMethodsAndExtents()
        {

        }

        public RowReworkMethodsAndExtents(Activity _activity, BaseController _baseController)
        {
            this._mActivity = _activity;
            this._mBaseController = _baseController;
            // The cast yields null if the activity is not a SequentialInspectionProcess, and
            // OnCreateView and the selection handlers use the result without checking.
            sequentialInspection = _mActivity as SequentialInspectionProcess;
            _mChildView = new List<RowBase>();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // The changed flag is read first and written back at the end, so inflating and wiring
            // the row does not leave the record marked as edited.
            bool isEdit = _mBaseController.GetHasChangedFromBaseController();

            _mReworkMethodAndExtentView = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.RowReworkMethodsAndSurfacePrep, null);
            _parentLayout = _mReworkMethodAndExtentView.FindViewById<LinearLayout>(Resource.Id.ParentLayout);

            _mLVReworkExtent = _mReworkMethodAndExtentView.FindViewById<LinearLayout>(Resource.Id.LlReworkExtent);
            btnAddSurfacePreparation = _mReworkMethodAndExtentView.FindViewById<Button>(Resource.Id.btnAddSurfacePreparation);

            //For Fwd/Aft-Tank-Exterior Hull 
            if (sequentialInspection.isHull || sequentialInspection.isTank || sequentialInspection.isOtherPosition)
            {
                btnAddSurfacePreparation.Visibility = ViewStates.Visible;
                btnAddSurfacePreparation.Click += TxtAddSurfacePreparation_Click;
            }
            else
            {
                btnAddSurfacePreparation.Visibility = ViewStates.Gone;
            }

            _mBaseController.UpdateHasChanged(isEdit);
            CurrentView = _mReworkMethodAndExtentView;
            return _mReworkMethodAndExtentView;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Same save-and-restore of the changed flag as OnCreateView, so the default entry
            // added below does not count as a user edit.
            bool isEdit = _mBaseController.GetHasChangedFromBaseController();

            if (_mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo == null)
            {
                _mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo = new List<BELRANIXSurfacePrepMethodBO>();
            }

            // At least one entry is kept, so there is always one sub-row to fill in.
            if (_mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo.Count == 0)
            {
                _mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo.Add(new BELRANIXSurfacePrepMethodBO());
            }
            DisplayAllMEView();
            _mBaseController.UpdateHasChanged(isEdit);
        }
        /// <summary>
        /// Rebuilds from scratch: the container and the child list are emptied together, so the
        /// index handed to AddViewToPage always matches the new child's position.
        /// </summary>
        private void DisplayAllMEView()
        {

            _mLVReworkExtent.RemoveAllViews();
            _mChildView.Clear();
            for (int i = 0; i < _mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo.Count; i++)
            {
                AddViewToPage(i);
            }
        }

        /// <summary>
        /// Call only when _mChildView.Count equals i, because _mChildView[i] must be the sub-row
        /// just added. Both callers keep to this.
        /// </summary>
        private void AddViewToPage(int i)
        {
            _mChildView.Add(new RowReworkMESub(_mActivity, _mBaseController, _mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo[i]));
            var selectedView = _mChildView[i].GetView();
            // The handlers capture this index. That index stays valid only because every deletion
            // rebuilds all views through DisplayAllMEView.
            OnLongPressOfAmbientView(selectedView, i);
            _mLVReworkExtent.AddView(selectedView);
            var anim = new Android.Views.Animations.AlphaAnimation(0.0f, 1.0f);
            anim.Duration = 800; //0.8 second
            selectedView.StartAnimation(anim);


        }
        public override View GetView()
        {
            return _mReworkMethodAndExtentView;
        }

        private void OnLongPressOfAmbientView(View selectedView, int index)
        {
            // A long press starts selection mode only when more than one entry exists, so the last
            // remaining entry can never be chosen for deletion. A long press while already in
            // selection mode does nothing.
            selectedView.LongClick += (sender, e) =>
            {
                if (_mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo.Count > 1)
                {
                    if (selectedViewsIndex == null)
                    {
                        selectedViewsIndex = new List<long>();
                    }

                    if (isSelected == false)
                    {
                        isSelected = true;
                        selectedView.SetBackgroundResource(Resource.Drawable.photo_border_red);
                        selectedViewsIndex.Add(_mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo[index].Id);

                        // Reports the new selection count to the activity. The same call follows
                        // every later toggle.
                        sequentialInspection.DeletePhotoFromIR(this, selectedViewsIndex.Count);
                    }
                }
                else
                {
                    DialogViews dialogView = new DialogViews(_mActivity);
                    dialogView.ShowError(_mActivity.GetString(Resource.String.pleaseSelectAtleastOneRecord), false);
                }



            };



            selectedView.Click += (sender, e) =>
            {
                // Deselecting is always allowed. Selecting more is allowed only while at least one
                // entry stays unselected. Example: with 3 entries and 1 selected, 1+1 <= 2 passes;
                // with 2 selected, 3 <= 2 fails and the error dialog is shown.
                if (isSelected && selectedViewsIndex.Count > 0)
                {
                    if (selectedViewsIndex.Contains(_mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo[index].Id))
                    {
                        selectedView.SetBackgroundResource(Resource.Color.photo_border);
                        selectedViewsIndex.Remove(_mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo[index].Id);
                        sequentialInspection.DeletePhotoFromIR(this, selectedViewsIndex.Count);
                    }
                    else if ((selectedViewsIndex.Count + 1) <= (_mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo.Count - 1))
                    {
                        selectedView.SetBackgroundResource(Resource.Drawable.photo_border_red);
                        selectedViewsIndex.Add(_mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo[index].Id);
                        sequentialInspection.DeletePhotoFromIR(this, selectedViewsIndex.Count);
                    }
                    else
                    {
                        DialogViews dialogView = new DialogViews(_mActivity);
                        dialogView.ShowError(_mActivity.GetString(Resource.String.pleaseSelectAtleastOneRecord), false);
                    }
                }
                else
                {
                    // Outside selection mode a tap only dismisses the soft keyboard. It uses the
                    // focused view's window token when there is one, otherwise the token of the
                    // window's root view.
                    selectedView.ClearFocus();
                    if (_mActivity != null && _mActivity.CurrentFocus != null)
                    {
                        var inputMethodManager = _mActivity.GetSystemService(Context.InputMethodService) as InputMethodManager;
                        if (inputMethodManager != null)
                        {
                            inputMethodManager?.HideSoftInputFromWindow(_mActivity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                        }
                    }
                    else if (_mActivity != null)
                    {
                        var inputMethodManager = _mActivity.GetSystemService(Context.InputMethodService) as InputMethodManager;
                        if (inputMethodManager != null)
                        {
                            inputMethodManager?.HideSoftInputFromWindow(_mActivity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                        }
                    }

                }
                // Leaves selection mode once the last selected entry has been removed.
                if ((selectedViewsIndex == null) || (selectedViewsIndex.Count == 0))
                {
                    isSelected = false;
                }
            };
        }

        void TxtAddSurfacePreparation_Click(object sender, EventArgs e)
        {
            // The button is disabled while the entry and its view are added, so repeated taps
            // cannot fire this handler again partway through.
            btnAddSurfacePreparation.Clickable = false;

            AddSurfaceBO();
            var index = _mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo.Count;
            // The new entry is last in the list, so its index is Count - 1, and that equals
            // _mChildView.Count, as AddViewToPage requires.
            AddViewToPage(index - 1);

            // Asks the parent to bring the add button into view, just below the new sub-row.
            _parentLayout.RequestChildFocus(btnAddSurfacePreparation, btnAddSurfacePreparation);
            btnAddSurfacePreparation.Clickable = true;
        }

        private void AddSurfaceBO()
        {
            // Ids from Random.Next are non-negative ints. Selection and deletion find entries by
            // this Id.
            long Counter = new Random().Next();
            _mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo.Add(new BELRANIXSurfacePrepMethodBO { Id = Counter });
            FinalInspectionController instance = _mBaseController as FinalInspectionController;
            if (instance != null)
            {
                instance.hasChanged = true;
            }
        }

        /// <summary>
        /// Removes the first entry that matches each selected Id, clears selection mode, and
        /// rebuilds the sub-rows so the captured indices match the shortened list.
        /// </summary>
        public override void DeleteRowData()
        {
            for (int i = 0; i < selectedViewsIndex.Count; i++)
            {
                var info = _mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo.Where(surface => surface.Id == selectedViewsIndex[i]).FirstOrDefault();
                _mBaseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo.Remove(info);
            }
            _mChildView.Clear();
            selectedViewsIndex.Clear();
            isSelected = false;
            DisplayAllMEView();

            FinalInspectionController instance = _mBaseController as FinalInspectionController;
            if (instance != null)
            {
                instance.hasChanged = true;
            }
        }

        /// <summary>
        /// Leaves selection mode without deleting anything and resets every sub-row's border to the
        /// normal colour.
        /// </summary>
        public override void OnBackBtnClick()
        {
            selectedViewsIndex.Clear();
            foreach (var item in _mChildView)
            {
                var view = item.GetView();
                view.SetBackgroundResource(Resource.Color.photo_border);

            }
            isSelected = false;
        }

        public override void OnScreenVisible()
        {

        }

        public override void DeletePhoto()
        {
        }
    }
}
