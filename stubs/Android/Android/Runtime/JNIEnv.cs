// Stand-in for Android.Runtime.JNIEnv: raw JNI calls. A null reference passes through as the real one does;
// anything that needs a live Java object throws, since no Java VM runs here.
using System;
using Java.Interop;

namespace Android.Runtime
{
    public static class JNIEnv
    {
        public static IntPtr NewString(string text)
        {
            if (text == null)
                return IntPtr.Zero;
            throw NoJvm.Error("java.lang.String");
        }

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            if (value == IntPtr.Zero)
                return null;
            throw NoJvm.Error("java.lang.String");
        }

        public static IntPtr ToLocalJniHandle(IJavaObject value)
        {
            if (value == null || value.Handle == IntPtr.Zero)
                return IntPtr.Zero;
            throw NoJvm.Error("the Java object of " + value.GetType().FullName);
        }

        public static void DeleteLocalRef(IntPtr jobject)
        {
            if (jobject != IntPtr.Zero)
                throw NoJvm.Error("a JNI local reference");
        }

        public static IntPtr NewGlobalRef(IntPtr jobject)
        {
            if (jobject == IntPtr.Zero)
                return IntPtr.Zero;
            throw NoJvm.Error("a JNI global reference");
        }

        public static void DeleteGlobalRef(IntPtr jobject)
        {
            if (jobject != IntPtr.Zero)
                throw NoJvm.Error("a JNI global reference");
        }

        public static IntPtr GetObjectClass(IntPtr jobject)
        {
            throw NoJvm.Error("the class of a Java object");
        }

        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz)
        {
            throw NoJvm.Error("the class of a Java object");
        }

        public static string GetClassNameFromInstance(IntPtr jobject)
        {
            throw NoJvm.Error("the class of a Java object");
        }

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
        {
            throw NoJvm.Error("the Java method '" + name + signature + "'");
        }

        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            throw NoJvm.Error("a Java method");
        }

        public static IntPtr StartCreateInstance(string jniClassName, string jniCtorSignature, params JValue[] constructorParameters)
        {
            throw NoJvm.Error("the Java class '" + jniClassName + "'");
        }

        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] constructorParameters)
        {
            throw NoJvm.Error("a Java constructor");
        }
    }
}
