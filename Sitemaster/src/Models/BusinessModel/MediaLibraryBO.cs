/*
 * Links one media object of a project to an image, video or document id, with audit fields and
 * attached image and video details.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class MediaLibraryBO
    {
        public long MediaObjectId { get; set; }

        public long WebMediaObjectId { get; set; }

        public long ProjectId { get; set; }

        public string MediaType { get; set; }

        public long? ImageId { get; set; }

        public long? VideoId { get; set; }

        public long? DocumentId { get; set; }

        public long? CreateId { get; set; }

        public DateTime? CreateDate { get; set; }

        public long? UpdateId { get; set; }

        public DateTime? UpdateDate { get; set; }

        public bool? IsDeleted { get; set; }
        public ShipPartImageBO ShipPartImage { get; set; }
        public ShipPartVideosBO ShipPartVideo { get; set; }
        public Nullable<long> PDPMappedID { get; set; }
        /// <summary>
        /// Only ShipPartImage is created here, so ShipPartVideo stays null until assigned.
        /// </summary>
        public MediaLibraryBO()
        {
            ShipPartImage = new ShipPartImageBO();
        }
    }
}
