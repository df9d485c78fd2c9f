/*
 * Names one zone with its tank id and nullable shared hull map, position and positional group ids.
 */
namespace Sitemaster.Models.BusinessModel
{
    public class ZoneBO
    {
        public string ZoneName { get; set; }
        public long? SharedHullMapID { get; set; }
        public long TankId { get; set; }
        public long? PositionId { get; set; }
        public long? PositionalGroupID { get; set; }
    }
}
