/*
 * Row view holder for the linked-images grid that looks up its three ImageViews once, at
 * construction, and declares the callback interface through which the adapter reports taps.
 */
using Android.Graphics;
using Android.Provider;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Sitemaster.Droid.UI.Adaptors
{
    public class LinkedImagesHolder : RecyclerView.ViewHolder
    {
        public ImageView imageView { get; set; }
        public ImageView imageView2 { get; set; }
        public ImageView imgLinkedRep { get; set; }
        /// <summary>
        /// Receives the tapped position together with the adapter, so a handler can index that
        /// adapter's images list.
        /// </summary>
        public interface OnItemLinkedClickListener
        {
            void OnItemClick(int position, LinkedImagesAdaptor linkedImagesAdapter);
        }
        public LinkedImagesHolder(View view) : base(view)
        {
            imageView = view.FindViewById<ImageView>(Resource.Id.photoImage);
            imageView2 = view.FindViewById<ImageView>(Resource.Id.imageOverlay);
            imgLinkedRep = view.FindViewById<ImageView>(Resource.Id.imgLinkedRepresentative);
        }
    }
}
