// Stand-in for Android.Graphics.Color: an ARGB colour value.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(int r, int g, int b) : this(255, r, g, b)
        {
        }

        Color(int a, int r, int g, int b)
        {
            argb = (a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff);
        }

        public static Color Black
        {
            get { return new Color(unchecked((int)0xff000000)); }
        }

        public static Color DarkGray
        {
            get { return new Color(unchecked((int)0xff444444)); }
        }

        public static Color Gray
        {
            get { return new Color(unchecked((int)0xff888888)); }
        }

        public static Color LightGray
        {
            get { return new Color(unchecked((int)0xffcccccc)); }
        }

        public static Color Red
        {
            get { return new Color(unchecked((int)0xffff0000)); }
        }

        public static Color White
        {
            get { return new Color(unchecked((int)0xffffffff)); }
        }

        public static Color Yellow
        {
            get { return new Color(unchecked((int)0xffffff00)); }
        }

        public static Color Transparent
        {
            get { return new Color(0); }
        }

        public static Color Rgb(int red, int green, int blue)
        {
            return new Color(red, green, blue);
        }

        /// <summary>#RGB, #ARGB, #RRGGBB or #AARRGGBB.</summary>
        public static Color ParseColor(string colorString)
        {
            string s = colorString?.Trim() ?? "";
            if (!s.StartsWith("#") || !uint.TryParse(s.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v))
            {
                throw new ArgumentException("Unknown color");
            }
            switch (s.Length - 1)
            {
                case 3:
                    return new Color(255, (int)(v >> 8 & 0xf) * 17, (int)(v >> 4 & 0xf) * 17, (int)(v & 0xf) * 17);
                case 4:
                    return new Color((int)(v >> 12 & 0xf) * 17, (int)(v >> 8 & 0xf) * 17, (int)(v >> 4 & 0xf) * 17, (int)(v & 0xf) * 17);
                case 6:
                    return new Color(unchecked((int)(v | 0xff000000)));
                case 8:
                    return new Color(unchecked((int)v));
                default:
                    throw new ArgumentException("Unknown color");
            }
        }

        public int ToArgb()
        {
            return argb;
        }

        public static implicit operator int(Color c)
        {
            return c.argb;
        }

        public override string ToString()
        {
            return "#" + argb.ToString("x8");
        }
    }
}
