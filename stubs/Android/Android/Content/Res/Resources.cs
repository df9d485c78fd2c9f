// Stand-in for android.content.res.Resources: strings, colours, drawables and dimensions of the app's Resources folder.
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using StandIn;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources App = new Resources();
        static readonly Resources system = new Resources();
        readonly Configuration configuration = new Configuration();

        public static Resources System
        {
            get { return system; }
        }

        public DisplayMetrics DisplayMetrics
        {
            get { return Screen.Metrics; }
        }

        public Configuration Configuration
        {
            get { return configuration; }
        }

        static AppResources Table
        {
            get { return AppResources.Current; }
        }

        public string GetString(int id)
        {
            return Table.Value(id) ?? throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
        }

        public string[] GetStringArray(int id)
        {
            return Table.Array(id) ?? throw new NotFoundException("Array resource ID #0x" + id.ToString("x"));
        }

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            int colon = name.IndexOf(':');
            if (colon >= 0)
            {
                defPackage = name.Substring(0, colon);
                name = name.Substring(colon + 1);
            }
            int slash = name.IndexOf('/');
            if (slash >= 0)
            {
                defType = name.Substring(0, slash);
                name = name.Substring(slash + 1);
            }
            return Table.Find(defType, name, defPackage);
        }

        public Color GetColor(int id)
        {
            return new Color(ColorValue(id));
        }

        internal static int ColorValue(int id)
        {
            string value = Table.Value(id) ?? throw new NotFoundException("Color resource ID #0x" + id.ToString("x"));
            return Color.ParseColor(value).ToArgb();
        }

        public Drawable GetDrawable(int id)
        {
            return Drawable.FromResource(id);
        }

        public int GetDimensionPixelSize(int id)
        {
            string value = Table.DimensionValue(id) ?? throw new NotFoundException("Dimension resource ID #0x" + id.ToString("x"));
            // Math.Round rounds halves to even (2.5 gives 2), and a tiny value gives 0; Android
            // rounds halves away from zero and keeps a non-zero size at least 1 pixel.
            return (int)Math.Round(AppResources.Dimension(value));
        }

        public void UpdateConfiguration(Configuration config, DisplayMetrics metrics)
        {
            configuration.FontScale = config.FontScale;
            configuration.Locale = config.Locale;
            if (metrics != null)
            {
                Screen.Metrics.ScaledDensity = metrics.ScaledDensity;
            }
        }

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }

        public class Theme : Java.Lang.Object
        {
            public TypedArray ObtainStyledAttributes(int[] attrs)
            {
                return new TypedArray(attrs);
            }
        }
    }
}
