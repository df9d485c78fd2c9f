// Stand-in for Android.Util.IAttributeSet: the XML attributes a view is inflated with.
using Android.Runtime;
using Java.Interop;

namespace Android.Util
{
    public interface IAttributeSet : IJavaObject, IJavaPeerable
    {
        string GetAttributeValue(string namespaceUri, string name);
    }
}
