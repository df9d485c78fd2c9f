/*
 * A binding that lets .NET code call the Java presenter class
 * `com.lanlaro.imagepicker.ui.common.BasePresenter` and lets Java reach managed overrides of its
 * methods. Managed calls to `IsViewAttached`, `View`, `AttachView` and `DetachView` are forwarded
 * through the shared `_members` table to the Java virtual methods. When a managed subclass
 * overrides one of them, the `Get…Handler` method named in its `Register` attribute supplies a
 * delegate wrapping the matching `n_` method, so a call from Java reaches the override.
 * `IMvpViewInvoker` wraps Java `MvpView` objects so they can be used through the `IMvpView`
 * interface.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.UI.Common
{
    [Register("com/lanlaro/imagepicker/ui/common/BasePresenter", DoNotGenerateAcw = true)]
    [JavaTypeParameters(new string[] { "T extends com.lanlaro.imagepicker.ui.common.MvpView" })]
    public class BasePresenter : Java.Lang.Object
    {
        // One lookup table for the Java class, shared by all instances; it caches the class and
        // method IDs used for every call below.
        static readonly JniPeerMembers _members = new XAPeerMembers("com/lanlaro/imagepicker/ui/common/BasePresenter", typeof(BasePresenter));

        // Callback delegates start null and are created on the first request for each handler,
        // then reused.
        static Delegate cb_isViewAttached;
        static Delegate cb_getView;
        static Delegate cb_attachView_Lcom_lanlaro_imagepicker_ui_common_MvpView_;
        static Delegate cb_detachView;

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

        // Wraps an existing Java object; `transfer` says whether this wrapper takes over the JNI
        // reference it is given.
        protected BasePresenter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "()V", "")]
        public unsafe BasePresenter() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero handle means the Java object already exists, so creating a second one here
            // would orphan it.
            if (Handle != IntPtr.Zero)
                return;

            // Passing `GetType()` lets a managed subclass be instantiated as its own Java class
            // rather than as plain `BasePresenter`.
            var reference = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            // The handle must be set before `FinishCreateInstance`, which runs the Java
            // constructor on the object this wrapper now owns.
            SetHandle(reference.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        static Delegate GetIsViewAttachedHandler()
        {
            if (cb_isViewAttached == null)
                cb_isViewAttached = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_Z(n_IsViewAttached));
            return cb_isViewAttached;
        }

        // Entry point from Java: finds the managed wrapper without taking over Java's `this`
        // reference, then reads the virtual property so any override runs.
        static bool n_IsViewAttached(IntPtr jnienv, IntPtr native__this)
        {
            var presenter = Java.Lang.Object.GetObject<BasePresenter>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return presenter.IsViewAttached;
        }

        protected virtual unsafe bool IsViewAttached
        {
            [Register("isViewAttached", "()Z", "GetIsViewAttachedHandler")]
            get
            {
                // Calls the Java `isViewAttached` method with no arguments; `ThresholdClass` and
                // `ThresholdType` decide between virtual and non-virtual dispatch.
                return _members.InstanceMethods.InvokeVirtualBooleanMethod("isViewAttached.()Z", this, null);
            }
        }

        static Delegate GetGetViewHandler()
        {
            if (cb_getView == null)
                cb_getView = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetView));
            return cb_getView;
        }

        static IntPtr n_GetView(IntPtr jnienv, IntPtr native__this)
        {
            var presenter = Java.Lang.Object.GetObject<BasePresenter>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Java receives a new local reference to the view returned by the managed property.
            return JNIEnv.ToLocalJniHandle(presenter.View);
        }

        public virtual unsafe Java.Lang.Object View
        {
            [Register("getView", "()Lcom/lanlaro/imagepicker/ui/common/MvpView;", "GetGetViewHandler")]
            get
            {
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getView.()Lcom/lanlaro/imagepicker/ui/common/MvpView;", this, null);
                // The wrapper takes over the local reference returned by the call, and the value
                // is typed only as `Java.Lang.Object` even though Java declares `MvpView`.
                return Java.Lang.Object.GetObject<Java.Lang.Object>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetAttachView_Lcom_lanlaro_imagepicker_ui_common_MvpView_Handler()
        {
            if (cb_attachView_Lcom_lanlaro_imagepicker_ui_common_MvpView_ == null)
                cb_attachView_Lcom_lanlaro_imagepicker_ui_common_MvpView_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_AttachView_Lcom_lanlaro_imagepicker_ui_common_MvpView_));
            return cb_attachView_Lcom_lanlaro_imagepicker_ui_common_MvpView_;
        }

        static void n_AttachView_Lcom_lanlaro_imagepicker_ui_common_MvpView_(IntPtr jnienv, IntPtr native__this, IntPtr native_view)
        {
            var presenter = Java.Lang.Object.GetObject<BasePresenter>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The view reference belongs to the calling JNI frame, so it is wrapped without
            // transferring ownership.
            var view = Java.Lang.Object.GetObject<Java.Lang.Object>(native_view, JniHandleOwnership.DoNotTransfer);
            presenter.AttachView(view);
        }

        [Register("attachView", "(Lcom/lanlaro/imagepicker/ui/common/MvpView;)V", "GetAttachView_Lcom_lanlaro_imagepicker_ui_common_MvpView_Handler")]
        public virtual unsafe void AttachView(Java.Lang.Object view)
        {
            // A local reference is created for the argument and released in the finally block,
            // even if the Java call throws.
            IntPtr native_view = JNIEnv.ToLocalJniHandle(view);
            try
            {
                // One stack slot holds the single `MvpView` argument for the call.
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_view);
                _members.InstanceMethods.InvokeVirtualVoidMethod("attachView.(Lcom/lanlaro/imagepicker/ui/common/MvpView;)V", this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_view);
                // Keeps the managed view reachable until the Java call has returned.
                GC.KeepAlive(view);
            }
        }

        static Delegate GetDetachViewHandler()
        {
            if (cb_detachView == null)
                cb_detachView = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_DetachView));
            return cb_detachView;
        }

        static void n_DetachView(IntPtr jnienv, IntPtr native__this)
        {
            var presenter = Java.Lang.Object.GetObject<BasePresenter>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            presenter.DetachView();
        }

        [Register("detachView", "()V", "GetDetachViewHandler")]
        public virtual unsafe void DetachView()
        {
            // Calls the Java `detachView` method, which takes no arguments.
            _members.InstanceMethods.InvokeVirtualVoidMethod("detachView.()V", this, null);
        }
    }

    /// <summary>
    /// Wraps a Java `MvpView` instance that has no managed class of its own, so it can be used
    /// through `IMvpView`.
    /// </summary>
    [Register("com/lanlaro/imagepicker/ui/common/MvpView", DoNotGenerateAcw = true)]
    internal class IMvpViewInvoker : Java.Lang.Object, IMvpView
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("com/lanlaro/imagepicker/ui/common/MvpView", typeof(IMvpViewInvoker));

        /// <summary>
        /// Global reference to the runtime class of the wrapped object; it serves as
        /// `ThresholdClass`, so method lookups use the object's actual class.
        /// </summary>
        IntPtr class_ref;

        static IntPtr java_class_ref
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
            get { return class_ref; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        public static IMvpView GetObject(IntPtr handle, JniHandleOwnership transfer)
        {
            return Java.Lang.Object.GetObject<IMvpView>(handle, transfer);
        }

        /// <summary>
        /// Runs before the base constructor, so a handle that is not an `MvpView` is rejected with
        /// an `InvalidCastException` naming its real class.
        /// </summary>
        static IntPtr Validate(IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
                    JNIEnv.GetClassNameFromInstance(handle), "com.lanlaro.imagepicker.ui.common.MvpView"));
            return handle;
        }

        protected override void Dispose(bool disposing)
        {
            // The global class reference is released once and zeroed, so a second `Dispose` call
            // does not delete it again.
            if (class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef(class_ref);
            class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }

        public IMvpViewInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
        {
            // `GetObjectClass` yields a local reference that would not outlive the current JNI
            // frame, so it is promoted to a global reference and the local one is deleted.
            IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
            class_ref = JNIEnv.NewGlobalRef(local_ref);
            JNIEnv.DeleteLocalRef(local_ref);
        }
    }
}
