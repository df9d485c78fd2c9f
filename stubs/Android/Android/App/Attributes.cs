// Stand-in for Android.App.ActivityAttribute and ApplicationAttribute (manifest entries written as attributes).
using System;
using Android.Content.PM;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public string TaskAffinity { get; set; }

        public SoftInput WindowSoftInputMode { get; set; }
    }

    /// <summary>
    /// Empty here; the Mono.Android attribute also takes Label, Icon, Theme and more.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ApplicationAttribute : Attribute
    {
    }
}
