/*
 * Binds each group of the batch summary table to a row showing its colour and component headers,
 * with a nested list of the group's batches. The nested list gets its layout manager once, when
 * the row is made. It gets a new item adapter over the group each time the row is bound, so a
 * recycled row always shows its new group's batches.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Droid.UI.Adaptors;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid
{
    /// <summary>
    /// One row per colour and component of a paint, with its batches listed read-only beneath.
    /// </summary>
    public class BatchSummaryReportHeaderAdapter : RecyclerView.Adapter
    {
        private Activity activity;
        private List<BSRItemGroup> tableGroup;

        public BatchSummaryReportHeaderAdapter(Activity activity, List<BSRItemGroup> tableGroup)
        {
            this.activity = activity;
            this.tableGroup = tableGroup;
        }

        public override int ItemCount
        {
            get
            {
                // A null table shows no rows.
                if (tableGroup == null)
                {
                    return 0;
                }
                return tableGroup.Count;
            }
        }

        public override long GetItemId(int position)
        {
            // Ids follow positions, so they are not stable when the table changes.
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var headerHolder = holder as HeaderViewHolder;
            headerHolder.txtColorHeader.Text = tableGroup[position].ColorHeader;
            headerHolder.txtComponentHeader.Text = tableGroup[position].ComponentHeader;
            // Replacing the adapter on every bind drops the batches of the group the row showed
            // before.
            headerHolder.listBatchItems.SetAdapter(new BatchSummaryReportItemAdapter(tableGroup[position], false));
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var holder = new HeaderViewHolder(LayoutInflater.From(activity).Inflate(Resource.Layout.batchsummary_header_row, parent, false));
            holder.listBatchItems.SetLayoutManager(new LinearLayoutManager(activity));
            return holder;
        }

        public class HeaderViewHolder : RecyclerView.ViewHolder
        {
            public TextView txtColorHeader { get; set; }
            public TextView txtComponentHeader { get; set; }
            public RecyclerView listBatchItems { get; set; }

            /// <summary>
            /// Views are looked up once, when the row is made, and reused on every bind.
            /// </summary>
            public HeaderViewHolder(View itemView) : base(itemView)
            {
                txtColorHeader = itemView.FindViewById<TextView>(Resource.Id.txtColorHeader);
                txtComponentHeader = itemView.FindViewById<TextView>(Resource.Id.txtComponentHeader);
                listBatchItems = itemView.FindViewById<RecyclerView>(Resource.Id.listBatchItems);
            }
        }
    }
}
