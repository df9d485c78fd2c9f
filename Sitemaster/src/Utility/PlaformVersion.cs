using Sitemaster.Utility;
namespace Sitemaster.Utility
{
    /// <summary>
    /// Static fields, null until some code assigns them.
    /// </summary>
    public class PlaformVersion
    {
        public PlaformVersion()
        {
        }

        public static string App_Version;

        public static string Os_Platform;

        /// <summary>
        /// Kept at start for the server's version check and the request log.
        /// </summary>
        public static void SetAppVersion(string appVersion)
        {
            App_Version = appVersion;
        }

        public static void SetOsPlatform(string osPlatform)
        {
            Os_Platform = osPlatform;
        }
    }
}
