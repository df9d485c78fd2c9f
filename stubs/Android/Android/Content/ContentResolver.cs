// Stand-in for android.content.ContentResolver: opens the files behind file:// and FileProvider content:// uris.
using System.IO;
using Android.Database;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            return File.OpenRead(Android.Net.Uri.FileOf(uri));
        }

        public string GetType(Android.Net.Uri uri)
        {
            string file = Android.Net.Uri.FileOf(uri);
            // Only jpg, jpeg, png and pdf names get a type here, others null; Android asks the
            // provider.
            switch (Path.GetExtension(file)?.ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg":
                    return "image/jpeg";
                case ".png":
                    return "image/png";
                case ".pdf":
                    return "application/pdf";
                default:
                    return null;
            }
        }

        /// <summary>One row with the file's path (_data) and name (_display_name).</summary>
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            string file = Android.Net.Uri.FileOf(uri);
            return file == null ? null : new Cursor(file);
        }
    }
}
