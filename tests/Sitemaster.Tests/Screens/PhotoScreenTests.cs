using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Tests.RecordEditor;
using Sitemaster.Utility;
using Xunit;

namespace Sitemaster.Tests.Screens
{
    /// <summary>
    /// Photos on a synced project, on the device stand-in with the server and sign-in stand-ins:
    /// the camera and the gallery add unlinked images, an unlinked image is deleted, or linked to
    /// the zone's record and deleted from it, and the next sync uploads the new images once.
    /// </summary>
    [Collection("Database")]
    public class PhotoScreenTests : IDisposable
    {
        private const long ProjectId = 101;
        private const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNg+M/AAAADAQEAGN2NsAAAAABJRU5ErkJggg==";
        private readonly string folder = Directory.CreateTempSubdirectory("sm-photos-").FullName;
        private readonly RecordEditorDevice device;

        /// <summary>
        /// Project 101 signed in and synced; its server copy has one unlinked image and one record.
        /// </summary>
        public PhotoScreenTests()
        {
            DataContainer.isComingFromIR = false;
            device = new RecordEditorDevice();
        }

        public void Dispose()
        {
            device.Dispose();
            Directory.Delete(folder, true);
        }

        private string Photo(string name)
        {
            string file = Path.Combine(folder, name);
            File.WriteAllBytes(file, Convert.FromBase64String(Png));
            return file;
        }

        private string OpenMedia()
        {
            device.Until("#imbHamburger");
            device.Run("tap imbHamburger", "tap txtMedia");
            return device.Run("wait 2000");
        }

        /// <summary>
        /// The zone's photos as a user opens them: a long press on the flat bottom's zone on its
        /// map (the synced project's CCS record there), then its "edit photos".
        /// </summary>
        private string OpenZonePhotos()
        {
            device.OpenFlatBottomMap();
            device.Run("longtap chkBox 0", "tap editPhotosEntries");
            return device.Run("wait 2000");
        }

        private static List<SM_ML_ShipPartImages> Images()
        {
            return DBHelper._connection.Table<SM_ML_ShipPartImages>().Where(x => x.IsDeleted != true).ToList();
        }

        [Fact]
        public void AGalleryPickAddsTwoImagesAtOnce()
        {
            OpenMedia();

            Assert.StartsWith("== CameraMenuActivity", device.Run("longtap camera_button"));
            Assert.StartsWith("== (outside the app", device.Run("tap btnOpenImportPhoto"));
            device.Run("photo " + Photo("deck-a.png") + " " + Photo("deck-b.png"));
            string screen = device.Run("wait 5000");

            Assert.StartsWith("== MediaActivity", screen);
            Assert.Contains("#grid_view RecyclerView [3 items]", screen);
            Assert.Equal(new[] { "deck-a", "deck-b" }, Images().Select(x => x.FileName).Where(x => x.StartsWith("deck")).OrderBy(x => x));
        }

        [Fact]
        public void DeletingAnUnlinkedImageRemovesItFromTheMediaScreen()
        {
            Assert.Contains("#grid_view RecyclerView [1 items]", OpenMedia());

            Assert.Contains("#no_of_photo_selcted TextView \"1 Selected\"", device.Run("longtap grid_view 0"));
            string screen = device.Run("tap btnDelete");

            Assert.Contains("#grid_view RecyclerView [0 items]", screen);
            Assert.DoesNotContain(Images(), x => x.IsLinked != true);
        }

        [Fact]
        public void AnImageLinkedToTheRecordShowsUnderTheLinkedTabAndDeletingItRemovesItFromBoth()
        {
            Assert.Contains("#irPhotos RecyclerView [0 items]", OpenZonePhotos());
            device.Run("tap btnAddPhotos");
            device.Run("tap unlinkedImages 0");
            string screen = device.Run("tap ok");

            Assert.StartsWith("== AddPhotoIRActivity", screen);
            Assert.Contains("#irPhotos RecyclerView [1 items]", screen);
            device.Run("back");
            Assert.Contains("#grid_view RecyclerView [0 items]", OpenMedia());
            device.Run("tab mediaTabs 1");
            device.Run("tap Hull");
            device.Run("tap \"Flat Bottom \"");
            screen = device.Run("tap CC_SURVEY");
            Assert.StartsWith("== LinkedFolderImageActivity", screen);
            Assert.Contains("#linkedFolderImages RecyclerView [1 items]", screen);

            OpenZonePhotos();
            device.Run("longtap irPhotos 0");
            screen = device.Run("tap btnDeletePhotos");

            Assert.Contains("#irPhotos RecyclerView [0 items]", screen);
            device.Run("back");
            Assert.Contains("#grid_view RecyclerView [1 items]", OpenMedia());
            device.Run("tab mediaTabs 1");
            device.Run("tap Hull");
            device.Run("tap \"Flat Bottom \"");
            Assert.Contains("#linkedFolderImages RecyclerView [0 items]", device.Run("tap CC_SURVEY"));
        }

        /// <summary>
        /// A record the office marked not observed that still holds a photo: opened in the record
        /// editor, its photos tab shows the photo with "no photos" ticked and adding locked.
        /// </summary>
        [Fact]
        public void ThePhotoOfARecordMarkedNotObservedStaysInItsEditor()
        {
            OpenZonePhotos();
            device.Run("tap btnAddPhotos", "tap unlinkedImages 0", "tap ok", "back");
            long id = DBHelper._connection.Table<SM_ML_TaskMediaMapping>().First().TaskId;
            DBHelper._connection.Execute("update SM_IR_InspectionRecords set NoSurvey = 1 where InspectionRecordsID = ?", id);

            device.OpenFlatBottomMap();
            device.OpenRecordList();
            device.EditRecord(id);
            string screen = device.Run("tab tabLayout 4");
            Assert.Contains("#addphotos_secsys Button \"Add Photos\" [disabled]", screen);
            Assert.Contains("#checkbox_noPhotos CheckBox \"No photos\" [disabled] [checked]", screen);
            Assert.Contains("#relativeLayout1 RelativeLayout", screen);
        }

        /// <summary>
        /// A photo picked for deleting in the record editor, then "no photos" ticked, which takes
        /// the photos off the tab: the delete still ends and drops the selection.
        /// </summary>
        [Fact]
        public void DeletingAPickedPhotoAfterTickingNoPhotosEnds()
        {
            OpenZonePhotos();
            device.Run("tap btnAddPhotos", "tap unlinkedImages 0", "tap ok", "back");
            long id = DBHelper._connection.Table<SM_ML_TaskMediaMapping>().First().TaskId;
            device.OpenFlatBottomMap();
            device.OpenRecordList();
            device.EditRecord(id);
            device.Run("tab tabLayout 4", "longtap img_1", "check checkbox_noPhotos");

            // Off the test's thread, so that a delete that never ends fails the test, not the run.
            var delete = Task.Run(() => device.Run("tap btnDeleteSelected"));
            Assert.True(delete.Wait(30000), "the delete did not end");
            Assert.DoesNotContain("#deleteHeader", delete.Result);
        }

        [Fact]
        public void TheNextSyncUploadsTheNewImagesAndTheServerListsThemOnce()
        {
            Assert.Contains("#grid_view RecyclerView [1 items]", OpenMedia());
            Assert.StartsWith("== (outside the app", device.Run("tap camera_button"));
            string screen = device.Run("photo " + Photo("hull.png"));
            Assert.StartsWith("== MediaActivity", screen);
            Assert.Contains("#grid_view RecyclerView [2 items]", screen);
            var image = Images().OrderBy(x => x.ImageId).Last();
            Assert.False(image.IsLinked);
            Assert.True(File.Exists(image.ImageLocalPath));
            long taken = image.ImageId;

            // The next sync, as the project list starts it.
            device.Sync();

            var media = Assert.Single(DBHelper._connection.Table<SM_ML_MediaLibrary>().Where(x => x.ImageId == taken).ToList());
            Assert.NotEqual(0, media.WebMediaObjectId);
            Assert.Equal("Photos", media.MediaType);
            // A later sync sends its library row no more.
            device.Sync();
            Assert.Single(DBHelper._connection.Table<SM_ML_MediaLibrary>().Where(x => x.ImageId == taken).ToList());

            string blob = DBHelper._connection.Table<SM_ML_ShipPartImages>().Where(x => x.ImageId == taken).First().ImagePath;
            Assert.StartsWith(Environment.GetEnvironmentVariable("SITEMASTER_AZURITE_BLOB") ?? "http://127.0.0.1:10000/devstoreaccount1", blob);
            // Off the device's UI thread, which only runs while a command runs.
            Task.Run(async () =>
            {
                using (var client = new HttpClient())
                {
                    Assert.NotEmpty(await client.GetByteArrayAsync(blob));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", DBHelper.GetDBHelper().GetLoginResponse().access_token);
                    var body = new StringContent(JsonConvert.SerializeObject(new { projectId = ProjectId, lastSyncDateTIme = "0001-01-01 00:00:00" }), System.Text.Encoding.UTF8, "application/json");
                    var answer = JObject.Parse(await (await client.PostAsync(device.Server.WebApi + "api/SMMobile/MediaMobile/SyncFolderStructureAndImageDetails", body)).Content.ReadAsStringAsync());
                    Assert.Contains(answer["FolderstructureAndImageDetails"]["ImageDetails"], x => (string)x["ImagePath"] == blob);
                    Assert.Single(answer["FolderstructureAndImageDetails"]["MediaLibrary"], x => (long?)x["ImageId"] == taken);
                }
            }).GetAwaiter().GetResult();
        }
    }
}
