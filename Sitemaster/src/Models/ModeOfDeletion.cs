namespace Sitemaster.Models
{
    /// <summary>
    /// The Sync value a deleted inspection record keeps, by why it was deleted.
    /// </summary>
    public static class ModeOfDeletion
    {
        /// <summary>
        /// Deleted because the web changed what the record was on; the server already knows, so
        /// the record counts as synced.
        /// </summary>
        public const int DELETE_DUE_TO_DATA_CONFLICT = 1;
    }
}
