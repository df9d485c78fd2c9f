/*
 * Lists specs as rows of name and status and reports a tapped row's position to a listener
 * supplied by the SpecView that owns the adapter. Each tap also sets the owner's hasClicked flag
 * and records the position, which GetClickedPosition returns afterwards. The isJotSpec flag given
 * at construction decides which of the listener's two callbacks every tap goes to.
 */
using Android.OS;
using Android.Widget;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Java.Interop;
using Plugin.CurrentActivity;
using SQLite;
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Provider;

namespace Sitemaster.Droid
{
    [Android.App.ActivityAttribute(Label = "DataListAdapter")]
    public class SpecViewAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Read on every bind and for the item count; the adapter keeps the caller's list, not a
        /// copy.
        /// </summary>
        public List<SpecView> dataListItem;
        SpecView.ItemClickListenerSiteSpec itemClickListenerSiteSpec;
        /// <summary>
        /// Last position reported by Mainview_Click; 0 until the first tap.
        /// </summary>
        int clickedPos;
        ViewHolder holder;
        SpecView context;
        RecyclerView recyclerView;
        bool isJotSpec;
        public SpecViewAdapter(List<SpecView> specList, SpecView.ItemClickListenerSiteSpec itemClickListenerSiteSpec,
            RecyclerView recyclerView,SpecView context,bool isJotSpec)
        {
            this.dataListItem = specList;
            this.itemClickListenerSiteSpec = itemClickListenerSiteSpec;
            this.recyclerView = recyclerView;
            this.context = context;
            this.isJotSpec = isJotSpec;
        }
     
        public override int ItemCount
        {
            get { return dataListItem.Count; }
        }
        /// <summary>
        /// The id is the position itself, so it changes when items move.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Returns the position of the most recent tap, for callers that need it after the listener
        /// has run.
        /// </summary>
        internal int GetClickedPosition()
        {
            return clickedPos;
        }
        // Replace the contents of a view (invoked by the layout manager)
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Detaching before attaching keeps exactly one click subscription on a holder however
            // often it is rebound.
            ViewHolderSpecData viewHolderSpecData = holder as ViewHolderSpecData;
            viewHolderSpecData.ItemView.Click -= Mainview_Click;
            viewHolderSpecData.ItemView.Click += Mainview_Click;
            // The ShipName view shows the spec's SpecName.
            viewHolderSpecData.ShipName.Text = dataListItem[position].SpecName;
            viewHolderSpecData.Status.Text = dataListItem[position].Status;
        }
        // Create new views (invoked by the layout manager)
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
                View vw = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row, parent,
                false);
                return new ViewHolderSpecData(vw);
        }
        /// <summary>
        /// Finds the tapped row's position from the RecyclerView instead of storing it at bind
        /// time, so recycled rows report their current position.
        /// </summary>
        private void Mainview_Click(object sender, EventArgs e)
        {
            context.hasClicked = true;
            clickedPos = recyclerView.GetChildAdapterPosition((sender as View));
            // Jot lists and spec lists share this adapter but go to different callbacks on the
            // same listener.
            if (isJotSpec)
            {
                itemClickListenerSiteSpec.onRecyclerviewJotItemClick((sender as View), clickedPos);
            }
            else
            {
                itemClickListenerSiteSpec.onRecyclerviewSpecItemClick((sender as View), clickedPos);
            }
        }
        /// <summary>
        /// Drops the holder reference and runs the Java object cleanup with disposing set to false,
        /// as a finalizer must.
        /// </summary>
        ~SpecViewAdapter()
        {
            holder = null;
            Dispose(false);
        }
        /// <summary>
        /// Looks up the three text views once per inflated row so binds only set text.
        /// </summary>
        public class ViewHolderSpecData : RecyclerView.ViewHolder
        {
            public TextView ShipName { get; set; }
            public TextView Status { get; set; }

            public TextView TimeModified { get; set; }
            public ViewHolderSpecData(View convertView) : base(convertView)
            {
                ShipName = convertView.FindViewById<TextView>(Resource.Id.txtshipName);
                Status = convertView.FindViewById<TextView>(Resource.Id.txtstatus);
                TimeModified = convertView.FindViewById<TextView>(Resource.Id.txttimemodified);
            }
        }
    }
}
