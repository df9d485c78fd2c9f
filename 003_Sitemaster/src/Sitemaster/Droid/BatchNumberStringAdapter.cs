<<<<<<< HEAD
using Android.Views;
=======
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
>>>>>>> s11

namespace Sitemaster.Droid
{
    /// <summary>
<<<<<<< HEAD
    /// Batch numbers already used for a product, offered under a batch number field; the list
    /// narrows to the numbers that contain the typed text.
    /// </summary>
    public class BatchNumberStringAdapter : BaseAdapter, IFilterable
    {
        private readonly List<string> batchCodes;
        private List<string> shownBatchCodes;
        private readonly BatchNumberFilter filter;

        public BatchNumberStringAdapter(List<string> batchCodes)
        {
            this.batchCodes = batchCodes ?? new List<string>();
            shownBatchCodes = this.batchCodes;
            filter = new BatchNumberFilter(this);
        }

        public Filter Filter
        {
            get { return filter; }
=======
    /// Drop-down of the batch codes known for a product; typing narrows it to the codes that
    /// contain the typed text.
    /// </summary>
    public class BatchNumberStringAdapter : BaseAdapter, IFilterable
    {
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
            _mBatchCodes = new List<string>(_mAllBatchCodes);
            _mFilter = new BatchCodeFilter(this);
>>>>>>> s11
        }

        public override int Count
        {
<<<<<<< HEAD
            get { return shownBatchCodes.Count; }
=======
            get
            {
                return _mBatchCodes.Count;
            }
>>>>>>> s11
        }

        public override Java.Lang.Object GetItem(int position)
        {
<<<<<<< HEAD
            return shownBatchCodes[position];
=======
            return _mBatchCodes[position];
>>>>>>> s11
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
<<<<<<< HEAD
            if (view == null)
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.spinner_drop_down, parent, false);
                view.Tag = new ViewHolder { TextValue = view.FindViewById<TextView>(Resource.Id.txtSpinnerText) };
            }
            ((ViewHolder)view.Tag).TextValue.Text = shownBatchCodes[position];
            return view;
        }

        private class BatchNumberFilter : Filter
        {
            private readonly BatchNumberStringAdapter adapter;

            public BatchNumberFilter(BatchNumberStringAdapter adapter)
            {
                this.adapter = adapter;
=======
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
>>>>>>> s11
            }

            protected override FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
<<<<<<< HEAD
                return new FilterResults();
            }

            /// <summary>
            /// The list is narrowed here, on the UI thread, where the adapter is read.
            /// </summary>
            protected override void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results)
            {
                string text = constraint?.ToString() ?? string.Empty;
                adapter.shownBatchCodes = adapter.batchCodes.Where(code => code != null && code.Contains(text, StringComparison.OrdinalIgnoreCase)).ToList();
                adapter.NotifyDataSetChanged();
=======
                string text = constraint?.ToString() ?? string.Empty;
                _mMatches = _mAdapter._mAllBatchCodes.Where(code => code != null && code.ToUpper().Contains(text.ToUpper())).ToList();
                return new FilterResults { Count = _mMatches.Count };
            }

            protected override void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results)
            {
                _mAdapter._mBatchCodes = _mMatches;
                _mAdapter.NotifyDataSetChanged();
>>>>>>> s11
            }
        }
    }
}
