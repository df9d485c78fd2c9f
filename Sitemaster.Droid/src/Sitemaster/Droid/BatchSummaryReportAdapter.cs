/*
 * Shows each batch summary entry's brand family detail in a row of the report list, and passes a
 * tapped row's position to the listener set through SetOnItemClickListener. The listener can be
 * set or replaced at any time, because the tap handler reads the field when the tap happens.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Lists the paint products of the batch summary report; tapping a row reports its position to
    /// the listener.
    /// </summary>
    public class BatchSummaryReportAdapter : RecyclerView.Adapter
    {
        private List<BatchSummaryBO> batchSummary;
        private Context context;
        private BatchSummaryReportHolder.OnBatchSummaryItemClickListener itemClickListener;

        public BatchSummaryReportAdapter(List<BatchSummaryBO> batchSummary, Context context)
        {
            this.batchSummary = batchSummary;
            this.context = context;
        }

        public void SetOnItemClickListener(BatchSummaryReportHolder.OnBatchSummaryItemClickListener listener)
        {
            itemClickListener = listener;
        }

        public override int ItemCount
        {
            get
            {
                // A null list shows as an empty report.
                if (batchSummary == null)
                {
                    return 0;
                }
                return batchSummary.Count;
            }
        }

        public override long GetItemId(int position)
        {
            // The id is the position, so it moves with the row when the list changes.
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Every holder comes from OnCreateViewHolder, so the cast holds.
            var viewHolder = holder as BatchSummaryReportHolder;
            viewHolder.txtPaintName.Text = batchSummary[position].BrandFamilyDetail;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var holder = new BatchSummaryReportHolder(LayoutInflater.From(context).Inflate(Resource.Layout.batchsummary_report_row, parent, false));
            // The holder reports the position it is bound to when it is tapped.
            holder.ItemView.Click += (sender, e) =>
            {
                // AdapterPosition is read at tap time, so a recycled holder reports its current
                // row. NoPosition, seen while the row is removed or laid out, is ignored, and so
                // is a tap with no listener.
                if (holder.AdapterPosition != RecyclerView.NoPosition)
                {
                    itemClickListener?.OnItemClick(holder.AdapterPosition);
                }
            };
            return holder;
        }
    }
}
