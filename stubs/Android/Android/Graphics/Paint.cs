// Stand-in for android.graphics.Paint: the style and colour values; text is measured at 0.6 em a character.
namespace Android.Graphics
{
    public class Paint : Java.Lang.Object
    {
        public Paint()
        {
        }

        public Paint(Paint paint)
        {
            Color = paint.Color;
            TextSize = paint.TextSize;
        }

        public Color Color { get; set; }

        public float TextSize { get; set; } = 28;

        public float StrokeWidth { get; set; }

        public Typeface Typeface { get; set; }

        internal Style PaintStyle { get; private set; } = Style.Fill;

        internal Shader Shader { get; private set; }

        public void SetStyle(Style style)
        {
            PaintStyle = style;
        }

        public Shader SetShader(Shader shader)
        {
            Shader = shader;
            return shader;
        }

        public float MeasureText(string text)
        {
            return (text?.Length ?? 0) * TextSize * 0.6f;
        }

        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            bounds.Set(0, (int)-TextSize, (int)MeasureText(text.Substring(start, end - start)), 0);
        }

        public sealed class Style : Java.Lang.Object
        {
            public static readonly Style Fill = new Style();
        }
    }
}
