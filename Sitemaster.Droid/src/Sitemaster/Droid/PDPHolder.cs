/*
 * Caches a drawing row's views: the whole row for taps, the title text, the info area that opens
 * the details popup, and the icon button the adapter enables or disables.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Models.BusinessModel;
using Android.App;

namespace Sitemaster.Droid
{
    public class PDPHolder : RecyclerView.ViewHolder
    {
        public View container { get; set; }
        public TextView pdptitle { get; set; }
        public RelativeLayout blue_info { get; set; }
        public ImageButton btnImgIcon { get; set; }
        public PDPHolder(View convertView) : base(convertView)
        {
            this.container = convertView;
            this.pdptitle = convertView?.FindViewById<TextView>(Resource.Id.lblFileName);
            this.blue_info = convertView?.FindViewById<RelativeLayout>(Resource.Id.blue_info);
            this.btnImgIcon = convertView?.FindViewById<ImageButton>(Resource.Id.btn_ImgIcon);
        }
    }
}
