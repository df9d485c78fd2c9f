// Stand-in for androidx.core.content ContextCompat and FileProvider.
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return context.CheckSelfPermission(permission);
        }

        /// <summary>
        /// The context is ignored here, while AndroidX resolves the color through its resources and
        /// theme.
        /// </summary>
        public static int GetColor(Context context, int id)
        {
            return Resources.ColorValue(id);
        }

        public static ColorStateList GetColorStateList(Context context, int id)
        {
            return new ColorStateList(Resources.ColorValue(id));
        }

        public static Drawable GetDrawable(Context context, int id)
        {
            return context.Resources.GetDrawable(id);
        }
    }

    /// <summary>Gives content:// uris for the app's files; the authority must be the one the manifest declares.</summary>
    public class FileProvider : Java.Lang.Object
    {
        /// <summary>
        /// Unlike AndroidX, files outside the provider's declared paths are not rejected.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            if (!StandIn.Device.Providers.Contains(authority))
            {
                throw new System.ArgumentException("Couldn't find meta-data for provider with authority " + authority);
            }
            return Android.Net.Uri.ForFile(authority, file.AbsolutePath);
        }
    }
}
