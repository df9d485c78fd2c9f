namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// One coat of the site spec coating system of a position at the last dry dock.
    /// </summary>
    public class LastDDSiteSpecMobBO
    {
        public string Extent { get; set; }
        public string Type { get; set; }
        public string ProductName { get; set; }
    }
}
