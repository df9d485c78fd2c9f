namespace Sitemaster.Droid.Utils
{
    /// <summary>
    /// The installed app's version name, as the package manager reports it (for example "2.3").
    /// </summary>
    public class AppVersion
    {
        public string GetVersion()
        {
            var context = Android.App.Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }
    }
}
