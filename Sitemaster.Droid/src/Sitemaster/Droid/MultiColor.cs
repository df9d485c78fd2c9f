/*
 * Paints a rectangle the size of a given bitmap as two solid triangles split along the diagonal
 * from bottom-left to top-right. The constructor stores the colours and sizes the layout from the
 * bitmap; Draw fills the upper-left triangle with one colour and the lower-right with the other,
 * reading only the bitmap's width and height.
 */
using Android.Content;
using Android.Graphics;
using Path = Android.Graphics.Path;
using Android.Views;

namespace Sitemaster.Droid
{
    public class MultiColor : View
    {
        private Bitmap bitmap;
        private float[] positions;
        private global::Android.Graphics.Color CSSColor;
        private global::Android.Graphics.Color PrevColor;

        public MultiColor(Context context, Bitmap _bitmap, global::Android.Graphics.Color _CSSColor, global::Android.Graphics.Color _PrevColor, float[] _positions) : base(context)
        {
            CSSColor = _CSSColor;
            PrevColor = _PrevColor;
            bitmap = _bitmap;
            positions = _positions;

            // A 200x100 bitmap gives a 200x100 pixel layout; a null bitmap throws here.
            LayoutParameters = new ViewGroup.LayoutParams(bitmap.Width, bitmap.Height);
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);

            // Define quadrilateral points
            Point[] points = new Point[]
            {
                new Point(0, 0),                    // Top-left
                new Point(0, bitmap.Height),        // Bottom-left
                new Point(bitmap.Width, 0),         // Top-right
                new Point(bitmap.Width, bitmap.Height) // Bottom-right
            };


            // Draw first triangle (points 0, 1, 2)
            Paint paint1 = new Paint();
            // The upper-left triangle, made of the top-left, bottom-left and top-right corners,
            // takes the CSS colour.
            paint1.Color = CSSColor;
            paint1.SetStyle(Paint.Style.Fill);
            Path triangle1 = new Path();
            triangle1.MoveTo(points[0].X, points[0].Y);
            triangle1.LineTo(points[1].X, points[1].Y);
            triangle1.LineTo(points[2].X, points[2].Y);
            canvas.DrawPath(triangle1, paint1);

            // Draw second triangle (points 1, 2, 3)
            Paint paint2 = new Paint();
            // Drawn second, so along the shared diagonal this colour paints over the first.
            paint2.Color = PrevColor;
            paint2.SetStyle(Paint.Style.Fill);
            Path triangle2 = new Path();
            triangle2.MoveTo(points[1].X, points[1].Y);
            triangle2.LineTo(points[2].X, points[2].Y);
            triangle2.LineTo(points[3].X, points[3].Y);
            canvas.DrawPath(triangle2, paint2);

        }

    }
}
