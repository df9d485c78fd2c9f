namespace Sitemaster.Constants
{
    /// <summary>
    /// Results of BaseController.CheckLastLogin. Success: online and no stored login, so the
    /// user signs in. SessionTimeOut: offline inside the offline window, so the stored login is
    /// used. WipedOut: offline and no stored login. 50002 (online with a stored login) has no
    /// name here.
    /// </summary>
    public static class StatusCodes
    {
        public const int Success = 50001;
        public const int SessionTimeOut = 50003;
        public const int WipedOut = 50004;
    }
}
