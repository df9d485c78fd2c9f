/*
 * SQLite row for one folder. It links to a project and to optional coating system, position, site
 * spec, task, coat and parent folder ids, and its images are attached through SQLiteNetExtensions.
 */
using System.Collections.Generic;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_ML_FolderSync
    {
        /// <summary>
        /// Id is assigned by SQLite on insert; FolderId is a separate value set by the caller.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
        public long  FolderId { get; set; }

        [ForeignKey(typeof(SM_Mob_IndexProjects))]
        public long? ProjectId { get; set; }
        public bool? MainOrMinor { get; set; }
        public long? MainCoatingSystemId { get; set; }
        public long? MinorCoatingSystemId { get; set; }
        public long? PositionalgroupId { get; set; }
        public long? SiteSpecId { get; set; }
        public long? IRSysPosId { get; set; }
        public long? TaskTypeCodesId { get; set; }
        public long? IRCoatsId { get; set; }
        public long? FolderTypeCodeId { get; set; }
        public long? ParentId { get; set; }
        public bool? IsDeleted { get; set; }
        public bool? MNRDoNotRetain { get; set; }
        public long? FolderNameRefCodeId { get; set; }
        public string CustomFolderName { get; set; }

        /// <summary>
        /// Filled and saved only by SQLiteNetExtensions WithChildren calls; plain SQLite-net reads
        /// leave it null.
        /// </summary>
        [OneToMany]
        public List<SM_ML_ShipPartImages> ShipPartImages { get; set; }
    }
}
