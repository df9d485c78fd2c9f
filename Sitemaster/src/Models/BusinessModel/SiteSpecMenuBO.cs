/*
 * Describes a site specification entry for a project menu: ids, position counters, revision and
 * review status, file names and raw PDF bytes for both the site spec and the linked spec, plus
 * sync and delete flags. All properties are plain, with no change notification, and the byte
 * arrays and child list start null.
 */
using System;
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class SiteSpecMenuBO
    {
        public int ProjectId { get; set; }
        public int SiteSpecId { get; set; }
        public int SiteSpecMainId { get; set; }
        public int JotSpecId { get; set; }
        public int CurrentNumber { get; set; }
        public int TotalNumber { get; set; }
        public int RevisionNumber { get; set; }
        public DateTime LastUpdatedDate { get; set; }
        public string ReviewStatus { get; set; }
        public string SiteSpecFullName { get; set; }
        public string SiteSpecFileName { get; set; }
        public Byte[] SiteSpecPdfByteContent { get; set; }
        public Byte[] JotSpecPdfByteContent { get; set; }
        public string JotSpecPdfFile { get; set; }
        public string JotSpecFileName { get; set; }
        public string DownloadSiteSpecFileName { get; set; }
        public string DownloadJotSpecFileName { get; set; }
        public string JotSpecFullName { get; set; }
        public string SiteSpecPdfFile { get; set; }
        public bool IssuedByMobile { get; set; }
        public bool IsDeleted { get; set; }
        public int SequenceNumber { get; set; }

        public bool ReSyncFile { get; set; }
        /// <summary>
        /// Children are of the same type, so entries can nest, and nothing here bounds the depth.
        /// </summary>
        public List<SiteSpecMenuBO> SiteSpecificationDoc { get; set; }
    }
}
