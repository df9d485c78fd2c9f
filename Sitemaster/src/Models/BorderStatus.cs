namespace Sitemaster.Models
{
    /// <summary>
    /// Progress of a dashboard phase, stored as int in parentStatus. The values match
    /// Utility.ProductionStatus, which the screens compare it with.
    /// </summary>
    public enum BorderStatus
    {
        Pending = 0,
        InProgress = 1,
        Success = 2
    }
}
