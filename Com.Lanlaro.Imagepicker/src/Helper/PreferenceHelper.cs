/*
 * Lets C# code call the Java class com/lanlaro/imagepicker/helper/PreferenceHelper through JNI:
 * its no-argument constructor and two static methods that write and read a per-permission "first
 * time asking" flag for a Context. One static peer-members object holds the Java class handle and
 * method lookups, and every member uses it. Each static method turns the permission string into a
 * JNI local reference and fills a stack array in the Java signature's argument order. It then
 * invokes the method and frees the reference in a finally block.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Android.Content;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.Helper
{
    [Register("com/lanlaro/imagepicker/helper/PreferenceHelper", DoNotGenerateAcw = true)]
    public class PreferenceHelper : Java.Lang.Object
    {
        /// <summary>
        /// The class name string must match the Java class exactly, because all handles, method
        /// lookups and ThresholdType come from this object.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/lanlaro/imagepicker/helper/PreferenceHelper", typeof(PreferenceHelper));

        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used to wrap an existing Java object; transfer tells whether this wrapper takes over the
        /// reference.
        /// </summary>
        protected PreferenceHelper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "()V", "")]
        public unsafe PreferenceHelper() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A subclass may already have created the Java object, and it must not be created
            // twice.
            if (Handle != IntPtr.Zero)
                return;

            // Start allocates the Java object and SetHandle takes over its local reference. Finish
            // then runs the Java ()V constructor, so this order must be kept.
            var reference = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            SetHandle(reference.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        [Register("firstTimeAskingPermission", "(Landroid/content/Context;Ljava/lang/String;Z)V", "")]
        public static unsafe void FirstTimeAskingPermission(Context context, string permission, bool isFirstTime)
        {
            IntPtr nativePermission = JNIEnv.NewString(permission);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[3];
                // A null context goes to Java as a null reference instead of throwing here.
                args[0] = new JniArgumentValue(context == null ? IntPtr.Zero : context.Handle);
                args[1] = new JniArgumentValue(nativePermission);
                // Slots must follow the signature order (Context, String, boolean).
                args[2] = new JniArgumentValue(isFirstTime);
                _members.StaticMethods.InvokeVoidMethod("firstTimeAskingPermission.(Landroid/content/Context;Ljava/lang/String;Z)V", args);
            }
            finally
            {
                // Runs even when the Java call throws, so the string reference is always freed.
                // KeepAlive keeps context from being collected while its handle is in use.
                JNIEnv.DeleteLocalRef(nativePermission);
                GC.KeepAlive(context);
            }
        }

        [Register("isFirstTimeAskingPermission", "(Landroid/content/Context;Ljava/lang/String;)Z", "")]
        public static unsafe bool IsFirstTimeAskingPermission(Context context, string permission)
        {
            IntPtr nativePermission = JNIEnv.NewString(permission);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[2];
                args[0] = new JniArgumentValue(context == null ? IntPtr.Zero : context.Handle);
                args[1] = new JniArgumentValue(nativePermission);
                // Returns the Java boolean result unchanged.
                return _members.StaticMethods.InvokeBooleanMethod("isFirstTimeAskingPermission.(Landroid/content/Context;Ljava/lang/String;)Z", args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativePermission);
                GC.KeepAlive(context);
            }
        }
    }
}
