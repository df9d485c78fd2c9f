// Stand-in for java.io.File: a path on the device's storage (a folder of this machine).
namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        readonly string path;

        public File(string pathname)
        {
            path = pathname;
        }

        public File(string parent, string child)
        {
            path = System.IO.Path.Combine(parent, child);
        }

        public File(File parent, string child) : this(parent.path, child)
        {
        }

        public string Path
        {
            get { return path; }
        }

        public string AbsolutePath
        {
            get { return System.IO.Path.GetFullPath(path); }
        }

        public bool Exists()
        {
            return System.IO.File.Exists(path) || System.IO.Directory.Exists(path);
        }

        public bool Mkdir()
        {
            if (Exists())
            {
                return false;
            }
            // Also creates missing parents, unlike Java's mkdir, which fails when the parent
            // folder is absent.
            System.IO.Directory.CreateDirectory(path);
            return true;
        }

        public bool Mkdirs()
        {
            return Mkdir();
        }

        public bool SetReadable(bool readable)
        {
            // Ignores the argument and changes no permission; true only means the path exists.
            return Exists();
        }

        public static File CreateTempFile(string prefix, string suffix)
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), prefix + System.Guid.NewGuid().ToString("N") + (suffix ?? ".tmp"));
            System.IO.File.WriteAllBytes(file, new byte[0]);
            return new File(file);
        }

        public override string ToString()
        {
            return path;
        }
    }
}
