// Stand-in for the Android platform (Mono.Android): android.os Looper, Handler, SystemClock and the message queue
// they share; the main looper's thread is the app's main (UI) thread, with its SynchronizationContext.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public static class SystemClock
    {
        // Milliseconds on a monotonic clock; Handler times and MotionEvent times are on it.
        public static long UptimeMillis() => Environment.TickCount64;
    }

    public sealed class Looper : Java.Lang.Object
    {
        [ThreadStatic]
        static Looper current;
        static Looper main;
        static readonly object mainLock = new object();

        internal readonly MessageQueue Queue = new MessageQueue();

        Looper()
        {
        }

        public static void Prepare()
        {
            if (current != null)
            {
                throw new Java.Lang.RuntimeException("Only one Looper may be created per thread");
            }
            current = new Looper();
        }

        public static Looper MyLooper() => current;

        public static void Loop()
        {
            var me = current ?? throw new Java.Lang.RuntimeException("No Looper; Looper.prepare() wasn't called on this thread.");
            me.Queue.Run();
        }

        /// <summary>
        /// Any looper can be told to quit here, the main one included. Android throws
        /// IllegalStateException when its main looper is told to quit.
        /// </summary>
        public void QuitSafely() => Queue.QuitSafely();

        // The app's main thread, started on first use: it loops for the life of the process and has a
        // SynchronizationContext that posts to it, as Xamarin.Android's main thread has.
        public static Looper MainLooper
        {
            get
            {
                lock (mainLock)
                {
                    if (main == null)
                    {
                        using var ready = new ManualResetEventSlim();
                        // Being a background thread, this loop doesn't keep the process alive: the
                        // process can end while it still runs. An Android app's process runs on
                        // its main thread.
                        var thread = new Thread(() =>
                        {
                            Prepare();
                            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(new Handler(current)));
                            main = current;
                            ready.Set();
                            Loop();
                        })
                        { Name = "main", IsBackground = true };
                        thread.Start();
                        ready.Wait();
                    }
                    return main;
                }
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper)
        {
            Looper = looper ?? throw new ArgumentNullException(nameof(looper));
        }

        public Looper Looper { get; }

        public bool Post(Action action) => PostAtTime(action, SystemClock.UptimeMillis());

        public bool PostDelayed(Action action, long delayMillis) => PostAtTime(action, SystemClock.UptimeMillis() + Math.Max(0, delayMillis));

        public bool PostAtTime(Action action, long uptimeMillis) => Looper.Queue.Enqueue(this, action, uptimeMillis);

        public void RemoveCallbacks(Action action) => Looper.Queue.Remove(this, action);

        public bool HasCallbacks(Action action) => Looper.Queue.Contains(this, action);
    }

    // Messages ordered by time (then by arrival), run one at a time by the looper's thread.
    sealed class MessageQueue
    {
        readonly List<(long When, long Seq, Handler Target, Action Action)> messages = new List<(long, long, Handler, Action)>();
        long seq;
        bool quitting;

        public bool Enqueue(Handler target, Action action, long when)
        {
            lock (messages)
            {
                if (quitting)
                {
                    return false;
                }
                var i = messages.FindIndex(m => m.When > when);
                messages.Insert(i < 0 ? messages.Count : i, (when, seq++, target, action));
                Monitor.PulseAll(messages);
                return true;
            }
        }

        public void Remove(Handler target, Action action)
        {
            lock (messages)
            {
                messages.RemoveAll(m => m.Target == target && m.Action == action);
            }
        }

        public bool Contains(Handler target, Action action)
        {
            lock (messages)
            {
                return messages.Exists(m => m.Target == target && m.Action == action);
            }
        }

        // The messages already due are still delivered; later ones are dropped.
        public void QuitSafely()
        {
            lock (messages)
            {
                var now = SystemClock.UptimeMillis();
                messages.RemoveAll(m => m.When > now);
                quitting = true;
                Monitor.PulseAll(messages);
            }
        }

        public void Run()
        {
            while (true)
            {
                Action action;
                lock (messages)
                {
                    while (true)
                    {
                        if (messages.Count == 0)
                        {
                            if (quitting)
                            {
                                return;
                            }
                            Monitor.Wait(messages);
                            continue;
                        }
                        var wait = messages[0].When - SystemClock.UptimeMillis();
                        if (wait <= 0)
                        {
                            break;
                        }
                        Monitor.Wait(messages, TimeSpan.FromMilliseconds(wait));
                    }
                    action = messages[0].Action;
                    messages.RemoveAt(0);
                }
                action();
            }
        }
    }

    sealed class LooperSynchronizationContext : SynchronizationContext
    {
        readonly Handler handler;

        public LooperSynchronizationContext(Handler handler)
        {
            this.handler = handler;
        }

        public override void Post(SendOrPostCallback d, object state) => handler.Post(() => d(state));
    }
}
