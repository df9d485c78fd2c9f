/*
 * Keeps every batch code and a shown subset, and serves the shown subset to a drop-down, reusing
 * row views through a holder in their tag. Its filter reads the full list and keeps the matches in
 * its own field. When publishing, it swaps them in as the shown list and tells the view to redraw.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Drop-down of the batch codes known for a product; typing narrows it to the codes that
    /// contain the typed text.
    /// </summary>
    public class BatchNumberStringAdapter : BaseAdapter, IFilterable
    {
        /// <summary>
        /// Never changed after construction; each filter pass starts from it.
        /// </summary>
        private List<string> _mAllBatchCodes;
        private List<string> _mBatchCodes;
        private BatchCodeFilter _mFilter;

        Filter IFilterable.Filter
        {
            get
            {
                return _mFilter;
            }
        }

        public BatchNumberStringAdapter(List<string> batchCodes)
        {
            _mAllBatchCodes = batchCodes ?? new List<string>();
            // A copy, so narrowing the shown list never alters the caller's list or the full one.
            _mBatchCodes = new List<string>(_mAllBatchCodes);
            _mFilter = new BatchCodeFilter(this);
        }

        public override int Count
        {
            get
            {
                return _mBatchCodes.Count;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return _mBatchCodes[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // A recycled row already has its holder, so only a new row is inflated and looked up.
            if (view is null)
            {
                view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.ManufactureNationShipSpinnerItem, parent, false);
                view.Tag = new ViewHolder { TextValue = view.FindViewById<TextView>(Resource.Id.shipnames) };
            }
            (view.Tag as ViewHolder).TextValue.Text = _mBatchCodes[position];
            return view;
        }

        private class BatchCodeFilter : Filter
        {
            private BatchNumberStringAdapter _mAdapter;
            private List<string> _mMatches;

            public BatchCodeFilter(BatchNumberStringAdapter adapter)
            {
                _mAdapter = adapter;
            }

            protected override FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
                string text = constraint?.ToString() ?? string.Empty;
                // Case-insensitive substring match that skips null codes; empty text matches every
                // code. Example: with AB12, XC34 and ab99, typing b gives AB12 and ab99.
                _mMatches = _mAdapter._mAllBatchCodes.Where(code => code != null && code.ToUpper().Contains(text.ToUpper())).ToList();
                // Only the count goes into the results; the matches reach PublishResults through
                // the field.
                return new FilterResults { Count = _mMatches.Count };
            }

            protected override void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results)
            {
                _mAdapter._mBatchCodes = _mMatches;
                _mAdapter.NotifyDataSetChanged();
            }
        }
    }
}
