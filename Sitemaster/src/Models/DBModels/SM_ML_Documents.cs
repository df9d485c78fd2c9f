using System;

namespace Sitemaster.Models.DBModels
{
    /// <summary>
    /// Stores document rows in SQLite. Each row has file metadata, a path and raw bytes, flags for
    /// visibility, deletion and next sync, and a set of boolean category flags.
    /// </summary>
    public class SM_ML_Documents
    {
        /// <summary>
        /// SQLite assigns Id on insert; DocumentId is a separate value kept next to it.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]

        public long Id { get; set; }

        public long DocumentId { get; set; }

        public string FileName { get; set; }

        public int Size { get; set; }

        public string DocumentType { get; set; }

        public string DocumentPath { get; set; }

        public bool IsVisible { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsNextSync { get; set; }

        public byte[] ByteContent { get; set; }

        public long? CreateId { get; set; }

        public DateTime? CreateDate { get; set; }

        public long? UpdateId { get; set; }

        public DateTime? UpdateDate { get; set; }

        /// <summary>
        /// Each category is its own boolean, so nothing here stops a row from having several of
        /// them set, or none.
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

        /// <summary>
        /// A second path string, kept next to DocumentPath.
        /// </summary>
        public string DocumentPathCN { get; set; }
    }
}
