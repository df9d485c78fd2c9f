using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models;
using System.Collections.Generic;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Spinner adapter showing tank names. It keeps the caller's list, so changes to that list
    /// appear after NotifyDataSetChanged.
    /// </summary>
    public class SpinnerTankHoldAdapter : BaseAdapter
    {
        #region Private Variables

        private List<TankMapHLVBO> _tankMapHLVBOs;
        public int selectedPosition;
        private Activity _mActivity;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SpinnerTankHoldAdapter"/> class.
        /// </summary>
        /// <param name="_tankMapHLV">The tank map entries.</param>
        public SpinnerTankHoldAdapter(List<TankMapHLVBO> _tankMapHLV, Activity activity)
        {
            _tankMapHLVBOs = _tankMapHLV;
            _mActivity = activity;
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public override int Count
        {
            get
            {
                if (_tankMapHLVBOs != null)
                {
                    return _tankMapHLVBOs.Count;
                }
                return 0;

            }
        }
        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns></returns>
        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the tank name. The position must be below Count.
            return _tankMapHLVBOs[position].TankName;
        }
        /// <summary>
        /// Gets the item identifier.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns></returns>
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="convertView">The convert view.</param>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (view == null)
            {
                // Inflates only when no recycled view is passed in; a reused view keeps its
                // ViewHolder in Tag.
                view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.spinner_drop_down, parent, false);
                var textView = view.FindViewById<TextView>(Resource.Id.txtSpinnerText);
                view.Tag = new ViewHolder { TextValue = textView };
            }
            ((ViewHolder)view.Tag).TextValue.Text = _tankMapHLVBOs[position].TankName;
            return view;
        }

        /// <summary>
        /// Gets the drop down view.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="convertView">The convert view.</param>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        public override View? GetDropDownView(int position, View? convertView, ViewGroup? parent)
        {
            // Hides the soft keyboard every time a drop-down row is built, so the keyboard does
            // not cover the open list.
            View? view = base.GetDropDownView(position, convertView, parent);
            // The focused view's window token is preferred. Without a focused view, the token of
            // the decor root view is used instead.
            if (_mActivity != null && _mActivity.CurrentFocus != null)
            {
                var inputMethodManager = _mActivity.GetSystemService(Context.InputMethodService) as InputMethodManager;
                if (inputMethodManager != null)
                {
                    inputMethodManager.HideSoftInputFromWindow(_mActivity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                    return view;
                }
            }
            else if (_mActivity != null)
            {
                var inputMethodManager = _mActivity.GetSystemService(Context.InputMethodService) as InputMethodManager;
                if (inputMethodManager != null)
                {
                    // Any link in the Window to RootView chain may be null; a null token is then
                    // passed on.
                    inputMethodManager.HideSoftInputFromWindow(_mActivity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                }
            }
            return view;
        }
    }
}
