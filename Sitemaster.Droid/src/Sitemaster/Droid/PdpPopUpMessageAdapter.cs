/*
 * Builds one standalone detail row for the PDP popup from a single position-details record. The
 * caller creates one instance per record and calls GetView, which inflates a new row on each call
 * and stores a holder of its text views in the view's Tag. DisplayPdpData then reads that holder
 * back and fills each line with a localized label followed by the record's value.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Plugin.CurrentActivity;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    public class PdpPopUpMessageAdapter
    {
        #region Private Variablse
        Activity _mActivity;
        PDPPositionDetailsBO pDPPositionDetailsBO;
       
        /// <summary>
        /// Set by GetView; DisplayPdpData depends on it, so it can run only after GetView has
        /// inflated the row.
        /// </summary>
        private View convertView;
        #endregion

        public class ViewHolder : Java.Lang.Object
        {
            public TextView txtPosition { get; set; }
            public TextView txtDimension { get; set; }
            public TextView txtPrdName { get; set; }
            public TextView txtCoat { get; set; }
            public TextView txtType { get; set; }
            public Button CancelBtn { get; set; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdpPopUpMessageAdapter"/> class.
        /// </summary>
        /// <param name="activity">The activity.</param>
        /// <param name="mpDPPositionDetailsBO">The mp DP position details bo.</param>
        public PdpPopUpMessageAdapter(Activity activity, PDPPositionDetailsBO mpDPPositionDetailsBO)
        {
            _mActivity = activity;
            pDPPositionDetailsBO = mpDPPositionDetailsBO;
        }
        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <returns></returns>
        public View GetView()
        {
            var holder = new ViewHolder();

            // Inflated without a parent; the popup container adds it afterwards.
            convertView = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.custom_rowview_pdp_popup_cell, null);
            holder.txtPosition = convertView.FindViewById<TextView>(Resource.Id.pdppopup_position);
            holder.txtDimension = convertView.FindViewById<TextView>(Resource.Id.pdppopup_dimension);
            holder.txtPrdName = convertView.FindViewById<TextView>(Resource.Id.pdppopup_prodname);
            holder.txtCoat = convertView.FindViewById<TextView>(Resource.Id.pdppopup_cout_system);
            holder.txtType = convertView.FindViewById<TextView>(Resource.Id.pdppopup_type);
            // The holder must be in Tag before DisplayPdpData runs, since it reads the holder from
            // there.
            convertView.Tag = holder;
            DisplayPdpData();
            return convertView;
        }
        /// <summary>
        /// Displays the PDP data.
        /// </summary>
        private void DisplayPdpData()
        {
            ViewHolder viewHolder = (ViewHolder)convertView.Tag;
            // A null record leaves the inflated row's texts as laid out.
            if (pDPPositionDetailsBO != null)
            {
                viewHolder.txtPosition.Text = _mActivity.Resources.GetString(Resource.String.flm_position) + " " + pDPPositionDetailsBO.PositionName;
                viewHolder.txtDimension.Text = _mActivity.Resources.GetString(Resource.String.report_dimension) + " " + pDPPositionDetailsBO.Dimension;
                viewHolder.txtPrdName.Text = _mActivity.Resources.GetString(Resource.String.flm_prodname) + " " + pDPPositionDetailsBO.ProductName;
                // CoatId is converted with ToString; each line is a label, a space, then the
                // value, so the position line reads the position label, a space and PositionName.
                viewHolder.txtCoat.Text = _mActivity.Resources.GetString(Resource.String.inspectior_coatsystem) + " " + pDPPositionDetailsBO.CoatId.ToString();
                viewHolder.txtType.Text = _mActivity.Resources.GetString(Resource.String.csc_type) + " " + pDPPositionDetailsBO.CoatType;
            }
        }
    }
}
