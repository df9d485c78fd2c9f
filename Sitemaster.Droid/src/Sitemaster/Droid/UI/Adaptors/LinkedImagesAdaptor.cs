/*
 * Feeds a RecyclerView grid from a list of MediaPhotosBO, one cell per item. Each bind first makes
 * sure the item has a local file. It then looks for a matching file in a Thumbnails folder beside
 * that file and falls back to the full image when none exists, and it shows or hides a
 * representative marker. The click handler is attached once per holder when it is created, and it
 * passes the tapped position and the adapter to whatever listener SetOnItemClickListener last
 * stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster;
using Sitemaster.Models.BusinessModel;
using static Sitemaster.Droid.UI.Adaptors.LinkedImagesHolder;

namespace Sitemaster.Droid.UI.Adaptors
{
    public class LinkedImagesAdaptor : RecyclerView.Adapter
    {
        private Android.App.Activity context;
        public List<MediaPhotosBO> images;
        private LinkedImagesHolder.OnItemLinkedClickListener mItemClickListener;
        /// <summary>
        /// Sized to the image count when the adapter is constructed, with every entry false.
        /// </summary>
        public bool[] listBool { get; set; }

        public LinkedImagesAdaptor(Android.App.Activity c, List<MediaPhotosBO> List_Media_Photos)
        {
            context = c;
            images = List_Media_Photos;
            listBool = new Boolean[images.Count];
        }

        public LinkedImagesAdaptor()
        {
        }

        public override int ItemCount
        {
            get { return images.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as LinkedImagesHolder;

            // The overlay image is hidden on every bind, whatever the item.
            viewHolder.imageView2.Visibility = ViewStates.Invisible;

            // An item with no local path gets one from StoreLostImagestoLocalStorage, and the
            // result is written back onto the item, so later binds of that item skip this step.
            if (string.IsNullOrEmpty(images[position].ImageLocalPath))
            {
                images[position].ImageLocalPath = BitmapHelpers.StoreLostImagestoLocalStorage
                                                              (images[position]);
            }

            var imgName = System.IO.Path.GetFileName(images[position].ImageLocalPath);
            // For a local path of /data/x/photo.jpg, the thumbnail looked for is
            // /data/x/Thumbnails/photo.jpg.
            string imagePath = System.IO.Path.GetDirectoryName(images[position].ImageLocalPath) + "/Thumbnails/" + imgName;

            // When no thumbnail file exists, createthumbnails is called, but this bind still shows
            // the full-size image at the local path.
            if (!File.Exists(imagePath))
            {
                BitmapHelpers.createthumbnails(images[position].ImageLocalPath);
                imagePath = images[position].ImageLocalPath;
            }
            viewHolder.imageView.SetImageURI(Android.Net.Uri.Parse(imagePath));
            viewHolder.imageView.SetScaleType(ImageView.ScaleType.CenterCrop);

            // The representative marker is set on every bind so a recycled holder never shows it
            // for another row.
            if (images[position].IsReprPhoto == true)
            {
                viewHolder.imgLinkedRep.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.imgLinkedRep.Visibility = ViewStates.Invisible;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.LinkedImageGridView, parent, false);
            var holder = new LinkedImagesHolder(itemView);
            // One handler per holder; the position is read at tap time from the current binding.
            itemView.Click += delegate
            {
                int position = holder.AdapterPosition;
                // AdapterPosition is NoPosition when the holder has no current adapter position,
                // and such taps are dropped, as are taps made while no listener is set.
                if (mItemClickListener != null && position != RecyclerView.NoPosition)
                    mItemClickListener.OnItemClick(position, this);
            };
            return holder;
        }

        /// <summary>
        /// Only one listener is held, so each call replaces the previous one.
        /// </summary>
        public void SetOnItemClickListener(LinkedImagesHolder.OnItemLinkedClickListener listener)
        {
            this.mItemClickListener = listener;
        }
    }
}
