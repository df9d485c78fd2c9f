/*
 * Holds a system area and a zone area as two decimals.
 */
namespace Sitemaster.Models.BusinessModel
{
    public class SystemAreaBO
    {
        public decimal SystemArea { get; set; }
        public decimal ZoneArea { get; set; }
    }
}
