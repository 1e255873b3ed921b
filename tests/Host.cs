using System;
using System.Diagnostics;
using System.Threading;
using Android.Views;

namespace Tests
{
    // Does the host's part for the view tests: lays views out as a window does, and waits for what other
    // threads (the main looper, the rendering thread, gesture timeouts) report.
    static class Host
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

        public static T LayOut<T>(T view, int width = 800, int height = 600) where T : View
        {
            view.Measure(View.MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
            view.Layout(0, 0, width, height);
            return view;
        }

        public static void WaitUntil(Func<bool> condition, string what)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed > Timeout)
                    throw new TimeoutException("Timed out waiting until " + what);
                Thread.Sleep(5);
            }
        }
    }
}
