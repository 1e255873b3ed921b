/*
 * Runs a repeating timer on Android's main looper. Start posts one delayed callback, and each tick
 * posts the next one while the timer is still enabled. Stop clears the flag and removes any
 * pending callback. Tick handlers therefore run on the main thread.
 */
using System;
using Android.OS;

namespace Esri.ArcGISRuntime.Internal
{
    // Raises Tick on the main looper every Interval while started.
    internal sealed class DispatcherTimer
    {
        private readonly Handler _handler = new Handler(Looper.MainLooper);
        private readonly Action _onTick;
        private bool _isEnabled;

        public DispatcherTimer()
        {
            // The same delegate instance is both posted and removed, so RemoveCallbacks can find
            // the pending post.
            _onTick = OnTick;
        }

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            // Stopping first leaves at most one pending callback, even when Start is called twice.
            Stop();
            _isEnabled = true;
            // The interval is cast to whole milliseconds; for example, 1.9 ms becomes 1 ms.
            _handler.PostDelayed(_onTick, (long)Interval.TotalMilliseconds);
        }

        public void Stop()
        {
            _isEnabled = false;
            _handler.RemoveCallbacks(_onTick);
        }

        private void OnTick()
        {
            // Guards against a callback that was already queued when Stop ran.
            if (!_isEnabled)
            {
                return;
            }
            Tick?.Invoke(this, EventArgs.Empty);
            // Checked again because a Tick handler may have called Stop.
            if (_isEnabled)
            {
                _handler.PostDelayed(_onTick, (long)Interval.TotalMilliseconds);
            }
        }
    }
}
