/*
 * A fixed three-row list for a popup, in which only the third row, at position 2, is filled from
 * the min, average and max values passed to the constructor. GetView inflates and binds a row only
 * when no recycled view is given, then fills it and attaches its checkbox handler. A recycled view
 * is returned unchanged.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using System;

namespace Sitemaster.Droid
{
    [Activity(Label = "DryCoatProductPopupAdapter")]
    public class DryCoatProductPopupAdapter : BaseAdapter
    {
        /// <summary>
        /// Controls of the row most recently inflated. Each new row in GetView overwrites them.
        /// </summary>
        TextView txtselectedZoneName;
        CheckBox cbMeasured;
        EditText edtMinDft;
        EditText edtMaxDft;
        EditText edtAvgDft;
        /// <summary>
        /// Index 0 feeds the min box, 1 the average box and 2 the max box.
        /// </summary>
        decimal[] measuredData;

        public DryCoatProductPopupAdapter(decimal[] measuredData)
        {
            this.measuredData = measuredData;
        }
        public override int Count
        {
            get
            {
                return 3;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // The item is just its position, converted to a Java object.
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                convertView = Android.Views.LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.surfacePrepPopupDryCoatRowLayout, parent, false);
                txtselectedZoneName = convertView.FindViewById<TextView>(Resource.Id.txtselectedZoneName);
                cbMeasured = convertView.FindViewById<CheckBox>(Resource.Id.cbMeasured);
                edtMinDft = convertView.FindViewById<EditText>(Resource.Id.edtMinDft);
                edtAvgDft = convertView.FindViewById<EditText>(Resource.Id.edtAvgDft);
                edtMaxDft = convertView.FindViewById<EditText>(Resource.Id.edtMaxDft);
                // The row is filled before the handler is attached, so setting Checked here does
                // not run it.
                PopulateMeasuredData(position);
                MeasuredCheckBoxFunc();
            }
            return convertView;
        }

        private void MeasuredCheckBoxFunc()
        {
            cbMeasured.CheckedChange += (sender, e) =>
            {
                // Unchecking clears all three boxes, and checking again restores nothing.
                if (!e.IsChecked)
                {
                    edtMinDft.Text = "";
                    edtAvgDft.Text = "";
                    edtMaxDft.Text = "";
                }
            };
        }

        private void PopulateMeasuredData(int position)
        {
            // Only position 2 gets values. Indexes 0 to 2 are read, so a non-empty array needs at
            // least three entries. Zero means no value: {12.5, 0, 20} gives "12.5 μm", an empty
            // average box and "20 μm". ToString follows the current culture.
            if (position == 2 && measuredData != null && measuredData.Length > 0)
            {
                cbMeasured.Checked = true;
                if (measuredData[0] != 0.00M)
                {
                    edtMinDft.Text = measuredData[0].ToString() + " μm";
                }
                if (measuredData[1] != 0.00M)
                {
                    edtAvgDft.Text = measuredData[1].ToString() + " μm";
                }
                if (measuredData[2] != 0.00M)
                {
                    edtMaxDft.Text = measuredData[2].ToString() + " μm";
                }
            }
        }
    }
}
