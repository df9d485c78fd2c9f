// Stand-in for androidx.lifecycle Lifecycle and LifecycleOwner: the lifecycle state of an activity, fragment or
// fragment view.
using System;

namespace AndroidX.Lifecycle
{
    /// <summary>
    /// No observers can be added to this Lifecycle, unlike AndroidX's, and the state is only read
    /// on demand.
    /// </summary>
    public abstract class Lifecycle : Java.Lang.Object
    {
        public abstract State CurrentState { get; }

        public sealed class State : Java.Lang.Object
        {
            public static readonly State Destroyed = new State(0);
            public static readonly State Initialized = new State(1);
            public static readonly State Created = new State(2);
            public static readonly State Started = new State(3);
            public static readonly State Resumed = new State(4);

            State(int order)
            {
                Order = order;
            }

            internal int Order { get; }

            public bool IsAtLeast(State state)
            {
                return Order >= state.Order;
            }
        }
    }

    public interface ILifecycleOwner : IDisposable
    {
        Lifecycle Lifecycle { get; }
    }

    /// <summary>A lifecycle that reads its owner's state.</summary>
    internal sealed class OwnerLifecycle : Lifecycle, ILifecycleOwner
    {
        readonly Func<State> state;

        public OwnerLifecycle(Func<State> state)
        {
            this.state = state;
        }

        public override State CurrentState
        {
            get { return state(); }
        }

        Lifecycle ILifecycleOwner.Lifecycle
        {
            get { return this; }
        }
    }
}
