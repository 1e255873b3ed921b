// Stand-in for the Android platform (Mono.Android): android.view.Choreographer, one per looper thread, calling the
// posted frame callbacks on that thread at each frame of a 16 ms vsync.
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;

namespace Android.Views
{
    public sealed class Choreographer : Java.Lang.Object
    {
        const long FrameIntervalMillis = 16;

        [System.ThreadStatic]
        static Choreographer instance;

        readonly Handler handler;
        readonly List<IFrameCallback> callbacks = new List<IFrameCallback>();
        bool frameScheduled;

        Choreographer(Looper looper)
        {
            handler = new Handler(looper);
        }

        public static Choreographer Instance
            => instance ??= new Choreographer(Looper.MyLooper() ?? throw new Java.Lang.IllegalStateException("The current thread must have a looper!"));

        public void PostFrameCallback(IFrameCallback callback)
        {
            lock (callbacks)
            {
                callbacks.Add(callback);
                if (!frameScheduled)
                {
                    frameScheduled = true;
                    var now = SystemClock.UptimeMillis();
                    handler.PostAtTime(DoFrame, now - now % FrameIntervalMillis + FrameIntervalMillis);
                }
            }
        }

        public void RemoveFrameCallback(IFrameCallback callback)
        {
            lock (callbacks)
            {
                callbacks.RemoveAll(c => c == callback);
            }
        }

        // Each posted callback runs once, at the next frame; callbacks posted during a frame run at the one after.
        void DoFrame()
        {
            IFrameCallback[] due;
            lock (callbacks)
            {
                frameScheduled = false;
                due = callbacks.ToArray();
                callbacks.Clear();
            }
            var frameTimeNanos = SystemClock.UptimeMillis() * 1000000;
            foreach (var callback in due)
            {
                callback.DoFrame(frameTimeNanos);
            }
        }

        public interface IFrameCallback : IJavaObject
        {
            void DoFrame(long frameTimeNanos);
        }
    }
}
