namespace Sitemaster.Models.BusinessModel
{
    public class TankLegendBO
    {
        public long zoneNo { get; set; }
        public string zoneNote { get; set; }
        /// <summary>
        /// Held as text, not a number, so no arithmetic is done on it here.
        /// </summary>
        public string zoneArea { get; set; }
    }
}
