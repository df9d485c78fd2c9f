// Stand-in for android.media.ExifInterface: reads the orientation tag of a JPEG file.
using System.IO;

namespace Android.Media
{
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        readonly int orientation;

        public ExifInterface(string filename)
        {
            orientation = ReadOrientation(File.ReadAllBytes(filename));
        }

        public string GetAttribute(string tag)
        {
            // An image with no orientation tag gives "1" here, while Android gives null for a
            // missing tag; any other tag gives null here even when the file has it.
            return tag == TagOrientation ? orientation.ToString() : null;
        }

        static int ReadOrientation(byte[] d)
        {
            int i = 2;
            while (d.Length > 1 && d[0] == 0xff && d[1] == 0xd8 && i + 4 < d.Length && d[i] == 0xff)
            {
                int len = d[i + 2] << 8 | d[i + 3];
                if (d[i + 1] == 0xe1 && i + 10 < d.Length && d[i + 4] == 'E' && d[i + 5] == 'x' && d[i + 6] == 'i' && d[i + 7] == 'f')
                {
                    int t = i + 10;
                    bool le = d[t] == 'I';
                    int U16(int p) => le ? d[p] | d[p + 1] << 8 : d[p] << 8 | d[p + 1];
                    int U32(int p) => le ? U16(p) | U16(p + 2) << 16 : U16(p) << 16 | U16(p + 2);
                    int ifd = t + U32(t + 4);
                    int count = U16(ifd);
                    for (int k = 0; k < count; k++)
                    {
                        int e = ifd + 2 + k * 12;
                        if (e + 12 <= d.Length && U16(e) == 0x0112)
                        {
                            return U16(e + 8);
                        }
                    }
                    return 1;
                }
                i += 2 + len;
            }
            return 1;
        }
    }
}
