// Stand-in for android.text.Layout and StaticLayout: the size of a block of text (0.6 em a character, one line
// per width); drawing does nothing.
using Java.Lang;

namespace Android.Text
{
    public abstract class Layout : Java.Lang.Object
    {
        public int Width { get; protected set; }

        public int Height { get; protected set; }

        public void Draw(Android.Graphics.Canvas canvas)
        {
        }

        public enum Alignment
        {
            AlignCenter = 2,
        }
    }

    public class StaticLayout : Layout
    {
        StaticLayout(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public sealed class Builder : Java.Lang.Object
        {
            readonly string text;
            readonly TextPaint paint;
            readonly int width;

            Builder(string text, TextPaint paint, int width)
            {
                this.text = text;
                this.paint = paint;
                this.width = width;
            }

            public static Builder Obtain(string source, int start, int end, TextPaint paint, int width)
            {
                return new Builder(source.Substring(start, end - start), paint, width);
            }

            /// <summary>
            /// Alignment is ignored here, while Android places each line by it.
            /// </summary>
            public Builder SetAlignment(Alignment alignment)
            {
                return this;
            }

            /// <summary>
            /// Spacing is ignored here: Build always uses 1.2 times the text size per line, while
            /// Android applies spacingAdd and spacingMult.
            /// </summary>
            public Builder SetLineSpacing(float spacingAdd, float spacingMult)
            {
                return this;
            }

            public StaticLayout Build()
            {
                float textWidth = paint.MeasureText(text);
                int lines = width <= 0 ? 1 : (int)System.Math.Max(1, System.Math.Ceiling(textWidth / width));
                return new StaticLayout(width, (int)(lines * paint.TextSize * 1.2f));
            }
        }
    }
}
