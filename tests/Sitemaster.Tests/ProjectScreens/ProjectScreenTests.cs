/*
 * Drives the reminders, support and documents screens of a signed-in, synced project through a
 * ScreenDevice, and asserts on the screen text that each device.Run call returns. Every test first
 * signs in and syncs. OpenFromDrawer then taps the hamburger and the drawer item. The reminders
 * test takes those steps itself, so it can first read the count on the screen that back leads to.
 * Device.Outside is read after the taps that hand the device an intent, to check what was handed.
 */
using StandIn;
using Xunit;

namespace Sitemaster.Tests.ProjectScreens
{
    /// <summary>
    /// The reminders, support and documents screens of a project a user has signed in and synced
    /// from the server stand-in, opened from the drawer as a user does.
    /// </summary>
    [Collection("Database")]
    public class ProjectScreenTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own device and signs in
        /// from scratch; Dispose releases it.
        /// </summary>
        private readonly ScreenDevice device = new ScreenDevice();

        public void Dispose()
        {
            device.Dispose();
        }

        /// <summary>
        /// Signs in, syncs the ship's project and picks the drawer item; returns its screen.
        /// </summary>
        private string OpenFromDrawer(string item)
        {
            device.SignInAndSync();
            device.Run("tap imbHamburger");
            // The two-second wait lets the picked screen load before its text is returned.
            return device.Run("tap " + item, "wait 2000");
        }

        [Fact]
        public void RemindersAreListedAndTheCountDropsToZeroOnceSeen()
        {
            // Project 101's SAR has left advice for it.
            device.SignInAndSync();
            // Before the reminders are opened, the screen back leads to shows a count of 1.
            Assert.Contains("#reminderCount TextView \"1\"", device.Run("back"));
            device.Run("tap imbHamburger");
            string screen = device.Run("tap txtReminders", "wait 2000");

            Assert.Contains("#TxttvesselNameRem TextView \"MV Nordic Star", screen);
            Assert.Contains("#TxtReminderMessage TextView \"There is new advice from SAR for this project.\"", screen);
            // Once the reminders are listed, the count is gone both here and on the screen back
            // returns to.
            Assert.DoesNotContain("#reminderCount", screen);
            Assert.DoesNotContain("#reminderCount", device.Run("back"));
        }

        [Fact]
        public void SupportListsTheRegionsTeamAndCallAndMailHandTheDeviceAnIntent()
        {
            string screen = OpenFromDrawer("supportText");
            // On opening, the first of the two region tabs, Asia, is selected.
            Assert.Contains("#supportTabs TabLayout [selected: Asia] [2 tabs]", screen);
            Assert.Contains("#txtUserName TextView \"Mei Support\"", screen);

            screen = device.Run("tab supportTabs 1");
            Assert.Contains("#txtCountry TextView \"Norway\"", screen);
            Assert.Contains("#txtUserName TextView \"Ola Support\"", screen);

            // The first row of the second tab's call button gives a dial intent carrying that
            // person's number.
            device.Run("tap imgCallButton 0");
            Assert.Equal("android.intent.action.DIAL", Device.Outside.Intent.Action);
            Assert.Equal("tel:+4700000001", Device.Outside.Intent.Data.ToString());
            device.Run("back");

            device.Run("tap imgMail 0");
            Assert.Equal("android.intent.action.SENDTO", Device.Outside.Intent.Action);
            // ExtraEmail holds the recipients as a string array, so the check expects exactly one
            // address.
            Assert.Equal(new[] { "ola.support@stand-in.test" }, Device.Outside.Intent.Extras.GetStringArray(Android.Content.Intent.ExtraEmail));
        }

        [Fact]
        public void DocumentsAreListedAndOpeningOneHandsTheDeviceTheFile()
        {
            string screen = OpenFromDrawer("txtDocuments");
            Assert.Contains("#txt_DocumentName TextView \"Other Docs [coating-plan-101.pdf]\"", screen);
            Assert.Contains("#txt_documentStatus TextView \"Downloaded\"", screen);

            device.Run("tap documentsRecycler 0");
            var intent = Device.Outside.Intent;
            Assert.Equal("android.intent.action.VIEW", intent.Action);
            Assert.Equal("application/pdf", intent.Type);
            // The file is read through the content resolver from the intent's URI, and it must
            // start with the PDF header.
            using (var file = new StreamReader(Device.Application.ContentResolver.OpenInputStream(intent.Data)))
            {
                Assert.StartsWith("%PDF-", file.ReadToEnd());
            }
        }
    }
}
