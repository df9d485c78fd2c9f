using SQLite;

namespace Sitemaster.Models
{
    /// <summary>
    /// Inspection record overwritten or deleted from the web during a sync, under the conflict
    /// log Error_Id.
    /// </summary>
    public class SM_Mob_ConflictRecords
    {
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }

        public long Error_Id { get; set; }

        public long WebInspectionRecordId { get; set; }

        public string DeletedIRName { get; set; }
    }
}
