/*
 * Lets C# code create a Java image loader and ask it to load an image from a path into an Android
 * ImageView, and lets Java call back into a C# override of that method. A C# call converts the
 * path to a Java string, passes both arguments through the shared _members lookup, and frees the
 * string afterward. A Java call arrives at the static n_ method, which turns the handles back into
 * a .NET string and an ImageView and calls the virtual C# method. The handler delegate is created
 * on first request and cached.
 */
using System;
using System.Runtime.CompilerServices;

namespace Com.Lanlaro.Imagepicker.UI.Imagepicker
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImageLoader']"
	[global::Android.Runtime.Register("com/lanlaro/imagepicker/ui/imagepicker/ImageLoader", DoNotGenerateAcw=true)]
	public class ImageLoader : global::Java.Lang.Object
	{
		/// <summary>
		/// Cached delegate for the loadImage callback, null until GetLoadImage_..._Handler first
		/// runs.
		/// </summary>
		static Delegate cb_loadImage_Ljava_lang_String_Landroid_widget_ImageView_;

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

		protected ImageLoader (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// No-argument constructor, so null is passed where an argument array would go.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe ImageLoader () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// Skips creation when a Java object is already attached to this wrapper.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The new local reference becomes owned by this wrapper before FinishCreateInstance
			// completes construction.
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		static Delegate GetLoadImage_Ljava_lang_String_Landroid_widget_ImageView_Handler ()
		{
			if (cb_loadImage_Ljava_lang_String_Landroid_widget_ImageView_ == null)
				cb_loadImage_Ljava_lang_String_Landroid_widget_ImageView_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPLL_V (n_LoadImage_Ljava_lang_String_Landroid_widget_ImageView_));
			return cb_loadImage_Ljava_lang_String_Landroid_widget_ImageView_;
		}

		/// <summary>
		/// Entry from Java: neither the path nor the view reference is taken over, because both
		/// stay owned by the Java caller.
		/// </summary>
		static void n_LoadImage_Ljava_lang_String_Landroid_widget_ImageView_ (IntPtr jnienv, IntPtr native__this, IntPtr native_path, IntPtr native_imageView)
		{
			var __this = global::Java.Lang.Object.GetObject<ImageLoader> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			var path = global::Android.Runtime.JNIEnv.GetString (native_path, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			var imageView = global::Java.Lang.Object.GetObject<global::Android.Widget.ImageView> (native_imageView, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The virtual call lets a C# subclass override handle the request.
			__this.LoadImage (path, imageView);
		}

		[global::Android.Runtime.Register ("loadImage", "(Ljava/lang/String;Landroid/widget/ImageView;)V", "GetLoadImage_Ljava_lang_String_Landroid_widget_ImageView_Handler")]
		public virtual unsafe void LoadImage (string path, global::Android.Widget.ImageView imageView)
		{
			const string __id = "loadImage.(Ljava/lang/String;Landroid/widget/ImageView;)V";
			// NewString creates a Java local reference that this method owns; the finally block
			// frees it.
			IntPtr native_path = global::Android.Runtime.JNIEnv.NewString (path);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_path);
				// A null imageView is sent as a null reference.
				__args [1] = new global::Java.Interop.JniArgumentValue ((imageView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) imageView).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the Java string even when the call throws, so local references do not
				// build up across repeated calls.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_path);
				// Keeps imageView alive until Java has finished using its handle.
				GC.KeepAlive (imageView);
			}
		}

		/// <summary>
		/// Shared lookup for the Java class; every handle and method call in this class depends on
		/// it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/lanlaro/imagepicker/ui/imagepicker/ImageLoader", typeof (ImageLoader));
	}
}
