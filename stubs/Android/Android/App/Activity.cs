// Stand-in for Android.App.Activity: a screen on the device's activity stack. The device creates it from an
// intent and runs its lifecycle; SetContentView fills its window from a layout.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using StandIn;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        Window window;
        FragmentManager fragmentManager;

        public Intent Intent { get; set; }

        public Window Window
        {
            get { return window ?? (window = new Window(this, this)); }
        }

        public LayoutInflater LayoutInflater
        {
            get { return LayoutInflater.From(this); }
        }

        public IWindowManager WindowManager
        {
            get { return Android.Views.WindowManager.Instance; }
        }

        public FragmentManager FragmentManager
        {
            get { return fragmentManager ?? (fragmentManager = new FragmentManager(this)); }
        }

        public View CurrentFocus
        {
            get { return Window.CurrentFocus; }
        }

        public bool IsFinishing { get; internal set; }

        public bool IsDestroyed { get; internal set; }

        /// <summary>True for the activity at the bottom of the task (the device's stack).</summary>
        public bool IsTaskRoot
        {
            get { return Device.Stack.Count > 0 && Device.Stack[0] == this; }
        }

        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        public override Java.Lang.Object GetSystemService(string name)
        {
            return name == WindowService ? Android.Views.WindowManager.Instance : base.GetSystemService(name);
        }

        public virtual void SetContentView(int layoutResID)
        {
            Window.Content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Window.Content, true);
        }

        public virtual void SetContentView(View view)
        {
            Window.Content.RemoveAllViews();
            Window.Content.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public View FindViewById(int id)
        {
            return Window.DecorView.FindViewById(id);
        }

        public override void StartActivity(Intent intent)
        {
            Device.StartActivity(this, intent, -1);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Device.StartActivity(this, intent, requestCode);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish()
        {
            Device.Finish(this);
        }

        public void FinishAffinity()
        {
            Device.FinishAll();
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void RunOnUiThread(Action action)
        {
            if (UiLoop.Main.IsCurrent)
            {
                action();
            }
            else
            {
                UiLoop.Main.Post(action);
            }
        }

        /// <summary>
        /// Both animations are ignored in this stub, unlike Android, which uses them for the next
        /// activity transition.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        /// <summary>The device grants every permission; the answer comes on the next loop turn.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = new Permission[permissions.Length];
            UiLoop.Main.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>Where the activity is in its lifecycle: created, started, resumed, paused, stopped.</summary>
        internal string State { get; private set; } = "new";

        internal virtual void PerformCreate(Bundle state)
        {
            State = "created";
            OnCreate(state);
        }

        internal virtual void PerformStart()
        {
            State = "started";
            OnStart();
        }

        internal void PerformRestart()
        {
            OnRestart();
        }

        internal virtual void PerformResume()
        {
            State = "resumed";
            OnResume();
        }

        internal virtual void PerformPause()
        {
            if (State == "resumed")
            {
                State = "paused";
                OnPause();
            }
        }

        internal virtual void PerformStop()
        {
            PerformPause();
            if (State == "paused" || State == "started")
            {
                State = "stopped";
                OnStop();
            }
        }

        internal virtual void PerformDestroy()
        {
            PerformStop();
            State = "destroyed";
            OnDestroy();
        }

        internal virtual void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }
}
