/*
 * Caches one site-spec menu entry per SiteSpecId, with names, review status, and both PDFs as file
 * names and raw bytes. SiteSpecId is the primary key without AutoIncrement, so inserting a second
 * row with the same id fails, while InsertOrReplace overwrites it.
 */
using System;
using SQLite;

namespace Sitemaster.Models
{
    public class SM_SS_SiteSpecMenu
    {
        public long ProjectId { get; set; }
        [PrimaryKey]
        public long SiteSpecId { get; set; }
        /// <summary>
        /// An int here but a long on SM_SS_SiteSpec, so values moving between them need a cast;
        /// likewise JotSpecId is int here and long? there.
        /// </summary>
        public int SiteSpecMainId { get; set; }
        public int JotSpecId { get; set; }
        public int CurrentNumber { get; set; }
        public int TotalNumber { get; set; }
        public int RevisionNumber { get; set; }
        public DateTime LastUpdatedDate { get; set; }
        public string SiteSpecFullName { get; set; }
        public string ReviewStatus { get; set; }
        public string SiteSpecFileName { get; set; }
        /// <summary>
        /// sqlite-net stores byte arrays as BLOB columns, so each row carries the whole PDF.
        /// </summary>
        public byte[] SiteSpecPdfByteContent { get; set; }
        public byte[] JotSpecPdfByteContent { get; set; }
        public string JotSpecPdfFile { get; set; }
        public string JotSpecFileName { get; set; }
        public string DownloadSiteSpecFileName { get; set; }
        public string DownloadJotSpecFileName { get; set; }

        public string JotSpecFullName { get; set; }
        public string SiteSpecPdfFile { get; set; }
        public bool IssuedByMobile { get; set; }
        public bool IsDeleted { get; set; }
        public bool prevIssuedSate { get; set; }
        public int SequenceNumber { get; set; }
        public bool ReSyncFile { get; set; }
    }
}
