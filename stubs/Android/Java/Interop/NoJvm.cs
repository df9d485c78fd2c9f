// Stand-in helper for Java.Interop (Mono.Android): the error every JNI call gives here, since no Java VM runs
// on this machine and the Java libraries that bindings call (such as com.lanlaro.imagepicker) are absent.
using System;

namespace Java.Interop
{
    internal static class NoJvm
    {
        internal static NotSupportedException Error(string what)
        {
            return new NotSupportedException(
                "No Java VM runs here, so " + what + " cannot be reached: JNI calls run only on an Android device, "
                + "with the binding's Java library installed (that library is not in this repository).");
        }
    }
}
