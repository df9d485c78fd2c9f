/*
 * Wraps a Java RecyclerView adapter class in a managed peer so that .NET code can create it, call
 * it and override it. Each public member packs its arguments into JNI values and calls the Java
 * method of the same name through the shared _members cache. Each static n_* method is the entry
 * point Java calls for a method that a managed subclass overrides: it finds the managed peer for
 * the Java object and calls the virtual member, so the override runs. The Get…Handler methods
 * build those entry-point delegates on first use and reuse them. The ImageSelection event works on
 * top of SetOnImageSelectionListener through a weakly held implementor object.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.Adapter {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanlaro.imagepicker.adapter']/class[@name='ImagePickerAdapter']"
	[global::Android.Runtime.Register ("com/lanlaro/imagepicker/adapter/ImagePickerAdapter", DoNotGenerateAcw=true)]
	public class ImagePickerAdapter : global::Com.Lanlaro.Imagepicker.UI.Common.BaseRecyclerViewAdapter {
		/// <summary>
		/// Caches the JNI class and the method IDs for this Java type, keyed by the JNI type name.
		/// Every call below resolves through it, so the name must match the one in the Register
		/// attribute on the class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanlaro/imagepicker/adapter/ImagePickerAdapter", typeof (ImagePickerAdapter));

		/// <summary>
		/// Hides the base class's class_ref, so code that uses this type gets the JNI class of this
		/// Java type and not the base adapter's class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ1001:ImplementIDisposableCorrectly", Justification = "JniPeerMembers.ManagedPeerType caches this value")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returning this class's members rather than the base's makes instance-method lookups
			// resolve against this Java class.
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ1001:ImplementIDisposableCorrectly", Justification = "JniManagedPeer.ManagedThreshold caches this value")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// The runtime compares the object's actual type with this threshold to choose virtual
			// or non-virtual JNI dispatch. A managed subclass then gets a non-virtual call, so an
			// override that calls base does not bounce back into itself.
			get { return _members.JniPeerType.PeerReference.Handle;}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ1001:ImplementIDisposableCorrectly", Justification = "JniManagedPeer.ManagedThreshold caches this value")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			// The managed type paired with ThresholdClass; an object whose runtime type is this
			// exact class is dispatched virtually.
			get { return _members.ManagedPeerType;}
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether
		/// this peer takes over the given reference or leaves it with the caller.
		/// </summary>
		protected ImagePickerAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}


		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanlaro.imagepicker.adapter']/class[@name='ImagePickerAdapter']/constructor[@name='ImagePickerAdapter' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.lanlaro.imagepicker.ui.imagepicker.ImageLoader'] and parameter[3][@type='java.util.List&lt;com.lanlaro.imagepicker.model.Image&gt;'] and parameter[4][@type='com.lanlaro.imagepicker.listener.OnImageClickListener']]"
		[Register (".ctor", "(Landroid/content/Context;Lcom/lanlaro/imagepicker/ui/imagepicker/ImageLoader;Ljava/util/List;Lcom/lanlaro/imagepicker/listener/OnImageClickListener;)V", "")]
		public unsafe ImagePickerAdapter (global::Android.Content.Context context, global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImageLoader imageLoader, global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> selectedImages, global::Com.Lanlaro.Imagepicker.Listener.IOnImageClickListener itemClickListener) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java object already exists, for example when Java itself
			// constructed the object that this peer stands for. Creating a second Java instance
			// here would orphan that one.
			if (Handle != IntPtr.Zero)
				return;

			// Copies the managed list into a Java java.util.List and returns a local reference,
			// which the finally block releases whatever the outcome.
			IntPtr native_selectedImages = global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.ToLocalJniHandle (selectedImages);
			try {
			// The four slots must follow the order of the parameters in the JNI constructor
			// signature: Context, ImageLoader, List, OnImageClickListener.
			JniArgumentValue* __args = stackalloc JniArgumentValue [4];
			// A null managed argument becomes IntPtr.Zero, which Java receives as null. The same
			// rule applies to the other reference arguments.
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			__args [1] = new JniArgumentValue ((imageLoader == null) ? IntPtr.Zero : ((global::Java.Lang.Object) imageLoader).Handle);
			__args [2] = new JniArgumentValue (native_selectedImages);
			__args [3] = new JniArgumentValue ((itemClickListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) itemClickListener).Handle);
			// Allocates the Java object for GetType(), so a managed subclass gets its own
			// registered Java class and not this one.
			var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Lcom/lanlaro/imagepicker/ui/imagepicker/ImageLoader;Ljava/util/List;Lcom/lanlaro/imagepicker/listener/OnImageClickListener;)V", GetType (), __args);
			// Binds the new Java object to this peer before its constructor runs. TransferLocalRef
			// lets the peer take over the local reference, so it must not be deleted separately.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java constructor on the object that is now bound, so any call back into
			// managed code during construction already finds this peer.
			_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Lcom/lanlaro/imagepicker/ui/imagepicker/ImageLoader;Ljava/util/List;Lcom/lanlaro/imagepicker/listener/OnImageClickListener;)V", this, __args);
			} finally {
				// Releases the temporary Java list even when the constructor throws; otherwise the
				// local reference would stay alive until the native frame returns.
				JNIEnv.DeleteLocalRef (native_selectedImages);
				// Keeps each managed wrapper reachable until the JNI call has finished, so its
				// handle stays valid while Java uses it.
				GC.KeepAlive (context);
				GC.KeepAlive (imageLoader);
				GC.KeepAlive (selectedImages);
				GC.KeepAlive (itemClickListener);
			}
		}

		/// <summary>
		/// Null until the runtime first asks for the getItemCount handler; after that it holds the
		/// same delegate for every later request.
		/// </summary>
		static Delegate cb_getItemCount;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of ItemCount's getter. The runtime calls it when it
		/// registers a native method for a managed subclass that overrides getItemCount.
		/// </summary>
		static Delegate GetGetItemCountHandler ()
		{
			if (cb_getItemCount == null)
				cb_getItemCount = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetItemCount);
			return cb_getItemCount;
		}

		/// <summary>
		/// Java calls this with its environment and the Java object. GetObject with DoNotTransfer
		/// finds or creates the managed peer without taking over Java's reference.
		/// </summary>
		static int n_GetItemCount (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Adapter.ImagePickerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ItemCount is virtual, so a managed override supplies the count that Java sees.
			return __this.ItemCount;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.adapter']/class[@name='ImagePickerAdapter']/method[@name='getItemCount' and count(parameter)=0]"
		public override unsafe int ItemCount {
			[Register ("getItemCount", "()I", "GetGetItemCountHandler")]
			get {
				// Name plus JNI signature is the key that _members uses to look up the method ID
				// and cache it.
				const string __id = "getItemCount.()I";
				// A null argument pointer is passed because getItemCount takes no parameters.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_getSelectedImages;
#pragma warning disable 0169
		static Delegate GetGetSelectedImagesHandler ()
		{
			if (cb_getSelectedImages == null)
				cb_getSelectedImages = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSelectedImages);
			return cb_getSelectedImages;
		}

		/// <summary>
		/// Returns a new local reference to a Java List, which JNI hands to the Java caller as the
		/// method's result.
		/// </summary>
		static IntPtr n_GetSelectedImages (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Adapter.ImagePickerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts whatever list the managed SelectedImages returns, including an override's
			// list, into a Java List.
			return global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.ToLocalJniHandle (__this.SelectedImages);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.adapter']/class[@name='ImagePickerAdapter']/method[@name='getSelectedImages' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> SelectedImages {
			[Register ("getSelectedImages", "()Ljava/util/List;", "GetGetSelectedImagesHandler")]
			get {
				const string __id = "getSelectedImages.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned Java list in a managed IList. TransferLocalRef makes the
				// wrapper own the returned local reference.
				return global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_addSelected_Lcom_lanlaro_imagepicker_model_Image_I;
#pragma warning disable 0169
		static Delegate GetAddSelected_Lcom_lanlaro_imagepicker_model_Image_IHandler ()
		{
			if (cb_addSelected_Lcom_lanlaro_imagepicker_model_Image_I == null)
				cb_addSelected_Lcom_lanlaro_imagepicker_model_Image_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_AddSelected_Lcom_lanlaro_imagepicker_model_Image_I);
			return cb_addSelected_Lcom_lanlaro_imagepicker_model_Image_I;
		}

		/// <summary>
		/// position arrives as a plain int. Only the Image reference needs a lookup for its managed
		/// peer.
		/// </summary>
		static void n_AddSelected_Lcom_lanlaro_imagepicker_model_Image_I (IntPtr jnienv, IntPtr native__this, IntPtr native_image, int position)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Adapter.ImagePickerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer: the argument reference belongs to the JNI call frame, so the peer
			// must not take it over or free it.
			var image = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Image> (native_image, JniHandleOwnership.DoNotTransfer);
			__this.AddSelected (image, position);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.adapter']/class[@name='ImagePickerAdapter']/method[@name='addSelected' and count(parameter)=2 and parameter[1][@type='com.lanlaro.imagepicker.model.Image'] and parameter[2][@type='int']]"
		[Register ("addSelected", "(Lcom/lanlaro/imagepicker/model/Image;I)V", "GetAddSelected_Lcom_lanlaro_imagepicker_model_Image_IHandler")]
		public virtual unsafe void AddSelected (global::Com.Lanlaro.Imagepicker.Model.Image image, int position)
		{
			// Identifies addSelected(Image, int) for the lookup in _members.
			const string __id = "addSelected.(Lcom/lanlaro/imagepicker/model/Image;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null image is passed as Java null; the Java method decides how to treat it.
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue (position);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the image wrapper alive until the Java call returns.
				GC.KeepAlive (image);
			}
		}

		static Delegate cb_onCreateViewHolder_Landroid_view_ViewGroup_I;
#pragma warning disable 0169
		static Delegate GetOnCreateViewHolder_Landroid_view_ViewGroup_IHandler ()
		{
			if (cb_onCreateViewHolder_Landroid_view_ViewGroup_I == null)
				cb_onCreateViewHolder_Landroid_view_ViewGroup_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_L) n_OnCreateViewHolder_Landroid_view_ViewGroup_I);
			return cb_onCreateViewHolder_Landroid_view_ViewGroup_I;
		}

		/// <summary>
		/// Java calls this when it needs a new view holder for a parent view and a viewType.
		/// </summary>
		static IntPtr n_OnCreateViewHolder_Landroid_view_ViewGroup_I (IntPtr jnienv, IntPtr native__this, IntPtr native_parent, int viewType)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Adapter.ImagePickerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var parent = global::Java.Lang.Object.GetObject<global::Android.Views.ViewGroup> (native_parent, JniHandleOwnership.DoNotTransfer);
			// Turns the managed holder into a new local reference that Java receives as the return
			// value.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.OnCreateViewHolder (parent, viewType));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.adapter']/class[@name='ImagePickerAdapter']/method[@name='onCreateViewHolder' and count(parameter)=2 and parameter[1][@type='android.view.ViewGroup'] and parameter[2][@type='int']]"
		[Register ("onCreateViewHolder", "(Landroid/view/ViewGroup;I)Landroid/support/v7/widget/RecyclerView$ViewHolder;", "GetOnCreateViewHolder_Landroid_view_ViewGroup_IHandler")]
		public override unsafe global::Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder (global::Android.Views.ViewGroup parent, int viewType)
		{
			// The return type in the signature is the support library's RecyclerView$ViewHolder,
			// so the Java class must have exactly this signature for the lookup to succeed.
			const string __id = "onCreateViewHolder.(Landroid/view/ViewGroup;I)Landroid/support/v7/widget/RecyclerView$ViewHolder;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((parent == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parent).Handle);
				__args [1] = new JniArgumentValue (viewType);
				// Two arguments, parent then viewType, matching the order in the signature.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Returns the existing managed peer if the holder already has one, otherwise a new
				// wrapper that owns the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Android.Support.V7.Widget.RecyclerView.ViewHolder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (parent);
			}
		}

		static Delegate cb_removeAllSelected;
#pragma warning disable 0169
		static Delegate GetRemoveAllSelectedHandler ()
		{
			if (cb_removeAllSelected == null)
				cb_removeAllSelected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_RemoveAllSelected);
			return cb_removeAllSelected;
		}

		/// <summary>
		/// Entry point for removeAllSelected; it only forwards to the virtual managed method.
		/// </summary>
		static void n_RemoveAllSelected (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Adapter.ImagePickerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RemoveAllSelected ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.adapter']/class[@name='ImagePickerAdapter']/method[@name='removeAllSelected' and count(parameter)=0]"
		[Register ("removeAllSelected", "()V", "GetRemoveAllSelectedHandler")]
		public virtual unsafe void RemoveAllSelected ()
		{
			const string __id = "removeAllSelected.()V";
			// Takes no arguments, so null is passed as the argument pointer.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate cb_removeSelected_Lcom_lanlaro_imagepicker_model_Image_I;
#pragma warning disable 0169
		static Delegate GetRemoveSelected_Lcom_lanlaro_imagepicker_model_Image_IHandler ()
		{
			if (cb_removeSelected_Lcom_lanlaro_imagepicker_model_Image_I == null)
				cb_removeSelected_Lcom_lanlaro_imagepicker_model_Image_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_RemoveSelected_Lcom_lanlaro_imagepicker_model_Image_I);
			return cb_removeSelected_Lcom_lanlaro_imagepicker_model_Image_I;
		}

		/// <summary>
		/// Has the same shape as the addSelected entry point: image reference plus position,
		/// forwarded to the virtual RemoveSelected.
		/// </summary>
		static void n_RemoveSelected_Lcom_lanlaro_imagepicker_model_Image_I (IntPtr jnienv, IntPtr native__this, IntPtr native_image, int position)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Adapter.ImagePickerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var image = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Image> (native_image, JniHandleOwnership.DoNotTransfer);
			__this.RemoveSelected (image, position);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.adapter']/class[@name='ImagePickerAdapter']/method[@name='removeSelected' and count(parameter)=2 and parameter[1][@type='com.lanlaro.imagepicker.model.Image'] and parameter[2][@type='int']]"
		[Register ("removeSelected", "(Lcom/lanlaro/imagepicker/model/Image;I)V", "GetRemoveSelected_Lcom_lanlaro_imagepicker_model_Image_IHandler")]
		public virtual unsafe void RemoveSelected (global::Com.Lanlaro.Imagepicker.Model.Image image, int position)
		{
			const string __id = "removeSelected.(Lcom/lanlaro/imagepicker/model/Image;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The image and the position go to Java unchanged; null becomes Java null.
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue (position);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (image);
			}
		}

		static Delegate cb_setData_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetSetData_Ljava_util_List_Handler ()
		{
			if (cb_setData_Ljava_util_List_ == null)
				cb_setData_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetData_Ljava_util_List_);
			return cb_setData_Ljava_util_List_;
		}

		/// <summary>
		/// Java hands over a java.util.List, which is wrapped as a managed IList before it reaches
		/// SetData.
		/// </summary>
		static void n_SetData_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_images)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Adapter.ImagePickerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The list is wrapped without transfer because the reference belongs to the calling
			// frame.
			var images = global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.FromJniHandle (native_images, JniHandleOwnership.DoNotTransfer);
			__this.SetData (images);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.adapter']/class[@name='ImagePickerAdapter']/method[@name='setData' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.lanlaro.imagepicker.model.Image&gt;']]"
		[Register ("setData", "(Ljava/util/List;)V", "GetSetData_Ljava_util_List_Handler")]
		public virtual unsafe void SetData (global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> images)
		{
			const string __id = "setData.(Ljava/util/List;)V";
			// Copies the managed list into a Java List local reference for the duration of the
			// call.
			IntPtr native_images = global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.ToLocalJniHandle (images);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_images);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Deletes the temporary local reference after the call, whether or not it threw.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_images);
				GC.KeepAlive (images);
			}
		}

		static Delegate cb_setOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_;
#pragma warning disable 0169
		static Delegate GetSetOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_Handler ()
		{
			if (cb_setOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_ == null)
				cb_setOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_);
			return cb_setOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_;
		}

		/// <summary>
		/// Entry point for setOnImageSelectionListener, reached when a managed subclass overrides
		/// SetOnImageSelectionListener.
		/// </summary>
		static void n_SetOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_imageSelectedListener)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Adapter.ImagePickerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var imageSelectedListener = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListener> (native_imageSelectedListener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnImageSelectionListener (imageSelectedListener);
		}
#pragma warning restore 0169

		/// <summary>
		/// Adding a handler reuses the implementor held in
		/// weak_implementor_SetOnImageSelectionListener if it is still alive. Otherwise the helper
		/// creates one with __CreateIOnImageSelectionListenerImplementor, registers it through
		/// SetOnImageSelectionListener, and then adds the handler to it.
		/// </summary>
		public event EventHandler<global::Com.Lanlaro.Imagepicker.Listener.ImageSelectionEventArgs> ImageSelection {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListener, global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListenerImplementor> (
						ref weak_implementor_SetOnImageSelectionListener,
						__CreateIOnImageSelectionListenerImplementor,
						SetOnImageSelectionListener,
						__h => __h.Handler += value);
			}
			remove {
				// Removing a handler takes it off the implementor. When __IsEmpty reports that no
				// handlers remain, the Java listener is cleared by passing null.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListener, global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListenerImplementor> (
						ref weak_implementor_SetOnImageSelectionListener,
						global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListenerImplementor.__IsEmpty,
						__v => SetOnImageSelectionListener (null),
						__h => __h.Handler -= value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.adapter']/class[@name='ImagePickerAdapter']/method[@name='setOnImageSelectionListener' and count(parameter)=1 and parameter[1][@type='com.lanlaro.imagepicker.listener.OnImageSelectionListener']]"
		[Register ("setOnImageSelectionListener", "(Lcom/lanlaro/imagepicker/listener/OnImageSelectionListener;)V", "GetSetOnImageSelectionListener_Lcom_lanlaro_imagepicker_listener_OnImageSelectionListener_Handler")]
		public virtual unsafe void SetOnImageSelectionListener (global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListener imageSelectedListener)
		{
			const string __id = "setOnImageSelectionListener.(Lcom/lanlaro/imagepicker/listener/OnImageSelectionListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null listener is passed as Java null, which is how the event's remove path
				// clears it.
				__args [0] = new JniArgumentValue ((imageSelectedListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) imageSelectedListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (imageSelectedListener);
			}
		}

		/// <summary>
		/// Holds the event implementor only weakly. If it has been collected, the next add builds
		/// and registers a new one.
		/// </summary>
		WeakReference weak_implementor_SetOnImageSelectionListener;

		/// <summary>
		/// Passes this adapter into the implementor.
		/// </summary>
		global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListenerImplementor __CreateIOnImageSelectionListenerImplementor () => new global::Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListenerImplementor (this);

		static Delegate cb_onBindViewHolder_Landroid_support_v7_widget_RecyclerView_ViewHolder_I;
#pragma warning disable 0169
		static Delegate GetOnBindViewHolder_Landroid_support_v7_widget_RecyclerView_ViewHolder_IHandler ()
		{
			if (cb_onBindViewHolder_Landroid_support_v7_widget_RecyclerView_ViewHolder_I == null)
				cb_onBindViewHolder_Landroid_support_v7_widget_RecyclerView_ViewHolder_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_OnBindViewHolder_Landroid_support_v7_widget_RecyclerView_ViewHolder_I);
			return cb_onBindViewHolder_Landroid_support_v7_widget_RecyclerView_ViewHolder_I;
		}

		/// <summary>
		/// Java calls this to bind the item at position into holder; both are forwarded to the
		/// virtual OnBindViewHolder.
		/// </summary>
		static void n_OnBindViewHolder_Landroid_support_v7_widget_RecyclerView_ViewHolder_I (IntPtr jnienv, IntPtr native__this, IntPtr native_holder, int position)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Adapter.ImagePickerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var holder = global::Java.Lang.Object.GetObject<global::Android.Support.V7.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.OnBindViewHolder (holder, position);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.adapter']/class[@name='ImagePickerAdapter']/method[@name='onBindViewHolder' and count(parameter)=2 and parameter[1][@type='android.support.v7.widget.RecyclerView.ViewHolder'] and parameter[2][@type='int']]"
		[Register ("onBindViewHolder", "(Landroid/support/v7/widget/RecyclerView$ViewHolder;I)V", "GetOnBindViewHolder_Landroid_support_v7_widget_RecyclerView_ViewHolder_IHandler")]
		public override unsafe void OnBindViewHolder (global::Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
		{
			// Must match the Java signature exactly, including the support-library ViewHolder
			// type, for the lookup to find it.
			const string __id = "onBindViewHolder.(Landroid/support/v7/widget/RecyclerView$ViewHolder;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				__args [1] = new JniArgumentValue (position);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the holder wrapper alive until Java has finished binding it.
				GC.KeepAlive (holder);
			}
		}

	}
}
