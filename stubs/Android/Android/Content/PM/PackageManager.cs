// Stand-in for android.content.pm.PackageManager: the app's package (from its manifest) and what the device can handle.
using System.Collections.Generic;
using Android.Provider;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != StandIn.Device.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            return new PackageInfo
            {
                PackageName = packageName,
                VersionName = StandIn.Device.VersionName,
                VersionCode = StandIn.Device.VersionCode,
            };
        }

        /// <summary>The device has a camera, a viewer and a mail app; other implicit intents find nothing.</summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var found = new List<ResolveInfo>();
            // Only the action decides here; data, type and flags are ignored, and the list holds
            // one empty ResolveInfo.
            if (intent.Action == MediaStore.ActionImageCapture || intent.Action == Intent.ActionView || intent.Action == Intent.ActionSendto)
            {
                found.Add(new ResolveInfo());
            }
            return found;
        }

        public class NameNotFoundException : Android.Util.AndroidException
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        public int VersionCode { get; set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
    }
}
