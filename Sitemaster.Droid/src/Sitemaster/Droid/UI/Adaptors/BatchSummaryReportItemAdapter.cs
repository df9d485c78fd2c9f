/*
 * Shows the BSRTableItem rows of one BSRItemGroup in a RecyclerView as read-only entries.
 * OnCreateViewHolder inflates a row, and RecycleViewHolder looks up its controls once.
 * OnBindViewHolder then fills nation and batch number, disables editing, hides the add/delete
 * button and sets the tick from isDefault. The isVisible flag given at construction decides
 * whether the batch drop-down button is hidden on every row.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Droid.Utils;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System.Collections.Generic;

namespace Sitemaster.Droid.UI.Adaptors
{
    /// <summary>
    /// Binds batch summary rows as read-only. Nation and batch number cannot be edited and the
    /// add/delete button is hidden.
    /// </summary>
    [Activity(Label = "Activity")]
    public class BatchSummaryReportItemAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// When false, each bound row hides its batch drop-down button. When true, the button keeps
        /// whatever visibility the row already has.
        /// </summary>
        bool isVisible;
        private BSRItemGroup bSRItemGroup ;
        private List<BSRTableItem> items;
        public BatchSummaryReportItemAdapter(BSRItemGroup _bSRItemGroup, bool isVisible)
        {
            this.isVisible = isVisible;
            bSRItemGroup = _bSRItemGroup;
            // Keeps the group's own list rather than a copy, so ItemCount follows changes made to
            // the group's Items.
            items = bSRItemGroup.Items;
        }
        public override int ItemCount => items.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The holder always comes from OnCreateViewHolder, which builds a RecycleViewHolder.
            var viewholder = holder as RecycleViewHolder;
            var item = items[position];
            // Every field is set on each bind because holders are reused, so no state carries over
            // from another item.
            viewholder.edtManufactureNation.Focusable = false;
            viewholder.edtManufactureNation.Text = item.MfgNation;
            viewholder.bsrRealtiveLayout.Visibility = ViewStates.Visible;
            viewholder.edtBatchNumberReport.Visibility = ViewStates.Visible;
            viewholder.edtBatchNumberReport.Focusable = false;
            viewholder.edtBatchNumberReport.Enabled = false;
            viewholder.edtManufactureNation.Enabled = false;
            // Invisible rather than Gone, so the button still takes up its space in the row
            // layout.
            viewholder.btnAddDeletePopup.Visibility = ViewStates.Invisible;
            // The drop-down button is only hidden here and never set back to visible, so a
            // recycled row keeps it hidden.
            if (!isVisible)
            {
                viewholder.imgBtnDropDownACBatchNumber.Visibility = ViewStates.Invisible;
            }
            // isDefault is a nullable flag. Both null and false hide the tick, and only true shows
            // it.
            if (items[position].isDefault == null)
            {
                viewholder.imgTickIcon.Visibility = ViewStates.Invisible;
            }
            else
            {
                viewholder.imgTickIcon.Visibility = items[position].isDefault == true ? ViewStates.Visible : ViewStates.Invisible;
            }

            // Nation and batch number come from the same item, so a row never mixes two entries.
            viewholder.edtBatchNumberReport.Text = item.BatchNo;
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The parent supplies layout params, but the row is not attached here because
            // RecyclerView attaches it.
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.BatchSummaryReportItems, parent, false);
            return new RecycleViewHolder(itemView);
        }

        /// <summary>
        /// Finds each row's controls by id once, when the row is inflated, so binds only set values
        /// on cached references.
        /// </summary>
        public class RecycleViewHolder : RecyclerView.ViewHolder
        {
            public ImageButton btnAddDeletePopup { get; set; }
            public ImageView imgTickIcon { get; set; }
            public ImageButton imgBtnDropDownACBatchNumber { get; set; }
            public AutoCompleteTextView edtManufactureNation { get; set; }
            public View editBSRView { get; set; }
            public EditText edtBatchNumberReport { get; set; }
            public RelativeLayout bsrRealtiveLayout { get; set; }
            /// <summary>
            /// Each lookup returns null if the BatchSummaryReportItems layout lacks that id. The
            /// bind code uses the fields without checking for null.
            /// </summary>
            public RecycleViewHolder(View itemView) : base(itemView)
            {
                btnAddDeletePopup = itemView.FindViewById<ImageButton>(Resource.Id.btnAddDeletePopup);
                imgTickIcon = itemView.FindViewById<ImageView>(Resource.Id.imgTickIcon);
                imgBtnDropDownACBatchNumber = itemView.FindViewById<ImageButton>(Resource.Id.imgBtnDropDownACBatchNumber);
                edtManufactureNation = itemView.FindViewById<AutoCompleteTextView>(Resource.Id.edtManufactureNation);
                edtBatchNumberReport = itemView.FindViewById<EditText>(Resource.Id.edtBatchNumberReport);
                bsrRealtiveLayout = itemView.FindViewById <RelativeLayout >(Resource.Id.bsrRealtiveLayout);
                editBSRView = itemView.FindViewById<View>(Resource.Id.editBSRView);
            }
        }

    }
}
