namespace Sitemaster.Constants
{
    /// <summary>
    /// Record type names that validation errors carry in ErrorMessage.InspectionType.
    /// </summary>
    public static class InspectionType
    {
        public const string SURF_PREP = "SURF_PREP";
    }
}
