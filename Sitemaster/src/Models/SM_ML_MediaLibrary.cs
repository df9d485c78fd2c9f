/*
 * SQLite row for one media object of a project, typed by MediaType and pointing at an image, video
 * or document id.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace Sitemaster.Models
{
    public class SM_ML_MediaLibrary
    {
        [PrimaryKey, AutoIncrement]
        public Int64 MediaObjectId { get; set; }
        /// <summary>
        /// WebMediaObjectId is separate from the local auto-increment key, so the two ids need not
        /// match.
        /// </summary>
        public long WebMediaObjectId { get; set; }
        [ForeignKey(typeof(SM_Mob_IndexProjects))]
        public Int64 ProjectId { get; set; }
        public string MediaType { get; set; }
        /// <summary>
        /// Only ImageId carries a foreign key; VideoId and DocumentId are plain numbers.
        /// </summary>
        [ForeignKey(typeof(SM_ML_ShipPartImages))]
        public Int64? ImageId { get; set; }
        public Int64? VideoId { get; set; }
        public Int64? DocumentId { get; set; }        
        public Int64? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        public Int64? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool? IsDeleted { get; set; }

        /// <summary>
        /// SQLiteNetExtensions fills this through ImageId when the row is loaded with children.
        /// </summary>
        [OneToOne]
        public SM_ML_ShipPartImages SM_ML_ShipPartImages { get; set; } // Not stored in the DB, just used as a property

         public Int64? PDPMappedID { get; set; }
    }
}
