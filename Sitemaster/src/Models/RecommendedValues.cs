namespace Sitemaster.Models
{
    /// <summary>
    /// Status values of system position data.
    /// </summary>
    public static class RecommendedValues
    {
        public enum SystemPositionCascadingStatus
        {
            Warning
        }
    }
}
