// Stand-in of Unity's main-thread loop, not the engine's: Unity runs the continuations of async
// methods on its main thread, and this context does the same for the example and the tests.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace UnityEngine
{
    public class UnitySynchronizationContext : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        private int pending;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void OperationStarted() => Interlocked.Increment(ref pending);

        public override void OperationCompleted()
        {
            if (Interlocked.Decrement(ref pending) == 0) queue.Add((_ => { }, null));
        }

        /// <summary>
        /// Runs the action on this thread, then its async continuations until no async void
        /// method is pending; what one of them throws is thrown here.
        /// </summary>
        public static void Run(Action action)
        {
            var previous = Current;
            var context = new UnitySynchronizationContext();
            SetSynchronizationContext(context);
            try
            {
                action();
                while (context.pending > 0 || context.queue.Count > 0)
                {
                    var (callback, state) = context.queue.Take();
                    callback(state);
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }
    }
}
