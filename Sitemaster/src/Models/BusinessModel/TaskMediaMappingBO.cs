/*
 * Links a task to a media object and carries a rework flag, a delete flag, audit fields and the
 * related MediaLibraryBO; it raises no change notifications.
 */
using System;
using Sitemaster.Utility;
 
namespace Sitemaster.Models.BusinessModel
{
    public class TaskMediaMappingBO
    {

        public TaskMediaMappingBO()
        {
            // Creates an empty MediaLibraryBO so that MediaLibrary is non-null on a new mapping.
            this.MediaLibrary = new MediaLibraryBO();
        }
        public long MappingId { get; set; }
        public long? TaskId { get; set; }
        public long? MediaObjectId { get; set; }
        public Nullable<bool> Rework { get; set; }
        [IgnoreCompare]
        public Nullable<int> CreateId { get; set; }

        [IgnoreCompare]
        public Nullable<DateTime> CreateDate { get; set; }

        [IgnoreCompare]
        public Nullable<int> UpdateId { get; set; }

        [IgnoreCompare]
        public Nullable<DateTime> UpdateDate { get; set; }
        public Nullable<bool> isDelete { get; set; }
        public MediaLibraryBO MediaLibrary { get; set; }
    }
}
