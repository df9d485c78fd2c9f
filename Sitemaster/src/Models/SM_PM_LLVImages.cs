/*
 * Internal row grouping file names and paths for one sequenced position within a position group: a
 * position-type file and two image files marked P and S.
 */
using SQLite;
using System;

namespace Sitemaster.Models
{
    class SM_PM_LLVImages
    {

        public long LLVId { get; set; }
        
        public long PositionGroupId { get; set; }

        public long PositionId { get; set; }

        public int SequenceNumber { get; set; }

        public string PositionTypeFileNam { get; set; }

        public string PositionTypeFilePath { get; set; }

        /// <summary>
        /// The P and S images each keep their own name and path pair in separate columns.
        /// </summary>
        public string LLVimagePFileName { get; set; }

        public string LLVimagePFilePath { get; set; }

        public string LLVimageSFileName { get; set; }

        public string LLVimageSFilePath { get; set; }

        public Int64 CreatedBy { get; set; }

        public DateTime CreateDate { get; set; }

        public Int64? UpdatedBy { get; set; }

        public DateTime? UpdateDate { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// Nullable, so it has three states: unset, true and false.
        /// </summary>
        public bool? HasDoubleZoneName { get; set; }
    }
}
