/*
 * Feeds a spinner with the Value text of a list of reference codes, reusing each row's text view
 * through a holder kept in the view's Tag. When the drop-down list is built for a position, it
 * hides the soft keyboard of the given activity and gives the row a bordered background. Positions
 * map directly to list indexes and item ids.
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
    public class SpinerAdapterAverageTemp : BaseAdapter
    {
        /// <summary>
        /// The caller's list is kept as given; Count and every lookup read it directly, so a null
        /// list fails on Count.
        /// </summary>
        private List<SM_SYS_ReferenceCodes> sM_SYS_References;
        private Activity _activity;

        public SpinerAdapterAverageTemp(List<SM_SYS_ReferenceCodes> sM_SYS_RefeerenceCodes, Activity activity)
        {
            sM_SYS_References = sM_SYS_RefeerenceCodes;
            _activity = activity;
        }
        public override int Count
        {
            get { return sM_SYS_References.Count; }
        }
        /// <summary>
        /// Returns the code's Value text, not the code object.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return sM_SYS_References[position].Value;

        }
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Inflates and tags a row only when no recycled view is offered; a recycled view is
        /// assumed to carry the holder set here.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.activity_avgtemp_dropdown_list, parent, false);
                TextView textValue = view.FindViewById<TextView>(Resource.Id.dropdowntextview);
                view.Tag = new ViewHolder() { TextValue = textValue }; ;
            }
            (view.Tag as ViewHolder).TextValue.Text = sM_SYS_References[position].Value;

            return view;
        }
        /// <summary>
        /// Builds the drop-down row through the base adapter, then closes the keyboard so it does
        /// not cover the opened list.
        /// </summary>
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            View view = base.GetDropDownView(position, convertView, parent);
            // With a focused view the keyboard is hidden using that view's window token; otherwise
            // the window's root view token is used.
            if (_activity != null && _activity.CurrentFocus != null)
            {
                InputMethodManager inputMethodManager = (InputMethodManager)_activity.GetSystemService(Context.InputMethodService);
                if (inputMethodManager != null)
                {
                    inputMethodManager.HideSoftInputFromWindow(_activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
            }
            else
            {
                if (_activity != null)
                {
                    InputMethodManager inputMethodManager = (InputMethodManager)_activity.GetSystemService(Context.InputMethodService);
                    if (inputMethodManager != null)
                    {
                        // The null-conditional chain hands a null token to the call when the
                        // window or its views are missing.
                        inputMethodManager.HideSoftInputFromWindow(_activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                }
            }

            // Applied to every drop-down row, new or recycled.
            view.SetBackgroundResource(Resource.Drawable.LLVSpinnerBorder);
            return view;
        }
    }
}
