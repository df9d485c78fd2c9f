/*
 * Supplies dropdown rows built from a list of RefStdBO, each showing its RefValue. A row that is
 * inflated for the first time stores its TextView in a ViewHolder kept in the row's Tag and gets a
 * fixed background colour. A row passed back in for reuse skips that setup and only has its text
 * rewritten.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.UI.Adaptors
{
    [Android.App.Activity(Label = "SpinnerRefStdDropDownDetailsAdapter")]
    public class SpinnerRefStdDropDownDetailsAdapter : BaseAdapter
    {
        public List<RefStdBO> _mlstdropdownDetailsBOs;
        Android.App.Activity _mActivity;
        public int selectedPosition;
        public SpinnerRefStdDropDownDetailsAdapter(List<RefStdBO> mlstdropdownDetailsBOs, Android.App.Activity activity)
        {
            this._mlstdropdownDetailsBOs = mlstdropdownDetailsBOs;
            this._mActivity = activity;
        }

        public override int Count
        {
            get
            {
                return _mlstdropdownDetailsBOs.Count;
            }
        }

        /// <summary>
        /// Returns the position itself, wrapped as a Java object, rather than the RefStdBO at that
        /// position.
        /// </summary>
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

            // The background colour is set only on first inflation, since a reused row already
            // carries it.
            if (convertView == null)
            {
                convertView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.stddropdown_spinneritems, parent, false);
                TextView txtValue = convertView.FindViewById<TextView>(Resource.Id.txtspinnerdropdownStdValue);
                LinearLayout lldropdownvalues = convertView.FindViewById<LinearLayout>(Resource.Id.linearLayoutdropdownvalues);
                convertView.Tag = new ViewHolder() { TextValue = txtValue };
                lldropdownvalues.SetBackgroundColor(Color.ParseColor("#e8eaeb"));
            }
            ((ViewHolder)convertView.Tag).TextValue.Text = _mlstdropdownDetailsBOs[position].RefValue;
            return convertView;
        }
    }
}
