// Stand-in for android.graphics.Bitmap: keeps its size and pixels; Compress writes the pixels as PNG data
// (the stand-in has no JPEG encoder, and every decoder reads PNG).
using System;
using System.IO;
using System.IO.Compression;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        int[] pixels;

        internal Bitmap(int width, int height, Config config)
        {
            Width = width;
            Height = height;
            this.config = config ?? Config.Argb8888;
            IsMutable = true;
        }

        public int Width { get; }

        public int Height { get; }

        Config config;

        public Config GetConfig()
        {
            return config;
        }

        /// <summary>A new bitmap with the same size and pixels.</summary>
        public Bitmap Copy(Config config, bool isMutable)
        {
            var result = new Bitmap(Width, Height, config) { IsMutable = isMutable };
            if (pixels != null)
            {
                Array.Copy(pixels, result.Pixels, pixels.Length);
            }
            return result;
        }

        public bool IsMutable { get; internal set; }

        public bool IsRecycled { get; private set; }

        int[] Pixels
        {
            get { return pixels ?? (pixels = new int[Width * Height]); }
        }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("width and height must be > 0");
            }
            return new Bitmap(width, height, config);
        }

        public static Bitmap CreateBitmap(Bitmap src)
        {
            return CreateBitmap(src, 0, 0, src.Width, src.Height);
        }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
        {
            return CreateBitmap(source, x, y, width, height, null, false);
        }

        /// <summary>A copy of part of the source; a matrix that turns by 90 or 270 degrees swaps the size.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            if (x < 0 || y < 0 || x + width > source.Width || y + height > source.Height)
            {
                throw new ArgumentException("x + width must be <= bitmap.width()");
            }
            bool swap = m != null && Math.Abs(m.Rotation % 180) == 90;
            int w = (int)Math.Round((swap ? height : width) * (m?.ScaleX ?? 1));
            int h = (int)Math.Round((swap ? width : height) * (m?.ScaleY ?? 1));
            var result = new Bitmap(Math.Max(1, Math.Abs(w)), Math.Max(1, Math.Abs(h)), source.config) { IsMutable = false };
            // Pixels are copied only for a plain crop; a turned or scaled result keeps no pixels,
            // while Android draws the transformed source.
            if (source.pixels != null && !swap && w == width && h == height)
            {
                for (int row = 0; row < height; row++)
                {
                    Array.Copy(source.pixels, (y + row) * source.Width + x, result.Pixels, row * width, width);
                }
            }
            return result;
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            // Nearest-neighbour sampling whatever filter says, and no check for a zero or negative
            // size, which Android rejects with IllegalArgumentException.
            var result = new Bitmap(dstWidth, dstHeight, src.config) { IsMutable = false };
            if (src.pixels != null)
            {
                for (int yy = 0; yy < dstHeight; yy++)
                {
                    for (int xx = 0; xx < dstWidth; xx++)
                    {
                        result.Pixels[yy * dstWidth + xx] = src.pixels[(yy * src.Height / dstHeight) * src.Width + xx * src.Width / dstWidth];
                    }
                }
            }
            return result;
        }

        public void SetConfig(Config config)
        {
            this.config = config;
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (IsRecycled)
            {
                throw new InvalidOperationException("Can't compress a recycled bitmap");
            }
            // Quality is ignored here as well as format.
            WritePng(stream);
            return true;
        }

        void WritePng(Stream stream)
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var line = new byte[1 + Width * 4];
                for (int y = 0; y < Height; y++)
                {
                    for (int x = 0; x < Width; x++)
                    {
                        int c = pixels == null ? -1 : pixels[y * Width + x];
                        line[1 + x * 4] = (byte)(c >> 16);
                        line[2 + x * 4] = (byte)(c >> 8);
                        line[3 + x * 4] = (byte)c;
                        line[4 + x * 4] = (byte)(c >> 24);
                    }
                    z.Write(line, 0, line.Length);
                }
            }
            stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            BigEndian(header, 0, Width);
            BigEndian(header, 4, Height);
            header[8] = 8;
            header[9] = 6;
            Chunk(stream, "IHDR", header);
            Chunk(stream, "IDAT", raw.ToArray());
            Chunk(stream, "IEND", new byte[0]);
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BigEndian(b, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                b[4 + i] = (byte)type[i];
            }
            Array.Copy(data, 0, b, 8, data.Length);
            uint crc = 0xffffffff;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            BigEndian(b, 8 + data.Length, (int)~crc);
            s.Write(b, 0, b.Length);
        }

        public void Recycle()
        {
            IsRecycled = true;
            pixels = null;
        }

        public sealed class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();
            public static readonly Config Rgb565 = new Config();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static readonly CompressFormat Jpeg = new CompressFormat();
        }
    }
}
