/*
 * Spinner adapter that shows the Name of each project member from a list, one SpinnerLayout row
 * per member. GetView inflates a row only when none is recycled, and caches the row's text view in
 * a holder kept in the view's Tag. Later calls with that view reuse the holder and only reset the
 * text. Drop-down rows go through the base adapter.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;

namespace Sitemaster.Droid.UI.Adaptors
{
    public class CompanyAdapter : BaseAdapter
    {
        /// <summary>
        /// May be null. Count then reports 0, so no row is ever requested from it.
        /// </summary>
        public List<SMMobProjectMembersBO> sSM_CompanyMaster;
        public int selectedPosition;
        /// <summary>
        /// The private parameterless constructor makes callers go through the constructor that
        /// takes a list.
        /// </summary>
        private CompanyAdapter() { }
        public CompanyAdapter(List<SMMobProjectMembersBO> sSM_CompanyMasters)
        {
            sSM_CompanyMaster = sSM_CompanyMasters;
        }
        public override int Count
        {
            get
            {
                if (sSM_CompanyMaster != null)
                {
                    return sSM_CompanyMaster.Count;
                }
                return 0;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the member's Name, not the member object.
            return (Java.Lang.Object)sSM_CompanyMaster[position].Name;
        }

        public override long GetItemId(int position)
        {
            // The row index doubles as the item id.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;

            // FindViewById runs once per inflated view. The holder stored in Tag carries the text
            // view to every later reuse.
            if (view == null)
            {
                view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.SpinnerLayout, parent, false);

                TextView textView = view.FindViewById<TextView>(Resource.Id.txvworkingwhileconducting);


                var holder = new ViewHolder
                {
                    TextValue = textView
                };
                view.Tag = holder;
            }
            ViewHolder tag = (ViewHolder)view.Tag;

            var item = sSM_CompanyMaster[position];


            tag.TextValue.Text = item.Name;

            return view;
        }


        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            // BaseAdapter's default drop-down view comes from GetView, so drop-down rows look like
            // the closed spinner row.
            return base.GetDropDownView(position, convertView, parent);
        }

    }

}
