/*
 * SQLite row naming one attendee of an inspection record by first and last name.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace Sitemaster.Models
{
    public class SM_IR_Attendees
    {
        [PrimaryKey, AutoIncrement]
        public long AttendeesId { get; set; }
        [ForeignKey(typeof(SM_IR_InspectionRecords))]
        public long InspectionRecordsID { get; set; }
        public long? ProjectTSSpecsId { get; set; }       
        public Boolean? isDelete { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }

        /// <summary>
        /// SQLiteNetExtensions fills this from InspectionRecordsID when a row is read with
        /// children; it is not stored as a column.
        /// </summary>
        [ManyToOne]
        public SM_IR_InspectionRecords IRs { get; set; }
    }
}
