namespace Sitemaster.Utility
{
    /// <summary>
    /// Dashboard phase progress as the int parentStatus holds it (see Models.BorderStatus).
    /// </summary>
    public static class ProductionStatus
    {
        public const int NotStarted = 0;
        public const int InProgress = 1;
        public const int Completed = 2;
    }
}
