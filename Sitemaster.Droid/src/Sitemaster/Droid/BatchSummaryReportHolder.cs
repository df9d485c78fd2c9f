/*
 * Holds the paint name view of a batch summary row, found once when the row is inflated, and
 * declares the callback the report adapter calls with a tapped row's position.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Row of the batch summary report: one paint product.
    /// </summary>
    public class BatchSummaryReportHolder : RecyclerView.ViewHolder
    {
        public TextView txtPaintName { get; set; }

        public BatchSummaryReportHolder(View itemView) : base(itemView)
        {
            txtPaintName = itemView.FindViewById<TextView>(Resource.Id.txtPaintName);
        }

        public interface OnBatchSummaryItemClickListener
        {
            void OnItemClick(int position);
        }
    }
}
