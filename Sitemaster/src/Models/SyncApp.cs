namespace Sitemaster.Models
{
    /// <summary>
    /// Sync values of records: OUTBOUND records came from the web and are not sent back.
    /// </summary>
    public static class SyncApp
    {
        public const int OUTBOUND = 1;
    }
}
