using Sitemaster.Controllers;
using Xunit;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// Reminders of a project last synced two days ago with advice from the SAR.
    /// </summary>
    [Collection("Database")]
    public class RemindersJobTests : IClassFixture<SyncedProjectFixture>
    {
        public RemindersJobTests(SyncedProjectFixture fixture)
        {
        }

        [Fact]
        public void CountsAndClearsReminders()
        {
            var controller = new RemindersController();
            // One to sync the project file, one for the SAR advice.
            Assert.Equal(2, controller.GetReminderCount());

            controller.AllRecordSeen();

            // A seen SAR advice no longer counts.
            Assert.Equal(1, controller.GetReminderCount());
        }
    }
}
