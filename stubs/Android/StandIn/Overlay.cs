// Part of the Android stand-in: a window shown over the activity (a dialog, a popup window or a popup menu).
using System;
using Android.Views;

namespace StandIn
{
    public sealed class Overlay
    {
        public Overlay(string kind, View root, object owner, Action cancel)
        {
            Kind = kind;
            Root = root;
            Owner = owner;
            Cancel = cancel;
        }

        /// <summary>"dialog" or "popup".</summary>
        public string Kind { get; }

        public View Root { get; }

        /// <summary>The Dialog, PopupWindow or PopupMenu.</summary>
        public object Owner { get; }

        /// <summary>What back (or a tap outside) does; null if it does nothing.</summary>
        public Action Cancel { get; }

        /// <summary>The activity it is shown over.</summary>
        public Android.App.Activity Activity { get; internal set; }
    }
}
