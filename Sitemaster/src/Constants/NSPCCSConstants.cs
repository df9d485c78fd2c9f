/*
 * Exposes three internal name strings as static readonly fields, read at run time rather than
 * copied into callers.
 */
namespace Sitemaster.Constants
{
    public class NSPCCSConstants
    {
        public NSPCCSConstants() { }

        internal static readonly string PositionalGroup = "PositionalGroup";

        internal static readonly string Position = "Position";

        internal static readonly string SubPosition1 = "SubPosition1";

    }

}
