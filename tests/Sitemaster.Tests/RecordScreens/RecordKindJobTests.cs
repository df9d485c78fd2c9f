using Sitemaster.Models;
using Sitemaster.Tests.CoreJobs;
using StandIn;
using Xunit;

namespace Sitemaster.Tests.RecordScreens
{
    /// <summary>
    /// The survey, cleaning, final inspection and secondary-system records, each as a user makes
    /// one in the record editor: entered, saved with back, found in the record list, reopened;
    /// and with a required field left out.
    /// </summary>
    [Collection("Database")]
    public class RecordKindJobTests : IDisposable
    {
        /// <summary>
        /// A record kind: its task type and position, the taps that make a complete record, the
        /// taps that show it again, what must show then, and a required field left out with its
        /// message.
        /// </summary>
        public sealed record Kind(string Name, long TaskType, long System, string Tabs, string[] Entry, string[] Review, string[] Shown, string[] LeaveOut, string Message)
        {
            public override string ToString() => Name;
        }

        static readonly Kind[] Kinds =
        {
            new Kind("coating condition survey", SyncedProjectFixture.Ccs, SyncedProjectFixture.HullPosition, "[5 tabs]",
                new[] { "tab tabLayout 2", "tap btnAddCoatingDefectsInPopUp", "type cbSelectExtent 25", "pick edtDispersion 1", "pick edtDefectType 1", "tap btnAdd",
                        "tap btnAddCoatingDefectsForUncommonDefect", "pick edtDefectType 1", "pick edtDefectSubType 1", "pick edtDefectDetail 1", "type cbSelectExtent 25", "pick edtDispersion 2", "tap btnAdd" },
                new[] { "tab tabLayout 2" },
                new[] { "\"Blistering\"", "\"Mud cracking\"", "\"No defect\"", "\"50\"" },
                new[] { "tab tabLayout 1", "check notObservedCheckBox" }, "Please select the reason for no survey."),
            new Kind("fouling survey", SyncedProjectFixture.Afp, SyncedProjectFixture.HullPosition, "[5 tabs]",
                new[] { "tab TabLayout 2", "tap btnAdd", "pick gridview 0", "tap Proceed_button", "type cbSelectExtent 50", "pick edtDispersion 1", "tap btnAdd" },
                new[] { "tab TabLayout 2" },
                new[] { "#fouling TextView \"Thin slime\"", "#Per TextView \"50%\"", "#DispersionType TextView \"General\"", "\"No fouling\"" },
                new[] { "tab TabLayout 1", "check notObservedCheckBox" }, "Please select the reason for no survey."),
            new Kind("fresh water cleaning", SyncedProjectFixture.Fwc, SyncedProjectFixture.HullPosition, "[6 tabs]",
                new[] { "tab tabLayout 3", "pick SpinnerAssessmentCore 1", "pick SpinnerAssessmentActionTaken 1" },
                new[] { "tab tabLayout 3" },
                new[] { "#SpinnerAssessmentCore Spinner [selected: Good]", "#SpinnerAssessmentActionTaken Spinner [selected: No action]" },
                new string[0], "Please select the core assessment."),
            new Kind("final inspection", SyncedProjectFixture.Final, SyncedProjectFixture.HullPosition, "[7 tabs]",
                new[] { "type SPACedtInspectionProgress 100", "tab tabLayout 4" },
                new[] { "tab tabLayout 4" },
                new[] { "#SpinnerAssessmentCore Spinner [selected: Good]" },
                new string[0], "Please enter the inspection progress."),
            new Kind("secondary-system final inspection", SyncedProjectFixture.Final, RecordScreensFixture.SecondarySystem, "[3 tabs]",
                new[] { "pick spn_CoreAssesment 2" },
                new[] { "show" },
                new[] { "#spn_CoreAssesment Spinner [selected: Not accepted]" },
                new string[0], "Please select the core assessment."),
            new Kind("secondary-system rework", SyncedProjectFixture.SurfacePrep, RecordScreensFixture.SecondarySystem, "[6 tabs]",
                new[] { "tab TBYCDI 1", "check switchOberved_Rework", "pick spnRework_Extent 1", "type edtExtent_Resurface 50", "tab TBYCDI 3", "pick SpinnerAssessmentCore 1" },
                new[] { "tab TBYCDI 1" },
                new[] { "#spnRework_Extent Spinner [selected: Blasting]", "#edtExtent_Resurface AutoCompleteTextView \"50\"", "#switchOberved_Rework Switch \"\" [checked]" },
                new[] { "tab TBYCDI 1", "check switchOberved_Rework" }, "Please select the method."),
        };

        public static TheoryData<Kind> AllKinds()
        {
            var data = new TheoryData<Kind>();
            foreach (var kind in Kinds)
            {
                data.Add(kind);
            }
            return data;
        }

        readonly RecordScreensFixture device = new RecordScreensFixture();

        public void Dispose()
        {
            device.Dispose();
        }

        List<SM_IR_InspectionRecords> Records(Kind kind)
        {
            return device.Project.Connection.Table<SM_IR_InspectionRecords>().Where(x => x.SSISystemPositionId == kind.System && x.TaskTypeCode == kind.TaskType && x.InspectionRecordsID > RecordScreensFixture.LastSeededRecord).ToList();
        }

        [Theory]
        [MemberData(nameof(AllKinds))]
        public void ACompleteRecordIsSavedListedAndShownAgainWhenReopened(Kind kind)
        {
            Assert.Contains(kind.Tabs, device.OpenEditor(kind.TaskType, 0, kind.System));
            device.Run(kind.Entry);
            device.Run("back");
            Assert.Null(Device.Top);
            var record = Assert.Single(Records(kind));

            string screen = device.ShowRecordList(kind.System);
            Assert.Contains("#txtInspectionRecordId TextView \"" + record.InspectionRecordsID + "\"", screen);
            device.Run("back");

            device.OpenEditor(kind.TaskType, record.InspectionRecordsID, kind.System);
            screen = device.Run(kind.Review);
            foreach (var shown in kind.Shown)
            {
                Assert.Contains(shown, screen);
            }
        }

        [Theory]
        [MemberData(nameof(AllKinds))]
        public void ARequiredFieldLeftOutShowsItsMessageAndStoresNothing(Kind kind)
        {
            device.OpenEditor(kind.TaskType, 0, kind.System);
            device.Run(kind.LeaveOut);
            string screen = device.Run("back");
            Assert.Contains("#error_message TextView \"" + kind.Message + "\"", screen);

            device.Run("tap button1");
            Assert.Null(Device.Top);
            Assert.Empty(Records(kind));
        }
    }
}
