/*
 * Holds one key whose value, "syncUpdatedData", differs from its name.
 */
namespace Sitemaster.Constants
{
    public class MyNotificationCenterConstants
    {
        public const string DashboardSyncCompleted = "syncUpdatedData";
    }
}
