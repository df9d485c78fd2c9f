using System;

namespace Sitemaster.Models.DBModels
{
    /// <summary>
    /// CDI vessel data of a project (VesselDataBO). isWebSync marks rows written from the web;
    /// Sync 0 marks local changes not yet uploaded.
    /// </summary>
    public class SM_CDI_ProjectVessel
    {
        [SQLite.PrimaryKey]
        public long ProjectVessselId { get; set; }

        public long ProjectId { get; set; }

        public int? LengthOverall { get; set; }

        public int? Breadth { get; set; }

        public decimal? Draught { get; set; }

        public decimal? AFHeightFwd { get; set; }

        public decimal? AFHeightMid { get; set; }

        public decimal? AFHeightAft { get; set; }

        public int? UpdateId { get; set; }

        public DateTime? UpdateDate { get; set; }

        public bool? IsDeleted { get; set; }

        public DateTime? MobileUpdatedDate { get; set; }

        public bool isWebSync { get; set; }

        public int Sync { get; set; }
    }
}
