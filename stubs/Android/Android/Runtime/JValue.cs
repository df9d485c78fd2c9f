// Stand-in for Android.Runtime.JValue: one argument of a raw JNIEnv call (the C jvalue union).
using System.Runtime.InteropServices;

namespace Android.Runtime
{
    [StructLayout(LayoutKind.Explicit)]
    public struct JValue
    {
#pragma warning disable 0414
        [FieldOffset(0)] float f;
#pragma warning restore 0414

        public JValue(float value)
        {
            this = new JValue();
            f = value;
        }
    }
}
