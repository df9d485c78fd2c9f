// Stand-in for android.os.Parcelable (objects that can travel in a Bundle).
namespace Android.OS
{
    public interface IParcelable : System.IDisposable
    {
    }
}
