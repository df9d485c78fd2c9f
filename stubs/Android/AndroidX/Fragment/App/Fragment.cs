// Stand-in for androidx.fragment.app.Fragment: a part of a screen with its own lifecycle, run by its
// FragmentManager as far as its host (activity or parent fragment) allows.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.Lifecycle;
using LifecycleState = AndroidX.Lifecycle.Lifecycle.State;

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object, ILifecycleOwner
    {
        FragmentManager childManager;
        OwnerLifecycle lifecycle;
        OwnerLifecycle viewLifecycle;

        /// <summary>0 none, 1 created, 2 view created, 3 started, 4 resumed.</summary>
        internal int State { get; set; }

        /// <summary>The most the adapter showing it lets it reach (ViewPager2 keeps pages off screen started).</summary>
        internal int MaxState { get; set; } = 4;

        internal bool Detached { get; set; }

        internal bool Removed { get; set; }

        internal int ContainerId { get; set; }

        /// <summary>The view its view goes into when the host gave one directly (a ViewPager2 page).</summary>
        internal ViewGroup ContainerView { get; set; }

        public FragmentManager ParentFragmentManager { get; internal set; }

        public FragmentManager ChildFragmentManager
        {
            get { return childManager ?? (childManager = new FragmentManager(this)); }
        }

        internal FragmentManager ChildManagerIfAny
        {
            get { return childManager; }
        }

        public FragmentActivity Activity
        {
            get { return ParentFragmentManager?.Activity; }
        }

        public Context Context
        {
            get { return Activity; }
        }

        public View View { get; internal set; }

        internal bool CreatingView { get; set; }

        public string Tag { get; internal set; }

        public bool UserVisibleHint { get; set; } = true;

        public Android.Content.Res.Resources Resources
        {
            get { return RequireContext().Resources; }
        }

        public LayoutInflater LayoutInflater
        {
            get { return LayoutInflater.From(Activity); }
        }

        public AndroidX.Lifecycle.Lifecycle Lifecycle
        {
            get { return lifecycle ?? (lifecycle = new OwnerLifecycle(() => ToLifecycle(State))); }
        }

        public ILifecycleOwner ViewLifecycleOwner
        {
            get
            {
                // As in AndroidX, the owner exists from just before OnCreateView until the view is destroyed.
                if (View == null && !CreatingView)
                {
                    throw new Java.Lang.IllegalStateException("Can't access the Fragment View's LifecycleOwner when getView() is null");
                }
                // One owner is kept for the fragment's whole life here, while AndroidX makes a new
                // one each time the view is created.
                return viewLifecycle ?? (viewLifecycle = new OwnerLifecycle(() => ToLifecycle(View == null ? 0 : State)));
            }
        }

        /// <summary>
        /// State 0 gives Initialized both before creation and after OnDestroy, while AndroidX
        /// reports Destroyed once the fragment is destroyed.
        /// </summary>
        static LifecycleState ToLifecycle(int state)
        {
            return state >= 4 ? LifecycleState.Resumed : state == 3 ? LifecycleState.Started : state > 0 ? LifecycleState.Created : LifecycleState.Initialized;
        }

        public FragmentActivity RequireActivity()
        {
            return Activity ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to an activity.");
        }

        public Context RequireContext()
        {
            return RequireActivity();
        }

        public string GetString(int resId)
        {
            return RequireContext().GetString(resId);
        }

        public void StartActivity(Intent intent)
        {
            RequireActivity().StartActivity(intent);
        }

        /// <summary>The device grants every permission; the fragment hears of it on the next loop turn.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // No host check is made here, while AndroidX throws IllegalStateException for a
            // fragment not attached to an activity.
            var results = new Permission[permissions.Length];
            StandIn.UiLoop.Main.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        /// <summary>
        /// This is empty here, while AndroidX records the value and may refresh the host's options
        /// menu.
        /// </summary>
        public virtual void SetMenuVisibility(bool menuVisible)
        {
        }

        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public Bundle Arguments { get; set; }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
