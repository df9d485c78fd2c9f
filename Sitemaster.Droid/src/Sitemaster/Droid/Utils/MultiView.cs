/*
 * Fills a view the size of a bitmap with two colored triangles that split the rectangle along its
 * diagonal from bottom-left to top-right. The bitmap supplies only the width and height, and its
 * pixels are never drawn. The upper-left triangle uses the first color and the lower-right
 * triangle uses the second.
 */
using Android.Content;
using Android.Graphics;
using Path = Android.Graphics.Path;
using Android.Views;

namespace Sitemaster.Droid.Utils
{
    public class MultiView : View
    {
        private Bitmap bitmap;
        private float[] positions;

        private Color CSSColor;
        private Color PrevColor;

        public MultiView(Context context, Bitmap _bitmap, Color _CSSColor, Color _PrevColor, float[] _positions)
            : base(context)
        {
            this.CSSColor = _CSSColor;
            this.PrevColor = _PrevColor;
            this.bitmap = _bitmap;
            this.positions = _positions;
            // Reading the bitmap's Width here means a null bitmap throws during construction.
            this.LayoutParameters = new ViewGroup.LayoutParams(bitmap.Width, bitmap.Height);
        }


        public override void Draw(Canvas canvas)
        {
            // The base drawing runs first, so the triangles paint over any background.
            base.Draw(canvas);

            // For a 100x50 bitmap, the corners are (0,0), (0,50), (100,0) and (100,50).
            Point[] points = new Point[4];
            points[0] = new Point(0, 0);
            points[1] = new Point(0, this.bitmap.Height);
            points[2] = new Point(this.bitmap.Width, 0);
            points[3] = new Point(this.bitmap.Width, this.bitmap.Height);
            var paint = new Paint();
            paint.Color = this.CSSColor;
            paint.SetStyle(Android.Graphics.Paint.Style.Fill);

            var mPath1 = new Path();
            // Define the triangle vertices in the bitmap's coordinate system
            mPath1.MoveTo((float)points[0].X, (float)points[0].Y);
            mPath1.LineTo((float)points[1].X, (float)points[1].Y);
            mPath1.LineTo((float)points[2].X, (float)points[2].Y);
            // The path is drawn without Close, but a fill still closes it back to the start point.
            canvas.DrawPath(mPath1, paint);

            // Create a Paint object
            var secondPaint = new Paint();
            secondPaint.Color = this.PrevColor;
            secondPaint.SetStyle(Android.Graphics.Paint.Style.Fill);

            // Create a Path object
            var mPath2 = new Path();
            // Define the triangle vertices in the bitmap's coordinate system
            mPath2.MoveTo((float)points[1].X, (float)points[1].Y);
            // Both triangles share points 1 and 2, so together they cover the whole rectangle
            // without a gap.
            mPath2.LineTo((float)points[2].X, (float)points[2].Y);
            mPath2.LineTo((float)points[3].X, (float)points[3].Y);

            // Draw the Path on the canvas
            canvas.DrawPath(mPath2, secondPaint);
        }
    }
}
