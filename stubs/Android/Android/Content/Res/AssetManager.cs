// Stand-in for android.content.res.AssetManager: the app's Assets folder, copied beside the app.
using System.IO;

namespace Android.Content.Res
{
    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        public Stream Open(string fileName)
        {
            string dir = StandIn.Device.AppAssembly == null ? "." : Path.GetDirectoryName(StandIn.Device.AppAssembly.Location);
            string file = Path.Combine(dir, "Assets", fileName);
            if (!File.Exists(file))
            {
                throw new Java.IO.FileNotFoundException(fileName);
            }
            return File.OpenRead(file);
        }
    }
}
