/*
 * Feeds a spinner whose rows show a reference code's Value next to an image, taking the image for
 * each position from a separate list of drawable ids. Rows are reused through a ViewHolderSpinner
 * kept in the view's Tag. Building a drop-down row also hides the activity's soft keyboard and
 * sets a bordered background. A null code list reads as zero items.
 */
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AutoMapper;
using Sitemaster.Constants;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using SQLite;
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Sitemaster.Droid
{
    public class SpinnerAdapterAmbientCondition : BaseAdapter
    {
        /// <summary>
        /// Kept as the caller's list, not copied; index i must line up with imagesID[i].
        /// </summary>
        public List<SM_SYS_ReferenceCodes> sM_SYS_RefeerenceCodesNot;
        /// <summary>
        /// Drawable resource ids in the same order as the codes; it needs at least as many entries
        /// as there are codes.
        /// </summary>
        List<int> imagesID;
        private Activity _mactivity;
        /// <summary>
        /// Public and never read or written in this class; callers can use it to hold a selection.
        /// </summary>
        public int selectedPosition;
        private SpinnerAdapterAmbientCondition()
        {

        }
        public SpinnerAdapterAmbientCondition(List<SM_SYS_ReferenceCodes> sM_SYS_RefeerenceCodes,
            List<int> _imagesID, Activity activity)
        {
            sM_SYS_RefeerenceCodesNot = sM_SYS_RefeerenceCodes;
            imagesID = _imagesID;
            _mactivity = activity;
        }
        /// <summary>
        /// Returns 0 instead of failing when no code list was given.
        /// </summary>
        public override int Count
        {
            get
            {
                if (sM_SYS_RefeerenceCodesNot != null)
                {
                    return sM_SYS_RefeerenceCodesNot.Count;
                }
                return 0;
            }
        }
        /// <summary>
        /// Returns the code's Value text, not the code object.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return sM_SYS_RefeerenceCodesNot[position].Value;

        }
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Inflates and tags a row only when no recycled view is offered, then sets both the text
        /// and the image for the position on every call.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.ambinetconditions_dropdown, parent, false);
                TextView textValue = view.FindViewById<TextView>(Resource.Id.dropdowntextview);
                ImageView ambientImageview = view.FindViewById<ImageView>(Resource.Id.ambientImageview);
                view.Tag = new ViewHolderSpinner() { TextValue = textValue, imageView = ambientImageview };
            }
            ViewHolderSpinner mviewHolder = (ViewHolderSpinner)(view.Tag);
            mviewHolder.TextValue.Text = sM_SYS_RefeerenceCodesNot[position].Value;
            // The image comes from the parallel id list at the same position, for example codes
            // ["Dry", "Wet"] with ids [a, b] shows b beside "Wet".
            mviewHolder.imageView.SetImageResource(imagesID[position]);
            return view;
        }
        /// <summary>
        /// Builds the drop-down row through the base adapter, then closes the keyboard so the list
        /// is not covered.
        /// </summary>
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            View view = base.GetDropDownView(position, convertView, parent);
            // A focused view's window token is used when there is one; otherwise the window's root
            // view token.
            if (_mactivity != null && _mactivity.CurrentFocus != null)
            {
                InputMethodManager inputMethodManager = (InputMethodManager)_mactivity.GetSystemService(Context.InputMethodService);
                if (inputMethodManager != null)
                {
                    inputMethodManager.HideSoftInputFromWindow(_mactivity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
            }
            else
            {
                if (_mactivity != null)
                {
                    InputMethodManager inputMethodManager = (InputMethodManager)_mactivity.GetSystemService(Context.InputMethodService);
                    if (inputMethodManager != null)
                    {
                        inputMethodManager.HideSoftInputFromWindow(_mactivity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                }
            }
            view.SetBackgroundResource(Resource.Drawable.LLVSpinnerBorder);
            return view;
        }

    }
    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in View.Tag, which only holds Java
    /// objects.
    /// </summary>
    public class ViewHolderSpinner : Java.Lang.Object
    {
        public TextView TextValue { get; set; }

        public ImageView imageView { get; set; }

    }
}
