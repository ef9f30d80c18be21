// Part of the stand-in phone: the phone's UI thread. One SynchronizationContext on a thread of its
// own runs posted work and Device.BeginInvokeOnMainThread, and counts the async void handlers it
// started, so the screen can wait until the app is idle or waits on the person.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace PhoneHost
{
    public sealed class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread thread;
        int pending;
        int asyncHandlers;

        /// <summary>What the app threw and nothing caught, as a phone would crash on it.</summary>
        public event Action<Exception> Crashed;

        public UiThread()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        public bool IsUiThread => Thread.CurrentThread == thread;

        /// <summary>No posted work is waiting or running and no async void handler is unfinished.</summary>
        public bool IsIdle => Volatile.Read(ref pending) == 0 && Volatile.Read(ref asyncHandlers) == 0;

        public bool HasWork => Volatile.Read(ref pending) > 0;

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in queue.GetConsumingEnumerable())
            {
                try
                {
                    callback(state);
                }
                catch (Exception e)
                {
                    Crashed?.Invoke(e);
                }
                finally
                {
                    Interlocked.Decrement(ref pending);
                }
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref pending);
            queue.Add((d, state));
        }

        /// <summary>Runs the work on the UI thread and waits for it; its exception is thrown here.</summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsUiThread)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try { d(state); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                }, null);
                done.Wait();
            }
            if (error != null)
                throw error;
        }

        public override void OperationStarted() => Interlocked.Increment(ref asyncHandlers);

        public override void OperationCompleted() => Interlocked.Decrement(ref asyncHandlers);

        public override SynchronizationContext CreateCopy() => this;
    }
}
