// Stand-in for android.os.Environment: the device's shared storage is a folder of this machine.
namespace Android.OS
{
    /// <summary>
    /// Storage always reports mounted; unlike Android, this creates the directory.
    /// </summary>
    public static class Environment
    {
        public const string MediaMounted = "mounted";

        public static string DirectoryDownloads
        {
            get { return "Download"; }
        }

        public static string ExternalStorageState
        {
            get { return MediaMounted; }
        }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            string dir = System.IO.Path.Combine(StandIn.Device.StorageRoot, type);
            System.IO.Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }
    }
}
