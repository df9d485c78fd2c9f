// Stand-in for android.graphics.Typeface and TypefaceStyle.
namespace Android.Graphics
{
    public class Typeface : Java.Lang.Object
    {
        internal Typeface(TypefaceStyle style)
        {
            Style = style;
        }

        public static Typeface Default { get; } = new Typeface(TypefaceStyle.Normal);

        public static Typeface DefaultBold { get; } = new Typeface(TypefaceStyle.Bold);

        public TypefaceStyle Style { get; }

        public static Typeface Create(Typeface family, TypefaceStyle style)
        {
            return new Typeface(style);
        }
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
    }
}
