namespace Sitemaster.Constants
{
    /// <summary>
    /// Messages the sync passes between its steps.
    /// </summary>
    public static class SyncConstants
    {
        /// <summary>
        /// The message a stopped sync is thrown with.
        /// </summary>
        public const string SYNC_CANCEL_MESSAGE = "SYNC_CANCEL_MESSAGE";
    }
}
