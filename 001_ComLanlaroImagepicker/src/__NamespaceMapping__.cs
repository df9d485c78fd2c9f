using System;

/// <summary>
/// The letters give the JNI shape: env, receiver, object, int and boolean, returning boolean.
/// </summary>
internal delegate bool _JniMarshal_PPLIZ_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, bool p2);
