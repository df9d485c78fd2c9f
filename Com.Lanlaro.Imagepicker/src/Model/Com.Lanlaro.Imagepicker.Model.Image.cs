using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.Model
{
    /// <summary>
    /// The Java image model: one picture found on the device.
    /// Callers pass it only as a whole object, so only its peer is bound.
    /// </summary>
    [Register("com/lanlaro/imagepicker/model/Image", DoNotGenerateAcw = true)]
    public class Image : Java.Lang.Object
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("com/lanlaro/imagepicker/model/Image", typeof(Image));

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

        protected Image(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
