/*
 * Caches a row view together with its two title texts, its status text and its layout, so the list
 * adapter can fill and recolor a recycled row without repeated lookups.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Sitemaster.Droid
{
    public class NSPCCSViewHolder : RecyclerView.ViewHolder
    {
        public View container { get; set; }
        public TextView nspccsShipTitle1 { get; set; }
        public TextView nspccsShipTitle2 { get; set; }
        public TextView NspccsStatus { get; set; }
        public LinearLayout indexPageLayout { get; set; }

        public NSPCCSViewHolder(View convertView) : base(convertView)
        {
            this.container = convertView;
            // With a null view, the null-conditional lookups leave every field null.
            this.nspccsShipTitle1 = convertView?.FindViewById<TextView>(Resource.Id.nspccsShipTitle1);
            this.nspccsShipTitle2 = convertView?.FindViewById<TextView>(Resource.Id.nspccsShipTitle2);
            this.NspccsStatus = convertView?.FindViewById<TextView>(Resource.Id.NspccsStatus);
            this.indexPageLayout = convertView?.FindViewById<LinearLayout>(Resource.Id.indexPageLayout);
        }




    }
}
