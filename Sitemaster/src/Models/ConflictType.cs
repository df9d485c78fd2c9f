namespace Sitemaster.Models
{
    /// <summary>
    /// Sync value a record deleted because of a conflict keeps (3 marks a conflict).
    /// </summary>
    public enum ConflictType
    {
        SystemConflict = 3
    }
}
