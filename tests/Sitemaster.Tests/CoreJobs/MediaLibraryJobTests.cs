using Sitemaster.Controllers;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Xunit;
using static Sitemaster.Tests.CoreJobs.SyncedProjectFixture;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// The media library: photos of a folder, unlinked images and documents.
    /// </summary>
    [Collection("Database")]
    public class MediaLibraryJobTests : IClassFixture<SyncedProjectFixture>
    {
        private readonly MediaLibraryController controller = new MediaLibraryController(new RecordingScreen());

        public MediaLibraryJobTests(SyncedProjectFixture fixture)
        {
        }

        [Fact]
        public void SavesListsAndDeletesImagesAndListsDocuments()
        {
            var photo = new ShipPartImageBO { FileName = "fb1.jpg", ImageLocalPath = "/photos/fb1.jpg", FolderId = FolderId };
            long mediaObjectId = controller.SaveUnlinkedImages(photo, ProjectId);
            Assert.NotEqual(0, mediaObjectId);

            var unlinked = Assert.Single(controller.GetUnlinkedImages());
            Assert.Equal("fb1.jpg", unlinked.FileName);
            Assert.Equal(mediaObjectId, new CameraMediaController(new RecordingScreen()).GetMediaObjectId("fb1.jpg"));
            var inFolder = Assert.Single(controller.GetMediaPhotos(ProjectId, FolderId));
            Assert.Equal("NA", inFolder.Status);

            controller.DeleteUnlinkedImages(unlinked);
            Assert.Empty(controller.GetUnlinkedImages());
            Assert.Empty(controller.GetMediaPhotos(ProjectId, FolderId));

            Assert.Equal("hull-plan.pdf", Assert.Single(controller.GetProjectDocuments(ProjectId)).FileName);
        }
    }
}
