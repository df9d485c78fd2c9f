/*
 * Shows one tank hull picture built from image bytes, with a background color or an outline
 * overlay chosen by zone state. The constructor stores its inputs and then calls InitializeViews.
 * InitializeViews decodes and scales the bitmap, and mirrors it when the image type is "S". It
 * then places the bitmap in the inflated image view and applies the zone coloring. The final
 * bitmap is reused by the overlay, so the coloring step must run after the decode, scale and flip.
 */
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Views;
using Android.Widget;
using Sitemaster.Droid.Utils;
using Sitemaster.Models.BusinessModel;
using System.Collections.Generic;
using static AndroidX.RecyclerView.Widget.RecyclerView;

namespace Sitemaster.Droid
{
    public class HorizontalTankView : RelativeLayout
    {
        List<CheckBox> checkBoxList = new List<CheckBox>();
        private ImageView hullImageView;
        private float scale;
        public BELRANIXTankLLVBO obj;
        private bool shouldHide;
        private Context context;
        private string pictoColor;

        List<MultizoneBO> MultiZoneId = new List<MultizoneBO>();

        /// <summary>
        /// The layout is inflated before the hull view is looked up, because FindViewById only
        /// searches children that already exist.
        /// </summary>
        public HorizontalTankView(Context context, BELRANIXTankLLVBO data, float scale, bool isZoomedOut, string pictoColor, List<MultizoneBO> MultiZoneIds) : base(context)
        {
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            layoutParams.SetMargins(0, 0, 0, 0);
            LayoutParameters = layoutParams;

            Inflate(context, Resource.Layout.horizontal_tank_view, this);
            hullImageView = this.FindViewById<ImageView>(Resource.Id.hull_image_view);
            this.context = context;
            obj = data;
            shouldHide = isZoomedOut;
            this.scale = scale;
            MultiZoneId = MultiZoneIds;
            this.pictoColor = pictoColor;

            InitializeViews();
        }
        private void InitializeViews()
        {
            hullImageView.SetAdjustViewBounds(true);
            hullImageView.SetScaleType(ImageView.ScaleType.FitXy);
            Bitmap tankBitmap = ResizeAndRotate(obj);
            // ToUpper makes the "S" check case-insensitive. A null LLVImageType would throw here.
            if (obj.LLVImageType.ToUpper().Equals("S"))
            {
                tankBitmap = FlipImage(tankBitmap);
            }
            hullImageView.SetImageBitmap(tankBitmap);            
            ApplyMultiColor(obj, this, MultiZoneId, tankBitmap);
        }

        /// <summary>
        /// Decodes ImageInBytes and passes BitmapHelpers a matrix that scales both axes by the same
        /// factor. The using block disposes the decoded bitmap, so only the returned copy stays
        /// alive.
        /// </summary>
        private Bitmap ResizeAndRotate(BELRANIXTankLLVBO data)
        {
            using (var bitmap = BitmapFactory.DecodeByteArray(data.ImageInBytes, 0, data.ImageInBytes.Length))
            {
                var matrix = new Matrix();
                matrix.PreScale(scale, scale);
                Bitmap bitmap2 = Bitmap.CreateBitmap(bitmap, 1, 1, bitmap.Width - 2, bitmap.Height - 2);
                return BitmapHelpers.CreateScaledCopy(bitmap, matrix);
            }
        }

        /// <summary>
        /// The using block disposes the input bitmap, so callers must replace their reference with
        /// the result. PostScale(-1, 1) around the center mirrors the image left to right: at width
        /// 200, px is 100 and x=0 maps to 200.
        /// </summary>
        private Bitmap FlipImage(Bitmap bitmap)
        {
            using (bitmap)
            {
                Matrix matrix = new Matrix();
                float px = bitmap.Width / (float)2;
                float py = bitmap.Height / (float)2;
                matrix.PostScale(-1, 1, px, py);
                return Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
            }
        }

        private void ApplyMultiColor(BELRANIXTankLLVBO obj, RelativeLayout containerView, List<MultizoneBO> multiZoneBOs, Bitmap tankBitmap)
        {

            // Light gray is the default whenever no zone matches or the list is null.
            containerView.SetBackgroundColor(Color.LightGray);

            if (multiZoneBOs != null)
            {
                foreach (var zone in multiZoneBOs)
                {
                    // Only the first zone whose ZoneId equals HullMapId decides the result, and
                    // each branch that matches breaks the loop.
                    if (obj.HullMapId == zone.ZoneId && zone.Active)
                    {
                        if (pictoColor == null)
                            break;

                        // pictoColor is stored without '#', so "FF0000" becomes "#FF0000".
                        Color color = Color.ParseColor("#" + pictoColor);
                        containerView.SetBackgroundColor(color);
                        break;
                    }
                    else if (obj.HullMapId == zone.ZoneId && !zone.Active)
                    {
                        StrokeView MultiSurveyBoM = new StrokeView(context, tankBitmap,pictoColor);
                        // Index 0 puts the overlay behind the inflated hull image.
                        containerView.AddView(MultiSurveyBoM, 0);
                        break;
                    }
                    else
                    {
                        containerView.SetBackgroundColor(Color.LightGray);
                    }
                }
            }
        }
    }
}
