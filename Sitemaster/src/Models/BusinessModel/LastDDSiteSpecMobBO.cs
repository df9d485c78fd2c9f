namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// One coat of a position's coating system: its type, product and extent.
    /// </summary>
    public class LastDDSiteSpecMobBO
    {
        public string Type { get; set; }
        public string ProductName { get; set; }
        public string Extent { get; set; }
    }
}
