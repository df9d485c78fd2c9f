namespace Sitemaster.Utility
{
    public static class AppConstants
    {
        /// <summary>
        /// Coat type code of a stripe coat product (SM_SYS_ReferenceCodes category CoatType).
        /// </summary>
        public const string SC = "SC";
    }
}
