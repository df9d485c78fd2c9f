/*
 * Plain record of one ship part video: file, type and label data, video and thumbnail paths,
 * display flags and audit fields, with no logic.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class ShipPartVideosBO
    {
        public long VideoId { get; set; }
        public string FileName { get; set; }
        public int Size { get; set; }
        public string VideoType { get; set; }
        public string MIMEType { get; set; }
        public string EditableLabel { get; set; }
        public string VideoPath { get; set; }
        public string ThumbnailPath { get; set; }
        /// <summary>
        /// These flags are non-nullable bool, so an unset flag reads false rather than null.
        /// </summary>
        public bool IsVisible { get; set; }
        public bool IsAppendixForDDR { get; set; }
        public long? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        public long? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool IsDeleted { get; set; }
    }
}
