// Stand-in for Android.Runtime.IJavaObject: an object that wraps a Java object by its JNI handle.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}
