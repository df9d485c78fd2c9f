// Stand-in for android.net.Uri: file://, content:// (FileProvider), tel:, mailto: and http(s) uris.
using System;

namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        /// <summary>The device file behind a FileProvider uri (content://authority/root/PATH).</summary>
        internal string LocalPath { get; private set; }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            // The path goes in unencoded here, while Android percent-encodes it, so a space
            // becomes %20 there.
            return new Uri("file://" + file.AbsolutePath) { LocalPath = file.AbsolutePath };
        }

        internal static Uri ForFile(string authority, string path)
        {
            return new Uri("content://" + authority + "/root" + path) { LocalPath = path };
        }

        /// <summary>The local file of a file:// or content:// uri (null for others).</summary>
        internal static string FileOf(Uri uri)
        {
            if (uri.LocalPath != null)
            {
                return uri.LocalPath;
            }
            if (uri.text.StartsWith("file://"))
            {
                return uri.text.Substring(7);
            }
            int root = uri.text.IndexOf("/root/", StringComparison.Ordinal);
            return uri.text.StartsWith("content://") && root > 0 ? uri.text.Substring(root + 5) : null;
        }

        public override string ToString()
        {
            return text;
        }

        public override bool Equals(object obj)
        {
            return obj is Uri other && other.text == text;
        }

        public override int GetHashCode()
        {
            return text.GetHashCode();
        }

        public int DescribeContents()
        {
            return 0;
        }

        /// <summary>
        /// Writes nothing here, while Android writes the uri into the parcel.
        /// </summary>
        public void WriteToParcel(Android.OS.Parcel dest, Android.OS.ParcelableWriteFlags flags)
        {
        }
    }
}
