/*
 * RecyclerView adapter that shows one row per LastDDSiteSpecMobBO, with its extent, coat type and
 * product name. OnCreateViewHolder gives each PhotoViewHolder the adapter's OnClick callback. A
 * tap on a row then comes back as the ItemClick event, carrying the row's position.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Tabs;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;

namespace Sitemaster.Droid.UI.Adaptors
{
    public class DDInfoCoatSystemAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Subscribers receive the tapped row's index, not the item, and must look it up in the
        /// same list.
        /// </summary>
        public event EventHandler<int> ItemClick;

        List<LastDDSiteSpecMobBO> data;

        public DDInfoCoatSystemAdapter(List<LastDDSiteSpecMobBO> data)
        {
            this.data = data;
        }

        /// <summary>
        /// Reads data.Count directly, so the list passed to the constructor must not be null.
        /// </summary>
        public override int ItemCount { get { return data.Count; } }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Assumes the holder was built by OnCreateViewHolder, that is, a PhotoViewHolder.
            PhotoViewHolder vh = holder as PhotoViewHolder;
            vh.Extent.Text = data[position].Extent;
            vh.CoatType.Text = data[position].Type;
            vh.Product.Text = data[position].ProductName;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.DDInfoItems, parent, false);
            PhotoViewHolder vh = new PhotoViewHolder(itemView, OnClick);
            return vh;
        }

        private void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }
    }
    public class PhotoViewHolder : RecyclerView.ViewHolder
    {
        public TextView CoatType { get; set; }

        public TextView Extent { get; set; }

        public TextView Product { get; set; }

        public PhotoViewHolder(View itemview, Action<int> listener) : base(itemview)
        {
            
            CoatType = itemview.FindViewById<TextView>(Resource.Id.txtDDCoatType);
            Extent = itemview.FindViewById<TextView>(Resource.Id.txtDDExtendValue);
            Product = itemview.FindViewById<TextView>(Resource.Id.txtProductCode);

            // The position is read when the tap happens, so a recycled holder reports the row it
            // currently shows.
            itemview.Click += (sender, e) => listener(base.Position);
        }
    }


}
