// Stand-in for the Android-only member of MAUI Essentials that its net10.0 build lacks:
// Microsoft.Maui.ApplicationModel.Platform.Init(Activity, Bundle), added to the package's Platform class as a
// static extension member. On the stand-in there is nothing for it to set up.
public static class MauiPlatformInit
{
    extension(Microsoft.Maui.ApplicationModel.Platform)
    {
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
        }
    }
}
