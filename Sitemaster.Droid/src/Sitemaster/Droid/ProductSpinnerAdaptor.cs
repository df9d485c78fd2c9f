/*
 * Spinner adapter for product names. Each name is shown in the spinner_item layout, recycled views
 * keep their TextView in a holder stored in Tag, and GetValue returns the plain string for a
 * position. A null list is treated as empty.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Sitemaster.Droid
{
    public class ProductSpinnerAdaptor : BaseAdapter
    {
        List<string> _mProducts;
        Activity _mActivity;
        public int selectedPosition;
        public ProductSpinnerAdaptor(List<string> product, Activity activity )
        { 
            _mProducts = product;
            _mActivity = activity;

        }
        /// <summary>
        /// Private, so outside code must supply the list and the activity.
        /// </summary>
        private ProductSpinnerAdaptor()
        { }
        public override int Count
        {
            get
            {
                // A null list reports zero items, so the spinner shows nothing instead of
                // throwing.
                if (_mProducts != null)
                {
                    return _mProducts.Count;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Returns the C# string directly, without the Java wrapping that GetItem applies; throws
        /// for a position outside the list.
        /// </summary>
        public string GetValue(int position)
        {
            return _mProducts[position];
        }
        public override Java.Lang.Object GetItem(int position)
        {
            return _mProducts[position];
        }

        public override long GetItemId(int position)
        {
            // Ids are positions, so they change if the list is reordered.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            View view = convertView;

            // Inflates a view and builds a holder only for a new view; a reused view keeps its
            // holder and just gets new text.
            if (view == null)
            {
                view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.spinner_item, parent, false);

                TextView txtSpinnerItem = view.FindViewById<TextView>(Resource.Id.txt_spinner_item);
                ViewHolder holder = new ViewHolder() { TextValue=txtSpinnerItem };
                view.Tag = holder;
            }
            ((ViewHolder)view.Tag).TextValue.Text = _mProducts[position];
            return view;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            // The base behaviour returns GetView's result, so the drop-down shows the same layout.
            return base.GetDropDownView(position,convertView, parent);
        }
    }
}
