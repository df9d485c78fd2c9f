/*
 * Exposes a Java object that manages an image picker's RecyclerView to .NET code through JNI. Each
 * public member packs its arguments into JniArgumentValue slots, calls the Java method named by
 * its name-plus-signature id through the shared _members table, and converts the result back into
 * a managed value. Each method also has a static n_ callback and a cached delegate, found through
 * the handler name in its Register attribute, so that calls made from Java can reach a managed
 * override. The ImageSelection event sits on top of SetOnImageSelectionListener: it keeps one
 * listener implementor that collects managed handlers and is installed or cleared on the Java side
 * as handlers come and go.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.UI.Imagepicker {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='RecyclerViewManager']"
	[global::Android.Runtime.Register ("com/lanlaro/imagepicker/ui/imagepicker/RecyclerViewManager", DoNotGenerateAcw=true)]
	public partial class RecyclerViewManager : global::Java.Lang.Object {

		/// <summary>
		/// Raw JNI class handle of the bound Java class, read from the shared member table rather
		/// than looked up again.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Every member call below goes through this table. Returning the single static instance
		/// means all instances share the method IDs it resolves and caches.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// This and ThresholdType always report the bound class and this managed type, whatever the
		/// runtime subclass of the instance is, because _members is fixed to RecyclerViewManager.
		/// </summary>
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
		/// Wraps an existing Java object. transfer says whether this peer takes over the passed
		/// reference or only borrows it.
		/// </summary>
		protected RecyclerViewManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Keyed by the JNI class name. Each member then resolves its Java method from an __id
		/// string such as "getTitle.()Ljava/lang/String;", which is the method name followed by its
		/// JNI signature.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanlaro/imagepicker/ui/imagepicker/RecyclerViewManager", typeof (RecyclerViewManager));


		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='RecyclerViewManager']/constructor[@name='RecyclerViewManager' and count(parameter)=3 and parameter[1][@type='android.support.v7.widget.RecyclerView'] and parameter[2][@type='com.lanlaro.imagepicker.model.Config'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/support/v7/widget/RecyclerView;Lcom/lanlaro/imagepicker/model/Config;I)V", "")]
		public unsafe RecyclerViewManager (global::Android.Support.V7.Widget.RecyclerView recyclerView, global::Com.Lanlaro.Imagepicker.Model.Config config, int orientation) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call passes IntPtr.Zero, so Handle is normally zero at this point. A
			// nonzero value means this peer is already bound to a Java object, and creating
			// another one would leave two Java objects for one peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Three slots, one per parameter in signature order: RecyclerView, Config, then
				// the int orientation.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null managed argument is passed as a zero handle, which Java receives as null.
				// The same rule applies to the Config argument.
				__args [0] = new JniArgumentValue (recyclerView == null ? IntPtr.Zero : ((global::Java.Lang.Object) recyclerView).Handle);
				__args [1] = new JniArgumentValue (config == null ? IntPtr.Zero : ((global::Java.Lang.Object) config).Handle);
				__args [2] = new JniArgumentValue (orientation);
				// Passing this.GetType() instead of the binding type lets a managed subclass
				// create an instance of its own Java class. The Java constructor body runs later,
				// in FinishCreateInstance.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/support/v7/widget/RecyclerView;Lcom/lanlaro/imagepicker/model/Config;I)V", this.GetType (), __args);
				// The returned local reference is handed to this peer before FinishCreateInstance
				// runs, because that step uses this and needs the handle to be set already.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/support/v7/widget/RecyclerView;Lcom/lanlaro/imagepicker/model/Config;I)V", this, __args);
			} finally {
				// Keeps the managed wrappers reachable until the Java call has returned. Otherwise
				// the collector could finalize them while their handles are still sitting in
				// __args.
				global::System.GC.KeepAlive (recyclerView);
				global::System.GC.KeepAlive (config);
			}
		}

		/// <summary>
		/// Created on first request and then reused for the process. It is only requested when the
		/// runtime wires up a managed subclass that overrides IsShowDoneButton.
		/// </summary>
		static Delegate cb_isShowDoneButton;
#pragma warning disable 0169
		/// <summary>
		/// Found by the name given in the Register attribute on the getter below. Nothing in C#
		/// calls it directly, which is why the unused-member warning is silenced around it.
		/// </summary>
		static Delegate GetIsShowDoneButtonHandler ()
		{
			if (cb_isShowDoneButton == null)
				cb_isShowDoneButton = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsShowDoneButton);
			return cb_isShowDoneButton;
		}

		/// <summary>
		/// Entry point for Java calls on a managed subclass. It finds the managed peer for
		/// native__this without taking ownership of that reference, then reads the property, which
		/// may be overridden.
		/// </summary>
		static bool n_IsShowDoneButton (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsShowDoneButton;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='RecyclerViewManager']/method[@name='isShowDoneButton' and count(parameter)=0]"
		public virtual unsafe bool IsShowDoneButton {
			[global::Android.Runtime.Register ("isShowDoneButton", "()Z", "GetIsShowDoneButtonHandler")]
			get {
				const string __id = "isShowDoneButton.()Z";
				
				// No arguments are passed, so null replaces the argument block. The Java boolean
				// result comes back as a bool.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Same lazy, cached delegate pattern as cb_isShowDoneButton, used for the list-returning
		/// getter.
		/// </summary>
		static Delegate cb_getSelectedImages;
#pragma warning disable 0169
		static Delegate GetGetSelectedImagesHandler ()
		{
			if (cb_getSelectedImages == null)
				cb_getSelectedImages = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSelectedImages);
			return cb_getSelectedImages;
		}

		static IntPtr n_GetSelectedImages (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Turns the managed list into a new local reference to a Java List, which Java
			// receives as the return value.
			return global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.ToLocalJniHandle (__this.SelectedImages);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='RecyclerViewManager']/method[@name='getSelectedImages' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> SelectedImages {
			// The JNI return type is the raw java.util.List. The element type Image is applied
			// only on the managed side, when the result is wrapped.
			[global::Android.Runtime.Register ("getSelectedImages", "()Ljava/util/List;", "GetGetSelectedImagesHandler")]
			get {
				const string __id = "getSelectedImages.()Ljava/util/List;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned Java list in a JavaList. TransferLocalRef gives the wrapper
				// ownership of the local reference, so nothing is deleted here.
				return global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same cached callback pattern, for the title getter.
		/// </summary>
		static Delegate cb_getTitle;
#pragma warning disable 0169
		static Delegate GetGetTitleHandler ()
		{
			if (cb_getTitle == null)
				cb_getTitle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTitle);
			return cb_getTitle;
		}

		static IntPtr n_GetTitle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString makes a Java string local reference from the managed title, and that
			// reference is returned to the Java caller.
			return JNIEnv.NewString (__this.Title);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='RecyclerViewManager']/method[@name='getTitle' and count(parameter)=0]"
		public virtual unsafe string Title {
			[global::Android.Runtime.Register ("getTitle", "()Ljava/lang/String;", "GetGetTitleHandler")]
			get {
				const string __id = "getTitle.()Ljava/lang/String;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetString converts the Java string into a .NET string and, because of
				// TransferLocalRef, releases the local reference. A null Java string yields null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback for DisplayPhotoCount, created on first request like the others.
		/// </summary>
		static Delegate cb_DisplayPhotoCount;
#pragma warning disable 0169
		static Delegate GetDisplayPhotoCountHandler ()
		{
			if (cb_DisplayPhotoCount == null)
				cb_DisplayPhotoCount = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_DisplayPhotoCount);
			return cb_DisplayPhotoCount;
		}

		static IntPtr n_DisplayPhotoCount (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed result string is turned into a new Java string reference for the Java
			// caller.
			return JNIEnv.NewString (__this.DisplayPhotoCount ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='RecyclerViewManager']/method[@name='DisplayPhotoCount' and count(parameter)=0]"
		[global::Android.Runtime.Register ("DisplayPhotoCount", "()Ljava/lang/String;", "GetDisplayPhotoCountHandler")]
		public virtual unsafe string DisplayPhotoCount ()
		{
			// The id keeps the capitalised Java method name DisplayPhotoCount, unlike the other
			// ids. Method lookup needs the exact spelling.
			const string __id = "DisplayPhotoCount.()Ljava/lang/String;";
			
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Same string conversion as Title: the local reference is released and a null Java
			// string yields null.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached callback for changeOrientation, keyed by the _I suffix for its single int
		/// parameter.
		/// </summary>
		static Delegate cb_changeOrientation_I;
#pragma warning disable 0169
		static Delegate GetChangeOrientation_IHandler ()
		{
			if (cb_changeOrientation_I == null)
				cb_changeOrientation_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_ChangeOrientation_I);
			return cb_changeOrientation_I;
		}

		/// <summary>
		/// The int arrives as a plain JNI int and is forwarded unchanged. No range or validity
		/// check is made on the managed side.
		/// </summary>
		static void n_ChangeOrientation_I (IntPtr jnienv, IntPtr native__this, int orientation)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ChangeOrientation (orientation);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='RecyclerViewManager']/method[@name='changeOrientation' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("changeOrientation", "(I)V", "GetChangeOrientation_IHandler")]
		public virtual unsafe void ChangeOrientation (int orientation)
		{
			const string __id = "changeOrientation.(I)V";
			
			// One slot, holding the orientation value, to match the (I)V signature.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (orientation);
			// A void call, so nothing is returned. Any Java-side effect on the RecyclerView
			// happens inside that call.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Cached callback for handleBack. The name encodes the Java listener type of its
		/// parameter.
		/// </summary>
		static Delegate cb_handleBack_Lcom_lanlaro_imagepicker_listener_OnBackAction_;
#pragma warning disable 0169
		static Delegate GetHandleBack_Lcom_lanlaro_imagepicker_listener_OnBackAction_Handler ()
		{
			if (cb_handleBack_Lcom_lanlaro_imagepicker_listener_OnBackAction_ == null)
				cb_handleBack_Lcom_lanlaro_imagepicker_listener_OnBackAction_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_HandleBack_Lcom_lanlaro_imagepicker_listener_OnBackAction_);
			return cb_handleBack_Lcom_lanlaro_imagepicker_listener_OnBackAction_;
		}

		/// <summary>
		/// Called from Java with the listener as a raw handle, which is converted before the
		/// managed method runs.
		/// </summary>
		static void n_HandleBack_Lcom_lanlaro_imagepicker_listener_OnBackAction_ (IntPtr jnienv, IntPtr native__this, IntPtr native_action)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Resolves the handle to a managed IOnBackAction without taking ownership of the
			// reference. A zero handle gives null.
			global::Com.Lanlaro.Imagepicker.Listener.IOnBackAction action = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Listener.IOnBackAction> (native_action, JniHandleOwnership.DoNotTransfer);
			__this.HandleBack (action);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='RecyclerViewManager']/method[@name='handleBack' and count(parameter)=1 and parameter[1][@type='com.lanlaro.imagepicker.listener.OnBackAction']]"
		[global::Android.Runtime.Register ("handleBack", "(Lcom/lanlaro/imagepicker/listener/OnBackAction;)V", "GetHandleBack_Lcom_lanlaro_imagepicker_listener_OnBackAction_Handler")]
		public virtual unsafe void HandleBack (global::Com.Lanlaro.Imagepicker.Listener.IOnBackAction action)
		{
			const string __id = "handleBack.(Lcom/lanlaro/imagepicker/listener/OnBackAction;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The interface is cast to Java.Lang.Object to read its Handle, so the passed
				// implementation must be a Java-backed object. A null action becomes a zero
				// handle.
				__args [0] = new JniArgumentValue (((global::Java.Lang.Object) action) == null ? IntPtr.Zero : ((global::Java.Lang.Object) action).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the action alive until Java has finished using its handle.
				global::System.GC.KeepAlive (action);
			}
		}

		/// <summary>
		/// Cached callback for selectImage, which returns a JNI boolean.
		/// </summary>
		static Delegate cb_selectImage;
#pragma warning disable 0169
		static Delegate GetSelectImageHandler ()
		{
			if (cb_selectImage == null)
				cb_selectImage = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_SelectImage);
			return cb_selectImage;
		}

		/// <summary>
		/// Forwards a Java call to a possibly overridden SelectImage and returns its bool to Java.
		/// </summary>
		static bool n_SelectImage (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SelectImage ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='RecyclerViewManager']/method[@name='selectImage' and count(parameter)=0]"
		[global::Android.Runtime.Register ("selectImage", "()Z", "GetSelectImageHandler")]
		public virtual unsafe bool SelectImage ()
		{
			const string __id = "selectImage.()Z";
			
			// The boolean result of the Java method is passed straight through.
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		/// <summary>
		/// Cached callback for the parameterless, void selectionExceed.
		/// </summary>
		static Delegate cb_selectionExceed;
#pragma warning disable 0169
		static Delegate GetSelectionExceedHandler ()
		{
			if (cb_selectionExceed == null)
				cb_selectionExceed = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_SelectionExceed);
			return cb_selectionExceed;
		}

		/// <summary>
		/// Java-to-managed entry point. It takes no arguments other than the instance.
		/// </summary>
		static void n_SelectionExceed (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SelectionExceed ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='RecyclerViewManager']/method[@name='selectionExceed' and count(parameter)=0]"
		[global::Android.Runtime.Register ("selectionExceed", "()V", "GetSelectionExceedHandler")]
		public virtual unsafe void SelectionExceed ()
		{
			const string __id = "selectionExceed.()V";
			
			// No arguments, so null is passed instead of an argument block.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		/// <summary>
		/// Cached callback for setFolderAdapter, which takes a raw java.util.List.
		/// </summary>
		static Delegate cb_setFolderAdapter_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetSetFolderAdapter_Ljava_util_List_Handler ()
		{
			if (cb_setFolderAdapter_Ljava_util_List_ == null)
				cb_setFolderAdapter_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetFolderAdapter_Ljava_util_List_);
			return cb_setFolderAdapter_Ljava_util_List_;
		}

		static void n_SetFolderAdapter_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_folders)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming Java list without taking ownership, since the caller still owns
			// that reference for the duration of the call.
			global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Folder> folders = global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Folder>.FromJniHandle (native_folders, JniHandleOwnership.DoNotTransfer);
			__this.SetFolderAdapter (folders);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='RecyclerViewManager']/method[@name='setFolderAdapter' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
		[global::Android.Runtime.Register ("setFolderAdapter", "(Ljava/util/List;)V", "GetSetFolderAdapter_Ljava_util_List_Handler")]
		public virtual unsafe void SetFolderAdapter (global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Folder> folders)
		{
			const string __id = "setFolderAdapter.(Ljava/util/List;)V";
			// The conversion happens before the try block, so if it fails no handle exists that
			// would need releasing. The handle it creates is always deleted in the finally block.
			IntPtr native_folders = global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Folder>.ToLocalJniHandle (folders);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_folders);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Deletes the local reference right after the call, so repeated calls from managed
				// code do not fill the JNI local-reference table.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_folders);
				global::System.GC.KeepAlive (folders);
			}
		}

		/// <summary>
		/// Cached callback for setImageAdapter, which takes a list and a string.
		/// </summary>
		static Delegate cb_setImageAdapter_Ljava_util_List_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetImageAdapter_Ljava_util_List_Ljava_lang_String_Handler ()
		{
			if (cb_setImageAdapter_Ljava_util_List_Ljava_lang_String_ == null)
				cb_setImageAdapter_Ljava_util_List_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_SetImageAdapter_Ljava_util_List_Ljava_lang_String_);
			return cb_setImageAdapter_Ljava_util_List_Ljava_lang_String_;
		}

		/// <summary>
		/// Both handles belong to the Java caller. Each one is converted without ownership and then
		/// passed to the managed method.
		/// </summary>
		static void n_SetImageAdapter_Ljava_util_List_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_images, IntPtr native_title)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> images = global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.FromJniHandle (native_images, JniHandleOwnership.DoNotTransfer);
			// Converts the title without releasing the caller's reference. A zero handle gives a
			// null string.
			string title = JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer);
			__this.SetImageAdapter (images, title);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='RecyclerViewManager']/method[@name='setImageAdapter' and count(parameter)=2 and parameter[1][@type='java.util.List'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setImageAdapter", "(Ljava/util/List;Ljava/lang/String;)V", "GetSetImageAdapter_Ljava_util_List_Ljava_lang_String_Handler")]
		public virtual unsafe void SetImageAdapter (global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> images, string title)
		{
			const string __id = "setImageAdapter.(Ljava/util/List;Ljava/lang/String;)V";
			// Two local references are created here, and the finally block deletes both.
			IntPtr native_images = global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.ToLocalJniHandle (images);
			// A null title becomes a zero handle, which Java receives as null.
			IntPtr native_title = JNIEnv.NewString (title);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_images);
				__args [1] = new JniArgumentValue (native_title);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// The list and string references are released in the same order they were created.
				// The call's result does not depend on them after it returns.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_images);
				JNIEnv.DeleteLocalRef (native_title);
				global::System.GC.KeepAlive (images);
			}
		}

		/// <summary>
		/// Holds the single listener implementor weakly, so the event alone does not keep it alive.
		/// If it has been collected, the next add builds a new one.
		/// </summary>
		WeakReference weak_implementor_SetOnImageSelectionListener;

		public event EventHandler<global::Com.Lanlaro.Imagepicker.Listener.ImageSelectionEventArgs> ImageSelection {
			add {
				// On add: if the weak reference still points at an implementor, the handler is
				// added to it. Otherwise a new implementor is built by the factory, installed on
				// the Java side through SetOnImageSelectionListener, and stored in the weak
				// reference.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListener, global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListenerImplementor> (
						ref weak_implementor_SetOnImageSelectionListener,
						__CreateIOnImageSelectionListenerImplementor,
						SetOnImageSelectionListener,
						__h => __h.Handler += value);
			}
			remove {
				// On remove: the handler is subtracted, and when __IsEmpty reports that no
				// handlers are left, the Java listener is cleared by passing null.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListener, global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListenerImplementor> (
						ref weak_implementor_SetOnImageSelectionListener,
						global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListenerImplementor.__IsEmpty,
						__v => SetOnImageSelectionListener (null),
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory handed to EventHelper, so an implementor is created only when a handler is added
		/// and none is alive.
		/// </summary>
		global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListenerImplementor __CreateIOnImageSelectionListenerImplementor ()
		{
			return new global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListenerImplementor (this);
		}

		/// <summary>
		/// Cached callback for setOnImageSelectionListener.
		/// </summary>
		static Delegate cb_setOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_;
#pragma warning disable 0169
		static Delegate GetSetOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_Handler ()
		{
			if (cb_setOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_ == null)
				cb_setOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_);
			return cb_setOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_;
		}

		static void n_SetOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_imageSelectionListener)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Resolves the listener handle without ownership. A zero handle gives null, which is
			// forwarded unchanged.
			global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListener imageSelectionListener = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListener> (native_imageSelectionListener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnImageSelectionListener (imageSelectionListener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='RecyclerViewManager']/method[@name='setOnImageSelectionListener' and count(parameter)=1 and parameter[1][@type='com.lanlaro.imagepicker.listener.OnImageSelectionListener']]"
		[global::Android.Runtime.Register ("setOnImageSelectionListener", "(Lcom/lanlaro/imagepicker/listener/OnImageSelectionListener;)V", "GetSetOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_Handler")]
		public virtual unsafe void SetOnImageSelectionListener (global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListener imageSelectionListener)
		{
			// This is the same setter the ImageSelection event uses. Calling it directly replaces
			// whatever listener the event installed on the Java side.
			const string __id = "setOnImageSelectionListener.(Lcom/lanlaro/imagepicker/listener/OnImageSelectionListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The listener must derive from Java.Lang.Object so it has a handle. A null
				// listener becomes a zero handle.
				__args [0] = new JniArgumentValue (((global::Java.Lang.Object) imageSelectionListener) == null ? IntPtr.Zero : ((global::Java.Lang.Object) imageSelectionListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the listener alive until the Java call has returned.
				global::System.GC.KeepAlive (imageSelectionListener);
			}
		}

		/// <summary>
		/// Cached callback for setupAdapters, which takes an image-click listener and a
		/// folder-click listener.
		/// </summary>
		static Delegate cb_setupAdapters_Lcom_lanlaro_imagepicker_listener_OnImageClickListener_Lcom_lanlaro_imagepicker_listener_OnFolderClickListener_;
#pragma warning disable 0169
		static Delegate GetSetupAdapters_Lcom_lanlaro_imagepicker_listener_OnImageClickListener_Lcom_lanlaro_imagepicker_listener_OnFolderClickListener_Handler ()
		{
			if (cb_setupAdapters_Lcom_lanlaro_imagepicker_listener_OnImageClickListener_Lcom_lanlaro_imagepicker_listener_OnFolderClickListener_ == null)
				cb_setupAdapters_Lcom_lanlaro_imagepicker_listener_OnImageClickListener_Lcom_lanlaro_imagepicker_listener_OnFolderClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_SetupAdapters_Lcom_lanlaro_imagepicker_listener_OnImageClickListener_Lcom_lanlaro_imagepicker_listener_OnFolderClickListener_);
			return cb_setupAdapters_Lcom_lanlaro_imagepicker_listener_OnImageClickListener_Lcom_lanlaro_imagepicker_listener_OnFolderClickListener_;
		}

		/// <summary>
		/// Java calls this with two listener handles. Each one is converted separately before the
		/// managed method runs.
		/// </summary>
		static void n_SetupAdapters_Lcom_lanlaro_imagepicker_listener_OnImageClickListener_Lcom_lanlaro_imagepicker_listener_OnFolderClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_imageClickListener, IntPtr native_folderClickListener)
		{
			global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.RecyclerViewManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Each listener is resolved without ownership. Either one may come through as null
			// independently of the other.
			global::Com.Lanlaro.Imagepicker.Listener.IOnImageClickListener imageClickListener = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Listener.IOnImageClickListener> (native_imageClickListener, JniHandleOwnership.DoNotTransfer);
			global::Com.Lanlaro.Imagepicker.Listener.IOnFolderClickListener folderClickListener = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Listener.IOnFolderClickListener> (native_folderClickListener, JniHandleOwnership.DoNotTransfer);
			__this.SetupAdapters (imageClickListener, folderClickListener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='RecyclerViewManager']/method[@name='setupAdapters' and count(parameter)=2 and parameter[1][@type='com.lanlaro.imagepicker.listener.OnImageClickListener'] and parameter[2][@type='com.lanlaro.imagepicker.listener.OnFolderClickListener']]"
		[global::Android.Runtime.Register ("setupAdapters", "(Lcom/lanlaro/imagepicker/listener/OnImageClickListener;Lcom/lanlaro/imagepicker/listener/OnFolderClickListener;)V", "GetSetupAdapters_Lcom_lanlaro_imagepicker_listener_OnImageClickListener_Lcom_lanlaro_imagepicker_listener_OnFolderClickListener_Handler")]
		public virtual unsafe void SetupAdapters (global::Com.Lanlaro.Imagepicker.Listener.IOnImageClickListener imageClickListener, global::Com.Lanlaro.Imagepicker.Listener.IOnFolderClickListener folderClickListener)
		{
			// The id lists both listener types in parameter order, image-click first and
			// folder-click second, matching the argument slots below.
			const string __id = "setupAdapters.(Lcom/lanlaro/imagepicker/listener/OnImageClickListener;Lcom/lanlaro/imagepicker/listener/OnFolderClickListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Each listener becomes its handle, or a zero handle when it is null, so one
				// listener can be passed without the other.
				__args [0] = new JniArgumentValue (((global::Java.Lang.Object) imageClickListener) == null ? IntPtr.Zero : ((global::Java.Lang.Object) imageClickListener).Handle);
				__args [1] = new JniArgumentValue (((global::Java.Lang.Object) folderClickListener) == null ? IntPtr.Zero : ((global::Java.Lang.Object) folderClickListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Both listeners stay reachable until the Java call ends, even if the call throws.
				global::System.GC.KeepAlive (imageClickListener);
				global::System.GC.KeepAlive (folderClickListener);
			}
		}

	}
}
