using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.OS;
using Android.Views;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;

namespace Tests
{
    // Does the host's part for the view tests: lays views out as a window does, sends touches as a touch screen
    // does (event times on the uptime clock), and waits for what other threads report (the main looper, the
    // rendering thread, gesture timeouts). It also reads what only the core view holds, as a tracing tool does.
    static class Host
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

        public static T LayOut<T>(T view, int width = 800, int height = 600) where T : View
        {
            // Exact specs make the view take this size whatever it asks for; the tests' pixel
            // positions assume 800 × 600.
            view.Measure(View.MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
            view.Layout(0, 0, width, height);
            return view;
        }

        // Lays a map or scene view out (through the given thread, else this one) and waits until it reports a frame drawn.
        public static T Drawn<T>(T view, Action<Action> on = null) where T : GeoView
        {
            var completed = false;
            // The handler is added before layout so the first completed frame is not missed; |=
            // keeps it true once seen.
            view.DrawStatusChanged += (s, e) => completed |= e.Status == DrawStatus.Completed;
            (on ?? (a => a()))(() => LayOut(view));
            WaitUntil(() => completed, "the view has drawn");
            return view;
        }

        public static void WaitUntil(Func<bool> condition, string what)
        {
            var watch = Stopwatch.StartNew();
            // The condition runs on the waiting thread and is checked before the first sleep, so a
            // true condition returns at once.
            while (!condition())
            {
                if (watch.Elapsed > Timeout)
                    throw new TimeoutException("Timed out waiting until " + what);
                Thread.Sleep(5);
            }
        }

        // One touch event: one point per finger down, in pointer-id order.
        public static void Touch(View view, MotionEventActions action, long downTime, long eventTime, params (float X, float Y)[] fingers)
        {
            // One finger uses the simple overload. Several fingers get pointer ids 0 to n−1, with
            // precision 1 and no meta state, device, edge or flags.
            var e = fingers.Length == 1
                ? MotionEvent.Obtain(downTime, eventTime, action, fingers[0].X, fingers[0].Y, 0)
                : MotionEvent.Obtain(downTime, eventTime, action, fingers.Length, Enumerable.Range(0, fingers.Length).ToArray(),
                    fingers.Select(f => new MotionEvent.PointerCoords { X = f.X, Y = f.Y }).ToArray(), 0, 1, 1, 0, 0, 0, 0);
            view.DispatchTouchEvent(e);
        }

        public static long Tap(View view, float x, float y, long start = 0)
        {
            // A start of 0 means now on the uptime clock.
            start = start == 0 ? SystemClock.UptimeMillis() : start;
            Touch(view, MotionEventActions.Down, start, start, (x, y));
            Touch(view, MotionEventActions.Up, start, start + 50, (x, y));
            return start + 50;
        }

        /// <summary>
        /// The second tap goes down 100 ms after the first lifts.
        /// </summary>
        public static void DoubleTap(View view, float x, float y) => Tap(view, x, y, Tap(view, x, y) + 100);

        // A one-finger drag in even steps, stepMillis apart; a short step time makes a fast drag (a flick).
        public static void Drag(View view, (float X, float Y) from, (float X, float Y) to, int steps = 10, int stepMillis = 100, bool lift = true)
        {
            var start = SystemClock.UptimeMillis();
            Touch(view, MotionEventActions.Down, start, start, from);
            // Move i is sent at start + i × stepMillis. With 10 steps of 100 ms, the finger lifts
            // 1 s after going down.
            Move(view, start, start, steps, stepMillis, i => Lerp(from, to, i / (float)steps));
            if (lift)
                Touch(view, MotionEventActions.Up, start, start + steps * stepMillis, to);
        }

        // Two fingers, from one pair of points to another in even steps; they go down and lift one after the other.
        public static void TwoFingers(View view, ((float X, float Y) A, (float X, float Y) B) from, ((float X, float Y) A, (float X, float Y) B) to, int steps = 10, int stepMillis = 50)
        {
            var start = SystemClock.UptimeMillis();
            Touch(view, MotionEventActions.Down, start, start, from.A);
            // Bits 8 and up of the action hold the pointer index, so this is the second finger
            // going down.
            Touch(view, MotionEventActions.PointerDown | (MotionEventActions)(1 << 8), start, start, from.A, from.B);
            Move(view, start, start, steps, stepMillis, i => (Lerp(from.A, to.A, i / (float)steps), Lerp(from.B, to.B, i / (float)steps)));
            var end = start + steps * stepMillis;
            // The second finger lifts before the first.
            Touch(view, MotionEventActions.PointerUp | (MotionEventActions)(1 << 8), start, end, to.A, to.B);
            Touch(view, MotionEventActions.Up, start, end, to.A);
        }

        // Presses a finger down and waits for the view to report it held.
        public static long Press(GeoView view, float x, float y)
        {
            var held = false;
            EventHandler<GeoViewInputEventArgs> holding = (s, e) => held = true;
            // The handler is removed once the hold is seen. The finger stays down, and the
            // returned down time lets the caller finish the gesture.
            view.GeoViewHolding += holding;
            var start = SystemClock.UptimeMillis();
            Touch(view, MotionEventActions.Down, start, start, (x, y));
            WaitUntil(() => held, "the finger is held");
            view.GeoViewHolding -= holding;
            return start;
        }

        // Two fingers 400 px apart across a point, turned by an angle (degrees, clockwise) and spread to a span,
        // their middle moved right by a shift.
        public static void Twist(View view, float x, float y, double degrees, float span = 400, float shift = 0)
        {
            // Screen y grows down, so a positive angle turns clockwise. At 90 degrees and span
            // 400: dx ≈ 0, dy = 200, which ends the fingers at (x + shift, y ∓ 200).
            float dx = (float)(span / 2 * Math.Cos(degrees * Math.PI / 180)), dy = (float)(span / 2 * Math.Sin(degrees * Math.PI / 180));
            TwoFingers(view, ((x - 200, y), (x + 200, y)), ((x + shift - dx, y - dy), (x + shift + dx, y + dy)));
        }

        // Two fingers put down and lifted together.
        public static void TwoFingerTap(View view, (float X, float Y) a, (float X, float Y) b)
            => TwoFingers(view, (a, b), (a, b), steps: 0);

        static void Move(View view, long downTime, long start, int steps, int stepMillis, Func<int, (float, float)> at)
        {
            // Starts at 1, so the down position is not sent again as a move.
            for (var i = 1; i <= steps; i++)
                Touch(view, MotionEventActions.Move, downTime, start + i * stepMillis, at(i));
        }

        static void Move(View view, long downTime, long start, int steps, int stepMillis, Func<int, ((float, float), (float, float))> at)
        {
            for (var i = 1; i <= steps; i++)
            {
                var (a, b) = at(i);
                Touch(view, MotionEventActions.Move, downTime, start + i * stepMillis, a, b);
            }
        }

        static (float, float) Lerp((float X, float Y) a, (float X, float Y) b, float t) => (a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t);

        public static ConcurrentQueue<string> PropertyChanges(INotifyPropertyChanged source)
        {
            // A concurrent queue, since the events can come from other threads.
            var names = new ConcurrentQueue<string>();
            source.PropertyChanged += (s, e) => names.Enqueue(e.PropertyName);
            return names;
        }

        // What only the core view, the rendering thread or an SDK type's core holds.
        public static object Internal(object owner, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Walks up the base types, because a private member of a base type is not found
            // through the derived type.
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                // At each level a property is tried before a field.
                if (type.GetProperty(name, flags) is PropertyInfo property)
                {
                    return property.GetValue(owner);
                }
                if (type.GetField(name, flags) is FieldInfo field)
                {
                    return field.GetValue(owner);
                }
            }
            throw new MissingMemberException(owner.GetType().Name, name);
        }

        public static object Core(GeoView view, string name) => Internal(Internal(view, "CoreGeoView"), name);
    }
}
