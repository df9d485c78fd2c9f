/*
 * Binds each product in an observable collection to one coating-system row of a list view. Count
 * reads the collection live, but nothing here subscribes to its change events, so added or removed
 * products show only after the list is told to refresh. GetView reuses a passed-in row when there
 * is one, then rewrites the type, colour, brand, thickness and number labels for the product at
 * that position.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Sitemaster.Models.BusinessModel;
using System.Collections.ObjectModel;

namespace Sitemaster.Droid
{
    [Activity(Label = "CoatingSystemListAdapter")]
    public class CoatingSystemListAdapter : BaseAdapter
    {
        /// <summary>
        /// Used only to read the microns unit string; rows are inflated through the parent's
        /// context.
        /// </summary>
        Activity _mActivity = null;
        /// <summary>
        /// Stored by reference, so the caller's later edits to the collection change what the next
        /// bind shows.
        /// </summary>
        ObservableCollection<BELRANIXProductsInfoBO> _mProductData = null;

        public CoatingSystemListAdapter(Activity _activity, ObservableCollection<BELRANIXProductsInfoBO> productData)
        {
            _mActivity = _activity;
            _mProductData = productData;
        }

        /// <summary>
        /// Read at every call, so the row count follows the collection's current size.
        /// </summary>
        public override int Count
        {
            get { return _mProductData.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the position, not the product object.
            return position;
        }

        public override long GetItemId(int position)
        {
            // Ids are positions, so they shift when products are inserted or removed and do not
            // stay tied to one product.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                // Inflated against the parent but not attached to it, so the list view can attach
                // the row itself and the parent's layout params still apply.
                convertView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CoatingSystemRowCustom, parent, false);
            }

            var lblSNoMobile = convertView.FindViewById<TextView>(Resource.Id.lblSrNoMobile);

            var lblCoattype = convertView.FindViewById<TextView>(Resource.Id.lblCoatType);
            var lblColor = convertView.FindViewById<TextView>(Resource.Id.lblColor);
            var lblBrandFamilyDetail = convertView.FindViewById<TextView>(Resource.Id.lblBrandFamilyDetail);
            var lblNumber = convertView.FindViewById<TextView>(Resource.Id.lblNumber);
            var lblDFT = convertView.FindViewById<TextView>(Resource.Id.lblDFT);

            lblCoattype.Text = _mProductData[position].CoatType;
            lblBrandFamilyDetail.Text = _mProductData[position].BrandFamilyDetail;
            lblColor.Text = _mProductData[position].Colour;
            // The "SC" comparison throws when CoatType is null; SC rows never show a thickness.
            if (_mProductData[position].DFT.HasValue && !_mProductData[position].CoatType.Equals("SC"))
            {
                // Example: a DFT of 125 on a non-SC row gives "125 " followed by the microns
                // resource string.
                lblDFT.Text = string.Format("{0} {1}", _mProductData[position].DFT, _mActivity.GetString(Resource.String.microns));
            }
            else
            {
                // Cleared rather than left alone, so a recycled row does not keep a previous
                // product's thickness.
                lblDFT.Text = string.Empty;
            }

            // Rows are recycled, so both branches set the visibility.
            if (_mProductData[position].CoatType == "SC")
            {
                // Invisible rather than Gone, so the number column keeps its space in the row
                // layout.
                lblSNoMobile.Visibility = ViewStates.Invisible;
            }
            else
            {
                lblSNoMobile.Visibility = ViewStates.Visible;
                // Example: an SNo of 3 shows as "#3".
                lblSNoMobile.Text = "#" + _mProductData[position].SNo.ToString();
            }
            return convertView;
        }
    }
}
