// Stand-in for android.view.ViewTreeObserver: global layout listeners are called once on the next loop turn
// (the stand-in lays out at once, so there is one layout pass to report).
using System;
using System.Collections.Generic;

namespace Android.Views
{
    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        internal static readonly ViewTreeObserver Instance = new ViewTreeObserver();
        readonly List<IOnGlobalLayoutListener> listeners = new List<IOnGlobalLayoutListener>();

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener)
        {
            listeners.Add(listener);
            StandIn.UiLoop.Main.Post(() =>
            {
                if (listeners.Contains(listener))
                {
                    listener.OnGlobalLayout();
                }
            });
        }

        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener victim)
        {
            listeners.Remove(victim);
        }

        public interface IOnGlobalLayoutListener : IDisposable
        {
            void OnGlobalLayout();
        }
    }
}
