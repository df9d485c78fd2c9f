// Stand-in for Android.Runtime.JNINativeWrapper: makes the delegate that Java calls a managed override through.
// With no Java VM to call it, the delegate is returned as it is.
using System;

namespace Android.Runtime
{
    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg)
        {
            if (dlg == null)
                throw new ArgumentNullException(nameof(dlg));
            return dlg;
        }
    }
}
