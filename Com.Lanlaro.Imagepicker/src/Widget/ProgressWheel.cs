/*
 * Exposes a Java progress-wheel view to managed Android code by forwarding every constructor,
 * property and method over JNI to the matching Java member, looked up by name and signature
 * through the shared _members table. Calls run in both directions: managed callers go through the
 * public members, while each static n_ method, reached through a lazily built delegate named in
 * its Register attribute, lets Java call into a managed override. The progress callback interface
 * gets a nested invoker class that wraps any Java implementation arriving in managed code. All
 * instances share the static _members field, its class handle and its method-ID cache.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

	namespace Com.Lanlaro.Imagepicker.Widget {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.lanlaro.imagepicker.widget']/class[@name='ProgressWheel']"
		[global::Android.Runtime.Register ("com/lanlaro/imagepicker/widget/ProgressWheel", DoNotGenerateAcw=true)]
		public class ProgressWheel : global::Android.Views.View {
			/// <summary>
			/// JNI class handle for the Java ProgressWheel, read from the shared _members table, so
			/// each instance reads the same handle; the new modifier hides the inherited member of
			/// the same name.
			/// </summary>
			internal new static IntPtr class_ref {
				get {
				    return Com.Lanlaro.Imagepicker.Widget.ProgressWheel._members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Hands the base view this type's member table, so lookups made by inherited code
			/// resolve against this Java class rather than android.view.View.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return Com.Lanlaro.Imagepicker.Widget.ProgressWheel._members; }
			}

			/// <summary>
			/// Supplies the same Java class handle as class_ref to the base object, which pairs it
			/// with ThresholdType below.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return Com.Lanlaro.Imagepicker.Widget.ProgressWheel._members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Managed type recorded in _members when it was built, here typeof(ProgressWheel).
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return Com.Lanlaro.Imagepicker.Widget.ProgressWheel._members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps a Java object that already exists, for example when GetObject in the n_
			/// methods below has to produce a managed wrapper for a handle; transfer tells the base
			/// class whether it now owns that reference.
			/// </summary>
			protected ProgressWheel (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanlaro.imagepicker.widget']/class[@name='ProgressWheel']/constructor[@name='ProgressWheel' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
			[Register (".ctor", "(Landroid/content/Context;)V", "")]
			public unsafe ProgressWheel (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A nonzero handle means a Java peer is already attached to this wrapper, so
				// building a second Java instance is skipped.
				if (Handle != IntPtr.Zero)
					return;

				// The finally block keeps context reachable until the JNI calls return, because
				// the argument slot holds only its handle and not a managed reference the
				// collector can see.
				try {
					// One stack slot for the single constructor argument; the signature string
					// "(Landroid/content/Context;)V" picks the Java constructor taking one Context
					// and returning void.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (context);
					// Passing this.GetType() lets the runtime construct the Java type that matches
					// a managed subclass, not only the bound Java class.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", this.GetType (), __args);
					// The handle must be adopted before FinishCreateInstance runs, since that call
					// receives this and works through its handle; TransferLocalRef hands the
					// returned local reference to the wrapper.
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
				} finally {
					global::System.GC.KeepAlive (context);
				}
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lanlaro.imagepicker.widget']/class[@name='ProgressWheel']/constructor[@name='ProgressWheel' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
			[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
			public unsafe ProgressWheel (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Same early exit as the one-argument constructor: an existing Java peer is kept
				// and no new instance is made.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Two stack slots, in the order of the Java signature: slot 0 takes the
					// Context and slot 1 the AttributeSet.
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (context);
					__args [1] = new JniArgumentValue (attrs);
					var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this.GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
				} finally {
					// Both arguments stay reachable until construction ends, for the same reason
					// as in the one-argument constructor.
					global::System.GC.KeepAlive (context);
					global::System.GC.KeepAlive (attrs);
				}
			}

			/// <summary>
			/// Cached delegate for Java calls to getBarColor that must reach a managed override; it
			/// stays null until the handler below first runs.
			/// </summary>
			static Delegate cb_getBarColor;
#pragma warning disable 0169
			static Delegate GetGetBarColorHandler ()
			{
				// Built once and reused; the delegate type takes the JNI environment and the
				// object pointer and returns an int, matching n_GetBarColor.
				if (cb_getBarColor == null)
					cb_getBarColor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBarColor);
				return cb_getBarColor;
			}

			/// <summary>
			/// Entry point from Java: looks up the managed wrapper for native__this without taking
			/// ownership of that reference, then reads the virtual BarColor, so a managed override
			/// answers and the base getter calls back into Java.
			/// </summary>
			static int n_GetBarColor (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.BarColor;
			}
#pragma warning restore 0169

			static Delegate cb_setBarColor_I;
#pragma warning disable 0169
			static Delegate GetSetBarColor_IHandler ()
			{
				if (cb_setBarColor_I == null)
					cb_setBarColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetBarColor_I);
				return cb_setBarColor_I;
			}

			static void n_SetBarColor_I (IntPtr jnienv, IntPtr native__this, int barColor)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.BarColor = barColor;
			}
#pragma warning restore 0169

			/// <summary>
			/// Maps to Java getBarColor and setBarColor and carries the color as a raw Java int;
			/// both accessors dispatch virtually, so a Java subclass override is honored.
			/// </summary>
			public virtual unsafe int BarColor {
				[Register ("getBarColor", "()I", "GetGetBarColorHandler")]
				get {
					// The key "getBarColor.()I" joins method name and JNI signature with a dot: no
					// parameters, int result. _members caches the method ID under that key.
					return _members.InstanceMethods.InvokeVirtualInt32Method ("getBarColor.()I", this, null);
				}
				[Register ("setBarColor", "(I)V", "GetSetBarColor_IHandler")]
				set {
					// The setter packs value into one JNI argument and calls setBarColor with
					// signature "(I)V", one int and no result.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setBarColor.(I)V", this, __args);
				}
			}

			/// <summary>
			/// Delegate cache for Java's getBarWidth; it follows the same lazy pattern as
			/// cb_getBarColor.
			/// </summary>
			static Delegate cb_getBarWidth;
#pragma warning disable 0169
			static Delegate GetGetBarWidthHandler ()
			{
				if (cb_getBarWidth == null)
					cb_getBarWidth = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBarWidth);
				return cb_getBarWidth;
			}

			/// <summary>
			/// Resolves the wrapper without taking ownership and returns the virtual BarWidth, so a
			/// managed override wins over the Java getter.
			/// </summary>
			static int n_GetBarWidth (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.BarWidth;
			}
#pragma warning restore 0169

			static Delegate cb_setBarWidth_I;
#pragma warning disable 0169
			static Delegate GetSetBarWidth_IHandler ()
			{
				if (cb_setBarWidth_I == null)
					cb_setBarWidth_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetBarWidth_I);
				return cb_setBarWidth_I;
			}

			/// <summary>
			/// Routes Java's setBarWidth(int) into the virtual managed setter, passing the int
			/// through unchanged.
			/// </summary>
			static void n_SetBarWidth_I (IntPtr jnienv, IntPtr native__this, int barWidth)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.BarWidth = barWidth;
			}
#pragma warning restore 0169

			/// <summary>
			/// Bar width as a Java int; the getter and setter forward to getBarWidth and
			/// setBarWidth, and no range check is made here.
			/// </summary>
			public virtual unsafe int BarWidth {
				[Register ("getBarWidth", "()I", "GetGetBarWidthHandler")]
				get {
					return _members.InstanceMethods.InvokeVirtualInt32Method ("getBarWidth.()I", this, null);
				}
				[Register ("setBarWidth", "(I)V", "GetSetBarWidth_IHandler")]
				set {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setBarWidth.(I)V", this, __args);
				}
			}

			/// <summary>
			/// Delegate cache for Java's getCircleRadius; it stays null until
			/// GetGetCircleRadiusHandler first runs.
			/// </summary>
			static Delegate cb_getCircleRadius;
#pragma warning disable 0169
			static Delegate GetGetCircleRadiusHandler ()
			{
				if (cb_getCircleRadius == null)
					cb_getCircleRadius = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetCircleRadius);
				return cb_getCircleRadius;
			}

			/// <summary>
			/// Java-to-managed bridge for getCircleRadius; it returns whatever the virtual managed
			/// property yields.
			/// </summary>
			static int n_GetCircleRadius (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.CircleRadius;
			}
#pragma warning restore 0169

			static Delegate cb_setCircleRadius_I;
#pragma warning disable 0169
			static Delegate GetSetCircleRadius_IHandler ()
			{
				if (cb_setCircleRadius_I == null)
					cb_setCircleRadius_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetCircleRadius_I);
				return cb_setCircleRadius_I;
			}

			/// <summary>
			/// Java-to-managed bridge for setCircleRadius; it forwards the int argument to the
			/// virtual managed setter.
			/// </summary>
			static void n_SetCircleRadius_I (IntPtr jnienv, IntPtr native__this, int circleRadius)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.CircleRadius = circleRadius;
			}
#pragma warning restore 0169

			/// <summary>
			/// Circle radius as a Java int; it forwards to getCircleRadius and setCircleRadius with
			/// no conversion on either side.
			/// </summary>
			public virtual unsafe int CircleRadius {
				[Register ("getCircleRadius", "()I", "GetGetCircleRadiusHandler")]
				get {
					return _members.InstanceMethods.InvokeVirtualInt32Method ("getCircleRadius.()I", this, null);
				}
				[Register ("setCircleRadius", "(I)V", "GetSetCircleRadius_IHandler")]
				set {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setCircleRadius.(I)V", this, __args);
				}
			}

			/// <summary>
			/// Delegate cache for isSpinning; this property is read-only, so unlike the others
			/// there is no setter delegate.
			/// </summary>
			static Delegate cb_isSpinning;
#pragma warning disable 0169
			static Delegate GetIsSpinningHandler ()
			{
				if (cb_isSpinning == null)
					cb_isSpinning = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsSpinning);
				return cb_isSpinning;
			}

			/// <summary>
			/// Returns the virtual IsSpinning, letting a managed subclass answer Java's isSpinning
			/// call.
			/// </summary>
			static bool n_IsSpinning (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.IsSpinning;
			}
#pragma warning restore 0169

			/// <summary>
			/// Read-only flag from Java isSpinning with signature "()Z"; a Java boolean comes back
			/// as a managed bool.
			/// </summary>
			public virtual unsafe bool IsSpinning {
				[Register ("isSpinning", "()Z", "GetIsSpinningHandler")]
				get {
					return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isSpinning.()Z", this, null);
				}
			}

			/// <summary>
			/// Delegate cache for getProgress; its delegate type returns a float, matching the "F"
			/// in the JNI signature.
			/// </summary>
			static Delegate cb_getProgress;
#pragma warning disable 0169
			static Delegate GetGetProgressHandler ()
			{
				if (cb_getProgress == null)
					cb_getProgress = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetProgress);
				return cb_getProgress;
			}

			static float n_GetProgress (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.Progress;
			}
#pragma warning restore 0169

			static Delegate cb_setProgress_F;
#pragma warning disable 0169
			static Delegate GetSetProgress_FHandler ()
			{
				if (cb_setProgress_F == null)
					cb_setProgress_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetProgress_F);
				return cb_setProgress_F;
			}

			/// <summary>
			/// Java-to-managed bridge for setProgress; it passes the float to the virtual managed
			/// setter.
			/// </summary>
			static void n_SetProgress_F (IntPtr jnienv, IntPtr native__this, float progress)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Progress = progress;
			}
#pragma warning restore 0169

			/// <summary>
			/// Progress as a Java float; InvokeVirtualSingleMethod is used because a JNI float maps
			/// to System.Single.
			/// </summary>
			public virtual unsafe float Progress {
				[Register ("getProgress", "()F", "GetGetProgressHandler")]
				get {
					return _members.InstanceMethods.InvokeVirtualSingleMethod ("getProgress.()F", this, null);
				}
				[Register ("setProgress", "(F)V", "GetSetProgress_FHandler")]
				set {
					// The value goes to setProgress with signature "(F)V". That is a different
					// Java method from setInstantProgress further down, even though both take one
					// float.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setProgress.(F)V", this, __args);
				}
			}

			/// <summary>
			/// Delegate cache for getRimColor; it is lazily created like the bar color delegate.
			/// </summary>
			static Delegate cb_getRimColor;
#pragma warning disable 0169
			static Delegate GetGetRimColorHandler ()
			{
				if (cb_getRimColor == null)
					cb_getRimColor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetRimColor);
				return cb_getRimColor;
			}

			/// <summary>
			/// Java-to-managed bridge for getRimColor; it returns the virtual managed property's
			/// value.
			/// </summary>
			static int n_GetRimColor (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.RimColor;
			}
#pragma warning restore 0169

			static Delegate cb_setRimColor_I;
#pragma warning disable 0169
			static Delegate GetSetRimColor_IHandler ()
			{
				if (cb_setRimColor_I == null)
					cb_setRimColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetRimColor_I);
				return cb_setRimColor_I;
			}

			/// <summary>
			/// Java-to-managed bridge for setRimColor; it forwards the int to the virtual managed
			/// setter.
			/// </summary>
			static void n_SetRimColor_I (IntPtr jnienv, IntPtr native__this, int rimColor)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.RimColor = rimColor;
			}
#pragma warning restore 0169

			/// <summary>
			/// Rim color as a raw Java int; it forwards to getRimColor and setRimColor.
			/// </summary>
			public virtual unsafe int RimColor {
				[Register ("getRimColor", "()I", "GetGetRimColorHandler")]
				get {
					return _members.InstanceMethods.InvokeVirtualInt32Method ("getRimColor.()I", this, null);
				}
				[Register ("setRimColor", "(I)V", "GetSetRimColor_IHandler")]
				set {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setRimColor.(I)V", this, __args);
				}
			}

			/// <summary>
			/// Delegate cache for getRimWidth; it stays null until its handler is first requested.
			/// </summary>
			static Delegate cb_getRimWidth;
#pragma warning disable 0169
			static Delegate GetGetRimWidthHandler ()
			{
				if (cb_getRimWidth == null)
					cb_getRimWidth = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetRimWidth);
				return cb_getRimWidth;
			}

			static int n_GetRimWidth (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.RimWidth;
			}
#pragma warning restore 0169

			static Delegate cb_setRimWidth_I;
#pragma warning disable 0169
			static Delegate GetSetRimWidth_IHandler ()
			{
				if (cb_setRimWidth_I == null)
					cb_setRimWidth_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetRimWidth_I);
				return cb_setRimWidth_I;
			}

			/// <summary>
			/// Java-to-managed bridge for setRimWidth; the int argument is passed through
			/// unchanged.
			/// </summary>
			static void n_SetRimWidth_I (IntPtr jnienv, IntPtr native__this, int rimWidth)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.RimWidth = rimWidth;
			}
#pragma warning restore 0169

			/// <summary>
			/// Rim width as a Java int; it forwards to getRimWidth and setRimWidth.
			/// </summary>
			public virtual unsafe int RimWidth {
				[Register ("getRimWidth", "()I", "GetGetRimWidthHandler")]
				get {
					return _members.InstanceMethods.InvokeVirtualInt32Method ("getRimWidth.()I", this, null);
				}
				[Register ("setRimWidth", "(I)V", "GetSetRimWidth_IHandler")]
				set {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setRimWidth.(I)V", this, __args);
				}
			}

			/// <summary>
			/// Delegate cache for getSpinSpeed; its delegate type returns a float.
			/// </summary>
			static Delegate cb_getSpinSpeed;
#pragma warning disable 0169
			static Delegate GetGetSpinSpeedHandler ()
			{
				if (cb_getSpinSpeed == null)
					cb_getSpinSpeed = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetSpinSpeed);
				return cb_getSpinSpeed;
			}

			static float n_GetSpinSpeed (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.SpinSpeed;
			}
#pragma warning restore 0169

			static Delegate cb_setSpinSpeed_F;
#pragma warning disable 0169
			static Delegate GetSetSpinSpeed_FHandler ()
			{
				if (cb_setSpinSpeed_F == null)
					cb_setSpinSpeed_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetSpinSpeed_F);
				return cb_setSpinSpeed_F;
			}

			/// <summary>
			/// Java-to-managed bridge for setSpinSpeed; it passes the float to the virtual managed
			/// setter.
			/// </summary>
			static void n_SetSpinSpeed_F (IntPtr jnienv, IntPtr native__this, float spinSpeed)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.SpinSpeed = spinSpeed;
			}
#pragma warning restore 0169

			/// <summary>
			/// Spin speed as a Java float; it forwards to getSpinSpeed and setSpinSpeed without any
			/// conversion or check.
			/// </summary>
			public virtual unsafe float SpinSpeed {
				[Register ("getSpinSpeed", "()F", "GetGetSpinSpeedHandler")]
				get {
					return _members.InstanceMethods.InvokeVirtualSingleMethod ("getSpinSpeed.()F", this, null);
				}
				[Register ("setSpinSpeed", "(F)V", "GetSetSpinSpeed_FHandler")]
				set {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setSpinSpeed.(F)V", this, __args);
				}
			}

			/// <summary>
			/// Delegate cache for onRestoreInstanceState; its delegate type takes one object
			/// reference after the environment and object pointers.
			/// </summary>
			static Delegate cb_onRestoreInstanceState_Landroid_os_Parcelable_;
#pragma warning disable 0169
			static Delegate GetOnRestoreInstanceState_Landroid_os_Parcelable_Handler ()
			{
				if (cb_onRestoreInstanceState_Landroid_os_Parcelable_ == null)
					cb_onRestoreInstanceState_Landroid_os_Parcelable_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnRestoreInstanceState_Landroid_os_Parcelable_);
				return cb_onRestoreInstanceState_Landroid_os_Parcelable_;
			}

			/// <summary>
			/// Resolves both the view and the state argument to managed wrappers without owning
			/// either reference, then calls the virtual managed method so an override can take
			/// part.
			/// </summary>
			static void n_OnRestoreInstanceState_Landroid_os_Parcelable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_state)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Unlike the line above, this GetObject call takes no JNI environment pointer; the
				// state wrapper is resolved from the handle alone.
				global::Android.OS.IParcelable state = global::Java.Lang.Object.GetObject<global::Android.OS.IParcelable> (native_state, JniHandleOwnership.DoNotTransfer);
				__this.OnRestoreInstanceState (state);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.widget']/class[@name='ProgressWheel']/method[@name='onRestoreInstanceState' and count(parameter)=1 and parameter[1][@type='android.os.Parcelable']]"
			[Register ("onRestoreInstanceState", "(Landroid/os/Parcelable;)V", "GetOnRestoreInstanceState_Landroid_os_Parcelable_Handler")]
			public virtual unsafe void OnRestoreInstanceState (global::Android.OS.IParcelable state)
			{
				// The finally block keeps state alive until Java has received its handle.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (state);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("onRestoreInstanceState.(Landroid/os/Parcelable;)V", this, __args);
				} finally {
					global::System.GC.KeepAlive (state);
				}
			}

			/// <summary>
			/// Delegate cache for onSaveInstanceState; its delegate type returns an object
			/// reference.
			/// </summary>
			static Delegate cb_onSaveInstanceState;
#pragma warning disable 0169
			static Delegate GetOnSaveInstanceStateHandler ()
			{
				if (cb_onSaveInstanceState == null)
					cb_onSaveInstanceState = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_OnSaveInstanceState);
				return cb_onSaveInstanceState;
			}

			/// <summary>
			/// Bridge from Java into the managed OnSaveInstanceState; the managed result must come
			/// back to Java as a raw handle.
			/// </summary>
			static IntPtr n_OnSaveInstanceState (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// ToLocalJniHandle turns the returned managed object into a local JNI reference
				// that Java receives as the method's return value.
				return JNIEnv.ToLocalJniHandle (__this.OnSaveInstanceState ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.widget']/class[@name='ProgressWheel']/method[@name='onSaveInstanceState' and count(parameter)=0]"
			[Register ("onSaveInstanceState", "()Landroid/os/Parcelable;", "GetOnSaveInstanceStateHandler")]
			public virtual unsafe global::Android.OS.IParcelable OnSaveInstanceState ()
			{
				// The call returns a reference whose Handle is a local reference; TransferLocalRef
				// lets GetObject take it over, so the caller does not release it separately.
				return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelable> (_members.InstanceMethods.InvokeVirtualObjectMethod ("onSaveInstanceState.()Landroid/os/Parcelable;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Delegate cache for resetCount, a no-argument void method.
			/// </summary>
			static Delegate cb_resetCount;
#pragma warning disable 0169
			static Delegate GetResetCountHandler ()
			{
				if (cb_resetCount == null)
					cb_resetCount = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ResetCount);
				return cb_resetCount;
			}

			/// <summary>
			/// Java-to-managed bridge for resetCount; it calls the virtual managed method on the
			/// resolved wrapper.
			/// </summary>
			static void n_ResetCount (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.ResetCount ();
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.widget']/class[@name='ProgressWheel']/method[@name='resetCount' and count(parameter)=0]"
			[Register ("resetCount", "()V", "GetResetCountHandler")]
			public virtual unsafe void ResetCount ()
			{
				// No arguments, so null is passed in place of an argument array; signature "()V".
				_members.InstanceMethods.InvokeVirtualVoidMethod ("resetCount.()V", this, null);
			}

			/// <summary>
			/// Delegate cache for setCallback, which takes the nested ProgressCallback interface
			/// type.
			/// </summary>
			static Delegate cb_setCallback_Lcom_lanlaro_imagepicker_widget_ProgressWheel_ProgressCallback_;
#pragma warning disable 0169
			static Delegate GetSetCallback_Lcom_lanlaro_imagepicker_widget_ProgressWheel_ProgressCallback_Handler ()
			{
				if (cb_setCallback_Lcom_lanlaro_imagepicker_widget_ProgressWheel_ProgressCallback_ == null)
					cb_setCallback_Lcom_lanlaro_imagepicker_widget_ProgressWheel_ProgressCallback_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetCallback_Lcom_lanlaro_imagepicker_widget_ProgressWheel_ProgressCallback_);
				return cb_setCallback_Lcom_lanlaro_imagepicker_widget_ProgressWheel_ProgressCallback_;
			}

			/// <summary>
			/// Resolves the view and the callback to managed objects, the callback through its
			/// interface, and forwards to the virtual managed SetCallback.
			/// </summary>
			static void n_SetCallback_Lcom_lanlaro_imagepicker_widget_ProgressWheel_ProgressCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_progressCallback)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel.IProgressCallback progressCallback = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel.IProgressCallback> (native_progressCallback, JniHandleOwnership.DoNotTransfer);
				__this.SetCallback (progressCallback);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.widget']/class[@name='ProgressWheel']/method[@name='setCallback' and count(parameter)=1 and parameter[1][@type='com.lanlaro.imagepicker.widget.ProgressWheel.ProgressCallback']]"
			[Register ("setCallback", "(Lcom/lanlaro/imagepicker/widget/ProgressWheel$ProgressCallback;)V", "GetSetCallback_Lcom_lanlaro_imagepicker_widget_ProgressWheel_ProgressCallback_Handler")]
			public virtual unsafe void SetCallback (global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel.IProgressCallback progressCallback)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null callback becomes a zero handle, so Java receives null. Any other
					// value is cast to Java.Lang.Object, so an implementation that does not derive
					// from it makes this cast throw InvalidCastException.
					__args [0] = new JniArgumentValue ((progressCallback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) progressCallback).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setCallback.(Lcom/lanlaro/imagepicker/widget/ProgressWheel$ProgressCallback;)V", this, __args);
				} finally {
					// Keeps the callback reachable until the Java call has taken its handle.
					global::System.GC.KeepAlive (progressCallback);
				}
			}

			/// <summary>
			/// Delegate cache for setInstantProgress; its delegate type takes one float.
			/// </summary>
			static Delegate cb_setInstantProgress_F;
#pragma warning disable 0169
			static Delegate GetSetInstantProgress_FHandler ()
			{
				if (cb_setInstantProgress_F == null)
					cb_setInstantProgress_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetInstantProgress_F);
				return cb_setInstantProgress_F;
			}

			/// <summary>
			/// Java-to-managed bridge for setInstantProgress; the float is passed through
			/// unchanged.
			/// </summary>
			static void n_SetInstantProgress_F (IntPtr jnienv, IntPtr native__this, float progress)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.SetInstantProgress (progress);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.widget']/class[@name='ProgressWheel']/method[@name='setInstantProgress' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setInstantProgress", "(F)V", "GetSetInstantProgress_FHandler")]
			public virtual unsafe void SetInstantProgress (float progress)
			{
				// Calls Java setInstantProgress with signature "(F)V", which is not the same Java
				// method as the Progress setter.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (progress);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setInstantProgress.(F)V", this, __args);
			}

			/// <summary>
			/// Delegate cache for setLinearProgress; its delegate type takes one boolean.
			/// </summary>
			static Delegate cb_setLinearProgress_Z;
#pragma warning disable 0169
			static Delegate GetSetLinearProgress_ZHandler ()
			{
				if (cb_setLinearProgress_Z == null)
					cb_setLinearProgress_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetLinearProgress_Z);
				return cb_setLinearProgress_Z;
			}

			/// <summary>
			/// Java-to-managed bridge for setLinearProgress; a JNI boolean arrives here as a
			/// managed bool.
			/// </summary>
			static void n_SetLinearProgress_Z (IntPtr jnienv, IntPtr native__this, bool isLinear)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.SetLinearProgress (isLinear);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.widget']/class[@name='ProgressWheel']/method[@name='setLinearProgress' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setLinearProgress", "(Z)V", "GetSetLinearProgress_ZHandler")]
			public virtual unsafe void SetLinearProgress (bool isLinear)
			{
				// The bool becomes a JNI boolean argument to match signature "(Z)V".
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (isLinear);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setLinearProgress.(Z)V", this, __args);
			}

			/// <summary>
			/// Delegate cache for spin, a no-argument void method.
			/// </summary>
			static Delegate cb_spin;
#pragma warning disable 0169
			static Delegate GetSpinHandler ()
			{
				if (cb_spin == null)
					cb_spin = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Spin);
				return cb_spin;
			}

			/// <summary>
			/// Java-to-managed bridge for spin; it calls the virtual managed method.
			/// </summary>
			static void n_Spin (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Spin ();
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.widget']/class[@name='ProgressWheel']/method[@name='spin' and count(parameter)=0]"
			[Register ("spin", "()V", "GetSpinHandler")]
			public virtual unsafe void Spin ()
			{
				// Forwards to Java spin() with no arguments and no result.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("spin.()V", this, null);
			}

			/// <summary>
			/// Delegate cache for stopSpinning, a no-argument void method.
			/// </summary>
			static Delegate cb_stopSpinning;
#pragma warning disable 0169
			static Delegate GetStopSpinningHandler ()
			{
				if (cb_stopSpinning == null)
					cb_stopSpinning = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_StopSpinning);
				return cb_stopSpinning;
			}

			/// <summary>
			/// Java-to-managed bridge for stopSpinning; it calls the virtual managed method.
			/// </summary>
			static void n_StopSpinning (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.StopSpinning ();
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.widget']/class[@name='ProgressWheel']/method[@name='stopSpinning' and count(parameter)=0]"
			[Register ("stopSpinning", "()V", "GetStopSpinningHandler")]
			public virtual unsafe void StopSpinning ()
			{
				// Forwards to Java stopSpinning() with no arguments and no result.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("stopSpinning.()V", this, null);
			}

			/// <summary>
			/// The shared member table for every call in this class: it resolves the Java class by
			/// its slash-separated name and caches method IDs under "name.signature" keys such as
			/// "getBarColor.()I". As a static readonly field it is set during type initialization,
			/// before any instance member can use it.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanlaro/imagepicker/widget/ProgressWheel", typeof (ProgressWheel));

			// Metadata.xml XPath interface reference: path="/api/package[@name='com.lanlaro.imagepicker.widget']/class[@name='ProgressWheel']/interface[@name='ProgressWheel.ProgressCallback']"
			[Register ("com/lanlaro/imagepicker/widget/ProgressWheel$ProgressCallback", "", "Com.Lanlaro.Imagepicker.Widget.ProgressWheel/IProgressCallbackInvoker")]
			public interface IProgressCallback : IJavaObject {

				// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.widget']/class[@name='ProgressWheel']/interface[@name='ProgressWheel.ProgressCallback']/method[@name='onProgressUpdate' and count(parameter)=1 and parameter[1][@type='float']]"
				[Register ("onProgressUpdate", "(F)V", "GetOnProgressUpdate_FHandler:Com.Lanlaro.Imagepicker.Widget.ProgressWheel/IProgressCallbackInvoker, Naxam.ImagePicker.Droid")] 
				void OnProgressUpdate (float p0);

			}

			/// <summary>
			/// Managed wrapper for a Java object that implements ProgressCallback. The Register
			/// attribute on the interface names this class, so Java implementations that reach
			/// managed code, for instance through n_SetCallback, are wrapped by it.
			/// </summary>
			[global::Android.Runtime.Register ("com/lanlaro/imagepicker/widget/ProgressWheel$ProgressCallback", DoNotGenerateAcw=true)]
			internal class IProgressCallbackInvoker : global::Java.Lang.Object, IProgressCallback {

				/// <summary>
				/// Handle of the callback interface class itself, used by Validate to check
				/// incoming handles; ThresholdClass uses the per-instance class_ref instead.
				/// </summary>
				static IntPtr java_class_ref {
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
					// Returns the concrete Java class of the wrapped object, captured in the
					// constructor, rather than the interface class.
					get { return class_ref; }
				}

				[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
				[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
				protected override global::System.Type ThresholdType {
					get { return _members.ManagedPeerType; }
				}

				/// <summary>
				/// Global reference to the wrapped object's runtime class; each invoker owns its
				/// own and releases it in Dispose.
				/// </summary>
				IntPtr class_ref;

				/// <summary>
				/// Gets the managed callback for a raw handle, with transfer deciding whether the
				/// returned wrapper owns that reference.
				/// </summary>
				public static IProgressCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
				{
				    return global::Java.Lang.Object.GetObject<Com.Lanlaro.Imagepicker.Widget.ProgressWheel.IProgressCallback> (handle, transfer);
				}

				/// <summary>
				/// Runs inside the constructor initializer, before the base constructor adopts the
				/// handle, so a handle of the wrong type throws InvalidCastException with the
				/// actual Java class name in its message before any wrapping happens.
				/// </summary>
				static IntPtr Validate (IntPtr handle)
				{
					if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
						throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
								JNIEnv.GetClassNameFromInstance (handle), "com.lanlaro.imagepicker.widget.ProgressWheel.ProgressCallback"));
					return handle;
				}

				/// <summary>
				/// Deletes the class global reference at most once: zeroing it afterwards makes a
				/// repeat Dispose skip the delete. Base disposal runs last, after the reference is
				/// gone.
				/// </summary>
				protected override void Dispose (bool disposing)
				{
					if (this.class_ref != IntPtr.Zero)
						JNIEnv.DeleteGlobalRef (this.class_ref);
					this.class_ref = IntPtr.Zero;
					base.Dispose (disposing);
				}

				public IProgressCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
				{
					// GetObjectClass yields a local reference that is only valid for the current
					// JNI frame, so it is promoted to a global reference and the local one is
					// freed at once.
					IntPtr local_ref  = JNIEnv.GetObjectClass (Handle);
					class_ref         = JNIEnv.NewGlobalRef (local_ref);
					JNIEnv.DeleteLocalRef (local_ref);
				}

				/// <summary>
				/// Delegate cache that lets Java call onProgressUpdate on a managed class
				/// implementing IProgressCallback.
				/// </summary>
				static Delegate cb_onProgressUpdate_F;
#pragma warning disable 0169
				static Delegate GetOnProgressUpdate_FHandler ()
				{
					if (cb_onProgressUpdate_F == null)
						cb_onProgressUpdate_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_OnProgressUpdate_F);
					return cb_onProgressUpdate_F;
				}

				/// <summary>
				/// Resolves the target as the interface without owning the reference and forwards
				/// the float to the managed implementation.
				/// </summary>
				static void n_OnProgressUpdate_F (IntPtr jnienv, IntPtr native__this, float p0)
				{
					global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel.IProgressCallback __this = global::Java.Lang.Object.GetObject<global::Com.Lanlaro.Imagepicker.Widget.ProgressWheel.IProgressCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
					__this.OnProgressUpdate (p0);
				}
#pragma warning restore 0169

				/// <summary>
				/// Method ID cached per invoker; it is looked up on the first call against the
				/// concrete class in class_ref and reused after that.
				/// </summary>
				IntPtr id_onProgressUpdate_F;
				public unsafe void OnProgressUpdate (float p0)
				{
					// A zero ID means no lookup has happened yet; "(F)V" selects the overload
					// taking one float and returning void.
					if (id_onProgressUpdate_F == IntPtr.Zero)
						id_onProgressUpdate_F = JNIEnv.GetMethodID (class_ref, "onProgressUpdate", "(F)V");
					// One JValue slot holds the float argument for CallVoidMethod, which invokes
					// the method on the wrapped Java object through its handle.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (p0);
					JNIEnv.CallVoidMethod  (Handle, id_onProgressUpdate_F, __args);
				}

				/// <summary>
				/// Member table for the callback interface class; it provides the class handle for
				/// java_class_ref and the managed type typeof(IProgressCallbackInvoker) for
				/// ThresholdType.
				/// </summary>
				static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanlaro/imagepicker/widget/ProgressWheel$ProgressCallback", typeof (IProgressCallbackInvoker));
			}
		}
	}

#pragma warning restore 1591
