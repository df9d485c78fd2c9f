/*
 * Holds one RecyclerView row: the row's root view and its TextView with id textView. The text view
 * is null when the root view passed in is null.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Sitemaster.Droid.UI.Adaptors
{
    public class BallastTankSubpositionsHolder : RecyclerView.ViewHolder
    {
        public View container { get; set; }

        public TextView postionText { get; set; }

        public BallastTankSubpositionsHolder(View convertView) : base(convertView)
        {
            container = convertView;

            postionText = convertView?.FindViewById<TextView>(Resource.Id.textView);
        }
    }

}
