using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using StandIn;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Sitemaster.Tests.RecordEditor
{
    /// <summary>
    /// Surface preparation, applied coat and dry coat records as a user makes them on a synced
    /// project: created from the flat bottom's map, a required field left out, entered and saved
    /// with back, found in the zone's record list, reopened from it and edited, with a note on the
    /// notes tab. The zone was surveyed at 50%, so each step can cover up to 50%.
    /// </summary>
    [Collection("Database")]
    public class RecordEditorJobTests : IDisposable
    {
        readonly RecordEditorDevice device = new RecordEditorDevice();

        public void Dispose()
        {
            device.Dispose();
        }

        /// <summary>
        /// The surface preparation's entries apart from the assessment: the progress, the start
        /// two hours back, the first standard quality (after the list's "Select") and the method's
        /// extent (on its own screen).
        /// </summary>
        static readonly string[] SurfacePreparation =
        {
            "type SPACedtInspectionProgress 50", "tab IR_TabLayout 1", "tap btnAFPTimeDown", "tap btnAFPTimeDown", "tab IR_TabLayout 2", "pick mActualStandardQualityForSPMethodExtent 1",
            "tap txtActualMethodExtentForSPMethodExtent", "tap 100",
        };

        /// <summary>
        /// The applied coat's entries: the progress, the start an hour back (after the surface
        /// preparation ended), the inspector's attendance, the recommended and actual extent, the
        /// thinning and volume used, a batch of each of the product's two components (the first the
        /// server's B101-001 as filled in, the second typed with its factory), the assessment, and no photos.
        /// </summary>
        static readonly string[] AppliedCoat =
        {
            "type SPACedtInspectionProgress 50", "tab tabLayout 1", "tap btnAFPTimeDown", "pick attendanceSpinner 1",
            "tab tabLayout 2", "tap recommdropdownImgButton", "tap 100", "tap dropdownImgButton", "tap 100", "type actualThinning 5", "type actualVolume 180",
            "tab tabLayout 3", "type edtAcManufacturer:1 SA01", "type edtAcBatchNumber:1 H101-007",
            "tab tabLayout 4", "pick SpinnerAssessmentCore 1", "pick SpinnerAssessmentActionTaken 1", "tab tabLayout 8", "check checkbox_noPhotos",
        };

        /// <summary>A surface preparation done on the map's zone, as the coats need it.</summary>
        void PrepareTheSurface()
        {
            device.CreateRecord("Surface Preparation");
            device.Run(SurfacePreparation);
            device.Run("tab IR_TabLayout 3", "pick SpinnerAssessmentCore 1", "pick SpinnerAssessmentActionTaken 1", "tab IR_TabLayout 8", "check checkbox_noPhotos", "back", "wait 1000");
        }

        [Fact]
        public void SurfacePreparationIsCheckedStoredListedAndEdited()
        {
            Assert.Contains("#headertitle TextView \"Hull > Flat Bottom\"", device.OpenFlatBottomMap());
            string screen = device.CreateRecord("Surface Preparation");
            Assert.Equal(typeof(SequentialInspectionProcess), Device.Top.GetType());
            Assert.Contains("#IR_TabLayout TabLayout [selected: General] [9 tabs]", screen);
            device.Run(SurfacePreparation);
            device.Run("tab IR_TabLayout 6", "type notescontentEditText Blasting done");

            // The assessment is left out: back shows why on its tab and keeps the editor open;
            // nothing is stored.
            screen = device.Run("back");
            Assert.Contains("#error_message TextView \"Please select the core assessment.\"", screen);
            Assert.Contains("[selected: Assessment]", screen);
            Assert.Contains("#message TextView \"Your changes are not saved. Leave without saving?\"", screen);
            device.Run("tap Cancel");
            Assert.Empty(device.Records("SRPSR"));

            device.Run("pick SpinnerAssessmentCore 1", "pick SpinnerAssessmentActionTaken 1", "tab IR_TabLayout 8", "check checkbox_noPhotos");

            // The standard put back on the list's "Select" stands for none picked: back refuses it
            // each time and nothing is stored.
            device.Run("tab IR_TabLayout 2", "pick mActualStandardQualityForSPMethodExtent 0");
            Assert.Contains("#error_message TextView \"Please select the actual standard/quality achieved.\"", device.Run("back"));
            Assert.Contains("#error_message TextView \"Please select the actual standard/quality achieved.\"", device.Run("tap Cancel", "back"));
            device.Run("tap Cancel", "pick mActualStandardQualityForSPMethodExtent 1");
            Assert.Empty(device.Records("SRPSR"));
            screen = device.Run("back", "wait 1000");
            Assert.Equal(typeof(LLVFlatBottomActivity), Device.Top.GetType());
            var record = Assert.Single(device.Records("SRPSR"));
            Assert.Equal("Blasting done", record.NotificationComment);
            Assert.Equal(50, record.InspectionProgress);

            screen = device.OpenRecordList();
            Assert.Contains("SURF_PREP (50%)\"", screen);
            Assert.Contains($"#txtInspectionRecordId TextView \"{record.InspectionRecordsID}\"", screen);

            // Reopened from the list, the editor shows what was entered; a changed note is kept
            // and back returns to the list.
            device.EditRecord(record.InspectionRecordsID);
            Assert.Contains("#mActualStandardQualityForSPMethodExtent Spinner [selected: Sa 2½]", device.Run("tab IR_TabLayout 2"));
            Assert.Contains("#SpinnerAssessmentCore Spinner [selected: Satisfactory]", device.Run("tab IR_TabLayout 3"));
            Assert.Contains("#notescontentEditText EditText \"Blasting done\"", device.Run("tab IR_TabLayout 6"));
            device.Run("type notescontentEditText Blasting done, dust removed", "back", "wait 500");
            Assert.Equal(typeof(InspectionRecordsActivity), Device.Top.GetType());
            Assert.Equal("Blasting done, dust removed", Assert.Single(device.Records("SRPSR")).NotificationComment);

            // A server started again sends only what changed since the last sync: the record stays
            // and nothing is logged as a conflict.
            device.Server.Restart();
            device.Sync();
            Assert.Equal("Blasting done, dust removed", Assert.Single(device.Records("SRPSR")).NotificationComment);
            Assert.Empty(new IncompleteSyncLogController(null).GetIncompleteSyncLogs());
        }

        /// <summary>
        /// A step the site spec gains after a surface preparation was saved: reopened, the record's
        /// method tab shows the new step with no standard picked and the saved step with its own.
        /// </summary>
        [Fact]
        public void AStepAddedToTheSiteSpecAfterASurfacePreparationShowsBesideTheSavedStep()
        {
            device.OpenFlatBottomMap();
            PrepareTheSurface();
            var step = DBHelper._connection.Table<SM_SS_SurfacePrepSteps>().Where(x => x.IsFWC == false).First();
            step.Id += 100;
            step.IRSurfacePrepId = RCDL.GetReferenceCodeId("SPMTH3");
            step.MainSeqNo++;
            DBHelper._connection.Insert(step);

            device.OpenRecordList();
            device.EditRecord(Assert.Single(device.Records("SRPSR")).InspectionRecordsID);
            string screen = device.Run("tab IR_TabLayout 2");
            var methods = Regex.Matches(screen, "#txtSMEMethodForSPMethodExtent TextView \"([^\"]*)\"").Select(m => m.Groups[1].Value);
            var standards = Regex.Matches(screen, "#mActualStandardQualityForSPMethodExtent Spinner \\[selected: ([^\\]]*)\\]").Select(m => m.Groups[1].Value);
            Assert.Equal(new[] { "Other: free-text", "Blasting" }, methods);
            Assert.Equal(new[] { "Select", "Sa 2½" }, standards);
        }

        /// <summary>
        /// A survey of two zones picked on a tank's map is stored once for each zone, the two
        /// records grouped; each zone's tab of the record list shows its record, and M-Zone on one
        /// edits both.
        /// </summary>
        [Fact]
        public void ASurveyOfTwoTankZonesIsStoredForEachListedInEachAndEditedTogether()
        {
            device.Start(typeof(HLVActivity));
            device.Run("tab hlv_tabs_header 1", "tap HLVListView 0", "tap xRecyclerView 0");
            device.Until("TextView \"WBT 1 P\"");
            device.Run("tap \"WBT 1 P\"");
            device.Until("#chkBox CheckBox \"Tank Top\"");
            Assert.Equal(typeof(LLVBallastTankActivity), Device.Top.GetType());
            Assert.Contains("#txtSelectedZones TextView \"Tank Top, Bottom Plating\"", device.Run("tap chkBox 1", "tap chkBox 0", "tap btnCreateInspectionBELRANIX"));
            device.Run("tap lvTaskTypes 0", "wait 1000", "back", "wait 1000");

            var records = device.Records("CCSSR").Where(x => x.IRLLVImageId != null).OrderBy(x => x.IRLLVImageId).ToList();
            Assert.Equal(new long?[] { 10221, 10222 }, records.Select(x => x.IRLLVImageId));
            Assert.True(records[0].GroupingID > 0);
            Assert.Equal(records[0].GroupingID, records[1].GroupingID);

            device.Run("tap btnInspectionRecordBELRANIX");
            device.Until("#dataexportview RecyclerView");
            Assert.Contains($"#txtInspectionRecordId TextView \"{records[0].InspectionRecordsID}\"", device.Run("tab zone_tabs 0"));
            Assert.Contains($"#txtInspectionRecordId TextView \"{records[1].InspectionRecordsID}\"", device.Run("tab zone_tabs 1"));
            device.Run("swipe dataexportview 0", "tap dataexportview 0", "wait 1000", "tab tabLayout 3", "type notescontentEditText Both zones sound", "back", "wait 500");
            Assert.All(device.Records("CCSSR").Where(x => x.IRLLVImageId != null), x => Assert.Equal("Both zones sound", x.NotificationComment));

            // The dashboard's recent edits name the tank of each record, and open it with the tank in its position,
            // its zone page and the zone's share of the tank's area.
            Assert.Contains("#TxtTitle TextView \"Ballast Tanks > Ballast Tank WBT 1 P  / Tank Top  001 / CC_SURVEY", device.Start(typeof(DashboardActivity)));
            var reopened = device.Run("tap recentEditsRecycler 0", "wait 1000");
            Assert.Contains("#txt_IRP_System_Position TextView \"Ballast Tanks > Ballast Tank WBT 1 P\"", reopened);
            Assert.Contains("#multiPositionViewPager ViewPager2 [page 0 of 1]", reopened);
            Assert.Contains("#txt_IRP_Zone_Area TextView \"600\"", reopened);
        }

        /// <summary>
        /// A record uploaded in one sync is still a recent edit after a later sync with nothing to
        /// upload, which takes the project's recent edits from the server in place of its own; edited
        /// then, it is sent up again by the next sync.
        /// </summary>
        [Fact]
        public void ARecordUploadedInOneSyncIsStillARecentEditAfterALaterSync()
        {
            device.OpenFlatBottomMap();
            PrepareTheSurface();
            long id = Assert.Single(device.Records("SRPSR")).InspectionRecordsID;
            // The upload's sync, then one that brings the record back down, which leaves the recent edits to the next.
            device.Sync();
            device.Sync();
            string dashboard = device.Sync();
            Assert.Equal(1, Assert.Single(DBHelper._connection.Table<SM_SYS_RecentEdits>().Where(x => x.InspectionRecordId == id).ToList()).Sync);
            Assert.Contains("#TxtTitle TextView \"Hull > Flat Bottom / Flat Bottom / 001 / SURF_PREP (50%)\"", dashboard);

            // Edited after its upload, the record waits for the next sync, which sends the edit up:
            // the server's recent edit of it is then the edit.
            device.OpenFlatBottomMap();
            device.OpenRecordList();
            device.EditRecord(id);
            device.Run("tab IR_TabLayout 6", "type notescontentEditText Dust removed", "back", "wait 500");
            Assert.Equal(0, Assert.Single(device.Records("SRPSR")).Sync);
            device.Sync();
            Assert.Equal(1, Assert.Single(device.Records("SRPSR")).Sync);
            Assert.Equal("Edit-SP", Assert.Single(DBHelper._connection.Table<SM_SYS_RecentEdits>().Where(x => x.InspectionRecordId == id).ToList()).ScreenName);
        }

        [Fact]
        public void AppliedCoatIsCheckedAndKeepsItsBatchNumbers()
        {
            device.OpenFlatBottomMap();
            PrepareTheSurface();

            // Without the recommended extent the record is not stored; leaving discards it.
            device.CreateRecord("Coat 1 Application");
            string screen = device.Run("type SPACedtInspectionProgress 50", "back");
            Assert.Contains("#error_message TextView \"Please enter the recommended extent.\"", screen);
            Assert.Contains("[selected: Product & Volume]", screen);
            device.Run("tap OK", "wait 1000");
            Assert.Equal(typeof(LLVFlatBottomActivity), Device.Top.GetType());
            Assert.Empty(device.Records("ACSR1"));

            device.CreateRecord("Coat 1 Application");
            device.Run(AppliedCoat);
            // A thinning or volume begun with its decimal point holds only the point for a moment.
            Assert.DoesNotContain("!!", device.Run("tab tabLayout 2", "type actualThinning ."));
            Assert.DoesNotContain("!!", device.Run("type actualThinning 5", "type actualVolume ."));
            device.Run("type actualVolume 180");
            // The server's B101-001 typed over: the number goes to a batch of its own, and the
            // server's batch stays as it was, with its server id.
            device.Run("tab tabLayout 3", "type edtAcBatchNumber B101-009", "tab tabLayout 7", "type notescontentEditText First coat on", "back", "wait 1000");
            Assert.Equal(typeof(LLVFlatBottomActivity), Device.Top.GetType());
            var record = Assert.Single(device.Records("ACSR1"));
            Assert.Equal("First coat on", record.NotificationComment);
            Assert.Equal(10321, DBHelper._connection.Table<SM_BSR_BatchSummary>().Where(x => x.BatchCode == "B101-001").First().WebBatchId);
            Assert.Contains("COAT_1_APPLY (50%)\"", device.OpenRecordList());

            // The next sync sends the record's new batches up, and the sync after adds no batch.
            device.Sync();
            device.Sync();
            var batches = DBHelper._connection.Table<SM_BSR_BatchSummary>().Where(x => x.ProjectId == 101).ToList();
            Assert.Equal(new[] { "B101-001", "B101-009", "H101-007" }, batches.Select(x => x.BatchCode).OrderBy(x => x));
            Assert.Equal(10321, batches.First(x => x.BatchCode == "B101-001").WebBatchId);
            Assert.All(batches, x => Assert.True(x.WebBatchId > 0));
            // Reopened after the syncs, the record names its batches, with both of the first
            // component's to pick from; edited and saved, they keep their server ids.
            device.OpenFlatBottomMap();
            device.OpenRecordList();
            device.EditRecord(record.InspectionRecordsID);
            screen = device.Run("tab tabLayout 3");
            Assert.Contains("#edtAcBatchNumber AutoCompleteTextView \"B101-009\" [2 items]", screen);
            Assert.Contains("#edtAcBatchNumber AutoCompleteTextView \"H101-007\"", screen);
            Assert.Contains("#notescontentEditText EditText \"First coat on\"", device.Run("tab tabLayout 7"));
            device.Run("type notescontentEditText First coat on, even film", "back", "wait 500");
            Assert.Equal(typeof(InspectionRecordsActivity), Device.Top.GetType());
            Assert.Equal("First coat on, even film", Assert.Single(device.Records("ACSR1")).NotificationComment);
            Assert.Equal(batches.Select(x => x.WebBatchId), DBHelper._connection.Table<SM_BSR_BatchSummary>().Where(x => x.ProjectId == 101).ToList().Select(x => x.WebBatchId));
        }

        /// <summary>
        /// On a tablet set to German, whose date field shows today as "14-Dez.-2026", the date
        /// picked on the calendar is stored.
        /// </summary>
        [Fact]
        public void ADatePickedOnATabletSetToGermanIsStored()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                device.OpenFlatBottomMap();
                device.CreateRecord("Surface Preparation");
                device.Run(SurfacePreparation);
                Assert.DoesNotContain("!!", device.Run("tab IR_TabLayout 1", "tap openCalender", "tap OK"));
                device.Run("tab IR_TabLayout 3", "pick SpinnerAssessmentCore 1", "pick SpinnerAssessmentActionTaken 1", "tab IR_TabLayout 8", "check checkbox_noPhotos", "back", "wait 1000");
                Assert.Equal(DateTime.Today, Assert.Single(device.Records("SRPSR")).InspectionDate?.Date);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void DryCoatIsCheckedStoredAndEdited()
        {
            device.OpenFlatBottomMap();
            PrepareTheSurface();
            device.CreateRecord("Coat 1 Application");
            device.Run(AppliedCoat);
            device.Run("back", "wait 1000");

            string screen = device.CreateRecord("Coat 1 Dry");
            Assert.Contains("[8 tabs]", screen);
            screen = device.Run("back");
            Assert.Contains("#error_message TextView \"Please select the core assessment.\"", screen);
            device.Run("tap Cancel");
            Assert.Empty(device.Records("DCSR1"));

            device.Run("pick SpinnerAssessmentCore 1", "pick SpinnerAssessmentActionTaken 1", "tab IR_tabLayout 6", "type notescontentEditText Dry film fine",
                "tab IR_tabLayout 7", "check checkbox_noPhotos", "back", "wait 1000");
            Assert.Equal(typeof(LLVFlatBottomActivity), Device.Top.GetType());
            var record = Assert.Single(device.Records("DCSR1"));
            Assert.Equal("Dry film fine", record.NotificationComment);

            screen = device.OpenRecordList();
            Assert.Contains("COAT_1_DRY", screen);
            device.EditRecord(record.InspectionRecordsID);
            Assert.Contains("#SpinnerAssessmentCore Spinner [selected: Satisfactory]", device.Run("tab IR_tabLayout 3"));
            device.Run("tab IR_tabLayout 6", "type notescontentEditText Dry film fine, no defects", "back", "wait 500");
            Assert.Equal(typeof(InspectionRecordsActivity), Device.Top.GetType());
            Assert.Equal("Dry film fine, no defects", Assert.Single(device.Records("DCSR1")).NotificationComment);
        }
    }
}
