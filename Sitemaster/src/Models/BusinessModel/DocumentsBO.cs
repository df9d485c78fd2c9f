/*
 * Carries one stored document: its file name, size values, type, paths, raw bytes, audit fields
 * and a set of independent category flags.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class DocumentsBO
    {
        public long Id { get; set; }
        public long DocumentId { get; set; }
        public string FileName { get; set; }
        public int Size { get; set; }
        /// <summary>
        /// Size, CalculatedSize and SizeDetails are three separate values; nothing here derives one
        /// from another.
        /// </summary>
        public decimal CalculatedSize { get; set; }
        public string SizeDetails { get; set; }
        public string DocumentType { get; set; }
        public string DocumentPath { get; set; }
        public bool IsVisible { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsNextSync { get; set; }
        /// <summary>
        /// Null until assigned; the document content is held only when a caller fills it.
        /// </summary>
        public byte[] ByteContent { get; set; }
        public long? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        public long? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }

        /// <summary>
        /// Each category flag is a separate bool defaulting to false. Nothing here stops several
        /// from being true at once.
        /// </summary>
        public bool IsPLSPublished { get; set; }
        public bool IsSignedSS { get; set; }
        public bool IsPDPPublished { get; set; }
        public bool IsHRR { get; set; }
        public bool IsNCR { get; set; }
        public bool IsSignedPC { get; set; }
        public bool IsAFC { get; set; }
        public bool IsSeastockOrder { get; set; }
        public bool IsHistoricDDNBReport { get; set; }
        public bool IsPreDDNBReport { get; set; }
        public bool IsOtherDocs { get; set; }
        public string DocumentPathCN { get; set; }
    }
}
