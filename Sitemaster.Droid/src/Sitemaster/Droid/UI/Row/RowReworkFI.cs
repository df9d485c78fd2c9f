/*
 * Shows one editable rework description for the controller's inspection record and keeps it in
 * step with sM_IR_InspectionRecords.ReworkDescription. OnCreateView inflates the layout and hooks
 * the text listener. OnResume loads the stored description and arms the listener, and OnPause
 * disarms it, so edits are copied into the record only between resume and pause. Both setup steps
 * read the controller's has-changed flag first and write it back at the end.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AutoMapper;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.Controllers.Sync;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Android.Text;
using static Android.Resource;
using Sitemaster.Droid.Utils;


namespace Sitemaster.Droid.UI.Row
{
    [Activity(Label = "RowReworkFI")]
    public class RowReworkFI : BaseRow
    {
        private Activity _mActivity;
        private BaseController _mBaseController;
        private View _mRowReworkView;
        private EditText _mEdtRework;

        private RelativeLayout _mRowReworkLayout;

        /// <summary>
        /// Gate for _mEdtRework_TextChanged, true from OnResume until OnPause; while it is false,
        /// text changes are not copied into the record.
        /// </summary>
        private bool isResumeCalled;

        public RowReworkFI()
        {

        }
        /// <summary>
        /// The activity and controller stored here are both used by OnCreateView and OnResume, so
        /// they must be set before either runs.
        /// </summary>
        public RowReworkFI(Activity _activity, BaseController _baseController)
        {
            _mActivity = _activity;
            _mBaseController = _baseController;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The flag is saved here and restored at the end, so building the view does not leave
            // the record marked as edited.
            var hasChanged = _mBaseController.GetHasChangedFromBaseController();
            // Inflates from _mActivity with no parent, not from the inflater and container passed
            // in.
            _mRowReworkView = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.RowReworkFI, null);

            _mEdtRework = _mRowReworkView.FindViewById<EditText>(Resource.Id.edtReworkExtFI);
            _mRowReworkLayout = _mRowReworkView.FindViewById<RelativeLayout>(Resource.Id.layoutReworkFI);

            _mEdtRework.TextChanged += _mEdtRework_TextChanged;
            _mBaseController.UpdateHasChanged(hasChanged);
            CurrentView = _mRowReworkView;
            return _mRowReworkView;

        }

        public override void OnResume()
        {
            var hasChanged = _mBaseController.GetHasChangedFromBaseController();
            base.OnResume();
            isResumeCalled = true;
            // Tapping the row background clears focus from the description field and hides the
            // soft keyboard, using the focused view's window token when there is one and the decor
            // root view's token otherwise.
            _mRowReworkLayout.Click += (sender, e) =>
            {

                _mEdtRework.ClearFocus();
                if (_mActivity != null && _mActivity.CurrentFocus != null)
                {
                    InputMethodManager inputMethodManager = (InputMethodManager)_mActivity.GetSystemService(Android.Content.Context.InputMethodService);
                    if (inputMethodManager != null)
                    {
                        inputMethodManager.HideSoftInputFromWindow(_mActivity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                }
                else
                {
                    if (_mActivity != null)
                    {
                        InputMethodManager inputMethodManager = (InputMethodManager)_mActivity.GetSystemService(Android.Content.Context.InputMethodService);
                        if (inputMethodManager != null)
                        {
                            inputMethodManager.HideSoftInputFromWindow(_mActivity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                        }
                    }
                }
            };
            // The text is loaded after isResumeCalled is set, so the TextChanged it fires writes
            // the same value back to the record; the saved flag is then put back.
            SetReworkDescriptionData();
            _mBaseController.UpdateHasChanged(hasChanged);

        }

        private void SetReworkDescriptionData()
        {
            if (_mBaseController.sM_IR_InspectionRecords.ReworkDescription != null)
            {
                _mEdtRework.Text = _mBaseController.sM_IR_InspectionRecords.ReworkDescription;
            }
            else
            {
                _mEdtRework.Text = "";
            }
        }

        private void _mEdtRework_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (isResumeCalled)
            {
                // Empty text is stored as null, which matches SetReworkDescriptionData showing a
                // null description as an empty field.
                if (_mEdtRework.Text.Length > 0)
                    _mBaseController.sM_IR_InspectionRecords.ReworkDescription = _mEdtRework.Text;
                else
                    _mBaseController.sM_IR_InspectionRecords.ReworkDescription = null;
            }

        }

        public override void OnPause()
        {
            base.OnPause();
            // Clearing the gate after the base call stops text changes made while paused from
            // reaching the record.
            isResumeCalled = false;
        }

        public override void DeletePhoto()
        {

        }

        public override void DeleteRowData()
        {

        }

        public override View GetView()
        {
            return _mRowReworkView;
        }

        public override void OnBackBtnClick()
        {
        }

        public override void OnScreenVisible()
        {

        }
    }
}
