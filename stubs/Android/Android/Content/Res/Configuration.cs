// Stand-in for android.content.res.Configuration.
namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public float FontScale { get; set; } = 1.0f;

        public Java.Util.Locale Locale { get; set; } = new Java.Util.Locale("en");
    }
}
