// Stand-in for android.widget.ImageView and ImageButton: hold the image (resource, bitmap or uri) they show.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Widget
{
    public class ImageView : Android.Views.View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Drawable Drawable { get; private set; }

        /// <summary>The image resource last set (0 if none).</summary>
        public int ImageResource { get; private set; }

        internal Android.Net.Uri ImageUri { get; private set; }

        public void SetImageResource(int resId)
        {
            ImageResource = resId;
            Drawable = resId == 0 ? null : Drawable.FromResource(resId);
            ImageUri = null;
        }

        public void SetImageBitmap(Bitmap bm)
        {
            Drawable = bm == null ? null : new BitmapDrawable(Context?.Resources, bm);
            ImageResource = 0;
            ImageUri = null;
        }

        public void SetImageURI(Android.Net.Uri uri)
        {
            string file = uri == null ? null : Android.Net.Uri.FileOf(uri);
            SetImageBitmap(file == null ? null : BitmapFactory.DecodeFile(file));
            ImageUri = uri;
        }

        /// <summary>
        /// The body is empty, so the scale type is dropped. Android keeps it and scales the image
        /// by it.
        /// </summary>
        public void SetScaleType(ScaleType scaleType)
        {
        }

        /// <summary>
        /// The body is empty, so the setting is dropped. Android uses it to fit the view's bounds
        /// to the image.
        /// </summary>
        public void SetAdjustViewBounds(bool adjustViewBounds)
        {
        }

        internal override int ContentSize(bool width)
        {
            var bitmap = (Drawable as BitmapDrawable)?.Bitmap;
            return bitmap == null ? 0 : width ? bitmap.Width : bitmap.Height;
        }

        /// <summary>
        /// Only two of Android's scale types exist in this stub.
        /// </summary>
        public sealed class ScaleType : Java.Lang.Object
        {
            public static readonly ScaleType CenterCrop = new ScaleType();
            public static readonly ScaleType FitXy = new ScaleType();
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
            Clickable = true;
            Focusable = true;
        }

        public ImageButton(Context context, IAttributeSet attrs) : this(context)
        {
        }
    }
}
