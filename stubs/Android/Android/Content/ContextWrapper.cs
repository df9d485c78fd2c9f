// Stand-in for android.content.ContextWrapper.
namespace Android.Content
{
    public class ContextWrapper : Context
    {
    }
}
