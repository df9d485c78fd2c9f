using Sitemaster.Constants;
using Sitemaster.Droid;
using Sitemaster.Tests.CoreJobs;
using Sitemaster.Utility;
using StandIn;
using Xunit;

namespace Sitemaster.Tests.MapScreens
{
    /// <summary>
    /// The inspection-progress and map jobs on the device, on a synced project, as a user taps
    /// through them.
    /// </summary>
    [Collection("Database")]
    public class MapScreenJobTests : IDisposable
    {
        readonly MapScreensFixture device = new MapScreensFixture();

        public void Dispose()
        {
            device.Dispose();
        }

        [Fact]
        public void InspectionProgressShowsAGroupPerTabAndTheHullProgress()
        {
            string screen = device.Start(typeof(HLVActivity));
            Assert.Contains("[4 tabs]", screen);
            Assert.Contains("TextView \"Cargo holds\"", screen);
            Assert.Contains("#tvName TextView \"Main Positions\"", screen);
            Assert.Contains("#tvName TextView \"Secondary Systems\"", screen);

            screen = device.Run("tap HLVListView 0", "wait 1500", "tap hullprogressbutton");
            Assert.Equal(typeof(HullMPHLVActivity), Device.Top.GetType());
            Assert.Contains("#txtWorkstepName TextView \"CCS survey\"", screen);
        }

        [Fact]
        public void SelectedHullZonesGetARecordOfTheChosenTaskType()
        {
            device.Start(typeof(HLVActivity));
            string screen = device.Run("tap HLVListView 0", "wait 1500", "tap imgMage 1", "wait 1500");
            Assert.Equal(typeof(LLVFlatBottomActivity), Device.Top.GetType());
            Assert.Contains("#createInspectionbtn ImageButton [disabled]", screen);

            screen = device.Run("check chkBox 0", "tap createInspectionbtn");
            Assert.Contains("#txtSelectedZones TextView \"Zone FB2\"", screen);
            Assert.Contains("#txt_spinner_item TextView \"CCS survey\"", screen);

            device.Run("tap lvTaskTypes 0", "wait 500");
            var editor = Device.Stack.Single(a => a is SequentialInspectionProcess);
            Assert.True(editor.Intent.GetBooleanExtra(BELRANIXConstants.IS_HULL, false));
            Assert.Equal("Zone FB2", editor.Intent.GetStringExtra("ZoneName"));
            Assert.Equal(SyncedProjectFixture.Ccs, DataFlowClass.TaskTypeCode.Value);
            Assert.Equal(SyncedProjectFixture.EmptyZone, DataFlowClass.HullMapId.Value);
        }

        [Fact]
        public void CargoHoldAndBallastTankOpenTheirTankMaps()
        {
            device.Start(typeof(HLVActivity));
            device.Run("tab hlv_tabs_header 2", "tap HLVListView 0", "wait 1500", "tap \"CH 1\"", "wait 1500");
            Assert.Equal(typeof(LLVFlatBottomTankActivity), Device.Top.GetType());
            string screen = device.Run("check chkBox", "tap createInspectionBtn");
            Assert.Contains("#txtSelectedZones TextView \"CH 1 top\"", screen);

            device.Start(typeof(HLVActivity));
            device.Run("tab hlv_tabs_header 3", "tap HLVListView 0", "wait 1000", "tap xRecyclerView 0", "wait 1500", "tap \"WBT 1\"", "wait 1500");
            Assert.Equal(typeof(LLVBallastTankActivity), Device.Top.GetType());
            screen = device.Run("check chkBox", "tap btnCreateInspectionBELRANIX");
            Assert.Contains("#txtSelectedZones TextView \"WBT 1 top\"", screen);
            Assert.Equal(MapScreensFixture.BallastZone, DataFlowClass.HullMapId.Value);
        }

        [Fact]
        public void RecordListOfAZoneDeletesARecordAfterConfirmation()
        {
            DataFlowClass.SystemId = SyncedProjectFixture.HullPosition;
            DataFlowClass.PositionId = SyncedProjectFixture.FlatBottom;
            string screen = device.Start(typeof(InspectionRecordsActivity), intent => intent.PutExtra(BELRANIXConstants.IS_HULL, true));
            Assert.Contains("#zonetxt TextView \"Hull > Flat bottom / FB1 / 000 / CCS survey (100%)\"", screen);

            screen = device.Run("longtap dataexportview 0", "tap btnDeleteRecord", "tap No");
            Assert.Contains("#dataexportview RecyclerView [1 items]", screen);

            screen = device.Run("tap btnDeleteRecord", "tap Yes");
            Assert.Contains("#dataexportview RecyclerView [0 items]", screen);
            Assert.True(device.Project.Connection.ExecuteScalar<bool>("SELECT IsDeleted FROM SM_IR_InspectionRecords WHERE InspectionRecordsID = ?", SyncedProjectFixture.CcsRecord));
        }

        [Fact]
        public void SecondarySystemsListTheirPositionsAndOpenTheirMap()
        {
            device.Start(typeof(HLVActivity));
            string screen = device.Run("tap HLVListView 2", "wait 1000");
            Assert.Equal(typeof(SecondarySystemsActivity), Device.Top.GetType());
            Assert.Contains("#txtSStitle TextView \"Engine and interior > Engine room\"", screen);

            device.Run("tap txtSStitle", "wait 1000");
            Assert.Equal(typeof(SecondarySystemLLVActivity), Device.Top.GetType());
            Assert.Equal(MapScreensFixture.SecondaryPosition, DataFlowClass.SystemId);
        }

        [Fact]
        public void ATankWithoutItsMapTellsToAssignIt()
        {
            device.Start(typeof(HLVActivity));
            string screen = device.Run("tab hlv_tabs_header 2", "tap HLVListView 0", "wait 1500", "tap \"CH 2\"", "wait 500");
            Assert.Equal(typeof(CargoHoldMPHLVActivity), Device.Top.GetType());
            Assert.Contains("-- dialog", screen);
            Assert.Contains("Please assign the LLV", screen);
        }
    }
}
