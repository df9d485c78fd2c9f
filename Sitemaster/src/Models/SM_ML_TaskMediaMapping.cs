/*
 * SQLite join row linking an inspection record, stored as TaskId, to a media library object, with
 * a rework flag and audit columns.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace Sitemaster.Models
{
    public class SM_ML_TaskMediaMapping
    {
        [PrimaryKey, AutoIncrement]
        public Int64 MappingId { get; set; }
        [ForeignKey(typeof(SM_IR_InspectionRecords))]
        public Int64 TaskId { get; set; }
        /// <summary>
        /// MediaObjectId is nullable, so a mapping row can exist without any media attached.
        /// </summary>
        [ForeignKey(typeof(SM_ML_MediaLibrary))]
        public Int64? MediaObjectId { get; set; }
        public Boolean? Rework { get; set; }

        public int? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        public int? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public Boolean? isDelete { get; set; }

        /// <summary>
        /// Both navigation properties are filled by SQLiteNetExtensions from TaskId and
        /// MediaObjectId and are not stored columns.
        /// </summary>
        [ManyToOne]
        public SM_IR_InspectionRecords IRs { get; set; }
        [OneToOne]
        public SM_ML_MediaLibrary MLs { get; set; }
    }
}
