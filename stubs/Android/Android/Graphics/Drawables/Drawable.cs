// Stand-in for android.graphics.drawable Drawable, BitmapDrawable and ColorDrawable: values, nothing is drawn.
namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        /// <summary>The drawable resource it came from (0 if none).</summary>
        internal int ResourceId { get; private set; }

        internal static Drawable FromResource(int id)
        {
            return new ResourceDrawable { ResourceId = id };
        }

        public override string ToString()
        {
            return ResourceId != 0 ? "@drawable/" + StandIn.AppResources.Current.NameOf(ResourceId) : base.ToString();
        }

        sealed class ResourceDrawable : Drawable
        {
        }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable()
        {
        }

        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public void SetTileModeXY(Shader.TileMode xmode, Shader.TileMode ymode)
        {
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}
