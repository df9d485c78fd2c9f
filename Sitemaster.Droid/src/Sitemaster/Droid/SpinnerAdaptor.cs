/*
 * Feeds a filterable spinner with the Value text of reference codes held in its own list, which
 * starts as a copy of the constructor's list. UpdateReferneceData swaps the list contents and
 * stores a search text; running the Filter then narrows the current list to values containing that
 * text and refreshes the spinner. The filter reads the stored text, not the constraint passed to
 * it, so UpdateReferneceData must be called before filtering for the text to apply. Building a
 * drop-down row also hides the activity's soft keyboard.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Sitemaster.Constants;
using Sitemaster.Models;
using static Android.Widget.Filter;

namespace Sitemaster.Droid
{
    public class SpinnerAdaptor : BaseAdapter, IFilterable
    {
        /// <summary>
        /// Owned by the adapter; replaced by the filtered list after each filter run, so the next
        /// filter starts from the narrowed list.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> _mSM_SYS_RefeerenceCodes;
        private CustomFilter _mCustomFilter;
        private Android.App.Activity _mActivity;
        public int selectedPosition;
        /// <summary>
        /// Search text stored by UpdateReferneceData and read by the filter when it publishes.
        /// </summary>
        private string _mTextData;
        /// <summary>
        /// Exposes the single CustomFilter created in the constructor.
        /// </summary>
        Filter IFilterable.Filter
        {
            get { return _mCustomFilter; }
        }
        SpinnerAdaptor()
        {

        }
        /// <summary>
        /// The codes are copied into a new list, so later changes to the caller's list do not show
        /// up here.
        /// </summary>
        public SpinnerAdaptor(List<SM_SYS_ReferenceCodes> sM_SYS_RefeerenceCodes,
           Android.App.Activity activity)
        {
            _mSM_SYS_RefeerenceCodes = new List<SM_SYS_ReferenceCodes>();
            _mSM_SYS_RefeerenceCodes.AddRange(sM_SYS_RefeerenceCodes);
            _mCustomFilter = new CustomFilter(this);
            this._mActivity = activity;
        }
        /// <summary>
        /// Clears and refills the current list in place, which after a filter run is the filtered
        /// list, and stores the text the next filter run will use; it does not refresh the spinner
        /// itself.
        /// </summary>
        public void UpdateReferneceData(List<SM_SYS_ReferenceCodes> sM_SYS_RefeerenceCodes, string textData)
        {
            _mTextData = textData;
            _mSM_SYS_RefeerenceCodes.Clear();
            _mSM_SYS_RefeerenceCodes.AddRange(sM_SYS_RefeerenceCodes);
        }
        /// <summary>
        /// Returns 0 when no list is set.
        /// </summary>
        public override int Count
        {
            get
            {
                if (_mSM_SYS_RefeerenceCodes != null)
                {
                    return _mSM_SYS_RefeerenceCodes.Count;
                }
                return 0;
            }
        }
        public override Java.Lang.Object GetItem(int position)
        {
            return _mSM_SYS_RefeerenceCodes[position].Value;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Inflates and tags a row only when no recycled view is offered, then writes the Value for
        /// the position.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.notobservedreason_dropdownitems, parent, false);
                TextView textValue = view.FindViewById<TextView>(Resource.Id.dropdowntextview);
                view.Tag = new ViewHolder() { TextValue = textValue };
            }
            (view.Tag as ViewHolder).TextValue.Text = _mSM_SYS_RefeerenceCodes[position].Value;
            return view;
        }
        /// <summary>
        /// Builds the drop-down row through the base adapter, then closes the keyboard using the
        /// focused view's token or, without focus, the window's root view token.
        /// </summary>
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            View view = base.GetDropDownView(position, convertView, parent);
            if (_mActivity != null && _mActivity.CurrentFocus != null)
            {
                InputMethodManager inputMethodManager = (InputMethodManager)_mActivity.GetSystemService(Context.InputMethodService);
                if (inputMethodManager != null)
                {
                    inputMethodManager.HideSoftInputFromWindow(_mActivity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
            }
            else
            {
                if (_mActivity != null)
                {
                    InputMethodManager inputMethodManager = (InputMethodManager)_mActivity.GetSystemService(Context.InputMethodService);
                    if (inputMethodManager != null)
                    {
                        inputMethodManager.HideSoftInputFromWindow(_mActivity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                }
            }
            return view;
        }
        /// <summary>
        /// Does its work on the publish step, which Android runs on the UI thread, so the list swap
        /// and refresh happen there.
        /// </summary>
        class CustomFilter : Filter
        {
            private SpinnerAdaptor _mSpinnerAdaptor;
            public CustomFilter(SpinnerAdaptor adaptor)
            {
                _mSpinnerAdaptor = adaptor;
            }
            /// <summary>
            /// Returns empty results; the actual narrowing is left to PublishResults.
            /// </summary>
            protected override FilterResults PerformFiltering(ICharSequence constraint)
            {
                FilterResults results = new FilterResults();
                return results;
            }
            /// <summary>
            /// Ignores the constraint and results, filters by the stored text, installs the result
            /// as the adapter's list and redraws the spinner.
            /// </summary>
            protected override void PublishResults(ICharSequence constraint, FilterResults results)
            {
                List<SM_SYS_ReferenceCodes> filteredList = FilterList(_mSpinnerAdaptor._mTextData);
                _mSpinnerAdaptor._mSM_SYS_RefeerenceCodes = filteredList;
                _mSpinnerAdaptor.NotifyDataSetChanged();
            }

            /// <summary>
            /// Null or empty text returns a copy of the whole current list; otherwise the codes
            /// whose Value contains the text, case-sensitive, in their original order, for example
            /// "Rain" keeps "Heavy Rain" but not "rain".
            /// </summary>
            public List<SM_SYS_ReferenceCodes> FilterList(string text)
            {
                List<SM_SYS_ReferenceCodes> FilterResult = new List<SM_SYS_ReferenceCodes>();
                if (text == null || text.Length == 0)
                {
                    FilterResult.AddRange(_mSpinnerAdaptor._mSM_SYS_RefeerenceCodes);
                }
                else
                {
                    foreach (SM_SYS_ReferenceCodes sM_SYS_ReferenceCodesTemp in _mSpinnerAdaptor._mSM_SYS_RefeerenceCodes)
                    {
                        if (sM_SYS_ReferenceCodesTemp.Value.Contains(text))
                        {
                            FilterResult.Add(sM_SYS_ReferenceCodesTemp);
                        }
                    }
                }
                return FilterResult;
            }
        }
    }
}
