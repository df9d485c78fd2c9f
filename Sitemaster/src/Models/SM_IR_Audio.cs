/*
 * SQLite row describing one audio clip of an inspection record by name, duration and URL.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_IR_Audio
    {
        [PrimaryKey, AutoIncrement]
        public long InspectionAudioID { get; set; }
        [ForeignKey(typeof(SM_IR_InspectionRecords))]
        public long InspectionRecordId { get; set; }
        public string AudioName { get; set; }
        /// <summary>
        /// Duration is stored as text, so no unit or format is enforced.
        /// </summary>
        public string AudioDuration { get; set; }
        public string AudioUrl { get; set; }
    }
}
