// Stand-in for Java.Interop.JniArgumentValue: one argument of a JNI call (the C jvalue union).
using System;
using System.Runtime.InteropServices;

namespace Java.Interop
{
    /// <summary>
    /// Without long and double members this is pointer-sized, unlike jvalue's 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
#pragma warning disable 0414
        [FieldOffset(0)] bool z;
        [FieldOffset(0)] int i;
        [FieldOffset(0)] float f;
        [FieldOffset(0)] IntPtr l;
#pragma warning restore 0414

        public JniArgumentValue(bool value)
        {
            this = new JniArgumentValue();
            z = value;
        }

        public JniArgumentValue(int value)
        {
            this = new JniArgumentValue();
            i = value;
        }

        public JniArgumentValue(float value)
        {
            this = new JniArgumentValue();
            f = value;
        }

        public JniArgumentValue(IntPtr value)
        {
            this = new JniArgumentValue();
            l = value;
        }

        public JniArgumentValue(IJavaPeerable value)
        {
            this = new JniArgumentValue();
            l = value == null ? IntPtr.Zero : value.PeerReference.Handle;
        }
    }
}
