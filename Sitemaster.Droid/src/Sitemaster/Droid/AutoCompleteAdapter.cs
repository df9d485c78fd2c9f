/*
 * Supplies reference-code values as rows for an Android list or auto-complete view and narrows
 * them by substring match. The adapter copies the given codes into its own list.
 * UpdateReferneceData replaces that list and stores the text to match. The nested filter later
 * reads that stored text, builds a matching subset, swaps it in as the adapter's list and notifies
 * the view. Because the filter replaces the list it reads from, each filter pass works on whatever
 * the previous pass or update left behind.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Sitemaster.Models.BusinessModel;
using System.Collections.Generic;

namespace Sitemaster.Droid
{
    public class AutoCompleteAdapter : BaseAdapter, IFilterable
    {
        #region Private Variables
        /// <summary>
        /// Backing list for Count, GetItem and GetView; the filter reads and reassigns it directly.
        /// </summary>
        private List<ReferenceCodesBO> _referenceCodes;
        public int selectedPosition;
        private AutoCompleteFilter _mCustomFilter;
        /// <summary>
        /// Text matched by the filter; it is set only through UpdateReferneceData, not from the
        /// filter's constraint.
        /// </summary>
        public string _mTextData;
        #endregion

        /// <summary>
        /// Explicit interface implementation, so the filter is reached only through an IFilterable
        /// reference.
        /// </summary>
        Filter IFilterable.Filter => _mCustomFilter;
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompleteAdapter"/> class.
        /// </summary>
        /// <param name="_reference">The reference codes.</param>
        public AutoCompleteAdapter(List<ReferenceCodesBO> _reference)
        {
            // The codes are copied into a new list, so later Clear calls here do not empty the
            // caller's list.
            _referenceCodes = new List<ReferenceCodesBO>();
            _referenceCodes.AddRange(_reference);

            _mCustomFilter = new AutoCompleteFilter(this);
        }
        /// <summary>
        /// Updates the referneceData.
        /// </summary>
        /// <param name="_reference">The reference.</param>
        public void UpdateReferneceData(List<ReferenceCodesBO> _reference, string _textData)
        {
            _mTextData = _textData;
            // Clear then AddRange refills the current list; call this before filtering so the
            // filter matches the new text against the full data.
            _referenceCodes.Clear();
            _referenceCodes.AddRange(_reference);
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
                if (_referenceCodes == null)
                {
                    return 0;
                }

                return _referenceCodes.Count;
            }
        }
        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns></returns>
        public override Java.Lang.Object GetItem(int position)
        {
            // Each row's value is the code's Value string; position must be within Count.
            return _referenceCodes[position].Value;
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
        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            var view = convertView;
            if (view == null)
            {
                // A view is inflated only when no recycled view is given; the holder kept in Tag
                // spares repeated FindViewById calls on reuse.
                view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.spinner_drop_down, parent, false);
                var textView = view.FindViewById<TextView>(Resource.Id.txtSpinnerText);
                view.Tag = new ViewHolder { TextValue = textView };
            }
            ((ViewHolder)view.Tag).TextValue.Text = _referenceCodes[position].Value;
            return view;
        }

        /// <summary>
        /// Gets the drop down view.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="convertView">The convert view.</param>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        public override Android.Views.View GetDropDownView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            var view = base.GetDropDownView(position, convertView, parent);
            // The cast throws if the base drop-down view is not a TextView.
            return (TextView)view;
        }

        private class AutoCompleteFilter : Android.Widget.Filter
        {
            private AutoCompleteAdapter _mSpinnerAdaptor;

            public AutoCompleteFilter(AutoCompleteAdapter adaptor)
            {
                _mSpinnerAdaptor = adaptor;
            }

            /// <summary>
            /// Returns an empty result; the actual narrowing happens in PublishResults.
            /// </summary>
            protected override Filter.FilterResults PerformFiltering(ICharSequence constraint)
            {
                Filter.FilterResults results = new Filter.FilterResults();

                return results;
            }

            protected override void PublishResults(ICharSequence constraint, Filter.FilterResults results)
            {
                // Matching uses the adapter's stored text, not the constraint passed in.
                var _mFilteredList = FilterList(_mSpinnerAdaptor._mTextData);

                // Assigns a new list object; a later UpdateReferneceData clears and refills this
                // one.
                _mSpinnerAdaptor._referenceCodes = _mFilteredList;
                _mSpinnerAdaptor.NotifyDataSetChanged();

            }
            public List<ReferenceCodesBO> FilterList(string text)
            {
                List<ReferenceCodesBO> filteredItems = new List<ReferenceCodesBO>();

                // Null or empty text keeps every current item.
                if (text == null || text.Length == 0)
                {
                    filteredItems.AddRange(_mSpinnerAdaptor._referenceCodes);
                }
                else
                {
                    foreach (ReferenceCodesBO data in _mSpinnerAdaptor._referenceCodes)
                    {
                        // The match is ordinal and case-sensitive: text AB keeps XABY but drops
                        // xaby.
                        if (data.Value.Contains(text))
                        {
                            filteredItems.Add(data);

                        }
                    }
                }
                return filteredItems;
            }
        }
    }
}
