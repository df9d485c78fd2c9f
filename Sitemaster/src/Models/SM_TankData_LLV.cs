/*
 * SQLite row for one tank image entry of a project: tank name, zone area, barrel quantity, image
 * id and type, position and group ids, and deleted, cancelled and exclude flags. Id is assigned by
 * SQLite on insert.
 */
using SQLite;

namespace Sitemaster.Models
{
    public class SM_TankData_LLV
    {
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
        public long? irsysposid { get; set; }

        public long? No { get; set; }
        public long LLVImageId { get; set; }
        public decimal ZoneArea { get; set; }
        public string TankName { get; set; }
        public bool IsDeletedStatus { get; set; }
        public bool IsCancelledStatus { get; set; }
        public bool? ExcludeTankTop { get; set; }
        public string LLVImageType { get; set; }
        public long PositionId { get; set; }
        public long PositionGroupId { get; set; }
        public long ProjectId { get; set; }

        public bool IsPMTMDeleted { get; set; }
        public decimal? QtyBarrels { get; set; }
    }
}
