/*
 * Exposes a Java image-picker class and its nested builder types to C# by forwarding each member
 * across JNI to the Java class named in its Register attribute. A caller gets a Builder from a
 * static With overload, or constructs one from an Activity or Fragment. Each chained setter
 * invokes the matching Java setter and wraps the returned Java object as a Builder, and the chain
 * ends with the abstract Start, which reaches Java through BuilderInvoker when no managed subclass
 * exists. Each type keeps its own static JniPeerMembers, which caches the JNI class and resolves
 * members from "name.signature" strings. Managed subclasses that override a setter or Start are
 * called from Java through the n_ methods, whose delegates are built on first use and cached in
 * static fields.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.UI.Imagepicker {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker']"
	[global::Android.Runtime.Register ("com/lanlaro/imagepicker/ui/imagepicker/ImagePicker", DoNotGenerateAcw=true)]
	public class ImagePicker : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker']/field[@name='config']"
		[Register ("config")]
		protected global::Com.Lanlaro.Imagepicker.Model.Config Config {
			// Reads the Java instance field config through _members. The JNI read yields a local
			// reference, and TransferLocalRef lets GetObject take it over and release it after
			// returning the existing managed peer or a new wrapper. A null Java field gives a zero
			// handle and so a null result.
			get {
				// The id joins the Java field name and its JNI type descriptor with a dot. Both
				// parts must match the Java field exactly, or the lookup fails at run time rather
				// than at build time.
				const string __id = "config.Lcom/lanlaro/imagepicker/model/Config;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Writes the Java field config. Assigning null stores Java null, because the null
			// value becomes a zero handle before SetValue runs.
			set {
				const string __id = "config.Lcom/lanlaro/imagepicker/model/Config;";
				// ToLocalJniHandle makes a new local reference for the managed value. That
				// reference belongs to this setter, so it must be freed below.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this,  new JniObjectReference (native_value));
				} finally {
					// The local reference is deleted in finally, so it is freed whether SetValue
					// succeeds or throws. After the store, the Java field holds its own reference
					// to the object.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}


		/// <summary>
		/// Returns the JNI class handle cached by _members. It hides the inherited member of the
		/// same name, so code typed against ImagePicker gets this class rather than the base class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Java.Lang.Object uses this override to find the member table for field and method calls
		/// on this instance. The attributes only hide it from debuggers and editors.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base Java.Lang.Object where this type stops.
		/// For instances of managed subclasses, the runtime uses them to choose between virtual and
		/// non-virtual JNI calls.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// The managed type recorded by _members, here ImagePicker. It is kept in step with
		/// ThresholdClass above.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// The runtime uses this to wrap a Java object that already exists. transfer says whether
		/// this peer takes over and releases the given reference, or leaves it with the caller.
		/// </summary>
		protected ImagePicker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// A single static table shared by every instance. It caches the JNI class for the named
		/// Java class and resolves field and method ids from the strings used in this type, once
		/// per type rather than once per call. The class name must match the Register attribute
		/// above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanlaro/imagepicker/ui/imagepicker/ImagePicker", typeof (ImagePicker));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker']/constructor[@name='ImagePicker' and count(parameter)=1 and parameter[1][@type='com.lanlaro.imagepicker.ui.imagepicker.ImagePicker.Builder']]"
		[Register (".ctor", "(Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;)V", "")]
		public unsafe ImagePicker (global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder builder)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early if a Java object is already bound to this peer, so an instance
			// activated from an existing Java object does not create a second one.
			if (Handle != IntPtr.Zero)
				return;

			// The try/finally exists only so that builder is kept alive through the whole JNI
			// sequence, even if construction throws.
			try {
				// stackalloc holds a single JNI argument on the stack. The pointer is valid only
				// inside this method, so the array is built just before use.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null builder is passed as a zero handle, which the Java constructor receives
				// as null. Only the raw handle is stored, not the managed wrapper.
				__args [0] = new JniArgumentValue ((builder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) builder).Handle);
				// StartCreateInstance allocates the Java object for this constructor signature. It
				// is given GetType() so the runtime can choose the Java class registered for the
				// actual managed type, which differs from ImagePicker when a subclass calls this
				// constructor.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;)V", GetType (), __args);
				// Binds the new Java object to this peer before the Java constructor body runs, so
				// callbacks made during construction can find this managed instance.
				// TransferLocalRef lets the peer own and release the local reference.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// FinishCreateInstance runs the Java constructor with the same argument array. Its
				// signature string must match the one passed to StartCreateInstance.
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;)V", this, __args);
			} finally {
				// Keeps the builder wrapper alive until the JNI calls return. Only its handle is
				// in the argument array, so without this the collector could finalize the wrapper
				// mid-call.
				global::System.GC.KeepAlive (builder);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker']/method[@name='with' and count(parameter)=1 and parameter[1][@type='android.app.Activity']]"
		[Register ("with", "(Landroid/app/Activity;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "")]
		public static unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder With (global::Android.App.Activity activity)
		{
			// The finally keeps activity reachable even if the static call throws a Java exception
			// mapped to a managed one.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((activity == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activity).Handle);
				// Calls the static Java method with, resolved by name and signature. JNI returns a
				// local reference to a Builder, or zero.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("with.(Landroid/app/Activity;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", __args);
				// Builder is abstract, so GetObject cannot create it directly. For a Java object
				// without a managed peer it wraps the object as BuilderInvoker, and it returns
				// null for a zero handle.
				return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// activity must outlive the call, because the argument array holds only its
				// handle.
				global::System.GC.KeepAlive (activity);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker']/method[@name='with' and count(parameter)=1 and parameter[1][@type='android.support.v4.app.Fragment']]"
		[Register ("with", "(Landroid/support/v4/app/Fragment;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "")]
		public static unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder With (global::Android.Support.V4.App.Fragment fragment)
		{
			// Follows the same path as the Activity overload. Only the parameter type in the JNI
			// signature differs.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null fragment passes as zero. The signature names the support-library
				// Fragment, so JNI selects the Java overload that takes one, not the Activity
				// overload.
				__args [0] = new JniArgumentValue ((fragment == null) ? IntPtr.Zero : ((global::Java.Lang.Object) fragment).Handle);
				// The lookup key includes the full descriptor, so the two with overloads are
				// cached as separate static methods.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("with.(Landroid/support/v4/app/Fragment;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the fragment wrapper alive until the Java call has returned.
				global::System.GC.KeepAlive (fragment);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.BaseBuilder']"
		[Register ("com/lanlaro/imagepicker/ui/imagepicker/ImagePicker$BaseBuilder", DoNotGenerateAcw=true)]
		public abstract class BaseBuilder : global::Java.Lang.Object {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.BaseBuilder']/field[@name='config']"
			[Register ("config")]
			protected global::Com.Lanlaro.Imagepicker.Model.Config Config {
				// Reads the config field declared on the Java BaseBuilder class. The id resolves
				// against BaseBuilder's own _members, so Builder instances reach the same Java
				// field through this inherited property.
				get {
					// This id is identical to the one in ImagePicker.Config. It is resolved
					// against a different class, so the two properties address different Java
					// fields.
					const string __id = "config.Lcom/lanlaro/imagepicker/model/Config;";
					var __v = _members.InstanceFields.GetObjectValue (__id, this);
					// Ownership of the local reference passes to GetObject, which releases it. A
					// null field yields null.
					return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Model.Config> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
				// Replaces the Java field with the given Config. Null clears it.
				set {
					const string __id = "config.Lcom/lanlaro/imagepicker/model/Config;";
					// A new local reference owned by this setter, or zero when value is null.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue (__id, this,  new JniObjectReference (native_value));
					} finally {
						// Freed in finally, so a failed SetValue does not leak a local reference
						// slot in the current JNI frame.
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}


			/// <summary>
			/// The JNI class handle for the Java BaseBuilder. The new modifier hides ImagePicker's
			/// class_ref inside this nested scope.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Returns BaseBuilder's table, so inherited members and field accesses resolve against
			/// the Java BaseBuilder class.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get {
					return _members;
				}
			}

			/// <summary>
			/// The Java class where non-virtual dispatch stops for managed subclasses of
			/// BaseBuilder.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Reports BaseBuilder as the managed type paired with ThresholdClass above.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get {
					return _members.ManagedPeerType;
				}
			}

			/// <summary>
			/// Wraps an existing Java object. Subclasses and BaseBuilderInvoker chain to this
			/// constructor.
			/// </summary>
			protected BaseBuilder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// BaseBuilder's own member table, separate from ImagePicker's. Its class name must
			/// match this type's Register attribute.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanlaro/imagepicker/ui/imagepicker/ImagePicker$BaseBuilder", typeof (BaseBuilder));

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.BaseBuilder']/constructor[@name='ImagePicker.BaseBuilder' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
			[Register (".ctor", "(Landroid/content/Context;)V", "")]
			public unsafe BaseBuilder (global::Android.Content.Context context)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation when a Java object is already bound, for example when the peer is
				// activated from Java.
				if (Handle != IntPtr.Zero)
					return;

				// Creation follows the same start, bind, finish order as the ImagePicker
				// constructor, here with a Context argument.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null context becomes a zero handle. Nothing on this side rejects it.
					__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
					// Allocates the Java object for the actual managed type, which is a subclass
					// here because BaseBuilder is abstract in C#.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
					// Binding happens before the Java constructor runs, so virtual calls from that
					// constructor back into managed code reach this instance.
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					// Runs the Java BaseBuilder(Context) constructor on the allocated object.
					_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
				} finally {
					// Keeps context reachable while its handle sits in the argument array.
					global::System.GC.KeepAlive (context);
				}
			}

		}
		/// <summary>
		/// A concrete subclass that lets GetObject wrap a Java BaseBuilder when no other managed
		/// type fits, since BaseBuilder is abstract in C#. It overrides no methods, because
		/// BaseBuilder declares no abstract members.
		/// </summary>
		[global::Android.Runtime.Register ("com/lanlaro/imagepicker/ui/imagepicker/ImagePicker$BaseBuilder", DoNotGenerateAcw=true)]
		internal class BaseBuilderInvoker : BaseBuilder {
			/// <summary>
			/// Only wraps an existing handle. There is no constructor here that creates a Java
			/// object.
			/// </summary>
			public BaseBuilderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

			/// <summary>
			/// Uses its own table for the same Java class, so calls through this wrapper resolve
			/// against BaseBuilder while the managed type is reported as BaseBuilderInvoker.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Reports BaseBuilderInvoker as the managed type. ThresholdClass is inherited, so both
			/// describe the Java BaseBuilder class.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// The same Java class name as BaseBuilder's table, recorded with BaseBuilderInvoker as
			/// the managed type.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanlaro/imagepicker/ui/imagepicker/ImagePicker$BaseBuilder", typeof (BaseBuilderInvoker));

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']"
		[Register ("com/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder", DoNotGenerateAcw=true)]
		public abstract class Builder : global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.BaseBuilder {

			/// <summary>
			/// The JNI class handle for the Java Builder. It is distinct from
			/// BaseBuilder.class_ref, which it hides.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Returns Builder's table, so the setters and Start below resolve ids against the Java
			/// Builder class.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get {
					return _members;
				}
			}

			/// <summary>
			/// The Java class at which non-virtual dispatch stops for managed subclasses of
			/// Builder.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Reports Builder as the managed type, matching ThresholdClass.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get {
					return _members.ManagedPeerType;
				}
			}

			/// <summary>
			/// Used when wrapping an existing Java Builder, including through BuilderInvoker.
			/// </summary>
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Builder's own member table, keyed by the Java Builder class name. Every setter
			/// lookup below goes through it.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder", typeof (Builder));

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/constructor[@name='ImagePicker.Builder' and count(parameter)=1 and parameter[1][@type='android.app.Activity']]"
			[Register (".ctor", "(Landroid/app/Activity;)V", "")]
			public unsafe Builder (global::Android.App.Activity activity)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early when the peer already has a Java object.
				if (Handle != IntPtr.Zero)
					return;

				// The BaseBuilder base constructor runs first with a zero handle and does not
				// create anything, because this constructor passes IntPtr.Zero up the chain.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null activity is passed as a zero handle.
					__args [0] = new JniArgumentValue ((activity == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activity).Handle);
					// Allocates the Java object for the Builder(Activity) constructor signature
					// and the actual managed subclass type.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/app/Activity;)V", GetType (), __args);
					// Binds the handle before the Java constructor runs, so overridden setters
					// called during construction find this instance.
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					// Runs the Java constructor. A Java exception thrown here surfaces as a
					// managed exception after the handle has already been set.
					_members.InstanceMethods.FinishCreateInstance ("(Landroid/app/Activity;)V", this, __args);
				} finally {
					// Keeps activity alive until both creation calls have returned.
					global::System.GC.KeepAlive (activity);
				}
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/constructor[@name='ImagePicker.Builder' and count(parameter)=1 and parameter[1][@type='android.support.v4.app.Fragment']]"
			[Register (".ctor", "(Landroid/support/v4/app/Fragment;)V", "")]
			public unsafe Builder (global::Android.Support.V4.App.Fragment fragment)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The same early return as the Activity constructor, so an already bound peer is
				// left unchanged.
				if (Handle != IntPtr.Zero)
					return;

				// Follows the same creation sequence as the Activity constructor, with a Fragment
				// descriptor so the Java Fragment overload is chosen.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Stores only the fragment's handle, or zero for null.
					__args [0] = new JniArgumentValue ((fragment == null) ? IntPtr.Zero : ((global::Java.Lang.Object) fragment).Handle);
					// The signature string selects the Java constructor taking a support Fragment.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/support/v4/app/Fragment;)V", GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					// Must repeat the exact signature used by StartCreateInstance.
					_members.InstanceMethods.FinishCreateInstance ("(Landroid/support/v4/app/Fragment;)V", this, __args);
				} finally {
					// Keeps the fragment wrapper reachable until construction finishes.
					global::System.GC.KeepAlive (fragment);
				}
			}

			/// <summary>
			/// The cached delegate for Java-to-managed calls of setBackgroundColor. It stays null
			/// until the handler getter first runs, and is then reused.
			/// </summary>
			static Delegate cb_setBackgroundColor_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Named in the Register attribute of SetBackgroundColor, so the runtime calls it when
			/// it registers a managed subclass that overrides the method.
			/// JNINativeWrapper.CreateDelegate wraps the n_ method so that managed exceptions are
			/// handled at the JNI boundary.
			/// </summary>
			static Delegate GetSetBackgroundColor_Ljava_lang_String_Handler ()
			{
				if (cb_setBackgroundColor_Ljava_lang_String_ == null)
					cb_setBackgroundColor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetBackgroundColor_Ljava_lang_String_);
				return cb_setBackgroundColor_Ljava_lang_String_;
			}

			/// <summary>
			/// The entry point from Java. It wraps native__this as its Builder peer without taking
			/// the reference, converts the Java string, and calls the virtual SetBackgroundColor so
			/// a managed override runs. It then returns a new local reference to the result for
			/// Java to own.
			/// </summary>
			static IntPtr n_SetBackgroundColor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_backgroundColor)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// DoNotTransfer is used because the argument reference belongs to the calling JNI
				// frame. A Java null arrives as a null string.
				string backgroundColor = JNIEnv.GetString (native_backgroundColor, JniHandleOwnership.DoNotTransfer);
				// ToLocalJniHandle gives Java its own reference to the returned Builder. A null
				// result becomes Java null.
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetBackgroundColor (backgroundColor));
				return __ret;
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setBackgroundColor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setBackgroundColor", "(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetBackgroundColor_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetBackgroundColor (string backgroundColor)
			{
				// Creates a Java string from the argument. A null argument is passed as a zero
				// handle, which Java sees as null.
				IntPtr native_backgroundColor = JNIEnv.NewString (backgroundColor);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_backgroundColor);
					// InvokeVirtualObjectMethod dispatches virtually only when this object's
					// runtime type is the declaring type. For a managed subclass it calls the Java
					// implementation non-virtually, so an override that calls base does not loop
					// back through n_SetBackgroundColor.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setBackgroundColor.(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args);
					// The returned local reference is wrapped as a Builder and released by
					// GetObject. If Java returns null, the result is null and a further chained
					// call on it throws.
					return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Deletes the Java string after the call, whether it returned or threw.
					JNIEnv.DeleteLocalRef (native_backgroundColor);
				}
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for setCameraOnly. It is filled on first use by
			/// GetSetCameraOnly_ZHandler.
			/// </summary>
			static Delegate cb_setCameraOnly_Z;
#pragma warning disable 0169
			/// <summary>
			/// Builds the delegate only when the cache is empty. It is cast to Func&lt;IntPtr,
			/// IntPtr, bool, IntPtr&gt; to match the JNI shape: env, this, a boolean, and a
			/// returned object.
			/// </summary>
			static Delegate GetSetCameraOnly_ZHandler ()
			{
				if (cb_setCameraOnly_Z == null)
					cb_setCameraOnly_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_SetCameraOnly_Z);
				return cb_setCameraOnly_Z;
			}

			/// <summary>
			/// Boolean arguments arrive as a plain bool and need no conversion or cleanup, unlike
			/// the string setters.
			/// </summary>
			static IntPtr n_SetCameraOnly_Z (IntPtr jnienv, IntPtr native__this, bool isCameraOnly)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Calls the possibly overridden SetCameraOnly and hands Java a new local reference
				// to its result.
				return JNIEnv.ToLocalJniHandle (__this.SetCameraOnly (isCameraOnly));
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setCameraOnly' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setCameraOnly", "(Z)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetCameraOnly_ZHandler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetCameraOnly (bool isCameraOnly)
			{
				// No local reference is created for a bool, so unlike the string setters there is
				// no try/finally.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The descriptor (Z) is JNI's code for boolean. The value is passed by value.
				__args [0] = new JniArgumentValue (isCameraOnly);
				// The Builder returned by Java is wrapped in one expression. A null return yields
				// null.
				return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setCameraOnly.(Z)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for setDoneTitle, created once on demand.
			/// </summary>
			static Delegate cb_setDoneTitle_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on SetDoneTitle. It returns the cached delegate,
			/// creating it only on the first call.
			/// </summary>
			static Delegate GetSetDoneTitle_Ljava_lang_String_Handler ()
			{
				if (cb_setDoneTitle_Ljava_lang_String_ == null)
					cb_setDoneTitle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetDoneTitle_Ljava_lang_String_);
				return cb_setDoneTitle_Ljava_lang_String_;
			}

			/// <summary>
			/// Mirrors n_SetBackgroundColor: it wraps this without taking ownership, reads the Java
			/// string, and calls the virtual SetDoneTitle.
			/// </summary>
			static IntPtr n_SetDoneTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_doneTitle)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// A Java null title arrives as null, and an empty Java string arrives as an empty
				// string.
				string doneTitle = JNIEnv.GetString (native_doneTitle, JniHandleOwnership.DoNotTransfer);
				// The result reference handed back to Java is new and owned by the Java caller.
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetDoneTitle (doneTitle));
				return __ret;
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setDoneTitle' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setDoneTitle", "(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetDoneTitle_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetDoneTitle (string doneTitle)
			{
				// The Java string created here exists only for the duration of this call.
				IntPtr native_doneTitle = JNIEnv.NewString (doneTitle);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_doneTitle);
					// The lookup key pairs setDoneTitle with its descriptor, one String argument
					// returning a Builder.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setDoneTitle.(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Frees the title string's local reference even if the Java call failed.
					JNIEnv.DeleteLocalRef (native_doneTitle);
				}
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for setFolderMode.
			/// </summary>
			static Delegate cb_setFolderMode_Z;
#pragma warning disable 0169
			/// <summary>
			/// Lazily creates and caches the delegate the runtime registers for overrides of
			/// SetFolderMode.
			/// </summary>
			static Delegate GetSetFolderMode_ZHandler ()
			{
				if (cb_setFolderMode_Z == null)
					cb_setFolderMode_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_SetFolderMode_Z);
				return cb_setFolderMode_Z;
			}

			/// <summary>
			/// Java calls this when a managed subclass overrides setFolderMode. The bool is
			/// forwarded unchanged.
			/// </summary>
			static IntPtr n_SetFolderMode_Z (IntPtr jnienv, IntPtr native__this, bool isFolderMode)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The override's Builder result is turned into a local reference that Java owns.
				return JNIEnv.ToLocalJniHandle (__this.SetFolderMode (isFolderMode));
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setFolderMode' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setFolderMode", "(Z)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetFolderMode_ZHandler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetFolderMode (bool isFolderMode)
			{
				// A single boolean argument. Nothing needs freeing afterwards.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// true and false map directly to JNI boolean values.
				__args [0] = new JniArgumentValue (isFolderMode);
				// Invokes Java setFolderMode(Z) and wraps the returned Builder, or null.
				return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setFolderMode.(Z)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for setFolderTitle.
			/// </summary>
			static Delegate cb_setFolderTitle_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Creates the delegate on first request and returns the same instance after that.
			/// </summary>
			static Delegate GetSetFolderTitle_Ljava_lang_String_Handler ()
			{
				if (cb_setFolderTitle_Ljava_lang_String_ == null)
					cb_setFolderTitle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetFolderTitle_Ljava_lang_String_);
				return cb_setFolderTitle_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the Java string argument, then calls the virtual SetFolderTitle on the peer
			/// for native__this.
			/// </summary>
			static IntPtr n_SetFolderTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_folderTitle)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// DoNotTransfer leaves the argument reference with the JNI frame that owns it.
				string folderTitle = JNIEnv.GetString (native_folderTitle, JniHandleOwnership.DoNotTransfer);
				// Wraps the managed result as a fresh local reference for Java.
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetFolderTitle (folderTitle));
				return __ret;
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setFolderTitle' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setFolderTitle", "(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetFolderTitle_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetFolderTitle (string folderTitle)
			{
				// A null folder title becomes a zero handle and reaches Java as null.
				IntPtr native_folderTitle = JNIEnv.NewString (folderTitle);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_folderTitle);
					// Virtual dispatch applies only when this is not a managed subclass, which
					// avoids recursion through n_SetFolderTitle.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setFolderTitle.(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Cleanup runs on both the success and exception paths.
					JNIEnv.DeleteLocalRef (native_folderTitle);
				}
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for setImageTitle.
			/// </summary>
			static Delegate cb_setImageTitle_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Returns the delegate that routes Java calls of setImageTitle into managed overrides.
			/// </summary>
			static Delegate GetSetImageTitle_Ljava_lang_String_Handler ()
			{
				if (cb_setImageTitle_Ljava_lang_String_ == null)
					cb_setImageTitle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetImageTitle_Ljava_lang_String_);
				return cb_setImageTitle_Ljava_lang_String_;
			}

			/// <summary>
			/// Same shape as the other string callbacks, with imageTitle as the converted argument.
			/// </summary>
			static IntPtr n_SetImageTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_imageTitle)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The managed string is read from the Java string without taking ownership of its
				// reference.
				string imageTitle = JNIEnv.GetString (native_imageTitle, JniHandleOwnership.DoNotTransfer);
				// Calls the virtual SetImageTitle and returns a new local reference to its result.
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetImageTitle (imageTitle));
				return __ret;
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setImageTitle' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setImageTitle", "(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetImageTitle_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetImageTitle (string imageTitle)
			{
				// Creates the Java string that is passed as the only argument.
				IntPtr native_imageTitle = JNIEnv.NewString (imageTitle);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_imageTitle);
					// Resolves setImageTitle by name and JNI descriptor on Builder's member table.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setImageTitle.(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Releases the string reference regardless of outcome.
					JNIEnv.DeleteLocalRef (native_imageTitle);
				}
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for setMaxSize.
			/// </summary>
			static Delegate cb_setMaxSize_I;
#pragma warning disable 0169
			/// <summary>
			/// The cast to Func&lt;IntPtr, IntPtr, int, IntPtr&gt; matches the JNI int parameter.
			/// </summary>
			static Delegate GetSetMaxSize_IHandler ()
			{
				if (cb_setMaxSize_I == null)
					cb_setMaxSize_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_SetMaxSize_I);
				return cb_setMaxSize_I;
			}

			/// <summary>
			/// The int arrives directly from Java. For example, a Java call setMaxSize(5) reaches
			/// SetMaxSize with maxSize equal to 5.
			/// </summary>
			static IntPtr n_SetMaxSize_I (IntPtr jnienv, IntPtr native__this, int maxSize)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Calls the managed override and returns a new local reference to its result.
				return JNIEnv.ToLocalJniHandle (__this.SetMaxSize (maxSize));
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setMaxSize' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setMaxSize", "(I)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetMaxSize_IHandler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetMaxSize (int maxSize)
			{
				// An int needs no reference, so there is no cleanup block.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// For SetMaxSize(5), the argument slot holds the int 5. There is no range check on
				// this side, so zero or negative values reach Java as given.
				__args [0] = new JniArgumentValue (maxSize);
				return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setMaxSize.(I)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for setMultipleMode.
			/// </summary>
			static Delegate cb_setMultipleMode_Z;
#pragma warning disable 0169
			/// <summary>
			/// Creates the delegate on first use so that managed overrides of SetMultipleMode can
			/// be registered.
			/// </summary>
			static Delegate GetSetMultipleMode_ZHandler ()
			{
				if (cb_setMultipleMode_Z == null)
					cb_setMultipleMode_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_SetMultipleMode_Z);
				return cb_setMultipleMode_Z;
			}

			/// <summary>
			/// Forwards the Java boolean to the virtual SetMultipleMode on the wrapped peer.
			/// </summary>
			static IntPtr n_SetMultipleMode_Z (IntPtr jnienv, IntPtr native__this, bool isMultipleMode)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The returned Builder becomes a local reference that the Java caller owns.
				return JNIEnv.ToLocalJniHandle (__this.SetMultipleMode (isMultipleMode));
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setMultipleMode' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setMultipleMode", "(Z)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetMultipleMode_ZHandler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetMultipleMode (bool isMultipleMode)
			{
				// A single boolean argument is placed on the stack.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (isMultipleMode);
				// Invokes Java setMultipleMode(Z) and wraps the result, which is null if Java
				// returns null.
				return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setMultipleMode.(Z)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for setProgressBarColor.
			/// </summary>
			static Delegate cb_setProgressBarColor_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Returns the cached delegate, building it from
			/// n_SetProgressBarColor_Ljava_lang_String_ the first time.
			/// </summary>
			static Delegate GetSetProgressBarColor_Ljava_lang_String_Handler ()
			{
				if (cb_setProgressBarColor_Ljava_lang_String_ == null)
					cb_setProgressBarColor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetProgressBarColor_Ljava_lang_String_);
				return cb_setProgressBarColor_Ljava_lang_String_;
			}

			/// <summary>
			/// Java-to-managed path for setProgressBarColor. The string is converted, the override
			/// is called, and its result is returned as a new local reference.
			/// </summary>
			static IntPtr n_SetProgressBarColor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_progressBarColor)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The string is passed through as text. No parsing or validation of its content
				// happens on this side.
				string progressBarColor = JNIEnv.GetString (native_progressBarColor, JniHandleOwnership.DoNotTransfer);
				// Converts the managed Builder returned by the override for Java.
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetProgressBarColor (progressBarColor));
				return __ret;
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setProgressBarColor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setProgressBarColor", "(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetProgressBarColor_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetProgressBarColor (string progressBarColor)
			{
				// A null color string is passed to Java as null.
				IntPtr native_progressBarColor = JNIEnv.NewString (progressBarColor);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_progressBarColor);
					// Calls setProgressBarColor with a String descriptor. Java receives the text
					// exactly as given.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setProgressBarColor.(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Releases the local string reference after the call.
					JNIEnv.DeleteLocalRef (native_progressBarColor);
				}
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for setSavePath.
			/// </summary>
			static Delegate cb_setSavePath_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// The handler getter named by SetSavePath's Register attribute.
			/// </summary>
			static Delegate GetSetSavePath_Ljava_lang_String_Handler ()
			{
				if (cb_setSavePath_Ljava_lang_String_ == null)
					cb_setSavePath_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetSavePath_Ljava_lang_String_);
				return cb_setSavePath_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the Java path string and calls the virtual SetSavePath on the peer.
			/// </summary>
			static IntPtr n_SetSavePath_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_path)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The path text is passed through as-is. This side neither normalizes nor checks
				// it.
				string path = JNIEnv.GetString (native_path, JniHandleOwnership.DoNotTransfer);
				// Returns a new local reference to the override's result.
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetSavePath (path));
				return __ret;
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setSavePath' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setSavePath", "(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetSavePath_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetSavePath (string path)
			{
				// Creates the Java string for path. A null path becomes Java null.
				IntPtr native_path = JNIEnv.NewString (path);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_path);
					// Invokes setSavePath(String) and expects a Builder back.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setSavePath.(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// The local reference is released whether or not the call succeeded.
					JNIEnv.DeleteLocalRef (native_path);
				}
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for setSelectedImages.
			/// </summary>
			static Delegate cb_setSelectedImages_Ljava_util_ArrayList_;
#pragma warning disable 0169
			/// <summary>
			/// Creates the delegate on demand. Its shape passes the list as a raw handle.
			/// </summary>
			static Delegate GetSetSelectedImages_Ljava_util_ArrayList_Handler ()
			{
				if (cb_setSelectedImages_Ljava_util_ArrayList_ == null)
					cb_setSelectedImages_Ljava_util_ArrayList_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetSelectedImages_Ljava_util_ArrayList_);
				return cb_setSelectedImages_Ljava_util_ArrayList_;
			}

			/// <summary>
			/// Wraps the incoming Java ArrayList as an IList of Image and calls the virtual
			/// SetSelectedImages.
			/// </summary>
			static IntPtr n_SetSelectedImages_Ljava_util_ArrayList_ (IntPtr jnienv, IntPtr native__this, IntPtr native_selectedImages)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// JavaList.FromJniHandle wraps the Java list without owning the reference. A Java
				// null list gives null.
				global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> selectedImages = global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.FromJniHandle (native_selectedImages, JniHandleOwnership.DoNotTransfer);
				// Returns the override's Builder to Java as a new local reference.
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetSelectedImages (selectedImages));
				return __ret;
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setSelectedImages' and count(parameter)=1 and parameter[1][@type='java.util.ArrayList&lt;com.lanlaro.imagepicker.model.Image&gt;']]"
			[Register ("setSelectedImages", "(Ljava/util/ArrayList;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetSelectedImages_Ljava_util_ArrayList_Handler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetSelectedImages (global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> selectedImages)
			{
				// ToLocalJniHandle turns the managed list into a local handle to a
				// java.util.ArrayList, or zero for null. The Java descriptor requires an
				// ArrayList, not just a List.
				IntPtr native_selectedImages = global::Android.Runtime.JavaList<global::Com.Lanlaro.Imagepicker.Model.Image>.ToLocalJniHandle (selectedImages);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_selectedImages);
					// The descriptor names java.util.ArrayList, matching the handle created above.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setSelectedImages.(Ljava/util/ArrayList;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Deletes the list's local reference after the call, on both the success and
					// failure paths.
					JNIEnv.DeleteLocalRef (native_selectedImages);
					// Keeps selectedImages reachable until here, because only a handle derived
					// from it went into the argument array.
					global::System.GC.KeepAlive (selectedImages);
				}
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for setShowCamera.
			/// </summary>
			static Delegate cb_setShowCamera_Z;
#pragma warning disable 0169
			/// <summary>
			/// Lazily builds the delegate used to route Java setShowCamera calls to managed
			/// overrides.
			/// </summary>
			static Delegate GetSetShowCamera_ZHandler ()
			{
				if (cb_setShowCamera_Z == null)
					cb_setShowCamera_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_SetShowCamera_Z);
				return cb_setShowCamera_Z;
			}

			/// <summary>
			/// Forwards the Java boolean to the virtual SetShowCamera.
			/// </summary>
			static IntPtr n_SetShowCamera_Z (IntPtr jnienv, IntPtr native__this, bool isShowCamera)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Returns a new local reference to the override's result.
				return JNIEnv.ToLocalJniHandle (__this.SetShowCamera (isShowCamera));
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setShowCamera' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setShowCamera", "(Z)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetShowCamera_ZHandler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetShowCamera (bool isShowCamera)
			{
				// One boolean argument. Nothing needs freeing afterwards.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (isShowCamera);
				// Calls Java setShowCamera(Z) and wraps the returned Builder.
				return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (_members.InstanceMethods.InvokeVirtualObjectMethod ("setShowCamera.(Z)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for setStatusBarColor.
			/// </summary>
			static Delegate cb_setStatusBarColor_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Returns the delegate, creating it only when the cache is still null.
			/// </summary>
			static Delegate GetSetStatusBarColor_Ljava_lang_String_Handler ()
			{
				if (cb_setStatusBarColor_Ljava_lang_String_ == null)
					cb_setStatusBarColor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetStatusBarColor_Ljava_lang_String_);
				return cb_setStatusBarColor_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the Java string and calls SetStatusBarColor, so a managed override sees the
			/// Java caller's value.
			/// </summary>
			static IntPtr n_SetStatusBarColor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_statusBarColor)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The argument reference stays owned by the JNI caller.
				string statusBarColor = JNIEnv.GetString (native_statusBarColor, JniHandleOwnership.DoNotTransfer);
				// Java receives its own reference to the result.
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetStatusBarColor (statusBarColor));
				return __ret;
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setStatusBarColor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setStatusBarColor", "(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetStatusBarColor_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetStatusBarColor (string statusBarColor)
			{
				// A new Java string, freed in the finally below.
				IntPtr native_statusBarColor = JNIEnv.NewString (statusBarColor);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_statusBarColor);
					// Invokes setStatusBarColor(String) on the Java Builder.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setStatusBarColor.(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Releases the Java string on every path out of the call.
					JNIEnv.DeleteLocalRef (native_statusBarColor);
				}
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for setToolbarColor.
			/// </summary>
			static Delegate cb_setToolbarColor_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Builds and caches the delegate for setToolbarColor overrides.
			/// </summary>
			static Delegate GetSetToolbarColor_Ljava_lang_String_Handler ()
			{
				if (cb_setToolbarColor_Ljava_lang_String_ == null)
					cb_setToolbarColor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetToolbarColor_Ljava_lang_String_);
				return cb_setToolbarColor_Ljava_lang_String_;
			}

			/// <summary>
			/// Java-to-managed bridge for setToolbarColor. It converts the string and calls the
			/// virtual method.
			/// </summary>
			static IntPtr n_SetToolbarColor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_toolbarColor)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// A null Java string becomes a null managed string.
				string toolbarColor = JNIEnv.GetString (native_toolbarColor, JniHandleOwnership.DoNotTransfer);
				// Wraps the managed result as a new local reference for Java.
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetToolbarColor (toolbarColor));
				return __ret;
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setToolbarColor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setToolbarColor", "(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetToolbarColor_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetToolbarColor (string toolbarColor)
			{
				// A null argument is sent to Java as null.
				IntPtr native_toolbarColor = JNIEnv.NewString (toolbarColor);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_toolbarColor);
					// Calls setToolbarColor with the String descriptor and expects a Builder.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setToolbarColor.(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Frees the local string reference.
					JNIEnv.DeleteLocalRef (native_toolbarColor);
				}
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for setToolbarIconColor.
			/// </summary>
			static Delegate cb_setToolbarIconColor_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Returns the cached delegate for setToolbarIconColor, creating it on first call.
			/// </summary>
			static Delegate GetSetToolbarIconColor_Ljava_lang_String_Handler ()
			{
				if (cb_setToolbarIconColor_Ljava_lang_String_ == null)
					cb_setToolbarIconColor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetToolbarIconColor_Ljava_lang_String_);
				return cb_setToolbarIconColor_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the Java argument and calls the virtual SetToolbarIconColor on the peer.
			/// </summary>
			static IntPtr n_SetToolbarIconColor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_toolbarIconColor)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Reads the string without taking its reference.
				string toolbarIconColor = JNIEnv.GetString (native_toolbarIconColor, JniHandleOwnership.DoNotTransfer);
				// Hands Java a new local reference to the override's result.
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetToolbarIconColor (toolbarIconColor));
				return __ret;
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setToolbarIconColor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setToolbarIconColor", "(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetToolbarIconColor_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetToolbarIconColor (string toolbarIconColor)
			{
				// Creates a local Java string for the icon color argument.
				IntPtr native_toolbarIconColor = JNIEnv.NewString (toolbarIconColor);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_toolbarIconColor);
					// Invokes setToolbarIconColor(String) on the Java Builder.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setToolbarIconColor.(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Releases the string reference whether the call returned or threw.
					JNIEnv.DeleteLocalRef (native_toolbarIconColor);
				}
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for setToolbarTextColor.
			/// </summary>
			static Delegate cb_setToolbarTextColor_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Creates the delegate once for routing setToolbarTextColor to overrides.
			/// </summary>
			static Delegate GetSetToolbarTextColor_Ljava_lang_String_Handler ()
			{
				if (cb_setToolbarTextColor_Ljava_lang_String_ == null)
					cb_setToolbarTextColor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetToolbarTextColor_Ljava_lang_String_);
				return cb_setToolbarTextColor_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the Java string and calls the virtual SetToolbarTextColor.
			/// </summary>
			static IntPtr n_SetToolbarTextColor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_toolbarTextColor)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The argument reference is left with the calling JNI frame.
				string toolbarTextColor = JNIEnv.GetString (native_toolbarTextColor, JniHandleOwnership.DoNotTransfer);
				// Returns the override's Builder as a new local reference.
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetToolbarTextColor (toolbarTextColor));
				return __ret;
			}
#pragma warning restore 0169

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='setToolbarTextColor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setToolbarTextColor", "(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", "GetSetToolbarTextColor_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder SetToolbarTextColor (string toolbarTextColor)
			{
				// A null text color becomes Java null.
				IntPtr native_toolbarTextColor = JNIEnv.NewString (toolbarTextColor);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_toolbarTextColor);
					// Calls setToolbarTextColor(String) and expects a Builder.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setToolbarTextColor.(Ljava/lang/String;)Lcom/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Frees the local string reference on every path.
					JNIEnv.DeleteLocalRef (native_toolbarTextColor);
				}
			}
#pragma warning restore 0169

			/// <summary>
			/// The cached callback delegate for start, used when a managed subclass of Builder
			/// implements Start.
			/// </summary>
			static Delegate cb_start;
#pragma warning disable 0169
			/// <summary>
			/// The handler getter named by both Builder.Start and BuilderInvoker.Start. It is cast
			/// to Action because start takes no arguments and returns void.
			/// </summary>
			static Delegate GetStartHandler ()
			{
				if (cb_start == null)
					cb_start = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Start);
				return cb_start;
			}

			/// <summary>
			/// Java-to-managed entry for start. It wraps this and calls the abstract Start, so it
			/// reaches whichever managed subclass implements it. Start returns void, so no result
			/// reference is created.
			/// </summary>
			static void n_Start (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.UI.Imagepicker.ImagePicker.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Start ();
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='start' and count(parameter)=0]"
			[Register ("start", "()V", "GetStartHandler")]
			public abstract void Start ();

		}
		/// <summary>
		/// The concrete Builder that GetObject uses when a Java Builder has no managed subclass
		/// peer, as with objects returned by With and the setters. It implements Start by calling
		/// the Java method.
		/// </summary>
		[global::Android.Runtime.Register ("com/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder", DoNotGenerateAcw=true)]
		internal class BuilderInvoker : Builder {
			/// <summary>
			/// Only wraps existing Java objects, taking or leaving the reference as transfer says.
			/// </summary>
			public BuilderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

			/// <summary>
			/// Uses its own table for the Java Builder class, with BuilderInvoker recorded as the
			/// managed type.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Reports BuilderInvoker as the managed type. ThresholdClass is inherited from
			/// Builder.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// The same Java class name as Builder's table, so setter and start lookups resolve
			/// against the Java Builder.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanlaro/imagepicker/ui/imagepicker/ImagePicker$Builder", typeof (BuilderInvoker));

#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.ui.imagepicker']/class[@name='ImagePicker.Builder']/method[@name='start' and count(parameter)=0]"
			[global::Android.Runtime.Register ("start", "()V", "GetStartHandler")]
			public override unsafe void Start ()
			{
				// InvokeAbstractVoidMethod always dispatches virtually, so the Java object's own
				// start implementation runs. The null argument pointer means the method takes no
				// arguments.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("start.()V", this, null);
			}
#pragma warning restore 0169

		}
	}
}
