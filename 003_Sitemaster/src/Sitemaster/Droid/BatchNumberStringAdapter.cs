using Android.Views;

namespace Sitemaster.Droid
{
    /// <summary>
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
        }

        public override int Count
        {
            get { return shownBatchCodes.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return shownBatchCodes[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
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
            }

            protected override FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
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
            }
        }
    }
}
