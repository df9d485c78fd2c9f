using System;
using System.Collections.Generic;
using Android.Runtime;
using Com.Lanlaro.Imagepicker.Model;

namespace Com.Lanlaro.Imagepicker.Listener
{
    /// <summary>
    /// The Java listener behind the ImageSelection events: Java calls OnSelectionUpdate on it and it raises
    /// Handler with the object that owns the event as sender.
    /// </summary>
    [Register("mono/com/lanlaro/imagepicker/listener/OnImageSelectionListenerImplementor")]
    internal sealed partial class IOnImageSelectionListenerImplementor : Java.Lang.Object, IOnImageSelectionListener
    {
        object sender;

        public IOnImageSelectionListenerImplementor(object sender)
            : base(JNIEnv.StartCreateInstance("mono/com/lanlaro/imagepicker/listener/OnImageSelectionListenerImplementor", "()V"),
                JniHandleOwnership.TransferLocalRef)
        {
            JNIEnv.FinishCreateInstance(Handle, "()V");
            this.sender = sender;
        }

        public EventHandler<ImageSelectionEventArgs> Handler;

        public void OnSelectionUpdate(IList<Image> p0)
        {
            var h = Handler;
            if (h != null)
                h(sender, new ImageSelectionEventArgs(p0));
        }

        internal static bool __IsEmpty(IOnImageSelectionListenerImplementor value)
        {
            return value.Handler == null;
        }
    }
}
