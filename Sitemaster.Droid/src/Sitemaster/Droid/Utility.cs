using Android.Content;

namespace Sitemaster.Droid
{
    /// <summary>
    /// App-wide helpers: texts looked up by their resource name, and the flags that tell the
    /// camera menu which kind of screen opened it.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Set when the camera menu is opened from an inspection record.
        /// </summary>
        public static bool IsIR;

        /// <summary>
        /// Set when the camera menu is opened from a record list or a position map.
        /// </summary>
        public static bool IsIRLog;

        /// <summary>
        /// Set when the camera menu is opened from the media screens.
        /// </summary>
        public static bool IsMedia;

        /// <summary>
        /// The string resource with that name; a key that names no string (a text of its own,
        /// or a value from the data) is returned as it is.
        /// </summary>
        public static string GetLocalizedString(this Context context, string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }
            int id = context.Resources.GetIdentifier(key, "string", context.PackageName);
            return id != 0 ? context.GetString(id) : key;
        }
    }
}
