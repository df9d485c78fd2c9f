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
    }
}
