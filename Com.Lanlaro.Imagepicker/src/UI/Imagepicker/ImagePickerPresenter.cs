/*
 * Exposes a Java image-picker presenter to managed code, so that calls made on either side reach
 * the same Java object. Each public method packs its arguments into JNI values and invokes the
 * Java method by a name-plus-signature key through the shared _members table. For each method, a
 * static handler getter lazily builds a delegate to an n_ callback, which Java uses to reach
 * managed overrides. Each callback resolves the managed peer from the raw pointer and then calls
 * the public virtual method. The constructor creates the Java instance only when no handle is
 * attached yet.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.UI.Imagepicker
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePickerPresenter']"
	[global::Android.Runtime.Register ("com/lanlaro/imagepicker/ui/imagepicker/ImagePickerPresenter", DoNotGenerateAcw=true)]
	public class ImagePickerPresenter : global::Com.Lanlaro.Imagepicker.UI.Common.BasePresenter {
		/// <summary>
		/// Shared lookup table bound to the Java class name and this managed type. The constructor
		/// and every method and callback in this class resolve Java methods through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanlaro/imagepicker/ui/imagepicker/ImagePickerPresenter", typeof (ImagePickerPresenter));

		/// <summary>
		/// Raw handle of the Java class object, read from the same peer table that the instance
		/// members use.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returns the shared table so that base-class machinery resolves members against this Java
		/// class rather than the base presenter's.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Class handle and managed type that the runtime pairs when it decides which Java
			// class a peer belongs to.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object handle; transfer states whether this wrapper takes over
		/// the reference.
		/// </summary>
		protected ImagePickerPresenter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePickerPresenter']/constructor[@name='ImagePickerPresenter' and count(parameter)=1 and parameter[1][@type='com.lanlaro.imagepicker.ui.imagepicker.ImageFileLoader']]"
		[Register (".ctor", "(Lcom/lanlaro/imagepicker/ui/imagepicker/ImageFileLoader;)V", "")]
		public unsafe ImagePickerPresenter (global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImageFileLoader imageLoader) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already attached to this peer, so creating
			// another would orphan one of them.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null loader is sent as a null Java reference instead of failing.
				__args [0] = new JniArgumentValue ((imageLoader == null) ? IntPtr.Zero : ((global::Java.Lang.Object) imageLoader).Handle);
				// Allocates the Java object for the runtime type of this, so a managed subclass
				// gets its own Java class rather than this one.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/lanlaro/imagepicker/ui/imagepicker/ImageFileLoader;)V", ((object) this).GetType (), __args);
				// The new local reference is handed to this wrapper, which binds the Java object
				// to the peer before FinishCreateInstance runs the constructor.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/lanlaro/imagepicker/ui/imagepicker/ImageFileLoader;)V", this, __args);
			} finally {
				// Keeps the loader's wrapper reachable until the JNI call has finished using its
				// raw handle.
				global::System.GC.KeepAlive (imageLoader);
			}
		}
		/// <summary>
		/// Cached callback delegate, created on first request and reused afterwards.
		/// </summary>
		static Delegate cb_abortLoading;
#pragma warning disable 0169
		/// <summary>
		/// The getter is named in the Register attribute on AbortLoading, which is how the runtime
		/// finds the callback for that Java method.
		/// </summary>
		static Delegate GetAbortLoadingHandler ()
		{
			if (cb_abortLoading == null)
				cb_abortLoading = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_AbortLoading);
			return cb_abortLoading;
		}

		/// <summary>
		/// Called from Java with raw pointers. The object is looked up without taking ownership of
		/// native__this, and the call dispatches virtually so a managed override runs.
		/// </summary>
		static void n_AbortLoading (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePickerPresenter __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePickerPresenter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.AbortLoading ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePickerPresenter']/method[@name='abortLoading' and count(parameter)=0]"
		[Register ("abortLoading", "()V", "GetAbortLoadingHandler")]
		public virtual unsafe void AbortLoading ()
		{
			// The key joins the Java method name with its JNI signature, here no parameters and a
			// void return.
			const string __id = "abortLoading.()V";
			try {
				// Passes null for the argument array because the Java method takes no arguments.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for the three-argument callback, following the same lazy pattern as
		/// cb_abortLoading.
		/// </summary>
		static Delegate cb_finishCaptureImage_Landroid_content_Context_Landroid_content_Intent_Lcom_lanlaro_imagepicker_model_Config_;
#pragma warning disable 0169
		static Delegate GetFinishCaptureImage_Landroid_content_Context_Landroid_content_Intent_Lcom_lanlaro_imagepicker_model_Config_Handler ()
		{
			if (cb_finishCaptureImage_Landroid_content_Context_Landroid_content_Intent_Lcom_lanlaro_imagepicker_model_Config_ == null)
				cb_finishCaptureImage_Landroid_content_Context_Landroid_content_Intent_Lcom_lanlaro_imagepicker_model_Config_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_FinishCaptureImage_Landroid_content_Context_Landroid_content_Intent_Lcom_lanlaro_imagepicker_model_Config_);
			return cb_finishCaptureImage_Landroid_content_Context_Landroid_content_Intent_Lcom_lanlaro_imagepicker_model_Config_;
		}

		/// <summary>
		/// Each raw argument is turned back into a managed wrapper before the virtual call.
		/// </summary>
		static void n_FinishCaptureImage_Landroid_content_Context_Landroid_content_Intent_Lcom_lanlaro_imagepicker_model_Config_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_data, IntPtr native_config)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePickerPresenter __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePickerPresenter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A zero handle for context, data or config comes through as null, which is why all
			// three are declared nullable.
			global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Intent? data = global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (native_data, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanlaro.Imagepicker.Model.Config? config = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (native_config, JniHandleOwnership.DoNotTransfer);
			__this.FinishCaptureImage (context, data, config);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePickerPresenter']/method[@name='finishCaptureImage' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.content.Intent'] and parameter[3][@type='com.lanlaro.imagepicker.model.Config']]"
		[Register ("finishCaptureImage", "(Landroid/content/Context;Landroid/content/Intent;Lcom/lanlaro/imagepicker/model/Config;)V", "GetFinishCaptureImage_Landroid_content_Context_Landroid_content_Intent_Lcom_lanlaro_imagepicker_model_Config_Handler")]
		public virtual unsafe void FinishCaptureImage (global::Android.Content.Context? context, global::Android.Content.Intent? data, global::Com.Lanlaro.Imagepicker.Model.Config? config)
		{
			const string __id = "finishCaptureImage.(Landroid/content/Context;Landroid/content/Intent;Lcom/lanlaro/imagepicker/model/Config;)V";
			try {
				// One slot per Java parameter, filled in signature order: Context, Intent, Config.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null argument becomes IntPtr.Zero, so Java receives null.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((data == null) ? IntPtr.Zero : ((global::Java.Lang.Object) data).Handle);
				__args [2] = new JniArgumentValue ((config == null) ? IntPtr.Zero : ((global::Java.Lang.Object) config).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps all three wrappers reachable until the Java call returns, because only
				// their raw handles were passed.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (data);
				global::System.GC.KeepAlive (config);
			}
		}

		/// <summary>
		/// Delegate cache for the boolean-argument callback.
		/// </summary>
		static Delegate cb_loadImages_Z;
#pragma warning disable 0169
		static Delegate GetLoadImages_ZHandler ()
		{
			if (cb_loadImages_Z == null)
				cb_loadImages_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_LoadImages_Z);
			return cb_loadImages_Z;
		}

		/// <summary>
		/// The JNI boolean arrives already marshalled as a bool, so no object lookup is needed for
		/// it.
		/// </summary>
		static void n_LoadImages_Z (IntPtr jnienv, IntPtr native__this, bool isFolderMode)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePickerPresenter __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePickerPresenter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.LoadImages (isFolderMode);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePickerPresenter']/method[@name='loadImages' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("loadImages", "(Z)V", "GetLoadImages_ZHandler")]
		public virtual unsafe void LoadImages (bool isFolderMode)
		{
			const string __id = "loadImages.(Z)V";
			// No try/finally is needed here, because a bool holds no reference that must be kept
			// alive or released.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (isFolderMode);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Delegate cache for the list callback.
		/// </summary>
		static Delegate cb_onDoneSelectImages_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetOnDoneSelectImages_Ljava_util_List_Handler ()
		{
			if (cb_onDoneSelectImages_Ljava_util_List_ == null)
				cb_onDoneSelectImages_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnDoneSelectImages_Ljava_util_List_);
			return cb_onDoneSelectImages_Ljava_util_List_;
		}

		static void n_OnDoneSelectImages_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_selectedImages)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePickerPresenter __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePickerPresenter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the incoming java.util.List handle as an IList of Image without taking
			// ownership; a zero handle gives null.
			global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image>? selectedImages = global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.FromJniHandle (native_selectedImages, JniHandleOwnership.DoNotTransfer);
			__this.OnDoneSelectImages (selectedImages);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePickerPresenter']/method[@name='onDoneSelectImages' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.lanlaro.imagepicker.model.Image&gt;']]"
		[Register ("onDoneSelectImages", "(Ljava/util/List;)V", "GetOnDoneSelectImages_Ljava_util_List_Handler")]
		public virtual unsafe void OnDoneSelectImages (global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image>? selectedImages)
		{
			const string __id = "onDoneSelectImages.(Ljava/util/List;)V";
			// Turns the managed list into a local JNI reference that this method owns, so it must
			// release it after the call.
			IntPtr native_selectedImages = global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.ToLocalJniHandle (selectedImages);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_selectedImages);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the local reference even if the Java call throws. Without this, each call
				// would hold a local-reference slot until control goes back to Java.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_selectedImages);
				global::System.GC.KeepAlive (selectedImages);
			}
		}
	}
}
