/*
 * Binds the Java Folder class so the Android runtime can wrap Java instances of it in managed
 * objects. A single static table of peer members, keyed by the Java class name, answers the three
 * runtime overrides, and the handle constructor is the only way an instance is made.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.Model
{
    /// <summary>
    /// The Java folder model: one album of device images.
    /// Callers pass it only as a whole object, so only its peer is bound.
    /// </summary>
    [Register("com/lanlaro/imagepicker/model/Folder", DoNotGenerateAcw = true)]
    public class Folder : Java.Lang.Object
    {
        /// <summary>
        /// Shared by all instances; the name must match the Register attribute's, or lookups on the
        /// Java class fail.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/lanlaro/imagepicker/model/Folder", typeof(Folder));

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        protected Folder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
