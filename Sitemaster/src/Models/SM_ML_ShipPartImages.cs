/*
 * SQLite row for one image file: local and remote paths, raw bytes, labels, visibility and
 * photo-role flags, and an optional folder. The constructor gives a new instance empty strings
 * instead of nulls for the labels, local path and file name.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_ML_ShipPartImages
    {
        //121668 : Post 4.12.1: 139 (b) Mediaporting failing. -start
        public SM_ML_ShipPartImages()
        {
            LinkLabel = string.Empty;
            EditableLabel = string.Empty;
            // ImageType starts as a wildcard pattern rather than empty. ImagePath is not set here,
            // so it stays null until assigned.
            ImageType = "*.jpg";
            ImageLocalPath = string.Empty;
            FileName = string.Empty;
        }
        //121668 : Post 4.12.1: 139 (b) Mediaporting failing. -End
        [PrimaryKey, AutoIncrement]
        public long ImageId { get; set; }
        /// <summary>
        /// WebImageId and the local ImageId are independent numbers.
        /// </summary>
        public long WebImageId { get; set; }
        public int Sync { get; set; }
        public string FileName { get; set; }
        public int Size { get; set; }
        public string ImageType { get; set; }
        public string LinkLabel { get; set; }
        public string EditableLabel { get; set; }
        public string ImageLocalPath { get; set; }
        public string ImagePath { get; set; }
        /// <summary>
        /// The image bytes can be stored in the row itself, next to the path columns.
        /// </summary>
        public byte[] ImageData { get; set; }
        public bool? IsVisible { get; set; }        
        public bool? IsLinked { get; set; }
        public bool? IsCoverPhoto { get; set; }
        public bool? IsReprPhoto { get; set; }
        public bool? IsAppendixForDDR { get; set; }

        public long? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        public long? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public DateTime? UpdatedDateUTC { get; set; }
        /// <summary>
        /// The nullable flags, including IsDeleted, have three states, so null must be handled
        /// apart from false.
        /// </summary>
        public Boolean? IsDeleted { get; set; }

        [ForeignKey(typeof(SM_ML_FolderSync))]
        public long? FolderId { get; set; }

        /// <summary>
        /// Counterpart of SM_ML_MediaLibrary.SM_ML_ShipPartImages, filled the same way when loading
        /// with children.
        /// </summary>
        [OneToOne]
        public SM_ML_MediaLibrary MediaLibrary { get; set; } // Not stored in the DB, just used as a property        
    }
}
