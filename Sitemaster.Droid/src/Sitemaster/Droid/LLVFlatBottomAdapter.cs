/*
 * Serves six identical rows inflated from LLVFlatBottomRow, binding no data. Items and ids are
 * simply their positions.
 */
using Android.App;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Sitemaster.Droid
{
    [Activity(Label = "LLVFlatBottomAdapter")]
    public class LLVFlatBottomAdapter : BaseAdapter
    {
    

        public override int Count
        {
            get
            {
                // Fixed at six rows, regardless of any data.
                return 6;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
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
                // Passing parent with attachToRoot false applies its layout parameters while
                // leaving attachment to the list.
                view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.LLVFlatBottomRow, parent, false);
            }

            return view;
        }
    }
}
