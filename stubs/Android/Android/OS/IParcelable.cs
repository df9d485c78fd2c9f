// Stand-in for Android.OS.IParcelable: an object that can be written to a Parcel.
using Android.Runtime;
using Java.Interop;

namespace Android.OS
{
    public interface IParcelable : IJavaObject, IJavaPeerable
    {
        int DescribeContents();

        void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags);
    }
}
