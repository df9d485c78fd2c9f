/*
 * Long-press callback that receives the TextView wrapped in a WeakReference.
 */
using Android.Views;
using Android.Widget;
using System;

namespace Sitemaster.Droid
{
    public interface GestureListenerInterface
    {
        void didLongPress(WeakReference<TextView> textViewReference);
    }
}
