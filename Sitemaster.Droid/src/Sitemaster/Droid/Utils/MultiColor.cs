/*
 * Bitmap-sized view that splits its rectangle along the diagonal from bottom-left to top-right.
 * The top-left triangle is filled with CSSColor and the bottom-right triangle with PrevColor.
 */
using Android.Content;
using Android.Graphics;
using Path = Android.Graphics.Path;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using Color = Android.Graphics.Color;

namespace Sitemaster.Droid.Utils
{ 
    public class MultiColor : View
    {
        Bitmap bitmap;
        float[] positions;
        private Color CSSColor;
        private Color PrevColor;
        // constructor
        public MultiColor(Context context, Bitmap _bitmap, Color _CSSColor,Color _PrevColor, float[] _positions) :
               base(context)
        {
            CSSColor = _CSSColor;
            PrevColor = _PrevColor;
            bitmap = _bitmap;
            positions = _positions;
            // The view takes the bitmap's pixel size, so the two triangles exactly cover the image
            // area.
            this.LayoutParameters = new ViewGroup.LayoutParams(bitmap.Width, bitmap.Height);
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);

           // The four corners are top-left, bottom-left, top-right and bottom-right; both
           // triangles share corners 1 and 2, which form the diagonal.
           Point[] _pointsTopTriangle = new Point[4];
            _pointsTopTriangle[0] = new Point(0, 0);
            _pointsTopTriangle[1] = new Point(0, bitmap.Height);
            _pointsTopTriangle[2] = new Point(bitmap.Width, 0);
            _pointsTopTriangle[3] = new Point(bitmap.Width, bitmap.Height);

            Paint paint = new Paint();
            paint.Color = CSSColor;
            paint.SetStyle(Paint.Style.Fill);

            Path pathTopTriangleCSS = new Path();

            // Top-left triangle: top-left, bottom-left, top-right. DrawPath closes a filled path
            // implicitly.
            pathTopTriangleCSS.MoveTo(_pointsTopTriangle[0].X, _pointsTopTriangle[0].Y);
            pathTopTriangleCSS.LineTo(_pointsTopTriangle[1].X, _pointsTopTriangle[1].Y);
            pathTopTriangleCSS.LineTo(_pointsTopTriangle[2].X, _pointsTopTriangle[2].Y);

            canvas.DrawPath(pathTopTriangleCSS, paint);

            Paint paintLast = new Paint();
            paintLast.Color =PrevColor;
            paintLast.SetStyle(Paint.Style.Fill);
            
            Path pathTopTriangleLast = new Path();

            // Bottom-right triangle: bottom-left, top-right, bottom-right; drawn second, so it
            // paints over the first triangle along the shared edge.
            pathTopTriangleLast.MoveTo(_pointsTopTriangle[1].X, _pointsTopTriangle[1].Y);
            pathTopTriangleLast.LineTo(_pointsTopTriangle[2].X, _pointsTopTriangle[2].Y);
            pathTopTriangleLast.LineTo(_pointsTopTriangle[3].X, _pointsTopTriangle[3].Y);

            canvas.DrawPath(pathTopTriangleLast, paintLast);
        }
    }
 
}
