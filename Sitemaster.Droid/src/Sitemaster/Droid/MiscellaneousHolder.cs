/*
 * Caches the row view and its header text view so the list adapter can set text and attach clicks
 * without repeated lookups.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Sitemaster.Droid
{
    public class MiscellaneousHolder : RecyclerView.ViewHolder
    {
        public View container { get; set; }

        public TextView textHeader { get; set; }
        public MiscellaneousHolder(View convertView) : base(convertView)
        {
            this.container = convertView;
            this.textHeader = convertView?.FindViewById<TextView>(Resource.Id.miscHeader);
        }
    }
}
