// Stand-in for Android.OS.IParcelableCreator: the CREATOR that rebuilds a Parcelable from a Parcel.
using Android.Runtime;
using Java.Interop;

namespace Android.OS
{
    public interface IParcelableCreator : IJavaObject, IJavaPeerable
    {
    }
}
