/*
 * Shows DropdownDetailsBO entries in a spinner as text rows, each row caching its text view in the
 * shared ViewHolder kept in its Tag. Count reports zero for a null list, while GetView indexes the
 * list directly, so a non-null list is needed whenever rows are drawn.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Sitemaster.Models.BusinessModel;
using AutoMapper;
using Sitemaster.Constants;
using Sitemaster.Models;
using SQLite;
using System;
using System.Collections.Generic;

namespace Sitemaster.Droid
{
    [Android.App.ActivityAttribute(Label = "SpinnerDropDownDetailsAdapter")]
    public class SpinnerDropDownDetailsAdapter : BaseAdapter
    {
        public List<DropdownDetailsBO> _mlstdropdownDetailsBOs;
        public int selectedPosition;
        private Android.App.Activity _mActivity;
        public SpinnerDropDownDetailsAdapter(List<DropdownDetailsBO> mlstdropdownDetailsBOs
            , Android.App.Activity activity)
        {
            // The list is kept by reference, so changes made by the caller show after
            // NotifyDataSetChanged.
            _mlstdropdownDetailsBOs = mlstdropdownDetailsBOs;
            _mActivity = activity;
        }
        public override int Count
        {
            get {
                if (_mlstdropdownDetailsBOs == null)
                {
                    return 0;
                }
                else
                {
                    return _mlstdropdownDetailsBOs.Count;
                }
            }
        }
        /// <summary>
        /// The item is the position itself, not the entry, so callers look up the entry in
        /// _mlstdropdownDetailsBOs.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            // The int converts implicitly to a Java.Lang.Object wrapping the number, so position 3
            // comes back as a boxed 3.
            return position;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// With no GetDropDownView override, the base adapter builds dropdown rows through this
        /// method as well, so both use the same layout.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled row is assumed to carry a ViewHolder in its Tag, set when this method
            // inflated it.
            if (convertView == null)
            {
                convertView = LayoutInflater.From(parent.Context).
                    Inflate(Resource.Layout.notobservedreason_dropdownitems, parent, false);
                TextView textValue = convertView.FindViewById<TextView>(Resource.Id.dropdowntextview);
                convertView.Tag = new Sitemaster.Droid.ViewHolder() { TextValue = textValue };
            }
            (convertView.Tag as Sitemaster.Droid.ViewHolder).TextValue.Text = _mlstdropdownDetailsBOs[position].Value;
            return convertView;
        }
    }
    /// <summary>
    /// Shared row holder kept in a view's Tag. imageView is left unset by the text-only adapters.
    /// </summary>
    public class ViewHolder : Java.Lang.Object
    {
        public TextView TextValue { get; set; }

        public ImageView imageView { get; set; }

    }
}
