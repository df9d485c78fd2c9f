/*
 * Spinner adapter over a list of strings. Each item is shown in the spinner_item layout, and
 * inflated views are reused through a holder stored in the view's Tag, so the TextView lookup
 * happens once per view. Item ids are simply the positions.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Java.Lang;
using Sitemaster.Droid.UI.Row;

namespace Sitemaster.Droid
{
    [Activity(Label = "PopulateStringAdapter")]
    public class PopulateStringAdapter : BaseAdapter
    {
        public List<string> _mLstStringData;
        public int selectedPosition;
        public PopulateStringAdapter(List<string> mLstStringData)
        {
            _mLstStringData = mLstStringData;
        }
        public override int Count
        {
            get
            {
                return _mLstStringData.Count;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // The string is converted implicitly to a Java.Lang.Object to match the BaseAdapter
            // signature.
            return _mLstStringData[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            Android.Views.View view = convertView;

            // Only a new view is inflated and given a holder; a recycled convertView already
            // carries one, and only its text is replaced.
            if (view == null)
            {
                 view = Android.Views.LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.spinner_item, parent ,false);
                TextView txtSpinnerItem = view.FindViewById<TextView>(Resource.Id.txt_spinner_item);
                StringHolder viewHolder = new StringHolder() {TextValue= txtSpinnerItem };
                view.Tag = viewHolder;
            }


            ((StringHolder)view.Tag).TextValue.Text = _mLstStringData[position];


            return view;
        }

        public override Android.Views.View GetDropDownView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            // BaseAdapter's default drop-down view returns GetView's result, so open drop-down
            // items use the same layout.
            return base.GetDropDownView(position, convertView, parent);
        }

    }

    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in View.Tag; GetView reads and writes only
    /// TextValue.
    /// </summary>
    class StringHolder : Java.Lang.Object
    {
        public TextView txtSpinnerItem;
        public TextView TextValue { get; set; }
    }
}
