// Stand-in for androidx.fragment.app.FragmentTransaction: a list of fragment operations run on commit (on the next
// loop turn, or at once with CommitNow).
using System;
using System.Collections.Generic;

namespace AndroidX.Fragment.App
{
    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<Action> ops = new List<Action>();
        readonly List<Java.Lang.IRunnable> onCommit = new List<Java.Lang.IRunnable>();
        bool committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment)
        {
            return Add(containerViewId, fragment, null);
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            ops.Add(() => manager.Add(fragment, containerViewId, tag));
            return this;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            return Replace(containerViewId, fragment, null);
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            ops.Add(() =>
            {
                foreach (var old in manager.Fragments)
                {
                    if (old.ContainerId == containerViewId && old != fragment)
                    {
                        manager.Remove(old);
                    }
                }
                manager.Add(fragment, containerViewId, tag);
            });
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            ops.Add(() => manager.Remove(fragment));
            return this;
        }

        public FragmentTransaction Detach(Fragment fragment)
        {
            ops.Add(() => manager.Detach(fragment));
            return this;
        }

        public FragmentTransaction Attach(Fragment fragment)
        {
            ops.Add(() => manager.Attach(fragment));
            return this;
        }

        public FragmentTransaction RunOnCommit(Java.Lang.IRunnable runnable)
        {
            onCommit.Add(runnable);
            return this;
        }

        public int Commit()
        {
            // Saved state is not checked here, while AndroidX throws IllegalStateException for a
            // commit made after the host's state is saved.
            Check();
            manager.Enqueue(Run);
            // This is always 0 here, while AndroidX returns the back stack entry id, or a negative
            // number when nothing was added to the back stack.
            return 0;
        }

        public void CommitNow()
        {
            Check();
            Run();
        }

        void Check()
        {
            if (committed)
            {
                throw new Java.Lang.IllegalStateException("commit already called");
            }
            committed = true;
        }

        void Run()
        {
            foreach (var op in ops)
            {
                op();
            }
            foreach (var r in onCommit)
            {
                r.Run();
            }
        }
    }
}
