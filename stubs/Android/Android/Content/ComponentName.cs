// Stand-in for android.content.ComponentName: the package and class an intent names.
using System;

namespace Android.Content
{
    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        public ComponentName(Context pkg, Type cls)
        {
            PackageName = pkg?.PackageName;
            ClassName = cls.FullName;
            Type = cls;
        }

        public string PackageName { get; }

        public string ClassName { get; }

        /// <summary>The .NET class, when the intent named one.</summary>
        internal Type Type { get; }
    }
}
