// Stand-in for android.app.Dialog: a window shown over the activity until dismissed; back cancels it when it is
// cancelable.
using System;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        Window window;
        bool created;

        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Window Window
        {
            get { return window ?? (window = new Window(Context, this)); }
        }

        public bool IsShowing { get; private set; }

        public View CurrentFocus
        {
            get { return Window.CurrentFocus; }
        }

        internal bool Cancelable { get; private set; } = true;

        public event EventHandler DismissEvent;

        public event EventHandler CancelEvent;

        public event EventHandler ShowEvent;

        public void SetContentView(int layoutResID)
        {
            Window.Content.RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, Window.Content, true);
        }

        public void SetContentView(View view)
        {
            Window.Content.RemoveAllViews();
            // Detaches the view from its old parent here; Android instead throws when the view
            // already has a parent.
            if (view.Parent is ViewGroup old)
            {
                old.RemoveView(view);
            }
            Window.Content.AddView(view);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public View FindViewById(int id)
        {
            return Window.DecorView.FindViewById(id);
        }

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        /// <summary>
        /// Ignored in this stub; Android stores it and cancels the dialog on a touch outside its
        /// window.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        public virtual void Show()
        {
            if (!created)
            {
                created = true;
                OnCreate(null);
            }
            if (IsShowing)
            {
                return;
            }
            IsShowing = true;
            StandIn.Device.ShowWindow(new StandIn.Overlay("dialog", Window.DecorView, this, () =>
            {
                if (Cancelable)
                {
                    Cancel();
                }
            }));
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Hide()
        {
            if (IsShowing)
            {
                IsShowing = false;
                StandIn.Device.HideWindow(this);
            }
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }
            IsShowing = false;
            StandIn.Device.HideWindow(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }
    }
}
