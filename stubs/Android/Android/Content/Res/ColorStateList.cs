// Stand-in for android.content.res.ColorStateList (one colour for every state).
namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int color)
        {
            DefaultColor = color;
        }

        public int DefaultColor { get; }

        public static ColorStateList ValueOf(Android.Graphics.Color color)
        {
            return new ColorStateList(color.ToArgb());
        }
    }
}
