/*
 * Shows ship-part images as cropped thumbnails in a RecyclerView grid of card views. A parallel
 * bool array decides which cards show a check mark. On bind, an image without a local path is
 * first stored locally and the path written back onto the object. The thumbnail is then looked for
 * in a Thumbnails folder beside the image; if it is absent, one is created and the full image is
 * shown for that bind. Click and long-click handlers attach once per view holder and forward the
 * row's current layout position to listeners registered through the two setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Runtime;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
 using IO = Java.IO;
using Path = Android.Graphics.Path;
using Android;
using Android.Views;
using Sitemaster.Models.BusinessModel;
using System.IO;
using File = Java.IO.File;
using Color = Android.Graphics.Color;
using Android.Media;

namespace Sitemaster.Droid
{
    using System.Collections.Generic;
    using AndroidX.RecyclerView.Widget;
    using Android.App;
    using Android.Content;
    using Android.Views;
    using System;
    using Android.Widget;
    using Android.Util;
    using Path = System.IO.Path;
    using Sitemaster.Models.BusinessModel;
    using Android.Graphics;
    using System.Linq;
    using System.IO;

    [Activity(Label = "UnlinkedImagesAdapter")]
    public class UnlinkedImagesAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Kept from the constructor but not read by any method here.
        /// </summary>
        Activity context;
        public List<ShipPartImageBO> images;
        /// <summary>
        /// One flag per image, sized from the image count at construction. A true entry shows the
        /// check mark at that position the next time the row is bound.
        /// </summary>
        public bool[] listBool { get; set; }
        UnlinkedImagesHolder.OnItemClickListener mItemClickListener;
        UnlinkedImagesHolder.OnItemLongClickListener mItemLongClickListener;
        bool isLongClicked;
        public bool isEnable = false;

        public UnlinkedImagesAdapter(Activity c, List<ShipPartImageBO> List_SM_ML_ShipPartImages) : base()
        {
            context = c;
            images = List_SM_ML_ShipPartImages;
            // Every flag starts false, so no card shows a check mark until an entry is set.
            listBool = new bool[images.Count()];
        }

        UnlinkedImagesAdapter() : base()
        {
        }

        /// <summary>
        /// Reads images directly, so the adapter needs a non-null list.
        /// </summary>
        public override int ItemCount
        {
            get { return images.Count; }
        }

        /// <summary>
        /// Item ids equal positions, so an id follows the slot rather than the image when the list
        /// changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as UnlinkedImagesHolder;

            // The check-mark view is optional: if the layout lacks checkimg, the selection flag is
            // ignored.
            if (viewHolder?.checkImage != null)
            {
                if (listBool[position])
                {
                    viewHolder.checkImage.Visibility = ViewStates.Visible;
                }
                else
                {
                    viewHolder.checkImage.Visibility = ViewStates.Gone;
                }
            }

            // A position beyond the image list leaves the holder's previous picture in place.
            if (images != null && images.Count > position)
            {
                var image = images[position];
                // The stored path is written back onto the image object, so later binds of the
                // same item skip this step.
                if (String.IsNullOrEmpty(image.ImageLocalPath))
                    image.ImageLocalPath = BitmapHelpers.StoreLostImagestoLocalStorage(image);

                string fileNameThumnail = Path.GetFileName(image.ImageLocalPath);
                // For an image at /a/b/p.jpg this gives /a/b/Thumbnails/p.jpg.
                string thumbnailPathModified = Path.GetDirectoryName(image.ImageLocalPath) + "/Thumbnails/" + fileNameThumnail;
                if (!System.IO.File.Exists(thumbnailPathModified))
                {
                    // When no thumbnail file exists yet, one is requested and the full-size image
                    // is shown for this bind. A later bind checks again and uses the thumbnail
                    // once the file is there.
                    BitmapHelpers.createthumbnails(image.ImageLocalPath);
                    thumbnailPathModified = image.ImageLocalPath;
                }

                viewHolder.imageView.SetImageURI(Android.Net.Uri.Parse(thumbnailPathModified));
                // CenterCrop fills the card and trims the overflow, so thumbnails and full images
                // appear at the same size.
                viewHolder.imageView.SetScaleType(ImageView.ScaleType.CenterCrop);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.unlinkedimages_cardview, parent, false);

            UnlinkedImagesHolder holder = new UnlinkedImagesHolder(view);


            // Handlers are attached once, when the holder is created. LayoutPosition is read at
            // click time, so a recycled holder reports the row it currently shows.
            holder.ItemView.Click += (sender, e) =>
            {
                int position = holder.LayoutPosition;
                // With no listener registered, the click is ignored.
                mItemClickListener?.OnItemClick(position, this);
            };

            holder.ItemView.LongClick += (sender, e) =>
            {
                int position = holder.LayoutPosition;
                // The holder is passed along so the listener can reach its views, such as
                // checkImage, directly.
                mItemLongClickListener?.OnItemLongClick(position, this, holder);
            };
            return holder;
        }

        /// <summary>
        /// Replaces any earlier listener. Holders created before the call use the new one too,
        /// because the lambdas read the field on each click.
        /// </summary>
        public void SetOnItemClickListener(UnlinkedImagesHolder.OnItemClickListener listener)
        {
            mItemClickListener = listener;
        }
        public void SetOnItemLongClickListener(UnlinkedImagesHolder.OnItemLongClickListener listener)
        {
            mItemLongClickListener = listener;
        }

        }




    /// <summary>
    /// Caches the image and check-mark views of one card. It also declares the callback interfaces
    /// the adapter uses for click and long-click.
    /// </summary>
    public class UnlinkedImagesHolder : RecyclerView.ViewHolder
    {
        public ImageView imageView { get; set; }
        public ImageView checkImage;
        public interface OnItemClickListener
        {
            void OnItemClick(int position, UnlinkedImagesAdapter unlinkedImagesAdapter);
        }
        public interface OnItemLongClickListener
        {
            void OnItemLongClick(int position, UnlinkedImagesAdapter unlinkedImagesAdapter, UnlinkedImagesHolder holder);
        }
        public UnlinkedImagesHolder(View view) : base(view)
        {
            imageView = view.FindViewById<ImageView>(Resource.Id.logImageView);
            checkImage = view.FindViewById<ImageView>(Resource.Id.checkimg);

        }

    }
}
