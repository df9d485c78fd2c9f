using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using Sitemaster.Utility;
using StandIn;
using Xunit;

namespace Sitemaster.Tests.ProjectScreens
{
    /// <summary>
    /// The dashboard, reminders, incomplete-sync, support and documents screens of a project that a
    /// new user has just synced: the project is saved through the core's save methods as the sync
    /// saves it, then each screen is started on the device stand-in and used as the device does.
    /// </summary>
    [Collection("Database")]
    public class ProjectScreenTests : IDisposable
    {
        private const long ProjectId = 101;
        private const long UserId = 5001;
        private readonly ScreenDevice device = new ScreenDevice();

        public ProjectScreenTests()
        {
            DBHelper db = DBHelper.GetDBHelper();
            db.SaveUserDetails(new SM_Mob_UserDetails { EmployeeId = UserId, Username = "inspector", FullName = "Ina Inspector" });
            db.SaveProjects(new List<SM_Mob_IndexProjects> { new SM_Mob_IndexProjects { ProjectId = ProjectId, ProjectName = "MV Nordic Star", Status = "Open", Role = "Lead CA", EmployeeId = UserId, IsSyncCompleted = true, IsFirstSyncCompleted = true, LastSynced = DateTime.Now } });
            DataFlowClass.ProjectId = ProjectId;
        }

        public void Dispose()
        {
            device.Dispose();
        }

        [Fact]
        public void DashboardShowsPhasesSubPhasesAndRecentEditsAndARecentEditOpensItsScreen()
        {
            DBHelper db = DBHelper.GetDBHelper();
            db.SaveReferenceCodes(new List<SM_SYS_ReferenceCodes>
            {
                new SM_SYS_ReferenceCodes { ReferenceCodeId = 1134, ReferenceCategory = "Phase", ReferenceCode = "PHTIP", Value = "TS In Progress" },
                new SM_SYS_ReferenceCodes { ReferenceCodeId = 9001, ReferenceCategory = "SubPhase", ReferenceCode = "SPTS1", Value = "Hull inspected", ParentId = 1134, ReferenceSortOrder = 1 },
                new SM_SYS_ReferenceCodes { ReferenceCodeId = 9002, ReferenceCategory = "SubPhase", ReferenceCode = "SPTS2", Value = "Tanks inspected", ParentId = 1134, ReferenceSortOrder = 2 },
            });
            db.SaveSubPhases(new List<SM_ProjectPhase>
            {
                new SM_ProjectPhase { ProjectID = ProjectId, PhaseID = 1134, SubPhaseID = 9001, Status = true },
                new SM_ProjectPhase { ProjectID = ProjectId, PhaseID = 1134, SubPhaseID = 9002, Status = false },
            });
            db.SaveRecentEditsByProject(new List<WebRecentEditsBO> { new WebRecentEditsBO { ProjectId = ProjectId, screenName = "Media and Records", CreateDate = DateTime.Now } }, ProjectId, null);

            string screen = device.Start(typeof(DashboardActivity));

            Assert.Contains("#subheadertitle TextView \"MV Nordic Star\"", screen);
            Assert.Matches("\"Hull inspected\"\\n\\s*#imgDashBoardTick ImageView \\[image: tickGreen\\]", screen);
            Assert.Matches("\"Tanks inspected\"\\n\\s*#imgDashBoardTick ImageView \\[image: tickGrey\\]", screen);
            Assert.Contains("#TxtTitle TextView \"Media and Records\"", screen);

            Assert.StartsWith("== MediaActivity", device.Run("tap recentEditsRecycler 0"));
        }

        [Fact]
        public void RemindersAreListedAndTheCountDropsToZeroOnceSeen()
        {
            DBHelper.GetDBHelper().SaveCDIByProject(new SM_CDI_Project { ProjectId = ProjectId, AdviceFromSAR = "Check the boot top" });
            Assert.Equal(1, new RemindersController().GetReminderCount());

            string screen = device.Start(typeof(ReminderActivity));

            Assert.Contains("#TxttvesselNameRem TextView \"MV Nordic Star\"", screen);
            Assert.Contains("#TxtReminderMessage TextView \"There is new advice from SAR for this project.\"", screen);
            Assert.DoesNotContain("#reminderCount", screen);
            Assert.Equal(0, new RemindersController().GetReminderCount());
        }

        [Fact]
        public void IncompleteSyncListsWhatAFailedSyncLogged()
        {
            // A sync started without network fails and logs the lost connection.
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = false;
            try
            {
                new IndexController(new RecordingScreen(), CancellationToken.None).SyncVessel(ProjectId, false);
            }
            finally
            {
                Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
            }

            string screen = device.Start(typeof(IncompleteSyncActivity));

            Assert.Contains("#incompleteSyncLogRecycler RecyclerView [1 items]", screen);
            Assert.Contains("#txtvesselNameICS TextView \"MV Nordic Star\"", screen);
            Assert.Contains("#txtICSErrorMsg TextView \"The connection was lost during sync.\"", screen);
        }

        [Fact]
        public void SupportListsTheRegionsTeamAndCallAndMailHandTheDeviceAnIntent()
        {
            DBHelper._connection.InsertAll(new[]
            {
                new SM_SYS_SupportTeam { EmployeeId = 7001, RegionId = 1, RegionName = "Europe", CountryName = "Norway", FullName = "Ola Support", PhoneNo = "+47 000-00 001", CompanyEmail = "ola@support.test", IsSuperUser = true },
                new SM_SYS_SupportTeam { EmployeeId = 7002, RegionId = 2, RegionName = "Asia", CountryName = "Singapore", FullName = "Mei Support", PhoneNo = "+65 0000 0002", CompanyEmail = "mei@support.test", IsSuperUser = false },
            });

            string screen = device.Start(typeof(SupportActivity));
            Assert.Contains("#supportTabs TabLayout [selected: Asia] [2 tabs]", screen);
            Assert.Contains("#txtUserName TextView \"Mei Support\"", screen);

            screen = device.Run("tab supportTabs 1");
            Assert.Contains("#txtCountry TextView \"Norway\"", screen);
            Assert.Contains("#txtUserName TextView \"Ola Support\"", screen);

            device.Run("tap imgCallButton 0");
            Assert.Equal("android.intent.action.DIAL", Device.Outside.Intent.Action);
            Assert.Equal("tel:+4700000001", Device.Outside.Intent.Data.ToString());
            device.Run("back");

            device.Run("tap imgMail 0");
            Assert.Equal("android.intent.action.SENDTO", Device.Outside.Intent.Action);
            Assert.Equal(new[] { "ola@support.test" }, Device.Outside.Intent.Extras.GetStringArray(Android.Content.Intent.ExtraEmail));
        }

        [Fact]
        public void DocumentsAreListedAndOpeningOneHandsTheDeviceTheFile()
        {
            byte[] content = { 37, 80, 68, 70, 45, 49 };
            SaveDocument(10291, "coating-plan.pdf", content, content.Length);

            string screen = device.Start(typeof(DocumentsActivity));
            Assert.Contains("#txt_DocumentName TextView \"coating-plan.pdf\"", screen);
            Assert.Contains("#txt_documentStatus TextView \"Downloaded\"", screen);

            device.Run("tap documentsRecycler 0");
            var intent = Device.Outside.Intent;
            Assert.Equal("android.intent.action.VIEW", intent.Action);
            Assert.Equal("application/pdf", intent.Type);
            using (var file = new MemoryStream())
            {
                Device.Application.ContentResolver.OpenInputStream(intent.Data).CopyTo(file);
                Assert.Equal(content, file.ToArray());
            }
        }

        [Fact]
        public void ALargeDocumentNotDownloadedIsMarkedForTheNextSyncWhenTapped()
        {
            // Over 3 MB a document is not downloaded with the sync.
            SaveDocument(10292, "hull-survey.pdf", null, 5 * 1024 * 1024);

            string screen = device.Start(typeof(DocumentsActivity));
            Assert.Contains("#txt_documentSize TextView \"5 mb\"", screen);
            Assert.Contains("#txt_documentStatus TextView \"\"", screen);

            screen = device.Run("tap documentsRecycler 0");

            Assert.Null(Device.Outside);
            Assert.Contains("#txt_documentStatus TextView \"Pending Download\"", screen);
            Assert.True(DBHelper._connection.Table<SM_ML_Documents>().First(x => x.DocumentId == 10292).IsNextSync);
        }

        private static void SaveDocument(long documentId, string fileName, byte[] content, int size)
        {
            var library = new List<SM_ML_MediaLibrary> { new SM_ML_MediaLibrary { ProjectId = ProjectId, MediaType = "Documents", DocumentId = documentId, IsDeleted = false } };
            DBHelper.GetDBHelper().SaveProjectDocuments(new List<SM_ML_Documents> { new SM_ML_Documents { DocumentId = documentId, FileName = fileName, DocumentType = "*.pdf", Size = size, ByteContent = content, IsVisible = true, UpdateDate = DateTime.Now } }, library);
            DBHelper.GetDBHelper().SaveMediaLibraryDocumentData(library);
        }
    }
}
