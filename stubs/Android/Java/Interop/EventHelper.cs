// Stand-in for Java.Interop.EventHelper (Mono.Android): joins .NET events to one Java listener object
// (the "implementor") that a binding creates on the first handler and clears after the last.
using System;

namespace Java.Interop
{
    public static class EventHelper
    {
        public static void AddEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor> creator,
            Action<TInterface> setListener, Action<TImplementor> add)
            where TImplementor : Java.Lang.Object, TInterface
        {
            TImplementor impl = implementor == null ? null : (TImplementor)implementor.Target;
            if (!IsValid(impl))
            {
                impl = creator();
                implementor = new WeakReference(impl, true);
                setListener(impl);
            }
            add(impl);
        }

        public static void RemoveEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor, bool> empty,
            Action<TInterface> unsetListener, Action<TImplementor> remove)
            where TImplementor : Java.Lang.Object, TInterface
        {
            TImplementor impl = implementor == null ? null : (TImplementor)implementor.Target;
            if (!IsValid(impl))
                return;
            remove(impl);
            if (empty(impl))
            {
                unsetListener(impl);
                impl.Dispose();
                implementor = null;
            }
        }

        static bool IsValid(Java.Lang.Object value)
        {
            // A zero Handle, as on objects made with the parameterless Object constructor, makes
            // an implementor invalid, so each add then builds a new one.
            return value != null && value.Handle != IntPtr.Zero;
        }
    }
}
