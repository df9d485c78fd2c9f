// Stand-in for androidx.fragment.app.FragmentManager: the fragments of an activity (or of a parent fragment), each
// moved through its lifecycle as far as the host is; their views go into their container views.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class FragmentManager : Java.Lang.Object
    {
        readonly List<Fragment> fragments = new List<Fragment>();
        readonly List<Action> pending = new List<Action>();
        readonly FragmentActivity activity;

        internal FragmentManager(FragmentActivity activity)
        {
            this.activity = activity;
        }

        internal FragmentManager(Fragment parent)
        {
            ParentFragment = parent;
        }

        internal FragmentActivity Activity
        {
            get { return activity ?? ParentFragment?.Activity; }
        }

        internal Fragment ParentFragment { get; }

        /// <summary>How far the host is: 0 none, 1 created, 2 view created, 3 started, 4 resumed.</summary>
        internal int HostState { get; private set; }

        /// <summary>
        /// Detached fragments stay in this list here, while AndroidX drops a detached fragment from
        /// getFragments until it is attached again.
        /// </summary>
        public IList<Fragment> Fragments
        {
            get { return fragments.Where(f => !f.Removed).ToList(); }
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        /// <summary>
        /// Re-entering from inside a transaction is allowed here, while AndroidX throws
        /// IllegalStateException when transactions are already executing.
        /// </summary>
        public bool ExecutePendingTransactions()
        {
            bool any = pending.Count > 0;
            while (pending.Count > 0)
            {
                var next = pending[0];
                pending.RemoveAt(0);
                next();
            }
            return any;
        }

        internal void Enqueue(Action ops)
        {
            pending.Add(ops);
            StandIn.UiLoop.Main.Post(() => ExecutePendingTransactions());
        }

        /// <summary>
        /// Adding a fragment already in this manager only updates it here, while AndroidX throws
        /// IllegalStateException (Fragment already added).
        /// </summary>
        internal void Add(Fragment f, int containerId, string tag)
        {
            if (f.ParentFragmentManager != null && f.ParentFragmentManager != this)
            {
                throw new Java.Lang.IllegalStateException("Fragment already added to another FragmentManager");
            }
            f.ParentFragmentManager = this;
            f.ContainerId = containerId;
            f.Tag = tag ?? f.Tag;
            f.Removed = false;
            if (!fragments.Contains(f))
            {
                fragments.Add(f);
            }
            Move(f);
        }

        internal void Remove(Fragment f)
        {
            f.Removed = true;
            Move(f);
            fragments.Remove(f);
        }

        internal void Detach(Fragment f)
        {
            f.Detached = true;
            Move(f);
        }

        internal void Attach(Fragment f)
        {
            f.Detached = false;
            Move(f);
        }

        /// <summary>The host moved to a new state; every fragment follows.</summary>
        internal void Dispatch(int state)
        {
            HostState = state;
            foreach (var f in fragments.ToArray())
            {
                Move(f);
            }
        }

        internal void Move(Fragment f)
        {
            int target = f.Removed ? 0 : Math.Min(HostState, f.MaxState);
            if (f.Detached)
            {
                target = Math.Min(target, 1);
            }
            MoveTo(f, target);
        }

        internal void MoveTo(Fragment f, int target)
        {
            if (f.State < target)
            {
                if (f.State < 1)
                {
                    f.OnAttach(Activity);
                    f.OnCreate(null);
                    f.State = 1;
                }
                if (target >= 2 && f.State < 2)
                {
                    var container = f.ContainerView ?? Container(f.ContainerId);
                    f.CreatingView = true;
                    var view = f.OnCreateView(LayoutInflater.From(Activity), container, null);
                    f.CreatingView = false;
                    f.View = view;
                    if (view != null)
                    {
                        if (container != null && view.Parent == null)
                        {
                            container.AddView(view);
                        }
                        f.OnViewCreated(view, null);
                    }
                    f.State = 2;
                    f.ChildManagerIfAny?.Dispatch(2);
                }
                if (target >= 3 && f.State < 3)
                {
                    f.OnStart();
                    f.State = 3;
                    f.ChildManagerIfAny?.Dispatch(3);
                }
                if (target >= 4 && f.State < 4)
                {
                    f.OnResume();
                    f.State = 4;
                    f.ChildManagerIfAny?.Dispatch(4);
                }
            }
            else if (f.State > target)
            {
                if (f.State > 3 && target <= 3)
                {
                    f.ChildManagerIfAny?.Dispatch(3);
                    f.OnPause();
                    f.State = 3;
                }
                if (f.State > 2 && target <= 2)
                {
                    f.ChildManagerIfAny?.Dispatch(2);
                    f.OnStop();
                    f.State = 2;
                }
                if (f.State > 1 && target <= 1)
                {
                    f.ChildManagerIfAny?.Dispatch(1);
                    f.OnDestroyView();
                    if (f.View?.Parent is ViewGroup parent)
                    {
                        parent.RemoveView(f.View);
                    }
                    f.View = null;
                    f.State = 1;
                }
                if (f.State > 0 && target <= 0)
                {
                    f.ChildManagerIfAny?.Dispatch(0);
                    f.OnDestroy();
                    f.OnDetach();
                    f.State = 0;
                    f.ParentFragmentManager = null;
                }
            }
        }

        /// <summary>The container view: in the activity's window, or in the parent fragment's view.</summary>
        ViewGroup Container(int id)
        {
            // An id with no matching view gives null, so the fragment's view is then added
            // nowhere, while AndroidX throws IllegalArgumentException (No view found for id).
            if (id == 0)
            {
                return null;
            }
            if (ParentFragment != null)
            {
                return ParentFragment.View?.FindViewById(id) as ViewGroup;
            }
            return activity?.FindViewById(id) as ViewGroup;
        }
    }
}
