/*
 * Binds the Java toolbar's constructors and its config, listener, title and done-button methods to
 * C#. Calls run in two directions. Each public method packs its arguments into a stack-allocated
 * JNI argument array, sending a zero handle for a null object, and invokes the Java method through
 * the shared _members peer table. In the other direction, Java calls an n_ method through a
 * delegate that its Get…Handler creates once and caches in a static field. That method wraps the
 * raw handles without taking ownership and calls the matching virtual C# method, so a subclass
 * override runs. A constructor builds a Java instance only when this object has no handle yet.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Com.Lanlaro.Imagepicker.Model;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.Widget
{
	public partial class ImagePickerToolbar
	{
		/// <summary>
		/// Builds the Java peer through its (Context) constructor. The base call gets a zero handle
		/// with DoNotTransfer, so it binds nothing, and the body creates the Java object itself.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe ImagePickerToolbar (Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object was already bound before this body ran, so
			// creating a second one would orphan it.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Start creates the Java object for the runtime type from GetType(). SetHandle
				// then takes over its local reference (TransferLocalRef) and ties it to this
				// wrapper. It must come before FinishCreateInstance, which completes construction
				// on the now-bound instance with the same arguments.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is sent as a zero handle, which the Java side receives as null.
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((Java.Lang.Object) context).Handle);
				var __rm = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			}
			finally {
				// Keeps context reachable until the JNI calls return, because __args holds only
				// its raw handle and the GC cannot see that reference.
				GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Same creation sequence as the one-argument constructor, adding the XML attribute set
		/// used when the view is inflated.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe ImagePickerToolbar (Context context, IAttributeSet attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (attrs == null ? IntPtr.Zero : ((Java.Lang.Object) attrs).Handle);
				var __rm = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", GetType (), __args);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
			}
			finally {
				GC.KeepAlive (context);
				GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// Adds a style attribute resource id to the two-argument form.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe ImagePickerToolbar (Context context, IAttributeSet attrs, int defStyleAttr) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (attrs == null ? IntPtr.Zero : ((Java.Lang.Object) attrs).Handle);
				// An int is passed by value, so only the two object arguments need GC.KeepAlive
				// below.
				__args [2] = new JniArgumentValue (defStyleAttr);
				var __rm = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", GetType (), __args);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", this, __args);
			}
			finally {
				GC.KeepAlive (context);
				GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// Lazily filled delegate caches, one per overridable Java method. Each is set on first use
		/// by its Get…Handler and reused after that.
		/// </summary>
		static Delegate cb_config_Lcom_lanlaro_imagepicker_model_Config_;

		static Delegate
			cb_setOnBackClickListener_Landroid_view_View_OnClickListener_;

		static Delegate
			cb_setOnCameraClickListener_Landroid_view_View_OnClickListener_;

		static Delegate
			cb_setOnDoneClickListener_Landroid_view_View_OnClickListener_;

		static Delegate cb_setTitle_Ljava_lang_String_;
		static Delegate cb_showDoneButton_Z;

		/// <summary>
		/// The Register attribute on Config names this method. The runtime calls it to get the
		/// callback Java uses to reach a managed override, and it builds the delegate only while
		/// the cache is null.
		/// </summary>
		static Delegate GetConfig_Lcom_lanlaro_imagepicker_model_Config_Handler()
		{
			if (cb_config_Lcom_lanlaro_imagepicker_model_Config_ == null)
				cb_config_Lcom_lanlaro_imagepicker_model_Config_ =
					JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V) n_Config_Lcom_lanlaro_imagepicker_model_Config_);
			return cb_config_Lcom_lanlaro_imagepicker_model_Config_;
		}

		/// <summary>
		/// Entry point from Java. It looks up the managed toolbar for native__this and the Config
		/// for native_config without taking ownership of either reference. It then calls Config
		/// virtually, so a C# override receives the call.
		/// </summary>
		static void n_Config_Lcom_lanlaro_imagepicker_model_Config_ (IntPtr jnienv, IntPtr native__this, IntPtr native_config)
		{
			var __this = Java.Lang.Object.GetObject<Com.Lanlaro.Imagepicker.Widget.ImagePickerToolbar> (
				jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var config = Java.Lang.Object.GetObject<Com.Lanlaro.Imagepicker.Model.Config> (native_config, JniHandleOwnership.DoNotTransfer)!;
			__this.Config (config);
		}

		/// <summary>
		/// Forwards to Java's config method. The member string is the method name plus its JNI
		/// signature, which _members uses to find the Java method.
		/// </summary>
		[Register (
			"config",
			"(Lcom/lanlaro/imagepicker/model/Config;)V",
			"GetConfig_Lcom_lanlaro_imagepicker_model_Config_Handler"
		)]
		public virtual unsafe void Config (Com.Lanlaro.Imagepicker.Model.Config config)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (config == null ? IntPtr.Zero : ((Java.Lang.Object) config).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("config.(Lcom/lanlaro/imagepicker/model/Config;)V",
					this, __args);
			}
			finally {
				// Holds config alive until the call has finished using its handle.
				GC.KeepAlive (config);
			}
		}

		/// <summary>
		/// Cache-or-create for the back-listener callback, following the same pattern as the config
		/// handler.
		/// </summary>
		static Delegate GetSetOnBackClickListener_Landroid_view_View_OnClickListener_Handler ()
		{
			if (cb_setOnBackClickListener_Landroid_view_View_OnClickListener_ == null)
				cb_setOnBackClickListener_Landroid_view_View_OnClickListener_ =
					JNINativeWrapper.CreateDelegate (
						(_JniMarshal_PPL_V) n_SetOnBackClickListener_Landroid_view_View_OnClickListener_);
			return cb_setOnBackClickListener_Landroid_view_View_OnClickListener_;
		}

		/// <summary>
		/// Wraps the Java listener as the IOnClickListener interface, not as a concrete class, so
		/// any Java implementation can be handed to the C# method.
		/// </summary>
		static void n_SetOnBackClickListener_Landroid_view_View_OnClickListener_ (IntPtr jnienv, IntPtr native__this,
			IntPtr native_clickListener)
		{
			var __this = Java.Lang.Object.GetObject<Com.Lanlaro.Imagepicker.Widget.ImagePickerToolbar> (
				jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var clickListener =
				Java.Lang.Object.GetObject<Android.Views.View.IOnClickListener> (native_clickListener,
					JniHandleOwnership.DoNotTransfer)!;
			__this.SetOnBackClickListener (clickListener);
		}

		/// <summary>
		/// The cast to Java.Lang.Object reads the listener's JNI handle. A listener that is not a
		/// Java.Lang.Object therefore throws InvalidCastException here. A null listener is sent as
		/// a zero handle.
		/// </summary>
		[Register (
			"setOnBackClickListener",
			"(Landroid/view/View$OnClickListener;)V",
			"GetSetOnBackClickListener_Landroid_view_View_OnClickListener_Handler")]
		public virtual unsafe void SetOnBackClickListener (Android.Views.View.IOnClickListener clickListener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (clickListener == null
					? IntPtr.Zero
					: ((Java.Lang.Object) clickListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (
					"setOnBackClickListener.(Landroid/view/View$OnClickListener;)V", this, __args);
			}
			finally {
				GC.KeepAlive (clickListener);
			}
		}

		/// <summary>
		/// Cache-or-create for the camera-listener callback.
		/// </summary>
		static Delegate GetSetOnCameraClickListener_Landroid_view_View_OnClickListener_Handler ()
		{
			if (cb_setOnCameraClickListener_Landroid_view_View_OnClickListener_ == null)
				cb_setOnCameraClickListener_Landroid_view_View_OnClickListener_ =
					JNINativeWrapper.CreateDelegate (
						(_JniMarshal_PPL_V) n_SetOnCameraClickListener_Landroid_view_View_OnClickListener_);
			return cb_setOnCameraClickListener_Landroid_view_View_OnClickListener_;
		}

		/// <summary>
		/// Same unwrapping as the back listener, dispatching to SetOnCameraClickListener.
		/// </summary>
		static void n_SetOnCameraClickListener_Landroid_view_View_OnClickListener_ (IntPtr jnienv, IntPtr native__this,
			IntPtr native_clickListener)
		{
			var __this = Java.Lang.Object.GetObject<Com.Lanlaro.Imagepicker.Widget.ImagePickerToolbar> (
				jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var clickListener =
				Java.Lang.Object.GetObject<Android.Views.View.IOnClickListener> (native_clickListener,
					JniHandleOwnership.DoNotTransfer)!;
			__this.SetOnCameraClickListener (clickListener);
		}

		/// <summary>
		/// Same marshalling and cast rule as SetOnBackClickListener, targeting Java's
		/// setOnCameraClickListener.
		/// </summary>
		[Register (
			"setOnCameraClickListener",
			"(Landroid/view/View$OnClickListener;)V",
			"GetSetOnCameraClickListener_Landroid_view_View_OnClickListener_Handler")]
		public virtual unsafe void SetOnCameraClickListener (Android.Views.View.IOnClickListener clickListener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (clickListener == null
					? IntPtr.Zero
					: ((Java.Lang.Object) clickListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (
					"setOnCameraClickListener.(Landroid/view/View$OnClickListener;)V", this, __args);
			}
			finally {
				GC.KeepAlive (clickListener);
			}
		}

		/// <summary>
		/// Cache-or-create for the done-listener callback.
		/// </summary>
		static Delegate GetSetOnDoneClickListener_Landroid_view_View_OnClickListener_Handler ()
		{
			if (cb_setOnDoneClickListener_Landroid_view_View_OnClickListener_ == null)
				cb_setOnDoneClickListener_Landroid_view_View_OnClickListener_ =
					JNINativeWrapper.CreateDelegate (
						(_JniMarshal_PPL_V) n_SetOnDoneClickListener_Landroid_view_View_OnClickListener_);
			return cb_setOnDoneClickListener_Landroid_view_View_OnClickListener_;
		}

		/// <summary>
		/// Unwraps the handles and dispatches to SetOnDoneClickListener.
		/// </summary>
		static void n_SetOnDoneClickListener_Landroid_view_View_OnClickListener_ (IntPtr jnienv, IntPtr native__this,
			IntPtr native_clickListener)
		{
			var __this = Java.Lang.Object.GetObject<Com.Lanlaro.Imagepicker.Widget.ImagePickerToolbar> (
				jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var clickListener =
				Java.Lang.Object.GetObject<Android.Views.View.IOnClickListener> (native_clickListener,
					JniHandleOwnership.DoNotTransfer)!;
			__this.SetOnDoneClickListener (clickListener);
		}

		/// <summary>
		/// Same marshalling and cast rule as the other listener setters, targeting Java's
		/// setOnDoneClickListener.
		/// </summary>
		[Register (
			"setOnDoneClickListener",
			"(Landroid/view/View$OnClickListener;)V",
			"GetSetOnDoneClickListener_Landroid_view_View_OnClickListener_Handler")]
		public virtual unsafe void SetOnDoneClickListener (Android.Views.View.IOnClickListener clickListener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (clickListener == null
					? IntPtr.Zero
					: ((Java.Lang.Object) clickListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (
					"setOnDoneClickListener.(Landroid/view/View$OnClickListener;)V", this, __args);
			}
			finally {
				GC.KeepAlive (clickListener);
			}
		}

		/// <summary>
		/// Cache-or-create for the title callback.
		/// </summary>
		static Delegate GetSetTitle_Ljava_lang_String_Handler ()
		{
			if (cb_setTitle_Ljava_lang_String_ == null)
				cb_setTitle_Ljava_lang_String_ =
					JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTitle_Ljava_lang_String_);
			return cb_setTitle_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the Java string's text into a managed string. DoNotTransfer leaves the caller's
		/// local reference undeleted, because the caller still owns it.
		/// </summary>
		static void n_SetTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_title)
		{
			var __this = Java.Lang.Object.GetObject<Com.Lanlaro.Imagepicker.Widget.ImagePickerToolbar> (
				jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var title = Android.Runtime.JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer)!;
			__this.SetTitle (title);
		}

		[Register (
			"setTitle",
			"(Ljava/lang/String;)V",
			"GetSetTitle_Ljava_lang_String_Handler"
		)]
		public virtual unsafe void SetTitle (string title)
		{
			// A string has no existing Java peer, so a new Java string is made here with its own
			// local reference. It is created before the try so that the finally always has it to
			// delete. Each call makes a new local reference, and skipping DeleteLocalRef would let
			// them pile up until the native frame returns.
			var native_title = JNIEnv.NewString (title);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_title);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setTitle.(Ljava/lang/String;)V", this, __args);
			}
			finally {
				JNIEnv.DeleteLocalRef (native_title);
			}
		}

		/// <summary>
		/// Uses the PPZ marshal type because the single argument is a JNI boolean rather than an
		/// object reference.
		/// </summary>
		static Delegate GetShowDoneButton_ZHandler ()
		{
			if (cb_showDoneButton_Z == null)
				cb_showDoneButton_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_ShowDoneButton_Z);
			return cb_showDoneButton_Z;
		}

		/// <summary>
		/// The boolean arrives by value, so only the toolbar itself has to be looked up.
		/// </summary>
		static void n_ShowDoneButton_Z (IntPtr jnienv, IntPtr native__this, bool isShow)
		{
			var __this = Java.Lang.Object.GetObject<Com.Lanlaro.Imagepicker.Widget.ImagePickerToolbar> (
				jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ShowDoneButton (isShow);
		}

		/// <summary>
		/// No try/finally is needed: a bool holds no reference to keep alive or release.
		/// </summary>
		[Register ("showDoneButton", "(Z)V", "GetShowDoneButton_ZHandler")]
		public virtual unsafe void ShowDoneButton (bool isShow)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (isShow);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("showDoneButton.(Z)V", this, __args);
		}
	}
}
