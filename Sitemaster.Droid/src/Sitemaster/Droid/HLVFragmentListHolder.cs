/*
 * Keeps a recycler row's root view and its tvName label so each is looked up once per row.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Sitemaster.Droid
{
    public class HLVFragmentListHolder : RecyclerView.ViewHolder
    {
        public View container { get; set; }
        public TextView postionText { get; set; }

        public HLVFragmentListHolder(View convertView) : base(convertView)
        {
            container = convertView;
            // The null-conditional lookup leaves postionText null when convertView is null.
            postionText = convertView?.FindViewById<TextView>(Resource.Id.tvName);
        }
    }
}
