// Part of the Android stand-in: the device's UI thread (Android's main Looper and MessageQueue).
// One queue of work; Handler, RunOnUiThread and await continuations all run here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace StandIn
{
    public sealed class UiLoop
    {
        sealed class Item
        {
            public long Due;
            public long Seq;
            public Action Work;
            public object Owner;
            public object Key;
        }

        public static UiLoop Main { get; } = new UiLoop();

        readonly object gate = new object();
        readonly List<Item> items = new List<Item>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        long seq;
        int pendingOperations;
        UiSynchronizationContext context;

        public Thread Thread { get; private set; }

        /// <summary>Failures of work run on the loop (the app would crash on a phone); the device reports them.</summary>
        public List<Exception> Errors { get; } = new List<Exception>();

        public long Now
        {
            get { return clock.ElapsedMilliseconds; }
        }

        public bool IsCurrent
        {
            get { return Thread == null || Thread == Thread.CurrentThread; }
        }

        /// <summary>Makes the calling thread the UI thread.</summary>
        public void Bind()
        {
            Thread = Thread.CurrentThread;
            context = new UiSynchronizationContext(this);
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>Runs work as the UI thread runs it: with the loop's SynchronizationContext current, as on the phone's
        /// main thread, whatever context the calling thread has now (a test runner's, for one), so the app's await and
        /// async void report to this loop and continue on it.</summary>
        public void RunHere(Action work)
        {
            var outer = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                work();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(outer);
            }
        }

        public void Post(Action work, long delayMillis = 0, object owner = null, object key = null)
        {
            lock (gate)
            {
                items.Add(new Item { Due = Now + Math.Max(0, delayMillis), Seq = seq++, Work = work, Owner = owner, Key = key });
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Removes queued work of an owner; a null key removes all of its work.</summary>
        public void Remove(object owner, object key)
        {
            lock (gate)
            {
                items.RemoveAll(i => i.Owner == owner && (key == null || Equals(i.Key, key)));
            }
        }

        /// <summary>Drops all queued work (the process has ended).</summary>
        public void Clear()
        {
            lock (gate)
            {
                items.Clear();
            }
        }

        internal void OperationStarted()
        {
            Interlocked.Increment(ref pendingOperations);
        }

        internal void OperationCompleted()
        {
            Interlocked.Decrement(ref pendingOperations);
            lock (gate)
            {
                Monitor.PulseAll(gate);
            }
        }

        Item Next(bool dueOnly)
        {
            lock (gate)
            {
                Item best = null;
                foreach (var i in items)
                {
                    if (best == null || i.Due < best.Due || (i.Due == best.Due && i.Seq < best.Seq))
                    {
                        best = i;
                    }
                }
                if (best == null || (dueOnly && best.Due > Now))
                {
                    return null;
                }
                items.Remove(best);
                return best;
            }
        }

        void Run(Item item)
        {
            try
            {
                RunHere(item.Work);
            }
            catch (Exception e)
            {
                Errors.Add(e);
            }
        }

        /// <summary>Runs all work that is due now, including work it posts; true if anything ran.</summary>
        public bool RunReady()
        {
            bool ran = false;
            Item item;
            while ((item = Next(true)) != null)
            {
                Run(item);
                ran = true;
            }
            return ran;
        }

        /// <summary>Runs queued and delayed work and async continuations until idle or the time has passed.</summary>
        public void RunFor(int millis, int settleMillis = 300)
        {
            long end = Now + millis;
            long quietSince = Now;
            while (Now < end)
            {
                if (RunReady())
                {
                    quietSince = Now;
                    continue;
                }
                bool hasWork;
                long wake;
                lock (gate)
                {
                    hasWork = items.Count > 0 || Volatile.Read(ref pendingOperations) > 0;
                    wake = end;
                    foreach (var i in items)
                    {
                        wake = Math.Min(wake, i.Due);
                    }
                    if (!hasWork)
                    {
                        wake = Math.Min(wake, quietSince + settleMillis);
                    }
                    if (!hasWork && Now >= quietSince + settleMillis)
                    {
                        return;
                    }
                    int sleep = (int)Math.Max(1, Math.Min(wake - Now, 50));
                    Monitor.Wait(gate, sleep);
                }
                if (hasWork)
                {
                    quietSince = Now;
                }
            }
        }
    }

    /// <summary>Makes await continue on the UI loop, as on the phone's main thread.</summary>
    public sealed class UiSynchronizationContext : SynchronizationContext
    {
        readonly UiLoop loop;

        public UiSynchronizationContext(UiLoop loop)
        {
            this.loop = loop;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            loop.Post(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (loop.IsCurrent)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                loop.Post(() =>
                {
                    try
                    {
                        d(state);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
                if (error != null)
                {
                    throw error;
                }
            }
        }

        public override void OperationStarted()
        {
            loop.OperationStarted();
        }

        public override void OperationCompleted()
        {
            loop.OperationCompleted();
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}
