/*
 * Stores a property map row in SQLite that places a position within a position group for a
 * project.
 */
using System;

namespace Sitemaster.Models.DBModels
{
    public class SM_PM_PropertyMap_Master
    {
        /// <summary>
        /// AutoIncrement lets SQLite assign MapId on insert; the internal setters limit other
        /// assignments to code in this assembly.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public long MapId { get; internal set; }
        public long ProjectId { get; internal set; }
        public long PositionId { get; internal set; }
        public long PositionGroupId { get; internal set; }
        public int Lengthways { get; internal set; }
        public int Breadways { get; internal set; }
        public bool IsDeleted { get; internal set; }
        public long? VesselIMO { get; set; }
        public long? CreatedBy { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public long? UpdatedBy { get; set; }
    }
}
