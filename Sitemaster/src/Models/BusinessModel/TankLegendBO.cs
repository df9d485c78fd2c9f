/*
 * Describes one legend entry for a tank drawing. It holds the zone number, note and area, and the
 * LLV image it links to with its name, description and colour. It also holds labels and an
 * optional used quantity and estimated total area.
 */
namespace Sitemaster.Models.BusinessModel
{
    public class TankLegendBO
    {
        public long zoneNo { get; set; }
        public string zoneNote { get; set; }
        public string zoneArea { get; set; }
        public long LLVImageId { get; set; }
        public string LLVName { get; set; }
        public string llv_description { get; set; }
        public string Color { get; set; }
        public string DummyId { get; set; }
        public string IntlSpecSpecDesc { get; set; }
        public string IntlSpecReference { get; set; }
        public string LLV_NKLabels { get; set; }
        public decimal? UsedSystemQuantity { get; set; }
        public decimal? EstTotalArea { get; set; }
    }
}
