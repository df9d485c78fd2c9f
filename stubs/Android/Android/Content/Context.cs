// Stand-in for android.content.Context: resources, services, files and activity starts, served by the device.
using System;
using Android.Content.PM;
using Android.Content.Res;
using StandIn;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        protected Context()
        {
        }

        protected Context(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public const string ActivityService = "activity";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string WindowService = "window";

        public virtual Resources Resources
        {
            get { return Resources.App; }
        }

        public virtual string PackageName
        {
            get { return Device.PackageName; }
        }

        public virtual PackageManager PackageManager
        {
            get { return PackageManager.Instance; }
        }

        public virtual Context ApplicationContext
        {
            get { return (Context)Device.Application ?? this; }
        }

        public virtual Context BaseContext
        {
            get { return this; }
        }

        public virtual Res.AssetManager Assets
        {
            get { return Res.AssetManager.Instance; }
        }

        public virtual ContentResolver ContentResolver
        {
            get { return ContentResolver.Instance; }
        }

        public virtual Resources.Theme Theme
        {
            get { return new Resources.Theme(); }
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case InputMethodService:
                    return Android.Views.InputMethods.InputMethodManager.Instance;
                case ActivityService:
                    return Android.App.ActivityManager.Instance;
                case LayoutInflaterService:
                    return Android.Views.LayoutInflater.From(this);
                default:
                    return null;
            }
        }

        public virtual void StartActivity(Intent intent)
        {
            Device.StartActivity(this, intent, -1);
        }

        public virtual void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        /// <summary>
        /// Does nothing here; Android delivers the intent to matching broadcast receivers.
        /// </summary>
        public virtual void SendBroadcast(Intent intent)
        {
        }

        /// <summary>The app's folder on the device's external storage (created when asked for).</summary>
        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            string dir = System.IO.Path.Combine(Device.StorageRoot, "Android", "data", PackageName, "files");
            if (type != null)
            {
                dir = System.IO.Path.Combine(dir, type);
            }
            System.IO.Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }

        /// <summary>
        /// Always Granted here, unlike Android, which reports whether the app actually holds the
        /// permission.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission)
        {
            return Permission.Granted;
        }
    }
}
