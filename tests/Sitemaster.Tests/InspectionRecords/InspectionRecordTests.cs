/*
 * Drives the inspection record controllers the way the record screens do: select a position and
 * task type, build a controller, fill its fields, call ValidateAndSave. Each test gets its own
 * IRFixture database file, created as a field and deleted in Dispose, because DBHelper keeps one
 * static connection. NewRecord fills the fields each record kind needs, and Save fails the test on
 * validation errors or newly logged errors. The other tests call the record data layers directly
 * for previous-step dates, durations, position names, immersion and ambient conditions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sitemaster.Controllers;
using Sitemaster.Controllers.Sync;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using SQLite;
using Xunit;

namespace Sitemaster.Tests.InspectionRecords
{
    /// <summary>
    /// Records through the record controllers, as the record screens drive them: the checks a
    /// record must pass to be stored.
    /// </summary>
    [Collection("Database")]
    public class InspectionRecordTests : IDisposable
    {
        /// <summary>
        /// Created anew for each test, because xUnit builds a new class instance for every test;
        /// this also sets up DBHelper's static connection.
        /// </summary>
        private readonly IRFixture database = new IRFixture();

        public void Dispose()
        {
            database.Dispose();
        }

        /// <summary>
        /// One RecordingScreen shared by every controller in every test of the class.
        /// </summary>
        private static readonly RecordingScreen screen = new RecordingScreen();

        /// <summary>
        /// A new controller for the record kind, with the fields its screen requires filled.
        /// </summary>
        private static BaseIRController NewRecord(string kind)
        {
            // The selection is set before each controller is built, as the position screens do
            // before a record screen opens.
            switch (kind)
            {
                case "SurfacePrep":
                    IRFixture.Select(IRFixture.MainPosition, "SRPSR");
                    var sp = new SurfacePrepController(screen, 0);
                    // Progress must be above zero; a record with zero progress is not stored.
                    sp.sM_IR_InspectionRecords.InspectionProgress = 40;
                    sp.sM_IR_InspectionRecords.CoreAssessment = IRFixture.Code("SCO01", "CoreAssessment");
                    sp.sM_IR_InspectionRecords.ContractorAction = IRFixture.Code("SCA01", "ContractorAction");
                    // The extent is the reference code the fixture stored with the value 100.
                    sp.sM_IR_InspectionRecords.StepExtentInfo = new List<StepExtentBO> { new StepExtentBO { ActualStandartQuality = "Sa 2.5", ActualExtent = IRFixture.Code(Sitemaster.DataBase.RCDL.EXENT_VALUE_100) } };
                    return sp;
                case "CoatApply":
                    IRFixture.Select(IRFixture.MainPosition, "ACSR1");
                    // COAT_1_APPLY is the task type name the fixture gives ACSR1.
                    var ac = new CoatApplyController(screen, "COAT_1_APPLY", 0);
                    ac.sM_IR_InspectionRecords.InspectionProgress = 30;
                    ac.sM_IR_InspectionRecords.CoreAssessment = IRFixture.Code("ACA01", "CoreAssessment");
                    ac.sM_IR_InspectionRecords.ContractorAction = IRFixture.Code("ACT01", "ContractorAction");
                    return ac;
                case "CoatDry":
                    // The coat dries after it was applied, the day before.
                    var applied = NewRecord("CoatApply");
                    applied.sM_IR_InspectionRecords.InspectionDate = DateTime.Today.AddDays(-1);
                    // Save asserts, so a failed apply record fails the CoatDry case here, before
                    // its own save.
                    Save(applied);
                    IRFixture.Select(IRFixture.MainPosition, "DCSR1");
                    var dc = new CoatDryController(screen, 0);
                    dc.sM_IR_InspectionRecords.CoreAssessment = IRFixture.Code("DCA01", "CoreAssessment");
                    dc.sM_IR_InspectionRecords.ContractorAction = IRFixture.Code("DCT01", "ContractorAction");
                    return dc;
                case "FinalInspection":
                    IRFixture.Select(IRFixture.MainPosition, "FISNP");
                    var fi = new FinalInspectionController(screen, 0);
                    fi.sM_IR_InspectionRecords.InspectionProgress = 10;
                    return fi;
            }
            // Any kind not listed above is a test error.
            throw new ArgumentOutOfRangeException(nameof(kind), kind, null);
        }

        /// <summary>
        /// Saves as the screen does; a rejected or failed save fails the test with the reasons
        /// the app gave (validation errors, or the error it logged).
        /// </summary>
        private static void Save(BaseIRController controller)
        {
            // Error log rows already stored, so only rows logged during this save count.
            int logged = DBHelper._connection.Table<SM_Mobile_ErrorLogs>().Count();
            try
            {
                controller.ValidateAndSave();
            }
            catch (IRValidationException error)
            {
                // The validation messages are joined with "; " into the failure text.
                Assert.Fail(string.Join("; ", error.ErrorMessages.Select(x => x.Text)));
            }
            // Rows after the earlier count are taken to be the ones this save logged.
            var errors = DBHelper._connection.Table<SM_Mobile_ErrorLogs>().ToList().Skip(logged).ToList();
            Assert.True(errors.Count == 0, string.Join("\n", errors.Select(x => x.Error_Message + " " + x.StackTrace)));
            // A stored record has been given an id above zero.
            Assert.True(controller.sM_IR_InspectionRecords.InspectionRecordsID > 0);
        }

        [Fact]
        public void FinalInspectionWithoutAttendeeIsNotStored()
        {
            var controller = NewRecord("FinalInspection");
            // Clearing the attendees breaks the final inspection's rule that at least one attendee
            // is required.
            controller.sM_IR_InspectionRecords.Attendees.Clear();
            int before = DBHelper._connection.Table<SM_IR_InspectionRecords>().Count();

            var error = Assert.Throws<IRValidationException>(() => controller.ValidateAndSave());

            Assert.Contains(error.ErrorMessages, x => x.Text == "Select_Attendees");
            // The thrown messages are the same list object as the controller's ExceptionList,
            // which the screen reads.
            Assert.Same(error.ErrorMessages, controller.ExceptionList);
            Assert.Equal(before, DBHelper._connection.Table<SM_IR_InspectionRecords>().Count());
        }

        [Fact]
        public void ARecordWithoutProgressIsNotStoredAndItsStepsGoUnderNoOtherId()
        {
            var prep = NewRecord("SurfacePrep");
            prep.sM_IR_InspectionRecords.InspectionProgress = 0;
            int before = DBHelper._connection.Table<SM_IR_InspectionRecords>().Count();

            // Zero progress does not throw; the save quietly stores nothing.
            prep.ValidateAndSave();

            Assert.Equal(0, prep.sM_IR_InspectionRecords.InspectionRecordsID);
            Assert.Equal(before, DBHelper._connection.Table<SM_IR_InspectionRecords>().Count());
            // The steps table stays empty, so no step row was written under some other record's
            // id.
            Assert.Empty(DBHelper._connection.Table<SM_IR_Steps>().ToList());
        }

        [Fact]
        public void StartBeforeThePreviousStepEndedIsRejected()
        {
            var prep = NewRecord("SurfacePrep");
            prep.sM_IR_InspectionRecords.InspectionDate = DateTime.Today;
            prep.sM_IR_InspectionRecords.StartTime = new TimeSpan(10, 0, 0);
            // Surface prep today runs from 10:00 for 2 hours, so it ends at 12:00.
            prep.sM_IR_InspectionRecords.Duration = new TimeSpan(2, 0, 0);
            Save(prep);
            var apply = NewRecord("CoatApply");
            apply.sM_IR_InspectionRecords.InspectionDate = DateTime.Today;
            // The coat apply starts at 11:00 the same day, an hour before surface prep ended.
            apply.sM_IR_InspectionRecords.StartTime = new TimeSpan(11, 0, 0);

            var error = Assert.Throws<IRValidationException>(() => apply.ValidateAndSave());

            // The rejection is tied to the StartTime field, so the screen can mark that field.
            Assert.Contains(error.ErrorMessages, x => x.Text == Sitemaster.Constants.ResourceConstants.IRStartTimeBeforePrevious && x.ModelProperty == "StartTime");
        }

        /// <summary>
        /// A save that fails at the database (another connection holds its write lock) reaches
        /// the record screen as an error, which asks whether to leave without saving, instead of
        /// returning as saved.
        /// </summary>
        [Fact]
        public void ASaveThatFailsAtTheDatabaseReachesTheScreen()
        {
            // CoatDry's NewRecord itself saves an apply record, so it must run while no lock is
            // held.
            foreach (var kind in new[] { "FinalInspection", "CoatApply", "CoatDry" })
            {
                var controller = NewRecord(kind);
                using (var other = new SQLiteConnection(DBHelper._connection.DatabasePath))
                {
                    // BEGIN IMMEDIATE takes the database's write lock on a second connection, so
                    // the controller's write fails.
                    other.Execute("BEGIN IMMEDIATE");
                    Assert.ThrowsAny<SQLiteException>(() => controller.ValidateAndSave());
                    // Releasing the lock before the next kind lets its NewRecord save freely.
                    other.Execute("ROLLBACK");
                }
                // The failed save leaves the record without an id, so the screen does not treat it
                // as saved.
                Assert.Equal(0, controller.sM_IR_InspectionRecords.InspectionRecordsID);
            }
        }

        [Fact]
        public void TheFirstStepOrAStepWhosePreviousStepHasNoRecordHasNoPreviousDate()
        {
            // FWCSR has task sequence 1, so there is no step before it.
            Assert.Null(IRCommonDL.GetPreviousInspectionsDateFinal(IRFixture.Code("FWCSR"), IRFixture.ProjectId, null, IRFixture.MainPosition));
            Assert.Null(IRCommonDL.GetPreviousACInspectionDate(IRFixture.Code("FWCSR"), IRFixture.ProjectId, null, IRFixture.MainPosition));
            // AFPSR's previous step is FWCSR, which has no stored record in the fixture.
            Assert.Null(IRCommonDL.GetPreviousACInspectionDate(IRFixture.Code("AFPSR"), IRFixture.ProjectId, null, IRFixture.MainPosition));
        }

        /// <summary>
        /// A secondary system record stored without a core assessment (as one comes from the web)
        /// still opens for edit.
        /// </summary>
        [Fact]
        public void ASecondarySystemRecordWithoutCoreAssessmentOpensForEdit()
        {
            IRFixture.Select(IRFixture.MainPosition, "SRPSR");
            // Stored directly with no CoreAssessment, as a record arriving from the web may be.
            var record = new SM_IR_InspectionRecords { ProjectId = IRFixture.ProjectId, SSISystemPositionId = IRFixture.MainPosition, TaskTypeCode = IRFixture.Code("SRPSR"), InspectionProgress = 100, WorkstepProgressed = true, IsDeleted = false };
            DBHelper._connection.Insert(record);

            // Opening it for edit must not fail on the missing core assessment.
            var controller = new SecondarySystem_SP_AController(screen, record.InspectionRecordsID, "Edit");

            Assert.Equal(record.InspectionRecordsID, controller.sM_IR_InspectionRecords.InspectionRecordsID);
        }

        /// <summary>
        /// A multi-position final inspection opened for edit reads each position's immersion from
        /// the position's own code.
        /// </summary>
        [Fact]
        public void AMultiPositionFinalInspectionReadsItsPositionsImmersion()
        {
            // A position code with ConditionImmersed set, which the multi-position record is
            // expected to read.
            DBHelper._connection.Insert(new SM_SYS_SystemPositionsCodes { Id = 1, ReferenceCodeId = 1, ConditionImmersed = true, IsDeleted = false });
            var record = new SM_IR_InspectionRecords { ProjectId = IRFixture.ProjectId, SSISystemPositionId = IRFixture.MainPosition, TaskTypeCode = IRFixture.Code("FISNP"), MultiPosGroupingID = 1, InspectionProgress = 100, IsDeleted = false };
            DBHelper._connection.Insert(record);

            // Exactly one immersion entry comes back for the grouped record.
            var immersion = Assert.Single(FIIRDL.RetrieveDataForActualImmersionMultiPosEdit(IRFixture.ProjectId, record.InspectionRecordsID));

            Assert.True(immersion.ConditionImmersed);
        }

        [Fact]
        public void APreviousStepWithADateAndStartButNoDurationHasNoPreviousDuration()
        {
            // A surface prep record with a date and start time but no duration; SRPSR comes just
            // before ACSR1 in the task sequence.
            DBHelper._connection.Insert(new SM_IR_InspectionRecords { ProjectId = IRFixture.ProjectId, SSISystemPositionId = IRFixture.MainPosition, TaskTypeCode = IRFixture.Code("SRPSR"), InspectionDate = DateTime.Today, StartTime = new TimeSpan(9, 0, 0) });
            // A previous step without a duration gives null rather than a zero duration.
            Assert.Null(IRCommonDL.GetPreviousInspectionDuration(IRFixture.Code("ACSR1"), IRFixture.ProjectId, null, IRFixture.MainPosition));
        }

        [Fact]
        public void ARecordWithoutAStoredPositionHasAnEmptyPositionName()
        {
            // A null position id gives an empty name, not null.
            Assert.Equal(string.Empty, IRCommonDL.GetSystemPositionName(null));
        }

        /// <summary>
        /// Dew point by the Magnus formula over the dry-bulb temperature, from a given humidity
        /// and from wet- and dry-bulb readings.
        /// </summary>
        [Fact]
        public void DewPointAndDeltaTemperatureFollowTheDryBulbTemperature()
        {
            // At 20°C and 50% humidity the Magnus dew point is about 9.3°C. The expected 9 and the
            // delta of 6 (steel 15 minus 9) are whole degrees.
            var given = FIIRDL.CalculateAmbientConditions(new AmbientConditionsBO { RelHumidity = 50, DryBulbTemp = 20, WetBulbTemp = 15, SteelTemp = 15 }, true);
            var measured = FIIRDL.CalculateAmbientConditions(new AmbientConditionsBO { DryBulbTemp = 25, WetBulbTemp = 15, SteelTemp = 15 }, true);

            Assert.Equal(9, given.DewPoint);
            Assert.Equal(6, given.DeltaTemp);
            // From readings of 25°C dry bulb and 15°C wet bulb, with no humidity given, the
            // expected dew point is 7.
            Assert.Equal(7, measured.DewPoint);
        }
    }
}
