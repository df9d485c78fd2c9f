// Part of the Android stand-in: what the three AlertDialogs (framework, AppCompat, Support) share: their title,
// message, custom view and buttons, built into the dialog's window, and the fluent Builder.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace StandIn
{
    public sealed class AlertContent
    {
        internal const int DatePickerId = 0x01020100;
        readonly Dictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons =
            new Dictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();
        readonly Dictionary<int, Button> built = new Dictionary<int, Button>();

        public string Title { get; set; }

        public string Message { get; set; }

        public View View { get; set; }

        public bool Cancelable { get; set; } = true;

        public void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            buttons[which] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
        }

        internal bool Button(int which, out string text, out EventHandler<DialogClickEventArgs> handler)
        {
            bool found = buttons.TryGetValue(which, out var b);
            text = b.Key;
            handler = b.Value;
            return found;
        }

        public Button GetButton(int which)
        {
            return built.TryGetValue(which, out var b) ? b : null;
        }

        /// <summary>Builds the dialog's views: title, message, custom view, then the buttons.</summary>
        public void Build(Dialog dialog)
        {
            var context = dialog.Context;
            var panel = new LinearLayout(context) { Orientation = Orientation.Vertical };
            if (Title != null)
            {
                panel.AddView(new TextView(context) { Id = Android.Resource.Id.Title, Text = Title });
            }
            if (Message != null)
            {
                panel.AddView(new TextView(context) { Id = Android.Resource.Id.Message, Text = Message });
            }
            if (View != null)
            {
                // A view that still has a parent is moved into the dialog here, where Android's
                // ViewGroup throws IllegalStateException when adding a child that already has a
                // parent.
                if (View.Parent is ViewGroup old)
                {
                    old.RemoveView(View);
                }
                panel.AddView(View);
            }
            var ids = new Dictionary<int, int> { { -1, Android.Resource.Id.Button1 }, { -2, Android.Resource.Id.Button2 }, { -3, Android.Resource.Id.Button3 } };
            // Buttons go in the order positive (-1), neutral (-3), negative (-2), each on its own
            // row of the vertical panel, rather than in Android's button bar.
            foreach (int which in new[] { -1, -3, -2 })
            {
                if (!buttons.TryGetValue(which, out var b))
                {
                    continue;
                }
                var button = new Button(context) { Id = ids[which], Text = b.Key };
                button.Click += (s, e) =>
                {
                    b.Value?.Invoke(dialog, new DialogClickEventArgs(which));
                    dialog.Dismiss();
                };
                built[which] = button;
                panel.AddView(button);
            }
            dialog.SetCancelable(Cancelable);
            dialog.SetContentView(panel);
        }
    }

    /// <summary>The fluent AlertDialog.Builder of each AlertDialog kind.</summary>
    public abstract class AlertBuilder<TBuilder, TDialog> : Java.Lang.Object where TBuilder : AlertBuilder<TBuilder, TDialog> where TDialog : Dialog
    {
        readonly AlertContent content = new AlertContent();

        protected AlertBuilder(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        protected abstract TDialog NewDialog(Context context);

        internal abstract AlertContent ContentOf(TDialog dialog);

        public TBuilder SetTitle(string title)
        {
            content.Title = title;
            return (TBuilder)this;
        }

        public TBuilder SetMessage(string message)
        {
            content.Message = message;
            return (TBuilder)this;
        }

        public TBuilder SetView(View view)
        {
            content.View = view;
            return (TBuilder)this;
        }

        public TBuilder SetCancelable(bool cancelable)
        {
            content.Cancelable = cancelable;
            return (TBuilder)this;
        }

        public TBuilder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
        {
            content.SetButton(-1, text, handler);
            return (TBuilder)this;
        }

        public TBuilder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
        {
            content.SetButton(-2, text, handler);
            return (TBuilder)this;
        }

        public TDialog Create()
        {
            var dialog = NewDialog(Context);
            var target = ContentOf(dialog);
            target.Title = content.Title;
            target.Message = content.Message;
            target.View = content.View;
            target.Cancelable = content.Cancelable;
            foreach (int which in new[] { -1, -2, -3 })
            {
                if (content.Button(which, out var text, out var handler))
                {
                    target.SetButton(which, text, handler);
                }
            }
            dialog.SetCancelable(content.Cancelable);
            return dialog;
        }

        public TDialog Show()
        {
            var dialog = Create();
            dialog.Show();
            return dialog;
        }
    }
}
