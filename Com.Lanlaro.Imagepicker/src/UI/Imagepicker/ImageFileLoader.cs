/*
 * Lets C# code create and drive a Java image-file loader, and lets Java call back into C#
 * overrides of its methods. Calls from C# pack their arguments into a stack-allocated array of JNI
 * values and invoke the Java virtual method by its signature string. Calls from Java arrive at the
 * static n_ methods, which look up the C# wrapper for the native handle and dispatch to the
 * virtual C# method. The Get...Handler methods build the delegates named in the Register
 * attributes the first time they are asked, then reuse them. Every member reaches the Java class
 * through the shared static _members field.
 */
using System;
using System.Runtime.CompilerServices;

namespace Com.Lanlaro.Imagepicker.UI.Imagepicker
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImageFileLoader']"
	[global::Android.Runtime.Register("com/lanlaro/imagepicker/ui/imagepicker/ImageFileLoader", DoNotGenerateAcw=true)]
	public class ImageFileLoader : global::Java.Lang.Object
	{
		/// <summary>
		/// Cached callback delegates, null until their Get...Handler method first runs and reused
		/// on every later request.
		/// </summary>
		static Delegate cb_abortLoadImages;
		static Delegate cb_loadDeviceImages_ZLcom_lanlaro_imagepicker_listener_OnImageLoaderListener_;

		/// <summary>
		/// JNI handle of the Java class, taken from the class reference held by _members.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer decides whether this wrapper takes over the
		/// reference or leaves it with the caller.
		/// </summary>
		protected ImageFileLoader (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe ImageFileLoader (global::Android.Content.Context context) : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;)V";

			// A nonzero handle means a Java object is already attached to this wrapper, so no
			// second Java instance is created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A null context reaches Java as a null reference (IntPtr.Zero).
				__args [0] = new global::Java.Interop.JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// Passes the runtime type rather than ImageFileLoader. SetHandle then takes
				// ownership of the returned local reference before FinishCreateInstance runs the
				// Java constructor.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps context reachable until the Java constructor has finished using its
				// handle, even if creation throws.
				GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Named by the Register attribute on AbortLoadImages, so Java can reach a C# override
		/// through this delegate.
		/// </summary>
		static Delegate GetAbortLoadImagesHandler ()
		{
			if (cb_abortLoadImages == null)
				cb_abortLoadImages = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_V (n_AbortLoadImages));
			return cb_abortLoadImages;
		}

		/// <summary>
		/// Entry from Java: the wrapper is looked up without taking ownership of native__this, and
		/// the virtual call runs any C# override.
		/// </summary>
		static void n_AbortLoadImages (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<ImageFileLoader> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.AbortLoadImages ();
		}

		[global::Android.Runtime.Register ("abortLoadImages", "()V", "GetAbortLoadImagesHandler")]
		public virtual unsafe void AbortLoadImages ()
		{
			const string __id = "abortLoadImages.()V";
			// Invoked virtually with no arguments, so the Java override of abortLoadImages is the
			// one that runs.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate GetLoadDeviceImages_ZLcom_lanlaro_imagepicker_listener_OnImageLoaderListener_Handler ()
		{
			if (cb_loadDeviceImages_ZLcom_lanlaro_imagepicker_listener_OnImageLoaderListener_ == null)
				cb_loadDeviceImages_ZLcom_lanlaro_imagepicker_listener_OnImageLoaderListener_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPZL_V (n_LoadDeviceImages_ZLcom_lanlaro_imagepicker_listener_OnImageLoaderListener_));
			return cb_loadDeviceImages_ZLcom_lanlaro_imagepicker_listener_OnImageLoaderListener_;
		}

		/// <summary>
		/// The JNI boolean arrives as bool isFolderMode, and the listener handle is wrapped as
		/// IOnImageLoaderListener without taking ownership.
		/// </summary>
		static void n_LoadDeviceImages_ZLcom_lanlaro_imagepicker_listener_OnImageLoaderListener_ (IntPtr jnienv, IntPtr native__this, bool isFolderMode, IntPtr native_listener)
		{
			var __this = global::Java.Lang.Object.GetObject<ImageFileLoader> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			var listener = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Listener.IOnImageLoaderListener> (native_listener, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.LoadDeviceImages (isFolderMode, listener);
		}

		[global::Android.Runtime.Register ("loadDeviceImages", "(ZLcom/lanlaro/imagepicker/listener/OnImageLoaderListener;)V", "GetLoadDeviceImages_ZLcom_lanlaro_imagepicker_listener_OnImageLoaderListener_Handler")]
		public virtual unsafe void LoadDeviceImages (bool isFolderMode, global::Com.Lanlaro.Imagepicker.Listener.IOnImageLoaderListener listener)
		{
			const string __id = "loadDeviceImages.(ZLcom/lanlaro/imagepicker/listener/OnImageLoaderListener;)V";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				// Argument order must match the signature: Z (boolean) first, then the listener
				// object.
				__args [0] = new global::Java.Interop.JniArgumentValue (isFolderMode);
				// A null listener is passed to Java as a null reference.
				__args [1] = new global::Java.Interop.JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps listener alive until the Java call returns, so its handle stays valid
				// during the call.
				GC.KeepAlive (listener);
			}
		}

		/// <summary>
		/// Binds the Java class name to this type. Handle lookups and method invocations in this
		/// class go through this field.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/lanlaro/imagepicker/ui/imagepicker/ImageFileLoader", typeof (ImageFileLoader));
	}
}
