namespace Sitemaster.Constants
{
    /// <summary>
    /// Route parts of the web API, appended to webAPIServer + webAPIServerPath.
    /// </summary>
    public static class APIContants
    {
        public const string MASTERDATAAPI = "SMMobile/MasterData/";
        public const string INSR = "IRM";
        public const string INSPECTING = "InspectionRecords";
    }
}
