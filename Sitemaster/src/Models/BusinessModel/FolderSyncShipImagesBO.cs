/*
 * Groups the folder structure, ship part image, media library, document and document media library
 * lists in one object. Each list stays null until assigned.
 */
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class FolderSyncShipImagesBO
    {
        public List<MediaFolderSyncBO> FolderStructure { get; set; }
        public List<ShipPartImageBO> ImageDetails { get; set; }
        public List<MediaLibraryBO> MediaLibrary { get; set; }
        public List<DocumentsBO> DocumentDetails { get; set; }
        public List<MediaLibraryBO> DocumentMediaLibrary { get; set; }
    }
}
