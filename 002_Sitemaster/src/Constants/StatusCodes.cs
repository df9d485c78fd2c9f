namespace Sitemaster.Constants
{
    /// <summary>
    /// The results of BaseController.CheckLastLogin that the login screen acts on.
    /// </summary>
    public static class StatusCodes
    {
        /// <summary>
        /// Online, and a last login is stored.
        /// </summary>
        public const int Success = 50002;

        /// <summary>
        /// Offline, and the last online login is still inside the offline window.
        /// </summary>
        public const int SessionTimeOut = 50003;

        /// <summary>
        /// Offline, and no user is stored.
        /// </summary>
        public const int WipedOut = 50004;
    }
}
