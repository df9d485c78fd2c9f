// Stand-in for android.webkit.CookieManager: the web view's cookies (the app opens no web view, so there are none).
namespace Android.Webkit
{
    public class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance { get; } = new CookieManager();

        public void RemoveAllCookie()
        {
        }
    }
}
