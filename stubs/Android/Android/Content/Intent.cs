// Stand-in for Android.Content.Intent.
namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
    }
}
