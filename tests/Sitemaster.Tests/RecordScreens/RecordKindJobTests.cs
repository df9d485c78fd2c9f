using Sitemaster.Droid;
using Sitemaster.Models;
using Sitemaster.Tests.RecordEditor;
using StandIn;
using Xunit;

namespace Sitemaster.Tests.RecordScreens
{
    /// <summary>
    /// The survey, fresh water cleaning and final inspection records, each as a user makes one on
    /// a synced project: created from its zone's map, entered, saved with back, found in the
    /// zone's record list, reopened from it; and with a required field left out.
    /// </summary>
    [Collection("Database")]
    public class RecordKindJobTests : IDisposable
    {
        /// <summary>
        /// A record kind: its task type as the create-record list names it and its code, its zone
        /// (the zone's image among the hull's main positions, and its name), how many of the
        /// zone's steps come first (1: its fouling survey; 2: that and its fresh water cleaning),
        /// the taps that make a complete record, the taps that show it again, what must show then,
        /// and a required field left out with its message (the surveys check theirs alike, so the
        /// fouling survey's stands for both).
        /// </summary>
        public sealed record Kind(string Name, string TaskType, string Code, int Image, string Zone, int After, string Tabs, string[] Entry, string[] Review, string[] Shown, string[] LeaveOut, string Message)
        {
            public override string ToString() => Name;
        }

        /// <summary>
        /// The fresh water cleaning's entries: the start an hour back (after the fouling survey
        /// ended), the assessment, and no photos.
        /// </summary>
        static readonly string[] Cleaning =
        {
            "tab tabLayout 1", "tap btnAFPTimeDown", "tab tabLayout 3", "pick SpinnerAssessmentCore 1", "pick SpinnerAssessmentActionTaken 1", "tab tabLayout 5", "check checkbox_noPhotos",
        };

        static readonly Kind[] Kinds =
        {
            new Kind("coating condition survey", "Coating Condition Survey", "CCSSR", 3, "Vertical Side", 2, "[5 tabs]",
                new[] { "tab tabLayout 2", "tap btnAddCoatingDefectsInPopUp", "type cbSelectExtent 25", "pick edtDispersion 1", "pick edtDefectType 1", "tap btnAdd",
                        "tap btnAddCoatingDefectsForUncommonDefect", "pick edtDefectType 1", "pick edtDefectSubType 1", "pick edtDefectDetail 1", "type cbSelectExtent 25", "pick edtDispersion 2", "tap btnAdd" },
                new[] { "tab tabLayout 2" },
                new[] { "\"Blistering\"", "\"Mud cracking\"", "\"No Defect or Contaminant\"", "\"50\"" },
                null, null),
            new Kind("fouling survey", "AFP Survey", "AFPSR", 3, "Vertical Side", 0, "[5 tabs]",
                new[] { "tab TabLayout 2", "tap btnAdd", "pick gridview 0", "tap Proceed_button", "type cbSelectExtent 50", "pick edtDispersion 1", "tap btnAdd" },
                new[] { "tab TabLayout 2" },
                new[] { "#fouling TextView \"Thin Slime\"", "#Per TextView \"50%\"", "#DispersionType TextView \"Scattered\"", "\"No Fouling\"" },
                new[] { "tab TabLayout 1", "check notObservedCheckBox" }, "Please select the reason for no survey."),
            new Kind("fresh water cleaning", "Fresh Water Cleaning", "FWCSR", 3, "Vertical Side", 1, "[6 tabs]",
                Cleaning,
                new[] { "tab tabLayout 3" },
                new[] { "#SpinnerAssessmentCore Spinner [selected: Clean]" },
                new string[0], "Please select the core assessment."),
            new Kind("final inspection", "Final Inspection", "FISNP", 1, "Boot Top", 0, "[7 tabs]",
                new[] { "type SPACedtInspectionProgress 100", "tab tabLayout 4" },
                new[] { "tab tabLayout 0" },
                new[] { "#SPACedtInspectionProgress EditText \"100\"" },
                new string[0], "Please enter the inspection progress."),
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

        public static TheoryData<Kind> KindsWithALeftOutField()
        {
            var data = new TheoryData<Kind>();
            foreach (var kind in Kinds.Where(x => x.LeaveOut != null))
            {
                data.Add(kind);
            }
            return data;
        }

        readonly RecordEditorDevice device = new RecordEditorDevice();

        public void Dispose()
        {
            device.Dispose();
        }

        List<SM_IR_InspectionRecords> Records(Kind kind)
        {
            // Made on the tablet: not yet synced.
            return device.Records(kind.Code).Where(x => x.Sync == 0).ToList();
        }

        /// <summary>
        /// The kind's zone map, with the zone's fouling survey and fresh water cleaning done first
        /// where the kind follows them; returns the record editor of a new record of the kind.
        /// </summary>
        string CreateRecord(Kind kind)
        {
            device.OpenHullZoneMap(kind.Image, kind.Zone);
            if (kind.After > 0)
            {
                device.CreateRecord("AFP Survey");
                // Started two hours back, so that it has ended before the records after it start.
                device.Run("type SPACedtInspectionProgress 100", "tab TabLayout 1", "tap btnAFPTimeDown", "tap btnAFPTimeDown", "tab TabLayout 4", "check checkbox_noPhotos", "back");
            }
            if (kind.After > 1)
            {
                device.CreateRecord("Fresh Water Cleaning");
                device.Run(Cleaning);
                device.Run("back");
            }
            return device.CreateRecord(kind.TaskType);
        }

        [Theory]
        [MemberData(nameof(AllKinds))]
        public void ACompleteRecordIsSavedListedAndShownAgainWhenReopened(Kind kind)
        {
            Assert.Contains(kind.Tabs, CreateRecord(kind));
            device.Run(kind.Entry);
            device.Run("back", "wait 1000");
            Assert.Equal(typeof(LLVFlatBottomActivity), Device.Top.GetType());
            var record = Assert.Single(Records(kind));

            string screen = device.OpenRecordList();
            Assert.Contains("#txtInspectionRecordId TextView \"" + record.InspectionRecordsID + "\"", screen);

            device.EditRecord(record.InspectionRecordsID);
            screen = device.Run(kind.Review);
            foreach (var shown in kind.Shown)
            {
                Assert.Contains(shown, screen);
            }
        }

        [Theory]
        [MemberData(nameof(KindsWithALeftOutField))]
        public void ARequiredFieldLeftOutShowsItsMessageAndStoresNothing(Kind kind)
        {
            CreateRecord(kind);
            device.Run(kind.LeaveOut);
            string screen = device.Run("back");
            Assert.Contains("#error_message TextView \"" + kind.Message + "\"", screen);

            device.Run("tap button1");
            device.Until("#chkBox CheckBox");
            Assert.Equal(typeof(LLVFlatBottomActivity), Device.Top.GetType());
            Assert.Empty(Records(kind));
        }

        /// <summary>
        /// A fouling type's sample photos page within that type's own list: Medium Animals paged
        /// back to its sixth photo, then Thick Slime (three photos) paged back shows its third.
        /// </summary>
        [Fact]
        public void AFoulingTypesPhotosPageWithinItsOwnList()
        {
            CreateRecord(Kinds.Single(x => x.Code == "AFPSR"));
            device.Run("tab TabLayout 2", "tap btnAdd", "pick gridview 5", "tap btnChangeImageDown", "pick gridview 1");
            string screen = device.Run("tap btnChangeImageDown");
            Assert.DoesNotContain("!!", screen);
            Assert.Contains("#img_Fouling ImageView [image: sm_thick3]", screen);
        }

        /// <summary>
        /// A lone decimal point typed as a coating defect's extent: the right arrow steps from no
        /// value to the last extent, 100.
        /// </summary>
        [Fact]
        public void ALonePointTypedAsAnExtentStepsWithTheArrows()
        {
            CreateRecord(Kinds.Single(x => x.Code == "CCSSR"));
            device.Run("tab tabLayout 2", "tap btnAddCoatingDefectsInPopUp", "type cbSelectExtent .");
            string screen = device.Run("tap btnCarouselRight");
            Assert.DoesNotContain("!!", screen);
            Assert.Contains("#cbSelectExtent AutoCompleteTextView \"100\"", screen);
        }
    }
}
