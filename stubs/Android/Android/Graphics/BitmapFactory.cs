// Stand-in for android.graphics.BitmapFactory: reads the size of PNG and JPEG data; the pixels stay blank.
using System;
using System.IO;

namespace Android.Graphics
{
    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeFile(string pathName)
        {
            return DecodeFile(pathName, null);
        }

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            return File.Exists(pathName) ? DecodeByteArray(File.ReadAllBytes(pathName), 0, (int)new FileInfo(pathName).Length, opts) : null;
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            return DecodeByteArray(data, offset, length, null);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            if (!Size(data, offset, length, out int w, out int h))
            {
                return null;
            }
            int sample = Math.Max(1, opts?.InSampleSize ?? 1);
            w = Math.Max(1, w / sample);
            h = Math.Max(1, h / sample);
            if (opts != null)
            {
                opts.OutWidth = w;
                opts.OutHeight = h;
                if (opts.InJustDecodeBounds)
                {
                    return null;
                }
            }
            return new Bitmap(w, h, opts?.InPreferredConfig) { IsMutable = opts?.InMutable ?? false };
        }

        /// <summary>Drawables of the app are placeholders; a bitmap resource decodes as a 1 x 1 bitmap.</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            string file = StandIn.AppResources.Current.FileOf(id);
            if (file != null && (file.EndsWith(".png") || file.EndsWith(".jpg")))
            {
                return DecodeFile(file) ?? new Bitmap(1, 1, null);
            }
            return new Bitmap(1, 1, null);
        }

        static bool Size(byte[] d, int o, int n, out int w, out int h)
        {
            w = h = 0;
            if (n > 24 && d[o] == 137 && d[o + 1] == 80 && d[o + 2] == 78 && d[o + 3] == 71)
            {
                w = d[o + 16] << 24 | d[o + 17] << 16 | d[o + 18] << 8 | d[o + 19];
                h = d[o + 20] << 24 | d[o + 21] << 16 | d[o + 22] << 8 | d[o + 23];
                return w > 0 && h > 0;
            }
            if (n > 4 && d[o] == 0xff && d[o + 1] == 0xd8)
            {
                int i = o + 2;
                while (i + 9 < o + n && d[i] == 0xff)
                {
                    int marker = d[i + 1];
                    int len = d[i + 2] << 8 | d[i + 3];
                    if (marker >= 0xc0 && marker <= 0xcf && marker != 0xc4 && marker != 0xc8 && marker != 0xcc)
                    {
                        h = d[i + 5] << 8 | d[i + 6];
                        w = d[i + 7] << 8 | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }

            public int InSampleSize { get; set; }

            public bool InMutable { get; set; }

            public bool InPurgeable { get; set; }

            public Bitmap.Config InPreferredConfig { get; set; }

            public int OutWidth { get; set; }

            public int OutHeight { get; set; }
        }
    }
}
