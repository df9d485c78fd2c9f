/*
 * Declares the managed toolbar as a RelativeLayout bound to the Java class
 * com/lanlaro/imagepicker/widget/ImagePickerToolbar. It holds the single _members peer table that
 * every JNI call in this partial class uses. DoNotGenerateAcw states that the Java class already
 * exists, so no Java wrapper class is produced for it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.Widget
{
	[Register ("com/lanlaro/imagepicker/widget/ImagePickerToolbar", DoNotGenerateAcw = true)]
	public partial class ImagePickerToolbar : Android.Widget.RelativeLayout
	{
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override JniPeerMembers JniPeerMembers => _members;

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override Type ThresholdType => _members.ManagedPeerType;

		/// <summary>
		/// Wraps an existing Java object. The transfer argument says whether this wrapper takes
		/// over javaReference.
		/// </summary>
		protected ImagePickerToolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(
			javaReference, transfer)
		{
		}

		internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;
		/// <summary>
		/// Static, so the Java class lookup and member lookups are shared by all instances.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lanlaro/imagepicker/widget/ImagePickerToolbar", typeof (ImagePickerToolbar));
	}
}
