using Sitemaster.Droid;
using Sitemaster.Tests.RecordEditor;
using StandIn;
using Xunit;

namespace Sitemaster.Tests.MapScreens
{
    /// <summary>
    /// The inspection-progress and map jobs on the device, on project 101 synced from the server
    /// stand-in, as a user taps through them.
    /// </summary>
    [Collection("Database")]
    public class MapScreenJobTests : IDisposable
    {
        readonly RecordEditorDevice device = new RecordEditorDevice();

        public void Dispose()
        {
            device.Dispose();
        }

        [Fact]
        public void InspectionProgressShowsAGroupPerTabAndTheHullProgress()
        {
            string screen = device.Start(typeof(HLVActivity));
            Assert.Contains("[3 tabs]", screen);
            Assert.Contains("TextView \"Cargo Holds\"", screen);
            Assert.Contains("#tvName TextView \"Main Positions\"", screen);
            Assert.Contains("#tvName TextView \"Secondary Systems\"", screen);

            device.Run("tap HLVListView 0");
            device.Until("#imgMage ImageView");
            screen = device.Run("tap hullprogressbutton");
            Assert.Equal(typeof(HullMPHLVActivity), Device.Top.GetType());
            Assert.Contains("#txtWorkstepName TextView \"CC_SURVEY\"", screen);
            ProgressClosesWithItsButtonAndWithBack("hullprogressbutton", "worksteprefreshbtn", "#txtWorkstepName");
        }

        [Fact]
        public void AZoneMapsProgressClosesWithItsButtonAndWithBack()
        {
            device.OpenFlatBottomMap();
            ProgressClosesWithItsButtonAndWithBack("btnSurveyProgress", "closebtn", "#ProgressWorkstepRecyclerView RecyclerView");
        }

        [Fact]
        public void AZoneMapsProgressCountsTheRecordsOfItsPosition()
        {
            device.OpenFlatBottomMap();
            // The flat bottom's survey record, synced at 50%, shows in its map's progress.
            Assert.Matches("\"CC_SURVEY\"\\n\\s*#txtworkstepprogress TextView \"50%\"", device.Run("tap btnSurveyProgress"));
        }

        [Fact]
        public void ACargoHoldOpensItsTankMap()
        {
            device.Start(typeof(HLVActivity));
            device.Run("tab hlv_tabs_header 2", "tap HLVListView 0");
            string screen = device.Until("TextView \"CH 1\"");
            Assert.Contains("#headertitle TextView \"Cargo Holds\"", screen);
            ProgressClosesWithItsButtonAndWithBack("cargo_hold_btn", "bt_close", "#hamburgernav_view NavigationView");
            device.Run("tap \"CH 1\"");
            device.Until("#chkBox CheckBox");
            Assert.Equal(typeof(LLVFlatBottomTankActivity), Device.Top.GetType());
            ProgressClosesWithItsButtonAndWithBack("progressBtn", "drawer_close_sp", "#hamburgernav_view NavigationView");
            screen = device.Run("check chkBox", "tap createInspectionBtn");
            Assert.Contains("#txtSelectedZones TextView \"Hold Bulkhead\"", screen);
            device.Run("tap lvTaskTypes 0", "wait 1000", "back", "wait 1000");
            Assert.Equal(10223, Assert.Single(device.Records("CCSSR"), x => x.Sync == 0).IRLLVImageId);
        }

        /// <summary>
        /// Back from a tank's map: the ballast tanks' map starts itself again and draws its tanks;
        /// the tank's two zones surveyed in full make it 100%, which its pop-up shows as no figure.
        /// </summary>
        [Fact]
        public void BackFromATankMapShowsTheTanksAgain()
        {
            OpenBallastTankMap();
            ProgressClosesWithItsButtonAndWithBack("hamburgernav_button", "btn_close", "#hamburgernav_view NavigationView");
            device.Run("tap chkBox 0", "tap chkBox 1", "tap btnCreateInspectionBELRANIX", "tap lvTaskTypes 0", "wait 1000", "back", "wait 1000");
            string screen = device.Run("back") + device.Run("wait 1500");
            Assert.Equal(typeof(CargoHoldMPHLVActivity), Device.Top.GetType());
            Assert.Contains("TextView \"WBT 1 P\"", screen);
            Assert.DoesNotContain("!!", screen);
            Assert.Contains("#textViewProgPercent TextView \"\"", device.Run("longtap \"WBT 1 P\""));
        }

        [Fact]
        public void RecordListOfAZoneDeletesARecordAfterConfirmation()
        {
            device.OpenFlatBottomMap();
            string screen = device.OpenRecordList();
            Assert.Contains("#zonetxt TextView \"Hull > Flat Bottom / Flat Bottom / 000 / CC_SURVEY (50%)\"", screen);

            screen = device.Run("longtap dataexportview 0", "tap btnDeleteRecord", "tap No");
            Assert.Contains("#dataexportview RecyclerView [1 items]", screen);

            // The row swiped open before it is deleted: a touch on the list afterwards goes on.
            device.Run("swipe dataexportview 0");
            screen = device.Run("tap btnDeleteRecord", "tap Yes");
            Assert.Contains("#dataexportview RecyclerView [0 items]", screen);
            Assert.Empty(device.Records("CCSSR"));
            Assert.DoesNotContain("!!", device.Run("tap dataexportview"));
        }

        /// <summary>
        /// A secondary system's map creates its records: the rework (surface preparation and
        /// application) first, saved with back, listed and reopened from its row's swipe menu
        /// with its product; then its final inspection. An other position's map does the same.
        /// </summary>
        [Fact]
        public void SecondarySystemsListTheirPositionsAndTheirMapCreatesListsAndReopensRecords()
        {
            device.Start(typeof(HLVActivity));
            string screen = device.Run("tap HLVListView 2", "wait 1000");
            Assert.Equal(typeof(SecondarySystemsActivity), Device.Top.GetType());
            Assert.Contains("#txtSStitle TextView \"Hull > Main Deck\"", screen);

            screen = device.Run("tap txtSStitle", "wait 1000");
            Assert.Equal(typeof(SecondarySystemLLVActivity), Device.Top.GetType());
            Assert.Contains("#subheadertitle TextView \"Hull > Main Deck\"", screen);

            screen = device.Run("tap createInspectionbtn");
            Assert.Contains("#lvTaskTypes ListView [1 items]", screen);
            Assert.Contains("#txt_spinner_item TextView \"Surface Prep and Application\"", screen);
            device.Run("tap lvTaskTypes 0", "wait 1000", "tab TBYCDI 1", "check switchOberved_Rework", "pick spnRework_Extent 1", "type edtExtent_Resurface 40",
                "tab TBYCDI 3", "tab TBYCDI 4", "type notescontentEditText Bollards reworked");
            screen = device.Run("back", "wait 1000");
            Assert.Equal(typeof(SecondarySystemLLVActivity), Device.Top.GetType());
            Assert.Contains("#zonetxt TextView \"Hull > Main Deck / 001 / SURF_PREP (100%)\"", screen);
            Assert.Equal("Bollards reworked", Assert.Single(device.Records("SRPSR"), x => x.SSISystemPositionId == MainDeck).NotificationComment);

            device.Run("swipe rvSecondarySystemRecords 0", "tap rvSecondarySystemRecords 0 end", "wait 1000");
            Assert.Contains("#edtExtent_Resurface AutoCompleteTextView \"40\"", device.Run("tab TBYCDI 1"));
            Assert.Contains("#familytypemsgLbl TextView \"Marine Epoxy 100 Red\"", device.Run("tab TBYCDI 2"));
            Assert.Contains("#notescontentEditText EditText \"Bollards reworked\"", device.Run("tab TBYCDI 4"));
            device.Run("back", "wait 1000");

            screen = device.Run("tap createInspectionbtn");
            Assert.Contains("#lvTaskTypes ListView [1 items]", screen);
            Assert.Contains("#txt_spinner_item TextView \"Final Inspection\"", screen);
            screen = device.Run("tap lvTaskTypes 0", "wait 1000", "pick spn_CoreAssesment 1", "back", "wait 1000");
            Assert.Contains("#zonetxt TextView \"Hull > Main Deck / 002 / FINAL (100%)\"", screen);
            Assert.Single(device.Records("FISNP"), x => x.SSISystemPositionId == MainDeck);

            // Back from a zone's map, the list shows the main deck's records again.
            device.OpenFlatBottomMap();
            screen = device.Run("back", "wait 1000", "back", "wait 1000", "back", "wait 1000");
            Assert.Contains("#zonetxt TextView \"Hull > Main Deck / 002 / FINAL (100%)\"", screen);

            // An other position's map offers its next step too.
            device.Start(typeof(HLVActivity));
            screen = device.Run("tab hlv_tabs_header 2", "tap HLVListView 1", "wait 1000", "tap txtSStitle", "wait 1000", "tap createInspectionbtn");
            Assert.Contains("#txt_spinner_item TextView \"Coating Condition Survey\"", screen);
            screen = device.Run("tap lvTaskTypes 0", "wait 1000", "back", "wait 1000");
            Assert.Contains("#zonetxt TextView \"Cargo Holds > Hold Bulkheads / 000 / CC_SURVEY (100%)\"", screen);
            screen = device.Run("swipe rvSecondarySystemRecords 0", "tap rvSecondarySystemRecords 0 end", "wait 1000");
            Assert.Contains("#SPACedtInspectionProgress EditText \"100\"", screen);

            // Its next step, started now, is refused while the survey made just now goes on.
            screen = device.Run("back", "wait 1000", "tap createInspectionbtn", "tap lvTaskTypes 0", "wait 1000", "tab IR_TabLayout 1");
            Assert.Contains("#txtDateTimeError TextView \"The inspection cannot start before the previous work step ended.\"", screen);
        }

        /// <summary>Project 101's secondary system on the main deck.</summary>
        const long MainDeck = 10165;

        [Fact]
        public void ATankWithoutItsMapTellsToAssignIt()
        {
            device.Start(typeof(HLVActivity));
            device.Run("tab hlv_tabs_header 2", "tap HLVListView 0");
            device.Until("TextView \"CH 2\"");
            string screen = device.Run("tap \"CH 2\"");
            Assert.Equal(typeof(CargoHoldMPHLVActivity), Device.Top.GetType());
            Assert.Contains("#message TextView \"Please assign the LLV for the selected tank in Property Maps Module \"", screen);
        }

        /// <summary>
        /// The map's work-step progress drawer opens with its button and closes with its Close
        /// button, then with back, the map staying open.
        /// </summary>
        void ProgressClosesWithItsButtonAndWithBack(string progressButton, string closeButton, string drawer)
        {
            Type map = Device.Top.GetType();
            Assert.Contains(drawer, device.Run("tap " + progressButton));
            Assert.DoesNotContain(drawer, device.Run("tap " + closeButton));

            device.Run("tap " + progressButton);
            Assert.DoesNotContain(drawer, device.Run("back"));
            Assert.Equal(map, Device.Top.GetType());
        }

        /// <summary>Ballast tanks, their main position, then WBT 1 P's map once it has loaded.</summary>
        void OpenBallastTankMap()
        {
            device.Start(typeof(HLVActivity));
            device.Run("tab hlv_tabs_header 1", "tap HLVListView 0", "wait 1000", "tap xRecyclerView 0");
            device.Until("TextView \"WBT 1 P\"");
            device.Run("tap \"WBT 1 P\"");
            device.Until("#chkBox CheckBox");
        }
    }
}
