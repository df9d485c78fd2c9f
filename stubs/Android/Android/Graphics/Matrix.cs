// Stand-in for android.graphics.Matrix: keeps the scale and rotation that bitmap copies use.
namespace Android.Graphics
{
    public class Matrix : Java.Lang.Object
    {
        internal float ScaleX { get; private set; } = 1;

        internal float ScaleY { get; private set; } = 1;

        internal float Rotation { get; private set; }

        public bool PostRotate(float degrees)
        {
            Rotation += degrees;
            return true;
        }

        public bool PreRotate(float degrees)
        {
            return PostRotate(degrees);
        }

        public bool PostScale(float sx, float sy)
        {
            ScaleX *= sx;
            ScaleY *= sy;
            return true;
        }

        public bool PostScale(float sx, float sy, float px, float py)
        {
            return PostScale(sx, sy);
        }

        public bool PreScale(float sx, float sy)
        {
            return PostScale(sx, sy);
        }
    }
}
