/*
 * Wraps the Java class com/lanlaro/imagepicker/model/Config, a Parcelable settings object for an
 * image picker, so managed code can create, read and change it over JNI. Each property accessor
 * and each Set…Color method builds a "name.signature" id and dispatches it through the one static
 * _members table, which calls the Java method virtually on this object's handle. Each of those
 * Java-backed members also has a static n_… callback and a lazily cached delegate, named in its
 * Register attribute, so Java calls on a managed subclass reach the managed override. Strings and
 * lists passed to Java as arguments become local references that are deleted in finally blocks,
 * and wrapped objects are kept reachable until the call returns. The six colour values read back
 * as int but can be set only through methods that take a string, and the public constants are
 * compile-time values, so changing them means rebuilding callers.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace Com.Lanlaro.Imagepicker.Model
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']"
	[global::Android.Runtime.Register ("com/lanlaro/imagepicker/model/Config", DoNotGenerateAcw=true)]
	public class Config : global::Java.Lang.Object, global::Android.OS.IParcelable
	{
		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/field[@name='EXTRA_CONFIG']"
		[global::Android.Runtime.Register ("EXTRA_CONFIG")]
		public const string ExtraConfig = (string) "ImagePickerConfig";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/field[@name='EXTRA_IMAGES']"
		[global::Android.Runtime.Register ("EXTRA_IMAGES")]
		public const string ExtraImages = (string) "ImagePickerImages";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/field[@name='RC_CAMERA_PERMISSION']"
		[global::Android.Runtime.Register ("RC_CAMERA_PERMISSION")]
		public const int RcCameraPermission = (int) 103;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/field[@name='RC_CAPTURE_IMAGE']"
		[global::Android.Runtime.Register ("RC_CAPTURE_IMAGE")]
		public const int RcCaptureImage = (int) 101;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/field[@name='RC_PICK_IMAGES']"
		[global::Android.Runtime.Register ("RC_PICK_IMAGES")]
		public const int RcPickImages = (int) 100;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/field[@name='RC_WRITE_EXTERNAL_STORAGE_PERMISSION']"
		[global::Android.Runtime.Register ("RC_WRITE_EXTERNAL_STORAGE_PERMISSION")]
		public const int RcWriteExternalStoragePermission = (int) 102;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/field[@name='CREATOR']"
		[global::Android.Runtime.Register ("CREATOR")]
		public static global::Android.OS.IParcelableCreator Creator {
			// Each read looks up the Java static CREATOR field again rather than caching it. The
			// field is found by its name and JNI type signature, joined with a dot.
			get {
				// TransferLocalRef hands the local reference returned by GetObjectValue to the
				// wrapper, which releases it, so repeated reads do not pile up references.
				return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator> (_members.StaticFields.GetObjectValue ("CREATOR.Landroid/os/Parcelable$Creator;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// JNI class reference of the Java Config class, read from the shared peer table. The new
		/// modifier hides the base member of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returns the per-class table, so base Java.Lang.Object code dispatches with this
			// type's Java class and not a base class's.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Together with ThresholdType below, reports which Java class and which managed type
			// this wrapper level binds. Both values are read from _members.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists. transfer says whether this wrapper takes over
		/// the given reference or must leave it with the caller.
		/// </summary>
		protected Config (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/constructor[@name='Config' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Config () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java instance is already attached to this wrapper.
			// Creating another here would leave two Java objects behind one managed object.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType() rather than typeof(Config) lets a managed subclass get an instance
			// of its own matching Java class.
			var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle is attached before FinishCreateInstance runs the Java constructor, so a
			// callback into managed code during construction can already find this wrapper.
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/constructor[@name='Config' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/os/Parcel;)V", "")]
		protected unsafe Config (global::Android.OS.Parcel @in) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the parameterless constructor: creation is skipped when a Java peer is
			// already attached.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null parcel reaches Java as a zero handle. Otherwise the cast to
				// Java.Lang.Object exposes the parcel's Handle for the argument slot.
				__args [0] = new JniArgumentValue ((@in == null) ? IntPtr.Zero : ((global::Java.Lang.Object) @in).Handle);
				// The signature string picks the Java constructor overload that takes a Parcel,
				// and it must match the Register attribute above this constructor.
				var __o = _members.InstanceMethods.StartCreateInstance ("(Landroid/os/Parcel;)V", GetType (), __args);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/os/Parcel;)V", this, __args);
			} finally {
				// Keeps the managed parcel wrapper reachable until the JNI call is done, so
				// collecting it cannot release a handle the call is still using.
				global::System.GC.KeepAlive (@in);
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed getBackgroundColor callback. It stays null until
		/// the handler getter first runs.
		/// </summary>
		static Delegate cb_getBackgroundColor;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third argument of the getter's Register attribute. The runtime asks for it
		/// when it binds Java's getBackgroundColor to managed code for a subclass.
		/// </summary>
		static Delegate GetGetBackgroundColorHandler ()
		{
			// Created on first request and reused afterward; the static field keeps the delegate
			// referenced while native code may hold its function pointer.
			if (cb_getBackgroundColor == null)
				cb_getBackgroundColor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBackgroundColor);
			return cb_getBackgroundColor;
		}

		/// <summary>
		/// Entry point when Java calls getBackgroundColor on an object whose class is a managed
		/// subclass. It finds the managed wrapper and reads the virtual property, so a C# override
		/// supplies the answer.
		/// </summary>
		static int n_GetBackgroundColor (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the this-reference belongs to the calling Java frame, and the
			// wrapper must not delete it.
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.BackgroundColor;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='getBackgroundColor' and count(parameter)=0]"
		public virtual unsafe int BackgroundColor {
			[global::Android.Runtime.Register ("getBackgroundColor", "()I", "GetGetBackgroundColorHandler")]
			get {
				// The id is the Java method name, a dot, then its JNI signature; "()I" means no
				// arguments and an int result. A mistyped id surfaces at method lookup at run
				// time, not at compile time.
				const string __id = "getBackgroundColor.()I";
				try {
					// Called virtually, so a Java override of getBackgroundColor is honoured. The
					// int comes back as-is, with no conversion to a colour type.
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					// The property has no setter. The value is changed through SetBackgroundColor,
					// which takes a string and not an int.
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_isCameraOnly;
#pragma warning disable 0169
		static Delegate GetIsCameraOnlyHandler ()
		{
			if (cb_isCameraOnly == null)
				cb_isCameraOnly = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsCameraOnly);
			return cb_isCameraOnly;
		}

		/// <summary>
		/// Java's isCameraOnly on a managed subclass lands here and reads CameraOnly, so overriding
		/// the property in C# changes what Java code sees.
		/// </summary>
		static bool n_IsCameraOnly (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CameraOnly;
		}
#pragma warning restore 0169

		static Delegate cb_setCameraOnly_Z;
#pragma warning disable 0169
		static Delegate GetSetCameraOnly_ZHandler ()
		{
			if (cb_setCameraOnly_Z == null)
				cb_setCameraOnly_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetCameraOnly_Z);
			return cb_setCameraOnly_Z;
		}

		/// <summary>
		/// JNI delivers the boolean already marshalled to bool. Assigning through the property lets
		/// a managed override see writes that come from Java.
		/// </summary>
		static void n_SetCameraOnly_Z (IntPtr jnienv, IntPtr native__this, bool cameraOnly)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CameraOnly = cameraOnly;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='isCameraOnly' and count(parameter)=0]"
		public virtual unsafe bool CameraOnly {
			// The Java boolean getter is spelled isCameraOnly, not getCameraOnly, and the Register
			// name must keep that Java spelling.
			[global::Android.Runtime.Register ("isCameraOnly", "()Z", "GetIsCameraOnlyHandler")]
			get {
				const string __id = "isCameraOnly.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[global::Android.Runtime.Register ("setCameraOnly", "(Z)V", "GetSetCameraOnly_ZHandler")]
			set {
				// One-slot argument array on the stack. It only needs to live for this single JNI
				// call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				const string __id = "setCameraOnly.(Z)V";
				try {
					// A bool argument needs no local reference, so unlike the string setters
					// nothing has to be released in finally.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_getDoneTitle;
#pragma warning disable 0169
		static Delegate GetGetDoneTitleHandler ()
		{
			if (cb_getDoneTitle == null)
				cb_getDoneTitle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDoneTitle);
			return cb_getDoneTitle;
		}

		static IntPtr n_GetDoneTitle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString makes a fresh local reference that is returned to Java as the method's
			// result; the Java caller's frame then owns it.
			return JNIEnv.NewString (__this.DoneTitle);
		}
#pragma warning restore 0169

		static Delegate cb_setDoneTitle_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetDoneTitle_Ljava_lang_String_Handler ()
		{
			if (cb_setDoneTitle_Ljava_lang_String_ == null)
				cb_setDoneTitle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetDoneTitle_Ljava_lang_String_);
			return cb_setDoneTitle_Ljava_lang_String_;
		}

		static void n_SetDoneTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_doneTitle)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming string reference belongs to the Java caller, so DoNotTransfer reads its
			// text without deleting it.
			string doneTitle = JNIEnv.GetString (native_doneTitle, JniHandleOwnership.DoNotTransfer);
			__this.DoneTitle = doneTitle;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='getDoneTitle' and count(parameter)=0]"
		public virtual unsafe string DoneTitle {
			[global::Android.Runtime.Register ("getDoneTitle", "()Ljava/lang/String;", "GetGetDoneTitleHandler")]
			get {
				// "()Ljava/lang/String;" tells JNI that the Java method takes nothing and returns
				// a String object.
				const string __id = "getDoneTitle.()Ljava/lang/String;";
				try {
					// The returned local reference is turned into a managed string and, through
					// TransferLocalRef, released in the same step.
					return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			[global::Android.Runtime.Register ("setDoneTitle", "(Ljava/lang/String;)V", "GetSetDoneTitle_Ljava_lang_String_Handler")]
			set {
				// A new local Java string is made for each assignment. It has to be freed, because
				// a native frame can hold only a limited number of local references.
				IntPtr native_value = JNIEnv.NewString (value);
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				const string __id = "setDoneTitle.(Ljava/lang/String;)V";
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Runs even if the Java setter throws, so a failed call still releases the
					// string reference.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate cb_isFolderMode;
#pragma warning disable 0169
		static Delegate GetIsFolderModeHandler ()
		{
			if (cb_isFolderMode == null)
				cb_isFolderMode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsFolderMode);
			return cb_isFolderMode;
		}

		static bool n_IsFolderMode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the managed FolderMode property, so a subclass override is what Java receives
			// for isFolderMode.
			return __this.FolderMode;
		}
#pragma warning restore 0169

		static Delegate cb_setFolderMode_Z;
#pragma warning disable 0169
		static Delegate GetSetFolderMode_ZHandler ()
		{
			if (cb_setFolderMode_Z == null)
				cb_setFolderMode_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetFolderMode_Z);
			return cb_setFolderMode_Z;
		}

		static void n_SetFolderMode_Z (IntPtr jnienv, IntPtr native__this, bool folderMode)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Routes Java's setFolderMode through the managed setter. A subclass overriding
			// FolderMode therefore sees the value before, or instead of, the Java field.
			__this.FolderMode = folderMode;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='isFolderMode' and count(parameter)=0]"
		public virtual unsafe bool FolderMode {
			[global::Android.Runtime.Register ("isFolderMode", "()Z", "GetIsFolderModeHandler")]
			get {
				const string __id = "isFolderMode.()Z";
				try {
					// Boolean result read with InvokeVirtualBooleanMethod; the "()Z" part of the
					// id must agree with that return kind.
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[global::Android.Runtime.Register ("setFolderMode", "(Z)V", "GetSetFolderMode_ZHandler")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				const string __id = "setFolderMode.(Z)V";
				try {
					// Forwards the value straight to Java's setFolderMode. No check is made here
					// on how it combines with the other mode flags.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_getFolderTitle;
#pragma warning disable 0169
		static Delegate GetGetFolderTitleHandler ()
		{
			if (cb_getFolderTitle == null)
				cb_getFolderTitle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetFolderTitle);
			return cb_getFolderTitle;
		}

		static IntPtr n_GetFolderTitle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns a new local Java string built from the managed FolderTitle. Java becomes
			// responsible for that reference.
			return JNIEnv.NewString (__this.FolderTitle);
		}
#pragma warning restore 0169

		static Delegate cb_setFolderTitle_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetFolderTitle_Ljava_lang_String_Handler ()
		{
			if (cb_setFolderTitle_Ljava_lang_String_ == null)
				cb_setFolderTitle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetFolderTitle_Ljava_lang_String_);
			return cb_setFolderTitle_Ljava_lang_String_;
		}

		static void n_SetFolderTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_folderTitle)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into a managed one without taking over the caller's
			// reference, then assigns it through the virtual setter.
			string folderTitle = JNIEnv.GetString (native_folderTitle, JniHandleOwnership.DoNotTransfer);
			__this.FolderTitle = folderTitle;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='getFolderTitle' and count(parameter)=0]"
		public virtual unsafe string FolderTitle {
			[global::Android.Runtime.Register ("getFolderTitle", "()Ljava/lang/String;", "GetGetFolderTitleHandler")]
			get {
				const string __id = "getFolderTitle.()Ljava/lang/String;";
				try {
					// The Java result reference is released by GetString once the managed text has
					// been read.
					return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			[global::Android.Runtime.Register ("setFolderTitle", "(Ljava/lang/String;)V", "GetSetFolderTitle_Ljava_lang_String_Handler")]
			set {
				// Converts the managed title to a local Java string that has to be deleted after
				// the call.
				IntPtr native_value = JNIEnv.NewString (value);
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				const string __id = "setFolderTitle.(Ljava/lang/String;)V";
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Deletes the temporary string reference whether the Java call succeeded or
					// threw.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate cb_getImageTitle;
#pragma warning disable 0169
		static Delegate GetGetImageTitleHandler ()
		{
			if (cb_getImageTitle == null)
				cb_getImageTitle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetImageTitle);
			return cb_getImageTitle;
		}

		static IntPtr n_GetImageTitle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same path as the other title callbacks: read the managed ImageTitle and hand Java a
			// newly created local string.
			return JNIEnv.NewString (__this.ImageTitle);
		}
#pragma warning restore 0169

		static Delegate cb_setImageTitle_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetImageTitle_Ljava_lang_String_Handler ()
		{
			if (cb_setImageTitle_Ljava_lang_String_ == null)
				cb_setImageTitle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetImageTitle_Ljava_lang_String_);
			return cb_setImageTitle_Ljava_lang_String_;
		}

		static void n_SetImageTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_imageTitle)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string imageTitle = JNIEnv.GetString (native_imageTitle, JniHandleOwnership.DoNotTransfer);
			// The Java argument is copied into a managed string before the virtual setter runs, so
			// the setter never touches the raw JNI handle.
			__this.ImageTitle = imageTitle;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='getImageTitle' and count(parameter)=0]"
		public virtual unsafe string ImageTitle {
			[global::Android.Runtime.Register ("getImageTitle", "()Ljava/lang/String;", "GetGetImageTitleHandler")]
			get {
				const string __id = "getImageTitle.()Ljava/lang/String;";
				try {
					// The local reference from getImageTitle is converted and released in one
					// call.
					return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			[global::Android.Runtime.Register ("setImageTitle", "(Ljava/lang/String;)V", "GetSetImageTitle_Ljava_lang_String_Handler")]
			set {
				// The temporary Java string lives only for the setImageTitle call below.
				IntPtr native_value = JNIEnv.NewString (value);
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				const string __id = "setImageTitle.(Ljava/lang/String;)V";
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Frees the temporary string even when setImageTitle throws.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate cb_getMaxSize;
#pragma warning disable 0169
		static Delegate GetGetMaxSizeHandler ()
		{
			if (cb_getMaxSize == null)
				cb_getMaxSize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMaxSize);
			return cb_getMaxSize;
		}

		static int n_GetMaxSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java's getMaxSize on a managed subclass returns the managed MaxSize, so an override
			// decides the limit Java sees.
			return __this.MaxSize;
		}
#pragma warning restore 0169

		static Delegate cb_setMaxSize_I;
#pragma warning disable 0169
		static Delegate GetSetMaxSize_IHandler ()
		{
			if (cb_setMaxSize_I == null)
				cb_setMaxSize_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetMaxSize_I);
			return cb_setMaxSize_I;
		}

		static void n_SetMaxSize_I (IntPtr jnienv, IntPtr native__this, int maxSize)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The int arrives unchanged from Java and is passed through the managed setter.
			__this.MaxSize = maxSize;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='getMaxSize' and count(parameter)=0]"
		public virtual unsafe int MaxSize {
			[global::Android.Runtime.Register ("getMaxSize", "()I", "GetGetMaxSizeHandler")]
			get {
				const string __id = "getMaxSize.()I";
				try {
					// Reads the int straight from Java's getMaxSize; no default or clamp is
					// applied on this side.
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[global::Android.Runtime.Register ("setMaxSize", "(I)V", "GetSetMaxSize_IHandler")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Any int, including zero or a negative value, is passed to Java unchanged; this
				// setter checks no range.
				__args [0] = new JniArgumentValue (value);
				const string __id = "setMaxSize.(I)V";
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_isMultipleMode;
#pragma warning disable 0169
		static Delegate GetIsMultipleModeHandler ()
		{
			if (cb_isMultipleMode == null)
				cb_isMultipleMode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsMultipleMode);
			return cb_isMultipleMode;
		}

		static bool n_IsMultipleMode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Answers Java's isMultipleMode from the managed property, so a C# override takes
			// effect for Java callers.
			return __this.MultipleMode;
		}
#pragma warning restore 0169

		static Delegate cb_setMultipleMode_Z;
#pragma warning disable 0169
		static Delegate GetSetMultipleMode_ZHandler ()
		{
			if (cb_setMultipleMode_Z == null)
				cb_setMultipleMode_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetMultipleMode_Z);
			return cb_setMultipleMode_Z;
		}

		static void n_SetMultipleMode_Z (IntPtr jnienv, IntPtr native__this, bool multipleMode)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Sends Java's setMultipleMode value through the managed setter.
			__this.MultipleMode = multipleMode;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='isMultipleMode' and count(parameter)=0]"
		public virtual unsafe bool MultipleMode {
			[global::Android.Runtime.Register ("isMultipleMode", "()Z", "GetIsMultipleModeHandler")]
			get {
				const string __id = "isMultipleMode.()Z";
				try {
					// Invokes the Java boolean getter virtually; the result is returned unchanged.
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[global::Android.Runtime.Register ("setMultipleMode", "(Z)V", "GetSetMultipleMode_ZHandler")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				const string __id = "setMultipleMode.(Z)V";
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_getProgressBarColor;
#pragma warning disable 0169
		static Delegate GetGetProgressBarColorHandler ()
		{
			if (cb_getProgressBarColor == null)
				cb_getProgressBarColor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetProgressBarColor);
			return cb_getProgressBarColor;
		}

		static int n_GetProgressBarColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the managed ProgressBarColor for Java callers. As with the other colour
			// callbacks, only reading has a property-based path.
			return __this.ProgressBarColor;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='getProgressBarColor' and count(parameter)=0]"
		public virtual unsafe int ProgressBarColor {
			[global::Android.Runtime.Register ("getProgressBarColor", "()I", "GetGetProgressBarColorHandler")]
			get {
				const string __id = "getProgressBarColor.()I";
				try {
					// Int colour read from Java; changing it goes through
					// SetProgressBarColor(string).
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getSavePath;
#pragma warning disable 0169
		static Delegate GetGetSavePathHandler ()
		{
			if (cb_getSavePath == null)
				cb_getSavePath = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSavePath);
			return cb_getSavePath;
		}

		static IntPtr n_GetSavePath (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a local reference to the managed SavePath wrapper's Java
			// object, for Java to use as the return value.
			return JNIEnv.ToLocalJniHandle (__this.SavePath);
		}
#pragma warning restore 0169

		static Delegate cb_setSavePath_Lcom_lanlaro_imagepicker_model_SavePath_;
#pragma warning disable 0169
		static Delegate GetSetSavePath_Lcom_lanlaro_imagepicker_model_SavePath_Handler ()
		{
			if (cb_setSavePath_Lcom_lanlaro_imagepicker_model_SavePath_ == null)
				cb_setSavePath_Lcom_lanlaro_imagepicker_model_SavePath_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSavePath_Lcom_lanlaro_imagepicker_model_SavePath_);
			return cb_setSavePath_Lcom_lanlaro_imagepicker_model_SavePath_;
		}

		static void n_SetSavePath_Lcom_lanlaro_imagepicker_model_SavePath_ (IntPtr jnienv, IntPtr native__this, IntPtr native_savePath)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming Java SavePath without owning its reference, then assigns it
			// through the virtual setter.
			global::Com.Lanlaro.Imagepicker.Model.SavePath savePath = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.SavePath> (native_savePath, JniHandleOwnership.DoNotTransfer);
			__this.SavePath = savePath;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='getSavePath' and count(parameter)=0]"
		public virtual unsafe global::Com.Lanlaro.Imagepicker.Model.SavePath SavePath {
			[global::Android.Runtime.Register ("getSavePath", "()Lcom/lanlaro/imagepicker/model/SavePath;", "GetGetSavePathHandler")]
			get {
				const string __id = "getSavePath.()Lcom/lanlaro/imagepicker/model/SavePath;";
				try {
					// GetObject with TransferLocalRef finds or creates the managed SavePath
					// wrapper for the returned reference and takes over that local reference.
					return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.SavePath> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			[global::Android.Runtime.Register ("setSavePath", "(Lcom/lanlaro/imagepicker/model/SavePath;)V", "GetSetSavePath_Lcom_lanlaro_imagepicker_model_SavePath_Handler")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null SavePath is sent to Java as a zero handle; otherwise the wrapper's
				// existing handle is passed and no new reference is created.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				const string __id = "setSavePath.(Lcom/lanlaro/imagepicker/model/SavePath;)V";
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the managed SavePath wrapper reachable until setSavePath returns, so
					// its handle stays valid for the whole call.
					global::System.GC.KeepAlive (value);
				}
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

		static IntPtr n_GetSelectedImages (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed image list into a Java list reference that Java receives as
			// getSelectedImages' result.
			return global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.ToLocalJniHandle (__this.SelectedImages);
		}
#pragma warning restore 0169

		static Delegate cb_setSelectedImages_Ljava_util_ArrayList_;
#pragma warning disable 0169
		static Delegate GetSetSelectedImages_Ljava_util_ArrayList_Handler ()
		{
			if (cb_setSelectedImages_Ljava_util_ArrayList_ == null)
				cb_setSelectedImages_Ljava_util_ArrayList_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSelectedImages_Ljava_util_ArrayList_);
			return cb_setSelectedImages_Ljava_util_ArrayList_;
		}

		static void n_SetSelectedImages_Ljava_util_ArrayList_ (IntPtr jnienv, IntPtr native__this, IntPtr native_selectedImages)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// JavaList.FromJniHandle presents the incoming Java ArrayList as an IList of Image
			// without taking over the caller's reference.
			global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> selectedImages = global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.FromJniHandle (native_selectedImages, JniHandleOwnership.DoNotTransfer);
			__this.SelectedImages = selectedImages;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='getSelectedImages' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> SelectedImages {
			[global::Android.Runtime.Register ("getSelectedImages", "()Ljava/util/ArrayList;", "GetGetSelectedImagesHandler")]
			get {
				const string __id = "getSelectedImages.()Ljava/util/ArrayList;";
				try {
					// The ArrayList returned by Java is presented as an IList of Image;
					// TransferLocalRef passes its local reference to that list wrapper.
					return global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			[global::Android.Runtime.Register ("setSelectedImages", "(Ljava/util/ArrayList;)V", "GetSetSelectedImages_Ljava_util_ArrayList_Handler")]
			set {
				// ToLocalJniHandle makes a local Java reference for the managed list. The Java
				// signature expects java.util.ArrayList, so the list is handed over as a Java list
				// object.
				IntPtr native_value = global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.ToLocalJniHandle (value);
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				const string __id = "setSelectedImages.(Ljava/util/ArrayList;)V";
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Releases the local list reference made above, even if the Java call throws.
					JNIEnv.DeleteLocalRef (native_value);
					// Keeps the managed list reachable until after the reference has been deleted,
					// so the handle cannot be released early.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		static Delegate cb_isShowCamera;
#pragma warning disable 0169
		static Delegate GetIsShowCameraHandler ()
		{
			if (cb_isShowCamera == null)
				cb_isShowCamera = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsShowCamera);
			return cb_isShowCamera;
		}

		static bool n_IsShowCamera (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java's isShowCamera on a managed subclass returns the managed ShowCamera value.
			return __this.ShowCamera;
		}
#pragma warning restore 0169

		static Delegate cb_setShowCamera_Z;
#pragma warning disable 0169
		static Delegate GetSetShowCamera_ZHandler ()
		{
			if (cb_setShowCamera_Z == null)
				cb_setShowCamera_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetShowCamera_Z);
			return cb_setShowCamera_Z;
		}

		static void n_SetShowCamera_Z (IntPtr jnienv, IntPtr native__this, bool showCamera)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Routes Java's setShowCamera through the managed setter.
			__this.ShowCamera = showCamera;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='isShowCamera' and count(parameter)=0]"
		public virtual unsafe bool ShowCamera {
			[global::Android.Runtime.Register ("isShowCamera", "()Z", "GetIsShowCameraHandler")]
			get {
				const string __id = "isShowCamera.()Z";
				try {
					// Reads the flag from Java as a bool; nothing here relates it to CameraOnly.
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}

			[global::Android.Runtime.Register ("setShowCamera", "(Z)V", "GetSetShowCamera_ZHandler")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				const string __id = "setShowCamera.(Z)V";
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_getStatusBarColor;
#pragma warning disable 0169
		static Delegate GetGetStatusBarColorHandler ()
		{
			if (cb_getStatusBarColor == null)
				cb_getStatusBarColor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetStatusBarColor);
			return cb_getStatusBarColor;
		}

		static int n_GetStatusBarColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed StatusBarColor to Java, giving a subclass a way to supply the
			// colour.
			return __this.StatusBarColor;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='getStatusBarColor' and count(parameter)=0]"
		public virtual unsafe int StatusBarColor {
			[global::Android.Runtime.Register ("getStatusBarColor", "()I", "GetGetStatusBarColorHandler")]
			get {
				const string __id = "getStatusBarColor.()I";
				try {
					// Int colour from Java; it is written only through SetStatusBarColor(string).
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getToolbarColor;
#pragma warning disable 0169
		static Delegate GetGetToolbarColorHandler ()
		{
			if (cb_getToolbarColor == null)
				cb_getToolbarColor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetToolbarColor);
			return cb_getToolbarColor;
		}

		static int n_GetToolbarColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed ToolbarColor to Java callers.
			return __this.ToolbarColor;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='getToolbarColor' and count(parameter)=0]"
		public virtual unsafe int ToolbarColor {
			[global::Android.Runtime.Register ("getToolbarColor", "()I", "GetGetToolbarColorHandler")]
			get {
				const string __id = "getToolbarColor.()I";
				try {
					// Int read from Java's getToolbarColor; the matching setter is
					// SetToolbarColor(string).
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getToolbarIconColor;
#pragma warning disable 0169
		static Delegate GetGetToolbarIconColorHandler ()
		{
			if (cb_getToolbarIconColor == null)
				cb_getToolbarIconColor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetToolbarIconColor);
			return cb_getToolbarIconColor;
		}

		static int n_GetToolbarIconColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed ToolbarIconColor to Java callers.
			return __this.ToolbarIconColor;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='getToolbarIconColor' and count(parameter)=0]"
		public virtual unsafe int ToolbarIconColor {
			[global::Android.Runtime.Register ("getToolbarIconColor", "()I", "GetGetToolbarIconColorHandler")]
			get {
				const string __id = "getToolbarIconColor.()I";
				try {
					// Int read from Java's getToolbarIconColor; the value is written through
					// SetToolbarIconColor(string).
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getToolbarTextColor;
#pragma warning disable 0169
		static Delegate GetGetToolbarTextColorHandler ()
		{
			if (cb_getToolbarTextColor == null)
				cb_getToolbarTextColor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetToolbarTextColor);
			return cb_getToolbarTextColor;
		}

		static int n_GetToolbarTextColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed ToolbarTextColor to Java callers.
			return __this.ToolbarTextColor;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='getToolbarTextColor' and count(parameter)=0]"
		public virtual unsafe int ToolbarTextColor {
			[global::Android.Runtime.Register ("getToolbarTextColor", "()I", "GetGetToolbarTextColorHandler")]
			get {
				const string __id = "getToolbarTextColor.()I";
				try {
					// Int read from Java's getToolbarTextColor; the value is written through
					// SetToolbarTextColor(string).
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_describeContents;
#pragma warning disable 0169
		static Delegate GetDescribeContentsHandler ()
		{
			if (cb_describeContents == null)
				cb_describeContents = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_DescribeContents);
			return cb_describeContents;
		}

		static int n_DescribeContents (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Part of the Parcelable contract: Java's describeContents on a managed subclass is
			// answered by the managed DescribeContents.
			return __this.DescribeContents ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='describeContents' and count(parameter)=0]"
		[global::Android.Runtime.Register ("describeContents", "()I", "GetDescribeContentsHandler")]
		public virtual unsafe int DescribeContents ()
		{
			const string __id = "describeContents.()I";
			try {
				// Forwards to Java's describeContents and returns its int unchanged.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			} finally {
			}
		}

		static Delegate cb_setBackgroundColor_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetBackgroundColor_Ljava_lang_String_Handler ()
		{
			if (cb_setBackgroundColor_Ljava_lang_String_ == null)
				cb_setBackgroundColor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetBackgroundColor_Ljava_lang_String_);
			return cb_setBackgroundColor_Ljava_lang_String_;
		}

		static void n_SetBackgroundColor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_backgroundColor)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java colour string is read without taking over its reference, then passed to the
			// virtual SetBackgroundColor, so an override can handle it.
			string backgroundColor = JNIEnv.GetString (native_backgroundColor, JniHandleOwnership.DoNotTransfer);
			__this.SetBackgroundColor (backgroundColor);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='setBackgroundColor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setBackgroundColor", "(Ljava/lang/String;)V", "GetSetBackgroundColor_Ljava_lang_String_Handler")]
		public virtual unsafe void SetBackgroundColor (string backgroundColor)
		{
			// Accepts a string while BackgroundColor reads back an int. Nothing is converted on
			// the managed side; the text goes to Java as a Java string.
			IntPtr native_backgroundColor = JNIEnv.NewString (backgroundColor);
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_backgroundColor);
			const string __id = "setBackgroundColor.(Ljava/lang/String;)V";
			try {
				// Calls Java's setBackgroundColor virtually with the one string argument.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Deletes the temporary Java string whether or not the call succeeded.
				JNIEnv.DeleteLocalRef (native_backgroundColor);
			}
		}

		static Delegate cb_setProgressBarColor_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetProgressBarColor_Ljava_lang_String_Handler ()
		{
			if (cb_setProgressBarColor_Ljava_lang_String_ == null)
				cb_setProgressBarColor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetProgressBarColor_Ljava_lang_String_);
			return cb_setProgressBarColor_Ljava_lang_String_;
		}

		static void n_SetProgressBarColor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_progressBarColor)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string progressBarColor = JNIEnv.GetString (native_progressBarColor, JniHandleOwnership.DoNotTransfer);
			// Reads the Java string and hands it to the managed SetProgressBarColor, which lets a
			// subclass intercept it.
			__this.SetProgressBarColor (progressBarColor);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='setProgressBarColor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setProgressBarColor", "(Ljava/lang/String;)V", "GetSetProgressBarColor_Ljava_lang_String_Handler")]
		public virtual unsafe void SetProgressBarColor (string progressBarColor)
		{
			// Same string-in, int-out arrangement as the background colour; the text is sent to
			// Java unchanged.
			IntPtr native_progressBarColor = JNIEnv.NewString (progressBarColor);
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_progressBarColor);
			const string __id = "setProgressBarColor.(Ljava/lang/String;)V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the temporary string reference after setProgressBarColor.
				JNIEnv.DeleteLocalRef (native_progressBarColor);
			}
		}

		static Delegate cb_setStatusBarColor_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetStatusBarColor_Ljava_lang_String_Handler ()
		{
			if (cb_setStatusBarColor_Ljava_lang_String_ == null)
				cb_setStatusBarColor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetStatusBarColor_Ljava_lang_String_);
			return cb_setStatusBarColor_Ljava_lang_String_;
		}

		static void n_SetStatusBarColor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_statusBarColor)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string statusBarColor = JNIEnv.GetString (native_statusBarColor, JniHandleOwnership.DoNotTransfer);
			// Reads the Java string and passes it to the managed SetStatusBarColor.
			__this.SetStatusBarColor (statusBarColor);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='setStatusBarColor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setStatusBarColor", "(Ljava/lang/String;)V", "GetSetStatusBarColor_Ljava_lang_String_Handler")]
		public virtual unsafe void SetStatusBarColor (string statusBarColor)
		{
			// The colour text becomes a local Java string for this one call.
			IntPtr native_statusBarColor = JNIEnv.NewString (statusBarColor);
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_statusBarColor);
			const string __id = "setStatusBarColor.(Ljava/lang/String;)V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Releases that string reference even if setStatusBarColor throws.
				JNIEnv.DeleteLocalRef (native_statusBarColor);
			}
		}

		static Delegate cb_setToolbarColor_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetToolbarColor_Ljava_lang_String_Handler ()
		{
			if (cb_setToolbarColor_Ljava_lang_String_ == null)
				cb_setToolbarColor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetToolbarColor_Ljava_lang_String_);
			return cb_setToolbarColor_Ljava_lang_String_;
		}

		static void n_SetToolbarColor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_toolbarColor)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string toolbarColor = JNIEnv.GetString (native_toolbarColor, JniHandleOwnership.DoNotTransfer);
			// Reads the Java string and passes it to the managed SetToolbarColor.
			__this.SetToolbarColor (toolbarColor);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='setToolbarColor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setToolbarColor", "(Ljava/lang/String;)V", "GetSetToolbarColor_Ljava_lang_String_Handler")]
		public virtual unsafe void SetToolbarColor (string toolbarColor)
		{
			// The colour text becomes a local Java string for setToolbarColor.
			IntPtr native_toolbarColor = JNIEnv.NewString (toolbarColor);
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_toolbarColor);
			const string __id = "setToolbarColor.(Ljava/lang/String;)V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the temporary string reference once setToolbarColor has returned or
				// thrown.
				JNIEnv.DeleteLocalRef (native_toolbarColor);
			}
		}

		static Delegate cb_setToolbarIconColor_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetToolbarIconColor_Ljava_lang_String_Handler ()
		{
			if (cb_setToolbarIconColor_Ljava_lang_String_ == null)
				cb_setToolbarIconColor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetToolbarIconColor_Ljava_lang_String_);
			return cb_setToolbarIconColor_Ljava_lang_String_;
		}

		static void n_SetToolbarIconColor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_toolbarIconColor)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string toolbarIconColor = JNIEnv.GetString (native_toolbarIconColor, JniHandleOwnership.DoNotTransfer);
			// Reads the Java string and passes it to the managed SetToolbarIconColor.
			__this.SetToolbarIconColor (toolbarIconColor);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='setToolbarIconColor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setToolbarIconColor", "(Ljava/lang/String;)V", "GetSetToolbarIconColor_Ljava_lang_String_Handler")]
		public virtual unsafe void SetToolbarIconColor (string toolbarIconColor)
		{
			// The colour text becomes a local Java string for setToolbarIconColor.
			IntPtr native_toolbarIconColor = JNIEnv.NewString (toolbarIconColor);
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_toolbarIconColor);
			const string __id = "setToolbarIconColor.(Ljava/lang/String;)V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the temporary string reference once setToolbarIconColor has returned or
				// thrown.
				JNIEnv.DeleteLocalRef (native_toolbarIconColor);
			}
		}

		static Delegate cb_setToolbarTextColor_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetToolbarTextColor_Ljava_lang_String_Handler ()
		{
			if (cb_setToolbarTextColor_Ljava_lang_String_ == null)
				cb_setToolbarTextColor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetToolbarTextColor_Ljava_lang_String_);
			return cb_setToolbarTextColor_Ljava_lang_String_;
		}

		static void n_SetToolbarTextColor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_toolbarTextColor)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string toolbarTextColor = JNIEnv.GetString (native_toolbarTextColor, JniHandleOwnership.DoNotTransfer);
			// Reads the Java string and passes it to the managed SetToolbarTextColor.
			__this.SetToolbarTextColor (toolbarTextColor);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='setToolbarTextColor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setToolbarTextColor", "(Ljava/lang/String;)V", "GetSetToolbarTextColor_Ljava_lang_String_Handler")]
		public virtual unsafe void SetToolbarTextColor (string toolbarTextColor)
		{
			// The colour text becomes a local Java string for setToolbarTextColor.
			IntPtr native_toolbarTextColor = JNIEnv.NewString (toolbarTextColor);
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_toolbarTextColor);
			const string __id = "setToolbarTextColor.(Ljava/lang/String;)V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the temporary string reference once setToolbarTextColor has returned or
				// thrown.
				JNIEnv.DeleteLocalRef (native_toolbarTextColor);
			}
		}

		static Delegate cb_writeToParcel_Landroid_os_Parcel_I;
#pragma warning disable 0169
		static Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler ()
		{
			if (cb_writeToParcel_Landroid_os_Parcel_I == null)
				cb_writeToParcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_WriteToParcel_Landroid_os_Parcel_I);
			return cb_writeToParcel_Landroid_os_Parcel_I;
		}

		/// <summary>
		/// Entry point when Java writes a managed-subclass Config into a parcel. It wraps the
		/// parcel and the flags, then calls the virtual WriteToParcel.
		/// </summary>
		static void n_WriteToParcel_Landroid_os_Parcel_I (IntPtr jnienv, IntPtr native__this, IntPtr native_dest, int native_flags)
		{
			global::Com.Lanlaro.Imagepicker.Model.Config __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Parcel dest = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_dest, JniHandleOwnership.DoNotTransfer);
			// JNI delivers the flags as a plain int; the cast turns them into ParcelableWriteFlags
			// without checking which bits are set.
			global::Android.OS.ParcelableWriteFlags flags = (global::Android.OS.ParcelableWriteFlags) native_flags;
			__this.WriteToParcel (dest, flags);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.model']/class[@name='Config']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1][@type='android.os.Parcel'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "GetWriteToParcel_Landroid_os_Parcel_IHandler")]
		public virtual unsafe void WriteToParcel (global::Android.OS.Parcel dest, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
		{
			// The outer try makes sure KeepAlive on dest runs even if building the arguments
			// fails.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null parcel is sent as a zero handle; otherwise the parcel wrapper's existing
				// handle is used.
				__args [0] = new JniArgumentValue ((dest == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dest).Handle);
				// The enum is cast back to int to match the "I" in the Java signature.
				__args [1] = new JniArgumentValue ((int) flags);
				const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";
				try {
					// Calls Java's writeToParcel virtually, so the Java class's own serialisation
					// of the settings is what runs.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			} finally {
				// Keeps the parcel wrapper reachable until writeToParcel has returned.
				global::System.GC.KeepAlive (dest);
			}
		}

		/// <summary>
		/// The one member table for this class, keyed by the Java class name, which must match the
		/// Register attribute on the class. Every id string above is resolved through it, and every
		/// instance shares it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanlaro/imagepicker/model/Config", typeof (Config));
	}
}
#pragma warning restore 1591
