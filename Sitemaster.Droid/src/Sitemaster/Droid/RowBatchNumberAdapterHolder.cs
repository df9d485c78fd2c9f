/*
 * Holds the views of one component row, looked up by id once when the row is created so that each
 * bind reuses them instead of searching the layout again.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Sitemaster.Droid
{
	class RowBatchNumberAdapterHolder : RecyclerView.ViewHolder
	{
		public View container { get; set; }
        public RecyclerView innerListview { get; set; }
        public TextView txtComponentName { get; set; }
        public TextView txtColorName { get; set; }
        public LinearLayout batchListLayout { get; set; }
        public TextView txtDoubleDagger { get; set; }

        public RowBatchNumberAdapterHolder(View convertView) : base(convertView)
		{
			container = convertView;

			// The ?. lookups leave each property null when the given view is null.
			innerListview = convertView?.FindViewById<RecyclerView>(Resource.Id.List);

            txtComponentName = convertView?.FindViewById<TextView>(Resource.Id.txtComponentName);
            txtColorName = convertView?.FindViewById<TextView>(Resource.Id.txtColorName);

            batchListLayout = convertView?.FindViewById<LinearLayout>(Resource.Id.batchListLayout);

            txtDoubleDagger = convertView?.FindViewById<TextView>(Resource.Id.txtDoubleDagger);
		}
	}
}
