// Stand-in for Android.Runtime.JavaList<T>: a .NET view of a java.util.List. A null list passes through as
// the real one does; a live one needs a Java VM, which is absent here.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public class JavaList<T> : Java.Lang.Object
    {
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
                return null;
            throw Java.Interop.NoJvm.Error("a java.util.List");
        }

        public static IntPtr ToLocalJniHandle(IList<T> items)
        {
            if (items == null)
                return IntPtr.Zero;
            throw Java.Interop.NoJvm.Error("a java.util.List");
        }
    }
}
