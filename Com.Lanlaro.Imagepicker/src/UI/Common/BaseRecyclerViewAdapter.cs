/*
 * Binds an abstract Java adapter class that extends the support-library RecyclerView.Adapter, so
 * managed code can hold and pass its Java subclasses. One static peer-members table serves the
 * runtime overrides, as in the model bindings. Only the handle constructor exists, so an instance
 * comes from Java or from a managed subclass that passes a handle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.UI.Common
{
    /// <summary>
    /// The Java base of the picker's list adapters, a support-library RecyclerView.Adapter; it stays
    /// abstract, as the item count and view holders come from each adapter.
    /// </summary>
    [Register("com/lanlaro/imagepicker/ui/common/BaseRecyclerViewAdapter", DoNotGenerateAcw = true)]
    public abstract class BaseRecyclerViewAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("com/lanlaro/imagepicker/ui/common/BaseRecyclerViewAdapter", typeof(BaseRecyclerViewAdapter));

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

        /// <summary>
        /// Protected, and there is no default constructor, so a managed subclass must supply an
        /// existing Java handle and its ownership.
        /// </summary>
        protected BaseRecyclerViewAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
