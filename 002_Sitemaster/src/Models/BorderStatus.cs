namespace Sitemaster.Models
{
    /// <summary>
    /// Dashboard border of a phase: none, some or all of its sub-phases done.
    /// </summary>
    public enum BorderStatus
    {
        Pending,
        InProgress,
        Success
    }
}
